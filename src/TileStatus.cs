/// <summary>
/// Class for tile status with bool variables.
/// </summary>
public struct TileStatus
{
    /// <summary>
    /// Whether a piece may stop on the tile.
    /// </summary>
    public bool isPlayerCanStay;
    /// <summary>
    /// Whether movement may continue past the tile.
    /// </summary>
    public bool isNextStepAllowed;

    public TileStatus(bool isPlayerCanStay, bool isNextStepAllowed)
    {
        this.isPlayerCanStay = isPlayerCanStay;
        this.isNextStepAllowed = isNextStepAllowed;
    }
}
