/*
 * Holds one multiple-choice question: its number, title, answer texts and the index of the correct
 * answer, plus fields for the given answer and whether it was correct. randomizeAnswer shuffles
 * the answers and then finds the correct index again by its text.
 */
using UnityEngine;

[System.Serializable]
public class Question
{

    public int questionNum;
    public string questionTitle;
    public int correctAnswer;

    public string[] answers;

    public bool isAnsweredQuestion;

    public string givenAnswer;

    public bool wasCorrect;

    public Question(int questionNum, string questionText, int correctAnswer, string answerA, string answerB, string answerC, string answerD)
    {
        this.questionNum = questionNum;
        questionTitle = questionText;
        this.correctAnswer = correctAnswer;
        // Always holds four answers, in the order given.
        answers = new string[4] { answerA, answerB, answerC, answerD };
    }

    public Question(int questionNum, string questionText, int correctAnswer, string[] answers)
    {
        this.questionNum = questionNum;
        questionTitle = questionText;
        this.correctAnswer = correctAnswer;
        // Keeps the caller's array, so a later shuffle also reorders it for the caller.
        this.answers = answers;
    }

    public void randomizeAnswer()
    {
        if (correctAnswer == -1)
        {
            Debug.LogError("Randomisierung Fehlgeschlagen");
        }

        // The correct text is taken before shuffling, and -1 marks the index as unknown until it
        // is found again.
        string t = answers[correctAnswer];

        correctAnswer = -1;

        // Fisher-Yates shuffle: the integer Random.Range excludes its upper bound, so each slot
        // swaps with itself or a later slot.
        for (int i = 0; i < answers.Length; i++)
        {
            int r = Random.Range(i, answers.Length);
            string tmp = answers[i];
            answers[i] = answers[r];
            answers[r] = tmp;
        }

        // If two answers have the same text, the last match gets the index.
        for (int i = 0; i < answers.Length; i++)
        {
            if (answers[i].Equals(t))
            {
                correctAnswer = i;
            }
        }


    }


    public override string ToString()
    {
        string finalString;
        finalString = "Frage: " + questionTitle + ", richtige Antwort: " + correctAnswer + "| - Antwortm\u00f6glichkeiten: [";
        int i = 0;
        foreach (string f in answers)
        {

            finalString = finalString + answers[i] + ", ";
            i++;
        }

        finalString += "]";


        return finalString;

    }


}
