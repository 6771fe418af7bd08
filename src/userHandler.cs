using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Creates, renames and deletes local profiles. All of them are stored as one JSON UserList under
/// the PlayerPrefs key "AllUsers".
/// </summary>
public class userHandler : MonoBehaviour
{
    public GameObject registrationPage;
    private string userName;
    public GameController gameController;

    public GameObject changeName;
    public GameObject mainMenuUserName;
    public GameObject badUserNameErr;
    public GameObject badUserNameErr2;



    public void Start()
    {
        changeName = gameController.changeName;
    }

        public void register()
    {
        bool isUsernameCorrect = true;

        // get text from Input Field (there should be only one on the registration page)
        InputField inputField = gameController.registrationPage.GetComponentInChildren<InputField>();
        Debug.Log("Found:" + inputField);
        userName = inputField.text;
        Debug.Log("UserName: " + userName);

        string userListJson = PlayerPrefs.GetString("AllUsers");
        Debug.Log("fromJson: " + userListJson);

        //Load all users from JSON (done automatically via JsonUtility), data saved with a trailing "}" is not JSON valid and will break our code
        UserList oldUsers = JsonUtility.FromJson<UserList>(userListJson);

        // A null result is treated as no saved users yet.
        if (oldUsers == null)
        {
            // this should happen when loading the game for the first time
            Debug.Log("Creating empty User-List (initialization)");
            oldUsers = new UserList();
        }

        // check if name already exists 
        Debug.Log("oldUsers: " + oldUsers);
        // string.Compare is culture-sensitive and case-sensitive, so names that differ only in
        // case count as different.
        if (oldUsers.list.Length != 0)
        {
            for (int i = 0; i < oldUsers.list.Length; i++)
            {
                if (string.Compare(userName, oldUsers.list[i].name) == 0)
                {
                    Debug.Log("Name already exist");
                    isUsernameCorrect = false;
                    badUserNameErr.GetComponent<Text>().text = "Dieser Name ist bereits vergeben.";
                }
            }
        }
        Debug.Log(userName.Length);
        // Accepted names are 2 to 23 characters long. A single character is rejected like an empty
        // input.
        if (userName.Length <= 1)
        {
            // is username is empty?
            badUserNameErr.GetComponent<Text>().text = "Du musst einen Namen eingeben, um starten zu können";
            Debug.Log("Length<1");
            isUsernameCorrect = false;
        }
        else if (userName.Length >= 24)
        {
            badUserNameErr.GetComponent<Text>().text = "Der Name ist leider zu lang: Er darf maximal 24 Zeichen lang sein. Deiner war " + userName.Length + " Zeichen lang";
            Debug.Log("Length>16");
            isUsernameCorrect = false;
        }
        // userName is valid
        if (isUsernameCorrect)
        {
            // create a new user instance
            UserList newUsers = new UserList();
            Debug.Log("us: " + newUsers);
            // Arrays have a fixed size, so the list is copied into one that is a slot longer, and
            // the new user goes in the last slot.
            newUsers.list = new User[oldUsers.list.Length + 1];
            for (int i = 0; i < oldUsers.list.Length; i++)
            {
                newUsers.list[i] = oldUsers.list[i];
            }
            Debug.Log("us.list : " + newUsers.list + ", Length: " + newUsers.list.Length);
            newUsers.list[newUsers.list.Length - 1] = new User(userName, 0, new QuestionList());// adding to the end of the file
            Debug.Log(newUsers.ToString());

            // Save userList to playerPerfs
            PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(newUsers));
            PlayerPrefs.Save();

            // set successfull registration
            badUserNameErr.SetActive(false);
            // The label reads like "<name>s Score:  0" for a fresh profile.
            mainMenuUserName.GetComponent<Text>().text = newUsers.list[newUsers.list.Length - 1].name + "s Score:  " + newUsers.list[newUsers.list.Length - 1].highscore;
            Debug.Log("Creating new User");
            GameManager.currentUser = newUsers.list[newUsers.list.Length - 1];
            Debug.Log("Setting user to: " + GameManager.currentUser);
            gameController.toMainMenu();
        }
        else
        {
            Debug.Log("Input Name not valid!");
            badUserNameErr.SetActive(true);
        }
    }

    public void changeProfileName()
    {
        // checkProfileNamePossible stores the typed name in the userName field. The local userName
        // below hides that field and holds the current name.
        bool possibleNameChange = checkProfileNamePossible();
        string userName = GameManager.currentUser.name;
        string newUserName = changeName.GetComponentInChildren<InputField>().text;
        //Find the correct user to change (currentuser)
        UserList oldUsers = JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));

        if (possibleNameChange)
        {
            // Users are matched by name, so renaming relies on names being unique, which register
            // and the check above enforce.
            for (int i = 0; i < oldUsers.list.Length; i++)
            {
                if (string.Compare(userName, oldUsers.list[i].name) == 0)
                {
                    oldUsers.list[i].name = newUserName;
                    GameManager.currentUser = oldUsers.list[i];
                }
            }
            
            //Let current user save new name
            PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(oldUsers));
            PlayerPrefs.Save();

            // set successfull registration
            badUserNameErr2.SetActive(false);

            gameController.closeChangeName();

            //Updated Text shown in main menu
            mainMenuUserName.GetComponent<Text>().text = GameManager.currentUser.name + "s Score:  " + GameManager.currentUser.highscore;

        }
        else
        {
            Debug.Log("Input Name not valid!");
            badUserNameErr2.SetActive(true);
        }
    }

    public bool checkProfileNamePossible()
    {
        bool isUsernameCorrect = true;

        // get text from Input Field (there should be only one on the registration page)
        InputField inputField = changeName.GetComponentInChildren<InputField>();
        Debug.Log("Found:" + inputField);
        userName = inputField.text;
        Debug.Log("UserName: " + userName);

        string userListJson = PlayerPrefs.GetString("AllUsers");
        Debug.Log("fromJson: " + userListJson);

        //Load all users from JSON (done automatically via JsonUtility), data saved with a trailing "}" is not JSON valid and will break our code
        UserList oldUsers = JsonUtility.FromJson<UserList>(userListJson);

        // check if name already exists 
        if (oldUsers.list.Length != 0)
        {
            for (int i = 0; i < oldUsers.list.Length; i++)
            {
                if (string.Compare(userName, oldUsers.list[i].name) == 0)
                {
                    Debug.Log("Name already exist");
                    isUsernameCorrect = false;
                    badUserNameErr2.GetComponent<Text>().text = "Dieser Name ist bereits vergeben.";
                }
            }
        }
        Debug.Log(userName.Length);
        // Same length rule as in register: 2 to 23 characters.
        if (userName.Length <= 1)
        {
            // is username is empty?
            badUserNameErr2.GetComponent<Text>().text = "Du musst einen Namen eingeben, um ihn ändern zu können";
            Debug.Log("Length<1");
            isUsernameCorrect = false;
        }
        else if (userName.Length >= 24)
        {
            badUserNameErr2.GetComponent<Text>().text = "Der Name ist leider zu lang: Er darf maximal 24 Zeichen lang sein. Deiner war " + userName.Length + " Zeichen lang";
            Debug.Log("Length>16");
            isUsernameCorrect = false;
        }
        return isUsernameCorrect;
    }

    public void deleteThisProfile()
    {
        //Get the list of users, find the user to delete, create new user list without this user from new list 
        UserList allUsers = JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));
        UserList reducedList = new UserList();
        // The reduced array is one slot shorter, so this expects the current user to appear
        // exactly once in the saved list.
        reducedList.list = new User[allUsers.list.Length - 1];
        int reducingAmount = 0;
        for (int i = 0; i < allUsers.list.Length; i++)
        {
            if (string.Compare(GameManager.currentUser.name, allUsers.list[i].name) != 0)
            {
                reducedList.list[reducingAmount] = allUsers.list[i];
                reducingAmount += 1;
            }
        }

        //Setting new list without deleted users as playerprefs
        PlayerPrefs.SetString("AllUsers", JsonUtility.ToJson(reducedList));
        PlayerPrefs.Save();

        gameController.openStartPage();

        //Main Menu also needs actualization
        GameManager.currentUser = new User(null, 0);
        mainMenuUserName.GetComponent<Text>().text = GameManager.currentUser.name + "s Score:  " + GameManager.currentUser.highscore;

    }
}
