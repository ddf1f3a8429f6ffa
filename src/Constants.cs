/// <summary>
/// Shared keys: theme colour names, tags, analytics events and toast strings.
/// </summary>
public static class Constants
{
    public const string theme_game_placeholder = "game_placeholder";
    public const string theme_game_tile = "game_tile";
    /// <summary>
    /// The themes have no highlight colour of their own; the unlocked-level colour is used.
    /// </summary>
    public const string theme_highlight = "levelUnlockedBG";
    public const string level_selection = "LevelSelection";
    public const string analytics_power_save_on = "Power_Save_On";
    public const string analytics_power_save_off = "Power_Save_Off";
    public const string string_power_save_on = "Power Saver Mode On";
    public const string string_power_save_off = "Power Saver Mode Off";
}
