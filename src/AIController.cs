/*
 * Drives both PlayerControllers on a random timer. After a delay drawn between minTimeToChange and
 * maxTimeToChange, it flips each player's expanding state and then draws a new delay.
 */
using UnityEngine;

public class AIController : MonoBehaviour
{
    public GameObject player1;
    public GameObject player2;
    public float minTimeToChange;
    public float maxTimeToChange;
    private float timeToChange;

    private void Awake()
    {
        GetTimeToChange();
    }

    private void GetTimeToChange()
    {
        timeToChange = Random.Range(minTimeToChange, maxTimeToChange);
    }

    private void Update()
    {
        // The check is strictly below zero, so the flip happens on the first frame after the delay
        // has fully run out.
        if (timeToChange < 0)
        {
            player1.GetComponent<PlayerController>().ChangeState();
            player2.GetComponent<PlayerController>().ChangeState();
            GetTimeToChange();
        }
        else
        {
            timeToChange -= Time.deltaTime;
        }
    }
}
