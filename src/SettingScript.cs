/*
 * Shows and toggles the music and sound-effect preferences, which are stored in PlayerPrefs as the
 * strings "true" and "false", and swaps each button's sprite to match. Start copies the stored
 * values onto the buttons. Each toggle reads the stored value again instead of caching it, then
 * flips it. Other buttons open social pages in the browser or go back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class SettingScript : MonoBehaviour
{
    public Image MusicBtn;
    public Image SoundEffectBtn;

    public Sprite OnSprite;
    public Sprite OffSprite;

    void Start()
    {
        // Only the exact string "true" counts as on, and any other stored value shows the off
        // sprite.
        if (PlayerPrefs.GetString(Constants.Music).Equals("true"))
        {
            MusicBtn.sprite = OnSprite;
        }
        else
        {
            MusicBtn.sprite = OffSprite;
        }
        if (PlayerPrefs.GetString(Constants.Sound).Equals("true"))
        {
            SoundEffectBtn.sprite = OnSprite;
        }
        else
        {
            SoundEffectBtn.sprite = OffSprite;
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("OptionScene");

        }
    }

    public void OnMusicClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        // The music toggle acts at once on the persistent music source. The sound-effect toggle
        // only changes the stored flag, which the SoundManager play methods check on each call.
        if (PlayerPrefs.GetString(Constants.Music).Equals("true"))
        {
            MusicBtn.sprite = OffSprite;
            SoundManager.instance.musicSource.Stop();
            PlayerPrefs.SetString(Constants.Music, "false");
        }
        else
        {
            MusicBtn.sprite = OnSprite;
            SoundManager.instance.musicSource.Play();
            PlayerPrefs.SetString(Constants.Music, "true");
        }
    }

    public void OnSoundEffectClick()
    {
        // The click plays before the flag changes, so switching effects off still sounds this
        // click, while switching them on stays silent.
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        if (PlayerPrefs.GetString(Constants.Sound).Equals("true"))
        {
            SoundEffectBtn.sprite = OffSprite;
            PlayerPrefs.SetString(Constants.Sound, "false");
        }
        else
        {
            SoundEffectBtn.sprite = OnSprite;
            PlayerPrefs.SetString(Constants.Sound, "true");
        }
    }

    public void InstragramClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        Application.OpenURL("https://www.instagram.com/examplegameofficial/?hl=en");

    }

    public void FbClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        Application.OpenURL("https://www.facebook.com/ExampleGame/");
    }

    public void TwitterClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        Application.OpenURL("https://twitter.com/examplegame");
    }


    public void BackClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        SceneManager.LoadScene("OptionScene");
    }

}
