/*
 * Drives the mode-selection menu: each button plays a clip through the shared sound singleton and
 * then loads another scene, and Escape returns to the menu scene. The two timed buttons stop the
 * music and write the chosen length into Constants.TimerSelect before loading the gameplay scene,
 * so that value is set before that scene starts. The challenge button depends on connectivity and
 * on a stored Facebook login flag, and falls back to the login scene or to an automatic login
 * call.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OptionScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        System.GC.Collect();
        // Music resumes unless the stored preference is exactly "false". The isPlaying check stops
        // the track from restarting on the music source, which persists across scenes.
        if (PlayerPrefs.GetString(Constants.Music) != "false")
        {
            if (!SoundManager.instance.musicSource.isPlaying)
                SoundManager.instance.musicSource.Play();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Hides the loading overlay on the toast object, because that object outlives this
            // scene.
            ToastScript.toast.LoadingObj.SetActive(false);
            SceneManager.LoadScene("MenuScene");
        }
    }

    public void Sec10Click()
    {
        SoundManager.instance.musicSource.Stop();
        Constants.TimerSelect = 10;
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        SceneManager.LoadScene("Logic");
        System.GC.Collect();
    }

    public void Sec20Click()
    {
        SoundManager.instance.musicSource.Stop();
        Constants.TimerSelect = 20;
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        SceneManager.LoadScene("Logic");
        System.GC.Collect();

    }
    public void ChallengeClick()
    {
        if (Constants.isInternetConnected())
        {
            if (PlayerPrefs.GetString(Constants.IsFbLoginUserKey) == "true")
            {
                // The stored flag alone is not enough: without a live login this session,
                // AutologinScript on the same object is asked to log in.
                if (Constants.IsLoginWithFb)
                {
                    SceneManager.LoadScene("ChallengeScene");
                }
                else
                {
                    GetComponent<AutologinScript>().CallFBLogin();
                }
            }
            else
            {
                SceneManager.LoadScene("LoginScene");
            }

        }
        else
        {
            ToastScript.toast.Show(Constants.NoConnectionLabel, 2f);
        }
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
    }

    public void ScoretableClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        SceneManager.LoadScene("ScoreTableScene");
    }
    public void SettingClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        SceneManager.LoadScene("SettingScene");

    }
    public void BackClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        SceneManager.LoadScene("MenuScene");
    }
}
