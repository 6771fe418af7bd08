/*
 * Turns taps and clicks into selecting an organ model, showing its info panel, rotating it by drag
 * and putting it back when released. Update reads input, handleInputOnGamemode filters it by
 * FeatureLevel, and handleInput raycasts, takes the hit object's master, detaches it from its
 * tracked parent and moves it to a fixed viewing spot. clickedBackButton uses the dissection
 * board's view status to decide whether to give the object new standard values on the board or
 * restore its originals. resetObject then reparents the object and hands its placement to
 * ObjectInformation.reset. The fields infoView, detached and selectedObject are shared across
 * these calls and cleared together, and a 0.3 second cooldown after the panel opens or closes
 * blocks new selections.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Vuforia;
using Debug = UnityEngine.Debug;

public class ObjectTouched : MonoBehaviour
{
    public rotationDirection rotD;

    public GameObject touchedControls;
    public GameObject rotateControls;
    public GameObject hamburgerMenu;

    /// <summary>
    /// True while an object is selected and its info panel is open; it gates dragging, the controls
    /// panel and currentlyTouchedObject.
    /// </summary>
    private bool infoView;

    public GameObject selectedObject;

    /// <summary>
    /// Set for 0.3 s by touchCooledDown after the panel opens or closes, so the tap that caused it
    /// cannot select again.
    /// </summary>
    private bool cooldownTouch = false;
    public GameObject tutorialUI;

    public float rotationSpeed = 0.0005f;

    public bool cleanState = true;

    /// <summary>
    /// Set by detach and cleared by resetObject, so a selected object is reparented only once per
    /// selection.
    /// </summary>
    bool detached;
    public GameObject freeModeUI;

    public GameObject informationHandler;

    public DisectionBoardController dbc;

    public GameObject tpGO;
    private TargetPositions tp;

    

    /// <summary>
    /// World position for a touched object in PaperAR. In the NonAR variant, x and y are used as
    /// they stand and z is an offset added to the new parent's z.
    /// </summary>
    public Vector3 touchedObjectRepositioning;
    public Vector3 touchedObjectRepositioningNonAR;


    /// <summary>
    /// Turned off on button release and back on by a press that begins while the info view is open.
    /// </summary>
    public bool allowDrag = true;

    public GameObject infoUI;
    public GameObject organInfoUI;




    public float timeStamp;

    /// <summary>
    /// Screen position where the current press began; Update compares it against the drag
    /// threshold.
    /// </summary>
    public Vector2 mouseStartPos;
    public Vector2 mousePrevPos;

    private void Start()
    {
        // tpGO must carry a TargetPositions component, because resetAllObjects iterates its
        // objects.
        tp = tpGO.GetComponent<TargetPositions>();

        Debug.Log(tp.name);
    }



    public GameObject currentlyTouchedObject {
        get 
        { 
            // Reports the selection only while the info view is open, so releaseObject does
            // nothing otherwise.
            if(infoView == true)
            {
                return selectedObject;
            }
            else
            {
                return null;
            }

        }
    }

    void rotateObject()
    {
        // Mouse axis deltas are scaled by Deg2Rad, by 100 and by frame time: an axis value of 1 at
        // 0.02 s per frame gives about 1 * 0.01745 * 100 * 0.02 = 0.035.
        float xaxisRotation = Input.GetAxis("Mouse X") * Mathf.Deg2Rad * 100 *Time.deltaTime;
        float yaxisRotation = Input.GetAxis("Mouse Y") * Mathf.Deg2Rad * 100 * Time.deltaTime;

        // Horizontal movement turns the object around world up with the sign flipped, and vertical
        // movement turns it around world right.
        selectedObject.transform.RotateAround(Vector3.up, -xaxisRotation);
        selectedObject.transform.RotateAround(Vector3.right, yaxisRotation);
    }

    public void moveObjectToDissectionBoard()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // All input handling and control toggling is skipped while infoUI is shown.
        if (infoUI.activeSelf == false)
        {
            if (Input.GetMouseButton(0))
            {
                if (allowDrag == true)
                {
                    // Rotating starts once the pointer is more than 10 pixels from where the
                    // press began.
                    if (Vector3.Distance(mouseStartPos, Input.mousePosition) > 10)
                    {
                        if (infoView == true)
                        {
                            // FreeMode never rotates by drag.
                            if (GameManager.featureLevel != FeatureLevel.FreeMode)
                            {
                                Debug.Log("Dragging");
                                rotateObject();
                            }
                        }
                    }
                }
                
            }
            if (Input.GetMouseButtonUp(0))
            {
                allowDrag = false;
            }

            if (cooldownTouch == false)
            {
                // A new selection needs the board not to be mid-transition and the pointer not to
                // be over UI.
                if(dbc.getStatus() != ViewStatus.Changing && EventSystem.current.IsPointerOverGameObject() == false){
                    // A touch leads anywhere only if GetMouseButtonDown(0) is also true in the
                    // same frame, since every branch of handleInputOnGamemode checks it.
                    if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        if (GameManager.featureLevel != FeatureLevel.FreeMode)
                        {
                            // Outside FreeMode, a touch is also checked against the UI by its
                            // fingerId.
                            if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                            {
                                Debug.Log("Touched the UI");
                            }
                            else
                            {
                                handleInputOnGamemode();
                            }
                        }
                        else
                        {
                            handleInputOnGamemode();
                        }
                    }
                    else if (Input.GetMouseButtonDown(0))
                    {
                        handleInputOnGamemode();
                    }
                }
            }

            if (infoView && infoUI.activeSelf == false)
            {
                touchedControls.SetActive(true);
                hamburgerMenu.SetActive(false);
            }
            else
            {
                touchedControls.SetActive(false);
            }
        }

    }





    /// <summary>
    /// Each mode acts only on a fresh mouse press, and PaperAR and FreeMode recheck the cooldown as
    /// well. If the info view is already open, the press is recorded as a possible drag start
    /// before handleInput runs.
    /// </summary>
    void handleInputOnGamemode()
    {


        if (GameManager.featureLevel == FeatureLevel.PaperAR)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (cooldownTouch == false)
                {
                    if (infoView == true)
                    {
                        
                        timeStamp = Time.time;
                        mouseStartPos = Input.mousePosition;
                        allowDrag = true;
                        
                      
                    }

                    handleInput();
                }
            }
        }
        else if (GameManager.featureLevel == FeatureLevel.SmartphoneOnly)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (infoView == true)
                {
                    
                    timeStamp = Time.time;
                    mouseStartPos = Input.mousePosition;
                    allowDrag = true;
                    
                    
                }

                handleInput();
            }
        }
        else if (GameManager.featureLevel == FeatureLevel.FreeMode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (cooldownTouch == false)
                {
                    if (infoView == true)
                    {
                        
                        timeStamp = Time.time;
                        mouseStartPos = Input.mousePosition;
                        allowDrag = true;
                        
                        
                    }

                    handleInput();
                }
            }
        }
    }



    void handleInput()
    {
        Debug.Log("Maustaste gedrückt");
        // Raycasts from the first touch if there is one, otherwise from the mouse position.
        GameObject touch = checkForObjectHit(Input.touchCount > 0);

        // A miss, or any hit while organInfoUI is shown, changes nothing.
        if (touch != null && organInfoUI.activeSelf == false)
        {
            // The hit collider's object must carry RaycastHandling, and the selection becomes
            // whatever getMaster returns.
            GameObject activeObject = touch.GetComponent<RaycastHandling>().getMaster();
            // Switching to another object first sends the old one back through resetObject, which
            // also clears detached and closes the info view.
            if (activeObject != selectedObject && selectedObject != null)
            {
                resetObject(selectedObject);
            }
            selectedObject = activeObject;

            Debug.Log("Hit object: " + activeObject.name);
            if (GameManager.featureLevel != FeatureLevel.FreeMode)
            {
                cleanState = false;


                // detach must run before the position is computed, because the NonAR z uses the
                // new parent's z.
                if (detached == false)
                {
                    detach(activeObject);
                }

                


                Vector3 pos;

                if(GameManager.featureLevel == FeatureLevel.PaperAR)
                {
                    pos = touchedObjectRepositioning;
                }
                else
                {
                    // Example: an offset of (0, 1, 5) with the new parent at z 2 gives (0, 1, 7).
                    pos = new Vector3(touchedObjectRepositioningNonAR.x, touchedObjectRepositioningNonAR.y, activeObject.transform.parent.position.z + touchedObjectRepositioningNonAR.z);
                }

                Debug.Log(pos);
               
                // Assigns the world position, so the result does not depend on the new parent's
                // transform.
                activeObject.transform.position = pos;

                dbc.setObjectSelected(true);
            }

            
            // Because resetObject clears infoView, switching objects opens the panel again for the
            // new one.
            if (infoView == false)
            {
                Debug.Log("InfoView");
                openInfoView(selectedObject);
                infoView = true;
            }

        }
    }



    void detach(GameObject dObject)
    {

        // Outside FreeMode the object moves under the grandparent of its base parent, and only an
        // object whose parent is currently a PositionMarker also gets the temporary 0.015 scale,
        // which is undone at the next reset. In FreeMode only the flag is set.
        if (GameManager.featureLevel == FeatureLevel.SmartphoneOnly)
        {
            dObject.transform.parent = dObject.GetComponent<ObjectInformation>().getBaseParent().transform.parent.parent;
        }
        else if (GameManager.featureLevel != FeatureLevel.FreeMode)
        {
            
            if (dObject.transform.parent.tag == "PositionMarker")
            {
                dObject.transform.parent = dObject.GetComponent<ObjectInformation>().getBaseParent().transform.parent.parent;
                dObject.GetComponent<ObjectInformation>().applyTemporaryScale(0.015f);
            }else
            {
                dObject.transform.parent = dObject.GetComponent<ObjectInformation>().getBaseParent().transform.parent.parent;
             
            }
        }

        detached = true;
    }

    GameObject checkForObjectHit(bool isTouchEvent)
    {

        Ray ray;

        if (isTouchEvent)
        {
            ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
        }
        else
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }

        Debug.Log("Checking Hit");
        RaycastHit hit;

        // Returns the nearest collider's object along the ray, or null on a miss.
        if (Physics.Raycast(ray, out hit))
        {

            Debug.Log("HIT: " + hit.collider.gameObject.ToString());
            return hit.collider.gameObject;
        }
        else
        {
            return null;
        }
    }


    public void clickedBackButton()
    {
        // When the board is not changing view, its status decides what the object's standard
        // values become before resetObject applies them. This order matters because resetObject
        // reparents to the standard parent.
        if (GameManager.featureLevel != FeatureLevel.FreeMode)
        {

            Debug.Log(dbc.getStatus());

            if (dbc.getStatus() != ViewStatus.Changing)
            {

                // An object without a board spot gets one from the TargetPositions on the
                // dissection table's first child. Non-smartphone modes also lay it flat with a -90
                // degree X rotation and give it 400 times its standard scale, so 0.01 becomes 4.
                if (dbc.getStatus() == ViewStatus.DisectionBoardView && selectedObject.GetComponent<ObjectInformation>().isDisected() == false)
                {
                    Transform tp = dbc.disectionTable.transform.GetChild(0);
                    Vector3 boardSpot = tp.GetComponent<TargetPositions>().findObjectPosition(selectedObject);
                    if (GameManager.featureLevel == FeatureLevel.SmartphoneOnly)
                    {
                        selectedObject.GetComponent<ObjectInformation>().changeStandardValues(tp.gameObject, boardSpot);

                    }
                    else
                    {
                        Quaternion rotStand = Quaternion.Euler(-90, 0, 0);


                        selectedObject.GetComponent<ObjectInformation>().changeStandardValues(tp.gameObject, boardSpot, rotStand, selectedObject.GetComponent<ObjectInformation>().getStandardScale() * 400);
                    }

                }
                else if (dbc.getStatus() == ViewStatus.DisectionBoardView && selectedObject.GetComponent<ObjectInformation>().isDisected() == true)
                {
                    // An object that already has a board spot is only turned back to the flat
                    // world rotation.
                    Quaternion rotStand = Quaternion.Euler(-90, 0, 0);
                    selectedObject.transform.rotation = rotStand;
                }
                else if (dbc.getStatus() == ViewStatus.NormalView)
                {
                    // In the frog view, going back sends the object to its original place and frees
                    // its board spot.
                    selectedObject.GetComponent<ObjectInformation>().restoreStandardValues();

                    dbc.disectionTable.transform.GetChild(0).GetComponent<TargetPositions>().removeObjectFromPosition(selectedObject);

                    // Non-smartphone modes switch AR detection back on after an object returns to
                    // its original place.
                    if (GameManager.featureLevel != FeatureLevel.SmartphoneOnly)
                    {
                        GameManager.toggleARDetection(true);
                    }

                }


            }

            // Cleared even while the board is changing view.
            dbc.setObjectSelected(false);

        }

        NativeVibration.VibrationControl.Cancel();

        hamburgerMenu.SetActive(true);

        // Runs in every mode; in FreeMode it only closes the panel and clears the selection.
        resetObject(selectedObject);



    }

    public void releaseObject()
    {
        if (currentlyTouchedObject != null)
        {
            clickedBackButton();
        }
    }


    void resetObject(GameObject go)
    {
        if (GameManager.featureLevel != FeatureLevel.FreeMode)
        {
            Debug.Log("Resetting Objects");
            if (go != null)
            {
                Debug.Log("Resetting Objects -- true");
                // Reparents to the standard parent now; position, rotation and scale follow in
                // ObjectInformation.Update after reset().
                go.transform.parent = go.GetComponent<ObjectInformation>().getStandardParent().transform;
                Debug.Log( go.GetComponent<ObjectInformation>().getStandardScale());
                Debug.Log( go.GetComponent<ObjectInformation>().getStandardRotation());
               Debug.Log(  go.GetComponent<ObjectInformation>().getStandardPosition());
                go.GetComponent<ObjectInformation>().reset();
            }
        }


        if (infoView == true)
        {
          
                closeInfoView();
           
        }
        // These three are cleared even when go is null, so the component always returns to a
        // no-selection state.
        infoView = false;
        detached = false;
        selectedObject = null;

    }



    public void resetAllObjects()
    {
        // Destroyed or null entries are skipped by Unity's object truth test. Each object gets its
        // original values back before resetObject reparents it.
        foreach (GameObject o in tp.objects)
        {
            if (o)
            {
                Debug.Log("Resetting everything");
                Debug.Log(o.name);
                o.GetComponent<ObjectInformation>().restoreStandardValues();
                resetObject(o);
            }
        }
        // After the loop, the board and all of its spots are cleared, and cleanState returns to
        // true as it was before any selection outside FreeMode.
        dbc.reset();
        dbc.disectionTable.transform.GetChild(0).GetComponent<TargetPositions>().removeAllObjectsFromPosition();
        cleanState = true;
    }

    public void close()
    {
        resetObject(selectedObject);
    }

    void openInfoView(GameObject go)
    {
        Debug.Log("opening with: " + go.name);

        // showOrganInfo receives the selected master object.
        informationHandler.GetComponent<informationHandler>().showOrganInfo(go);

        StartCoroutine(touchCooledDown());
    }

    void closeInfoView()
    {
        informationHandler.GetComponent<informationHandler>().hideOrganInfo();
        StartCoroutine(touchCooledDown());
    }

    /// <summary>
    /// Runs as a coroutine; if runs overlap, each clears the flag after its own 0.3 s, so the first
    /// to finish ends the cooldown.
    /// </summary>
    IEnumerator touchCooledDown()
    {
        cooldownTouch = true;
        yield return new WaitForSeconds(0.3f);
        cooldownTouch = false;
    }

    public void setRotationDirection(string s)
    {
        {
            Debug.Log("Changing Direction");
            // Parsing ignores case, so any casing of a member name works; an unknown name makes
            // Enum.Parse throw an ArgumentException.
            rotationDirection direction = (rotationDirection)System.Enum.Parse(typeof(rotationDirection), s, true);
            Debug.Log(direction);
            rotD = direction;
        }
    }

    /// <summary>
    /// Each tolerance is a fraction of the size of this vector's component: with x 2 or -2 and 0.1,
    /// x may differ by up to 0.2. Zero components fail unless the values are equal.
    /// </summary>
    public bool Approximately(Vector3 me, Vector3 other, float percentage)
    {
        // me supplies both the reference values and the tolerance scale, so swapping the arguments
        // can change the result.
        float diff = me.x - other.x;
        Debug.Log(diff + ", " + (me.x * percentage));
        if (Mathf.Abs(diff) > Mathf.Abs(me.x * percentage))
            return false;

        if (Mathf.Abs(me.y - other.y) > Mathf.Abs(me.y * percentage))
            return false;

        return Mathf.Abs(me.z - other.z) <= Mathf.Abs(me.z * percentage);
    }
}
