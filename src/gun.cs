using UnityEngine;

/// <summary>
/// Left click fires one portal kind and right click the other; each click spawns exactly one shot.
/// </summary>
public class gun : MonoBehaviour
{
    public Rigidbody projectile;
    public static bullet instance;
    public AudioSource audio;
    public void Update()
    {
        //Get Input on left or right click
        if(Input.GetKeyDown(KeyCode.Mouse0))
        {
            // Set before Fire, so the flag already holds the chosen kind when the shot spawns.
            bullet.portalPicker = true;
            Fire();
            audio.Play();
        }

        if(Input.GetKeyDown(KeyCode.Mouse1))
        {
            bullet.portalPicker = false;
            Fire();
            audio.Play();
        }
    }

    //Instantiate a prefab of the bullet and launch it froward in the local direction
    private void Fire()
    {
        Rigidbody projectileInstantiated = Instantiate(projectile, transform.position, transform.rotation);
        // Local forward becomes a world velocity of 10000 units per second.
        projectileInstantiated.velocity = transform.TransformDirection(Vector3.forward * 10000);
    }
}
