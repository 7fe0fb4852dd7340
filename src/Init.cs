/*
 * Counts down time seconds, then loads the main menu through LevelManager.
 */
using UnityEngine;

public class Init : MonoBehaviour
{
	public float time;

    private void Update()
    {
        time -= Time.deltaTime;
        if (time < 0)
        {
            FindObjectOfType<LevelManager>().LoadMainMenu();
        }
    }
}
