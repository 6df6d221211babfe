using UnityEngine;

public class VelocityTracker : MonoBehaviour
{
    public GameObject Player;

    //Tgis lets the velocityTracker rotate an object on the other portal
    public Transform OtherPortalVelocityPlacer;
    void Start()
    {
        
    }

    void Update()
    {
        //Keeps the velocityTracker orientation to the center of its parent object
        transform.rotation = Quaternion.identity;

        //Gets the velocity value and normalizes it, then converts it into a direction an transform a diustance away from its parent's center position
        Vector3 playerVelocityDirection = Player.GetComponent<Rigidbody>().velocity.normalized;
        Vector3 parentPosition = transform.parent.position;
        // Places the tracker one unit from its parent along the travel direction; at zero velocity
        // it sits on the parent.
        transform.position = playerVelocityDirection + parentPosition;

        //You do the same thing here, but this time setting the direction information and transform informaation of the other portals rotation tracker
        OtherPortalVelocityPlacer.localRotation = transform.localRotation;
        OtherPortalVelocityPlacer.localPosition = transform.localPosition;
        
        //Console logs for test's sake
        if(Input.GetKeyDown(KeyCode.K))
        {
            // K and L print the tracker's rotation and position for testing.
            Debug.Log("Global Velocity Tracker Rotation: " + transform.eulerAngles + "\n" + "Local Velocity Tracker Rotation: " + transform.localEulerAngles);
        }
        
        if(Input.GetKeyDown(KeyCode.L))
        {
            Debug.Log("Global Velocity Tracker Position: " + transform.position + "\n" + "Local Velocity Tracker Position: " + transform.localPosition);
        }
    }
}
