/*
 * A bullet that hits a Wall-tagged collider moves one of two portals to InvisiblePortal's position
 * and turns it to match the first contact normal. Any other hit only hides InvisiblePortal. The
 * static portalPicker, shared by all bullets, picks the portal, and the matching static
 * PortalUIColor flag is set.
 */
using UnityEngine;

public class bullet : MonoBehaviour
{
    public GameObject InvisiblePortal;
    public GameObject PortalObject;
    public GameObject PortalObject2;
    public static bool portalPicker = false;
    public static PortalUIColor instance;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            // Only the first contact point is used.
            Vector3 normal = collision.contacts[0].normal;

            PlacePortal(normal);
        }
        else
        {
            InvisiblePortal.SetActive(false);
        }
    }

    void PlacePortal(Vector3 normal)
    {
        if (portalPicker == true)
        {
            PortalObject.transform.position = InvisiblePortal.transform.position;

            // Side walls use the x component: normal (1,0,0) gives yaw -90. Otherwise z and y
            // decide: (0,0,-1) gives yaw 0, (0,0,1) gives yaw 180, and a floor (0,1,0) gives pitch
            // 90 with yaw 90.
            if (System.Math.Abs(normal.x) > 0.5f)
                PortalObject.transform.rotation = Quaternion.Euler(normal.y * 90, normal.x * -90, 0);
            else
                PortalObject.transform.rotation = Quaternion.Euler(normal.y * 90, (normal.z + 1) * 90, 0);

            InvisiblePortal.SetActive(false);
            float portalScale = 0.1f;
            normal.Scale(new Vector3(portalScale, portalScale, portalScale));
            PortalUIColor.RedUI = true;
        }
        else
        {
            PortalObject2.transform.position = InvisiblePortal.transform.position;

            if (System.Math.Abs(normal.x) > 0.5f)
                PortalObject2.transform.rotation = Quaternion.Euler(normal.y * 90, normal.x * -90, 0);
            else
                PortalObject2.transform.rotation = Quaternion.Euler(normal.y * 90, (normal.z + 1) * 90, 0);

            InvisiblePortal.SetActive(false);
            PortalUIColor.BlueUI = true;
        }
    }

}
