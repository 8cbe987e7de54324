/*
 * Handles the login screen. Its buttons and the Escape key only switch scenes, while LoginEvent
 * posts the user's id, name, token and comma-joined friend ids as JSON to the server's login
 * endpoint. On success it stores the returned access token and raises any local high score the
 * server reports higher. It sends each raised score back through UpdateScoreEvent, then either
 * shares through FBSharing or opens the challenge scene. LoginDetail and UpdateScoreDetail are the
 * shapes LitJson serializes for the two requests.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using System.Collections.Generic;
using LitJson;

public class LoginScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			SceneManager.LoadScene ("ChallengeScene");
		}
	}

	/// <summary>
	/// Only loads the challenge scene; it does not start LoginEvent.
	/// </summary>
	public void FBloginClick()
	{
		SceneManager.LoadScene ("ChallengeScene");
	}

	public void BackClick()
	{
		SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
		SceneManager.LoadScene ("OptionScene");
	}

	public IEnumerator LoginEvent()
	{
		ToastScript.toast.LoadingObj.SetActive (true);
		string ourPostData = LoginUserToJson ();

		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Content-Type", "application/json");
		// ASCII encoding turns any character outside ASCII, such as one in a user name, into '?'
		// in the sent body.
		byte[] pData = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
		// Supplying body bytes makes WWW send a POST; yielding it suspends the coroutine until the
		// reply arrives.
		WWW www = new WWW(Constants.hostAddress+"login", pData,headers);
		print ("Loading.....");
		yield return www;

		print("Data Loaded .");
		// Parsing happens before the empty check: an empty reply parses to an empty JsonData and reaches
		// the else branch, while a non-JSON reply fails here.
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		if(www.text!=null && www.text!=string.Empty)
		{
			bool isSuccessRes = (bool)jsonResponse["isSuccess"];
			if (isSuccessRes == true) {

				Constants.Access_Token = (string)jsonResponse["user"]["access_token"];
				Constants.IsLoginWithFb = true;

				// PlayerPrefs.GetInt returns 0 for an unset key, so any positive server score
				// replaces a missing local one.
				if(PlayerPrefs.GetInt(Constants.HighScore_10sec)<(int)jsonResponse["user"]["highScore_10"])
				{
					PlayerPrefs.SetInt(Constants.HighScore_10sec,(int)jsonResponse["user"]["highScore_10"]);
					// Yielding the nested coroutine makes the score post finish before the next
					// check and before the scene switch or share.
					yield return StartCoroutine (UpdateScoreEvent(10,PlayerPrefs.GetInt(Constants.HighScore_10sec)));
				}
				if(PlayerPrefs.GetInt(Constants.HighScore_20sec)<(int)jsonResponse["user"]["highScore_20"])
				{
					PlayerPrefs.SetInt(Constants.HighScore_20sec,(int)jsonResponse["user"]["highScore_20"]);
					yield return StartCoroutine (UpdateScoreEvent(20,PlayerPrefs.GetInt(Constants.HighScore_20sec)));
				}

				PlayerPrefs.SetString (Constants.IsFbLoginUserKey,"true");
				// A login for sharing shares the score and stays on the game-over screen.
				AutologinScript autologin = GetComponent<AutologinScript> ();
				if (autologin != null && autologin.SwitchSceneName == "FbShare") {
					GetComponent<FBSharing> ().CallFbSharing ();
				} else {
					SceneManager.LoadScene("ChallengeScene");
				}
			} else {
				// On a reported failure the loading indicator is hidden and the server's response
				// text is only printed.
				ToastScript.toast.LoadingObj.SetActive (false);
				string res = (string)jsonResponse["response"];
				print ("Responce : "+res);
			}
		}
		else
		{
			ToastScript.toast.LoadingObj.SetActive (false);
		}
	}

	/// <summary>
	/// Posts one high score for the 10- or 20-second mode to the Updatehighscore endpoint;
	/// LoginEvent awaits it, and a reported failure is only printed.
	/// </summary>
	public IEnumerator UpdateScoreEvent(int secType,int score)
	{
		ToastScript.toast.LoadingObj.SetActive (true);
		string ourPostData = UpdateScoreToJson (secType,score );

		Dictionary<string,string> headers = new Dictionary<string,string>();
		headers.Add("Content-Type", "application/json");
		byte[] pData = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
		WWW www = new WWW(Constants.hostAddress+"Updatehighscore", pData,headers);
		print ("Loading.....");
		yield return www;

		print("Data Loaded ."+ www.text);
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		if(www.text!=null && www.text!=string.Empty)
		{
			print (">>>>JSON Data>>>>>> "+ jsonResponse.ToString());
			bool isSuccessRes = (bool)jsonResponse["isSuccess"];
			if (isSuccessRes == true) {
				yield break;
			} else {
				string res = (string)jsonResponse["response"];
				print ("Responce : "+res);
			}
		}
	}

	public string LoginUserToJson()
	{
		LoginDetail loginData = new LoginDetail ();
		loginData.fb_id = Constants.UserFB_ID;
		loginData.name = Constants.UserName;
		// The access token is sent in the gcm_id field.
		loginData.gcm_id = Constants.Access_Token;
		// Friends with ids a and b give "a,b"; an empty list gives an empty string rather than
		// null.
		if (Constants.FbFriendList.Count != 0)
		{
			for (int i = 0; i < Constants.FbFriendList.Count; i++) {
				if (i == 0) 
				{
					loginData.friends_fb_id = Constants.FbFriendList [i].fb_friend_id;
				}
				else {
					loginData.friends_fb_id = loginData.friends_fb_id + "," +Constants.FbFriendList [i].fb_friend_id;
				}
			}
		}
		else{
			loginData.friends_fb_id = string.Empty;
		}

		string info=JsonMapper.ToJson (loginData);

		return info;
	}

	public string UpdateScoreToJson(int secType,int score)
	{
		UpdateScoreDetail scoreData = new UpdateScoreDetail ();
		scoreData.fb_id = Constants.UserFB_ID;
		// All request fields are strings, so the score and mode go out as JSON strings such as
		// "10", not numbers.
		scoreData.highscore = score.ToString();
		scoreData.access_token =Constants.Access_Token;
		scoreData.second = secType.ToString ();

		string info=JsonMapper.ToJson (scoreData);

		return info;
	}
}

/// <summary>
/// Field names become the JSON keys LitJson writes, so renaming a field changes the request the
/// server receives.
/// </summary>
public class LoginDetail
{
	public string fb_id;
	public string name;
	public string gcm_id;
	public string friends_fb_id;
}

public class UpdateScoreDetail
{
	public string fb_id;
	public string highscore;
	public string access_token;
	public string second;
}
