/*
 * Shows the final BlueScore : YellowScore from PlayerPrefs, names the winner and offers a return
 * to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreen : MonoBehaviour
{
    public Text text, score;

    private void Awake()
    {
        score.text = PlayerPrefs.GetInt("BlueScore") + " : " + PlayerPrefs.GetInt("YellowScore");
        // A tie goes to the else branch and shows Yellow as the winner.
        if (PlayerPrefs.GetInt("BlueScore") > PlayerPrefs.GetInt("YellowScore"))
        {
            text.text = "Blue wins!";
        }
        else
        {
            text.text = "Yellow wins!";
        }
    }

    public void LoadMainMenu()
    {
        FindObjectOfType<LevelManager>().LoadMainMenu();
    }
}
