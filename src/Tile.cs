/*
 * Holds one grid cell's element settings and in-game state, which TileUtility reads and writes,
 * and reacts to player colliders that TileCollider forwards. When a player leaves a broken tile,
 * ElementManager breaks it if that player is the one moving and is not the type recorded as
 * standing there. Entering a trigger tile flips isLeft and, through TileUtility.changeTrigger,
 * toggles the element at triggerTargetGridPosition. If a player stands on that target, the toggle
 * is skipped and that player is shaken instead.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

/// <summary>
/// class for element data holder 
/// </summary>
public class Tile : MonoBehaviour  // Data holder
{
    public ElementType tileElementType = ElementType.None;

    #region Element Part Properties

    /// <summary>
    /// Grid indices as used by LevelManager.mapData[x][y]; resetTile places the tile at world (y,
    /// 0.05, -x) times 1.15.
    /// </summary>
    public Vector2 gridPosition;

    // Jumping Tile
    public Vector2 jumpDestinationGridPosition;

    public Vector2 jumpTileGridPosition;

    // God Tile
    public List<Vector2> godPoweredTiles;

    // Swap Tile
    public Vector2 swapPairGridPosition;

    // Interchange Tile
    public PlayerType interchangePortalType1;
    public PlayerType interchangePortalType2;

    // Direction Tile
    public DirectionTileType directionTileType;

    /// <summary>
    /// Direction flags read by IsPlayerAllowedInDirectionTile: Horizontal players check right or
    /// left, and Vertical players check down or up.
    /// </summary>
    public bool up;
    public bool down;
    public bool right;

    /// <summary>
    /// LeftDiagonal players check bottomRight or topLeft, and RightDiagonal players check
    /// bottomLeft or topRight.
    /// </summary>
    public bool left;
    public bool topLeft;
    public bool topRight;
    public bool bottomLeft;
    public bool bottomRight;

    // Trigger
    public ElementType triggerTargetType;
    /// <summary>
    /// Grid position of the tile this trigger toggles, and the only player type that can flip it.
    /// </summary>
    public Vector2 triggerTargetGridPosition;
    public PlayerType triggerPlayer;

    /// <summary>
    /// The side the trigger switch currently shows; OnEnter toggles it and changeTriggerState moves
    /// the switch graphics to match.
    /// </summary>
    public bool isLeft;
    /// <summary>
    /// While true, GetTileStatus applies this element's rule; changeElementStatus flips it when a
    /// trigger disables or re-enables the tile.
    /// </summary>
    public bool elementState = true;

    #endregion

    #region Game Part Properties

    /// <summary>
    /// Stored status that GetTileStatus returns when no active element rule overrides it.
    /// </summary>
    public TileStatus tileStatus;

    /// <summary>
    /// checkInterchange leaves tiles with this set untouched.
    /// </summary>
    public bool interchangeUsed;

    /// <summary>
    /// PlayerType.None marks the tile as empty; swap tiles and trigger targets check this.
    /// </summary>
    public PlayerType standingPlayerType;

    [HideInInspector] public Color color;
    /// <summary>
    /// For jumping tiles, 0 selects theme color row 2 instead of 4 when the element is re-enabled.
    /// </summary>
    public int colorIndex;

    #endregion

    #region Collider Methods

    /// <summary>
    /// Method for player exit detection for broken tile
    /// </summary>
    /// <param name="other">Player object</param>
    public void OnExit(Collider other)
    {
        if (tileElementType == ElementType.BrokenTile)
        {
            print(other.name);
            Player player = other.gameObject.GetComponent<Player>();
            // Breaks only when a tagged game player that is the one currently moving leaves, and
            // it is not the type recorded as standing here.
            if (player.gameObject.CompareTag("gameplayer") &&
                player.type != standingPlayerType &&
                player.type == InputManager.instance.movingPlayerType)
            {

                ElementManager.instance.broke(this);
            }
        }
    }

    /// <summary>
    /// Method for trigger player enter detection
    /// </summary>
    /// <param name="other">player object</param>
    public void OnEnter(Collider other)
    {
        if (tileElementType == ElementType.Trigger && other.gameObject.CompareTag("gameplayer"))
        {
            Tile tile = TileUtility.getTileForGridPosition(triggerTargetGridPosition);
            Player player = other.gameObject.GetComponent<Player>();

            // The player's recorded grid position must differ from the trigger's own, so the
            // offset below is never (0, 0).
            if (player.type == triggerPlayer && player.currentGridPosition != this.gridPosition)
            {
                if (tile.standingPlayerType == PlayerType.None)
                {
                    // Offset from trigger to player picks the switch side. For example, player
                    // (3,5) and trigger (3,4) give xx 0, yy 1, so the first branch clears isLeft.
                    // Player (2,3) and trigger (2,4) give yy -1, so the else branch sets it. Each
                    // toggles only if the side actually changes.
                    float xx = player.currentGridPosition.x - this.gridPosition.x;
                    float yy = player.currentGridPosition.y - this.gridPosition.y;
                    if(player.type == PlayerType.Horizontal || player.type == PlayerType.Vertical)
                    {
                        if ((xx >= 0 && yy >= 0) || (xx < 0 && yy > 0))
                        {
                            if (isLeft == true)
                            {
                                isLeft = !isLeft;
                                TileUtility.changeTrigger(this, tile, true);
                            }
                        }
                        else
                        {
                            if (isLeft == false)
                            {
                                isLeft = !isLeft;
                                TileUtility.changeTrigger(this, tile, true);
                            }
                        }
                    }
                    else
                    {
                        if ((xx >= 0 && yy >= 0) || (xx < 0 && yy > 0))
                        {
                            if (isLeft == true)
                            {
                                isLeft = !isLeft;
                                TileUtility.changeTrigger(this, tile, true);
                            }
                        }
                        else
                        {
                            if (isLeft == false)
                            {
                                isLeft = !isLeft;
                                TileUtility.changeTrigger(this, tile, true);
                            }
                        }
                    }
                }
                else
                {
                    // Shake akmak kullanıldığı yer
                    var sequence = TweenAnimations.instance.shakePlayer(PlayerUtility.instance.getPlayer(tile.standingPlayerType));
                    sequence.OnComplete(() =>
                   {
                   });
                }
            }
        }
    }
    #endregion
}
