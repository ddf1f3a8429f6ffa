/*
 * Drives the Home scene from launch. Each test boots on a new data folder through Harness.Boot,
 * with any prefs first written and saved by Harness.SavedPrefs so the session starts with them. It
 * then waits out the splash with "wait 8", clicks through panels, and checks what is shown, the
 * saved prefs, and the printed toasts, links and analytics lines. Cloud sync is checked through
 * the cloud.txt file the session writes beside prefs.txt. A fresh folder that has only that file
 * copied in shows what a new install restores.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Home scene's features, cloud sync and analytics, each run from the start as a user runs it.</summary>
public class HomeTests
{
    /// <summary>
    /// An object counts as shown when Launcher.FindByPath finds it; null is read as hidden or gone.
    /// </summary>
    static bool Active(string path) => Launcher.FindByPath(path) != null;

    [Fact]
    public void LaunchShowsSplashOnceThenHomeWithSavedMusicOff()
    {
        Harness.Boot(data: Harness.SavedPrefs(() => PlayerPrefManager.updateMusic(false)));
        Assert.True(Active("splash"));
        Harness.Run("wait 8");
        Assert.False(Active("splash"));
        Assert.True(HomeManager.instance.homeScreenShown);
        Assert.True(Active("mainTitle/titleGroup/title"));
        // Music saved as off before boot gives the background music zero volume from the start.
        Assert.Equal(0f, SoundManager.instance.backgroundAudioSource.volume);

        // Back from the Game scene, Home opens without the splash.
        Harness.Run("click levelSelectionButton", "wait 4", "click moreButton", "wait 1", "click homeButton");
        // Steps for at most 300 frames until Home has loaded, so a scene that never loads fails
        // the next assertion instead of hanging.
        for (int i = 0; i < 300 && Engine.ActiveScene != "Home"; i++) Engine.Step();
        Assert.Equal("Home", Engine.ActiveScene);
        Harness.Run("wait 0.2");
        // After the short wait the splash still has not appeared, so a return from the Game scene
        // skips it.
        Assert.False(Active("splash"));
    }

    [Fact]
    public void PlayLoadsCurrentLevelFirstThenOpensLevelSelection()
    {
        string data = Harness.Boot();
        string shown = Harness.Run("wait 8", "click levelSelectionButton", "wait 4", "show", "quit");
        // On the first boot with fresh prefs, this button loads the current level, book 0 level 1,
        // straight into the Game scene.
        Assert.Equal("Game", Engine.ActiveScene);
        Assert.Contains("1/10", shown);
        Assert.Contains("board 0_1", shown);

        // A second boot over the same data folder makes the same button open level selection in
        // Home.
        Harness.Boot(data: data);
        shown = Harness.Run("wait 8", "click levelSelectionButton", "wait 3", "show");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.True(Active("levelSelectionPanel"));
        Assert.Contains("Learn to Stack", shown);
    }

    [Fact]
    public void LevelSelectionPagesBooksLocksLevelsAndLoadsClickedLevel()
    {
        Harness.Boot(data: Harness.SavedPrefs(() =>
        {
            PlayerPrefManager.setCurrentBookIndex(1);
            PlayerPrefManager.setCurrentLevelIndex(2);
            PlayerPrefManager.setUnlockedBookIndex(1);
            PlayerPrefManager.setUnlockedLevelIndex(3);
            PlayerPrefs.SetInt("isFirstTime", 0);
        }));
        Harness.Run("wait 8", "click levelSelectionButton", "wait 3");
        Text title = HomeManager.instance.chapterTitle.GetComponent<Text>();
        Assert.Equal("Flip It", title.text);
        // Level 4 lies past unlocked level 3, so the click is refused and the scene stays Home.
        Assert.Contains("not interactable: book2/4", Harness.Run("click book2/4"));
        Assert.Equal("Home", Engine.ActiveScene);

        // Dragging right pages back to the first book.
        Harness.Run("drag container 200 0", "wait 2");
        Assert.Equal("Learn to Stack", title.text);
        string shown = Harness.Run("click book1/7", "wait 4", "show");
        Assert.Equal("Game", Engine.ActiveScene);
        // "book1/7" maps to id "0_7": the book part of the id counts from 0, the level from 1.
        Assert.Equal("0_7", PlayerPrefManager.getCurrentLevelId());
        Assert.Contains("7/10", shown);
    }

    [Fact]
    public void BookCarouselPagesByDragAndLoadsATappedUnlockedLevel()
    {
        Harness.Boot(data: Harness.SavedPrefs(() =>
        {
            PlayerPrefManager.setUnlockedBookIndex(1);
            PlayerPrefManager.setUnlockedLevelIndex(3);
            PlayerPrefs.SetInt("isFirstTime", 0);
        }));
        Harness.Run("wait 8", "click levelSelectionButton", "wait 3", "click booksButton", "wait 2");
        // Dragging left by 600 pages the carousel from the first book to the second.
        Harness.Run("drag bookScroll -600 0", "wait 3");
        Assert.Equal("Flip It", HomeManager.instance.chapterTitle.GetComponent<Text>().text);
        Harness.Run("tap carouselBook2/4", "wait 1");
        Assert.Equal("Home", Engine.ActiveScene);
        // Level 3 is within the unlocked range, so it loads as "1_3"; level 4 above was refused.
        Harness.Run("tap carouselBook2/3", "wait 5");
        Assert.Equal("Game", Engine.ActiveScene);
        Assert.Equal("1_3", PlayerPrefManager.getCurrentLevelId());
    }

    [Fact]
    public void SettingsTogglesAreSavedAndToasted()
    {
        Harness.Boot();
        string printed = Harness.Run("wait 8", "click moreButton", "wait 2", "click soundButton", "wait 0.5",
            "click musicButton", "wait 0.5", "click hapticButton", "wait 0.5", "click powerSaveButton", "wait 0.5",
            "click iCloudButton", "wait 0.5");
        // Each setting was clicked once from a fresh install, so each assertion shows the opposite
        // of its default: sound, music, haptics and cloud start on, and power save starts off.
        Assert.False(PlayerPrefManager.soundIsOn());
        Assert.False(PlayerPrefManager.musicIsOn());
        Assert.False(PlayerPrefManager.isHapticOn());
        Assert.True(PlayerPrefManager.savePowerIsOn());
        Assert.False(PlayerPrefManager.isiCloudOn());
        foreach (string toast in new[] { "Sound Off", "Music Off", "Power Saver Mode On", "Cloud Service Disabled!" })
            Assert.Contains("Toast: " + toast, printed);
        // Turning on power save also hides the Home particles.
        Assert.False(Active("particle"));

        Harness.Run("click moreClose", "wait 2");
        Assert.False(Active("morePanel"));
        Assert.True(HomeManager.instance.homeScreenShown);
    }

    [Fact]
    public void ChosenLanguageIsSavedAndTextsFollow()
    {
        Harness.Boot();
        string shown = Harness.Run("wait 8", "click moreButton", "wait 2", "click languageButton", "wait 1",
            "click german", "click languagePanelCloseButton", "wait 1", "show");
        Assert.Equal("german", PlayerPrefManager.getLanguage());
        // Texts switch to German at once, and later toasts do too.
        Assert.Contains("Deutsch", shown);
        Assert.False(Active("languagePanel"));
        Assert.Contains("Toast: Musik aus", Harness.Run("click musicButton", "wait 0.5"));
    }

    [Fact]
    public void InfoPageOpensItsLinksAndCloses()
    {
        Harness.Boot();
        string printed = Harness.Run("wait 8", "click moreButton", "wait 2", "click infoButton", "wait 1",
            "click twitter2", "click rateUsButton");
        Assert.Contains("OpenURL: https://twitter.com/team_member_two", printed);
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=YOUR_APP_ID&hl=en", printed);
        Harness.Run("click closeBut", "wait 1");
        Assert.False(Active("infoPanel"));
        // Closing the info page returns to the settings panel rather than to Home.
        Assert.True(Active("morePanel"));
    }

    [Fact]
    public void HomePurchasesAreAnsweredUnpaid()
    {
        Harness.Boot();
        string printed = Harness.Run("wait 8", "click moreButton", "wait 2", "click restoreButton", "wait 0.5",
            "click removeAdsButton", "wait 0.5", "quit");
        // Restore finds no purchase, and remove-ads grants nothing, so no AdRemoved key is saved.
        Assert.Contains("Toast: No purchase found!", printed);
        Assert.False(PlayerPrefs.HasKey("AdRemoved"));
        // After the unpaid purchases the settings buttons still take input.
        Assert.True(HomeManager.instance.hapticButton.GetComponent<CanvasGroup>().blocksRaycasts);
    }

    [Fact]
    public void AchievementButtonSignsInFirstThenShowsAchievements()
    {
        Harness.Boot(data: Harness.SavedPrefs(() => PlayerPrefManager.updateiCloud(false)));
        Harness.Run("wait 8", "click moreButton", "wait 2");
        Assert.False(NPBinding.GameServices.LocalUser.IsAuthenticated);
        // With the cloud setting off, the first click only signs in and lists nothing.
        string printed = Harness.Run("click achievementButton");
        Assert.True(NPBinding.GameServices.LocalUser.IsAuthenticated);
        Assert.DoesNotContain("Achievements:", printed);
        // Once signed in, a second click lists the achievements, none of them earned yet.
        Assert.Contains("Achievements: 0", Harness.Run("click achievementButton"));
    }

    [Fact]
    public void BackKeyClosesTheScreenShownInHomeAndGame()
    {
        Harness.Boot(data: Harness.SavedPrefs(() => PlayerPrefs.SetInt("isFirstTime", 0)));
        // In Home, back closes whichever panel is open, first settings, then level selection.
        Harness.Run("wait 8", "click moreButton", "wait 2", "back", "wait 2");
        Assert.False(Active("morePanel"));
        Harness.Run("click levelSelectionButton", "wait 3", "back", "wait 2");
        Assert.False(Active("levelSelectionPanel"));
        Assert.True(HomeManager.instance.homeScreenShown);

        // Game: back on the board opens the pause panel, back again closes it.
        Harness.Boot();
        Harness.Run("wait 8", "click levelSelectionButton", "wait 4", "back", "wait 2");
        // A fresh boot's Play goes straight into the Game scene, where back opens the pause panel.
        Assert.True(GameManagerScript.instance.morePanel.gameObject.activeSelf);
        Harness.Run("back", "wait 2");
        Assert.False(GameManagerScript.instance.morePanel.gameObject.activeSelf);
    }

    [Fact]
    public void ProgressAndUsedHintsComeBackFromTheCloudToFreshPrefs()
    {
        string data = Harness.Boot(data: Harness.SavedPrefs(() =>
        {
            PlayerPrefManager.setUnlockedBookIndex(2);
            PlayerPrefManager.setUnlockedLevelIndex(4);
            PlayerPrefManager.setUsedHintCount(1);
        }));
        // Quitting makes the session write its progress to cloud.txt in the data folder.
        Harness.Run("wait 8", "click levelSelectionButton", "wait 1", "quit");
        string cloud = File.ReadAllText(Path.Combine(data, "cloud.txt"));
        Assert.Contains("Level_Key=4", cloud);
        Assert.Contains("Book_Key=2", cloud);
        Assert.Contains("Hint_Key=1", cloud);

        string fresh = Harness.SavedPrefs(() => { });
        // The fresh folder has default prefs and only the copied cloud file.
        File.Copy(Path.Combine(data, "cloud.txt"), Path.Combine(fresh, "cloud.txt"));
        Harness.Boot(data: fresh);
        Harness.Run("wait 8", "quit");
        Assert.Equal(2, PlayerPrefManager.getUnlockedBookInt());
        Assert.Equal(4, PlayerPrefManager.getUnlockedLevelInt());
        Assert.Equal(1, PlayerPrefManager.getUsedHintCount());
        // Restored values are also written back into prefs.txt, one key and value per line,
        // separated by a tab.
        Assert.Contains("UnlockedLevel\t4", File.ReadAllText(Path.Combine(fresh, "prefs.txt")));
    }

    [Fact]
    public void FinishingABookSendsItsProgressionEvents()
    {
        // Finishing the first book reports book 0 as complete and book 1 as started.
        string printed = Levels.FinishFirstBook();
        Assert.Contains("GameAnalytics progression: Complete Book0", printed);
        Assert.Contains("GameAnalytics progression: Start Book1", printed);
    }
}
