/*
 * Checks the progress, hint, cloud and purchase rules straight through PlayerPrefManager,
 * iCloudManager and IAPManager, each after Harness.Boot starts a session. At and Unlocked write
 * the current and unlocked book/level pairs. Current and UnlockedNow read those pairs back as
 * tuples, so one assertion compares a whole position. The purchase tests record transactions on
 * the billing binding before clicking buy or restore, so the handlers see them as paid.
 */
using System.IO;
using UnityEngine;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The rules the features rest on: progress and hints in PlayerPrefs, the cloud merge and the purchase handlers.</summary>
public class RuleTests
{
    /// <summary>
    /// This sets only the current position and leaves the unlocked one as it was, so a test can put
    /// current ahead of or behind unlocked.
    /// </summary>
    static void At(int book, int level)
    {
        PlayerPrefManager.setCurrentBookIndex(book);
        PlayerPrefManager.setCurrentLevelIndex(level);
    }

    static void Unlocked(int book, int level)
    {
        PlayerPrefManager.setUnlockedBookIndex(book);
        PlayerPrefManager.setUnlockedLevelIndex(level);
    }

    static (int, int) Current() => (PlayerPrefManager.getCurrentBookInt(), PlayerPrefManager.getCurrentLevelInt());

    static (int, int) UnlockedNow() => (PlayerPrefManager.getUnlockedBookInt(), PlayerPrefManager.getUnlockedLevelInt());

    [Fact]
    public void PlayerPrefManagerAdvancesAcrossBookEndsAndUnlocks()
    {
        Harness.Boot();
        At(0, 9);
        // Books are 0-based and levels 1-based here. From (0, 9) a step gives (0, 10) and false
        // because the book is unchanged. The next step passes book 0's last level to (1, 1) and
        // returns true to report a new book.
        Assert.False(PlayerPrefManager.updateCurrentLevel());
        Assert.Equal((0, 10), Current());
        Assert.True(PlayerPrefManager.updateCurrentLevel());
        Assert.Equal((1, 1), Current());

        // Unlocking follows the current position forward only; a new book is reported.
        Unlocked(0, 10);
        // Unlocked (0, 10) is behind current (1, 1), so it is raised to (1, 1) and true is
        // returned for the new book. Current (1, 5) in the same book raises it again and returns
        // false. Current (0, 7) is behind, so it leaves (1, 5) as it is.
        Assert.True(PlayerPrefManager.checkUnlockedLevelsInt());
        Assert.Equal((1, 1), UnlockedNow());
        At(1, 5);
        Assert.False(PlayerPrefManager.checkUnlockedLevelsInt());
        Assert.Equal((1, 5), UnlockedNow());
        At(0, 7);
        Assert.False(PlayerPrefManager.checkUnlockedLevelsInt());
        Assert.Equal((1, 5), UnlockedNow());

        // After the last book the position passes the books, then is brought back onto the last level.
        int last = DataManager.levelsCount.Length - 1;
        // levelsCount[last] is the last book's level count, which is the 1-based number of its
        // last level.
        At(last, DataManager.levelsCount[last]);
        Assert.True(PlayerPrefManager.updateCurrentLevel());
        Assert.Equal((last + 1, 1), Current());
        Assert.True(PlayerPrefManager.checkUnlockedLevelsInt());
        // Once the position has run past the books to (last + 1, 1), this brings both current and
        // unlocked back to (last, levelsCount[last]).
        PlayerPrefManager.checkAllBookUnlocked();
        Assert.Equal((last, DataManager.levelsCount[last]), Current());
        Assert.Equal((last, DataManager.levelsCount[last]), UnlockedNow());
    }

    [Fact]
    public void HintsAreSpentReusedOnPaidLevelsUnlimitedAfterPurchaseAndRunOut()
    {
        Harness.Boot();
        At(0, 1);
        // A fresh session holds DataManager.hintCount hints. A result of 0 means this level has
        // not used a hint yet. After UpdateHintCount spends one, the level reports 1 and the count
        // drops by one.
        Assert.Equal(DataManager.hintCount, PlayerPrefManager.GetHintCount());
        Assert.Equal(0, PlayerPrefManager.isHintAvailable());
        PlayerPrefManager.UpdateHintCount();
        Assert.Equal(1, PlayerPrefManager.isHintAvailable());
        Assert.Equal(DataManager.hintCount - 1, PlayerPrefManager.GetHintCount());
        // Each new level reports 0 and then spends one hint, until the count reaches 0.
        for (int level = 2; PlayerPrefManager.GetHintCount() > 0; level++)
        {
            At(0, level);
            Assert.Equal(0, PlayerPrefManager.isHintAvailable());
            PlayerPrefManager.UpdateHintCount();
        }
        At(1, 1);
        // With no hints left, an unvisited level reports -1. Level (0, 1), where a hint was
        // already spent, still reports 1, so that hint is reused.
        Assert.Equal(-1, PlayerPrefManager.isHintAvailable());
        At(0, 1);
        Assert.Equal(1, PlayerPrefManager.isHintAvailable());
        At(1, 1);
        // With the count at 0, a purchase of 5 leaves exactly 5.
        PlayerPrefManager.addHintsOnPurchase(5);
        Assert.Equal(5, PlayerPrefManager.GetHintCount());
        // HintPurchaseUpdate makes the level report 2, the state after the hint purchase.
        PlayerPrefManager.HintPurchaseUpdate();
        Assert.Equal(2, PlayerPrefManager.isHintAvailable());
    }

