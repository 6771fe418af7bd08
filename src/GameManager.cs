using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vuforia;

/// <summary>
/// Main component which holds active browser user.
/// Handles saving data and related.
/// Handles assigning AR-Components, which breaks assigning
/// is served with a callback in the designer.
/// Keeps a field reference of type FeatureLevel. See field comment for further
/// advice how to use that thingy.
/// </summary>
public class GameManager : MonoBehaviour {

    /// <summary>
    /// Represents relevant FeatureLevel the browser is active as. This is required since
    /// some components are bricked / should not be used when the user decides not to use
    /// battery and disable the AR camera feed permanently.
    /// Execute Code onChange.
    /// </summary>
    static FeatureLevel m_featureLevel;
    /// <summary>
    /// Inspector value; it is copied into the static featureLevel at Start and whenever the editor
    /// validates the component.
    /// </summary>
    public FeatureLevel fLvl;

    public delegate void OnVariableChangeDelegate(FeatureLevel m_featureLevel);
    public static event OnVariableChangeDelegate OnVariableChange;

    public VuforiaBehaviour vufBehave;
    public static Camera ARCamera;
    public Achievement_Handler AH;

    /// <summary>
    /// This is the "active" (nope not really) user.
    /// </summary>
    static User m_currentUser = new User(null, -999);

    //Needed for updating Userlist
    public User us;

    //invoke on variable changed
    public static FeatureLevel featureLevel {
        get {
            return m_featureLevel;
        }
        set {
            // Setting the same value raises no event, so subscribers only run on a real change.
            if (m_featureLevel == value) return;
            m_featureLevel = value;
            OnVariableChange?.Invoke(m_featureLevel);
        }
    }

    public static User currentUser
    {
        get
        {
            updateClean = false;
            return m_currentUser;
        }
        set
        {
            Debug.Log(value);
            if (m_currentUser != null)
                Debug.Log(m_currentUser.name);

            m_currentUser = value;
        }
    }

    /// <summary>
    /// Waits one second, then saves only a user with a name; the placeholder User(null, -999) and
    /// no user (after logging out) are never written.
    /// </summary>
    IEnumerator updateCurrentUser() {
        yield return new WaitForSeconds(1);
        us = m_currentUser;
        if (m_currentUser != null && m_currentUser.name != null) {
            Debug.Log("Saving to Disk via callback");
            checkForAchievements();
            updateCurrentUserPrefs();
        }
    }

    public static void toggleARDetection(bool toggle) {
        Debug.Log("Toggling AR Detection to: " + toggle);
        // AR detection is the camera's first child; the main camera must have at least one child.
        ARCamera.transform.GetChild(0).gameObject.SetActive(toggle);
    }

    public void deactivateARCamera() {

        Debug.Log("DEACTIVATING VUFORIA");
        VuforiaBehaviour.Instance.enabled = false;
    }

    public void enableARCamera() {
        Debug.Log("ACTIVATING VUFORIA");

        // When Vuforia is not initialized, the coroutine polls and calls this method again once it
        // is; focus mode is set only after initialization.
        if (VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.NOT_INITIALIZED) {
            StartCoroutine(initializeVuforia());
            
        } else if (!VuforiaBehaviour.Instance.enabled) {
            VuforiaBehaviour.Instance.enabled = true;
        }

        if (VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.INITIALIZED)
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);

