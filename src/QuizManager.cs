/*
 * Runs a four-button multiple-choice quiz. On first enable it reads the questions and texts from
 * two JSON TextAssets, shuffles the question order and shows the first question the user has not
 * solved. Each answer goes through answerHandler, which plays audio, logs the answer, puts wrong
 * questions back at the end of the list, records solved ones and checks answer streaks. After one
 * second, changeQuestion moves on. When no unsolved question is left, the debriefing list is
 * rebuilt, and for each finished pass the score, grade image and user statistics are updated once.
 * These methods share currentQuestionStep, quizStatus and jumpedToDebriefing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuizManager : MonoBehaviour
{
    public bool isFirstEnable = true;
    public QuizStatus quizStatus;
    public GameController gameController;

    public GameObject QuestionText;
    public GameObject answerAText;
    public GameObject answerBText;
    public GameObject answerCText;
    public GameObject answerDText;

    /// <summary>
    /// Stays true until a question is actually shown. generatePostQuizFeedback records score and
    /// statistics only while it is false and then sets it back, so rebuilding the debriefing
    /// without answering records nothing twice.
    /// </summary>
    private bool jumpedToDebriefing = true;
    /*
     * Speichert, bei welcher nr. der Frage wir
     * gerade sind
     */
    private int currentQuestionStep = 0;
    /// <summary>
    /// Holds the question on screen. changeQuestion first sets it to a placeholder, so after the
    /// quiz ends it stays the placeholder, which addQuestionToLog ignores.
    /// </summary>
    private Question currentQuestion;


    /*
     * Liste von fragen, die wir in unserem Quiz aufrufen werden [Anfrage and Textdatei]
     */
    public QuestionList questions;
    /// <summary>
    /// Both files are JSON read once by JsonUtility: this one into a QuestionList, the next into
    /// quizTexts, whose two debriefing strings wrap the error count.
    /// </summary>
    public TextAsset questionSourceFile;
    public TextAsset quizTextSoureFile;
    public GameObject postQuizFeedbackTarget;
    public GameObject buttonDebriefing;

    public AudioSource correctFeedback;
    public AudioSource wrongFeedback;

    public GameObject rankImage;
    public GameObject AM;
    Achievement_Handler AH;


    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;

    /// <summary>
    /// Indexed by questionNum, so every questionNum must be below the number of questions in the
    /// source file.
    /// </summary>
    public int[] wrongAnswersPerQuestion;
    /// <summary>
    /// Parsed a second time from the same file so its length stays as loaded, while questions is
    /// shuffled and grows by one entry per wrong answer.
    /// </summary>
    QuestionList unshuffledQuestions;
    quizTexts quizText;

    public GameObject text_feedback;
    
    /// <summary>
    /// Hiding the quiz marks it DISABLED; enableQuiz sets ONGOING again.
    /// </summary>
    private void OnDisable() {
        Debug.Log("Quiz Disabled");                     //Debug
        quizStatus = QuizStatus.DISABLED;
    }

    public void enableQuiz(string culprit) {
        // Set before the question is changed, so a pass that ends there stays FINISHED.
        quizStatus = QuizStatus.ONGOING;
        // Loading happens only once. Later enables resume at currentQuestionStep, which already
        // points past the last shown question, or back at it after leftBeforeSolvingQuestion.
        if (isFirstEnable) {
            // AH is fetched here, so enableQuiz must run before any answer reaches
            // checkAchievements.
            AH = AM.GetComponent<Achievement_Handler>();
            questions = JsonUtility.FromJson<QuestionList>(this.questionSourceFile.text);
            unshuffledQuestions= JsonUtility.FromJson<QuestionList>(this.questionSourceFile.text);
            quizText = JsonUtility.FromJson<quizTexts>(this.quizTextSoureFile.text);
            randomizeQuestionList();
            Debug.Log("ENABLED QUIZ");
            jumpedToDebriefing = true;
            changeQuestion(0, "enableQuiz(FirstEnable)"+culprit);
            isFirstEnable = false;
        }
        else {
            changeQuestion(currentQuestionStep, "enableQuiz(noFirstEnable)" + culprit);
        }
    }
    /*Calling this will cause the Quiz to reset by disabling and initializing, going back to the first question*/
    public void resetQuiz()
    {
        // Does not reload or reshuffle. The next enableQuiz starts again at index 0 of the already
        // shuffled list, and solved questions are still skipped.
        quizStatus = QuizStatus.DISABLED;
        Debug.Log("Loading first question");
        jumpedToDebriefing = true;
        currentQuestionStep = 0;
    }


    /*
     * Meldung an Quiz, wenn Nutzer eine Frage nicht lösen konnte.
     * Setzt den Fragenzähler um eins zurück.
     */
    public void leftBeforeSolvingQuestion() {
        // Undoes the step advance changeQuestion made when it showed the question, so the next
        // enable shows the same question again.
        currentQuestionStep--;
    }

    /*
     * Zufällige Verteilung der Quizfragen
     */
    public void randomizeQuestionList() {
        // Fisher–Yates shuffle from the back. Random.Range with ints excludes its upper bound, so
        // k runs from 0 to n inclusive. With three questions, n=2 swaps the last slot with any of
        // 0..2, then n=1 swaps slot 1 with 0 or 1.
        int n = questions.list.Length;
        while (n > 1) {
            n--;
            int k = UnityEngine.Random.Range(0, n + 1);
            Question value = questions.list[k];
            questions.list[k] = questions.list[n];
            questions.list[n] = value;
        }
    }

    /*
     * Ändert die nächste Frage in der Quizliste,
     * Aktualisiert Text anzeige sowie Antwortmöglichkeiten
     */
    public void changeQuestion(int currentQuestionStep, string culprit) {
        Debug.Log("Changing Question by request from: " + culprit);                                    
        // The placeholder is set first so that, if the checks below end the quiz, no real question
        // stays current for logging.
        currentQuestion = new Question(-1, "Platzhalter", 0, new string[3]);

        Debug.Log(questions.list.Length + ", Step: " + currentQuestionStep);
        // The parameter hides the field of the same name. The field is advanced, to step + 1, only
        // when a question is really shown.
        if (currentQuestionStep >= questions.list.Length) {
            quizStatus = QuizStatus.FINISHED;
            endQuizAndMakeDebriefing();
            return;
        }
        // Ends at once when the user has as many solved questions as the list holds, for example
        // on an enable after everything was solved.
        if(GameManager.currentUser.solvedQuestions.list.Length >= questions.list.Length) {
            quizStatus = QuizStatus.FINISHED;
            Debug.Log("Skipped question walkthrough because all questions were solved beforehand");
            endQuizAndMakeDebriefing();
            return;
        }

        Debug.Log(GameManager.currentUser.solvedQuestions.ToString());
        Question q = questions.list[currentQuestionStep];
        // Questions are matched by title, not by number.
        Question solvedBefore = Array.Find(GameManager.currentUser.solvedQuestions.list, p => p.questionTitle.Equals(q.questionTitle));
        Debug.Log("Frage wurde schon gelöst? " + (solvedBefore != null));
        // Only a question titled like the placeholder matches here; it is skipped the same way as
        // a solved one.
        if (q.questionTitle.Equals(currentQuestion.questionTitle)) {
            changeQuestion(currentQuestionStep + 1, "RecursiveA");
            Debug.Log("SkippingA");
        } else if(solvedBefore != null) { 
            // Each skip recurses one step further, so a run of solved questions ends at an
            // unsolved one or at the end checks above.
            changeQuestion(currentQuestionStep + 1, "RecursiveB");
            Debug.Log("SkippingB");
        } else {
            jumpedToDebriefing = false;
            q.randomizeAnswer();
            currentQuestion = q;
            Debug.Log("Changing question to " + currentQuestion.questionTitle);
            // Stores the index of the next question, which the answer feedback and enableQuiz
            // later pass back in.
            this.currentQuestionStep = currentQuestionStep + 1;
            QuestionText.GetComponent<Text>().text = currentQuestion.questionTitle;
            // Each question needs at least four answers.
            answerAText.GetComponent<Text>().text = currentQuestion.answers[0];
            answerBText.GetComponent<Text>().text = currentQuestion.answers[1];
            answerCText.GetComponent<Text>().text = currentQuestion.answers[2];
            answerDText.GetComponent<Text>().text = currentQuestion.answers[3];
        }
        
        // Unless an object tagged QuizEnd exists, the buttons are re-enabled and all four get the
        // colour used for index -1.
        if (GameObject.FindGameObjectWithTag("QuizEnd") == null) {
            changeColors(-1, true);
            changeButtonInteractivity(true);
        } 

    }
    /// <summary>
    /// The debriefing is built before gameController is told that the quiz ended.
    /// </summary>
    private void endQuizAndMakeDebriefing() {
           quizStatus = QuizStatus.FINISHED;
           Debug.LogWarning("Keine Fragen mehr verfügbar");
           Debug.Log("Generiere_Debriefing");
           generatePostQuizFeedback();
           gameController.endQuiz();
    }
    /*
     * Überprüft, ob die Antwort richtig war und
     * lädt dementsprechend die nächste Frage.
     * Speichert die Frage, falls notwendig.
     */
    public void answerHandler(int i) {
        // Order matters: the answer is judged and logged against currentQuestion before the
        // delayed changeQuestion replaces it.
        bool correct = checkIfCorrect(i);
        addQuestionToLog(i, correct);
        // A wrongly answered question is appended to questions, so it comes back after the rest. A
        // correct one joins solvedQuestions, which the skip and end checks in changeQuestion read.
        if (!correct)
            questions.add(currentQuestion);
        addSolvedQuestion(correct);
        checkAchievements();
        StartCoroutine(showFeedbackAndChangeAfterTime(i, correct));
    }

    /// <summary>
    /// The buttons stay disabled during the one-second pause, so the same question cannot get a
    /// second answer. The later call passes the field currentQuestionStep, which was already
    /// advanced when this question was shown.
    /// </summary>
    private IEnumerator showFeedbackAndChangeAfterTime(int i, bool b) {
        changeButtonInteractivity(false);
        changeColors(i, b);
        yield return new WaitForSeconds(1);
        changeQuestion(currentQuestionStep, "ShowFeedback->ChangeAfterTime");
    }

    private void changeButtonInteractivity(bool b) {
        answerAText.GetComponentInParent<Button>().interactable = b;
        answerBText.GetComponentInParent<Button>().interactable = b;
        answerCText.GetComponentInParent<Button>().interactable = b;
        answerDText.GetComponentInParent<Button>().interactable = b;
    }

    private void changeColors(int i, bool correct) {
        Color c;
        if (correct) {
            c = new Color(0.4862745f, 0.7019608f, 0.2588235f, 0.8627451f);
        } else {
                c = new Color(1f, 0.9019608f, 0.92f);
        }
        // Index 0 to 3 colours that answer's button by correctness, -1 resets all four, and any
        // other index only logs an error.
        if (i == 0)
        {
            answerAText.GetComponentInParent<Image>().color = c;
        }
        else if (i == 1)
        {
            answerBText.GetComponentInParent<Image>().color = c;
        }
        else if (i == 2)
        {
            answerCText.GetComponentInParent<Image>().color = c;
        }
        else if (i == 3)
        {
            answerDText.GetComponentInParent<Image>().color = c;
        }
        else if (i == -1)
        {
            answerAText.GetComponentInParent<Image>().color = new Color(0.7647059f, 1f, 0.4950981f);
            answerBText.GetComponentInParent<Image>().color = new Color(0.7647059f, 1f, 0.4950981f);
            answerCText.GetComponentInParent<Image>().color = new Color(0.7647059f, 1f, 0.4950981f);
            answerDText.GetComponentInParent<Image>().color = new Color(0.7647059f, 1f, 0.4950981f);
        } else {
                Debug.LogError("Question given is not one of the 4 answer options intended.");
        } 
    }
  /*
   * Ueberprueft, ob Antwort richtig war. Greift auf das
   * currentQuestion-Objekt zu.
   */
    private bool checkIfCorrect(int i) {
        if (i == currentQuestion.correctAnswer) {
            // The other clip is stopped first so the two never overlap.
            wrongFeedback.GetComponent<AudioSource>().Stop();
            correctFeedback.GetComponent<AudioSource>().Play();
            return true;
        } else {
            correctFeedback.GetComponent<AudioSource>().Stop();
            // The wrong-answer clip starts two seconds into its audio.
            wrongFeedback.GetComponent<AudioSource>().time = 2.0f;
            wrongFeedback.GetComponent<AudioSource>().Play();
            return false;
        }
    }

    /*
     * Fügt die beantwortete Frage der Liste der beantworteteten Fragen hinzu.
     * Hierbei wird die Frage the currentQuestion verwedet.
     */
    public void addQuestionToLog(int i, bool b) {
        // Builds a separate Question for the log so the flags set below don't land on
        // currentQuestion.
        Question o = new Question(currentQuestion.questionNum, currentQuestion.questionTitle, currentQuestion.correctAnswer, currentQuestion.answers);

        // Nothing is logged for the placeholder, which is current when no real question is shown.
        if (o.questionTitle.Equals("Platzhalter"))
            return;
        o.isAnsweredQuestion = true;
        // Stores the answer text, not the index.
        o.givenAnswer = currentQuestion.answers[i];
        o.wasCorrect = b;
        GameManager.currentUser.answeredQuestions.add(o);
    }

    /*
    * Fügt die beantwortete Frage der Liste falls sie richtig beantwortet ist zur Liste der
    * gelösten Fragen hinzu.
    */
    public void addSolvedQuestion(bool b) {
        if (b)
            GameManager.currentUser.solvedQuestions.add(currentQuestion);
    }
    
    /*Antwort A*/
    public void answeredA() {
        answerHandler(0);
    }

    /*Antwort B*/
    public void answeredB() {
        answerHandler(1);
    }

    /*Antwort C*/
    public void answeredC() {
        answerHandler(2);
    }

    /*Antwort D*/
    public void answeredD() {
        answerHandler(3);
    }

    /*
     Nach Beenden des Quiz wird aus der Liste der beantworteten Fragen ein Debriefing
     für den Nutzer generiert
    */
    public void generatePostQuizFeedback() {
        // Sized by the source file's question count, because questionNum indexes it.
        wrongAnswersPerQuestion = new int[unshuffledQuestions.list.Length];
        int totalErrors = 0;
        string[,] quizSummary;

        // Clones from earlier rebuilds carry the DestroyOnRefresh tag, so they are removed before
        // new entries are made.
        foreach (Transform child in buttonDebriefing.transform.parent) {
            if (child.gameObject.tag == "DestroyOnRefresh") {
                Destroy(child.gameObject);
            }
        }


        Debug.Log("Generating Post-Quiz");                                          // ################################
                                                                                    // -- Generiere Fehlerliste
        for (int j = 0; j < GameManager.currentUser.answeredQuestions.list.Length; j++) {
            Debug.Log("wrongAnsersPerQuestion: ");
            // Every wrong entry in the user's whole answer log counts, so a question answered
            // wrongly twice gets 2.
            if (GameManager.currentUser.answeredQuestions.list[j].isAnsweredQuestion && !GameManager.currentUser.answeredQuestions.list[j].wasCorrect) {
                wrongAnswersPerQuestion[GameManager.currentUser.answeredQuestions.list[j].questionNum]++;
            }
        }
                                                                                    // ################################
                                                                                    // -- Generiere Prompt
        Debug.Log("question list length" + questions.list.Length);
        quizSummary = new string[unshuffledQuestions.list.Length,3];
        // Makes one cloned entry per question in the source file, filled from solvedQuestions in
        // the order the questions were solved. It expects solvedQuestions to hold at least that
        // many entries.
        for (int i = 0; i < unshuffledQuestions.list.Length; i++) {
            GameObject tempQuizEntry = Instantiate(buttonDebriefing);
            tempQuizEntry.tag = "DestroyOnRefresh";
            tempQuizEntry.transform.SetParent(buttonDebriefing.transform.parent, false);
            tempQuizEntry.SetActive(true);
            tempQuizEntry.GetComponent<debriefingBtnChildren>().questionTarget.GetComponent<Text>().text = GameManager.currentUser.solvedQuestions.list[i].questionTitle;
            // The count sits between the two debriefing strings from the quiz text file.
            tempQuizEntry.GetComponent<debriefingBtnChildren>().answerTarget.GetComponent<Text>().text =  quizText.debriefing[0]+ wrongAnswersPerQuestion[GameManager.currentUser.solvedQuestions.list[i].questionNum]+ quizText.debriefing[1];

            quizSummary[i, 0] = GameManager.currentUser.solvedQuestions.list[i].questionTitle;
            quizSummary[i, 1] = GameManager.currentUser.solvedQuestions.list[i].questionNum + "";
            quizSummary[i, 2] = wrongAnswersPerQuestion[GameManager.currentUser.solvedQuestions.list[i].questionNum] + "";

            tempQuizEntry.GetComponent<debriefingBtnChildren>().questionNumber.GetComponent<Text>().text = (i + 1) + "";
            tempQuizEntry.transform.SetParent(buttonDebriefing.transform.parent, false);
            
            // totalErrors counts questions with at least one wrong answer, not wrong answers: two
            // questions missed three times each give 2.
            if (wrongAnswersPerQuestion[GameManager.currentUser.solvedQuestions.list[i].questionNum] == 0) {
                tempQuizEntry.GetComponent<Image>().color = new Color(0.7607843f, 1f, 0.5f);
            } else {
                totalErrors++;
                tempQuizEntry.GetComponent<Image>().color = new Color(1f, 0.9019608f, 0.92f);
            }
                 
        }
                                                                                    // ################################
        if (!jumpedToDebriefing) {
            GameManager.currentUser.totalErrors = totalErrors;
            GameManager.currentUser.errorsPerQuestion = wrongAnswersPerQuestion;
            GameManager.currentUser.completedQuizzes++;
            LogCat.appendToLogFile(quizSummary);
            int grade = updateHighscore(totalErrors);
            showAward(grade);
            jumpedToDebriefing = true;
            GameManager.Instance.checkForAchievements();
        }
    }

    /// <summary>
    /// Grades 1 to 4 show the matching sprite; anything else hides the image.
    /// </summary>
    private void showAward(int grade) {
        switch (grade) {
            case 1:
                rankImage.SetActive(true);
                rankImage.GetComponent<Image>().overrideSprite = sprite1;
                break;
            case 2:
                rankImage.SetActive(true);
                rankImage.GetComponent<Image>().overrideSprite = sprite2;
                break;
            case 3:
                rankImage.SetActive(true);
                rankImage.GetComponent<Image>().overrideSprite = sprite3;
                break;
            case 4:
                rankImage.SetActive(true);
                rankImage.GetComponent<Image>().overrideSprite = sprite4;
                break;
            default:  /* case five */
                rankImage.SetActive(false);
                break;
        }
    }

    private int updateHighscore(int errs) {
        // Points start at 30, drop by 5 per question with errors, stop at 0, and are added to the
        // highscore. 0 errors give 30 and grade 1, 1 gives 25 and grade 2, 2 or 3 give 20 or 15
        // and grade 3, 4 or 5 give 10 or 5 and grade 4, and 6 or more give 0 and grade 5.
        int n = Mathf.Max(0, 30-(5 * errs));
        text_feedback.GetComponent<Text>().text = "Du hast insgesamt " + errs + " Fragen falsch beantwortet.\n <b>Studienhinweis</b>: Sie können die App nun schließen.";
        GameManager.currentUser.highscore += n;
        if (n > 27)
            return 1;
        if (n > 23)
            return 2;
        if (n > 11)
            return 3;
        if (n > 1)
            return 4;
        return 5;
    }

    public void checkAchievements() {
        // Walks the user's full answer log counting correct answers in a row, and a wrong one
        // resets the run. Runs of 5, 10 and 16 call achievements 4, 5 and 6. Because the whole log
        // is rescanned after each answer, newAchievement can be called again for a run reached
        // earlier.
        int correctAnswers = 0;
        foreach (Question q in GameManager.currentUser.answeredQuestions.list) {
            if (q.wasCorrect == true) {
                correctAnswers++;
                if (correctAnswers == 5)
                    AH.newAchievement(4);
                if (correctAnswers == 10)
                    AH.newAchievement(5);
                if (correctAnswers == 16)
                    AH.newAchievement(6);
            } else {
                correctAnswers = 0;
            }
        }
    }
}
