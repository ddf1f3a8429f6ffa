/*
 * Plays the Game scene through the typed commands a user session would send: each test opens a
 * shipped level with Levels.Play or Levels.Boot, drives it with Harness.Run commands ("tap",
 * "click", "drag", "wait") or Levels.Moves strings, and checks the lines "show" prints along with
 * live state on GameManagerScript, HintManager and PlayerPrefManager. A move string such as
 * "15-35" names the piece's cell and the target cell by row and column digits, so it moves the
 * piece at 1,5 to 3,5. Harness.Run returns only what was printed during its own commands, so a
 * printed line such as a toast, an ad notice or a path must be read from the call that produced
 * it. The "wait" commands give animations and scene loads time to finish before the next check
 * reads state.
 */
using System.Linq;
using Kirnu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a feature of the Game scene, run as a user plays: a level opened
/// from Home, taps on the board, clicks on the buttons; shipped levels, whose designs and
/// solutions are in StreamingAssets/LevelMaker/Program.cs.
/// </summary>
public class GameTests
{
    /// <summary>Plays the solution, waits for the Go screen and goes on to the next level.</summary>
    static string Finish(string moves) => Levels.Moves(moves) + Harness.Run("wait 3", "click goButton", "wait 4");

    /// <summary>
    /// An object counts as shown when Launcher.FindByPath returns it; these tests treat null as
    /// hidden or gone.
    /// </summary>
    static bool Active(string name) => Launcher.FindByPath(name) != null;

    [Fact]
    public void LevelStartLoadsTheChosenLevelInItsBooksThemeWithItsTitle()
    {
        // UnlockedBook=2 in the prefs is what lets the third book's levels be clicked; the two
        // drags page the level selection over to that book.
        Levels.Boot(0, 5, null, "UnlockedBook=2");
        Harness.Run("click levelSelectionButton", "wait 2", "drag container -900 0", "wait 1", "drag container -900 0", "wait 1", "click book3/1");
        // The piece enters turned by no more than its 20-34 degree twist from where it rests.
        float most = 0;
        // Samples the piece's rotation on each of 240 frames. The null check covers frames before
        // the Game scene has loaded. The angle between two quaternions is 2·acos(|dot|) in
        // radians, and 360/π·acos gives that in degrees: a |dot| of 0.9724 traces to about 27°.
        // Min(1, …) keeps rounding above 1 from turning Acos into NaN. most keeps the largest
        // twist seen.
        for (int i = 0; i < 240; i++, Engine.Step())
            if (LevelManager.instance != null && LevelManager.instance.playersDict.TryGetValue(PlayerType.Horizontal, out Player piece))
                most = System.MathF.Max(most, 360 / System.MathF.PI * System.MathF.Acos(System.MathF.Min(1, System.MathF.Abs(Quaternion.Dot(piece.transform.localRotation, Quaternion.Euler(-90, 90, 0))))));
        // One degree of slack on each side of the 20–34 degree twist.
        Assert.InRange(most, 19, 35);

        string shown = Levels.Show();
        // Button "book3/1" maps to book index 2 and level 1: books count from 0 in the prefs,
        // levels from 1.
        Assert.Equal((2, 1), (PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt()));
        Assert.Contains("Jump Up\n1/10\n", shown.Replace("\r", ""));
        Assert.Contains("board 2_1", shown);
        Assert.Contains("tile 4,4 JumpingTile to 7,4", shown);
        Assert.Contains("piece Horizontal at 4,1", shown);
        // The background colour comes from the theme whose index matches the book index, 2.
        Assert.Equal(DataManager.HexToColor(DataManager.ThemeColors[2]["game_bg"]), Camera.main.backgroundColor);
        Assert.Equal(1f, GameManagerScript.instance.moreButton.GetComponent<CanvasGroup>().alpha);
    }

