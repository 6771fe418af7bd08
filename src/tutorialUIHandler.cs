/*
 * Runs a step-by-step tutorial whose texts come from a JSON TextAsset parsed into TutorialContent.
 * Start loads the content and points tc.tutorial and tc.requiresCheck at the arrays for the
 * current GameManager.featureLevel. It then subscribes to feature-level changes and hides the
 * object until openTutorial. next and previous move stepNum and call refreshInfo, which fills the
 * UI and locks the next button while the step's required organ is unchecked; going past the last
 * text calls endTutorial. informationHandler calls setOrganCheckedTrue for each inspected organ;
 * it marks that organ in GameManager.currentUser.checkedOrgans and unlocks the button when the
 * organ matches the step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// JsonUtility fills this, so field names must match the keys in the file. tutorial and
/// requiresCheck are overwritten at runtime with one of the three feature-level pairs.
/// </summary>
[System.Serializable]
class TutorialContent
{
    public string[] tutorial;
    /// <summary>
    /// Holds one entry per step: an index into checkedOrgans that must be true before next unlocks,
    /// or a negative value for none.
    /// </summary>
    public int[] requiresCheck;

    // so that we may have different tutorials for different FeatureLevels
    public string[] hapticTutorial;
    public int[] hapticTutorialRequiresCheck;
    public string[] paperTutorial;
    public int[] paperTutorialRequiresCheck;
    public string[] smartphoneTutorial;
    public int[] smartphoneTutorialRequiresCheck;

    // Misc texts like 'Info', 'No. of Step', ... (to easily change language)
    public string[] misc;
}

public class tutorialUIHandler : MonoBehaviour
{

    public GameController gameController;
    public Achievement_Handler achievementHandler;
    public ScrollRect myScrollRect;
    // the scrollbar that allows the user to jump between screens in the tutorial (such as paper vs smartphone)
    public Scrollbar newScrollBar;
    public GameObject infoText;
    /// <summary>
    /// Indexes tc.tutorial; a value at or above its length means the finish screen.
    /// </summary>
    private int stepNum;
    public GameObject informationUI;

    public GameObject step;

    public GameObject previousButton;
    public GameObject nextButton;

    public GameObject step_finish;
    public GameObject step_info;
    public GameObject organInfoUI;

    public GameObject text_no;
    public GameObject image_markerpos;
    private TutorialContent tc; //Holds all information of tutorial

    //A File with the texts of the tutorial
    public TextAsset tutorialTextSourceFile;

    public AudioSource questFullfilled;

    private void Start()
    {
        Debug.LogWarning("READYING TUTORIAL - LOADING CONTENT FROM FILE  '" + tutorialTextSourceFile.name + "'");
        tc = new TutorialContent();
        tc = JsonUtility.FromJson<TutorialContent>(tutorialTextSourceFile.text);

        changeActiveTutorial();
        // Subscribing after the first selection lets later feature-level changes swap the arrays;
        // OnDestroy removes the handler.
        GameManager.OnVariableChange += changeActiveTutorial;
        checkDataIntegrity(tc);

        // The object hides itself after setup. openTutorial reactivates it and relies on tc having
        // been loaded here.
        this.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        GameManager.OnVariableChange -= changeActiveTutorial;
    }

    public void changeLanguage()
    {
        // Reparses the same TextAsset field, which restores tc.tutorial from the file before
        // changeActiveTutorial reassigns it. stepNum and the shown texts stay as they are until
        // the next refresh.
        tc = JsonUtility.FromJson<TutorialContent>(tutorialTextSourceFile.text);
        Debug.LogWarning("READYING INFORMATION - LOADING CONTENT FROM FILE  '" + tutorialTextSourceFile.name + "'");

        changeActiveTutorial();
    }


    public void checkOpenNextStep()
    {
        Debug.Log("No open set");
    }

    /// <summary>
    /// Coroutine that waits 0.8 seconds of scaled time before advancing; it runs only through
    /// StartCoroutine.
    /// </summary>
    IEnumerator toNext()
    {
        yield return new WaitForSeconds(.8f);
        next();
    }
    //Next Step of the tutorial
    public void next()
    {
        Debug.Log("Schritt:" + stepNum);

        // Lets stepNum reach Length + 1. With 5 steps, 4 becomes 5 and refreshInfo ends the
        // tutorial, and 5 becomes 6 and ends it again. From 6 on, endTutorial runs directly.
        if (stepNum <= tc.tutorial.Length)
        {
            Debug.Log("NExt button clicked");
            stepNum++;
            Debug.Log("Schritt:" + stepNum);
            informationUI.SetActive(true);
            refreshInfo();
        }
        else
        {
            endTutorial();
        }
    }

    //Opens/Closes the information ui
    public void openCloseInfo()
    {
        Debug.Log("Click on infoUI");
        if (informationUI.activeSelf)
        {
            informationUI.SetActive(false);
        }
        else
        {
            organInfoUI.SetActive(false);
            informationUI.SetActive(true);
        }
    }

    //Previoius Step of the tutorial
    public void previous()
    {
        Debug.Log("Schritt:" + stepNum);

        // The upper bound keeps previous from acting on the finish screen, where stepNum equals
        // the step count.
        if (stepNum > 0 && stepNum < tc.tutorial.Length)
        {
            stepNum--;
            refreshInfo();
            Debug.Log("Schritt:" + stepNum);
            informationUI.SetActive(true);
        }
    }

    public void openTutorial()
    {
        this.gameObject.SetActive(true);
        step.SetActive(true);
        nextButton.SetActive(true);
        informationUI.SetActive(true);
        previousButton.SetActive(false);
        step_finish.SetActive(false);
        // Restarts at step 0 each time the tutorial opens.
        refresh();
    }

    public void refresh()
    {
        stepNum = 0;
        refreshInfo();

    }

    //Refreshes the current steps data and displays it in ui
    public void refreshInfo()
    {
        Debug.Log("Changing Tutorial Content");
        Debug.Log("Current: " + stepNum + ", Total: " + tc.tutorial.Length + ", " + tc.requiresCheck.Length + ", ");

        // requiresCheck is indexed with the same stepNum, so it must be at least as long as
        // tc.tutorial.
        if (this.stepNum < tc.tutorial.Length)
        {
            Debug.Log("reqCheckTotal: " + tc.requiresCheck[this.stepNum]);
            infoText.GetComponent<Text>().text = tc.tutorial[this.stepNum];
            if (this.stepNum == 0)
            {
                step.GetComponent<Text>().text = tc.misc[0];
            }
            else
            {
                // Later steps show misc[1] with the number appended, so step 3 shows misc[1]
                // followed by 3.
                step.GetComponent<Text>().text = tc.misc[1] + stepNum;
            }

            text_no.GetComponent<Text>().text = stepNum + "";

            //If in step 1: images with down arrow is shown
            if (stepNum == 1 && tc.tutorial == tc.paperTutorial || stepNum == 2 && tc.tutorial == tc.hapticTutorial)
            {
                image_markerpos.SetActive(true);
            }
            else
            {
                image_markerpos.SetActive(false);
            }

            //Setting Buttons active or unactive
            if (this.stepNum > 0)
            {
                previousButton.SetActive(true);
            }
            else
            {
                previousButton.SetActive(false);
            }
            nextButton.SetActive(true);
            // The button is unlocked here and relocked below only when the step names an organ not
            // yet checked.
            nextButton.GetComponent<Button>().interactable = true;
            step_info.SetActive(true);

            //Automatically scrolling up
            myScrollRect.verticalNormalizedPosition = 1;

            // For example, requiresCheck[3] = 2 keeps next disabled on step 3 until
            // checkedOrgans[2] is true, which setOrganCheckedTrue("Lunge") sets.
            if (tc.requiresCheck[this.stepNum] >= 0)
            {
                if (GameManager.currentUser.checkedOrgans[tc.requiresCheck[stepNum]])
                {
                    nextButton.GetComponent<Button>().interactable = true;
                }
                else
                {
                    nextButton.GetComponent<Button>().interactable = false;
                }
            }
        }
        else
        { //If the user has completed all steps
            
            endTutorial();
        }

    }

    private void endTutorial()
    {
        myScrollRect.verticalNormalizedPosition = 1;
        // Label and number still use stepNum, so the finish screen shows the step count or a
        // higher value.
        step.GetComponent<Text>().text = tc.misc[1] + stepNum;
        text_no.GetComponent<Text>().text = stepNum + "";
        previousButton.SetActive(false);
        nextButton.SetActive(false);
        step_finish.SetActive(true);
        infoText.GetComponent<Text>().text = "Du hast es geschafft! \n\n <b>Studienhinweis: Sie können die App nun verlassen, indem Sie vom Fuß des Smartphones in Richtung der Kameralinse streichen, kurz auf den Button unten links (3 senkrechte Striche) und anschließend auf \"Alle schließen\" drücken. Fahren Sie danach bitte mit dem Fragebogen am Computer fort.</b>";
        // Runs again each time next or refreshInfo reaches the end.
        gameController.endTutorial();
    }

    //This method is used for the missions. To check and confirm Tutorial steps for user
    public void setOrganCheckedTrue(string s)
    {
        User user = GameManager.currentUser;
        // After the last step (the finish screen) there is no step left to check.
        if (stepNum >= tc.requiresCheck.Length)
            return;
        Debug.Log("Stepnum: " + tc.requiresCheck[stepNum]);

        if (s.Equals("Herz") && tc.requiresCheck[stepNum] == 0)
        {
            Debug.Log("Giving_Achievements");
            nextButton.GetComponent<Button>().interactable = true;

            // check if user already knew
            if (!user.checkedOrgans[0])
            {
                questFullfilled.GetComponent<AudioSource>().Play(); // only play sound if that is a new discovery
            }
            user.checkedOrgans[0] = true;
            // Only the Herz branch calls newAchievement, and it does so on every matching call,
            // repeats included.
            achievementHandler.newAchievement(1);
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Leber") && tc.requiresCheck[stepNum] == 1)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[1]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[1] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Lunge") && tc.requiresCheck[stepNum] == 2)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[2]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[2] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Magen") && tc.requiresCheck[stepNum] == 3)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[3]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[3] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Gallenblase") && tc.requiresCheck[stepNum] == 4)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[4]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[4] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Darm") && tc.requiresCheck[stepNum] == 5)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[5]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[5] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Niere") && tc.requiresCheck[stepNum] == 6)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[6]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[6] = true;
            Debug.Log("Setting OpenNext");
        }
        else if (s.Equals("Harnblase") && tc.requiresCheck[stepNum] == 7)
        {
            nextButton.GetComponent<Button>().interactable = true;
            if (!user.checkedOrgans[7]) questFullfilled.GetComponent<AudioSource>().Play();
            user.checkedOrgans[7] = true;
            Debug.Log("Setting OpenNext");
        }
    }
    
    void checkDataIntegrity(TutorialContent tc)
    {
        // Compares only the three feature-level pairs. Nothing is logged or thrown on a mismatch,
        // and the top-level tutorial and requiresCheck are not checked.
        bool a = tc.hapticTutorial.Length == tc.hapticTutorialRequiresCheck.Length;
        bool b = tc.paperTutorial.Length == tc.paperTutorialRequiresCheck.Length;
        bool c = tc.smartphoneTutorial.Length == tc.smartphoneTutorialRequiresCheck.Length;

        if(a && b && c)
        {
            Debug.Log("Tutorial Data OK - no errors found");
        }
    }
    
    /// <summary>
    /// Ignores its argument and rereads GameManager.featureLevel.
    /// </summary>
    void changeActiveTutorial(FeatureLevel ft)
    {
        changeActiveTutorial();
    }
    void changeActiveTutorial()
    {
        // Points tc.tutorial and tc.requiresCheck at the chosen pair. Any other level keeps the
        // current arrays, which are the file's own tutorial fields right after a load. stepNum is
        // not reset and the UI is not refreshed here.
        switch (GameManager.featureLevel)
        {
            case FeatureLevel.HapticAR:
                tc.tutorial = tc.hapticTutorial;
                tc.requiresCheck = tc.hapticTutorialRequiresCheck;
                break;
            case FeatureLevel.PaperAR:
                tc.tutorial = tc.paperTutorial;
                tc.requiresCheck = tc.paperTutorialRequiresCheck;
                Debug.LogWarning("The PaperAR section of the tutorial pends testing and may produce errors.");
                break;
            case FeatureLevel.SmartphoneOnly:
                tc.tutorial = tc.smartphoneTutorial;   
                tc.requiresCheck = tc.smartphoneTutorialRequiresCheck; 
                break;
            default: break;
        }
    }
    


}
