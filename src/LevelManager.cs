/*
 * Persistent scene loader by name. It loads fixed main menu and win screen scenes, or a random
 * pick from the singleplayer or multiplayer level arrays.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public string[] singleplayerLevels;
    public string[] multiplayerLevels;
    public string mainMenu, winScreen;

    private void Awake()
    {
        // Passing this component keeps its whole GameObject across scene loads.
        DontDestroyOnLoad(this);
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene(mainMenu);
    }

    public void LoadWinScreen()
    {
        SceneManager.LoadScene(winScreen);
    }

    public void LoadSingleplayerLevel()
    {
        SceneManager.LoadScene(singleplayerLevels[Random.Range(0, singleplayerLevels.Length)]);
    }

    public void LoadMultiplayerLevel()
    {
        SceneManager.LoadScene(multiplayerLevels[Random.Range(0, multiplayerLevels.Length)]);
    }
}
