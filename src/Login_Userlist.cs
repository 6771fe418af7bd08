/*
 * Builds the login list: on Start and whenever the GameController's account-created event fires,
 * it clears old entries and adds one button per stored user, in stored order.
 */
using UnityEngine;
using UnityEngine.UI;

public class Login_Userlist : MonoBehaviour
{
    [SerializeField] private GameObject buttonTemplate;
    public GameObject viewport_content;
    public GameController gameManager;

    void Start() {

        refreshUserList();
        gameManager.getAccountCreated().AddListener(refreshUserList);
    }

    public void refreshUserList()
     {
         bool isFirst = true;
         //Local access to the Userlist
         UserList userList = JsonUtility.FromJson<UserList>(PlayerPrefs.GetString("AllUsers"));
         // A missing or unreadable "AllUsers" entry is treated as an empty UserList.
         if (userList == null)
             userList = new UserList();

         // Every child except the first is destroyed; Destroy takes effect at the end of the
         // frame, so removing children while iterating them works.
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
         foreach(User user in userList.list)
         {
             // Each clone of the template is activated, labelled and parented beside the template,
             // keeping its local layout values.
             GameObject button = Instantiate(buttonTemplate);
             button.SetActive(true);
             button.GetComponent<Login_Button>().SetText(user.name);
             button.transform.SetParent(buttonTemplate.transform.parent, false);
         }
     }
}
