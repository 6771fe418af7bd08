// The host's part of Unity: the app's scene, built in code as the scene file would hold it, with every
// object, tag, component and inspector field that the scripts read, and each button wired to the
// method it serves. Art is blank placeholder sprites.
using System.IO;
using System.Linq;
using NativeVibration;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Creates every scene object in code and wires each script's fields and button listeners; Build
/// must run once, between Host.BeginLoad and Host.EndLoad.
/// </summary>
public static class Scene
{
    /// <summary>
    /// A RectTransform is added only for UI objects. SetParent with worldPositionStays false keeps
    /// the local values. SetActive comes last, so an object made with active false is still fully
    /// built and parented but stays hidden until a script activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true, string tag = null, bool ui = true)
    {
        var go = new GameObject(name);
        if (ui) go.AddComponent<RectTransform>();
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// The Text starts with the German caption given here. An I18nTextTranslator is added only when
    /// a textId is given, so labels whose text the scripts fill in at run time get none.
    /// </summary>
    static GameObject Label(string name, GameObject parent, string text, string textId = null, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Text>().text = text;
        if (textId != null) go.AddComponent<I18nTextTranslator>().TextId = textId;
        return go;
    }

    /// <summary>
    /// The listener is added only when one is given; the hamburger submenu toggles pass null and
    /// wire theirs after adding their component. A caption becomes a child label named name +
    /// "Label", which Player.Click can match by its text.
    /// </summary>
    static GameObject Button(string name, GameObject parent, UnityAction onClick, string text = null, string textId = null, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        if (text != null) Label(name + "Label", go, text, textId);
        return go;
    }

    /// <summary>A button that slides between frog and board, with its sprite and its label.</summary>
    static GameObject BoardButton(string name, string labelName, GameObject parent, DisectionBoardController dbc, out GameObject label)
    {
        // The starting sprite is DisectTable_FrogTable[0] and the starting label is
        // dbc.buttonText[0], so both arrays must be filled before this is called; the sprite array
        // is set in Build before either board button is made. The caption is a separate label with
        // its own name, not a name + "Label" child.
        GameObject button = Button(name, parent, dbc.OnClick);
        button.GetComponent<Image>().sprite = dbc.DisectTable_FrogTable[0];
        label = Label(labelName, button, dbc.buttonText[0]);
        return button;
    }

    /// <summary>
    /// Sprite names run from the prefix plus 0 up to the prefix plus count - 1:
    /// Sprites("frog_light_", 9) gives frog_light_0 to frog_light_8.
    /// </summary>
    static Sprite[] Sprites(string prefix, int count) => Enumerable.Range(0, count).Select(i => new Sprite(prefix + i)).ToArray();

    /// <summary>
    /// Loads a text asset from Resources by name; the German and English variants of each file are
    /// loaded separately.
    /// </summary>
    static TextAsset Data(string name) => Resources.Load<TextAsset>(name);

    /// <summary>A list template: the first, inactive child of the list's content, with one Text a column.</summary>
    static GameObject ListTemplate(GameObject list, params string[] columns)
    {
        // Builds list, then viewport_content, then an inactive buttonTemplate with one empty label
        // per column. Callers reach the content through template.transform.parent, and SetTexts
        // relies on the column names matching a row script's private field names.
        GameObject content = Make("viewport_content", list);
        GameObject template = Make("buttonTemplate", content, false);
        foreach (string column in columns) Label(column, template, "");
        return template;
    }

    public static void Build(FeatureLevel level)
    {
        // The object that holds GameManager and GameController comes first, so that its Start runs first.
        GameObject controller = Make("GameController", null, tag: "GameController", ui: false);
        // All four controller scripts share one object; bh.gameManager and ah.gameManager refer to
        // this object rather than to a component on it.
        GameManager gm = controller.AddComponent<GameManager>();
        GameController gc = controller.AddComponent<GameController>();
        Button_Handler bh = controller.AddComponent<Button_Handler>();
        userHandler uh = controller.AddComponent<userHandler>();
        bh.gameManager = controller;
        // The feature level from the command line reaches the scripts only through this field and
        // through the AR scale chosen below.
        gm.fLvl = level;
        gc.userHandler = uh;
        uh.gameController = gc;

        // The MainCamera tag is what makes this the Camera.main that Player.ScreenPoint projects
        // through; the camera sits at z = -20, with the frog content built around the origin.
        GameObject cameraObject = Make("Main Camera", null, tag: "MainCamera", ui: false);
        cameraObject.transform.position = new Vector3(0, 0, -20);
        Camera camera = cameraObject.AddComponent<Camera>();
        gm.vufBehave = cameraObject.AddComponent<VuforiaBehaviour>();
        // ARDetection is an empty child of the camera, made here only so that it exists with this
        // name.
        Make("ARDetection", cameraObject, ui: false);
        gc.ARCamera = camera;
        Make("EventSystem", null, ui: false).AddComponent<EventSystem>();

        GameObject audio = Make("Audio", null, ui: false);
        // Each call makes a new child of Audio with its own AudioSource, so every sound the
        // scripts hold is a separate object.
        AudioSource Sound(string name) => Make(name, audio, ui: false).AddComponent<AudioSource>();
        gc.backgroundMusic = Sound("backgroundMusic").gameObject;
        // The background music object starts inactive.
        gc.backgroundMusic.SetActive(false);

        GameObject achievementManager = Make("AchievementManager", null, tag: "AchievementManager", ui: false);
        Achievement_Handler ah = achievementManager.AddComponent<Achievement_Handler>();
        gm.AH = ah;
        gc.AM = achievementManager;
        ah.gameManager = controller;
        ah.achievementSound = Sound("achievementSound");
        // Nine light and nine dark frog sprites, the same count as the nine frogimage objects made
        // in achievementsUI.
        ah.lightFrogs = Sprites("frog_light_", 9);
        ah.darkFrogs = Sprites("frog_dark_", 9);
        // The log file quizlog.txt goes in the same directory as the PlayerPrefs file.
        Make("LogCat", null, ui: false).AddComponent<LogCat>().path = Path.Combine(Path.GetDirectoryName(PlayerPrefs.FilePath), "quizlog.txt");
        Make("Vibration", null, ui: false).AddComponent<VibrationControl>();

        // Both languages are loaded onto the GameController, but every other component that takes
        // one of these files gets the German one.
        gc.questionSourceFile_de = Data("questions_de");
        gc.questionSourceFile_en = Data("questions_en");
        gc.tutorialTextSourceFile_de = Data("tutorial_de");
        gc.tutorialTextSourceFile_en = Data("tutorial_en");
        gc.organInfoTextSourceFile_de = Data("organInfo_de");
        gc.organInfoTextSourceFile_en = Data("organInfo_en");
        gc.quizTextSourceFile_de = Data("quizTexts_de");
        gc.quizTextSourceFile_en = Data("quizTexts_en");
        gc.achievementTextSourceFile_de = Data("achievementTexts_de");
        gc.achievementTextSourceFile_en = Data("achievementTexts_en");
        ah.achievementTextSourceFile = gc.achievementTextSourceFile_de;

        GameObject organinfoHandler = Make("organinfoHandler", null, ui: false);
        informationHandler ih = organinfoHandler.AddComponent<informationHandler>();
        gc.organinfoHandler = organinfoHandler;
        ih.organInfoTextSourceFile = gc.organInfoTextSourceFile_de;

        // The frog and the dissection board: objectHandling is also objectTouched.
        GameObject objectHandling = Make("objectHandling", null, false, ui: false);
        // ObjectTouched and DisectionBoardController share the objectHandling object and hold
        // references to each other; objectHandling starts inactive.
        ObjectTouched ot = objectHandling.AddComponent<ObjectTouched>();
        DisectionBoardController dbc = objectHandling.AddComponent<DisectionBoardController>();
        gc.objectHandling = gc.objectTouched = objectHandling;
        ot.dbc = dbc;
        dbc.ot = ot;
        // Both repositioning targets are the same point, (0, 0, -10), halfway between the camera
        // at z = -20 and the origin.
        ot.touchedObjectRepositioning = ot.touchedObjectRepositioningNonAR = new Vector3(0, 0, -10);
        dbc.objectMovementDistance = 20;
        // Index 0 is the board icon and index 1 the frog icon; both board buttons start on index
        // 0.
        dbc.DisectTable_FrogTable = new[] { new Sprite("icon_disectionTable"), new Sprite("icon_frog") };
        GameObject frogContent = Make("frogContent", objectHandling);
        GameObject imageTarget = Make("imageTarget", frogContent, ui: false);
        imageTarget.AddComponent<ImageTargetBehaviour>();
        // In AR the organs are models under the image target at 1/400 of the board's scale, which
        // ObjectTouched.clickedBackButton undoes when it lays one on the board; the target is 400 to match.
        float arScale = level == FeatureLevel.SmartphoneOnly ? 1 : 400;
        imageTarget.transform.localScale = Vector3.one * arScale;
        dbc.frogContent = frogContent;
        // Organ names and places are paired by index, and the loop counts by organs.Length, so
        // both arrays must keep the same length.
        string[] organs = { "Herz", "Leber", "Lunge", "Magen", "Darm", "Gallenblase", "Niere", "Harnblase" };
        Vector3[] places = { new Vector3(0, 4, 0), new Vector3(0, 1.5f, 0), new Vector3(-2.5f, 4.5f, 0), new Vector3(-2, 0, 0),
            new Vector3(0, -2.5f, 0), new Vector3(1.8f, 0.3f, 0), new Vector3(2.5f, -2.5f, 0), new Vector3(0, -5, 0) };
        for (int i = 0; i < organs.Length; i++)
        {
            GameObject organ = Make(organs[i], imageTarget, ui: false);
            // Dividing by arScale keeps the organs' world layout the same at every level: with the
            // target at scale 400, the organ at place (0, 4, 0) gets local position (0, 0.01, 0),
            // and 400 × 0.01 gives 4 again.
            organ.transform.localPosition = places[i] / arScale;
            organ.transform.localScale = Vector3.one / arScale;
            // The 1.2-unit box collider scales with the organ, so its world size is 1.2 at every
            // level; it is what Tap hits and what Screen lists as a 3D object on imageTarget.
            organ.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 1.2f);
            organ.AddComponent<RaycastHandling>().isMasterObject = true;
            organ.AddComponent<ObjectInformation>();
        }
        GameObject disectionTable = Make("disectionTable", objectHandling);
        gc.disectionTable = dbc.disectionTable = disectionTable;
        GameObject targetPositions = Make("TargetPositions", disectionTable, ui: false);
        TargetPositions tp = targetPositions.AddComponent<TargetPositions>();
        // Eight grid positions on the board, the same count as the eight organs; the objects array
        // starts empty.
        tp.positions = new[] { new Vector2Int(-3, 2), new Vector2Int(-1, 2), new Vector2Int(1, 2), new Vector2Int(3, 2),
            new Vector2Int(-3, -1), new Vector2Int(-1, -1), new Vector2Int(1, -1), new Vector2Int(3, -1) };
        tp.objects = new GameObject[0];
        ot.tpGO = targetPositions;
        ot.informationHandler = organinfoHandler;

        // The UI.
        GameObject canvas = Make("interactionCanvas", null);
        canvas.AddComponent<Canvas>();
        gc.interactionCanvas = canvas;
        // The loading label is active from the start, and GameManager holds it through loadingUI.
        GameObject loadingUI = Label("loadingUI", canvas, "Lädt ...", "loading");
        gm.loadingUI = loadingUI;

        // Of the pages placed directly under the canvas, startPage, loadingUI and gameUI start
        // active; the other pages and overlays start hidden.
        GameObject startPage = Make("startPage", canvas, tag: "StartPage");
        gc.startPage = startPage;
        Label("title", startPage, "Frosch-Sezierung", "title");
        Button("toLogin", startPage, bh.toLogin, "Anmelden", "login");
        Button("toRegister", startPage, bh.toRegister, "Registrieren", "register");
        Button("openPasswordMask", startPage, bh.openPasswordMask, "Prüferansicht", "examiner");

        GameObject registrationPage = Make("registrationPage", canvas, false, "RegistrationPage");
        gc.registrationPage = uh.registrationPage = registrationPage;
        Label("registrationTitle", registrationPage, "Neues Profil", "newProfile");
        // No script field points to this input. Player's "type" command fills the first active
        // InputField it finds, which is this one when the registration page is the only page open
        // with an input.
        Make("nameInput", registrationPage).AddComponent<InputField>();
        // The bad-name error label starts inactive and is held by userHandler.
        uh.badUserNameErr = Label("badUserNameErr", registrationPage, "", active: false);
        Button("confirmRegister", registrationPage, bh.confirmRegister, "Bestätigen", "confirm");
        Button("toStartPage", registrationPage, bh.toStartPage, "Zurück", "back");

        GameObject loginPage = Make("loginPage", canvas, false, "LoginPage");
        gc.loginPage = loginPage;
        Label("loginTitle", loginPage, "Profil wählen", "chooseProfile");
        // Login_Userlist, ExaminerUI_Control and Highscore_Control get the GameController in their
        // gameManager field, while Button_Handler gets the controller object.
        Login_Userlist lu = loginPage.AddComponent<Login_Userlist>();
        gc.loginUserList = lu;
        lu.gameManager = gc;
        GameObject loginTemplate = ListTemplate(loginPage);
        lu.viewport_content = loginTemplate.transform.parent.gameObject;
        // The list's template field is private, so SetTemplate sets it by reflection.
        SetTemplate(lu, loginTemplate);
        loginTemplate.AddComponent<Image>();
        loginTemplate.AddComponent<Button>();
        Button_Handler loginHandler = loginTemplate.AddComponent<Button_Handler>();
        // generatedButton is set only on this template's handler; this handler and the one on the
        // graphics toggle are Button_Handlers separate from the controller's bh.
        loginHandler.generatedButton = true;
        loginHandler.gameManager = controller;
        // The template's label is named "label", and Login_Button reads it through myText.
        loginTemplate.AddComponent<Login_Button>().myText = Label("label", loginTemplate, "").GetComponent<Text>();
        Button("toStartPage", loginPage, bh.toStartPage, "Zurück", "back");

        GameObject passwordMask = Make("passwordMask", canvas, false);
        gc.passwordMask = passwordMask;
        Make("passwordInput", passwordMask).AddComponent<InputField>();
        gc.passwordComment = Label("passwordComment", passwordMask, "");
        Button("confirmPassword", passwordMask, bh.confirmPassword, "Bestätigen", "confirm");
        Button("closePasswordMask", passwordMask, bh.closePasswordMask, "Zurück", "back");

        GameObject examinerUI = Make("examinerUI", canvas, false);
        gc.examinerUI = examinerUI;
        ExaminerUI_Control ec = examinerUI.AddComponent<ExaminerUI_Control>();
        ec.gameManager = gc;
        // The four column labels carry the names of ExaminerUI_Button's private Text fields, so
        // SetTexts can fill them by matching names.
        GameObject examinerTemplate = ListTemplate(examinerUI, "rank", "username", "totalErrors", "errorsPerQuestion");
        ec.viewport_content = examinerTemplate.transform.parent.gameObject;
        SetTemplate(ec, examinerTemplate);
        SetTexts(examinerTemplate.AddComponent<ExaminerUI_Button>(), examinerTemplate);
        Button("closeExaminerUI", examinerUI, bh.closeExaminerUI, "Schließen", "close");

        // The game UI: gameUI's direct children are what hideAllGameUIs hides.
        GameObject gameUI = Make("gameUI", canvas);
        gc.gameUI = gameUI;
        GameObject mainMenu = Make("mainMenu", gameUI, false);
        gc.mainMenu = mainMenu;
        // userScore is set active explicitly, but it shows only once mainMenu is activated; it is
        // tagged UserScore.
        uh.mainMenuUserName = Label("userScore", mainMenu, "", active: true);
        uh.mainMenuUserName.tag = "UserScore";
        Button("toFreeMode", mainMenu, bh.toFreeMode, "Freies Erkunden", "freeMode");
        Button("toTutorialMode", mainMenu, bh.toTutorialMode, "Tutorial", "tutorial");
        Button("toQuizMode", mainMenu, bh.toQuizMode, "Quiz", "quiz");
        Button("openHighscore", mainMenu, bh.openHighscore, "Bestenliste", "highscore");
        Button("openAchievements", mainMenu, bh.openAchievements, "Erfolge", "achievements");
        Button("openSetup", mainMenu, bh.openSetup, "Einstellungen", "settings");
        Button("toStartPage", mainMenu, bh.toStartPage, "Abmelden", "logout");

        GameObject freeModeUI = Make("freeModeUI", gameUI, false);
        // One object is assigned to the fields of three components, so any of them can show or
        // hide the free-mode UI.
        gc.freeModeUI = ot.freeModeUI = ih.freeModeUI = freeModeUI;
        Button("toMainMenu", freeModeUI, bh.toMainMenu, "Hauptmenü", "mainMenu");
        // The out argument writes the label straight into dbc.text_free_toggleDisectionTable, and
        // the same button is stored in both gc and dbc.
        gc.button_free_toggle_DisectionTable = dbc.button_free_toggleDisectionTable = BoardButton("button_free_toggle_DisectionTable", "text_free_toggleDisectionTable", freeModeUI, dbc, out dbc.text_free_toggleDisectionTable);

        GameObject smartphoneOnlyUI = Make("smartphoneOnlyUI", gameUI, false);
        gc.smartphoneOnlyUI = smartphoneOnlyUI;
        Label("smartphoneHint", smartphoneOnlyUI, "Tippe auf ein Organ.", "tapOrgan");

        GameObject tutorialUIH = Make("tutorialUIH", gameUI, false);
        // The tutorial UI is shared by four components: gc, ot, ih and dbc.
        gc.tutorialUIH = ot.tutorialUI = ih.tutorialUI = dbc.tutorialUI = tutorialUIH;
        tutorialUIHandler th = tutorialUIH.AddComponent<tutorialUIHandler>();
        th.gameController = gc;
        th.achievementHandler = ah;
        th.tutorialTextSourceFile = gc.tutorialTextSourceFile_de;
        th.questFullfilled = Sound("questFullfilled");
        Button("openCloseInfo", tutorialUIH, bh.openCloseInfo, "Info", "info");
        // informationHandler and tutorialUIHandler hold the same previous and next buttons.
        th.previousButton = ih.previousButton = Button("previous", tutorialUIH, bh.previous, "Zurück", "back");
        th.nextButton = ih.nextButton = Button("next", tutorialUIH, bh.next, "Weiter", "next");
        gc.button_tutorial_toggleDisectionTable = dbc.button_tutorial_toggleDisectionTable = BoardButton("button_tutorial_toggleDisectionTable", "text_tutorial_toggleDisectionTable", tutorialUIH, dbc, out dbc.text_tutorial_toggleDisectionTable);
        // The finish step starts hidden inside the tutorial UI and holds a button back to the main
        // menu.
        GameObject stepFinish = Make("step_finish", tutorialUIH, false);
        th.step_finish = stepFinish;
        Label("finishTitle", stepFinish, "Geschafft!", "done");
        Button("toMainMenu", stepFinish, bh.toMainMenu, "Hauptmenü", "mainMenu");

        GameObject informationUI = Make("informationUI", gameUI, false);
        th.informationUI = ot.infoUI = ih.informationUI = informationUI;
        // tutorialUIHandler's ScrollRect sits on informationUI itself, with the scrollbar on a
        // child.
        th.myScrollRect = informationUI.AddComponent<ScrollRect>();
        th.newScrollBar = Make("scrollbar", informationUI).AddComponent<Scrollbar>();
        th.step = Label("step", informationUI, "");
        th.text_no = Label("text_no", informationUI, "");
        th.step_info = Label("step_info", informationUI, "Info", "info");
        th.infoText = Label("infoText", informationUI, "");
        // The marker image starts inactive with its sprite already set.
        th.image_markerpos = Make("image_markerpos", informationUI, false);
        th.image_markerpos.AddComponent<Image>().sprite = new Sprite("markerpos");

        GameObject organInfoUI = Make("organInfoUI", gameUI, false);
        th.organInfoUI = ot.organInfoUI = ih.organInfoUI = organInfoUI;
        ih.myScrollRect = organInfoUI.AddComponent<ScrollRect>();
        ih.text_organName = Label("text_organName", organInfoUI, "");
        ih.text_organDescription = Label("text_organDescription", organInfoUI, "");
        // This close button calls the informationHandler directly rather than going through bh.
        Button("hideOrganInfo", organInfoUI, ih.hideOrganInfo, "Schließen", "close");

        GameObject touchedControls = Make("touchedControls", gameUI, false);
        ot.touchedControls = touchedControls;
        // The back button calls ObjectTouched directly, and its caption "Zurück zum Frosch" is
        // what Click can also match.
        Button("clickedBackButton", touchedControls, ot.clickedBackButton, "Zurück zum Frosch", "backToFrog");
        ot.rotateControls = Make("rotateControls", touchedControls);
        foreach (string direction in new[] { "left", "right", "up", "down" })
            Button("setRotationDirection " + direction, ot.rotateControls, () => ot.setRotationDirection(direction));

        GameObject quizUI = Make("quizUI", gameUI, false);
        gc.quizUI = quizUI;
        QuizManager qm = quizUI.AddComponent<QuizManager>();
        qm.gameController = gc;
        qm.AM = achievementManager;
        qm.correctFeedback = Sound("correctFeedback");
        qm.wrongFeedback = Sound("wrongFeedback");
        qm.questionSourceFile = gc.questionSourceFile_de;
        qm.quizTextSoureFile = gc.quizTextSourceFile_de;
        (qm.sprite1, qm.sprite2, qm.sprite3, qm.sprite4) = (new Sprite("grade1"), new Sprite("grade2"), new Sprite("grade3"), new Sprite("grade4"));
        qm.QuestionText = Label("QuestionText", quizUI, "");
        GameObject[] answerTexts = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Gives the letters A to D for i from 0 to 3, used in the answer button and label
            // names.
            string letter = "ABCD".Substring(i, 1);
            QuestionAnswer qa = null;
            // The lambda captures qa while it is still null; qa is assigned two lines later, and
            // the lambda reads it only when clicked, so it reaches this button's QuestionAnswer.
            // Declaring qa inside the loop gives each of the four buttons its own.
            UnityAction select = i == 0 ? () => qa.selectedA() : i == 1 ? () => qa.selectedB() : i == 2 ? () => qa.selectedC() : () => qa.selectedD();
            GameObject answer = Button("selected" + letter, quizUI, select);
            qa = answer.AddComponent<QuestionAnswer>();
            qa.quizManager = quizUI;
            answerTexts[i] = Label("answer" + letter + "Text", answer, "");
        }
        (qm.answerAText, qm.answerBText, qm.answerCText, qm.answerDText) = (answerTexts[0], answerTexts[1], answerTexts[2], answerTexts[3]);
        Button("toMainMenu", quizUI, bh.toMainMenu, "Hauptmenü", "mainMenu");
        // The debriefing panel is a child of quizUI, tagged QuizEnd, and starts hidden.
        GameObject debriefingUI = Make("debriefingUI", quizUI, false, "QuizEnd");
        gc.debriefingUI = debriefingUI;
        Label("debriefingTitle", debriefingUI, "Auswertung", "debriefing");
        qm.rankImage = Make("rankImage", debriefingUI);
        qm.rankImage.AddComponent<Image>();
        qm.text_feedback = Label("text_feedback", debriefingUI, "");
        GameObject debriefingContent = Make("debriefingContent", debriefingUI);
        qm.postQuizFeedbackTarget = debriefingContent;
        // The inactive buttonDebriefing row has three empty labels, held through
        // debriefingBtnChildren.
        GameObject row = Make("buttonDebriefing", debriefingContent, false);
        qm.buttonDebriefing = row;
        row.AddComponent<Image>();
        debriefingBtnChildren rowTexts = row.AddComponent<debriefingBtnChildren>();
        rowTexts.questionNumber = Label("questionNumber", row, "");
        rowTexts.questionTarget = Label("questionTarget", row, "");
        rowTexts.answerTarget = Label("answerTarget", row, "");
        Button("resetQuiz", debriefingUI, bh.resetQuiz, "Neues Quiz", "newQuiz");
        Button("toMainMenu", debriefingUI, bh.toMainMenu, "Hauptmenü", "mainMenu");

