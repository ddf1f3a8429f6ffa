using UnityEngine;

/// <summary>
/// Keeps the player's position, unlocked progress, hints and settings in PlayerPrefs. Books are
/// counted from 0 and levels from 1.
/// </summary>
public static class PlayerPrefManager
{
    const string currentBookKey = "CurrentBook";
    const string currentLevelKey = "CurrentLevel";
    const string unlockedBookKey = "UnlockedBook";
    const string unlockedLevelKey = "UnlockedLevel";
    const string usedHintKey = "UsedHints";
    const string boughtHintKey = "BoughtHints";
    const string hintPurchaseKey = "HintPurchase";
    const string languageKey = "Language";

    #region Position
    public static int getCurrentBookInt() { return PlayerPrefs.GetInt(currentBookKey, 0); }
    public static int getCurrentLevelInt() { return PlayerPrefs.GetInt(currentLevelKey, 1); }
    public static void setCurrentBookIndex(int index) { saveInt(currentBookKey, index); }
    public static void setCurrentLevelIndex(int index) { saveInt(currentLevelKey, index); }
    public static int getUnlockedBookInt() { return PlayerPrefs.GetInt(unlockedBookKey, 0); }
    public static int getUnlockedLevelInt() { return PlayerPrefs.GetInt(unlockedLevelKey, 1); }
    public static void setUnlockedBookIndex(int index) { saveInt(unlockedBookKey, index); }
    public static void setUnlockedLevelIndex(int index) { saveInt(unlockedLevelKey, index); }

    /// <summary>
    /// The id of the current level's file, unique across books.
    /// </summary>
    public static string getCurrentLevelId()
    {
        return getCurrentBookInt() + "_" + getCurrentLevelInt();
    }

    /// <summary>
    /// Moves to the next level. Returns true when that crossed into the next book; after the last
    /// book the book index equals DataManager.levelsCount.Length.
    /// </summary>
    public static bool updateCurrentLevel()
    {
        int book = getCurrentBookInt();
        int level = getCurrentLevelInt() + 1;
        bool nextBook = level > DataManager.levelsCount[book];
        if (nextBook)
        {
            book++;
            level = 1;
        }
        setCurrentBookIndex(book);
        setCurrentLevelIndex(level);
        return nextBook;
    }

    /// <summary>
    /// Moves the unlocked position up to the current one when it is further. Returns true when that
    /// unlocked a new book.
    /// </summary>
    public static bool checkUnlockedLevelsInt()
    {
        int book = getCurrentBookInt();
        int level = getCurrentLevelInt();
        int unlockedBook = getUnlockedBookInt();
        if (book < unlockedBook || (book == unlockedBook && level <= getUnlockedLevelInt()))
        {
            return false;
        }
        setUnlockedBookIndex(book);
        setUnlockedLevelIndex(level);
        return book > unlockedBook;
    }

    /// <summary>
    /// Keeps the stored positions inside the books that exist; past the last book they stand on
    /// its last level.
    /// </summary>
    public static void checkAllBookUnlocked()
    {
        int lastBook = DataManager.levelsCount.Length - 1;
        if (getCurrentBookInt() > lastBook)
        {
            setCurrentBookIndex(lastBook);
            setCurrentLevelIndex(DataManager.levelsCount[lastBook]);
        }
        if (getUnlockedBookInt() > lastBook)
        {
            setUnlockedBookIndex(lastBook);
            setUnlockedLevelIndex(DataManager.levelsCount[lastBook]);
        }
    }
    #endregion

    #region Hints
    /// <summary>
    /// -1 no hint left, 0 a hint is spent on this level, 1 this level's hint was paid for already,
    /// 2 unlimited hints.
    /// </summary>
    public static int isHintAvailable()
    {
        if (PlayerPrefs.HasKey(hintPurchaseKey))
        {
            return 2;
        }
        if (PlayerPrefs.HasKey(hintLevelKey()))
        {
            return 1;
        }
        return GetHintCount() > 0 ? 0 : -1;
    }

    /// <summary>
    /// Spends one hint on the current level.
    /// </summary>
    public static void UpdateHintCount()
    {
        PlayerPrefs.SetInt(hintLevelKey(), 1);
        setUsedHintCount(getUsedHintCount() + 1);
    }

    public static int GetHintCount()
    {
        return DataManager.hintCount + PlayerPrefs.GetInt(boughtHintKey, 0) - getUsedHintCount();
    }

    public static int getUsedHintCount()
    {
        return PlayerPrefs.GetInt(usedHintKey, 0);
    }

    public static void setUsedHintCount(int count)
    {
        saveInt(usedHintKey, count);
    }

    public static void addHintsOnPurchase(int count)
    {
        saveInt(boughtHintKey, PlayerPrefs.GetInt(boughtHintKey, 0) + count);
    }

    /// <summary>
    /// Records the purchase of unlimited hints.
    /// </summary>
    public static void HintPurchaseUpdate()
    {
        saveInt(hintPurchaseKey, 1);
    }

    static string hintLevelKey()
    {
        return "Hint_" + getCurrentLevelId();
    }
    #endregion

    #region Settings
    public static bool soundIsOn() { return getSetting("Sound", true); }
    public static void updateSound(bool value) { setSetting("Sound", value); }
    public static bool musicIsOn() { return getSetting("Music", true); }
    public static void updateMusic(bool value) { setSetting("Music", value); }
    public static bool isHapticOn() { return getSetting("Haptic", true); }
    public static void updateHaptic(bool value) { setSetting("Haptic", value); }
    public static bool savePowerIsOn() { return getSetting("SavePower", false); }
    public static void updateSavePower(bool value) { setSetting("SavePower", value); }
    public static bool isiCloudOn() { return getSetting("iCloud", true); }
    public static void updateiCloud(bool value) { setSetting("iCloud", value); }

    public static string getLanguage()
    {
        return PlayerPrefs.GetString(languageKey, "english");
    }

    public static void setLanguage(string language)
    {
        PlayerPrefs.SetString(languageKey, language);
        PlayerPrefs.Save();
    }

    static bool getSetting(string key, bool defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    static void setSetting(string key, bool value)
    {
        saveInt(key, value ? 1 : 0);
    }

    static void saveInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }
    #endregion
}
