/*
 * Keeps one persistent audio object across scenes. It has one music source and three effect
 * sources, and each effect source has its own play method, so up to three effect clips can sound
 * at once. Awake writes "true" for any unset music or sound preference, then claims the static
 * instance or destroys a duplicate.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;
    public AudioSource musicSource;
    public AudioSource efxSource;
    public AudioSource efxSource1;
    public AudioSource efxSource2;

    //Menu Clip Sound
    public AudioClip MenuClip;
    public AudioClip Greatbeardpage1Clip;
    public AudioClip CountDownClip;

    public AudioClip Greatbeardpage2Clip;
    public AudioClip StartSoundClip;

    //Gameplay Clip Sound
    public AudioClip Every1000PointClip;
    public AudioClip TappingNoiseClip;
    public AudioClip ButtonClick;

    public AudioClip Last5SecClip;

    void Awake()
    {
        // Defaults are written before the later checks read them, so a first run with no stored
        // values starts with music and sounds on.
        if (PlayerPrefs.GetString(Constants.Music) == string.Empty)
        {
            PlayerPrefs.SetString(Constants.Music, "true");
        }
        if (PlayerPrefs.GetString(Constants.Sound) == string.Empty)
        {
            PlayerPrefs.SetString(Constants.Sound, "true");
        }
        if (PlayerPrefs.GetString(Constants.Music) == "false")
        {
            musicSource.Stop();
        }
        if (PlayerPrefs.GetString(Constants.Sound) == "false")
        {
        }
        // The first instance wins: a copy that arrives with a later scene destroys its own object,
        // and instance keeps pointing at the first one.
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// The clip is assigned even when effects are off. Stop cuts off whatever this source was
    /// playing, so repeated calls restart the sound instead of overlapping it.
    /// </summary>
    public void PlaySingleFirst(AudioClip clip)
    {
        efxSource.Stop();
        efxSource.clip = clip;

        if (PlayerPrefs.GetString(Constants.Sound) == "true")
        {
            efxSource.Play();
        }
    }

    public void PlaySingleSecond(AudioClip clip)
    {
        efxSource1.Stop();
        efxSource1.clip = clip;

        if (PlayerPrefs.GetString(Constants.Sound) == "true")
        {
            efxSource1.Play();
        }

    }


    public void PlaySingleThird(AudioClip clip)
    {
        efxSource2.Stop();
        efxSource2.clip = clip;

        if (PlayerPrefs.GetString(Constants.Sound) == "true")
        {
            efxSource2.Play();
        }

    }
}
