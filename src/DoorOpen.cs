/*
 * Opens the door and presses the plate when the player or a box enters the trigger, and closes
 * them on exit. A box in the trigger sets boxed, which makes player enter and exit do nothing, so
 * the door stays open.
 */
using UnityEngine;

public class DoorOpen : MonoBehaviour
{
    [SerializeField] private Animator myDoor = null;
    [SerializeField] private Animator PP = null;
    public string DoorO;
    public string DoorC;
    public string PresD;
    public string PresU;
    /// <summary>
    /// While true, player events are skipped, so a player leaving cannot close a door held by a
    /// box.
    /// </summary>
    bool boxed = false;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && boxed == false)
        {
            myDoor.Play(DoorO, 0, 0.0f);
            PP.Play(PresD, 0, 0.0f);
        }
        else if (other.CompareTag("box"))
        {
            myDoor.Play(DoorO, 0, 0.0f);
            PP.Play(PresD, 0, 0.0f);
            boxed = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && boxed == false)
        {
            myDoor.Play(DoorC, 0, 0.0f);
            PP.Play(PresU, 0, 0.0f);
        }
        else if (other.CompareTag("box"))
        {
            myDoor.Play(DoorC, 0, 0.0f);
            PP.Play(PresU, 0, 0.0f);
            // Box exit closes the door even if the player is still inside the trigger.
            boxed = false;
        }
    }

}
