/*
 * Slides the frog content and the dissection table sideways between two views, and tracks which
 * one is showing as NormalView, DisectionBoardView or Changing. OnClick or reset_toNormal compute
 * the start and end positions through setMovementTargets and set status to Changing. FixedUpdate
 * then interpolates the anchored positions for about a third of a second; on arrival it stores the
 * target state and switches AR detection through toggleAR. When an object is selected, a click
 * slides across, releases the object through ObjectTouched, and 0.8 s later clicks again to slide
 * back. reset finishes or reverses a board view and clears the selection state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum ViewStatus{NormalView, DisectionBoardView, Changing}

public class DisectionBoardController : MonoBehaviour
{
	/// <summary>
	/// Current view; it holds Changing while a slide runs, and starts as NormalView, the enum's
	/// first value.
	/// </summary>
	private ViewStatus status;
	/// <summary>
	/// State to adopt once the running slide finishes.
	/// </summary>
	private ViewStatus target;
	/// <summary>
	/// Set from outside through setObjectSelected; it decides whether a click only slides or
	/// slides, releases the object and returns.
	/// </summary>
	private bool objectSelected;

	public GameObject frogContent;
	public GameObject disectionTable;
	public GameObject tutorialUI;
	public ObjectTouched ot;

	private RectTransform frogContentRec;
	private RectTransform disectionTableRec;
	private RectTransform tutorialUIRec;

	private float startTime;
	/// <summary>
	/// Start and end positions shared by setMovementTargets and FixedUpdate; x and y are anchored
	/// positions, z comes from the world position.
	/// </summary>
	private Vector3 startf, startd, startt;
	private Vector3 targett;
	private Vector3 targetf, targetd;

	/// <summary>
	/// Horizontal offset in anchored units: the board view subtracts it from x and the normal view
	/// adds it back.
	/// </summary>
	public float objectMovementDistance;

	public GameObject button_tutorial_toggleDisectionTable;
	public GameObject text_tutorial_toggleDisectionTable;
	public GameObject button_free_toggleDisectionTable;
	public GameObject text_free_toggleDisectionTable;
	/// <summary>
	/// Index 0 is the label shown in the normal view and index 1 the label shown in the board view;
	/// changeLanguage swaps in the _de or _en array.
	/// </summary>
	public string[] buttonText = {"Zum \r\n Sezierbrett", "Zum Frosch"};
	public string[] buttonText_de = {"Zum \r\n Sezierbrett", "Zum Frosch"};
	public string[] buttonText_en = {"To disectiontable", "To frog"};

	/// <summary>
	/// Button sprites, indexed like buttonText: 0 for the normal view, 1 for the board view.
	/// </summary>
	public Sprite[] DisectTable_FrogTable;

	/// <summary>
	/// Set when a click with a selected object starts a slide; FixedUpdate acts on it once that
	/// slide has ended.
	/// </summary>
	private bool releaseThenReset = false;

    // Start is called before the first frame update
    void Start()
    {
		frogContentRec = frogContent.GetComponent<RectTransform>();
		disectionTableRec = disectionTable.GetComponent<RectTransform>();
		tutorialUIRec = tutorialUI.GetComponent<RectTransform>();

		// Startup runs one slide toward NormalView, and toggleAR at its end sets AR detection for
		// the starting view.
		setMovementTargets(false, true);        
    }

    public void changeLanguage(string lang)
    {
        if (lang == "de")
        {
			// Both labels are refreshed, always with the normal-view text. A language other than
			// "de" or "en" changes nothing.
			buttonText = buttonText_de; 
			text_free_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
			text_tutorial_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
        }else if (lang == "en")
        {
            buttonText = buttonText_en;
            text_free_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
            text_tutorial_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
        }
    }

    void FixedUpdate()
	{
		if (status == ViewStatus.Changing) {
			// Example: 0.2 s after the start, frac = 0.6. Lerp clamps values above 1, and the
			// state switches on the first fixed step where frac exceeds 1, about 1/3 s in.
			float frac = (Time.time - startTime)*3;
			// Assigning the Vector3 to anchoredPosition, a Vector2, drops z.
			frogContent.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp (startf, targetf, frac);
			disectionTable.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp (startd, targetd, frac);

            if (frac>1){
				// toggleAR reads the new status, so status must be set before the call.
				status = target;
				toggleAR();
            }
		} else if (releaseThenReset){
			// Runs on the first fixed step after such a slide: the object is released, then
			// waitThenReturn slides back after 0.8 s.
			releaseThenReset = false;
			ot.releaseObject();
			StartCoroutine(waitThenReturn());
		}

	}

    public void reset_toNormal(){
		// Acts only in the board view with nothing selected, and unlike OnClick it never goes the
		// other way.
		if (status == ViewStatus.DisectionBoardView && objectSelected == false){
			Debug.Log("Changing to Normal View");
			button_tutorial_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[0];
			button_free_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[0];
			text_tutorial_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
			text_free_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
			setMovementTargets(false, false);
			status = ViewStatus.Changing;
		}
    }
	public void OnClick()
	{
		Debug.Log("Clicked DBC");
		// Branches on status and objectSelected; a click during Changing is ignored. With a
		// selected object, sprite and label are left alone because the view returns after the
		// release.
		if (status == ViewStatus.NormalView && objectSelected == false){
			Debug.Log("Changing to DisectionBoardView");
			button_tutorial_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[1];
			button_free_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[1];
			text_tutorial_toggleDisectionTable.GetComponent<Text>().text = buttonText[1];
			text_free_toggleDisectionTable.GetComponent<Text>().text = buttonText[1];
			setMovementTargets(true, false);
			status = ViewStatus.Changing;        
		} else if(status == ViewStatus.NormalView && objectSelected == true){
			Debug.Log("Changing to Disection View, releasing Organ, then returning to Normal view");
			setMovementTargets(true, false);
			status = ViewStatus.Changing;
			releaseThenReset = true;
		}else if (status == ViewStatus.DisectionBoardView && objectSelected == false){
			Debug.Log("Changing to Normal View");
			button_tutorial_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[0];
			button_free_toggleDisectionTable.GetComponent<Image>().sprite = DisectTable_FrogTable[0];
			text_tutorial_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
			text_free_toggleDisectionTable.GetComponent<Text>().text = buttonText[0];
			setMovementTargets(false, false);
			status = ViewStatus.Changing;
		}else if (status == ViewStatus.DisectionBoardView && objectSelected == true){
			Debug.Log("Changing to Normal View, releasing Organ, then returning to DB view");
			setMovementTargets(false, false);
			status = ViewStatus.Changing;
			releaseThenReset = true;
		}else if (status == ViewStatus.Changing){

		}else{
			Debug.LogError("Button pressed while no condition applied");
		}
	}

    private void setMovementTargets(bool toDisectionBoard, bool initialize)
    {
		// true moves left by objectMovementDistance and false moves right. Example: with a
		// distance of 800 and the frog at x = 0, the board target is -800 and the way back gives
		// 0. Slides start from the current positions, and startTime is reset here, which
		// resetStatus compares.
		if (toDisectionBoard == false){
            // With initialize set, the frog's start and target are not recomputed.
            if (!initialize)
            {
                startf = new Vector3(frogContentRec.anchoredPosition.x, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
                targetf = new Vector3(frogContentRec.anchoredPosition.x + objectMovementDistance, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
            }
            startd = new Vector3(disectionTableRec.anchoredPosition.x, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            targetd = new Vector3(disectionTableRec.anchoredPosition.x + objectMovementDistance, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            startt = new Vector3(tutorialUIRec.anchoredPosition.x, tutorialUIRec.anchoredPosition.y, tutorialUI.transform.position.z);
            targett = new Vector3(tutorialUIRec.anchoredPosition.x + objectMovementDistance, tutorialUIRec.anchoredPosition.y, tutorialUIRec.transform.position.z);
			target = ViewStatus.NormalView;
			startTime = Time.time;

        }else{
			startf = new Vector3(frogContentRec.anchoredPosition.x, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
			targetf = new Vector3(frogContentRec.anchoredPosition.x - objectMovementDistance, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
			startd = new Vector3(disectionTableRec.anchoredPosition.x, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
			targetd = new Vector3(disectionTableRec.anchoredPosition.x - objectMovementDistance, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
			startt = new Vector3(tutorialUIRec.anchoredPosition.x, tutorialUIRec.anchoredPosition.y, tutorialUI.transform.position.z);
			targett = new Vector3(tutorialUIRec.anchoredPosition.x - objectMovementDistance, tutorialUIRec.anchoredPosition.y, tutorialUIRec.transform.position.z);
			target = ViewStatus.DisectionBoardView;
			startTime = Time.time;
        }
		status = ViewStatus.Changing;
	}

	public void toggleAR(){
		Debug.Log(getStatus());
		// AR detection is on only in NormalView and when the feature level is not SmartphoneOnly;
		// every other case turns it off.
		if (getStatus() == ViewStatus.NormalView && GameManager.featureLevel != FeatureLevel.SmartphoneOnly){
			GameManager.toggleARDetection(true);
		}else{
			GameManager.toggleARDetection(false);
		}
	}
	

    public void setObjectSelected(bool val){
		this.objectSelected = val;
	}

    public ViewStatus getStatus(){
		return status;
	}
    
    /// <summary>
    /// Slides back if the board view is showing; a slide toward the board is first completed, so
    /// the way back starts from the board. Unless a new slide starts meanwhile, status is forced
    /// to NormalView after 1 s, which is longer than a slide takes.
    /// </summary>
    public void reset(){
		if (status == ViewStatus.Changing && target == ViewStatus.DisectionBoardView){
			frogContentRec.anchoredPosition = targetf;
			disectionTableRec.anchoredPosition = targetd;
			status = target;
			reset_toNormal();
		}
		if (status == ViewStatus.DisectionBoardView){
			setMovementTargets(false, false);
		}
		StartCoroutine(resetStatus());
		// Clearing releaseThenReset keeps FixedUpdate from releasing an object after this slide.
		target = ViewStatus.NormalView;
		objectSelected = false;
		releaseThenReset = false;
	}
	
	IEnumerator resetStatus()
	{
			// Any setMovementTargets call within the next second changes startTime, and the forced
			// NormalView is then skipped.
			float resetStart = startTime;
			yield return new WaitForSeconds(1);
			if (startTime == resetStart)
				this.status = ViewStatus.NormalView;
	}

	IEnumerator waitThenReturn()
	{
			yield return new WaitForSeconds(0.8f);
			// Selection is cleared first so that the OnClick below takes a no-selection branch,
			// swapping sprite and label while it slides back.
			objectSelected = false;
			OnClick();
	}
}
