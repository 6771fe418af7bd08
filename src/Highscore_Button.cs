/*
 * Holds one highscore row's three Text fields; Highscore_Control writes rank, user name and score
 * into them as ready-made strings.
 */
using UnityEngine;
using UnityEngine.UI;

public class Highscore_Button : MonoBehaviour
{
    [SerializeField] private Text rank;
    [SerializeField] private Text username;
    [SerializeField] private Text score;
    public void SetRank(string textString)
    {
        rank.text = textString;
    }
    public void SetUsername(string textString)
    {
        username.text = textString;
    }

    public void SetScore(string textString)
    {
        score.text = textString;
    }

}
