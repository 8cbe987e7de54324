/*
 * Starts the Facebook SDK and runs the login flow that fills in the player's name, id and friend
 * list. Start initialises the SDK, or records an app activation if it is already initialised.
 * CallFBLogin asks for read permissions and shows the loading overlay, and HandleResult routes the
 * outcome. On success DealsWithUserDetails queries the Graph API, writes name, id and friends into
 * Constants and PlayerPrefs, then starts LoginScript.LoginEvent on the same GameObject.
 * OnHideUnity freezes game time while the SDK's own UI covers the game.
 */
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using LitJson;
using UnityEngine;

public class FBholder : MonoBehaviour
{
    /// <summary>
    /// Set the first time a profile fetch reaches the login step; it is read only in that same
    /// check.
    /// </summary>
    private bool hasGot = false;
    //Start is called before the first frame update
    private void Start()
    {
        print("IsInternetConnected: " + Constants.isInternetConnected());
        if (Constants.isInternetConnected())
        {
            // Init runs only once per process; later starts just send ActivateApp.
            if (!FB.IsInitialized)
            {
                // Initialize the Facebook SDK
                FB.Init(OnInitComplete, OnHideUnity, null);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }
        }
        else
        {
            ToastScript.toast.Show(Constants.NoConnectionLabel, 2f);
        }
    }
    //Update is called once per frame
    private void Update()
    {

    }

    public void OnInitComplete()
    {
        Debug.Log("FB Init done.");
        // This callback also runs after a failed initialisation, so activation is sent only when
        // IsInitialized is true.
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
        string logMessage = string.Format(
                "OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
                FB.IsLoggedIn,
                FB.IsInitialized);
        Debug.Log(logMessage);
    }
    public void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 stops time-scaled updates while the SDK dialog is shown; 1 resumes
        // normal speed.
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
    public void CallFBLogin()
    {
        if (Constants.isInternetConnected())
        {
            // When the SDK is not ready, login is not queued: a toast shows, Init restarts, and
            // the player must tap again.
            if (FB.IsInitialized)
            {
                var perms = new List<string>
                {
                    "public_profile",
                    "email",
                    "user_friends",
                    "read_custom_friendlists"
                };
                FB.LogInWithReadPermissions(perms, HandleResult);
                // The overlay turns on after the login request starts; every HandleResult branch
                // except success turns it off, so success leaves it on for the login step.
                ToastScript.toast.LoadingObj.SetActive(true);
            }
            else
            {
                ToastScript.toast.Show("Fb is Initalizing...", 2f);
                FB.Init(OnInitComplete, OnHideUnity, null);
            }
        }
        else
        {
            ToastScript.toast.Show(Constants.NoConnectionLabel, 2f);
        }
    }

    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            Debug.Log("Null Response");
            ToastScript.toast.LoadingObj.SetActive(false);
        }
        // On an SDK error it logs out, deletes both saved high scores and calls CallFBLogin again,
        // which opens a new login prompt.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Error - Check log for details" + result.Error);
            ToastScript.toast.LoadingObj.SetActive(false);
            FB.LogOut();
            PlayerPrefs.DeleteKey(Constants.HighScore_10sec);
            PlayerPrefs.DeleteKey(Constants.HighScore_20sec);
            CallFBLogin();
        }
        else if (result.Cancelled)
        {
            Debug.Log("Cancelled: " + result.RawResult);
            ToastScript.toast.LoadingObj.SetActive(false);
            ToastScript.toast.Show("Permission Denied ", 2f);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log("Success: " + result.RawResult);
            StartCoroutine(DealsWithUserDetails());
        }
        else
        {
            Debug.Log("Empty Response: " + result.RawResult);
            ToastScript.toast.LoadingObj.SetActive(false);
            ToastScript.toast.Show("Empty Response: " + result.RawResult, 2f);
        }
    }

    private IEnumerator DealsWithUserDetails()
    {
        // The Graph call is asynchronous: the coroutine logs and yields once while the callback
        // runs when the response arrives, so nothing after the yield waits for the data. When not
        // logged in, the coroutine ends without doing anything.
        if (FB.IsLoggedIn)
        {
            print("Execution 1");
            // Asks for the first name, last name and friends; the id read below comes back with
            // the /me response as well.
            FB.API("/me?fields=first_name,last_name,friends", HttpMethod.GET,result =>
            {
                if (result.ResultDictionary != null)
                {
                    // First and last names are joined with a space, so "X" and "Y" become "X Y".
                    Constants.UserName = result.ResultDictionary["first_name"] + " " + result.ResultDictionary["last_name"];
                    Constants.UserFB_ID = result.ResultDictionary["id"].ToString();
                    print("fdsf");
                    object value;
                    var friendlist = new List<object>();
                    // The list is cleared only when a friends key is present, so a response
                    // without one keeps the previous friend list.
                    if (result.ResultDictionary.TryGetValue("friends", out value))
                    {
                        // friends holds a data list of dictionaries, and each entry supplies the
                        // id and name copied below.
                        friendlist = (List<object>)((Dictionary<string, object>)value)["data"];
                        Constants.FbFriendList.Clear();
                        for (var i = 0; i < friendlist.Count; i++)
                        {
                            var friendinfo = (Dictionary<string, object>)friendlist[i];
                            print("Friends Name: " + friendinfo["name"]);
                            print("Friends id: " + friendinfo["id"]);
                            var FbFriend = new FbFriendDeatail();
                            FbFriend.fb_friend_id = (string)friendinfo["id"];
                            FbFriend.fb_friend_name = (string)friendinfo["name"];
                            Constants.FbFriendList.Add(FbFriend);
                        }
                    }
                    // Both values are saved to PlayerPrefs before LoginScript.LoginEvent starts on
                    // this GameObject.
                    if (Constants.UserName != null && Constants.UserFB_ID != null)
                    {
                        PlayerPrefs.SetString(Constants.Fb_Name, Constants.UserName);
                        PlayerPrefs.SetString(Constants.Fb_Id, Constants.UserFB_ID);
                        print(Constants.UserName + "Going to SplashScene " + Constants.UserFB_ID);
                        if (!hasGot)
                        {
                            print("Execution 2");
                            hasGot = true;
                        }
                        StartCoroutine(GetComponent<LoginScript>().LoginEvent());
                    }
                    else
                    {
                        print("Getting Null");
                    }
                }
                else
                {
                    ToastScript.toast.LoadingObj.SetActive(false);
                }
            });
            print("Execution 3");
            yield return null;
        }
    }
}
