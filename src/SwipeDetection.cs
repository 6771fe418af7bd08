/*
 * Turns mouse drags and touch moves into swipe events and slides the frogContent and
 * disectionTable rects sideways between two views. Swipes go out on the static Swipe event, which
 * each instance subscribes to in Start. handleSwipe accepts only Left from NormalView and Right
 * from DisectionBoardView; it then sets start and target positions and enters Changing.
 * FixedUpdate interpolates the positions and, when done, switches to targetView and raises
 * OnSwipeFinish. Nothing moves or is detected until SetActive(true), and blockSwipeUntilRelease
 * pauses both until the pointer is released or a second has passed.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SwipeDetection : MonoBehaviour
{
    public GameObject t;
    /// <summary>
    /// Static, so a swipe raised by any instance reaches every subscribed instance.
    /// </summary>
    public static event Action<SwipeDirection> Swipe;
    public static event Action<bool> OnSwipeFinish;    
    /// <summary>
    /// Allows one mouse swipe per press; it is cleared while the button is up.
    /// </summary>
    private bool eventSent = false;
    /// <summary>
    /// Minimum touch travel, in screen pixels, before a touch swipe is raised.
    /// </summary>
    private float touchSensitivity = 1;
    private Vector2 lastPosition;

    public float swipeThreshold;
    public float objectMovementDistance;

    public GameObject frogContent;
    public GameObject disectionTable;
    public GameObject tutorialUI;

    private RectTransform frogContentRec;
    private RectTransform disectionTableRec;
    private RectTransform tutorialUIRec;

    private float startTime;
    private Vector3 startf, startd, startt, targett, targetf, targetd;

    private ViewStatus currentView;
    private ViewStatus targetView;

    private bool active = false;

    /// <summary>
    /// While true, FixedUpdate does nothing and Update keeps calling tryRelease until it is
    /// cleared.
    /// </summary>
    private bool blockSwipe = false;
    /// <summary>
    /// Set when the first touch ends or is cancelled, so no swipe is raised until a new touch
    /// begins.
    /// </summary>
    private bool touchLifted = false;
    public Text testText;

    public ViewStatus getCurrentView() {
        return currentView;
    }

    public ViewStatus getTargetView() {
        return targetView;
    }
    public void SetActive(bool b) {
        active = b;
    }
    void Start()
    {
        Swipe += handleSwipe;
        active = false;

        frogContentRec = frogContent.GetComponent<RectTransform>();
        disectionTableRec = disectionTable.GetComponent<RectTransform>();
        tutorialUIRec = tutorialUI.GetComponent<RectTransform>();
        setMovementTargets(true, true); //Initialize target location for stuff to normal (Pos = 0) 
        targetView = ViewStatus.NormalView;
    }

    private void OnDestroy()
    {
        // Removes the handler from the static event so a destroyed instance is no longer called.
        Swipe -= handleSwipe;
    }

    private void handleSwipe(SwipeDirection s)
    {
        // Swipes during an animation are ignored, and Up or Down never match either branch.
        if (currentView != ViewStatus.Changing)
        {
            if (s == SwipeDirection.Left && currentView == ViewStatus.NormalView)
            {
                Debug.Log(disectionTableRec.anchoredPosition.x);
                Debug.Log(disectionTableRec.anchoredPosition.x - objectMovementDistance);
                setMovementTargets(false);
                targetView = ViewStatus.DisectionBoardView;
            }
            else if (s == SwipeDirection.Right && currentView == ViewStatus.DisectionBoardView)
            {
                setMovementTargets(true);
                targetView = ViewStatus.NormalView;
            }
        }
    }

    private void setMovementTargets(bool outTarget, bool initialize)
    {
        // outTarget false moves everything left by objectMovementDistance and true moves it right.
        // Starts are read from the current anchored positions, so each swipe moves relative to
        // where things are.
        if (!outTarget)
        {
            startf = new Vector3(frogContentRec.anchoredPosition.x, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
            targetf = new Vector3(frogContentRec.anchoredPosition.x - objectMovementDistance, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
            startd = new Vector3(disectionTableRec.anchoredPosition.x, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            targetd = new Vector3(disectionTableRec.anchoredPosition.x - objectMovementDistance, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            startt = new Vector3(tutorialUIRec.anchoredPosition.x, tutorialUIRec.anchoredPosition.y, tutorialUI.transform.position.z);
            targett = new Vector3(tutorialUIRec.anchoredPosition.x - objectMovementDistance, tutorialUIRec.anchoredPosition.y, tutorialUIRec.transform.position.z);
            startTime = Time.time;
        }
        else
        {
            // With initialize, the frog start and target keep their earlier values, which are zero
            // before any swipe. So the animation begun in Start brings frogContent to anchored
            // position zero while the table's target shifts right.
            if (!initialize){
                startf = new Vector3(frogContentRec.anchoredPosition.x, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
                targetf = new Vector3(frogContentRec.anchoredPosition.x + objectMovementDistance, frogContentRec.anchoredPosition.y, frogContent.transform.position.z);
            }
            startd = new Vector3(disectionTableRec.anchoredPosition.x, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            targetd = new Vector3(disectionTableRec.anchoredPosition.x + objectMovementDistance, disectionTableRec.anchoredPosition.y, disectionTable.transform.position.z);
            startt = new Vector3(tutorialUIRec.anchoredPosition.x, tutorialUIRec.anchoredPosition.y, tutorialUI.transform.position.z);
            targett = new Vector3(tutorialUIRec.anchoredPosition.x + objectMovementDistance, tutorialUIRec.anchoredPosition.y, tutorialUIRec.transform.position.z);
            startTime = Time.time;
        }
        // Entering Changing is what starts the animation in FixedUpdate.
        currentView = ViewStatus.Changing;
    }

    private void setMovementTargets(bool outTarget)
    {
        setMovementTargets(outTarget, false);
    }

    public void blockSwipeUntilRelease()
    {
        blockSwipe = true;
    }

    public void tryRelease()
    {
        // With no touch and the mouse button not held, a release in this frame unblocks at once;
        // otherwise a one-second coroutine clears the block. While only the mouse is held, nothing
        // happens until it is released.
        if (Input.touchCount == 0)
        {
            if (!Input.GetMouseButton(0))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    Debug.Log("Releasing on KeyUp");
                    blockSwipe = false;
                }
                else
                    StartCoroutine(waitAndRelease());
            }
        }
        else
            StartCoroutine(waitAndRelease());
    }
    IEnumerator waitAndRelease()
    {
        yield return new WaitForSeconds(1f);
        blockSwipe = false;
        t.GetComponent<Text>().text = "Released after Time";
    }

    private void Update()
    {
        if (blockSwipe)
        {
            tryRelease();
        }
    }

    void FixedUpdate() {
        if (!blockSwipe && active) {
            if (currentView == ViewStatus.Changing) {
                // A full move takes 0.2 s: 0.1 s after the swipe, lerp is 0.5 and the rects are
                // halfway. Vector3.Lerp clamps values above 1, so they come to rest on the target.
                float lerp = (Time.time - startTime) * 5;
                // The z value is dropped when assigned to the 2D anchoredPosition; only
                // frogContent and the table are moved here.
                frogContent.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(startf, targetf, lerp);
                disectionTable.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(startd, targetd, lerp);
                
                // Leaving Changing means OnSwipeFinish fires once per animation.
                if(lerp > 1) {
                    currentView = targetView;
                    OnSwipeFinish?.Invoke(true);    
                }
            }
            if (Input.GetMouseButton(0)) {
                if (!eventSent) {
                    if (Swipe != null) {
                        // Mouse axes give the movement since the last step, so the drag must pass
                        // swipeThreshold within a single step. The larger axis picks the
                        // direction.
                        Vector2 deltaSwipe = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

                        if (Mathf.Abs(deltaSwipe.x) > swipeThreshold || Mathf.Abs(deltaSwipe.y) > swipeThreshold) {
                            if (Mathf.Abs(deltaSwipe.x) > Mathf.Abs(deltaSwipe.y))
                                Swipe(deltaSwipe.x > 0 ? SwipeDirection.Right : SwipeDirection.Left);
                            else
                                Swipe(deltaSwipe.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
                            eventSent = true;
                        }
                    }
                }
            } else
                eventSent = false;

            if (Input.touchCount == 0)
                return;

            t.GetComponent<Text>().text = (Input.GetTouch(0).position - lastPosition).magnitude.ToString();

            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled) {
                touchLifted = true;
            }

            // A new touch resets the reference point and the lifted flag.
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                lastPosition = Input.GetTouch(0).position;
                touchLifted = false;
            }
            if ((Input.GetTouch(0).position - lastPosition).magnitude > touchSensitivity) {   
                // Moving more than touchSensitivity from the touch start raises one swipe by the
                // larger axis, and setting Changing at once blocks further swipes from the same
                // drag. If handleSwipe rejected the swipe, startTime is old, so the next
                // FixedUpdate finds lerp above 1 and returns currentView to targetView without
                // moving anything.
                if (Input.GetTouch(0).phase == TouchPhase.Moved && !touchLifted && currentView != ViewStatus.Changing ) {
                    if (Swipe != null) {
                        Vector2 deltaSwipe = Input.GetTouch(0).position - lastPosition;

                        if (Mathf.Abs(deltaSwipe.x) > Mathf.Abs(deltaSwipe.y))
                            Swipe(deltaSwipe.x > 0 ? SwipeDirection.Right : SwipeDirection.Left);
                        else
                            Swipe(deltaSwipe.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
                        currentView = ViewStatus.Changing;
                    }
                }
            }
        }
    }

    public void resetSwipe() {
        // Goes through the static event, so every subscribed instance in DisectionBoardView
        // returns to NormalView.
        Swipe(SwipeDirection.Right);
    }
}
