using UnityEngine;

public class playerCam : MonoBehaviour
{
    //x and y sensitivities for the mouse motion
    public float Xsens;
    public float Ysens;
    public Transform orientation;

    //The xRot and yRot values of the rotation of the properties
    float xRot;
    float yRot;

    bool teleporting;

    //Applicable if player has teleported, holds the rotation of the new local space of the player
    GameObject teleportPlacer;

    //Gav the resetX and YReset values a default value
    public float resetX = 0f;
    public float resetY = 0f;

    void Start()
    {
        //"Locks" the cursor to the gameplay window and hides it
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
        teleporting = false;
    }

    void Update()
    {
        //Records the mouse motion in an x and y axis, hardcoded as such in Unity's Settings
        float mouseX = Input.GetAxisRaw("Mouse X") * Time.deltaTime * Xsens;
        // Scaled by deltaTime, so while paused, with timeScale at 0, the view does not turn.
        float mouseY = Input.GetAxisRaw("Mouse Y") * Time.deltaTime * Ysens;

        yRot += mouseX;
        // Moving the mouse up lowers xRot, which pitches the view up.
        xRot -= mouseY;

        //Stop's the player from veering into their back (non-linear perspectives are not allowed)
        xRot = Mathf.Clamp(xRot, -90f, 90f);
        
        transform.rotation = Quaternion.Euler(xRot, yRot, 0f);
        // Only yaw goes to orientation, so movement built from it stays horizontal.
        orientation.rotation = Quaternion.Euler(0, yRot, 0);  
        
        // Runs after this frame's rotation is set, so the portal's angles show from the next
        // frame.
        if(teleporting == true)
        {
            teleporting = false;
            yRot = teleportPlacer.transform.eulerAngles.y;
            xRot = teleportPlacer.transform.eulerAngles.x;
            // eulerAngles gives 0 to 360, so an upward pitch such as 270 becomes -90 before the clamp.
            if(xRot > 180f) xRot -= 360f;
        }
    }

    public void TeleportUpdate(GameObject placer)
    {
        // Only flags the change; the angles are read in the next Update.
        teleporting = true;
        teleportPlacer = placer;
    }
}
