/*
 * Runs the tapping gameplay. Each tap during a running game grows a column of beard pieces under
 * the current face and adds 20 to 50 random points. The first two taps create pieces through
 * AddItem. After that, each tap moves the newest piece down by a random step toward a fixed gap
 * below the previous piece, and once it reaches that gap the next piece is added. When
 * ScreenReachCallingOnce is set, Update runs ScaleLooseItem once to shrink the face and shift the
 * pillar. Start selects the prefab, piece parent, pillar and face by logscript.currfaceNo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLogic : MonoBehaviour
{
    /// <summary>
    /// Used as a Lerp factor multiplied by Time.deltaTime: 30 at 60 frames per second gives 30 ×
    /// 1/60 = 0.5.
    /// </summary>
    public int speed = 30;
	public GameObject[] beardPrefabs;
	public LogicScript logscript;

    public Text Scoretext;
	private GameObject MiddleBeardPrefab;
	private GameObject MiddleBeardParent;
	private GameObject PillarPrefab;
	private GameObject Face;

	/// <summary>
	/// Static trigger for the face shrink; nothing in this class sets it to true, and
	/// ScaleLooseItem clears it.
	/// </summary>
	public static bool ScreenReachCallingOnce = false;
	/// <summary>
	/// Stops Update from starting ScaleLooseItem again in later frames before the coroutine resets
	/// both flags.
	/// </summary>
	private bool CallOnce;
	/// <summary>
	/// Becomes true once the second piece exists; from then on taps move pieces instead of adding
	/// them.
	/// </summary>
	private bool InstantiatedObjectFullyFilledOrNot;
	/// <summary>
	/// Counts the pieces AddItem has made and selects its placement rule: 0, 1, or 2 and above.
	/// </summary>
	private int itemNo;

	/// <summary>
	/// Scale thresholds that separate the three shrink bands in ScaleLooseItem.
	/// </summary>
	float Val75 = 0.075f;
	float Val50 = 0.05f;
	float Val25 = 0.025f;
	/// <summary>
	/// Next score at which the milestone sound plays, raised by 1000 each time it is reached.
	/// </summary>
	int _1000runupScore = 1000;

	void Start()
	{
        // Both arrays are indexed by currfaceNo; the face's child 0 holds the pieces and child 1
        // is the pillar.
        MiddleBeardPrefab = beardPrefabs[logscript.currfaceNo];
		MiddleBeardParent = logscript.CharcaterFaces [logscript.currfaceNo].transform.GetChild (0).gameObject;
		PillarPrefab = logscript.CharcaterFaces [logscript.currfaceNo].transform.GetChild (1).gameObject;
		Face = logscript.CharcaterFaces [logscript.currfaceNo];
	}

	void Update()
	{
		// Finds the canvas by name every frame rather than using logscript.
		if (GameObject.Find("MainUICanvas").GetComponent<LogicScript>().IsStart)
		{
			// If Touch is Performed
			if (Input.touchCount == 1) {
				
				if (Input.GetTouch (0).phase == TouchPhase.Began) {
					OnClickOrTap ();
				}
			}

			// when Scaling Values will Smaller Give Init again
			if (ScreenReachCallingOnce && !CallOnce) 
			{
				CallOnce = true;
				CallToItem ();
			}

			Scoretext.text = Constants.Score.ToString ();
		}
	}

	/// <summary>
	/// Add Object in List And Give Parent Object
	/// </summary>
	/// <returns></returns>
	public GameObject AddItem()
	{
		System.GC.Collect();
		GameObject instantiatedObj = Instantiate(MiddleBeardPrefab, Vector3.zero, Quaternion.identity);
		instantiatedObj.SetActive(true);
		instantiatedObj.transform.SetParent (MiddleBeardParent.transform);
		instantiatedObj.transform.localScale = MiddleBeardPrefab.transform.localScale;
		// The first piece takes the prefab's own position. The second sits a fixed gap below the
		// parent's first child. Each later piece starts at the y of the previous piece, the
		// second-to-last child once this one is attached, and MoveImage then walks it down.
		if (itemNo == 0)
		{
			instantiatedObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(MiddleBeardPrefab.transform.localPosition.x, MiddleBeardPrefab.GetComponent<RectTransform>().anchoredPosition.y,0);
		}
		else if(itemNo == 1)
		{
            // Gap per face: faces 1 and 4–8 use 65, faces 0 and 3 use 80, any other face uses 60.
            // MoveImage uses the same table, so both must change together.
            if (logscript.currfaceNo == 1 || logscript.currfaceNo == 4 || logscript.currfaceNo == 5 || logscript.currfaceNo == 6 || logscript.currfaceNo == 7 || logscript.currfaceNo == 8)
            {
                instantiatedObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(MiddleBeardPrefab.transform.localPosition.x, MiddleBeardParent.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y - 65, 0);
            }
            else if(logscript.currfaceNo == 3 || logscript.currfaceNo == 0)
            {
                instantiatedObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(MiddleBeardPrefab.transform.localPosition.x, MiddleBeardParent.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y - 80, 0);
            }
            else
            {
                instantiatedObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(MiddleBeardPrefab.transform.localPosition.x, MiddleBeardParent.transform.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y - 60, 0);
            }
		}
		else
		{
			instantiatedObj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(MiddleBeardPrefab.transform.localPosition.x, MiddleBeardParent.transform.GetChild(MiddleBeardParent.transform.childCount - 2).GetComponent<RectTransform>().anchoredPosition.y,0);
		}
		if (itemNo != 0)
		{
			InstantiatedObjectFullyFilledOrNot = true;
		}
		itemNo++;
		return instantiatedObj;
	}
   
	/// <summary>
	/// Move Image and Scale
	/// </summary>
	/// <param name="ImageToFill"></param>
	/// <param name="CompareObj"></param>
	void MoveImage(GameObject ImageToFill,GameObject CompareObj)
	{
		System.GC.Collect();
		// Random.Range with floats includes both ends; the int cast makes the step 8 to 11, and 12
		// only at the exact maximum.
		var RandNo = Random.Range (8f, 12f);
		RectTransform ImgN = ImageToFill.GetComponent<RectTransform> ();
		RectTransform Compare = CompareObj.GetComponent<RectTransform> ();

        if (logscript.currfaceNo == 1 || logscript.currfaceNo == 4 || logscript.currfaceNo == 5 || logscript.currfaceNo == 6 || logscript.currfaceNo == 7 || logscript.currfaceNo == 8)
        {
            // Example for face 1 with the previous piece at y=100 and target 35: a piece at 50
            // with step 10 moves to 40; a step of 9 would give 31, below 35, so it clamps to 35;
            // the next tap finds y ≤ 35 and adds a piece.
            if (ImgN.anchoredPosition3D.y <= (Compare.anchoredPosition3D.y - 65))
            {
                AddItem();
            }
            else if (ImgN.anchoredPosition3D.y - (int)RandNo < (Compare.anchoredPosition3D.y - 65))
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, (Compare.anchoredPosition3D.y - 65), 0);
            }
            else
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, ImgN.anchoredPosition3D.y - (int)RandNo, 0);
            }
        }
        else if (logscript.currfaceNo == 3 || logscript.currfaceNo == 0)
        {
            if (ImgN.anchoredPosition3D.y <= (Compare.anchoredPosition3D.y - 80))
            {
                AddItem();
            }
            else if (ImgN.anchoredPosition3D.y - (int)RandNo < (Compare.anchoredPosition3D.y - 80))
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, (Compare.anchoredPosition3D.y - 80), 0);
            }
            else
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, ImgN.anchoredPosition3D.y - (int)RandNo, 0);
            }
        }
        else
        {
            if (ImgN.anchoredPosition3D.y <= (Compare.anchoredPosition3D.y - 60))
            {
                AddItem();
            }
            else if (ImgN.anchoredPosition3D.y - (int)RandNo < (Compare.anchoredPosition3D.y - 60))
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, (Compare.anchoredPosition3D.y - 60), 0);
            }
            else
            {
                ImgN.anchoredPosition3D = new Vector3(ImgN.anchoredPosition3D.x, ImgN.anchoredPosition3D.y - (int)RandNo, 0);
            }
        }
	}

	/// <summary>
	/// Scores after each tap
	/// </summary>
	public void OnClickOrTap()
	{
		if (GameObject.Find("MainUICanvas").GetComponent<LogicScript>().IsStart)
		{
			SoundManager.instance.PlaySingleFirst(SoundManager.instance.TappingNoiseClip);
			// Until the second piece exists, every tap adds a piece; afterwards it moves the last
			// child toward the one before it.
			if (!InstantiatedObjectFullyFilledOrNot)
			{
				AddItem();
			}
			else
			{
				MoveImage(MiddleBeardParent.transform.GetChild(MiddleBeardParent.transform.childCount - 1).gameObject, MiddleBeardParent.transform.GetChild(MiddleBeardParent.transform.childCount - 2).gameObject);
			}
			// The cast truncates, so a tap adds 20 to 49 points, and 50 only at the exact maximum.
			float scoreVal = Random.Range(20f, 50f);
			Constants.Score += (int)scoreVal;
			// Example: score 990 plus 30 gives 1020 ≥ 1000, so the sound plays and the next
			// threshold becomes 2000. Only one threshold is passed per tap, so a score already far
			// ahead catches up one milestone per tap.
			if(Constants.Score >= _1000runupScore)
			{
				SoundManager.instance.PlaySingleThird(SoundManager.instance.Every1000PointClip);
				_1000runupScore += 1000;
			}
		}
	}

	/// <summary>
	/// Give Call to Zoom in and out
	/// </summary>
	public void CallToItem()
	{
		StartCoroutine(ScaleLooseItem());
	}

	IEnumerator ScaleLooseItem()
	{
		// Three bands apply. Above 0.075 the scale moves toward 0.085 smaller with factor
		// speed×deltaTime and the face rises 10. Between 0.05 and 0.075 it moves toward 0.055
		// smaller with speed−10 and rises 15. Between 0.025 and 0.05 it moves toward 0.035 smaller
		// with speed−20 and rises 20. A scale exactly on a threshold, or at 0.025 or below, stays
		// unchanged. For example, scale 0.1 with factor 0.5 becomes 0.0575.
		float BeforeScaling = Face.transform.localScale.x;
		// Sclaing Down the Zoom
		Vector3 NewScale = Vector3.zero;
		if (Face.transform.localScale.x > Val75)
		{
			NewScale = new Vector3(Face.transform.localScale.x - 0.085f, Face.transform.localScale.y - 0.085f, Face.transform.localScale.z - 0.085f);
			Face.transform.localScale = Vector3.Lerp(Face.transform.localScale, NewScale, speed * Time.deltaTime);
			Face.transform.localPosition = new Vector3(0, Face.transform.localPosition.y + 10, 0);
		}
		else if(Face.transform.localScale.x < Val75 && Face.transform.localScale.x > Val50)
		{
			NewScale = new Vector3(Face.transform.localScale.x - 0.055f, Face.transform.localScale.y - 0.055f, Face.transform.localScale.z - 0.055f);
			Face.transform.localScale = Vector3.Lerp(Face.transform.localScale, NewScale, (speed - 10) * Time.deltaTime);
			Face.transform.localPosition = new Vector3(0, Face.transform.localPosition.y + 15, 0);
		}
		else if(Face.transform.localScale.x < Val50 && Face.transform.localScale.x > Val25)
		{
			NewScale = new Vector3(Face.transform.localScale.x - 0.035f, Face.transform.localScale.y - 0.035f, Face.transform.localScale.z - 0.035f);
			Face.transform.localScale = Vector3.Lerp(Face.transform.localScale, NewScale, (speed - 20) * Time.deltaTime);
			Face.transform.localPosition = new Vector3(0, Face.transform.localPosition.y + 20, 0);
		}
		// The shrink is expressed as a percent of the previous scale, and the pillar moves right
		// 3.5 units per percent: 0.0425 / 0.1 = 42.5 %, a shift of 148.75. No shrink gives no
		// shift.
		float differenceInScaling = BeforeScaling - Face.transform.localScale.x;
		float ratiofactor = (differenceInScaling / BeforeScaling) * 100;
		PillarPrefab.transform.localPosition = new Vector3 (PillarPrefab.transform.localPosition.x + (3.5f * ratiofactor), PillarPrefab.transform.localPosition.y, 0);
		// Both flags reset so the next ScreenReachCallingOnce signal triggers again; all the work
		// runs in one frame before the single yield.
		ScreenReachCallingOnce = false;
		CallOnce = false;
		yield return null;
	}
}