    [Fact]
    public void TappingAPieceShowsItsPathAndATileOnItMovesItThereElsewhereDeselects()
    {
        Levels.Play(0, 2); // V15, end portal at 65, cells in columns 4-6
        Assert.Contains("path Vertical: 0,5 2,5 3,5 4,5 5,5 6,5", Harness.Run("tap piece:Vertical", "show"));
        Assert.DoesNotContain("path", Harness.Run("tap Background", "show"));
        // The tile is off the Vertical piece's line, so the tap deselects it without moving it.
        Assert.DoesNotContain("path", Harness.Run("tap piece:Vertical", "tap tile:3,4", "wait 1", "show")); // off its line

        Assert.Contains("piece Vertical at 3,5", Harness.Run("tap piece:Vertical", "tap tile:3,5", "wait 2", "show"));
        Vector3 tile = Levels.Tile(3, 5).transform.position, piece = Levels.Piece(PlayerType.Vertical).transform.position;
        // Only x and z are compared, because the piece stands above the tile and differs from it
        // in height.
        Assert.Equal((tile.x, tile.z), (piece.x, piece.z));
    }

    [Fact]
    public void APieceMovedOntoAnotherJoinsItsStackAndTheStackMovesAsOne()
    {
        Levels.Play(0, 3); // H22, V25
        // The second tap deselects the piece, so the following Levels.Moves starts with nothing
        // selected.
        Assert.Contains("path Horizontal: 2,1 2,3 2,4 2,5", Harness.Run("tap piece:Horizontal", "show", "tap piece:Horizontal"));
        Assert.Contains("piece Vertical at 2,5 stack [Horizontal]", Levels.Moves("22-25") + Levels.Show());
        Assert.Contains("piece Vertical at 4,5 stack [Horizontal]", Levels.Moves("25-45") + Levels.Show());
        Player top = Levels.Piece(PlayerType.Horizontal), bottom = Levels.Piece(PlayerType.Vertical);
        // The carried piece's own grid position follows the stack to 4,5, not only its drawn
        // position.
        Assert.Equal(new Vector2(4, 5), top.currentGridPosition);
        Assert.True(top.transform.position.y > bottom.transform.position.y);
        Assert.True(Mathf.Abs(top.transform.position.x - bottom.transform.position.x) < 0.2f && Mathf.Abs(top.transform.position.z - bottom.transform.position.z) < 0.2f);
    }

    [Fact]
    public void AJumpOntoAPieceStacksOnItAndTheStackFinishesTheLevel()
    {
        Levels.Play(2, 3); // H21, jump 24 > 64 where V stands, end portal at 84
        Assert.Contains("piece Vertical at 6,4 stack [Horizontal]", Levels.Moves("21-24") + Levels.Show());
        Assert.Contains("piece Vertical done stack [Horizontal]", Levels.Moves("64-84") + Levels.Show());
        // The level counter goes from 3 to 4, so finishing with a stack counts as solving the
        // level.
        Assert.Equal(4, PlayerPrefManager.getCurrentLevelInt());
    }

    [Fact]
    public void FinishingLevelsGoesOnThroughTheBooksToTheGameEndThenHome()
    {
        // Within a book: the Go screen, then the next level.
        Levels.Play(0, 1);
        Levels.Moves("42-47");
        Harness.Run("wait 3");
        Assert.Equal(1f, Launcher.FindByPath("goButton").GetComponent<CanvasGroup>().alpha);
        Assert.Contains("2/10", Levels.Show());
        // Progress is already saved as level 2 of book 0, with level 2 unlocked, before the Go
        // button is clicked.
        Assert.Equal((0, 2, 2), (PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt(), PlayerPrefManager.getUnlockedLevelInt()));
        Assert.Contains("board 0_2", Harness.Run("click goButton", "wait 4", "show"));

        // The last level of a book: the next book unlocked, told so, its achievement, level selection.
        string Told() => HomeManager.instance.transitionPanel.GetChild(0).GetComponent<Text>().text;
        Assert.Contains("Achievement Learn to Stack: 100%", Levels.FinishFirstBook());
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.True(Active("levelSelectionPanel"));
        Assert.Equal("New Book Unlocked", Told());
        // After finishing the first book, book 1 level 1 is current and is also the furthest
        // unlocked.
        Assert.Equal((1, 1, 1, 1), (PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt(), PlayerPrefManager.getUnlockedBookInt(), PlayerPrefManager.getUnlockedLevelInt()));

        // A finished book replayed: no new book to tell of.
        Levels.FinishFirstBook("UnlockedBook=2");
        // With book 2 already unlocked, finishing book one again names the book as completed
        // rather than announcing a new one.
        Assert.Equal("'Learn to Stack' Completed.", Told());

        // The last book: the GameEnd level, then Home.
        Levels.Play(7, 13);
        // These moves solve the last level and lead into the GameEnd board; the next three moves
        // solve GameEnd itself.
        Assert.Contains("board GameEnd", Levels.Moves("00-03 43-46 46-82 82-22") + Harness.Run("wait 6", "show"));
        Levels.Moves("07-17 37-47 67-77");
        Harness.Run("wait 4");
        Assert.Equal("Home", Engine.ActiveScene);
    }

