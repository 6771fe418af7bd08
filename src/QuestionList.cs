/*
 * Wraps a growable array of questions in a serializable class.
 */
using UnityEngine;

[System.Serializable]
public class QuestionList
{

    public Question[] list;

    public QuestionList()
    {
        // Starts empty rather than null so that add and ToString work at once.
        list = new Question[0];
    }

    public QuestionList(Question[] q)
    {
        list = q;
    }

    public void add(Question newQuestion)
    {
        // Each add copies into an array one longer, so adding to 3 questions builds a 4-slot
        // array.
        Question[] final = new Question[list.Length + 1];
        for (int i = 0; i < list.Length; i++)
        {
            final[i] = list[i];
        }
        final[list.Length] = newQuestion;
        list = final;

    }

    public override string ToString()
    {

        string final = "";
        int i = 0;
        foreach (Question q in list)
        {
            final = final + "[" + i + "]: " + q.ToString() + "\r\n";
            i++;
        }

        return final;
    }


}
