/// <summary>
/// The four sides of a tile.
/// </summary>
public enum Direction
{
    None,
    Up,
    Down,
    Left,
    Right
}
