using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuScript : MonoBehaviour {

	void Start () {
		// Drops the last nine characters of hostAddress to reach the server root; hostAddress must be at
		// least nine characters long.
		print (Constants.hostAddress.Substring (0, (Constants.hostAddress.Length - 9))+"handler/Appicon/app_icon.png");
		System.GC.Collect();
		// Music plays unless the preference is exactly "false", so it is on by default when unset; a track
		// already playing goes on.
		if (PlayerPrefs.GetString (Constants.Music) !="false" && !SoundManager.instance.musicSource.isPlaying) {
			SoundManager.instance.musicSource.Play ();
		}
		// Resets challenge and timer state each time the menu opens.
		Constants.AcceptID = 0;
		Constants.TimerSelect = 0;
		Constants.IsChallengeGame = false;
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}

	public void StartClick()
	{
		SoundManager.instance.PlaySingleFirst(SoundManager.instance.StartSoundClip);
		SceneManager.LoadScene("OptionScene");
	}
}
