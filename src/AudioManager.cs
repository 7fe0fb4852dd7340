/*
 * Persistent music and sound player that survives scene loads and mutes both sources together. The
 * saved Audio preference decides muting: 0 means on and any other value means off. When the
 * current track stops, it picks a random clip to keep the music going.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    [SerializeField]
    private AudioSource musicSource;
    [SerializeField]
    private AudioSource soundSource;
    private bool playing;
    [SerializeField]
    private AudioClip[] musicClips;

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        SetPlaying(false);
        if (PlayerPrefs.GetInt("Audio") == 0)
        {
            playing = true;
        }
        else
        {
            playing = false;
        }
        SetPlaying(playing);
        // musicClips needs at least one clip; the int overload of Random.Range excludes its upper
        // bound, so every drawn index is valid.
        SetMusic(musicClips[Random.Range(0, musicClips.Length)]);
    }

    private void Update()
    {
        if (!musicSource.isPlaying)
        {
            SetMusic(musicClips[Random.Range(0, musicClips.Length)]);
        }
    }

    /// <summary>
    /// Toggles the mute state and saves it, so MainMenu's label and the next Start read the same
    /// value.
    /// </summary>
    public void ChangePlaying()
    {
        playing = !playing;
        if (playing)
        {
            PlayerPrefs.SetInt("Audio", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Audio", 1);
        }
        SetPlaying(playing);
    }

    private void SetPlaying(bool val)
    {
        musicSource.mute = !val;
        soundSource.mute = !val;
    }

    public void SetMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.Play();
    }

    public void PlaySound(AudioClip clip)
    {
        soundSource.clip = clip;
        soundSource.Play();
    }
}
