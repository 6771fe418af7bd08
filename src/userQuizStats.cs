/// <summary>
/// A user's quiz statistics; made from the number of completed quizzes.
/// </summary>
public struct userQuizStats
{
    public int completedQuizzes;

    public static implicit operator userQuizStats(int completedQuizzes)
    {
        userQuizStats stats = new userQuizStats();
        stats.completedQuizzes = completedQuizzes;
        return stats;
    }
}