        GameObject inGameUI = Make("inGameUI", gameUI, false);
        gc.inGameUI = inGameUI;
        // ObjectTouched keeps the menu button through its hamburgerMenu field.
        ot.hamburgerMenu = Button("openHamburgerMenu", inGameUI, bh.openHamburgerMenu, "Menü", "menu");

        // The hamburger menu sits under the canvas, not under gameUI, so it is not among gameUI's
        // direct children.
        GameObject hamburgerMenu = Make("hamburgerMenu", canvas, false);
        gc.hamburgerMenu = hamburgerMenu;
        gc.HamburgerScrollRect = hamburgerMenu.AddComponent<ScrollRect>();
        gc.HamburgerScrollBar = Make("hamburgerScrollbar", hamburgerMenu).AddComponent<Scrollbar>();
        // Leaving from the menu closes it first.
        gc.homeButton = Button("homeButton", hamburgerMenu, bh.closeHamburgerMenu, "Hauptmenü", "mainMenu");
        gc.homeButton.GetComponent<Button>().onClick.AddListener(bh.toMainMenu);
        // The button is made with no listener so that toggleMenu can be wired once the
        // toggleSubmenu exists; its submenu is assigned at once below, before any click can
        // happen.
        toggleSubmenu profileToggle = Button("toggleProfileMenu", hamburgerMenu, null, "Profil", "profile").AddComponent<toggleSubmenu>();
        profileToggle.GetComponent<Button>().onClick.AddListener(profileToggle.toggleMenu);
        gc.profileMenu = profileToggle.submenu = Make("profileMenu", hamburgerMenu, false);
        Button("openChangeName", gc.profileMenu, bh.openChangeName, "Namen ändern", "rename");
        Button("openConfirmDeletion", gc.profileMenu, bh.openConfirmDeletion, "Profil löschen", "delete");
        // Like the home button, this one closes the hamburger menu through its first listener and
        // then calls openLeaveToStart through a second.
        Button("openLeaveToStart", gc.profileMenu, bh.closeHamburgerMenu, "Abmelden", "logout").GetComponent<Button>().onClick.AddListener(bh.openLeaveToStart);
        toggleSubmenu settingsToggle = Button("toggleSettingsMenu", hamburgerMenu, null, "Einstellungen", "settings").AddComponent<toggleSubmenu>();
        settingsToggle.GetComponent<Button>().onClick.AddListener(settingsToggle.toggleMenu);
        gc.settingsMenu = settingsToggle.submenu = Make("settingsMenu", hamburgerMenu, false);
        Button("openSetup", gc.settingsMenu, bh.openSetup, "Einstellungen", "settings");
        // ApplicationManager lives on a non-UI child of the hamburger menu, and the Quit button
        // calls its Quit method.
        ApplicationManager am = Make("applicationManager", hamburgerMenu, ui: false).AddComponent<ApplicationManager>();
        Button("Quit", hamburgerMenu, am.Quit, "Beenden", "quit");
        Button("closeHamburgerMenu", hamburgerMenu, bh.closeHamburgerMenu, "Schließen", "close");

