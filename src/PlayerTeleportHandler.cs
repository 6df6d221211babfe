using UnityEngine;

public class PlayerTeleportHandler : MonoBehaviour, TeleportHandler
{
    public Transform MainCamera; //A player's camera is always preset to the player's location
    playerCam playerCamScript;
    Rigidbody rb; //Reference to the Rigidbody component on the player
    float magnitude; //Like it's definition, if velocity has a magnitude, it holds a value, I'm reffering to my velocity as a magnitude becausse I want this key information

    //This is similar to what I did with the actual portal script
    public void UpdatePosition(GameObject portalPlacer)
    {
        if(portalPlacer == null)
        {
            return;
        }
        
        // Child 0 gives the angles for the camera and child 1 the exit direction, so the child
        // order must stay.
        GameObject portalOrigin = portalPlacer.transform.GetChild(0).gameObject;
        GameObject targetPortal = portalPlacer.transform.GetChild(1).gameObject;
        
        // Speed is read before moving; the new velocity is the offset to child 1 times that speed,
        // so an offset of length 2 doubles it.
        rb = GetComponent<Rigidbody>();

        //Store essential informaton of the rigidbody because Unity
        magnitude = rb.velocity.magnitude;
        
        //Change the player's position
        transform.position = portalPlacer.transform.position;
        
        //Applies Mouse orientation when teleporting
        playerCamScript = MainCamera.GetComponent<playerCam>();
        // The camera reads these angles on its next Update.
        playerCamScript.TeleportUpdate(portalOrigin);
        
        //Copy the velocity sent to the other portal with the function above such that the rigidbody velocity changes
        rb.velocity = (targetPortal.transform.position - portalPlacer.transform.position) * magnitude;
    }
}
