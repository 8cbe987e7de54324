/*
 * Holds one persistent toast that any scene reaches through the static toast field. Show starts a
 * coroutine that activates the toast object with the given text and hides it after the given
 * number of seconds, 2 by default.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ToastScript : MonoBehaviour {

    public static ToastScript toast = null;
    public Text toastText;

    public GameObject toastObj;
    public GameObject LoadingObj;

    void Awake()
    {
        if (toast == null)
        {
            toast = this;
        }
        else if (toast != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        transform.SetAsFirstSibling();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Each call runs its own coroutine on the same object, so whichever coroutine finishes first
    /// hides the toast.
    /// </summary>
    public void Show(string text, float duration = 2.0f)
    {
        StartCoroutine(ShowDur(text, duration));
    }

    IEnumerator ShowDur(string text, float duration)
    {
        toastObj.SetActive(true);
        toastText.text = text;
       
        yield return new WaitForSeconds(duration);
        toastObj.SetActive(false);

    }
}
