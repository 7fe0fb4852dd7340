/*
 * Each frame, sorts touches into left and right screen halves for PlayerController to poll.
 */
using UnityEngine;

public class MobileInput : MonoBehaviour
{
    public bool singleplayer;
    private bool touchLeft;
    private bool touchRight;

    private void Update()
    {
        touchLeft = false;
        touchRight = false;
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                // A touch exactly on the midline sets neither flag.
                if (touch.position.x > Screen.width * 0.5f)
                {
                    touchRight = true;
                }
                if (touch.position.x < Screen.width * 0.5f)
                {
                    touchLeft = true;
                }
            }
        }
    }

    public bool IsTouchingLeft()
    {
        return touchLeft;
    }

    public bool IsTouchingRight()
    {
        // In single player any touch counts as right, so one finger anywhere controls player1.
        if (singleplayer)
        {
            return touchRight || touchLeft;
        }

        return touchRight;
    }
}
