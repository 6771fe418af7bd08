using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Lists every stored user ranked by highscore, with total errors and errors per question.
/// </summary>
public class ExaminerUI_Control : MonoBehaviour
{
    [SerializeField] private GameObject buttonTemplate;
    public GameObject viewport_content;
    public GameController gameManager;

    void Start() {

        refreshUserList();
        // Rebuilds the list whenever GameController's account-created event fires.
        gameManager.getAccountCreated().AddListener(refreshUserList);

    }

    public void refreshUserList()
    {
        bool isFirst = true;

        // Every child except the first is destroyed, so an object that must stay in the list has
        // to be first. Destroy takes effect at the end of the frame, so iterating the children
        // meanwhile is fine.
        foreach (Transform child in viewport_content.transform)
        {
            if (!isFirst)
            {
                Destroy(child.gameObject);
            }
            else
            {
                isFirst = false;
            }
        }

        //Local access to the Userlist
        string userListJson = PlayerPrefs.GetString("AllUsers");
        Debug.Log("fromJson: " + userListJson);
        UserList userList = JsonUtility.FromJson<UserList>(userListJson);
        // Nothing stored yet (GameController's Start may not have run) reads as no users.
        if (userList == null)
            userList = new UserList();
        UserList sortedList = InsertionSort(userList);
        Debug.Log("UserList sorted");
        int rank = 1;
        foreach(User user in sortedList.list)
        {
            GameObject button = Instantiate(buttonTemplate);
            button.SetActive(true);
            button.GetComponent<ExaminerUI_Button>().SetRank(rank+".");
            button.GetComponent<ExaminerUI_Button>().SetUsername(user.name);
            button.GetComponent<ExaminerUI_Button>().SetTotalErrors(user.totalErrors.ToString());
            // For example, errors 0, 2 and 1 are shown as "[0,2,1]".
            var errorsPerQuestion = "[" + string.Join(",", user.errorsPerQuestion) +"]";
            button.GetComponent<ExaminerUI_Button>().SetErrorsPerQuestion(errorsPerQuestion);
            // Passing false keeps the template's local layout values instead of preserving world
            // position.
            button.transform.SetParent(buttonTemplate.transform.parent, false);
            rank++;
        }
    }

    //Waittime
    private IEnumerator LateStart(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Debug.LogError("Generating Listeners");
    }

    /// <summary>
    /// Sorts the stored array in place, highest score first, and returns the same object. The
    /// comparison is strict, so equal scores keep their stored order; for example, 5a,9,5b becomes
    /// 9,5a,5b.
    /// </summary>
    public UserList InsertionSort(UserList userList)
    {
        //The number of the elements
        int length = userList.list.Length;
        //Run through every element in our array
        for (int i = 0; i < length; i++)
        {
            //current position
            int position = i;

            //Current Element
            User temp = userList.list[i];

            //Save the current highscore in an int to make the selction of the right position easier
            int tempHighscore = userList.list[i].highscore;

            //Check if the current position is not 0 to make sure we dont get an IndexOutOfBoudsException
            //Check if the highscore of the element before the current position is lower than the highscore of the current element
            while (position > 0 && userList.list[position - 1].highscore < tempHighscore)
            {
                //Switch the position of the smaller element to the current positions

                userList.list[position] = userList.list[position - 1];
                //Count the position down by one
                position--;
            }
            userList.list[position] = temp;
        }
        Debug.Log(userList.ToString());
        return userList;
    }
}
