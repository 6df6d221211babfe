/*
 * Runs a title screen. Start hides the controls panel, Controls and Back swap which of the two
 * panels is shown, and PlayGame restarts the audio, keeps this object across scene loads and loads
 * Level01.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu: MonoBehaviour
{
    public AudioSource audioSource;
    public GameObject MainMenuUI;
    public GameObject ControlsUI;
    void Start()
    {
        ControlsUI.SetActive(false);
    }
    public void PlayGame()
    {
        audioSource.Stop();
        DontDestroyOnLoad(transform.gameObject);
        audioSource.Play();
        SceneManager.LoadScene("Level01");
    }

    public void Controls()
    {
        MainMenuUI.SetActive(false);
        ControlsUI.SetActive(true);
    }

    public void Back()
    {
        ControlsUI.SetActive(false);
        MainMenuUI.SetActive(true);
    }
}