    [Fact]
    public void UndoTakesBackTheMovesOneByOneThenIsOff()
    {
        Levels.Play(0, 2);
        Button undo = GameManagerScript.instance.undoButton.GetComponent<Button>();
        // Undo is off while there is no move to take back.
        Assert.False(undo.interactable);
        Levels.Moves("15-35 35-55");
        Assert.True(undo.interactable);
        // Worked through: 15-35 then 35-55 leaves the piece at 5,5; one undo brings it to 3,5, a
        // second to 1,5, and with nothing left the button is off again.
        Assert.Contains("piece Vertical at 3,5", Harness.Run("click undoButton", "wait 1", "show"));
        Assert.Contains("piece Vertical at 1,5", Harness.Run("click undoButton", "wait 1", "show"));
        Assert.False(undo.interactable);
    }

    [Fact]
    public void PausePanelOpensClosesRestartsAndLeavesToHomeOrLevelSelection()
    {
        Levels.Play(0, 2);
        Levels.Moves("15-35");
        Harness.Run("click moreButton", "wait 1");
        Assert.True(Active("morePanel"));
        Assert.True(GameManagerScript.instance.moreScreenShown);
        Harness.Run("click moreCloseButton", "wait 2");
        Assert.False(Active("morePanel"));

        // Reload restarts the level, so the Vertical piece moved to 3,5 is back at 1,5.
        Assert.Contains("piece Vertical at 1,5", Harness.Run("click moreButton", "wait 1", "click reloadButton", "wait 6", "show"));

        Harness.Run("click moreButton", "wait 1", "click levelSelectionButton", "wait 3");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.True(Active("levelSelectionPanel"));
        Assert.False(Active("homeScreenPanel"));

        Harness.Run("click book1/2", "wait 4", "click moreButton", "wait 1", "click homeButton", "wait 3");
        Assert.Equal("Home", Engine.ActiveScene);
        Assert.True(Active("homeScreenPanel"));
        Assert.False(Active("levelSelectionPanel"));
    }

    [Fact]
    public void HintsWalkTheSolutionAreCountedReusedAndBoughtUnpaidOrByAVideo()
    {
        Levels.Play(0, 2); // two free hints
        Text count = HintManager.instance.hintLable;
        Assert.Equal("2", count.text);
        Harness.Run("click hintButton", "wait 1");
        // Hint_0_2 records that book 0 level 2 has used its hint; the used count rises with it.
        Assert.Equal((1, 1), (PlayerPrefManager.getUsedHintCount(), PlayerPrefs.GetInt("Hint_0_2")));
        Assert.True(HintManager.instance.hintMode);

        // Tapping any tile other than the hinted one ends the walkthrough.
        Harness.Run("tap tile:3,5", "wait 1"); // not the hinted tile: the walkthrough stops
        Assert.False(HintManager.instance.hintMode);
        Assert.Contains("Hint_Reused_0", Harness.Run("click hintButton", "wait 1"));
        // Asking again on a level already hinted reuses that hint, so the used count stays at 1.
        Assert.Equal(1, PlayerPrefManager.getUsedHintCount());

        Finish("15-65"); // the hinted move ends the level
        Assert.Equal("1", count.text);
        Harness.Run("click hintButton", "wait 1");
        Finish("22-25 25-65"); // walked in hint mode
        // Once both free hints are spent, the label shows "+" instead of a number.
        Assert.Equal(("+", 2), (count.text, PlayerPrefManager.getUsedHintCount()));

        Harness.Run("click hintButton", "wait 1"); // none left: the purchase panel
        Assert.True(Active("buyHintPanel"));
        Vector3 rest = GameManagerScript.instance.hintBuyButton.localScale;
        Harness.Run("click hintBuyButton", "click hintBuyButton", "wait 1"); // pressed again while it shrinks
        // A second press while the button is shrinking must not leave it shrunk; its scale returns
        // to where it rested.
        Assert.Equal(rest, GameManagerScript.instance.hintBuyButton.localScale);
        Assert.Contains("Payment not completed", Harness.Run("click packOneButton", "wait 1"));
        // The purchase that did not complete grants no hints and leaves no BoughtHints key.
        Assert.Equal((0, false), (PlayerPrefManager.GetHintCount(), PlayerPrefs.HasKey("BoughtHints")));

        Assert.Contains("rewarded video shown", Harness.Run("click rewardVidoeButton", "wait 2"));
        Assert.True(HintManager.instance.hintMode);
        // The hint won by the video starts hint mode on the current level, so its hinted piece's
        // path is printed.
        Assert.Contains("path RightDiagonal", Levels.Show());
    }

