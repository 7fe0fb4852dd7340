/*
 * On start, shows an ad when one is ready and a 0 to 100 roll is at most chance.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ad : MonoBehaviour
{
    [Range(0, 100)]
	public float chance;

    private void Start()
    {
        if (Advertisement.IsReady() && Random.Range(0f, 100f) <= chance)
        {
            Advertisement.Show();
        }
    }
}
