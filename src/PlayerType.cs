/// <summary>
/// The line a piece moves along. The colour names are the same four values, used as keys of the
/// piece themes.
/// </summary>
public enum PlayerType
{
    None = 0,
    Horizontal = 1,
    Vertical = 2,
    RightDiagonal = 3,
    LeftDiagonal = 4,
    Blue = Horizontal,
    Red = Vertical,
    Orange = RightDiagonal,
    Green = LeftDiagonal
}
