/*
 * Lists challenges that other players have sent to this user and lets the user accept or decline
 * each one. On start it posts the user's id, name and token to RecieveChallenges, stores each
 * entry in the static recieveChallengeList, and clones one row per entry, naming the row after the
 * entry's list index. The accept and decline handlers parse that name back to find the entry.
 * Accepting copies the entry's game option into Constants and loads Logic. Declining posts the
 * challenge id to DeclineChallenge and removes the row on success.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;

public class ChallengeReciveScript : MonoBehaviour
{
	public GameObject parentItemObj;
	public GameObject ItemObj;

	public Text nofound;
	/// <summary>
	/// Static, so other code can read it after a scene change; Start replaces it with a new empty
	/// list on each load, so entries never carry over between visits.
	/// </summary>
	public static List<RecieveUserDetail> recieveChallengeList;
	void Start ()
	{
		System.GC.Collect ();
		nofound.enabled = false;
		// Reset before the request so that indexes start at 0 and match the row names set in
		// AddItem.
		recieveChallengeList=new List<RecieveUserDetail>();
		StartCoroutine (ChallengeRecieveEvent());
	}

	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			ToastScript.toast.LoadingObj.SetActive (false);
			System.GC.Collect ();
			SceneManager.LoadScene ("OptionScene");
		}
	}

	public void BackClick()
	{
		SoundManager.instance.PlaySingleFirst (SoundManager.instance.ButtonClick);
		System.GC.Collect ();
		SceneManager.LoadScene ("OptionScene");
	}
	public void ListClick()
	{
		System.GC.Collect ();
		SoundManager.instance.PlaySingleFirst (SoundManager.instance.ButtonClick);
		SceneManager.LoadScene ("ChallengeResultScene");
	}
	IEnumerator ChallengeRecieveEvent ()
	{
		ToastScript.toast.LoadingObj.SetActive (true);
		string ourPostData = UserDetailToJson ();
		
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/json");
		
		byte[] pData = System.Text.Encoding.ASCII.GetBytes (ourPostData.ToCharArray ());
		WWW www = new WWW (Constants.hostAddress + "RecieveChallenges", pData, headers);
		
		print ("Loading.....");
		yield return www;
		
		print ("Data Loaded ." + www.text);
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		
		if (www.text != null && www.text != string.Empty) {
			print (">>>>JSON Data>>>>>> "+jsonResponse.ToString());
			
			bool isSuccessRes = (bool)jsonResponse ["isSuccess"];
			
			if (isSuccessRes) {
				print (jsonResponse ["challenges_list"].Count.ToString());
				// Each entry is appended before AddItem(i) runs, because AddItem reads
				// recieveChallengeList[i]; entry i sits at index i only because the list started
				// empty.
				for(int i=0;i< jsonResponse ["challenges_list"].Count;i++)
				{
					RecieveUserDetail recieveUser=new RecieveUserDetail();
					// Expected keys per entry: by_fb_id_frnd_name, by_frnd_fb_id_score,
					// by_frnd_fb_id, game_option and id. The id is the challenge id that a decline
					// request sends.
					recieveUser.name=(string)jsonResponse["challenges_list"][i]["by_fb_id_frnd_name"];
					recieveUser.score=(int)jsonResponse["challenges_list"][i]["by_frnd_fb_id_score"];
					recieveUser.by_frnd_fb_id=(string)jsonResponse["challenges_list"][i]["by_frnd_fb_id"];
					recieveUser.game_option=(int)jsonResponse["challenges_list"][i]["game_option"];
					recieveUser.challenge_ID=(int)jsonResponse["challenges_list"][i]["id"];
					recieveChallengeList.Add(recieveUser);

					AddItem(i);
				}

				// A successful response with an empty list shows the same message as a failed
				// request.
				if(jsonResponse ["challenges_list"].Count==0)
				{
					nofound.enabled = true;
				}
			}
			else
			{
				string response = (string)jsonResponse ["response"];
				print ("Responce : " + response);
				nofound.enabled = true;
			}
		}
		ToastScript.toast.LoadingObj.SetActive (false);
	}

	IEnumerator ChallengeDeclineEvent (GameObject declineObj)
	{
		ToastScript.toast.LoadingObj.SetActive (true);
		// The row name is the list index, so row "2" maps to recieveChallengeList[2]; that entry's
		// challenge_ID, not the index, is sent to the server.
		string ourPostData = DeclineUserDetailToJson (recieveChallengeList[int.Parse(declineObj.name)].challenge_ID.ToString());
		
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/json");
		
		byte[] pData = System.Text.Encoding.ASCII.GetBytes (ourPostData.ToCharArray ());
		WWW www = new WWW (Constants.hostAddress + "DeclineChallenge", pData, headers);
		
		print ("Loading.....");
		yield return www;
		
		print ("Data Loaded ." + www.text);
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		
		if (www.text != null && www.text != string.Empty) {
			print (">>>>JSON Data>>>>>> "+jsonResponse.ToString());
			
			bool isSuccessRes = (bool)jsonResponse ["isSuccess"];
			
			if (isSuccessRes) {
				// On success only the row is destroyed. The list keeps its entry, so the names of
				// the remaining rows still index the right entries. On failure the row stays and
				// the response is only logged.
				Destroy(declineObj);
				System.GC.Collect ();
			} else {
				string response = (string)jsonResponse ["response"];
				print ("Responce : " + response);
			}
		}
		ToastScript.toast.LoadingObj.SetActive (false);
	}

	public void AddItem(int SrNo)
	{
		GameObject ItemCopy=Constants.AddItem (ItemObj, parentItemObj, Vector3.zero, Vector3.one);
		ItemCopy.SetActive (true);
		// The row name is the list index that AcceptClick and ChallengeDeclineEvent parse back.
		// The visible number is one-based, so index 0 shows "1".
		ItemCopy.name=SrNo.ToString ();
		ItemCopy.transform.FindChild ("SrNo").GetComponent<Text> ().text = (SrNo+1).ToString();
		ItemCopy.transform.FindChild ("PlayerName").GetComponent<Text> ().text = recieveChallengeList[SrNo].name;
		ItemCopy.transform.FindChild ("PlayerScore").GetComponent<Text> ().text = recieveChallengeList[SrNo].score.ToString();
		ItemCopy.transform.FindChild ("Game_Option").GetComponent<Text> ().text = recieveChallengeList[SrNo].game_option.ToString()+" Sec";
	}
	public string UserDetailToJson ()
	{
		
		// The user is the receiver of the challenges being fetched, so the user's id goes in
		// to_frnd_fb_id.
		RecieveChallengesDetail  userData = new RecieveChallengesDetail();
		userData.to_frnd_fb_id = Constants.UserFB_ID;
		userData.name=Constants.UserName;
		userData.access_token=Constants.Access_Token;
		
		string jsonString = JsonMapper.ToJson (userData);
		return jsonString;
	}

	
	/// <summary>
	/// chall_Id arrives as text, so challenge_id is serialised as a JSON string rather than a
	/// number.
	/// </summary>
	public string DeclineUserDetailToJson (string chall_Id)
	{
		
		DeclineChallengesDetail  declineData = new DeclineChallengesDetail();
		declineData.challenge_id = chall_Id;
		declineData.fb_id = Constants.UserFB_ID;
		declineData.access_token=Constants.Access_Token;
		
		string jsonString = JsonMapper.ToJson (declineData);
		return jsonString;
	}

	public void AcceptClick(GameObject currObj)
	{
		SoundManager.instance.musicSource.Stop ();
		SoundManager.instance.PlaySingleFirst (SoundManager.instance.StartSoundClip);
		// AcceptID receives the row index, not challenge_ID. TimerSelect receives the entry's game
		// option in seconds, and IsChallengeGame marks the next Logic session as a challenge.
		Constants.AcceptID=int.Parse(currObj.name);
		Constants.TimerSelect = recieveChallengeList[int.Parse(currObj.name)].game_option;
		Constants.IsChallengeGame = true;
		SceneManager.LoadScene ("Logic");
		System.GC.Collect ();
	}

	public void DeclineClick(GameObject currObj)
	{
		SoundManager.instance.PlaySingleFirst (SoundManager.instance.StartSoundClip);
		// The row stays visible until ChallengeDeclineEvent gets a successful response.
		StartCoroutine (ChallengeDeclineEvent(currObj));
	}
}

/// <summary>
/// One received challenge parsed from the RecieveChallenges response; challenge_ID is what a
/// decline request sends.
/// </summary>
public class RecieveUserDetail
{
	public string by_frnd_fb_id;
	public string name;
	public int score;
	public int game_option;
	public int challenge_ID;
}

public class RecieveChallengesDetail
{
	public string to_frnd_fb_id;
	public string name;
	public string access_token;
}

public class DeclineChallengesDetail
{
	public string challenge_id;
	public string fb_id;
	public string access_token;
}
