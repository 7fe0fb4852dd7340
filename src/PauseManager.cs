/*
 * Pauses by setting Time.timeScale to 0 and showing pausePanel; UnPause restores scale 1 and hides
 * the panel. Each scene starts unpaused.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public GameObject pausePanel;
    private bool paused;

    private void Start()
    {
        UnPause();
    }

    private void Update()
    {
        // Escape only pauses; a second press does not resume.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Pause();
        }
    }

    public void Pause()
    {
        paused = true;
        ChangeSpeed();
    }

    public void UnPause()
    {
        paused = false;
        ChangeSpeed();
    }

    public void Return()
    {
        // Time.timeScale is global and is left as it is here; the next scene's PauseManager resets
        // it on Start.
        FindObjectOfType<LevelManager>().LoadMainMenu();
    }

    private void ChangeSpeed()
    {
        pausePanel.SetActive(paused);
        if (paused)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