        GameObject changeName = Make("changeName", canvas, false);
        gc.changeName = uh.changeName = changeName;
        // This input is reached by no script field, only by finding it in the hierarchy.
        Make("newNameInput", changeName).AddComponent<InputField>();
        uh.badUserNameErr2 = Label("badUserNameErr2", changeName, "", active: false);
        Button("changeName", changeName, bh.changeName, "Bestätigen", "confirm");
        Button("closeChangeName", changeName, bh.closeChangeName, "Zurück", "back");

        // Opened from the hamburger menu, it closes with it.
        gc.confirmDeletionUI = Make("confirmDeletionUI", hamburgerMenu, false);
        Label("confirmDeletionText", gc.confirmDeletionUI, "Profil wirklich löschen?", "reallyDelete");
        Button("deleteProfile", gc.confirmDeletionUI, bh.deleteProfile, "Löschen", "deleteConfirm");
        Button("closeConfirmDeletion", gc.confirmDeletionUI, bh.closeConfirmDeletion, "Abbrechen", "cancel");
        // The leave-to-main and leave-to-start confirmations sit directly under the canvas, unlike
        // confirmDeletionUI.
        gc.leaveToMain = Make("leaveToMain", canvas, false);
        Label("leaveToMainText", gc.leaveToMain, "Zurück zum Hauptmenü?", "reallyLeave");
        Button("toMainMenu", gc.leaveToMain, bh.toMainMenu, "Ja", "yes");
        Button("closeLeaveToMain", gc.leaveToMain, bh.closeLeaveToMain, "Nein", "no");
        gc.leaveToStart = Make("leaveToStart", canvas, false);
        Label("leaveToStartText", gc.leaveToStart, "Abmelden?", "reallyLogout");
        Button("toStartPage", gc.leaveToStart, bh.toStartPage, "Ja", "yes");
        Button("closeLeaveToStart", gc.leaveToStart, bh.closeLeaveToStart, "Nein", "no");

