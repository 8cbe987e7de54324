using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the round's face (the "FinalFace" copy under the Toast) and score, and keeps the best score
/// of each round length.
/// </summary>
public class GameOverScript : MonoBehaviour
{
    public Text ScoreText;
    public GameObject LoginScreen;

    void Start()
    {
        ToastScript.toast.transform.Find("FinalFace").gameObject.SetActive(true);
        ScoreText.text = Constants.Score.ToString();
        string highScoreKey = Constants.TimerSelect == 10 ? Constants.HighScore_10sec : Constants.HighScore_20sec;
        if (Constants.Score > PlayerPrefs.GetInt(highScoreKey))
        {
            PlayerPrefs.SetInt(highScoreKey, Constants.Score);
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackClick();
        }
    }

    public void BackClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        Destroy(ToastScript.toast.transform.Find("FinalFace").gameObject);
        SceneManager.LoadScene("MenuScene");
    }
}
