/*
 * Drives the in-game menu flow from UI buttons. Each press arrives as a ButtonType at
 * buttonHandler, which opens or closes panels, switches between the start pages, the main menu and
 * the free, tutorial and quiz modes, and then re-translates the scene's I18nTextTranslator texts.
 * Start must run before any button is handled: it resolves component references, collects the
 * start pages and the gameUI children that hideAllGameUIs hides, finds the main menu's score text
 * and seeds an empty user list in PlayerPrefs. Mode switches first hide every game UI, then turn
 * on their panels and, by GameManager.featureLevel, the smartphone-only UI, the swipe elements and
 * AR detection. Language changes load the I18n language and hand each handler its matching text
 * asset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The GameController handles the ingames UI stuff.
/// Therefore, it takes care for:
/// - Opening and closing all other UIs and Menus
/// - Has reference to all of them and also holds them together.
/// </summary>
public class GameController : MonoBehaviour {

    #region Login/Registration
    [Header("Login/Registration")]
    public GameObject startPage;
    public GameObject registrationPage;
    public GameObject loginPage;
    /// <summary>
    /// Holds the start, registration and login pages, filled in Start; activatePage and
    /// closeStartPages act only on pages in this list.
    /// </summary>
    private List<GameObject> pages;

    public userHandler userHandler;

    public GameObject changeName;

    public Login_Userlist loginUserList;

    #endregion

    #region Managed UIs/Menus
    [Header("Menus/UIs")]
    /*
     * Main Menu
     */
    public GameObject mainMenu;
    /*
     * Game UI
     */
    public GameObject gameUI;
    /// <summary>
    /// Snapshot of gameUI's direct children taken in Start; hideAllGameUIs hides only these, so
    /// children added to gameUI later are not hidden.
    /// </summary>
    private List<GameObject> gameUIContent;
    public GameObject freeModeUI;
    public GameObject inGameUI;
    public GameObject tutorialUIH;
    /// <summary>
    /// Resolved from tutorialUIH in Start and null until then, so buttonHandler cases that use it
    /// need Start to have run.
    /// </summary>
    private tutorialUIHandler tutorialUIHandler;

    /*
    * Quiz Mode
    */
    public GameObject quizUI;

    public GameObject organinfoHandler;
    #endregion

    #region Ingame relevant

    [Header("Ingame relevant (AR-Detection and objects")]
    public Camera ARCamera;
    public GameObject objectHandling;

    public GameObject interactionCanvas;
    public GameObject objectTouched;

    //Objects

    // Some things are connected to the smartphone so no AR Detection is the current device
    public GameObject smartphoneOnlyUI;
    public GameObject disectionTable;
    public GameObject button_tutorial_toggleDisectionTable;
    public GameObject button_free_toggle_DisectionTable;
    #endregion

    #region Achievements
    [Header("Achievements")]
    public GameObject AM;
    public GameObject newAchievementUI;
    public GameObject achievementsUI;
    Achievement_Handler AH;

    #endregion

    #region Hamburger menu content
    [Header("Hamburger menu content")]
    public GameObject hamburgerMenu;
    public GameObject homeButton;
    public ScrollRect HamburgerScrollRect;
    public Scrollbar HamburgerScrollBar;
    

    public GameObject settingsMenu;
    public GameObject profileMenu;

    public GameObject confirmDeletionUI;

    public GameObject leaveToMain;
    public GameObject leaveToStart;
    #endregion

    #region Language
    [Header("Language")]
    public TextAsset questionSourceFile_de;
    public TextAsset questionSourceFile_en;
    
    public TextAsset tutorialTextSourceFile_de;
    public TextAsset tutorialTextSourceFile_en;
    
    public TextAsset organInfoTextSourceFile_de;
    public TextAsset organInfoTextSourceFile_en;

    public TextAsset quizTextSourceFile_de;
    public TextAsset quizTextSourceFile_en;
    public TextAsset achievementTextSourceFile_de;
    public TextAsset achievementTextSourceFile_en;

    #endregion

    #region Misc
        [Header("Misc")]
    public GameObject examinerUI;

    public GameObject passwordMask;
    public GameObject passwordComment;
    /// <summary>
    /// Set in Start to a direct main menu child tagged UserScore; toMainMenu writes the score line
    /// into its Text, and if no child carries the tag it stays null.
    /// </summary>
    GameObject userScore;
    /// <summary>
    /// Created in Start when null and invoked after each RegisterConfirm; listeners subscribe
    /// through getAccountCreated, which returns null if called before Start.
    /// </summary>
    UnityEvent accountCreated;

    public GameObject highscore;
    Highscore_Control HC;

    public GameObject setupUI;

    public GameObject debriefingUI;

    public GameObject backgroundMusic;
    public GameObject toggleMusic;

    /// <summary>
    /// Refilled on every language update because FindObjectsOfType returns only active objects, so
    /// texts that became visible since the last search are picked up.
    /// </summary>
    I18nTextTranslator[] texts;

    /// <summary>
    /// Cached on first use in toggleSmartphoneOnlyUI.
    /// </summary>
    Canvas canvas;
    #endregion



    // Start is called before the first frame update
    void Start() {
        tutorialUIHandler = tutorialUIH.GetComponent<tutorialUIHandler>();
        // Turns the tutorial handler's object on at startup, whatever its state in the scene.
        tutorialUIHandler.gameObject.SetActive(true);
        AH = AM.GetComponent<Achievement_Handler>();
        HC = highscore.GetComponentInChildren<Highscore_Control>();
        pages = new List<GameObject>();
        pages.Add(startPage);
        pages.Add(registrationPage);
        pages.Add(loginPage);
        //Filling gameUIContent
        gameUIContent = new List<GameObject>();
        // Only direct children are collected; nested objects are switched through their parents.
        foreach (Transform child in gameUI.transform) {
            gameUIContent.Add(child.gameObject);
        }
        if (accountCreated == null)
            accountCreated = new UnityEvent();

        // Only direct children are searched; if several carry the tag, the last one wins.
        foreach (Transform child in mainMenu.transform) {
            if (child.gameObject.tag.Equals("UserScore")) {
                userScore = child.gameObject;
            }
        }
        // GetString returns an empty string for a missing key, so on first launch the key is
        // seeded with a serialized empty UserList, giving later FromJson reads a valid list.
        if(PlayerPrefs.GetString("AllUsers").Length < 1) {
            PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(new UserList()));
        }
        texts = FindObjectsOfType(typeof(I18nTextTranslator)) as I18nTextTranslator[];
        Debug.Log("texts length: "+texts.Length);
    }

    public UnityEvent getAccountCreated() {
        return accountCreated;
    }

    public void buttonHandler(ButtonType e) {
        // Delegates with a default name so buttons that pass only a ButtonType share the same
        // switch.
        buttonHandler(e, "noname");
    }

    public void buttonHandler(ButtonType e, string name) {

        // Every case, including unknown ones through default, falls through to updateLanguage
        // after the switch.
        switch (e) {
            case ButtonType.Login:
                //Show Userlist
                loginUserList.refreshUserList();
                activatePage("LoginPage");
                break;
            case ButtonType.Register:
                activatePage("RegistrationPage");
                userHandler.badUserNameErr.SetActive(false);
                break;
            case ButtonType.RegisterConfirm:
                //Register User
                userHandler.register();
                // Listeners are notified once register has returned.
                accountCreated.Invoke();
                break;
            case ButtonType.LoginConfirm:
                //further used this way; deprecated
                toMainMenu();
                break;
            case ButtonType.PasswordConfirm:
                //this button it the confirm for the examiner
                checkPassword();
                break;
            case ButtonType.openPasswordMask:
                passwordMask.SetActive(true);
                break;
            case ButtonType.closePasswordMask:
                passwordMask.SetActive(false);
                break;
            

            case ButtonType.closeExaminerUI:
                examinerUI.SetActive(false);
                break;

            case ButtonType.BacktoStartPage:
                // Leaves at once when one of these screens is showing or when the leave dialog is
                // already open; otherwise opens the dialog. Example: in free mode the first press
                // shows leaveToStart, and a second press while it is active reaches the start
                // page.
                if (tutorialUIHandler.step_finish.activeSelf || leaveToStart.activeSelf || debriefingUI.activeSelf || mainMenu.activeSelf || registrationPage.activeSelf || loginPage.activeSelf) {
                    closeLeaveToStart();
                    openStartPage();
                } else {
                    openLeaveToStart();
                }

                break;

            case ButtonType.toMainMenu:
                // Same two-step pattern as the start page, but leaving also closes the
                // touched-object view and resets the dissection board before toMainMenu. The quiz
                // UI is not in this check, so leaving a quiz always asks first.
                if (tutorialUIHandler.step_finish.activeSelf || leaveToMain.activeSelf || debriefingUI.activeSelf || registrationPage.activeSelf || loginPage.activeSelf || freeModeUI.activeSelf) {
                    Debug.Log("Leave to Main: "+!leaveToMain.activeSelf+", quizUI: "+quizUI.activeSelf+" stepfinish: "+ !tutorialUIHandler.step_finish.activeSelf);
                    closeLeaveToMain();
                    closeStartPages();

                    objectTouched.GetComponent<ObjectTouched>().close();
                    objectTouched.GetComponent<DisectionBoardController>().reset_toNormal();
                    toMainMenu();
                } else {
                    openLeaveToMain();

                }
                // Runs in both branches, so the tutorial's finish step is hidden whether the
                // player left or was only asked.
                tutorialUIHandler.step_finish.SetActive(false);
                break;

            case ButtonType.openHamburgerMenu:
                openHamburgerMenu();
                break;
            case ButtonType.closeHamburgerMenu:
                closeHamburgerMenu();
                break;

            //Case for "Free Mode"-Button
            case ButtonType.toFreeMode:
                toFreeMode();
                break;

            case ButtonType.toQuizMode:
                toQuizMode();
                break;

            case ButtonType.toTutorialMode:
                toTutorialMode();
                break;

            

            case ButtonType.openLeaveToStart:
                openLeaveToStart();
                break;
            case ButtonType.closeLeaveToStart:
                closeLeaveToStart();
                break;

            case ButtonType.openLeaveToMain:
                openLeaveToMain();
                break;
            case ButtonType.closeLeaveToMain:
                closeLeaveToMain();
                break;

            case ButtonType.openConfirmDeletion:
                openConfirmDeletion();
                break;
            case ButtonType.closeConfirmDeletion:
                closeConfirmDeletion();
                break;

            case ButtonType.openHighscore:
                openHighscore();
                break;

            case ButtonType.closeHighscore:
                closeHighscore();
                break;
            case ButtonType.openChangeName:
                openChangeName();
                break;
            case ButtonType.closeChangeName:
                closeChangeName();
                break;

            case ButtonType.deleteProfile:
                userHandler.deleteThisProfile();
                break;
            case ButtonType.changeName:
                userHandler.changeProfileName();
                break;
            case ButtonType.next:
                tutorialUIHandler.next();
                break;
            case ButtonType.previous:
                tutorialUIHandler.previous();
                break;
            case ButtonType.openCloseInfo:
                tutorialUIHandler.openCloseInfo();
                break;
            case ButtonType.openAchievements:
                openAchievements();
                break;
            case ButtonType.closeAchievements:
                closeAchievements();
                break;
            case ButtonType.closeNewAchievement:
                closeNewAchievement();
                break;

            case ButtonType.resetQuiz:
                // Clears the current user's stored questions, resets the quiz manager, then
                // startQuiz; that re-enables the quiz only if resetQuiz leaves its status
                // DISABLED.
                GameManager.Instance.resetCurrentUserQuiz();
                quizUI.GetComponent<QuizManager>().resetQuiz();
                startQuiz();
                break;

            case ButtonType.openSetup:
                openSetup();
                break;

            case ButtonType.closeSetup:
                closeSetup();
                break;

            case ButtonType.toggleMusic:
                // Background music follows the toggle's state at the moment of the click.
                if(toggleMusic.GetComponent<Toggle>().isOn) {
                    Debug.Log("Sound is on");
                    backgroundMusic.SetActive(true);
                } else {
                    backgroundMusic.SetActive(false);
                }
                break;

            case ButtonType.german:
                changeLanguage("de");
                break;

            case ButtonType.english:
                changeLanguage("en");
                break;






            default:
                break;
        }
        // Re-translation after every button keeps texts on newly opened panels in the current
        // language.
        updateLanguage();
    }

    //turns of all ui things for starting a new menu
    private void closeStartPages() {
        foreach (GameObject page in pages) {
            page.SetActive(false);
        }
    }


    public void openStartPage() {
        // Hamburger and game UIs are closed before the start page is shown, so no panel from a
        // mode stays on screen.
        closeHamburgerMenu();
        hideAllGameUIs();
        activatePage("StartPage");
        // Clearing the user here means toMainMenu and the mode screens need a new login before
        // they read currentUser; the quiz pass ends with it, as each profile keeps its own progress.
        GameManager.currentUser = null;
        // Resets the quiz manager right after the user is cleared.
        quizUI.GetComponent<QuizManager>().resetQuiz();
    }

    //Changes the visibility of a page which is selected by the tag.
    public void activatePage(string s) {
        // Each page is first turned off if active, then turned on if its tag equals s, so the
        // matching page ends active; if no tag matches, all pages end hidden, and several matching
        // pages would all be shown.
        foreach (GameObject page in pages) {
            if (page.activeSelf) {
                Debug.Log("Deactivate " + page.name);
                page.SetActive(false);
            }
            if (page.tag == s) {
                Debug.Log("Activate " + page.name);
                page.SetActive(true);
            }
        }


    }

    private void checkPassword() {
        // On a match the mask closes and the examiner user list is refreshed before the examiner
        // UI is shown; on a mismatch the mask stays open and its comment text shows the error.
        if (passwordMask.GetComponentInChildren<InputField>().text == "HCI") {
            passwordMask.SetActive(false);
            examinerUI.GetComponentInChildren<ExaminerUI_Control>().refreshUserList();
            examinerUI.SetActive(true);
        } else {
            passwordComment.GetComponent<Text>().text = "Das Passwort ist nicht korrekt.";
        }
    }


    void openHamburgerMenu() {
        // A normalized vertical position of 1 is the top, so the menu always opens scrolled to its
        // start.
        HamburgerScrollRect.verticalNormalizedPosition = 1;
        hamburgerMenu.SetActive(true);

        Debug.Log("Mainmenu.activeself: " + mainMenu.activeSelf);

        // The home button is hidden while the main menu is visible, since it would lead to the
        // screen already shown.
        if (mainMenu.activeSelf) {
            homeButton.SetActive(false);
        } else {
            homeButton.SetActive(true);
        }
    }
    void closeHamburgerMenu() {
        // Closing the hamburger also closes its settings and profile submenus, so they are not
        // showing the next time it opens.
        hamburgerMenu.SetActive(false);
        settingsMenu.SetActive(false);
        profileMenu.SetActive(false);
    }
    void openLeaveToMain() {
        leaveToMain.SetActive(true);
    }
    void closeLeaveToMain() {
        leaveToMain.SetActive(false);
    }

    void openLeaveToStart() {
        leaveToStart.SetActive(true);
    }
    void closeLeaveToStart() {
        leaveToStart.SetActive(false);
    }

    void openConfirmDeletion() {
        confirmDeletionUI.SetActive(true);
    }
    void closeConfirmDeletion() {
        confirmDeletionUI.SetActive(false);
    }
    void openHighscore() {
        // The highscore list is rebuilt from saved users before the panel appears.
        HC.refreshUserList();
        highscore.SetActive(true);
    }
    void closeHighscore() {
        highscore.SetActive(false);
    }

    void openChangeName() {
        changeName.SetActive(true);
        // Clears the old rename error so the dialog opens without a stale message.
        userHandler.badUserNameErr2.SetActive(false);

    }
    public void closeChangeName() {
        changeName.SetActive(false);
    }

    public void endTutorial() {
        // GameManager increments the count and writes the user list to PlayerPrefs.
        GameManager.Instance.addCompletedTutorial();
    }

    void openAchievements() {
        // Achievements are rebuilt for the current user before the panel is shown.
        AH.refreshAchievements(GameManager.currentUser);
        achievementsUI.SetActive(true);
    }
    void closeAchievements() {
        achievementsUI.SetActive(false);
    }

    public void closeNewAchievement() {
        newAchievementUI.SetActive(false);
    }

    public void hideAllGameUIs() {
        // After the gameUI children, the smartphone UI, the swipe elements (including
        // objectHandling) and AR detection are all turned off; mode methods rely on this clean
        // start.
        foreach (GameObject go in gameUIContent) {
            if (go.activeSelf) {
                go.SetActive(false);
            }
        }
        //Hide all the smartphone helpers ...
        toggleSmartphoneOnlyUI(false);
        toggleSwipeElements(false);
        GameManager.toggleARDetection(false);
    }

    public void showInGameUI(bool withFrogContent) {
        // Every direct child of inGameUI is activated before the panel itself, so children hidden
        // in an earlier mode reappear.
        foreach (Transform child in inGameUI.transform) {
            child.gameObject.SetActive(true);
        }
        inGameUI.SetActive(true);
    }
    public void openSetup() {
        setupUI.SetActive(true);
    }
    public void closeSetup() {
        setupUI.SetActive(false);
    }
    public void toMainMenu() {
        //if quiz ongoing, we should reset it!
        if (quizUI.GetComponent<QuizManager>().quizStatus == QuizStatus.ONGOING) {
            quizUI.GetComponent<QuizManager>().resetQuiz();
            

            GameManager.currentUser.solvedQuestions = new QuestionList();
            GameManager.currentUser.answeredQuestions = new QuestionList();
        }
        quizUI.GetComponent<QuizManager>().quizStatus = QuizStatus.DISABLED;
        closeStartPages();
        hideAllGameUIs();

        User _user = GameManager.currentUser;
        // Example: a user named Player with highscore 12 shows "Players Score:  12", with two
        // spaces before the number.
        userScore.GetComponent<Text>().text = _user.name + "s Score:  " + _user.highscore;

        mainMenu.SetActive(true);
        Debug.Log("ToMainMenu");
        inGameUI.SetActive(true);
        
        // Objects are reset only when ObjectTouched reports they are not in their clean state.
        if(objectTouched.GetComponent<ObjectTouched>().cleanState == false)
            objectTouched.GetComponent<ObjectTouched>().resetAllObjects();
    }

    void toFreeMode() {
        hideAllGameUIs();
        showInGameUI(true);
        freeModeUI.SetActive(true);

        // SmartphoneOnly shows the phone UI and swipe elements without AR; PaperAR shows swipe
        // elements with AR; PaperModel hides the swipe elements but turns objectHandling back on
        // after them, as toggleSwipeElements(false) had turned it off, then enables AR.
        if (GameManager.featureLevel == FeatureLevel.SmartphoneOnly) {
            toggleSmartphoneOnlyUI(true);
            toggleSwipeElements(true);
            GameManager.toggleARDetection(false);
        } else if (GameManager.featureLevel == FeatureLevel.PaperAR) {
            toggleSwipeElements(true);
            GameManager.toggleARDetection(true);
        } else if (GameManager.featureLevel == FeatureLevel.PaperModel) {
            toggleSwipeElements(false);
            objectHandling.SetActive(true);
            GameManager.toggleARDetection(true);
        }
    }
    void toTutorialMode() {
        hideAllGameUIs();
        showInGameUI(true);
        // Same feature-level branching as free mode, with the tutorial opened in place of the free
        // mode panel.
        tutorialUIHandler.openTutorial();

        if (GameManager.featureLevel == FeatureLevel.SmartphoneOnly) {
            toggleSmartphoneOnlyUI(true);
            toggleSwipeElements(true);
            GameManager.toggleARDetection(false);
        } else if (GameManager.featureLevel == FeatureLevel.PaperAR) {
            toggleSwipeElements(true);
            GameManager.toggleARDetection(true);
        } else if (GameManager.featureLevel == FeatureLevel.PaperModel) {
            toggleSwipeElements(false);
            objectHandling.SetActive(true);
            GameManager.toggleARDetection(true);
        }
    }
    void toQuizMode() {

        hideAllGameUIs();
        // Quiz mode has no feature-level branch, so AR detection and swipe elements stay off as
        // hideAllGameUIs left them.
        showInGameUI(false);
        startQuiz();



    }

    void startQuiz() {
        Debug.Log("Starting Quiz");
        Debug.Log(quizUI.GetComponent<QuizManager>().quizStatus);
        quizUI.SetActive(true);
        // Only a DISABLED quiz is set up again (children shown, debriefing hidden, manager
        // enabled); any other status keeps its state and the panel is just shown.
        if (quizUI.GetComponent<QuizManager>().quizStatus == QuizStatus.DISABLED) {
            foreach (Transform go in quizUI.transform) {
                go.gameObject.SetActive(true);
            }
            debriefingUI.SetActive(false);

            Debug.Log("Enabling");
            quizUI.GetComponent<QuizManager>().enableQuiz("enablingQuizUI");

        }

    }

    public void endQuiz() {
        Debug.Log("Ending Quiz");
        // Every active quiz child is turned off first, then children tagged QuizEnd are turned on,
        // leaving only the end screen visible.
        foreach (Transform go in quizUI.transform) {
            if (go.gameObject.activeSelf) {
                go.gameObject.SetActive(false);
            }
            if (go.gameObject.tag == "QuizEnd") {
                go.gameObject.SetActive(true);
            }
        }
        userQuizStats uQZ_stats = GameManager.currentUser.completedQuizzes;
    }

    public void toggleSmartphoneOnlyUI(bool setActive) {
        // The canvas is fetched once and reused on later calls.
        if(canvas == null) {
            canvas = interactionCanvas.GetComponent<Canvas>();
        }
        if(setActive == true) {
            Debug.Log("CHANGING TO SSC");
            Debug.Log(canvas);
            smartphoneOnlyUI.SetActive(true);
        } else {
            smartphoneOnlyUI.SetActive(false);
        }
    }

    public void toggleSwipeElements(bool setActive) {

        // objectHandling, the dissection table and both table toggle buttons follow the same flag,
        // and the board's language is resynced to I18n's current language on each call.
        objectHandling.SetActive(setActive);
        disectionTable.SetActive(setActive);
        objectHandling.GetComponent<DisectionBoardController>().changeLanguage(I18n.GetCurrentLanguage());
        button_free_toggle_DisectionTable.SetActive(setActive);
        button_tutorial_toggleDisectionTable.SetActive(setActive);
    }

    public void updateLanguage() {
        // Searched again because FindObjectsOfType skips inactive objects, so the list from Start
        // would miss texts shown later.
        texts = FindObjectsOfType(typeof(I18nTextTranslator)) as I18nTextTranslator[];
        Debug.Log("Num of texts to translate: " + texts.Length);

        foreach (I18nTextTranslator text in texts) {
            text.reloadText();
        }
    }

    public void changeLanguage(string language) {
        // The I18n language is loaded before texts are reloaded, so they read the new language;
        // for a code other than de or en only I18n and these texts change, while handler source
        // files stay as they were.
        I18n.LoadLanguage(language);
        texts = FindObjectsOfType(typeof(I18nTextTranslator)) as I18nTextTranslator[];
        Debug.LogError("Num of texts to translate: " + texts.Length);
        foreach (I18nTextTranslator text in texts) {

            text.reloadText();
        }

        if (language == "de") {
            tutorialUIHandler.tutorialTextSourceFile = tutorialTextSourceFile_de;
            tutorialUIHandler.changeLanguage();
            quizUI.GetComponent<QuizManager>().questionSourceFile = questionSourceFile_de;
            quizUI.GetComponent<QuizManager>().quizTextSoureFile = quizTextSourceFile_de;
            organinfoHandler.GetComponent<informationHandler>().organInfoTextSourceFile = organInfoTextSourceFile_de;
            organinfoHandler.GetComponent<informationHandler>().changeLanguage();
            objectHandling.GetComponent<DisectionBoardController>().changeLanguage(language);
            quizUI.GetComponent<QuizManager>().quizTextSoureFile = quizTextSourceFile_de;
            AH.achievementTextSourceFile = achievementTextSourceFile_de;
            AH.changeLanguage();

        } else if (language == "en") {
            tutorialUIHandler.tutorialTextSourceFile = tutorialTextSourceFile_en;
            tutorialUIHandler.changeLanguage();
            quizUI.GetComponent<QuizManager>().questionSourceFile = questionSourceFile_en;
            quizUI.GetComponent<QuizManager>().quizTextSoureFile = quizTextSourceFile_en;
            organinfoHandler.GetComponent<informationHandler>().organInfoTextSourceFile = organInfoTextSourceFile_en;
            organinfoHandler.GetComponent<informationHandler>().changeLanguage();
            objectHandling.GetComponent<DisectionBoardController>().changeLanguage(language);
            AH.achievementTextSourceFile = achievementTextSourceFile_en;
            AH.changeLanguage();
        }
    }

}
