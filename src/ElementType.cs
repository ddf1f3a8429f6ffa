/// <summary>
/// The element a tile holds.
/// </summary>
public enum ElementType
{
    None,
    Empty,
    Flip,
    Trigger,
    BrokenTile,
    DirectionTile,
    JumpingTile,
    JumpDestination,
    PillarTile,
    SwapTile,
    GodTile,
    InterchangeTile,
    EndPortal
}
