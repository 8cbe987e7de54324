/*
 * Runs one timed round. On load it shows a random face that differs from the previous round's and
 * reads the round length from Constants.TimerSelect. While IsStart is true, Update counts down,
 * shows whole seconds and plays a warning clip at five seconds. At zero it starts GameOver, which
 * prepares a copy of the face and loads the game-over scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using System.Collections.Generic;

public class LogicScript : MonoBehaviour {
	public GameObject[] CharcaterFaces;

	public Text Timertext;
	public GameObject faceObj;
	public GameObject clickBut;
	public float timer;
	public int currfaceNo = 0;
	public bool IsStart = false;

	bool RunOnce=false;

	void Awake()
	{
		clickBut.SetActive (false);
		Constants.AdsGamePlayCount += 1;
		Constants.Score = 0;
		// Integer Random.Range excludes its upper bound, so faces 0 to 8 are drawn. The loop
		// redraws until the face differs from the one stored for the previous round.
		currfaceNo = Random.Range (0, 9); 
		while (currfaceNo == Constants.CurrFaceNo) {
			currfaceNo = Random.Range (0, 9);
		}
		Constants.CurrFaceNo = currfaceNo;
		CharcaterFaces [currfaceNo].SetActive (true);
		timer = Constants.TimerSelect;
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			System.GC.Collect();
			SoundManager.instance.efxSource.Stop();
			SoundManager.instance.efxSource1.Stop();
			SoundManager.instance.efxSource2.Stop();
			SceneManager.LoadScene ("MenuScene");
		}
	
		if (IsStart == true) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				// Clearing IsStart first stops the countdown on later frames, so GameOver starts
				// only once.
				IsStart = false;
				StartCoroutine (GameOver());
			}			
			Timertext.text = ((int)timer).ToString() + " Sec";

			// The cast truncates, so this matches from 5.99 down to 5.0; RunOnce stops the clip
			// replaying each frame.
			if((int)timer == 5 && RunOnce ==false)
			{
				SoundManager.instance.PlaySingleSecond(SoundManager.instance.Last5SecClip);
				RunOnce =true;
			}
		} 

	}

	IEnumerator GameOver()
	{
		System.GC.Collect();
		yield return new WaitForSeconds (1f);

		GameObject finalObj = null; 
		if(currfaceNo==8 || currfaceNo==6)
		{
			finalObj = Constants.AddItem (GameObject.Find ("Face"+currfaceNo.ToString()), GameObject.Find ("Toast"),new Vector3(-125,-160,0), new Vector3(0.435f,0.435f,0.435f));	
		}
		else
		{
			finalObj = Constants.AddItem (GameObject.Find ("Face"+currfaceNo.ToString()), GameObject.Find ("Toast"),new Vector3(-101,-160,0), new Vector3(0.435f,0.435f,0.435f));	
		}
		finalObj.name = "FinalFace";
		finalObj.transform.FindChild("Pillar").gameObject.SetActive(false);
		finalObj.GetComponent<RectTransform>().anchorMin = new Vector2(1f, 1f);
		finalObj.GetComponent<RectTransform>().anchorMax = new Vector2(1f, 1f);
		finalObj.SetActive(false);

		SoundManager.instance.efxSource.Stop();
		SoundManager.instance.efxSource1.Stop();
		SoundManager.instance.efxSource2.Stop();
		SceneManager.LoadScene ("GameOverScene");
		System.GC.Collect();
	}
}
