/*
 * Waits delay seconds, then fades the Text's alpha linearly to zero over fadeTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFader : MonoBehaviour
{
    public float delay;
    public float fadeTime;

    private float timer;
    private Text text;
    private Color c;

    private void Start()
    {
        timer = delay + fadeTime;
        text = GetComponent<Text>();
        c = text.color;
    }

    private void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        if (timer < fadeTime)
        {
            // Example: fadeTime 2 with 1 second left gives alpha 0.5.
            c.a = timer / fadeTime;
            text.color = c;
        }
    }
}