        this.gameObject.GetComponent<GameController>().toggleSmartphoneOnlyUI(false);
    }

    /// <summary>
    /// Polls once per second. InitVuforia is called only in NOT_INITIALIZED, so an initialization
    /// already running is not started again.
    /// </summary>
    IEnumerator initializeVuforia() {
        yield return new WaitForSeconds(1);

        if (VuforiaRuntime.Instance.InitializationState != VuforiaRuntime.InitState.INITIALIZED) {
            if (VuforiaRuntime.Instance.InitializationState == VuforiaRuntime.InitState.NOT_INITIALIZED)
                VuforiaRuntime.Instance.InitVuforia();

            StartCoroutine(initializeVuforia());
        } else {
            vufBehave.enabled = true;
            enableARCamera();
        }
    }


    /// <summary>
    /// Checks for all non completion-quiz specific achievements. If an achievement has been unlocked, calls the AH.newAchievement
    /// for assignment.
    /// </summary>
    public void checkForAchievements() {
        Debug.Log("Assigning Achievements");

        if (m_currentUser.completedTutorials == 1) {
        }
        else if (m_currentUser.completedTutorials == 3) {
            AH.newAchievement(3);
        }

        if (m_currentUser.completedQuizzes == 5) {
            AH.newAchievement(7);
        }



        
    }

    void Update() {
        if (m_currentUser == null)
            us = null;
        // At most one achievement check and save is started per frame, however often currentUser
        // was read.
        if (updateClean == false) {
            updateClean = true;
            AH.checkAllAchievements(m_currentUser);
            StartCoroutine(updateCurrentUser());
        }

        //For if the vufoira instance is unable to start. This thing is weird.
        if ((closeLoadingUI && VuforiaARController.Instance.HasStarted) || featureLevel == FeatureLevel.SmartphoneOnly){
            loadingUI.SetActive(false);
            closeLoadingUI = false;
        }


    }

    //Resets the QuestionLists from currentuser
    public void resetCurrentUserQuiz() {
        currentUser.solvedQuestions = new QuestionList();
        currentUser.answeredQuestions = new QuestionList();
    }

    public void addCompletedTutorial() {
        // The count is saved right away instead of waiting for the delayed save.
        currentUser.completedTutorials++;

        updateCurrentUserPrefs();
    }

    private static bool updateClean = true;

    //Saves the current User to the UserList in PlayerPrefs
    void updateCurrentUserPrefs() {
        Debug.Log("Saving User Prefs");
        UserList userList = JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));
        // Users are matched by name: a user missing from the list is not added, and every entry
        // with the same name is overwritten.
        for (int i = 0; i < userList.list.Length; i++) {

            //compare names and if its the actual user write them saved list
            if (string.Compare(m_currentUser.name, userList.list[i].name) == 0) {
                Debug.Log("to Disk");
                userList.list[i] = m_currentUser;
            }
        }
        //Save List back to PlayerPrefs
        PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(userList));
        //save to disk
        PlayerPrefs.Save();
    }

    void Start() {
        ARCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // Set before subscribing, so the handler does not fire for the initial value; the switch
        // below does the first setup.
        featureLevel = fLvl;
        OnVariableChange += VariableChangeHandler;

        switch (m_featureLevel) {
            case FeatureLevel.SmartphoneOnly:
                deactivateARCamera();
                break;
            case FeatureLevel.PaperModel:
            case FeatureLevel.PaperAR:
                enableARCamera();
                break;
        }

        
        Instance.AH = GameObject.FindGameObjectWithTag("AchievementManager").GetComponent<Achievement_Handler>();
    }

    private void VariableChangeHandler(FeatureLevel newVal) {
        Debug.Log("FeatureLevel wurde verändert ("+newVal+")");
        if (newVal == FeatureLevel.SmartphoneOnly) {
            deactivateARCamera();             
        }
        else {
            enableARCamera();
        }
    }

    //Invokes in the editor, woo
    void OnValidate() {
        featureLevel = fLvl;
    }

    public static GameManager Instance;

    void Awake() {
        // The first instance becomes Instance; any later one destroys its whole GameObject.
        if (Instance == null) {
            Instance = this;
        }
        else if (Instance != this) {
            Destroy(this.gameObject);
        }
    }

    static bool m_ShuttingDown = false;
    static object m_Lock = new object();

    private void OnApplicationQuit() {
        m_ShuttingDown = true;
    }

    private void OnDestroy() {
        m_ShuttingDown = true;
        OnVariableChange -= VariableChangeHandler;
    }


    public GameObject loadingUI;

    bool closeLoadingUI = true;
}
