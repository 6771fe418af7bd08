/*
 * Holds the three text objects QuizManager fills in each cloned debriefing entry.
 */
using UnityEngine;

public class debriefingBtnChildren : MonoBehaviour
{
    public GameObject questionTarget, answerTarget, questionNumber;
}
