/*
 * Shares the player's score either as a Facebook link post or through a Twitter tweet page opened
 * in the browser. CallFBShare chooses the path. With a connection, a stored login flag and a live
 * session, it shares at once. With the flag but no session, it starts login through
 * AutologinScript with SwitchSceneName set to "FbShare". Without the flag, it stops the sound
 * effects and opens the login screen. Start recomputes the share text and image URL so they use
 * the score at that moment, not the one captured when the fields were initialised.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class FBSharing : MonoBehaviour
{
    private bool hasGot = false;
    [HideInInspector]
    public Uri linkUri; 
	[HideInInspector]
	public string imageicon = Constants.hostAddress.Substring(0, Constants.hostAddress.Length - 9) + "handler/Appicon/app_icon.png";
	[HideInInspector]
	public string tit = "Beard Racer";
    [HideInInspector]
    public string decp = "I just scored '" + Constants.Score + " points' on Beard Racer. Can you beat me?";
    private string twitterDescriptionParam = string.Empty;
    private string App_Decp_link;
    [HideInInspector]
    public string applink;

    private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
    private const string TWITTER_LANGUAGE = "en";

    void Start()
    {
        imageicon = Constants.hostAddress.Substring(0, Constants.hostAddress.Length - 9) + "handler/Appicon/app_icon.png";
        // Score is read only here, so later score changes reach the share text only if this
        // component starts again.
        decp = "I just scored '" + Constants.Score + " points' on Beard Racer. Can you beat me?";
        applink = "https://play.google.com/store/apps/details?id=com.beardracer";
	    linkUri = new Uri(applink);
    }

    public void CallFBShare()
    {
        SoundManager.instance.PlaySingleFirst(SoundManager.instance.ButtonClick);
        if (Constants.isInternetConnected())
        {
            // Only the exact string "true" counts as a previous login; any other value, including
            // a missing key, takes the login-screen path.
            if (PlayerPrefs.GetString(Constants.IsFbLoginUserKey) == "true")
            {
                // Both the game's own login flag and the SDK session must be set before sharing
                // directly.
                if (Constants.IsLoginWithFb && FB.IsLoggedIn)
                {
                    print("Already Login");
                    CallFbSharing();
                }
                else
                {
                    print("Not Login");
                    // Marks the request as a share before starting login through AutologinScript.
                    GetComponent<AutologinScript>().SwitchSceneName = "FbShare";
                    GetComponent<AutologinScript>().CallFBLogin();
                }
            }
            else
            {
                SoundManager.instance.efxSource.Stop();
                SoundManager.instance.efxSource1.Stop();
                SoundManager.instance.efxSource2.Stop();
                ToastScript.toast.transform.Find("FinalFace").gameObject.SetActive(false);
                GetComponent<AutologinScript>().SwitchSceneName = "FbShare";
                GetComponent<GameOverScript>().LoginScreen.SetActive(true);
            }
        }
        else
        {
            ToastScript.toast.Show(Constants.NoConnectionLabel, 2f);
        }
    }
    public void CallFbSharing()
    {
        
        // Hides the shared loading overlay before the SDK share dialog opens.
        ToastScript.toast.LoadingObj.SetActive(false);
        FB.ShareLink(new Uri(applink), tit, decp, new Uri(imageicon), FeedCallback);
    }
	public void TwitterShare()
	{
		// The score text, the empty twitterDescriptionParam and the link are URL-escaped together
		// as the single text parameter.
		Application.OpenURL(TWITTER_ADDRESS +
			"?text=" + WWW.EscapeURL(decp + twitterDescriptionParam   + " " + linkUri));
	}
    protected void FeedCallback(IShareResult result)
    {
        // Only logs, checking in order: error, then cancel, then a non-empty raw result as
        // success, otherwise an empty response.
        if (result == null)
        {
            Debug.Log("Sharing Null Response");
        }

        if (!String.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Sharing Error - Check log for details" + result.Error);
        }
        else if (result.Cancelled)
        {
            Debug.Log("Sharing Cancelled: " + result.RawResult);
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Sharing Success: " + result.RawResult);
            Debug.Log("Shared Successfully: " + result.RawResult);
        }
        else
        {
            Debug.Log("Sharing Empty Response: " + result.RawResult);
        }
    }
}