    [Fact]
    public void HoldingOnEmptySpaceHidesThePiecesUntilRelease()
    {
        Levels.Play(0, 2);
        Material look = Levels.Piece(PlayerType.Vertical).GetComponent<MeshRenderer>().materials[0];
        // The touch lands on the Background's screen point, off every piece and tile.
        Vector2 at = Camera.main.WorldToScreenPoint(Launcher.FindByPath("Background").transform.position);
        Engine.SetTouch(at, TouchPhase.Began);
        // One step lets the Began touch be seen before a second of play runs.
        Engine.Step();
        Engine.Run(1);
        // While held, the piece material's _Alpha is 0.9 and the main panel stops taking raycasts.
        Assert.Equal(0.9f, look.GetFloat("_Alpha"), 3);
        Assert.False(GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts);

        Engine.SetTouch(at, TouchPhase.Ended);
        Engine.Step();
        // The Ended touch gets one frame and is then cleared before play runs on.
        Engine.ClearTouch();
        Engine.Run(1);
        Assert.Equal(0f, look.GetFloat("_Alpha"), 3);
        // Holding and releasing moves no piece.
        Assert.Contains("piece Vertical at 1,5", Levels.Show());
    }

    [Fact]
    public void TheFirstLevelShowsTheTapAnimationUntilTheFirstMove()
    {
        Levels.Play(0, 1);
        Assert.True(Active("TapAction"));
        // A real sleep is used, because TapAction measures clock time, which "wait" does not
        // advance.
        System.Threading.Thread.Sleep(1100); // TapAction waits a second of clock time
        Harness.Run("wait 0.5");
        Assert.True(Active("TapAnimation"));
        Levels.Moves("42-45");
        Assert.False(Active("TapAnimation"));
        Assert.False(Active("TapAction"));
    }

    [Fact]
    public void EveryThirdLevelDoneShowsAnInterstitialUnlessAdsWereRemoved()
    {
        Levels.Play(0, 1);
        string played = Finish("42-47") + Finish("15-65") + Finish("22-25 25-65");
        // Splitting on the notice and skipping the first part counts the notices: one notice gives
        // two parts, and after the skip one is left, so exactly one interstitial shows across
        // levels 1 to 3.
        Assert.Single(played.Split("interstitial ad shown").Skip(1));

        PlayerPrefs.SetInt("AdRemoved", 1);
        Assert.DoesNotContain("interstitial", Finish("61-25") + Finish("62-22 22-66") + Finish("66-62 12-62 62-26"));
        // Levels 4 to 6 were finished with ads removed, and the game moved on to level 7.
        Assert.Equal(7, PlayerPrefManager.getCurrentLevelInt());
    }

    [Fact]
    public void PowerSaveRemovesTheBloomAndCutsTheParticles()
    {
        Levels.Play(0, 2, null, "SavePower=1");
        Assert.False(Camera.main.TryGetComponent(out MarvelousBloom _));
        Assert.False(GameManagerScript.instance.particle.activeSelf);
        Transform book = GameManagerScript.instance.bookParticle;
        // In power save the book particle emits 1.3 per second and its first child 20.
        Assert.Equal((1.3f, 20f), (book.GetComponent<ParticleSystem>().emission.rateOverTime.constant, book.GetChild(0).GetComponent<ParticleSystem>().emission.rateOverTime.constant));
    }

    [Fact]
    public void FrameTimeReadoutSettlesOnTheFrameTime()
    {
        Levels.Play(0, 2);
        // At 60 frames a second a frame takes 1000/60 ≈ 16.7 ms.
        Assert.Contains("16.7 ms (60 fps)", Harness.Run("show"));
    }
}
