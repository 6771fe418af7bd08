/// <summary>
/// What a UI button asks of GameController.buttonHandler; one value for each Button_Handler method.
/// </summary>
public enum ButtonType
{
    Login, Register, BacktoStartPage, RegisterConfirm, LoginConfirm, PasswordConfirm, openPasswordMask, closePasswordMask, closeExaminerUI,
    toFreeMode, toTutorialMode, toQuizMode, toMainMenu, openHamburgerMenu, closeHamburgerMenu,
    openLeaveToStart, closeLeaveToStart, openLeaveToMain, closeLeaveToMain, openConfirmDeletion, closeConfirmDeletion,
    openHighscore, closeHighscore, openChangeName, closeChangeName, changeName, deleteProfile,
    next, previous, openCloseInfo, openAchievements, closeAchievements, closeNewAchievement, resetQuiz,
    openSetup, closeSetup, toggleMusic, german, english
}
