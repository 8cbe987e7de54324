/*
 * Lists the cached social-network friends as rows in a scroll panel and sends a challenge for the
 * current score to the game server when a row is chosen. Start builds one row per entry of
 * Constants.FbFriendList and stores each friend's id as the row object's name. ChallangeClick
 * hands that row to a coroutine, which reads the id back from the name, posts a JSON body built by
 * UserDetailToJson, and removes the row when the reply reports success. fbfriendList mirrors the
 * rows on screen so the "not found" label can appear once it empties. The shared loading overlay
 * stays visible while the request is in flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeSendScript : MonoBehaviour
{
    public GameObject parentItemObj;
    public GameObject ItemObj;
    public Text nofound;
    /// <summary>
    /// Rows created in Start, in friend-list order; entries leave this list as challenges succeed.
    /// </summary>
    public List<GameObject> fbfriendList = new List<GameObject>();
	
    //Start is called before the first frame update
    private void Start()
    {
        GC.Collect();
        nofound.enabled = false;
        if (Constants.FbFriendList.Count != 0)
        {
            for (var i = 0; i < Constants.FbFriendList.Count; i++)
            {
                GameObject itemobj = Constants.AddItem(ItemObj, parentItemObj, Vector3.zero, Vector3.one);
                // The serial number is one-based, so the first friend shows "1".
                itemobj.transform.FindChild("SrNo").GetComponent<Text>().text = (i + 1).ToString();
                itemobj.transform.FindChild("Name").GetComponent<Text>().text = Constants.FbFriendList[i].fb_friend_name;
                // The row's name carries the friend id that SendChallengeEvent reads back, so
                // renaming rows changes which id gets challenged.
                itemobj.name = Constants.FbFriendList[i].fb_friend_id;
                itemobj.SetActive(true);
                fbfriendList.Add(itemobj);
            }
        }
        else
        {
            nofound.enabled = true;
        }
        // Hides the shared loading overlay whether or not any rows were built.
        ToastScript.toast.LoadingObj.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {

    }

    public void BackClick()
    {
        GC.Collect();
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        // Shows the FinalFace panel before hiding this one, so the player returns to it.
        ToastScript.toast.transform.Find("FinalFace").gameObject.SetActive(true); 
        
        gameObject.SetActive(false);
    }

    public void ChallangeClick(GameObject Curritem)
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
        StartCoroutine(SendChallengeEvent(Curritem));
    }

    IEnumerator SendChallengeEvent(GameObject obj)
    {
        ToastScript.toast.LoadingObj.SetActive(true);
        // obj.name holds the friend id assigned in Start.
        var ourPostData = UserDetailToJson(obj.name);
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("Content-Type", "application/json");
        // Encoding.ASCII turns any non-ASCII character in the fields into '?'.
        var pData = System.Text.Encoding.ASCII.GetBytes(ourPostData.ToCharArray());
        WWW www = new WWW(Constants.hostAddress + "SendChallenge", pData, headers);
        print("Loading.....");
        yield return www;
        print("Data Loaded ." + www.text);
        // A null or empty body skips all handling; only the overlay is hidden.
        if (www.text != null && www.text != string.Empty)
        {
            var jsonResponse = JsonMapper.ToObject(www.text);
            print(">>>>JSON Data>>>>>> " + jsonResponse.ToString());
            // On success the friend's row leaves both the list and the scene, and removing the
            // last row shows the empty label.
            if ((bool)jsonResponse["isSuccess"])
            {
                fbfriendList.Remove(obj);
                Destroy(obj);
                GC.Collect();
                if (fbfriendList.Count == 0)
                {
                    nofound.enabled = true;
                }
            }
            else
            {
                // On failure the server's response text is only logged, and the empty label is
                // shown while the remaining rows stay.
                var response = (string)jsonResponse["response"];
                print("Responce : " + response);
                nofound.enabled = true;
            }
        }
        ToastScript.toast.LoadingObj.SetActive(false);
    }
    /// <summary>
    /// Reads sender id, score, timer choice and access token from Constants at call time, so the
    /// body reflects the latest values; score and timer are sent as strings.
    /// </summary>
    public string UserDetailToJson(string fb_id)
    {
        var User = new SendChallangeUserDetail
        {
            by_frnd_fb_id = Constants.UserFB_ID,
            to_frnd_fb_id = fb_id,
            score = Constants.Score.ToString(),
            game_option = Constants.TimerSelect.ToString(),
            access_token = Constants.Access_Token
        };
        var json = JsonMapper.ToJson(User);
        return json;
    }
}

/// <summary>
/// JsonMapper writes these field names as the JSON keys, so renaming a field changes the request
/// body.
/// </summary>
[Serializable]
public class SendChallangeUserDetail
{
    public string by_frnd_fb_id;
    public string to_frnd_fb_id;
    public string score;
    public string game_option;
    public string access_token;
}
