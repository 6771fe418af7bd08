using System;
using System.Linq;

/*
 * Klasse für den Nutzer. Übergabe des Namens sowie 
 * des Highscore sind notwendig.
 * Speichert alle beantworteten Fragen [siehe QuestionList Klasse]
 * sowie alle gelösten fragen [Siehe Question Klasse] 
 */
[Serializable]
public class User
{
    /// <summary>
    /// Defaults are kept only when a constructor does not set them; -10 for totalErrors is a
    /// default, not a count.
    /// </summary>
    public string name = "Alex";
    public bool[] earnedAchievements = new bool[9];
    public bool[] checkedOrgans = new bool[8];
    public int highscore;
    public int totalErrors = -10;
    public int completedQuizzes;
    public int completedTutorials;
    public int[] errorsPerQuestion;
    public QuestionList solvedQuestions, answeredQuestions;

    /*
     * Nutzer Konstruktor, wird verwendet, um die Nutzerdaten mittels JSON externalisieren und
     * internalisieren zu können
     */
    public User(User u)
    {
        this.name = u.name;
        this.highscore = u.highscore;
        this.earnedAchievements = u.earnedAchievements;
        this.checkedOrgans = u.checkedOrgans;
        this.completedQuizzes = u.completedQuizzes;
        this.completedTutorials = u.completedTutorials;
        this.solvedQuestions = u.solvedQuestions;
        this.answeredQuestions = u.answeredQuestions;
        this.totalErrors = u.totalErrors;
        this.errorsPerQuestion = u.errorsPerQuestion;
    }

    public User(string name, int highscore)
    {
        this.name = name;
        this.highscore = highscore;
        this.solvedQuestions = new QuestionList();
        this.answeredQuestions = new QuestionList();
        this.completedQuizzes = 0;
    }

    public User(string name, int highscore, QuestionList solvedQuestions)
    {
        this.name = name;
        this.highscore = highscore;
        this.solvedQuestions = solvedQuestions;
        this.answeredQuestions = new QuestionList();
        this.completedQuizzes = 0;
    }


    public override string ToString()
    {
        return "" + name + ", " + highscore ;
    }

    /*
     * Überprüft, ob zwei Nutzer die gleichen Daten haben,
     * gleicht name, highscore ab. 
     */
    public bool Equals(User u)
    {
        bool status = true;
        if (name.Equals(u.name) && (highscore == u.highscore) && (completedQuizzes == u.completedQuizzes) && (completedTutorials == u.completedTutorials))
        {
            if (!earnedAchievements.SequenceEqual(u.earnedAchievements) || !checkedOrgans.SequenceEqual(u.checkedOrgans))
                status = false;
        }
        else
            status = false;

        return status;
    }
}
