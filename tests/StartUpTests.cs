/*
 * Checks the first start: the loading window shows, the menu logo fades in, the start mask takes a
 * click and fades, a welcome message appears, and the slot list shows three empty slots, all in
 * build index 1.
 */
using UnityEngine;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void StartUpLoadsAndShowsTheMainMenuWithThreeSlots()
    {
        TestGame.Start();
        TestGame.RunUntilShown("Loading/LoadingWindow/loadingText: ");
        // The logo's alpha above 0.9 means its fade-in has nearly finished.
        TestGame.RunUntil(() => MainMenu.instance != null && MainMenu.instance.logo.alpha > 0.9f);
        TestGame.RunUntilShown("MainMenu/mainMenu/buttonText,0: Start Game");
        // "Press to start": the mask fades once it takes clicks, and the first start's welcome shows.
        TestGame.RunUntil(() => MainMenu.instance.startMask.GetComponent<UnityEngine.UI.Button>().interactable);
        Program.Run("click MainMenu/startMask");
        TestGame.RunUntil(() => !MainMenu.instance.startMask.activeSelf, 5f);
        Assert.Contains("yesOrNoMassage: Welcome to the game.", Program.Show(null));
        // The slot list is opened by a direct call, with no tutorial step on the way.
        Program.Run("call MainMenu.ShowStartGameWindow");
        string screen = Program.Show(null);
        Assert.Contains("startGameWindow/nameText1: Empty Slot", screen);
        Assert.Contains("startGameWindow/nameText2: Empty Slot", screen);
        Assert.Contains("startGameWindow/nameText3: Empty Slot", screen);
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }
}