        GameObject highscore = Make("highscore", canvas, false);
        gc.highscore = highscore;
        Highscore_Control hc = highscore.AddComponent<Highscore_Control>();
        hc.gameManager = gc;
        // The three column names match Highscore_Button's private Text fields, which SetTexts
        // fills by name.
        GameObject highscoreTemplate = ListTemplate(highscore, "rank", "username", "score");
        hc.viewport_content = highscoreTemplate.transform.parent.gameObject;
        SetTemplate(hc, highscoreTemplate);
        SetTexts(highscoreTemplate.AddComponent<Highscore_Button>(), highscoreTemplate);
        Button("closeHighscore", highscore, bh.closeHighscore, "Schließen", "close");

        GameObject achievementsUI = Make("achievementsUI", canvas, false);
        gc.achievementsUI = ah.achievementUI = achievementsUI;
        // Nine frog images, each with an Image and no sprite, shown only once achievementsUI is
        // activated.
        ah.frogimages = Enumerable.Range(0, 9).Select(i => Make("frogimage" + i, achievementsUI)).ToArray();
        foreach (GameObject image in ah.frogimages) image.AddComponent<Image>();
        Button("closeAchievements", achievementsUI, bh.closeAchievements, "Schließen", "close");
        GameObject newAchievementUI = Make("newAchievementUI", canvas, false);
        gc.newAchievementUI = ah.newAchievementUI = newAchievementUI;
        ah.achievementImage = Make("achievementImage", newAchievementUI);
        ah.achievementImage.AddComponent<Image>();
        ah.achievementText = Label("achievementText", newAchievementUI, "");
        Button("closeNewAchievement", newAchievementUI, bh.closeNewAchievement, "OK", "ok");

