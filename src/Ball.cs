/*
 * Ball that detects goals and outs by trigger tag, counts goals in the BlueScore and YellowScore
 * PlayerPrefs, and loads the next scene afterGoalTime seconds later. The first goal or out sets
 * slowmoTime, which blocks further triggers and starts the countdown. At zero it loads the win
 * screen when playing is set and either side has 3 goals. Otherwise it loads the main menu if
 * already in MainMenu, else a random single or multiplayer level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Ball : MonoBehaviour
{
    public float afterGoalTime;
    private float timer;
    public Text score;
    public Text goal;

    public bool playing;
    public AudioClip whistle;

    private LevelManager levelManager;
    private AudioManager audioManager;
    public bool singlePlayer;
    private bool slowmoTime;

    private void Start()
    {
        if (playing)
        {
            score.text = PlayerPrefs.GetInt("BlueScore") + " : " + PlayerPrefs.GetInt("YellowScore");
        }
    }

    private void Update()
    {
        // timer only runs after a trigger event; Awake set it to afterGoalTime.
        if (slowmoTime)
        {
            timer -= Time.deltaTime;
        }
        if (timer < 0)
        {
            // Example: Blue at 2 scores and reaches 3, so the win screen loads once the timer
            // passes zero. With playing false, goals are still counted but never end the match.
            if ((PlayerPrefs.GetInt("BlueScore") >= 3 || PlayerPrefs.GetInt("YellowScore") >= 3) && playing)
            {
                levelManager.LoadWinScreen();
            }
            else
            {
                if (SceneManager.GetActiveScene().name.Equals("MainMenu"))
                {
                    levelManager.LoadMainMenu();
                }
                else if (singlePlayer)
                {
                    levelManager.LoadSingleplayerLevel();
                }
                else
                {
                    levelManager.LoadMultiplayerLevel();
                }
            }
        }
    }

    private void Awake()
    {
        timer = afterGoalTime;
        // LevelManager and AudioManager must already exist, either in this scene or persisted from
        // an earlier one.
        levelManager = FindObjectOfType<LevelManager>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Yellow Goal"))
        {
            ScoreBlue();
        }
        if (other.tag.Equals("Blue Goal"))
        {
            ScoreYellow();
        }
        if (other.tag.Equals("Out of Bounds"))
        {
            OutOfBounds();
        }
    }

    private void ScoreBlue()
    {
        // The slowmoTime guard lets only the first trigger count, so a ball bouncing inside a goal
        // scores once.
        if (!slowmoTime)
        {
            PlayerPrefs.SetInt("BlueScore", PlayerPrefs.GetInt("BlueScore") + 1);
            Debug.Log(PlayerPrefs.GetInt("BlueScore"));
            if (goal)
            {
                goal.text = "GOAL!";
            }
            audioManager.PlaySound(whistle);
            slowmoTime = true;
        }
    }

    private void ScoreYellow()
    {
        if (!slowmoTime)
        {
            PlayerPrefs.SetInt("YellowScore", PlayerPrefs.GetInt("YellowScore") + 1);
            Debug.Log(PlayerPrefs.GetInt("YellowScore"));
            if (goal)
            {
                goal.text = "GOAL!";
            }
            audioManager.PlaySound(whistle);
            slowmoTime = true;
        }
    }

    private void OutOfBounds()
    {
        if (!slowmoTime)
        {
            if (goal)
            {
                goal.text = "OUT!";
            }
            audioManager.PlaySound(whistle);
            slowmoTime = true;
        }
    }
}
