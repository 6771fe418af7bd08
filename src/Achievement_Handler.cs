/*
 * Awards numbered achievements to GameManager.currentUser and shows each one in a popup.
 * newAchievement(i) sets the user's flag, plays the sound, puts the lit frog sprite and its text
 * in the popup, opens it and adds points to the highscore. After each of achievements 0–7 it calls
 * checkAllAchievements, which calls newAchievement(8) once flags 0–7 are all set; that bonus is
 * then shown through a coroutine. The texts come from a JSON TextAsset, so Start must run before
 * any award. refreshAchievements draws the gallery from the flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievement_Handler : MonoBehaviour
{
    public GameObject achievementUI;
    public GameObject newAchievementUI;
    public GameObject achievementImage;
    public GameObject achievementText;
    public AudioSource achievementSound;
    /// <summary>
    /// Both sprite arrays are indexed by achievement number and need entries 0–8.
    /// </summary>
    public Sprite[] lightFrogs;
    public Sprite[] darkFrogs;
    /// <summary>
    /// Gallery slots; refreshAchievements reads indices 0–8.
    /// </summary>
    public GameObject[] frogimages;
    public GameObject gameManager;
    GameController GM;
    public TextAsset achievementTextSourceFile;
    /// <summary>
    /// Parsed texts; texts[i] is shown for achievement i, so it needs at least nine strings.
    /// </summary>
    private achievementTexts aT;

    // Start is called before the first frame update
    public void Start()
    {
        GM = gameManager.GetComponent<GameController>();
        aT = JsonUtility.FromJson<achievementTexts>(achievementTextSourceFile.text);
    }

    /// <summary>
    /// Re-parses whatever TextAsset is assigned at call time, so assigning another language file
    /// first and then calling this changes later popup texts.
    /// </summary>
    public void changeLanguage()
    {
        aT = JsonUtility.FromJson<achievementTexts>(achievementTextSourceFile.text);
    }

    /// <summary>
    /// i outside 0–8 matches no case and does nothing. Each case acts only while its flag is false,
    /// so a repeated call for the same achievement is ignored.
    /// </summary>
    public void newAchievement(int i)
    {
        switch (i)
        {
            case 0:
                if (!GameManager.currentUser.earnedAchievements[0])
                {
                    GameManager.currentUser.earnedAchievements[0] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[0];
                    achievementText.GetComponent<Text>().text = aT.texts[0];
                    openAchievementEarnedUI();
                    // The flag is already true at this point, so the achievement just earned
                    // counts in the check. Example: if 3 is the last of 0–7, the check starts the
                    // bonus before these 30 points are added.
                    checkAllAchievements(GameManager.currentUser);
                    // Points per index: 0→5, 1→5, 2→15, 3→30, 4→5, 5→10, 6→15, 7→30, and the bonus
                    // adds 50.
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 5;
                }
                break;
            case 1:
                if (!GameManager.currentUser.earnedAchievements[1])
                {
                    Debug.Log("Giving_Achievements2");
                    achievementSound.GetComponent<AudioSource>().Play();
                    GameManager.currentUser.earnedAchievements[1] = true;

                    achievementImage.GetComponent<Image>().sprite = lightFrogs[1];
                    achievementText.GetComponent<Text>().text = aT.texts[1];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 5;
                }
                break;
            case 2:
                if (!GameManager.currentUser.earnedAchievements[2])
                {
                    GameManager.currentUser.earnedAchievements[2] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[2];
                    achievementText.GetComponent<Text>().text = aT.texts[2];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 15;
                }
                break;
            case 3:
                if (!GameManager.currentUser.earnedAchievements[3])
                {
                    GameManager.currentUser.earnedAchievements[3] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[3];
                    achievementText.GetComponent<Text>().text = aT.texts[3];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 30;
                }
                break;
            case 4:
                if (!GameManager.currentUser.earnedAchievements[4])
                {
                    GameManager.currentUser.earnedAchievements[4] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[4];
                    achievementText.GetComponent<Text>().text = aT.texts[4];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 5;
                }
                break;
            case 5:
                if (!GameManager.currentUser.earnedAchievements[5])
                {
                    GameManager.currentUser.earnedAchievements[5] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[5];
                    achievementText.GetComponent<Text>().text = aT.texts[5];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 10;
                }
                break;
            case 6:
                if (!GameManager.currentUser.earnedAchievements[6])
                {
                    GameManager.currentUser.earnedAchievements[6] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[6];
                    achievementText.GetComponent<Text>().text = aT.texts[6];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 15;
                }
                break;
            case 7:
                if (!GameManager.currentUser.earnedAchievements[7])
                {
                    GameManager.currentUser.earnedAchievements[7] = true;
                    achievementSound.GetComponent<AudioSource>().Play();
                    achievementImage.GetComponent<Image>().sprite = lightFrogs[7];
                    achievementText.GetComponent<Text>().text = aT.texts[7];
                    openAchievementEarnedUI();
                    checkAllAchievements(GameManager.currentUser);
                    GameManager.currentUser.highscore = GameManager.currentUser.highscore + 30;
                }
                break;
            case 8:
                if (!GameManager.currentUser.earnedAchievements[8])
                {
                    // The flag is set right away and not inside the coroutine, so a second call
                    // during the wait cannot start a second bonus.
                    GameManager.currentUser.earnedAchievements[8] = true;
                    // Coming from checkAllAchievements, the popup was just opened for another
                    // achievement, so the 5 second wait leaves it on screen. A direct call with
                    // the popup closed waits only 1 second.
                    if (newAchievementUI.activeSelf)
                    {
                        StartCoroutine(earnAchievement(5));
                    }
                    else
                    {
                        StartCoroutine(earnAchievement(1));
                    }

                }
                break;
        }
    }

    /// <summary>
    /// delay is in whole seconds, and 0 skips the wait. The bonus's image and text, the sound,
    /// popup and 50 points come only after the wait, so the popup shows the achievement just earned
    /// until then, and deactivating this object first stops the coroutine and drops them.
    /// </summary>
    IEnumerator earnAchievement(int delay)
    {
        if (delay != 0)
        {
            yield return new WaitForSeconds(delay);
        }
        achievementImage.GetComponent<Image>().sprite = lightFrogs[8];
        achievementText.GetComponent<Text>().text = aT.texts[8];
        achievementSound.GetComponent<AudioSource>().Play();
        openAchievementEarnedUI();
        GameManager.currentUser.highscore = GameManager.currentUser.highscore + 50;
    }

    /// <summary>
    /// Each of the nine slots gets the lit sprite if its flag is set and the dark one otherwise, so
    /// it can be called again after any change.
    /// </summary>
    public void refreshAchievements(User u)
    {
        for (int i = 0; i < 9; i++)
        {
            if (!u.earnedAchievements[i])
            {
                frogimages[i].GetComponent<Image>().sprite = darkFrogs[i];
            }
            else
            {
                frogimages[i].GetComponent<Image>().sprite = lightFrogs[i];
            }
        }
    }

    /// <summary>
    /// This class only ever activates the popup. Its active state is what newAchievement(8) reads
    /// to pick the delay.
    /// </summary>
    public void openAchievementEarnedUI()
    {
        newAchievementUI.SetActive(true);
    }

    /// <summary>
    /// Checks only indices 0–7; index 8 is the bonus itself. Calling this again after the bonus
    /// does nothing, because case 8 is guarded by its own flag.
    /// </summary>
    public void checkAllAchievements(User u)
    {
        bool b = true;
        for (int i = 0; i < 8; i++)
        {
            if (!u.earnedAchievements[i])
            {
                b = false;
            }
        }
        if (b)
        {
            Debug.Log("AllTrue");
            newAchievement(8);
        }
    }
}