    [Fact]
    public void CloudMergeKeepsTheFurtherProgressAndHintCountEachWay()
    {
        // Boot returns the data folder, which is where cloud.txt is read from below.
        string data = Harness.Boot();
        Harness.Run("wait 0.1");
        iCloudManager cloud = iCloudManager.instance;
        CloudServices store = NPBinding.CloudServices;
        (int, int) Cloud() => ((int)store.GetDouble("Book_Key"), (int)store.GetDouble("Level_Key"));

        // Local further (a later book, then a later level of the same book): the cloud is written.
        Unlocked(2, 3);
        // Local (2, 3) is further than the cloud, so both keys are written to the store and saved
        // into cloud.txt.
        cloud.checkValue();
        Assert.Equal((2, 3), Cloud());
        Assert.Contains("Level_Key=3", File.ReadAllText(Path.Combine(data, "cloud.txt")));
        Unlocked(2, 6);
        cloud.checkValue();
        Assert.Equal((2, 6), Cloud());

        // Cloud further (a later book, then a later level): the local progress is taken.
        store.SetDouble("Book_Key", 4);
        store.SetDouble("Level_Key", 2);
        // The key is deleted so the next assertion can show that taking cloud progress sets
        // isFirstTime again.
        PlayerPrefs.DeleteKey("isFirstTime");
        cloud.checkValue();
        Assert.Equal((4, 2), UnlockedNow());
        Assert.True(PlayerPrefs.HasKey("isFirstTime"));
        // Same book 4 with cloud level 9 against local level 2: the local side takes (4, 9).
        store.SetDouble("Level_Key", 9);
        cloud.checkValue();
        Assert.Equal((4, 9), UnlockedNow());

        // Equal: neither side changes; with cloud off nothing is merged.
        cloud.checkValue();
        Assert.Equal((4, 9), UnlockedNow());
        Assert.Equal((4, 9), Cloud());
        // With cloud off, the local (5, 1) is not pushed and the cloud keeps (4, 9). The flag is
        // turned back on for the hint checks.
        PlayerPrefManager.updateiCloud(false);
        Unlocked(5, 1);
        cloud.checkValue();
        Assert.Equal((4, 9), Cloud());
        PlayerPrefManager.updateiCloud(true);

        // Used hints: the larger count wins on either side.
        PlayerPrefManager.setUsedHintCount(3);
        // Local used hints 3 go up to the cloud, then a cloud value of 7 comes down. Either way
        // the larger count wins.
        cloud.checkHintValue();
        Assert.Equal(3, (int)store.GetDouble("Hint_Key"));
        store.SetDouble("Hint_Key", 7);
        cloud.checkHintValue();
        Assert.Equal(7, PlayerPrefManager.getUsedHintCount());
    }

    [Fact]
    public void PurchaseHandlersGrantOnlyPaidTransactions()
    {
        // Prefs are written before boot: position (0, 2) with every free hint already used, so the
        // hint button opens the buy panel.
        Harness.Boot(data: Harness.SavedPrefs(() =>
        {
            At(0, 2);
            PlayerPrefManager.setUsedHintCount(DataManager.hintCount);
        }));
        Harness.Run("wait 8", "click levelSelectionButton", "wait 4", "click hintButton", "wait 1");
        Assert.True(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf);

        // Unpaid: nothing granted.
        Harness.Run("click packOneButton", "click hintBuyButton", "wait 0.5");
        Assert.Equal(0, PlayerPrefManager.GetHintCount());
        Assert.False(PlayerPrefs.HasKey("HintPurchase"));

        // Paid (recorded on the store): the solutions bought from the panel, then a pack and the ad removal.
        NPBinding.Billing.RecordPurchaseForTest("com.talmera.stackandcrack.solutions");
        NPBinding.Billing.RecordPurchaseForTest("com.talmera.stackandcrack.15hints");
        NPBinding.Billing.RecordPurchaseForTest("com.talmera.stackandcrack.removeads");
        // With the purchases recorded, the panel's buy grants the solutions. The level then
        // reports 2, and the hint label's parent and the buy panel are hidden.
        Harness.Run("click hintBuyButton", "wait 1");
        Assert.Equal(2, PlayerPrefManager.isHintAvailable());
        Assert.False(HintManager.instance.hintLable.transform.parent.gameObject.activeSelf);
        Assert.False(GameManagerScript.instance.buyHintPanel.gameObject.activeSelf);
        // This Run overload returns what was printed during the call. Pack 3 grants 15 hints and
        // prints an analytics business event of 1 USD.
        string printed = Harness.Run(() => IAPManager.instance.BuyPack(3));
        Assert.Equal(15, PlayerPrefManager.GetHintCount());
        Assert.Contains("GameAnalytics business: USD 1 com.talmera.stackandcrack.15hints Hints Hints", printed);
        IAPManager.instance.BuyRemoveAds();
        Assert.True(PlayerPrefs.HasKey("AdRemoved"));
    }

    [Fact]
    public void RestoreGrantsRecordedPurchases()
    {
        Harness.Boot();
        NPBinding.Billing.RecordPurchaseForTest("com.talmera.stackandcrack.solutions");
        NPBinding.Billing.RecordPurchaseForTest("com.talmera.stackandcrack.removeads");
        // Restore is reached from the More screen and grants each recorded product. It also shows
        // a toast and stops the haptic button's CanvasGroup from blocking raycasts.
        string printed = Harness.Run("wait 8", "click moreButton", "wait 2", "click restoreButton", "wait 0.5");
        Assert.Contains("Toast: Purchase Restored", printed);
        Assert.True(PlayerPrefs.HasKey("HintPurchase"));
        Assert.True(PlayerPrefs.HasKey("AdRemoved"));
        Assert.False(HomeManager.instance.hapticButton.GetComponent<CanvasGroup>().blocksRaycasts);
    }
}
