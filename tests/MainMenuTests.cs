/*
 * Drives the main menu through the text command runner in xUnit tests: Program.Run takes click,
 * wait, call and set strings, Program.Show returns a text dump of the screen, and TestGame runs
 * frames until a condition holds. The helpers StartToMenu, MenuShown, TutorialsOff and Ask give
 * each test a ready menu, and Ask also returns the confirm window's text. The tests read and
 * change shared singletons such as DateFile.instance, SaveDateFile.instance,
 * SystemSetting.instance and MainMenu.instance. Before Start Game opens the slot window,
 * TutorialsOff must run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The main menu's jobs: system settings, deleting a save slot, quitting, back to the menu.</summary>
public class MainMenuTests
{
    /// <summary>
    /// Path prefix of every control inside the settings window, joined to a child name such as
    /// "CloseButton".
    /// </summary>
    const string Window = "SystemSetting/SystemSettingWindow/";

    /// <summary>Starts the game (or starts it again on the same saves) and waits for the menu.</summary>
    static void StartToMenu(bool again = false)
    {
        // The restart path uses Engine.Reset and Scenes.Start instead of TestGame.Start, so a test
        // can read back settings it wrote before.
        if (again) { Engine.Reset(); Scenes.Start(); }
        else TestGame.Start();
        MenuShown();
    }

    /// <summary>Waits until the menu shows and the loading window has closed.</summary>
    static void MenuShown()
    {
        // The number after the comma picks one of several objects with the same name, as
        // "itemSortToggle,2" matches itemSortToggle[2] further down; button 0 is Start Game.
        TestGame.RunUntilShown("MainMenu/mainMenu/buttonText,0: Start Game");
        // The menu text can show while the loading window is still open, so the helper also waits
        // for it to close.
        TestGame.RunUntil(LoadingClosed);
    }

    /// <summary>
    /// The loading window counts as closed once its object is inactive.
    /// </summary>
    static bool LoadingClosed() { return !Program.Find("Loading/LoadingWindow").activeSelf; }

    /// <summary>Switches the tutorials off in the tutorial window, as a player does before the first Start Game.</summary>
    static void TutorialsOff()
    {
        // Button 2 first opens a confirm window, and the wait gives it a frame before its Yes is
        // clicked.
        Program.Run("click MainMenu/mainMenu/buttonText,2");
        Program.Run("wait 1");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
        Program.Run("click MainMenu/teachingWindow/offTeaching");
        Program.Run("click MainMenu/teachingWindow/BackButton");
    }

    /// <summary>Opens the confirm window by a click and waits until its Yes takes clicks.</summary>
    static string Ask(string click)
    {
        // The one-frame wait lets the confirm window take clicks, and the returned dump lets
        // callers check its message.
        Program.Run("click " + click);
        Program.Run("wait 1");
        return Program.Show(Program.Find("YesOrNoWindow"));
    }

    [Fact]
    public void SettingsChangedInTheWindowAreSavedAndReadAgainAtTheNextStart()
    {
        StartToMenu();
        Program.Run("click MainMenu/mainMenu/buttonText,3");
        SystemSetting s = SystemSetting.instance;
        Assert.True(s.SystemSettingWindow.activeSelf);
        // The exit button is hidden when the window opens from the main menu; the last test opens
        // it with true to show it.
        Assert.False(s.exitButton.activeSelf);
        // The slider runs 0 to 10 and maps to a fraction, so 7 shows "70%" and gives BGMVolume
        // 0.7.
        s.BGMVolumeSlider.value = 7;
        s.SEVolumeSlider.value = 4;
        s.setResolution.value = 1;
        // The SE mute toggle is clicked after the slider is set to 4, so the text reads 0% while
        // SEVolume still keeps 0.4.
        foreach (string c in new[] { "SEOffToggle", "setFullScreen", "DamagePartToggle", "HeidTaiwuToggle", "itemSortToggle,2" }) Program.Run("click " + Window + c);
        Assert.Contains(Window + "BGMVolumeText: 70%", Program.Show(null));
        Assert.Contains(Window + "SEVolumeText: 0%", Program.Show(null));
        Assert.Equal(0.7f, DateFile.instance.BGMVolume);
        Program.Run("click " + Window + "CloseButton");
        Assert.False(s.SystemSettingWindow.activeSelf);

        // After the restart, each clicked toggle shows up flipped in DateFile: fullScreen,
        // showDamage and showTaiwuName become false, and resolution index 1 reads as 1600 by 900.
        StartToMenu(again: true);
        DateFile d = DateFile.instance;
        Assert.Equal((0.7f, 0.4f, true, false), (d.BGMVolume, d.SEVolume, d.SEOff, d.fullScreen));
        Assert.Equal((1600, 900, false, false), (d.screenWidth, d.screenheight, d.showDamage, d.showTaiwuName));
        Assert.Equal(new List<int> { 2 }, d.itemSortLists);
        // Reopening the window checks that the controls are filled back from the stored values,
        // not only that DateFile holds them.
        Program.Run("call MainMenu.ShowSystemSetting");
        string screen = Program.Show(null);
        Assert.Contains(Window + "BGMVolumeText: 70%", screen);
        Assert.Contains(Window + "setResolution/Label: 1600 × 900", screen);
        Assert.True(SystemSetting.instance.DamagePartToggle.isOn && SystemSetting.instance.HeidTaiwuToggle.isOn && SystemSetting.instance.itemSortToggle[2].isOn);
        Assert.False(SystemSetting.instance.DamageValueToggle.isOn || SystemSetting.instance.ShowTaiwuToggle.isOn || SystemSetting.instance.itemSortToggle[1].isOn);
    }

    [Fact]
    public void AMutedChannelLocksItsSliderAndShowsZeroUntilSwitchedOnAgain()
    {
        StartToMenu();
        Program.Run("click MainMenu/mainMenu/buttonText,3");
        // While muted the slider cannot be changed: the set command throws and the value stays the
        // same.
        Program.Run("click " + Window + "BGMOffToggle");
        Assert.False(SystemSetting.instance.BGMVolumeSlider.interactable);
        float volume = SystemSetting.instance.BGMVolumeSlider.value;
        Assert.Throws<System.ArgumentException>(() => Program.Run("set " + Window + "BGMVolumeSlider 2"));
        Assert.Equal(volume, SystemSetting.instance.BGMVolumeSlider.value);
        Assert.True(DateFile.instance.BGMOff);
        Assert.Contains(Window + "BGMVolumeText: 0%", Program.Show(null));
        Program.Run("click " + Window + "BGMOffToggle");
        Assert.True(SystemSetting.instance.BGMVolumeSlider.interactable);
        // Switching the mute off brings the text back from the slider value that was kept, here
        // 100%.
        Assert.Contains(Window + "BGMVolumeText: 100%", Program.Show(null));
    }

    [Fact]
    public void DeletingASavedSlotAsksAndEmptiesItOnlyOnYes()
    {
        StartToMenu();
        DateFile d = DateFile.instance;
        // The slot name shows key 5 followed by key 0, so "Li" and "Wen" read as "LiWen".
        d.actorsDate[10001] = new Dictionary<int, string> { { 0, "Wen" }, { 5, "Li" }, { 11, "20" }, { 305, "0" }, { 997, "1" } };
        d.mianActorId = 10001;
        d.playerSeatName = "Stone Town";
        // dateId picks slot 2; the save finishes later, so the next line polls until both the save
        // data and the settings load.
        SaveDateFile.instance.dateId = 2;
        SaveDateFile.instance.SaveGameDate();
        TestGame.RunUntil(() => SaveDateFile.instance.LoadSaveDate(2) != null && SaveDateFile.instance.LoadGameSetting(2) != null);
        // Refreshes the slot texts so they show the file just written.
        Program.Run("call MainMenu.UpdateSaveDate");
        TutorialsOff();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        Assert.Contains("startGameWindow/nameText2: LiWen", Program.Show(null));

        // No leaves the slot and its file alone, and only Yes empties it and hides its delete
        // button.
        Assert.Contains("yesOrNoMassage: Delete this save for good?", Ask("MainMenu/startGameWindow/deleteButton2"));
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        Program.Run("wait 1");
        Assert.Contains("startGameWindow/nameText2: LiWen", Program.Show(null));
        Assert.NotNull(SaveDateFile.instance.LoadSaveDate(2));

        Ask("MainMenu/startGameWindow/deleteButton2");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Assert.Contains("startGameWindow/nameText2: Empty Slot", Program.Show(null));
        Assert.Null(SaveDateFile.instance.LoadSaveDate(2));
        Assert.False(MainMenu.instance.deleteButton2.activeSelf);
    }

    [Fact]
    public void ASaveAskedForWhileTheLastIsWritingWaitsForItAndLeavesNoHalfFiles()
    {
        TestGame.Start();
        TestGame.NewGame();
        // The first half of the save (settings, map, save data) is held back while the second is asked for.
        object firstHalf = typeof(SaveDateFile).GetField("saveLockObject1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        lock (firstHalf)
        {
            SaveDateFile.instance.SaveGameDate();
            Program.Run("wait 1");
            SaveDateFile.instance.SaveGameDate();
            Program.Run("wait 1");
        }
        // After the lock is released both saves get time to finish, and no file ending in "~" may
        // be left in slot 1's folder.
        Program.Run("wait 10");
        Assert.Empty(System.IO.Directory.GetFiles(SaveDateFile.instance.datePath + "/SaveFiles/Date_1", "*~"));
    }

    [Fact]
    public void TheSlotSavedAtATurnsEndTellsTheHerosLandAndRegion()
    {
        TestGame.Start();
        TestGame.NewGame();
        // Picks an option in the opening message window and then waits until no event or confirm
        // mask is showing.
        Program.Run("click MassageWindow/massageWindowBack/massageWindow/chooseHolder/Choose,900700001");
        TestGame.RunUntil(() => !MassageWindow.instance.evenIsShowing && !YesOrNoWindow.instance.MaskShow());
        Ask("UIMove/moveTopUI/ChangeTrunButton");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        // Waits until the turn-change window is shown and slot 1 holds the current day turn; the
        // second argument gives a longer limit.
        TestGame.RunUntil(() => UIDate.instance.trunChangeWindow.activeSelf && SaveDateFile.instance.LoadSaveDate(1)?._dayTrun == DateFile.instance.dayTrun, 60f);
        Program.Run("click UIDate/trunChangeWindow");
        Program.Run("wait 5");
        // Leaves through the in-game settings exit, which loads scene 1, the menu.
        Ask("UIMove/moveTopUI/SystemSettingButton");
        Ask(Window + "exitButton");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1);
        MenuShown();
        TutorialsOff();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        // The slot's seat line joins the hero's land and region.
        Assert.Contains("startGameWindow/playerSeatText1: Seat: Home Land Home Valley", Program.Show(null));
    }

    [Fact]
    public void AnEmptySlotHasNoDeleteButtonAndDeletingItChangesNothing()
    {
        StartToMenu();
        TutorialsOff();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        Assert.False(MainMenu.instance.deleteButton1.activeSelf);
        // Calling the delete directly on an empty slot and confirming still leaves it shown as
        // empty.
        Program.Run("call MainMenu.DeleteSaveFile 1");
        Program.Run("wait 1");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Assert.Contains("startGameWindow/nameText1: Empty Slot", Program.Show(null));
    }

    [Fact]
    public void StartGameIsRefusedUntilTheTutorialsAreDoneOrSwitchedOff()
    {
        StartToMenu();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        // Before the tutorials are dealt with, Start Game does not open the slot window.
        Assert.False(MainMenu.instance.startGameWindow.activeSelf);
        TutorialsOff();
        Assert.False(MainMenu.instance.teachingWindow.activeSelf);
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        Assert.True(MainMenu.instance.startGameWindow.activeSelf);
    }

    [Fact]
    public void TheNewGameNoticeShowsOnlyUntilNewGameSettingsAreSaved()
    {
        StartToMenu();
        TutorialsOff();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        // The first Start Game shows a notice, and after SaveNewGameSetting the same click shows
        // none.
        Assert.True(YesOrNoWindow.instance.yesOrNoIsShow);
        Program.Run("wait 1");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Program.Run("wait 1");
        SaveDateFile.instance.SaveNewGameSetting();
        Program.Run("click MainMenu/mainMenu/buttonText,0");
        Assert.False(YesOrNoWindow.instance.yesOrNoIsShow);
    }

    [Fact]
    public void QuitAsksAndEndsTheProgramOnlyOnYes()
    {
        bool quit = false;
        // The quit handler is replaced, so Yes sets a flag and does not end the test run.
        Application.quitHandler = () => quit = true;
        StartToMenu();
        Assert.Contains("yesOrNoMassage: Leave the game now?", Ask("MainMenu/mainMenu/buttonText,1"));
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        Program.Run("wait 1");
        Assert.False(quit);
        Assert.False(YesOrNoWindow.instance.yesOrNoWindow.gameObject.activeSelf);
        Ask("MainMenu/mainMenu/buttonText,1");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        Assert.True(quit);
    }

    [Fact]
    public void BackToTheMainMenuFromTheSettingsAndFromCharacterCreation()
    {
        StartToMenu();
        // Passing true opens the window with its exit button shown.
        Program.Run("call SystemSetting.ShowSystemSettingWindow true");
        Assert.Contains("yesOrNoMassage: Return to the main menu?", Ask(Window + "exitButton"));
        Program.Run("click YesOrNoWindow/yesOrNoWindow/no");
        Program.Run("wait 1");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // A new MainMenu instance after the reload shows that the menu scene was loaded again.
        MainMenu before = MainMenu.instance;
        Program.Run("call SystemSetting.ShowSystemSettingWindow true");
        Ask(Window + "exitButton");
        Program.Run("click YesOrNoWindow/yesOrNoWindow/yes");
        TestGame.RunUntil(() => MainMenu.instance != before);
        MenuShown();
        // Load index 1 opens character creation in scene 2, and BackToStartMenu returns to scene
        // 1.
        Program.Run("call MainMenu.SetLoadIndex 1");
        TestGame.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2 && LoadingClosed());
        Program.Run("call NewGame.BackToStartMenu");
        TestGame.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1);
        MenuShown();
        Program.Run("call MainMenu.ShowStartGameWindow");
        Assert.Contains("startGameWindow/nameText3: Empty Slot", Program.Show(null));
    }
}
