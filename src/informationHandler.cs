/*
 * Shows a name and a description for the organ whose GameObject is passed in, reading them from a
 * JSON TextAsset that is parsed in Start and again in changeLanguage. showOrganInfo fills the
 * texts through refreshOrganInfo, which also reports the organ to the tutorialUIHandler, and then
 * swaps the organ panel in for the tutorial information panel. A static flag armed by setVibrate
 * makes the next hideOrganInfo vibrate once. Start must have run before any refresh, since it sets
 * both tutHandler and infoTxt.
 */
using UnityEngine;
using UnityEngine.UI;

public class informationHandler : MonoBehaviour
{
    // The object that shows Information about the Organs
    public GameObject ARInformationObject;
    public GameObject organInfoUI;
    public GameObject text_organName;
    public GameObject text_organDescription;
    public GameObject tutorialUI;
    /// <summary>
    /// Start takes this from tutorialUI, and refreshOrganInfo reports each recognized organ to it.
    /// </summary>
    private tutorialUIHandler tutHandler;

    public GameObject previousButton;
    public GameObject nextButton;

    public GameObject freeModeUI;
    public GameObject informationUI;

    public ScrollRect myScrollRect;

    //The lupe Meshrenderer
    MeshRenderer lupenRenderer;
    // hold nearest collider
    Collider nearestCollider;

    //Filereference and Definition of object to hold info about Organ
    public TextAsset organInfoTextSourceFile;
    /// <summary>
    /// organName and organDescription are read at indices 0 to 7, so each needs at least eight
    /// entries.
    /// </summary>
    infoTexts infoTxt;

    // Start is called before the first frame update
    public void Start()
    {
        tutHandler = tutorialUI.GetComponent<tutorialUIHandler>();
        Debug.Log("tutHandler: " + tutHandler);

        infoTxt = new infoTexts();
        // Logs the field layout of an empty instance before the parsed file replaces it.
        Debug.Log(JsonUtility.ToJson(infoTxt));
        Debug.LogWarning("READYING INFORMATION - LOADING CONTENT FROM FILE  '" + organInfoTextSourceFile.name + "'");
        infoTxt = JsonUtility.FromJson<infoTexts>(organInfoTextSourceFile.text);
    }

    /// <summary>
    /// Reparses whichever TextAsset is assigned, so a new language appears only if
    /// organInfoTextSourceFile was pointed at another file beforehand. Texts already on screen
    /// change on the next refreshOrganInfo.
    /// </summary>
    public void changeLanguage()
    {
        infoTxt = new infoTexts();
        Debug.LogWarning("READYING INFORMATION - LOADING CONTENT FROM FILE  '" + organInfoTextSourceFile.name + "'");
        infoTxt = JsonUtility.FromJson<infoTexts>(organInfoTextSourceFile.text);
    }

    public void showOrganInfo(GameObject go)
    {
        Debug.Log("Opening and refreshing text");
        // Texts are filled before the panel is activated, and the tutorial information panel is
        // hidden so the two panels do not show together.
        refreshOrganInfo(go);
        organInfoUI.SetActive(true);
        informationUI.SetActive(false);
    }

    /// <summary>
    /// The flag is static, so one setVibrate call from anywhere arms a single vibration for the
    /// next hideOrganInfo on any instance.
    /// </summary>
    private static bool vibrateOnClose = false;

    public static void setVibrate()
    {
        vibrateOnClose = true;
    }

    public void hideOrganInfo()
    {
        // The flag is cleared after vibrating, so each setVibrate yields at most one vibration.
        if (vibrateOnClose)
        {
            NativeVibration.VibrationControl.TutorialNextStep();
            vibrateOnClose = false;
        }

        Debug.Log("Closing Info");
        organInfoUI.SetActive(false);
    }


    /// <summary>
    /// Maps the GameObject's name to an infoTxt index: Herz 0, Leber 1, Lunge 2, Magen 3, Darm 4,
    /// Gallenblase 5, Niere 6, Harnblase 7. A name matching none leaves the previous texts on
    /// screen and does not notify the tutorial.
    /// </summary>
    public void refreshOrganInfo(GameObject go)
    {
        string organName = go.name;

        if (organName.Equals("Lunge"))
        {
            // The tutorial itself decides whether this organ completes its current step.
            tutHandler.setOrganCheckedTrue("Lunge");
            text_organName.GetComponent<Text>().text = infoTxt.organName[2];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[2];
        }
        else if (organName.Equals("Herz"))
        {
            tutHandler.setOrganCheckedTrue("Herz");
            text_organName.GetComponent<Text>().text = infoTxt.organName[0];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[0];

        }
        else if (organName.Equals("Gallenblase"))
        {
            tutHandler.setOrganCheckedTrue("Gallenblase");
            text_organName.GetComponent<Text>().text = infoTxt.organName[5];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[5];
        }
        else if (organName.Equals("Darm"))
        {
            tutHandler.setOrganCheckedTrue("Darm");
            text_organName.GetComponent<Text>().text = infoTxt.organName[4];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[4];
        }
        else if (organName.Equals("Leber"))
        {
            Debug.Log("HAAAAALLOOO");
            tutHandler.setOrganCheckedTrue("Leber");
            Debug.Log("ahjfkadhfjlkdfhj");
            text_organName.GetComponent<Text>().text = infoTxt.organName[1];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[1];
        }
        else if (organName.Equals("Magen"))
        {
            tutHandler.setOrganCheckedTrue("Magen");
            text_organName.GetComponent<Text>().text = infoTxt.organName[3];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[3];
        }
        else if (organName.Equals("Niere"))
        {
            tutHandler.setOrganCheckedTrue("Niere");
            text_organName.GetComponent<Text>().text = infoTxt.organName[6];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[6];
        }
        else if (organName.Equals("Harnblase"))
        {
            tutHandler.setOrganCheckedTrue("Harnblase");
            text_organName.GetComponent<Text>().text = infoTxt.organName[7];
            text_organDescription.GetComponent<Text>().text = infoTxt.organDescription[7];
        }

        // Scrolls back to the top (1 is the top of a ScrollRect) only when the feature level is
        // not the enum's zero value.
        if (GameManager.featureLevel != default(FeatureLevel))
        {
            myScrollRect.verticalNormalizedPosition = 1;
        }
    }
}
