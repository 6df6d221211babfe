using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseControl : MonoBehaviour
{
    //Static boolean for which state of the game
    public static bool gameIsPaused;

    //The Pause UI which starts off as inactive
    public GameObject gamePause;
    public GameObject crosshair;
    public GameObject GameMusic;
    void Start()
    {
        // The static flag survives scene reloads, so each new scene starts unpaused here.
        gameIsPaused = false;
        gamePause.SetActive(false);
    }

    void Update()
    {
        //if the "P" key is pressed
        if(Input.GetKeyDown(KeyCode.P))
        {
            //Switch the game from being in a paused statue to not being in a paused statue
            gameIsPaused = !gameIsPaused;
            // Applies the new state right after flipping it, so the cursor, time and UI always
            // match the flag.
            PauseGame();
        }

        //Restarting current level by pressing "R" key
        if(Input.GetKeyDown(KeyCode.R))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            // timeScale is global and survives the load, so restarting while paused would
            // otherwise leave the level frozen.
            Time.timeScale = 1f;
        }
    }

    //Function for changing the sstate of the game
    public void PauseGame()
    {
        //If the game is now paused
        if(gameIsPaused)
        {
            //Cursor for pause menu
            Cursor.visible = true;
            // Confined keeps the visible cursor inside the game window for the pause menu.
            Cursor.lockState = CursorLockMode.Confined;

            //Stops the passing of time/motion
            Time.timeScale = 0f;

            //Makes the pause UI visible again
            gamePause.SetActive(true);
            crosshair.SetActive(false);
        }
        else
        {
            //Cursor for gameplay
            Cursor.visible = false;
            // Locked keeps the cursor centred, so mouse look keeps working.
            Cursor.lockState = CursorLockMode.Locked;
        
            //Allos passing of time/motion
            Time.timeScale = 1f;

            //Hides the pause UI
            gamePause.SetActive(false);
            crosshair.SetActive(true);
        }
    }
}
