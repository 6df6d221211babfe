/*
 * When the object named Player enters the trigger, this object plays its sound and loads the next
 * scene in build order.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class FinishLevel : MonoBehaviour
{
    public AudioSource _audioSource;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            Debug.Log("Finished level");
            // Kept through the scene load so its sound is not cut off.
            DontDestroyOnLoad(transform.gameObject);

            _audioSource = GetComponent<AudioSource>();
            _audioSource.Play();

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }



    }

}
