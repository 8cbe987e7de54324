using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;

/// <summary>
/// Shows the round's face (the "FinalFace" copy under the Toast) and score, and keeps the best score
/// of each round length. When logged in, a new best goes to the server, and an accepted challenge's
/// score too.
/// </summary>
public class GameOverScript : MonoBehaviour
{
    public Text ScoreText;
    public GameObject LoginScreen;
    public GameObject ChallengePanel;

    IEnumerator Start()
    {
        ToastScript.toast.transform.Find("FinalFace").gameObject.SetActive(true);
        ScoreText.text = Constants.Score.ToString();
        string highScoreKey = Constants.TimerSelect == 10 ? Constants.HighScore_10sec : Constants.HighScore_20sec;
        if (Constants.Score > PlayerPrefs.GetInt(highScoreKey))
        {
            PlayerPrefs.SetInt(highScoreKey, Constants.Score);
            if (Constants.IsLoginWithFb)
            {
                yield return StartCoroutine(GetComponent<LoginScript>().UpdateScoreEvent(Constants.TimerSelect, Constants.Score));
            }
        }
        if (Constants.IsChallengeGame)
        {
            yield return StartCoroutine(AcceptChallengeEvent());
        }
        ToastScript.toast.LoadingObj.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackClick();
        }
    }

    public void ChallengeClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        ToastScript.toast.transform.Find("FinalFace").gameObject.SetActive(false);
        if (Constants.IsLoginWithFb)
        {
            ChallengePanel.SetActive(true);
        }
        else
        {
            LoginScreen.SetActive(true);
        }
    }

    public void BackClick()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        Destroy(ToastScript.toast.transform.Find("FinalFace").gameObject);
        SceneManager.LoadScene("MenuScene");
    }

    IEnumerator AcceptChallengeEvent()
    {
        ToastScript.toast.LoadingObj.SetActive(true);
        string ourPostData = AcceptChallengeToJson();

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        byte[] pData = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
        WWW www = new WWW(Constants.hostAddress + "AcceptChallenge", pData, headers);
        print("Loading.....");
        yield return www;

        print("Data Loaded ." + www.text);
        if (www.text != null && www.text != string.Empty)
        {
            JsonData jsonResponse = JsonMapper.ToObject(www.text);
            if (!(bool)jsonResponse["isSuccess"])
            {
                print("Responce : " + (string)jsonResponse["response"]);
            }
        }
    }

    public string AcceptChallengeToJson()
    {
        AcceptChallengeDetail acceptData = new AcceptChallengeDetail();
        acceptData.challenge_id = ChallengeReciveScript.recieveChallengeList[Constants.AcceptID].challenge_ID.ToString();
        acceptData.fb_id = Constants.UserFB_ID;
        acceptData.score = Constants.Score.ToString();
        acceptData.access_token = Constants.Access_Token;
        return JsonMapper.ToJson(acceptData);
    }
}

public class AcceptChallengeDetail
{
    public string challenge_id;
    public string fb_id;
    public string score;
    public string access_token;
}
