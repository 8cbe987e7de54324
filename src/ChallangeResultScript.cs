/*
 * Shows the player's finished challenges. When the scene starts, it posts the user's id and token
 * to the ChallengeRecord endpoint. It then clones one row template per challenge from the two
 * arrays in the response. Rows for challenges the player sent put the player on the left, and rows
 * for challenges the player received put the opponent on the left. The higher scorer's name is
 * drawn white unless the server marks a tie. The ToastScript loading overlay is shown while the
 * request runs, and both Escape and the back button return to ChallengeScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;
using UnityEngine.SceneManagement;

public class ChallangeResultScript : MonoBehaviour
{
	public GameObject parentItemObj;
	/// <summary>
	/// Row template, cloned under parentItemObj; it must have children named P1Name, P1Score,
	/// P2Name, P2Score, GameOption and WinnerLabel.
	/// </summary>
	public GameObject ItemObj;

	/// <summary>
	/// Shown when the server reports failure or when both challenge arrays are empty.
	/// </summary>
	public Text nofound;
	public List<RecieveUserDetail> recieveChallengeList=new List<RecieveUserDetail>();
	void Start ()
	{
		System.GC.Collect ();
		// Hidden first, so it appears only once the response shows there is nothing to list.
		nofound.enabled = false;
		StartCoroutine (ChallengeRecordEvent());
	}

	void Update ()
	{
		if (Input.GetKeyUp (KeyCode.Escape)) {
			// Hides the overlay here because leaving the scene stops this script's coroutine
			// before it reaches its own hide step.
			ToastScript.toast.LoadingObj.SetActive (false);
			System.GC.Collect ();
			SceneManager.LoadScene ("ChallengeScene");
		}
	}

	public void BackClick()
	{
		SoundManager.instance.PlaySingleFirst (SoundManager.instance.ButtonClick);
		System.GC.Collect ();
		SceneManager.LoadScene ("ChallengeScene");
	}
	IEnumerator ChallengeRecordEvent ()
	{
		ToastScript.toast.LoadingObj.SetActive (true);
		string ourPostData = UserDetailToJson ();
		
		Dictionary<string, string> headers = new Dictionary<string, string> ();
		headers.Add ("Content-Type", "application/json");
		
		// The JSON body is sent with post data and headers, so WWW issues a POST to hostAddress
		// plus the endpoint name.
		byte[] pData = System.Text.Encoding.ASCII.GetBytes (ourPostData.ToCharArray ());
		WWW www = new WWW (Constants.hostAddress + "ChallengeRecord", pData, headers);
		
		print ("Loading.....");
		yield return www;
		
		print ("Data Loaded ." + www.text);
		JsonData jsonResponse = JsonMapper.ToObject (www.text);
		
		if (www.text != null && www.text != string.Empty) {
			print (">>>>JSON Data>>>>>> "+jsonResponse.ToString());
			
			// Expected response: isSuccess, and on success a challenges_list object with arrays
			// challenges_by_me and challenges_by_other, each item holding fb_name, score_by_me,
			// score_by_him, game_option and winner.
			bool isSuccessRes = (bool)jsonResponse ["isSuccess"];
			
			if (isSuccessRes) {
				print (jsonResponse ["challenges_list"]["challenges_by_other"].Count.ToString());
				// Challenges this player sent: the player is P1 and the opponent, named by
				// fb_name, is P2.
				for(int i=0;i< jsonResponse ["challenges_list"]["challenges_by_me"].Count;i++)
				{
					GameObject ItemCopy=Constants.AddItem (ItemObj, parentItemObj, Vector3.zero, Vector3.one);
					ItemCopy.transform.FindChild ("P1Name").GetComponent<Text> ().text = Constants.UserName;
					ItemCopy.transform.FindChild ("P1Score").GetComponent<Text> ().text = ((int)jsonResponse["challenges_list"]["challenges_by_me"][i]["score_by_me"]).ToString();
					ItemCopy.transform.FindChild ("P2Name").GetComponent<Text> ().text =(string) jsonResponse["challenges_list"]["challenges_by_me"][i]["fb_name"];
					ItemCopy.transform.FindChild ("P2Score").GetComponent<Text> ().text =((int) jsonResponse["challenges_list"]["challenges_by_me"][i]["score_by_him"]).ToString();
					// game_option is shown as seconds, so 60 becomes "60 Sec".
					ItemCopy.transform.FindChild ("GameOption").GetComponent<Text> ().text = ((int) jsonResponse["challenges_list"]["challenges_by_me"][i]["game_option"]).ToString()+" Sec";


					// A winner value of exactly "tie" shows "Tie" and colours neither name; any
					// other value is shown followed by " Win".
					if(((string) jsonResponse["challenges_list"]["challenges_by_me"][i]["winner"]).Equals("tie"))
					{
						ItemCopy.transform.FindChild("WinnerLabel").GetComponent<Text>().text="Tie";
					}
					else
					{
						// Example: score_by_me 12 and score_by_him 9 whitens P1Name, the player.
						// Equal scores without a "tie" winner fall to the else branch and whiten
						// P2Name.
						if(((int)jsonResponse["challenges_list"]["challenges_by_me"][i]["score_by_me"])>((int)jsonResponse["challenges_list"]["challenges_by_me"][i]["score_by_him"]))
						{
							ItemCopy.transform.FindChild ("P1Name").GetComponent<Text> ().color=Color.white;
						}
						else
						{
							ItemCopy.transform.FindChild ("P2Name").GetComponent<Text> ().color=Color.white;
						}

						ItemCopy.transform.FindChild("WinnerLabel").GetComponent<Text>().text=(string)jsonResponse["challenges_list"]["challenges_by_me"][i]["winner"]+" Win";
					}
					ItemCopy.SetActive (true);
				}


				// Challenges received by this player: the sides are swapped, so the opponent is P1
				// and the player is P2.
				for(int i=0;i< jsonResponse ["challenges_list"]["challenges_by_other"].Count;i++)
				{
					GameObject ItemCopy=Constants.AddItem (ItemObj, parentItemObj, Vector3.zero, Vector3.one);

					ItemCopy.transform.FindChild ("P1Name").GetComponent<Text> ().text = (string)jsonResponse["challenges_list"]["challenges_by_other"][i]["fb_name"];
					ItemCopy.transform.FindChild ("P1Score").GetComponent<Text> ().text = ((int)jsonResponse["challenges_list"]["challenges_by_other"][i]["score_by_him"]).ToString();
					ItemCopy.transform.FindChild ("P2Name").GetComponent<Text> ().text =Constants.UserName;
					ItemCopy.transform.FindChild ("P2Score").GetComponent<Text> ().text =((int) jsonResponse["challenges_list"]["challenges_by_other"][i]["score_by_me"]).ToString();
					ItemCopy.transform.FindChild ("GameOption").GetComponent<Text> ().text = ((int) jsonResponse["challenges_list"]["challenges_by_other"][i]["game_option"]).ToString()+" Sec";

					
					if(((string) jsonResponse["challenges_list"]["challenges_by_other"][i]["winner"]).Equals("tie"))
					{
						ItemCopy.transform.FindChild("WinnerLabel").GetComponent<Text>().text="Tie";
					}
					else
					{
						// Because the sides are swapped, the comparison is reversed. score_by_me 7
						// against score_by_him 10 whitens P1Name, the opponent.
						if(((int)jsonResponse["challenges_list"]["challenges_by_other"][i]["score_by_me"])<((int)jsonResponse["challenges_list"]["challenges_by_other"][i]["score_by_him"]))
						{
							ItemCopy.transform.FindChild ("P1Name").GetComponent<Text> ().color=Color.white;
						}
						else
						{
							ItemCopy.transform.FindChild ("P2Name").GetComponent<Text> ().color=Color.white;
						}
						ItemCopy.transform.FindChild("WinnerLabel").GetComponent<Text>().text=(string)jsonResponse["challenges_list"]["challenges_by_other"][i]["winner"]+" Win";
					}
					ItemCopy.SetActive (true);
				}


				// The empty message needs both arrays to be empty; a single non-empty array
				// suppresses it.
				if((jsonResponse ["challenges_list"]["challenges_by_me"].Count==0)&&(jsonResponse ["challenges_list"]["challenges_by_other"].Count==0))
				{
					nofound.enabled = true;
				}
			} else {
				nofound.enabled = true;
				string response = (string)jsonResponse ["response"];
				print ("Responce : " + response);
			}
		}
		ToastScript.toast.LoadingObj.SetActive (false);
	}


	/// <summary>
	/// Serialises a ChallengesRecordDetail, so the JSON keys are its field names, fb_id and
	/// access_token.
	/// </summary>
	public string UserDetailToJson ()
	{
		string jsonString = JsonMapper.ToJson (new ChallengesRecordDetail ()
		                                       {
			fb_id = Constants.UserFB_ID,
			access_token = Constants.Access_Token,
		});
		return jsonString;
	}

}
public class ChallengesRecordDetail
{
	public string fb_id;
	public string access_token;
}
