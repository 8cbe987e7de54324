/*
 * Holds process-wide static state shared by the game's scripts: the server address, PlayerPrefs
 * key names, the current player's identity, score and timer choice, and the cached friend list. It
 * also offers two helpers, one for instancing UI rows and one for checking connectivity. Login,
 * gameplay and challenge code all write these statics, so each reader sees whatever was last
 * written.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Constants : MonoBehaviour
{
    // The NODE_API_URL setting, else the game server's own address.
    public static readonly string hostAddress = Environment.GetEnvironmentVariable("NODE_API_URL") ?? "http://203.0.113.10:4042/Node_APi/";
    public const string NoConnectionLabel = "No Internet Connection !!";
    public const string Music = "Music";
    public const string Sound = "Sound";
    /// <summary>
    /// Key names used with PlayerPrefs; the two high-score keys are deleted when a login attempt
    /// fails.
    /// </summary>
    public const string Fb_Name = "Fb_Name";
    public const string Fb_Id = "Fb_Id";
    public const string IsFbLoginUserKey = "IsFbLoginUserKey";
    public const string HighScore_10sec = "HighScore_10sec";
    public const string HighScore_20sec = "HighScore_20sec";
    /// <summary>
    /// Timer choice, sent to the server as game_option.
    /// </summary>
    public static int TimerSelect = 10;
    public static int Score = 1022;
    public static string UserName = "ABC15";
    public static string UserFB_ID = "123415";
    public static string Access_Token = "YOUR_ACCESS_TOKEN";
    /// <summary>
    /// Filled by FBholder after a successful login and read by ChallengeSendScript to build its
    /// rows.
    /// </summary>
    public static List<FbFriendDeatail> FbFriendList = new List<FbFriendDeatail>();
    public static int AcceptID = 0;
    public static bool IsChallengeGame = false;
    public static bool IsLoginWithFb = false;
    public static int AdsGamePlayCount = 0;
    public static int CurrFaceNo = 0;

    /// <summary>
    /// Method Add Item in List
    /// </summary>
    /// <param name="itemObj"></param>
    /// <param name="parentObj"></param>
    /// <param name="position"></param>
    /// <param name="scale"></param>
    /// <returns></returns>
    public static GameObject AddItem(GameObject itemObj, GameObject parentObj, Vector3 position, Vector3 scale)
    {
        // The parent is set before position and scale, so both are applied in the parent's local
        // space; ChallengeSendScript passes Vector3.zero and Vector3.one.
        GameObject obj = Instantiate(itemObj);
        obj.transform.parent = parentObj.transform;
        obj.transform.localPosition = position;
        obj.transform.localScale = scale;
        return obj;
    }
    /// <summary>
    /// Method Check Internet Connected or Not
    /// </summary>
    /// <returns></returns>
    public static bool isInternetConnected()
    {
        bool isConnected = false;
        // Carrier data or local network counts as connected; NotReachable, the only other value,
        // gives false. This reports the device's network state, not whether the server answers.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {

            isConnected = true;
        }
        return isConnected;
    }
}

/// <summary>
/// One friend's id and display name as read from the Graph API friends list.
/// </summary>
[Serializable]
public class FbFriendDeatail
{
    public string fb_friend_id;
    public string fb_friend_name;
}
