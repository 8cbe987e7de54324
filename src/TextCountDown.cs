/*
 * Runs the pre-game countdown as a coroutine Start. It first hides the timer, the score and the
 * current face's second child, then shows 4, 3, 2, 1 and GO!, starting an alpha tween on each.
 * After GO! it restores what it hid, deactivates its parent, and sets IsStart on the LogicScript
 * found on MainUICanvas, which lets play begin.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextCountDown : MonoBehaviour {

    public GameObject Timertext;
    public GameObject Scoretext;
    public GameObject SizeScale;

    public LogicScript logicScript;

    // Use this for initialization
    IEnumerator Start () {

        // TimerSelect is set in the option scene, so the label reads, for example, "20 Sec" after
        // the 20-second button.
        Timertext.GetComponent<Text>().text = Constants.TimerSelect + " Sec";
        Timertext.SetActive(false);
        logicScript.CharcaterFaces[logicScript.currfaceNo].transform.GetChild(1).gameObject.SetActive(false);

        Scoretext.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        GetComponent<Text>().text = "4";
        GetComponent<TweenAlpha>().Begin();
        yield return new WaitForSeconds(1.0f);

        // The countdown clip uses the second effect source, so a click on the first source does
        // not stop it.
        SoundManager.instance.PlaySingleSecond(SoundManager.instance.CountDownClip);

        GetComponent<Text>().text = "3";
        GetComponent<TweenAlpha>().Begin();
        yield return new WaitForSeconds(0.98f);

        GetComponent<Text>().text = "2";
        GetComponent<TweenAlpha>().Begin();
        yield return new WaitForSeconds(0.98f);
        GetComponent<Text>().text = "1";
        GetComponent<TweenAlpha>().Begin();
        yield return new WaitForSeconds(0.98f);
        

        Timertext.SetActive(true);
        Scoretext.SetActive(true);
        logicScript.CharcaterFaces[logicScript.currfaceNo].transform.GetChild(1).gameObject.SetActive(true);
        transform.parent.gameObject.GetComponent<Text>().enabled = false;
        GetComponent<Text>().text = "GO!";

        GetComponent<TweenAlpha>().Begin();
        yield return new WaitForSeconds(1.0f);
        transform.parent.gameObject.SetActive(false);

        GameObject.Find("MainUICanvas").GetComponent<LogicScript>().IsStart = true;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
