/*
 * Shows the best scores saved for the 10- and 20-second modes, re-reading them from PlayerPrefs
 * every frame, where a missing key shows 0. Escape or the back button returns to the option scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class ScoreTableScript : MonoBehaviour {

    public Text HighScore_10Sec;
    public Text HighScore_20Sec;
	
	// Update is called once per frame
	void Update () {
        HighScore_10Sec.text=PlayerPrefs.GetInt(Constants.HighScore_10sec).ToString();
        HighScore_20Sec.text=PlayerPrefs.GetInt(Constants.HighScore_20sec).ToString();

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SceneManager.LoadScene("OptionScene");
        }
    }
    public void BackClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        SceneManager.LoadScene("OptionScene");
    }
}
