/*
 * Static helpers for grid tiles. They look up tiles in LevelManager.mapData, compute movement
 * status from a tile's element and the player, and toggle trigger targets with their visuals,
 * sound and undo record. They also open and close interchange portals and set materials, textures,
 * labels and selection effects. GetTileStatus starts from the tile's stored tileStatus, which
 * UpdateTileStatus, UpdatePlayerTileStatus, changeElementStatus and checkInterchange write;
 * element rules override it only while elementState is true. changeTrigger animates the trigger
 * and then flips its target's elementState, so a trigger turns the target's rule off or back on.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;

/// <summary>
/// Class for helper methods about tile scripting process
/// </summary>
public class TileUtility : MonoBehaviour
{
    /// <summary>
    /// Method for getting status after the tile, according to the player status.
    /// </summary>
    /// <param name="tile">Tile object</param>
    /// <param name="player">Player object</param>
    /// <returns>Returns the tile status</returns>
    public static TileStatus GetTileStatus(Tile tile, Player player)
    {
        // Jumping, jump destination and god tiles, unlisted types and any disabled element all
        // fall back to this stored status.
        TileStatus status = tile.tileStatus;
        int stackedCount = player.stackedPlayers.Count;
        if (tile.elementState == true) // If the element is continues to work - not changed
        {
            switch (tile.tileElementType)
            {
                case ElementType.JumpingTile:
                case ElementType.JumpDestination:
                case ElementType.GodTile:
                    break;
                case ElementType.Flip:

                    // A flip tile lets a player stay but blocks the next step while the player
                    // carries stacked players, e.g. a Count of 2 gives (true, false).
                    if (stackedCount > 0)
                    {
                        status = new TileStatus(true, false);
                    }
                    else
                    {
                        status = new TileStatus(true, true);
                    }


                    break;
                case ElementType.PillarTile:
                    status = new TileStatus(true, false);
                    break;
                case ElementType.DirectionTile:
                    // The player can never stay on a direction tile; only the next step depends on
                    // the direction check.
                    if (IsPlayerAllowedInDirectionTile(tile, player))
                    {
                        status = new TileStatus(false, true);
                    }
                    else
                    {
                        status = new TileStatus(false, false);
                    }

                    break;
                case ElementType.InterchangeTile:

                    // A player whose type matches either portal type is held here (true, false);
                    // other types pass through.
                    if (tile.interchangePortalType1 == player.type ||
                        tile.interchangePortalType2 == player.type)
                    {
                        status = new TileStatus(true, false);
                    }
                    else
                    {
                        status = new TileStatus(true, true);
                    }

                    break;
                case ElementType.SwapTile:

                    // The swap tile blocks the next step while its pair is occupied; otherwise the
                    // stored status, kept current by UpdatePlayerTileStatus, stands.
                    if (TileUtility.getTileForGridPosition(tile.swapPairGridPosition).standingPlayerType != PlayerType.None)
                    {
                        status = new TileStatus(true, false);
                    }
                    break;
            }
        }
        return status;
    }

    /// <summary>
    /// Method for checking player allowed in direction tile
    /// </summary>
    /// <param name="tile">Tile object</param>
    /// <param name="player">Player object</param>
    /// <returns></returns>
    public static bool IsPlayerAllowedInDirectionTile(Tile tile, Player player)
    {
        // Each player type compares only one axis of its grid position with the tile's. A smaller
        // value needs the first flag and a larger one needs the second. An equal value, or a
        // player type not listed, leaves the result true. For example, a Horizontal player at
        // (4,2) on tile (4,3) is blocked unless right is set.
        if (tile.directionTileType == DirectionTileType.None)
        {
            return true;
        }

        bool result = true;
        switch (player.type)
        {
            case PlayerType.Horizontal:
                if ((int)player.currentGridPosition.y < (int)tile.gridPosition.y && !tile.right)
                {
                    result = false;
                }
                else if ((int)player.currentGridPosition.y > (int)tile.gridPosition.y && !tile.left)
                {
                    result = false;
                }
                break;
            case PlayerType.Vertical:
                if ((int)player.currentGridPosition.x < (int)tile.gridPosition.x && !tile.down)
                {
                    result = false;
                }
                else if ((int)player.currentGridPosition.x > (int)tile.gridPosition.x && !tile.up)
                {
                    result = false;
                }
                break;
            case PlayerType.LeftDiagonal:
                if ((int)player.currentGridPosition.x < (int)tile.gridPosition.x && !tile.bottomRight)
                {
                    result = false;
                }
                else if ((int)player.currentGridPosition.x > (int)tile.gridPosition.x && !tile.topLeft)
                {
                    result = false;
                }
                break;
            case PlayerType.RightDiagonal:
                if ((int)player.currentGridPosition.x < (int)tile.gridPosition.x && !tile.bottomLeft)
                {
                    result = false;
                }
                else if ((int)player.currentGridPosition.x > (int)tile.gridPosition.x && !tile.topRight)
                {
                    result = false;
                }
                break;
        }
        return result;
    }

    /// <summary>
    /// Method for updating the tile status
    /// </summary>
    /// <param name="tile">Hedef tile</param>
    /// <param name="canStay">Whether a player can stay on the tile</param>
    /// <param name="nextStepAllowed">Whether the next step is allowed</param>
    public static void UpdateTileStatus(Tile tile, bool canStay, bool nextStepAllowed)
    {
        // Replaces the whole struct, so both flags are always written together.
        tile.tileStatus = new TileStatus(canStay, nextStepAllowed);
    }

    /// <summary>
    /// Swapable tile'ı methodu
    /// </summary>
    /// <param name="player">Player object</param>
    /// <param name="isPlayerPresent">Player'ın stand şeyi varmı yokmu</param>
    public static void UpdatePlayerTileStatus(Player player, bool isPlayerPresent)
    {
        // Indexes mapData directly with the player's current position, so that position must be
        // inside the map.
        List<List<Tile>> mapData = LevelManager.instance.mapData;
        Tile tile = mapData[(int)player.currentGridPosition.x][(int)player.currentGridPosition.y];
        if (tile.tileElementType == ElementType.SwapTile)
        {

            // Both sides of a swap pair are refreshed from each other's occupant: each is blocked
            // (true, false) while the other holds a player and open (true, true) otherwise.
            // isPlayerPresent is not consulted here.
            Tile tile1 = mapData[(int)tile.gridPosition.x][(int)tile.gridPosition.y];
            Tile tile2 = mapData[(int)tile.swapPairGridPosition.x][(int)tile.swapPairGridPosition.y];
            if (tile1.standingPlayerType != PlayerType.None)
            {
                tile2.tileStatus = new TileStatus(true, false);
            }
            else
            {
                tile2.tileStatus = new TileStatus(true, true);
            }

            if (tile2.standingPlayerType != PlayerType.None)
            {
                tile1.tileStatus = new TileStatus(true, false);
            }
            else
            {
                tile1.tileStatus = new TileStatus(true, true);
            }
        }
        else
        {
            // On any other tile an occupant blocks the next step and an empty tile allows it;
            // staying is allowed in both cases.
            if (isPlayerPresent)
            {
                UpdateTileStatus(tile, true, false);
            }
            else
            {
                UpdateTileStatus(tile, true, true);
            }
        }
    }

    /// <summary>
    /// Method for getting the tile at specific grid position
    /// </summary>
    /// <param name="gridPosition">grid position</param>
    /// <returns>returns the tile object</returns>
    public static Tile getTileForGridPosition(Vector2 gridPosition)
    {
        // Returns null outside 0 to mapSize minus 1 on either axis, e.g. (-1, 0) or (mapSizeX, 0);
        // an in-range fractional position truncates, so 2.7 reads index 2.
        if (gridPosition.x < 0 || gridPosition.x >= LevelManager.instance.mapSizeX
        || gridPosition.y < 0 || gridPosition.y >= LevelManager.instance.mapSizeY)
        {
            return null;
        }

        return LevelManager.instance.mapData[(int)gridPosition.x][(int)gridPosition.y];
    }

    public static void setStandingPlayerType(Vector2 gridPosition, PlayerType type)
    {
        // The position must be inside the map, since the lookup returns null outside it.
        getTileForGridPosition(gridPosition).standingPlayerType = type;
    }

    public static void setElementMaterials(Tile tile, string textureName)
    {

        // The top material uses the theme's "game_tile" color. Child 0 is set to white minus
        // black, that is (1,1,1,1) minus (0,0,0,1), which gives transparent white (1,1,1,0).
        Material top = new Material(Shader.Find(DataManager.shaderName));
        top.color = DataManager.getCurrentThemeColorWithName("game_tile");
        tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.white - Color.black;

        // An empty texture name gives a single top material; otherwise a second material textured
        // from Resources/Images/<textureName> is stacked under it, tinted transparent white.
        if (textureName == "")
        {
            tile.GetComponent<MeshRenderer>().materials = new Material[1] { top };
        }
        else
        {
            Material middle = new Material(Shader.Find(DataManager.shaderName));
            Texture texture = Resources.Load("Images/" + textureName, typeof(Texture)) as Texture;
            middle.mainTexture = texture;
            
            tile.GetComponent<Renderer>().materials = new Material[2] { top, middle };
            tile.GetComponent<Renderer>().materials[1].color = Color.white - Color.black;
        }

        // Queue 2999 sits just below Unity's Transparent queue of 3000.
        top.renderQueue = 2999;
    }

    public static void setTextToTile(Tile tile, string text, int size = 50, float c = 0.6f)
    {
        // The label is rotated to lie flat on the tile. The font size is doubled while the scale
        // is halved, e.g. size 50 becomes fontSize 100 at scale 0.5. The 0.001 local height keeps
        // it just above the tile surface.
        GameObject label = Instantiate(GameManagerScript.instance.textPrefab.gameObject, Vector3.zero, Quaternion.Euler(new Vector3(90, 45, 0)));
        label.transform.SetParent(tile.transform);
        label.tag = "text";
        label.GetComponent<TextMesh>().text = text;
        label.GetComponent<TextMesh>().fontSize = size * 2;
        label.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        label.transform.localPosition = new Vector3(0, 0.001f, 0);
    }

    public static void setTileTexture(Tile tile, string textureName)
    {
        Texture texture = Resources.Load("Images/" + textureName, typeof(Texture)) as Texture;
        tile.GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    /// <summary>
    /// Colors one material of the tile, then gives child 0 the same color with alpha 0, or
    /// transparent white for an end portal. color is a copy, so zeroing its alpha changes neither
    /// the caller's value nor the first assignment.
    /// </summary>
    public static void setTileTextureColor(Tile tile, int index, Color color)
    {
        // As in setElementMaterials, the materials array is a copy, so assigning a color to one
        // element may not change the renderer.
        tile.gameObject.GetComponent<MeshRenderer>().materials[index].color = color;

        color.a = 0;
        if (tile.tileElementType != ElementType.EndPortal)
        {
            tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = color;
        }
        else
        {
            tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = Color.white - Color.black;
        }


    }

    /// <summary>
    /// changeTriggerState runs before changeElementStatus, and the sound is chosen from the
    /// target's state after the flip: the "on" sound when it was re-enabled. The trigger's grid
    /// position is then added to the current undo move.
    /// </summary>
    public static void changeTrigger(Tile tile, Tile targetTile, bool animation)
    {
        TileUtility.changeTriggerState(tile, animation);
        TileUtility.changeElementStatus(targetTile, animation);

        // SES INDEXI
        if (targetTile.elementState)
        {
            SoundManager.instance.playTriggerOnSound();
        }
        else
        {
            SoundManager.instance.playTriggerSound();
        }

        UndoManager.instance.currentMove.listOfActions.Add(tile.gridPosition);
    }

    // Change triggers look and add animation to spikes
    public static void changeTriggerState(Tile tile, bool animation)
    {
        Transform trigger;
        // A zero duration makes the DOTween moves jump straight to their end positions, which is
        // used when no animation is wanted.
        float speed = animation == true ? 0.5f : 0;

        // Horizontal and vertical triggers move the first child of the "Trigger(Clone)" object's
        // fourth child. Diagonal ones move that fourth child of "CrossTrigger(Clone)" and its
        // third child. isLeft picks which of two end positions each goes to, and the final else
        // covers RightDiagonal and any other type.
        if (tile.triggerPlayer == PlayerType.Horizontal)
        {
            trigger = tile.transform.Find("Trigger(Clone)");

            if (tile.isLeft == false)
            {
               
                trigger.GetChild(3).GetChild(0).DOLocalMoveX(-0.18f, speed);
                
            }
            else
            {
                trigger.GetChild(3).GetChild(0).DOLocalMoveX(-5.28f, speed);
        
            }

        }
        else if (tile.triggerPlayer == PlayerType.Vertical)
        {
            trigger = tile.transform.Find("Trigger(Clone)");

            if (tile.isLeft == false)
            {
                trigger.GetChild(3).GetChild(0).DOLocalMove(new Vector3(2.72f, 0, -2.72f), speed);
            }
            else
            {
                trigger.GetChild(3).GetChild(0).DOLocalMove(new Vector3(-2.72f, 0, -2.72f), speed);
            }

        }
        else if (tile.triggerPlayer == PlayerType.LeftDiagonal)
        {
            trigger = tile.transform.Find("CrossTrigger(Clone)");

            if (tile.isLeft == false)
            {
                Transform movingSprite = trigger.GetChild(3);
                movingSprite.DOLocalMove(new Vector3(2.52f, 0.05f, -2.52f), speed);
                movingSprite.GetChild(2).DOLocalMove(new Vector3(-0.54f, 0, -0.54f), speed);
            }
            else
            {
                Transform movingSprite = trigger.GetChild(3);
                movingSprite.DOLocalMove(new Vector3(-2.52f, 0.05f, 2.52f), speed);
                movingSprite.GetChild(2).DOLocalMove(new Vector3(0.54f, 0, 0.54f), speed);
            }
        }
        else
        {
            trigger = tile.transform.Find("CrossTrigger(Clone)");

            if (tile.isLeft == false)
            {
                Transform movingSprite = trigger.GetChild(3);
                movingSprite.DOLocalMove(new Vector3(2.52f, 0.05f, 2.52f), speed);
                movingSprite.GetChild(2).DOLocalMove(new Vector3(-0.54f, 0f, -0.54f), speed);
            }
            else
            {
                Transform movingSprite = trigger.GetChild(3);
                movingSprite.DOLocalMove(new Vector3(-2.52f, 0.05f, -2.52f), speed);
                movingSprite.GetChild(2).DOLocalMove(new Vector3(0.54f, 0, 0.54f), speed);
            }
        }
        // The trigger's TriggerController is told about the change after the moves have been
        // started.
        trigger.GetComponent<TriggerController>().changeStateTriggered(animation);
    }

    // Change tile state to active Disable
    public static void changeElementStatus(Tile tile, bool animation)
    {
        // Status is written from the state before the flip. An active tile being disabled gets
        // (true, true) and then elementState false, so GetTileStatus returns that open status. A
        // disabled tile being re-enabled gets (true, false).
        UpdateTileStatus(tile, true, tile.elementState);
        tile.elementState = !tile.elementState;
        float speed = animation == true ? 0.5f : 0;

        if (tile.elementState == false)
        {
            // Disabling recolors the tile with the theme's "ElementDisableBg" background. End
            // portals stop their book particles, fade material 1 to half-alpha tile color and
            // return before any text handling.
            setTileTextureColor(tile, 0, tile.color);
            Color c = DataManager.getCurrentThemeColorWithName("ElementDisableBg");
            tile.GetComponent<MeshRenderer>().materials[0].color = c;

            if (tile.tileElementType == ElementType.EndPortal)
            {
                TweenAnimations.instance.bookParticleDisable(animation);
                Color clr = tile.color;
                clr.a = 0.5f;
                tile.GetComponent<MeshRenderer>().materials[1].DOColor(clr, speed);
                return;
            }


            Transform text = tile.transform.Find("Text(Clone)");

            // Flip, pillar and jumping tiles stop the line animation on their label. A jumping
            // tile also clears and stops its destination's particles and shows that destination's
            // third child. Every non-portal tile then dims its "Text(Clone)" label to alpha 0.2,
            // so such a label child must exist.
            if (tile.tileElementType == ElementType.Flip ||
                tile.tileElementType == ElementType.PillarTile ||
                tile.tileElementType == ElementType.JumpingTile)
            {

                if (tile.tileElementType == ElementType.JumpingTile)
                {
                    Transform jd = getTileForGridPosition(tile.jumpDestinationGridPosition).transform.Find("JD(Clone)");
                    jd.GetChild(1).GetComponent<ParticleSystem>().Clear();
                    jd.GetChild(1).GetComponent<ParticleSystem>().Stop();
                    jd.GetChild(2).gameObject.SetActive(true);
                }

                AnimatingLineController.instance.stopLines(text.GetChild(1));
            }

            c = text.GetComponent<TextMesh>().color;
            c.a = 0.2f;
            text.GetComponent<TextMesh>().color = c;
        }
        else
        {
            // Re-enabling tweens material 0 back to the tile's own color; end portals restart
            // their book particles and fade material 1 to clear, then return.
            setTileTextureColor(tile, 0, tile.color);
            tile.GetComponent<MeshRenderer>().materials[0].DOColor(tile.color, speed);

            if (tile.tileElementType == ElementType.EndPortal)
            {
                TweenAnimations.instance.bookParticleEnable(animation);
                tile.GetComponent<MeshRenderer>().materials[1].DOColor(Color.clear, speed);
                return;
            }

            int index = 0;

            // Row in the theme element color table: flip 0, pillar 1, jumping 4 (or 2 when
            // colorIndex is 0), and 0 for any other type; column 0 of that row colors the label.
            if (tile.tileElementType == ElementType.Flip)
            {
                index = 0;
            }
            else if (tile.tileElementType == ElementType.PillarTile)
            {
                index = 1;
            }
            else if (tile.tileElementType == ElementType.JumpingTile)
            {
                index = 4;
                if (tile.colorIndex == 0)
                {
                    index = 2;
                }
            }

            Color color = getTileColor(index, 0);

            Transform text = tile.transform.Find("Text(Clone)");

            if (tile.tileElementType == ElementType.Flip ||
            tile.tileElementType == ElementType.PillarTile ||
            tile.tileElementType == ElementType.JumpingTile)
            {
                // Reverses the disable branch: the jump destination's particles play again and its
                // third child is hidden, and the label lines restart.
                if (tile.tileElementType == ElementType.JumpingTile)
                {
                    Transform jd = getTileForGridPosition(tile.jumpDestinationGridPosition).transform.Find("JD(Clone)");
                    jd.GetChild(1).GetComponent<ParticleSystem>().Play();
                    jd.GetChild(2).gameObject.SetActive(false);
                }

                AnimatingLineController.instance.startLines(text.GetChild(1));
            }

            text.GetComponent<TextMesh>().color = color;
        }
    }

    /// <summary>
    /// Method for getting the acsulote difference between grid positions
    /// </summary>
    /// <param name="startTileGridPosition">Starting tile grid position</param>
    /// <param name="endTileGridPosition">Ending tile rid position</param>
    /// <returns></returns>
    public static Vector2 getDifference(Vector2 startTileGridPosition, Vector3 endTileGridPosition)
    {
        // Returns the sign of each axis step from start to end, not its size; e.g. start (2,5) and
        // end (4,5) give (1, 0). The end's z is ignored.
        int xDir = startTileGridPosition.x == endTileGridPosition.x ? 0 : startTileGridPosition.x < endTileGridPosition.x ? 1 : -1;
        int yDir = startTileGridPosition.y == endTileGridPosition.y ? 0 : startTileGridPosition.y < endTileGridPosition.y ? 1 : -1;
        return new Vector2(xDir, yDir);
    }

    public static void resetTile(Tile tile)
    {
        // The first three children are kept. Destroy takes effect only at the end of the frame, so
        // childCount does not shrink inside the loop; for example, five children destroy indices 3
        // and 4.
        if (tile.transform.childCount > 3)
        {
            for (int i = 3; i < tile.transform.childCount; i++)
            {
                Destroy(tile.transform.GetChild(i).gameObject);
            }
        }

        tile.gameObject.SetActive(true);
        tile.GetComponent<MeshRenderer>().materials = new Material[0];

        tile.jumpTileGridPosition = new Vector2();
        tile.jumpDestinationGridPosition = new Vector2();
        tile.godPoweredTiles.Clear();
        tile.swapPairGridPosition = new Vector2();
        tile.interchangePortalType1 = PlayerType.None;
        tile.interchangePortalType2 = PlayerType.None;
        tile.directionTileType = DirectionTileType.None;
        // Grid (x, y) maps to world (y, 0.05, -x) scaled by 1.15, e.g. grid (2,3) goes to (3.45,
        // 0.0575, -2.3).
        tile.transform.position = new Vector3(tile.gridPosition.y, 0.05f, -tile.gridPosition.x) * 1.15f;
        tile.up = false;
        tile.down = false;
        tile.right = false;
        tile.elementState = true;
        tile.left = false;
        tile.topLeft = false;
        tile.topRight = false;
        tile.bottomLeft = false;
        tile.bottomRight = false;
        tile.triggerPlayer = PlayerType.None;
        tile.triggerTargetGridPosition = new Vector2();

        // A default TileStatus has both flags false.
        tile.tileStatus = new TileStatus();
        tile.standingPlayerType = PlayerType.None;
    }

    // True ise aç false ise kapat
    public static void checkInterchange(PlayerType type, bool changeState, bool animation = true)
    {
        // Tiles already used, or already in the requested state, are skipped. A tile whose portal
        // types include type gets the new elementState and status (true, !changeState), so an
        // opened portal blocks the next step as in GetTileStatus. Its fourth child fades over 0.2
        // s, or instantly without animation.
        foreach (var grid in LevelManager.instance.interChangeTiles)
        {
            Tile tile = getTileForGridPosition(grid);

            if (tile.interchangeUsed == false && tile.elementState != changeState)
            {

                if (tile.interchangePortalType1 == type || tile.interchangePortalType2 == type)
                {
                    tile.elementState = changeState;
                    tile.tileStatus = new TileStatus(true, !changeState);

                    float animSpeed = 0;
                    if (animation)
                    {
                        animSpeed = 0.2f;
                    }

                    Transform interchange = tile.transform.GetChild(3);

                    // Closing deactivates the portal only after the fade-out ends. Opening
                    // reactivates it after the fade-in and instantly sets its third child's
                    // material alpha to 0.2.
                    if (changeState == false)
                    {
                        Sequence seq = TweenAnimations.instance.fadeOut(interchange, animSpeed, true);
                        seq.OnComplete(() =>
                        {
                            interchange.gameObject.SetActive(false);
                        });
                    }
                    else
                    {
                        Sequence seq = TweenAnimations.instance.fadeIn(interchange, animSpeed, true);
                        seq.OnComplete(() =>
                        {
                            interchange.gameObject.SetActive(true);
                            interchange.GetChild(2).GetComponent<MeshRenderer>().material.DOFade(0.2f, 0);
                        });
                    }
                }
            }
        }
    }

    public static Color getTileColor(int Index, int colorIndex)
    {
        // Reads the hex string at row Index, column colorIndex of the current theme's element
        // colors and converts it to a Color.
        return DataManager.HexToColor(DataManager.currentThemeElementColors[Index][colorIndex]);
    }

    public static void selectTile(Tile tile)
    {
        TweenAnimations.instance.tileSelect(tile.transform.position);
    }

    public static void deselectTile()
    {
        // The deselect effect is skipped while hint mode is on.
        if (!HintManager.instance.hintMode)
        {
            TweenAnimations.instance.tileDeselect();
        }
    }
}
