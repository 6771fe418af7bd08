using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Lists every stored user ranked by highscore.
/// </summary>
public class Highscore_Control : MonoBehaviour
{
    [SerializeField] private GameObject buttonTemplate;
    public GameObject viewport_content;
    public GameController gameManager;

    void Start()
    {

        refreshUserList();
        // Rebuilds the list whenever GameController's account-created event fires.
        gameManager.getAccountCreated().AddListener(refreshUserList);

    }

    public void refreshUserList()
    {
        bool isFirst = true;

        // Every child except the first is destroyed, so an object that must stay in the list has
        // to be first.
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
        if (userList == null)
            userList = new UserList();
        UserList sortedList = InsertionSort(userList);
        Debug.Log("UserList sorted");
        int rank = 1;
        foreach (User user in sortedList.list)
        {
            GameObject button = Instantiate(buttonTemplate);
            button.SetActive(true);
            button.GetComponent<Highscore_Button>().SetRank(rank + ".");
            button.GetComponent<Highscore_Button>().SetUsername(user.name);
            // The score is shown as a plain integer; rank is set from its position after sorting.
            button.GetComponent<Highscore_Button>().SetScore(user.highscore.ToString());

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
    /// comparison is strict, so ties keep their stored order; for example, scores 3,7,3 become
    /// 7,3,3.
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
