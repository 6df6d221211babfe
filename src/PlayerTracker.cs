using UnityEngine;

public class PlayerTracker : MonoBehaviour
{
    public Transform orientation;
    public Transform otherPortalRotationPlacer;
    void Start()
    {
        
    }

    void Update()
    {
        //Creates an equivalent orientation.rotation, but on the other portal, changing the local space Euler angles to it's parent's Euler angles is VERY IMPORTANT
        transform.rotation = orientation.rotation;
        // The local copy gives the other placer the same rotation relative to its own parent.
        otherPortalRotationPlacer.localRotation = transform.localRotation;
    }
}
