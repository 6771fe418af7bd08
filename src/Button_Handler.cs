/*
 * Turns UI button presses into ButtonType values for the GameController: most public methods pass
 * one enum value to gameController.buttonHandler and leave the on-screen effect to it. Start finds
 * that controller, taking the first object tagged "GameController" when no gameManager was
 * assigned in the inspector. Start must run before any handler is used, because gameController
 * stays null until then. login picks the current user by this button's label before opening the
 * main menu, and switchGraphicsQualityLevel sets the Unity quality level from a Toggle.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Button_Handler : MonoBehaviour
{
    /// <summary>
    /// Optional inspector reference; when it is left empty, Start looks it up by tag instead.
    /// </summary>
    public GameObject gameManager;
    GameController gameController;
    /// <summary>
    /// When true, Start adds login as this object's Button click listener, so the button needs no
    /// click wiring in the inspector; a Button component must then sit on the same object.
    /// </summary>
    public bool generatedButton = false;

    // Called once at Start
    void Start()
    {
        if (gameManager == null)
        {
            Debug.Log("Finding GameManager");
            // If no object carries the tag, the array is empty and indexing [0] below throws.
            GameObject[] gameManagers = GameObject.FindGameObjectsWithTag("GameController");
            gameManager = gameManagers[0];
            Debug.Log(gameManager);
        }
        // The found object must carry a GameController; every handler below uses this cached
        // reference.
        gameController =  gameManager.GetComponent<GameController>();
        if(generatedButton){
            GetComponent<Button>().onClick.AddListener(login);
        }
        
    }

    //START PAGE Handlers
    public void toLogin(){
        // Like the handlers that follow, this only forwards its ButtonType to
        // GameController.buttonHandler.
        print ("Clicked Button!");
        gameController.buttonHandler(ButtonType.Login);
    }
    public void toRegister(){
        gameController.buttonHandler(ButtonType.Register);
    }
    public void toStartPage(){
        gameController.buttonHandler(ButtonType.BacktoStartPage);
    }
    public void confirmRegister(){
        gameController.buttonHandler(ButtonType.RegisterConfirm);
    }
    public void confirmLogin(){
        gameController.buttonHandler(ButtonType.LoginConfirm);
    }
    public void confirmPassword(){
        gameController.buttonHandler(ButtonType.PasswordConfirm);
    }
    public void openPasswordMask(){
        gameController.buttonHandler(ButtonType.openPasswordMask);
    }
    public void closePasswordMask(){
        gameController.buttonHandler(ButtonType.closePasswordMask);
    }
    public void closeExaminerUI(){
        gameController.buttonHandler(ButtonType.closeExaminerUI);
    }

    //MAINMENU Handlers
    public void toFreeMode(){
        gameController.buttonHandler(ButtonType.toFreeMode);
    }
    public void toTutorialMode(){
        gameController.buttonHandler(ButtonType.toTutorialMode);
    }
    public void toQuizMode(){
        gameController.buttonHandler(ButtonType.toQuizMode);
    }
    public void toMainMenu(){
        gameController.buttonHandler(ButtonType.toMainMenu);
    }

    public void openHamburgerMenu(){
        gameController.buttonHandler(ButtonType.openHamburgerMenu);
    }
    public void closeHamburgerMenu(){
        gameController.buttonHandler(ButtonType.closeHamburgerMenu);
    }
    public void openLeaveToStart(){
        gameController.buttonHandler(ButtonType.openLeaveToStart);
    }
    public void closeLeaveToStart(){
        gameController.buttonHandler(ButtonType.closeLeaveToStart);
    }
    public void openLeaveToMain(){
        gameController.buttonHandler(ButtonType.openLeaveToMain);
    }
    public void closeLeaveToMain(){
        gameController.buttonHandler(ButtonType.closeLeaveToMain);
    }
    public void openConfirmDeletion(){
        gameController.buttonHandler(ButtonType.openConfirmDeletion);
    }
    public void closeConfirmDeletion(){
        gameController.buttonHandler(ButtonType.closeConfirmDeletion);
    }

    public void openHighscore(){
        gameController.buttonHandler(ButtonType.openHighscore);
    }
    public void closeHighscore(){
        gameController.buttonHandler(ButtonType.closeHighscore);
    }

    public void openChangeName(){
        gameController.buttonHandler(ButtonType.openChangeName);
    }
    public void closeChangeName(){
        gameController.buttonHandler(ButtonType.closeChangeName);
    }

    public void changeName(){
        gameController.buttonHandler(ButtonType.changeName);
    }
    public void deleteProfile(){
        gameController.buttonHandler(ButtonType.deleteProfile);
    }

    public void next(){
        gameController.buttonHandler(ButtonType.next);
    }
    public void previous(){
        gameController.buttonHandler(ButtonType.previous);
    }
    public void openCloseInfo(){
        gameController.buttonHandler(ButtonType.openCloseInfo);
    }

    public void openAchievements(){
        gameController.buttonHandler(ButtonType.openAchievements);
    }
    public void closeAchievements(){
        gameController.buttonHandler(ButtonType.closeAchievements);
    }

    public void closeNewAchievement(){
        gameController.buttonHandler(ButtonType.closeNewAchievement);
    }
    public void resetQuiz(){
        gameController.buttonHandler(ButtonType.resetQuiz);
    }

    public void openSetup(){
        gameController.buttonHandler(ButtonType.openSetup);
    }
    public void closeSetup(){
        gameController.buttonHandler(ButtonType.closeSetup);
    }

    public void german(){
        gameController.buttonHandler(ButtonType.german);
    }
    public void english(){
        gameController.buttonHandler(ButtonType.english);
    }

    

    //Chooseopponent Buttonhandlers

    public void login(){
        // The searched name is the text of the first Text found on this object or its children,
        // which is the button's own label.
        string searched_username=GetComponentInChildren<Text>().text;
        // The whole user list is read from the JSON stored in PlayerPrefs under "AllUsers".
        UserList userList = JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));

        for (int i = 0; i < userList.list.Length; i++)
        {
            // string.Compare returns 0 only for equal names, and the comparison is case-sensitive.
            // If several users share a name the last one wins; if none match, currentUser keeps
            // its previous value.
            if (string.Compare(searched_username,userList.list[i].name)==0){
                GameManager.currentUser=userList.list[i];
            }
        }
        // The main menu is opened whether or not a user matched.
        gameController.buttonHandler(ButtonType.toMainMenu);
    }

    public void switchSoundEnabled()
    {
        gameController.buttonHandler(ButtonType.toggleMusic);
    }

    public void switchGraphicsQualityLevel()
    {
        // On selects quality level 1 and off selects level 0, by index into the project's Quality
        // Settings list; the log afterwards shows that level's anti-aliasing value.
        if (gameObject.GetComponent<Toggle>().isOn)
        {
            Debug.Log("Anti-Aliasing is on");
            QualitySettings.SetQualityLevel(1);
        } else
        {
            QualitySettings.SetQualityLevel(0);
        }
        Debug.Log(QualitySettings.antiAliasing);
    }
}
