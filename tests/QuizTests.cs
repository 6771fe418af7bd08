/*
 * Drives the quiz screen through a registered profile and checks it against the German question
 * file. Helpers find the shown question by its title in that file, pick an answer button whose
 * label does or does not match the correct answer, and click a run of such answers. InQuiz must
 * come first, since it registers the profile and opens the quiz. Tests then read the QuizManager,
 * the current user, the stored users and the quiz log to check feedback, requeuing of wrong
 * questions, scoring, achievements, and what survives leaving or logging out.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class QuizTests
{
    /// <summary>
    /// Parsed once for the class, with the relative path resolved against the test run's working
    /// directory; it is the reference for titles, answers and correct indices.
    /// </summary>
    static readonly QuestionList File = JsonUtility.FromJson<QuestionList>(System.IO.File.ReadAllText("Resources/questions_de.json"));
    static QuizManager Quiz => App.Controller.quizUI.GetComponent<QuizManager>();

    /// <summary>
    /// Single throws if no entry, or more than one, has the title on screen, so every helper built
    /// on it fails loudly instead of using the wrong question.
    /// </summary>
    static Question Shown => File.list.Single(q => q.questionTitle == App.Text("QuestionText"));

    static string Button(bool right)
    {
        string correct = Shown.answers[Shown.correctAnswer];
        // Tries selectedA to selectedD in order: for right it returns the button labelled with the
        // correct answer, otherwise the first other one; First throws if none fits.
        return "ABCD".Select(l => "selected" + l).First(b => (App.Find(b).GetComponentInChildren<Text>().text == correct) == right);
    }

    static void Answer(Player player, params bool[] answers)
    {
        // Each button is looked up afresh against whatever question is shown just before that
        // click.
        foreach (bool right in answers) player.Do("click " + Button(right));
    }

    static bool[] Rights(int n) => Enumerable.Repeat(true, n).ToArray();

    static Player InQuiz()
    {
        Player player = App.Registered();
        player.Do("click toQuizMode");
        return player;
    }

    [Fact]
    public void APassShowsTheFilesQuestionsWithTheirFourAnswers()
    {
        InQuiz();
        // A fresh pass holds exactly the file's 16 questions, and both title lists are sorted
        // before comparing, so quiz order does not matter.
        Assert.Equal(16, Quiz.questions.list.Length);
        Assert.Equal(File.list.Select(q => q.questionTitle).OrderBy(t => t), Quiz.questions.list.Select(q => q.questionTitle).OrderBy(t => t));
        // The answers are also compared sorted, so shuffled buttons still pass.
        string[] shown = "ABCD".Select(l => App.Text("answer" + l + "Text")).ToArray();
        Assert.Equal(Shown.answers.OrderBy(a => a), shown.OrderBy(a => a));
    }

    [Fact]
    public void ARightAnswerTurnsGreenAndLocksTheButtonsUntilTheNextQuestion()
    {
        Player player = InQuiz();
        string first = App.Text("QuestionText");
        string button = Button(true);
        // The answer is given through onClick directly, and the next question appears only after
        // the wait 0 step below.
        App.Get<Button>(button).onClick.Invoke();

        // The colours are compared through ToString, so the check follows Unity's formatted colour
        // rather than exact float equality.
        Assert.Equal(new Color(0.4862745f, 0.7019608f, 0.2588235f, 0.8627451f).ToString(), App.Get<Image>(button).color.ToString());
        Assert.True(Quiz.correctFeedback.isPlaying);
        Assert.All("ABCD", l => Assert.False(App.Get<Button>("selected" + l).interactable));
        // After this wait, a different question is shown and all four buttons accept clicks again.
        player.Do("wait 0");
        Assert.NotEqual(first, App.Text("QuestionText"));
        Assert.All("ABCD", l => Assert.True(App.Get<Button>("selected" + l).interactable));
    }

    [Fact]
    public void AWrongAnswerTurnsRedAndPutsTheQuestionBackAtTheEnd()
    {
        InQuiz();
        string first = App.Text("QuestionText");
        string button = Button(false);
        App.Get<Button>(button).onClick.Invoke();

        Assert.Equal(new Color(1f, 0.9019608f, 0.92f).ToString(), App.Get<Image>(button).color.ToString());
        Assert.True(Quiz.wrongFeedback.isPlaying);
        // A wrong answer appends the same question, growing the list from 16 to 17 with that
        // question in the last slot, index 16.
        Assert.Equal(17, Quiz.questions.list.Length);
        Assert.Equal(first, Quiz.questions.list[16].questionTitle);
    }

    [Fact]
    public void TheEndShowsTheDebriefingScoresAndLogsThePass()
    {
        Player player = InQuiz();
        // The one wrong answer puts its question at the end, making 17 entries; 16 right answers
        // then clear every remaining one.
        Answer(player, false);
        Answer(player, Rights(16));

        Assert.Equal(QuizStatus.FINISHED, Quiz.quizStatus);
        Text[] rows = Player.Active().Where(g => g.name == "answerTarget").Select(g => g.GetComponent<Text>()).ToArray();
        // There is one answerTarget row per distinct question, so the requeued copy adds no 17th
        // row.
        Assert.Equal(16, rows.Length);
        Assert.Equal(15, rows.Count(r => r.text == "Falsch beantwortet: 0 Mal"));
        Assert.Equal(1, rows.Count(r => r.text == "Falsch beantwortet: 1 Mal"));
        Assert.Equal("grade2", App.Get<Image>("rankImage").overrideSprite.name);
        Assert.StartsWith("Du hast insgesamt 1 Fragen falsch beantwortet.", App.Text("text_feedback"));
        // 25 for the pass, and 5, 10 and 15 for 5, 10 and 16 right answers in a row.
        Assert.Equal(55, GameManager.currentUser.highscore);
        // Of the first nine achievements, only 4, 5 and 6 are set; these are the three run bonuses
        // counted in the score.
        Assert.Equal(new[] { 4, 5, 6 }, Enumerable.Range(0, 9).Where(i => GameManager.currentUser.earnedAchievements[i]));
        User stored = App.Stored().list.Single();
        Assert.Equal(1, stored.completedQuizzes);
        Assert.Equal(1, stored.totalErrors);

        // The log opens with the profile name and has one question line per distinct question plus
        // one line for the single wrong answer.
        string[] log = System.IO.File.ReadAllLines(Path.Combine(App.Folder, "quizlog.txt"));
        Assert.Equal("Anna", log[0]);
        Assert.Equal(16, log.Count(l => l.StartsWith(" Fragenummer: ")));
        Assert.Single(log, l => l.Contains("Anzahl falsch: 1"));

        // After resetQuiz, a second pass appends to the same log and raises the stored count to 2
        // for the same single user.
        player.Do("click resetQuiz");
        Answer(player, Rights(16));
        log = System.IO.File.ReadAllLines(Path.Combine(App.Folder, "quizlog.txt"));
        Assert.Equal(2, log.Count(l => l == "Anna"));
        Assert.Equal(2, App.Stored().list.Single().completedQuizzes);
    }

    [Theory]
    [InlineData(0, "grade1", 30)]
    [InlineData(3, "grade3", 15)]
    [InlineData(5, "grade4", 5)]
    [InlineData(6, null, 0)]
    public void ThePassScores30Less5AWrongQuestionNeverBelow0(int wrongQuestions, string award, int points)
    {
        Player player = InQuiz();
        // After k wrong answers the list holds 16 + k entries, k of them already answered, so 16
        // right answers still finish it. Example: 3 wrong gives 30 − 3 × 5 = 15 and grade3.
        Answer(player, Enumerable.Repeat(false, wrongQuestions).ToArray());
        Answer(player, Rights(16));

        User user = GameManager.currentUser;
        // Run bonuses are taken out so only the pass score remains: achievements 4, 5 and 6 are
        // worth 5, 10 and 15.
        int streaks = (user.earnedAchievements[4] ? 5 : 0) + (user.earnedAchievements[5] ? 10 : 0) + (user.earnedAchievements[6] ? 15 : 0);
        Assert.Equal(points, user.highscore - streaks);
        // Because of ?., the award is null when no rankImage is found, as with six wrong answers,
        // where 30 − 6 × 5 = 0.
        Assert.Equal(award, App.Find("rankImage")?.GetComponent<Image>().overrideSprite.name);
    }

    [Fact]
    public void AWrongAnswerBreaksTheRunOfRightAnswers()
    {
        Player player = InQuiz();
        Answer(player, Rights(4));
        Answer(player, false);
        // Four right answers after the wrong one fall short of a run of five, so achievement 4
        // stays unset until the next right answer.
        Answer(player, Rights(4));
        Assert.False(GameManager.currentUser.earnedAchievements[4]);
        Answer(player, true);
        Assert.True(GameManager.currentUser.earnedAchievements[4]);
        Assert.Equal("Fünf richtige Antworten in Folge!", App.Text("achievementText"));
    }

    [Fact]
    public void LeavingARunningQuizDiscardsIt()
    {
        Player player = InQuiz();
        Answer(player, Rights(2));
        // The first click only brings up a screen naming closeLeaveToMain; the second click on
        // toMainMenu leaves and empties both lists.
        Assert.Contains("[closeLeaveToMain]", player.Do("click toMainMenu"));
        player.Do("click toMainMenu");

        Assert.Empty(GameManager.currentUser.solvedQuestions.list);
        Assert.Empty(GameManager.currentUser.answeredQuestions.list);
        player.Do("click toQuizMode");
        Answer(player, Rights(16));
        // Re-entering starts a whole new pass, needing 16 right answers for all 16 rows.
        Assert.Equal(16, Player.Active().Count(g => g.name == "answerTarget"));
    }

    [Fact]
    public void LoggingOutHidesTheQuizAndItsOpenQuestionComesBackOnTheNextLogin()
    {
        Player player = InQuiz();
        Answer(player, true);
        string open = App.Text("QuestionText");
        // This click path logs the profile out and leaves the quiz DISABLED.
        foreach (string button in new[] { "openHamburgerMenu", "toggleProfileMenu", "openLeaveToStart", "Ja" }) player.Do("click " + button);
        Assert.Equal(QuizStatus.DISABLED, Quiz.quizStatus);

        player.Do("click toLogin");
        player.Do("click Anna");
        player.Do("click toQuizMode");
        // The question open at logout is shown again after logging back in, and the solved one is
        // kept, so 15 answers finish.
        Assert.Equal(open, App.Text("QuestionText"));
        Answer(player, Rights(15));
        Assert.Equal(16, Player.Active().Count(g => g.name == "answerTarget"));
    }

    [Fact]
    public void AfterALogoutMidQuizTheNextProfileTakesAWholePassOfItsOwn()
    {
        Player player = InQuiz();
        Answer(player, true);
        // Logs out mid-quiz as above, then registers a second profile.
        foreach (string button in new[] { "openHamburgerMenu", "toggleProfileMenu", "openLeaveToStart", "Ja", "toRegister" }) player.Do("click " + button);
        player.Do("type Bert");
        player.Do("click confirmRegister");
        player.Do("click toQuizMode");
        Answer(player, Rights(16));

        Assert.Equal(16, Player.Active().Count(g => g.name == "answerTarget"));
        Assert.Equal("grade1", App.Get<Image>("rankImage").overrideSprite.name);
        // The new profile gets the full 16-question pass and grade1, with no exceptions recorded
        // by Host.
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EnteringAfterTheEndShowsTheDebriefingWithoutScoringAgain()
    {
        Player player = InQuiz();
        Answer(player, Rights(16));
        int score = GameManager.currentUser.highscore;

        for (int i = 0; i < 2; i++)
        {
            player.Do("click toMainMenu");
            // Re-entering a finished quiz lands on the debriefing, whose screen includes
            // resetQuiz, rather than on a new question.
            string screen = player.Do("click toQuizMode");
            Assert.Contains("[resetQuiz]", screen);
            Assert.Equal(16, Player.Active().Count(g => g.name == "answerTarget"));
        }
        // Two visits leave highscore, completedQuizzes and the 16 solved questions as they were
        // after the pass.
        Assert.Equal(score, GameManager.currentUser.highscore);
        Assert.Equal(1, GameManager.currentUser.completedQuizzes);
        Assert.Equal(16, GameManager.currentUser.solvedQuestions.list.Length);
    }
}
