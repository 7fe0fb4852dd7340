/*
 * Main menu buttons. Each play mode logs an analytics event, zeroes both scores so the match
 * starts at 0 : 0, and loads a random level of that mode. The sound button toggles AudioManager
 * and refreshes its label from the saved Audio value, and Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    public Text soundText;
    private AudioManager audioManager;

    private void Start()
    {
        audioManager = FindObjectOfType<AudioManager>();
        SetAudioText();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitGame();
        }
    }

    public void SinglePlayer()
    {
        Analytics.CustomEvent("play", new Dictionary<string, object> { { "type", "single" } });
        PlayerPrefs.SetInt("YellowScore", 0);
        PlayerPrefs.SetInt("BlueScore", 0);
        FindObjectOfType<LevelManager>().LoadSingleplayerLevel();
    }

    public void MultiPlayer()
    {
        Analytics.CustomEvent("play", new Dictionary<string, object> { { "type", "multi" } });
        PlayerPrefs.SetInt("YellowScore", 0);
        PlayerPrefs.SetInt("BlueScore", 0);
        FindObjectOfType<LevelManager>().LoadMultiplayerLevel();
    }

    public void ChangeSound()
    {
        audioManager.ChangePlaying();
        SetAudioText();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void SetAudioText()
    {
        if (PlayerPrefs.GetInt("Audio") == 0)
        {
            soundText.text = ("SOUND ON");
        }
        else
        {
            soundText.text = ("SOUND OFF");
        }
    }
}
