/// <summary>
/// How a direction tile treats the pieces: None allows every piece, Stop holds them, Directional
/// lets them in only from the sides its flags allow.
/// </summary>
public enum DirectionTileType
{
    None,
    Stop,
    Directional
}
