using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void StartUpLoadsAndShowsTheMainMenuWithThreeSlots()
    {
        TestGame.Start();
        TestGame.RunUntilShown("Loading/LoadingWindow/loadingText: ");
        TestGame.RunUntil(() => MainMenu.instance != null && MainMenu.instance.logo.alpha > 0.9f);
        TestGame.RunUntilShown("MainMenu/mainMenu/buttonText,0: Start Game");
        Program.Run("call MainMenu.ShowStartGameWindow");
        string screen = Program.Show(null);
        Assert.Contains("startGameWindow/nameText1: Empty Slot", screen);
        Assert.Contains("startGameWindow/nameText2: Empty Slot", screen);
        Assert.Contains("startGameWindow/nameText3: Empty Slot", screen);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