        GameObject setupUI = Make("setupUI", canvas, false);
        gc.setupUI = setupUI;
        // This label's text starts empty and gets only the textId.
        Label("language", setupUI, "", "ISOCode");
        Button("german", setupUI, bh.german, "Deutsch", "german");
        Button("english", setupUI, bh.english, "English", "english");
        gc.toggleMusic = Make("toggleMusic", setupUI);
        Toggle music = gc.toggleMusic.AddComponent<Toggle>();
        // The bool from the event is ignored; switchSoundEnabled is called on every value-change
        // event.
        music.onValueChanged.AddListener(on => bh.switchSoundEnabled());
        GameObject graphics = Make("switchGraphicsQualityLevel", setupUI);
        Toggle quality = graphics.AddComponent<Toggle>();
        // The quality toggle calls its own Button_Handler on the graphics object, not the
        // controller's bh.
        Button_Handler qualityHandler = graphics.AddComponent<Button_Handler>();
        quality.onValueChanged.AddListener(on => qualityHandler.switchGraphicsQualityLevel());
        Button("closeSetup", setupUI, bh.closeSetup, "Schließen", "close");
    }

    /// <summary>
    /// Sets the private instance field named buttonTemplate by reflection; if the list's type has
    /// no such field, GetField returns null and the call throws.
    /// </summary>
    static void SetTemplate(MonoBehaviour list, GameObject template) =>
        list.GetType().GetField("buttonTemplate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(list, template);

    /// <summary>Sets a row's [SerializeField] Text fields to the template's children of the same names.</summary>
    static void SetTexts(MonoBehaviour rowButton, GameObject template)
    {
        // A child whose name matches no private field is skipped through ?.; one that matches gets
        // that child's Text. For example, the "rank" child fills the field named rank.
        foreach (Transform child in template.transform)
            rowButton.GetType().GetField(child.name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.SetValue(rowButton, child.GetComponent<Text>());
    }
}
