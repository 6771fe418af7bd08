/*
 * Fills one row of the examiner list: each setter writes a ready-made string into one of four
 * inspector-assigned Text fields, which ExaminerUI_Control fills with rank, name, total errors and
 * the per-question errors.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExaminerUI_Button : MonoBehaviour
{
    [SerializeField] private Text rank;
    [SerializeField] private Text username;
    [SerializeField] private Text totalErrors;
    [SerializeField] private Text errorsPerQuestion;
    public void SetRank(string textString)
    {
        rank.text = textString;
    }
    public void SetUsername(string textString)
    {
        username.text = textString;
    }

    public void SetTotalErrors(string textString)
    {
        totalErrors.text = textString;
    }

    public void SetErrorsPerQuestion(string textString){
        errorsPerQuestion.text = textString;
    }
}
