/// <summary>
/// State of the QuizManager's pass; a new QuizManager starts DISABLED.
/// </summary>
public enum QuizStatus { DISABLED, ONGOING, FINISHED }
