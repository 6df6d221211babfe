using UnityEngine;

//This interface is what allows multiply kinds of objects to get portaled through, there's also no monobehavior because this isn't attached to a gameObject
public interface TeleportHandler
{
    /// <summary>
    /// Objects with a component implementing this decide their own teleport; the others are just
    /// moved.
    /// </summary>
    void UpdatePosition(GameObject portalPlacer);
}

public class PortalThing : MonoBehaviour
{
    public GameObject PortalObjectPlacer; //The gameObject with the two different kind of portal placers, note, ONLY the parent object of the portal placer should have this script, the others do not need this script to function(trust me)
    TeleportHandler teleportHandler; //Cool little custom interface variable I created up there

    //Called every time an object two objects' trigger and rigidbody components collide, or in this case an object and the portal's trigger component pass through it
    public void OnTriggerEnter(Collider other)
    {
        // GetComponent also finds components that implement the interface; it gives null when none
        // does.
        teleportHandler = other.GetComponent<TeleportHandler>(); //Essentially forces a "TeleportHandler that is an interface"(NOT A CLASS) to become a variable, for the sake of teleporting other objects
        // Without a handler the object is snapped to the placer's position and rotation, and its
        // velocity is left unchanged.
        if(teleportHandler != null)
        {
            //If the object contains a TeleportHandler interface exists, then change the UpateHandler function with the placer as the parameter of the function
            teleportHandler.UpdatePosition(PortalObjectPlacer);            
        }
        else
        {
            //otherwise just get the Transform component of the other object and make it equal to the parent's position
            other.transform.position = PortalObjectPlacer.transform.position;
            
            //Also add the missing rotation that Unity fails to do
            other.transform.rotation = PortalObjectPlacer.transform.rotation;
        }
    }
}
