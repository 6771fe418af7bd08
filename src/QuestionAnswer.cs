/*
 * Forwards the four answer buttons to the QuizManager on quizManager, looking it up on every
 * click.
 */
using UnityEngine;

public class QuestionAnswer : MonoBehaviour
{

    public GameObject quizManager;

    public void selectedA()
    {
        quizManager.GetComponent<QuizManager>().answeredA();
    }
    public void selectedB()
    {
        quizManager.GetComponent<QuizManager>().answeredB();
    }
    public void selectedC()
    {
        quizManager.GetComponent<QuizManager>().answeredC();
    }

    public void selectedD()
    {
        quizManager.GetComponent<QuizManager>().answeredD();
    }


}
