/*
 * Builds a level from a LevelData on a fixed grid of pooled tiles and pooled player objects, then
 * opens the game to input. createLevel clears per-level state, calls createTileMap and then
 * iteratePlayers, and then either runs an intro tween sequence or turns input on at once.
 * createTileMap instantiates tiles only on the first level and later reuses and resets them; tiles
 * listed in the level's elementDetail are configured by FeedTileDetail at the end of the frame. By
 * then the players have already been placed. Player objects, one per PlayerType other than None,
 * are created once and afterwards only repositioned, stacked and registered in playersDict.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

/// <summary>
/// Scene-wide level builder; tile setters reach shared prefabs and colours through
/// GameManagerScript.instance, TileUtility, DataManager and PlayerUtility.instance.
/// </summary>
public class LevelManager : MonoBehaviour
{
    [HideInInspector]
    public static LevelManager instance;
    /// <summary>
    /// Grid of tiles as mapData[i][j], with i from 0 to mapSizeX - 1 and j from 0 to mapSizeY - 1;
    /// tile (i, j) sits at world x = j * 1.15 and z = -i * 1.15.
    /// </summary>
    public List<List<Tile>> mapData = new List<List<Tile>>();
    /// <summary>
    /// Grid bounds read by createTileMap; createTileMap trims mapData back to this many lists, so
    /// this value must not change between levels.
    /// </summary>
    public int mapSizeX = 9;
    public int mapSizeY = 9;
    /// <summary>
    /// Maps each PlayerType in the current level, root or stacked, to its pooled Player; cleared
    /// and refilled by iteratePlayers on every level.
    /// </summary>
    public Dictionary<PlayerType, Player> playersDict = new Dictionary<PlayerType, Player>();
    /// <summary>
    /// Reset to zero, together with finishedPlayer, at the start of every createLevel.
    /// </summary>
    public int finishedPlayersCount = 0;
    public List<Player> finishedPlayer = new List<Player>();
    /// <summary>
    /// X-axis rotation in degrees given to each tile when it is first instantiated; reused tiles
    /// keep the rotation they were created with.
    /// </summary>
    public float rotation = 0.0f;
    public LevelData currentLevel; // current level red from file
    /// <summary>
    /// Grid positions of the interchange tiles in this level; a fresh list is made in createLevel
    /// and setInterchangeTile fills it at the end of that frame.
    /// </summary>
    public List<Vector2> interChangeTiles;


    /// <summary>
    /// False until the first createLevel finishes; it picks between instantiating and reusing in
    /// createTileMap and iteratePlayers.
    /// </summary>
    bool isLevelAlreadyCreated = false;

    void Awake()
    { 
        // Assigns the static singleton, so anything that calls LevelManager.instance must run
        // after this Awake.
        instance = GetComponent<LevelManager>();
    }



    /// <summary>
    /// Entry point for loading a level. It resets finish, undo and interchange state, builds tiles
    /// and players, and then makes the level playable, either after a 2-second intro when animation
    /// is true or straight away when it is false. InputManager.clickAllow and gameOn are set only
    /// at the end of either path.
    /// </summary>
    public void createLevel(LevelData level, bool animation)
    {
        // new Level Created
        GameManagerScript.instance.swapParticle.gameObject.SetActive(false);
        currentLevel = level;
        interChangeTiles = new List<Vector2>();
        finishedPlayer.Clear();
        finishedPlayersCount = 0;
        // Undo history from the previous level is dropped, and a new empty Move is started, so
        // undo cannot reach across levels.
        UndoManager.instance.undoList.Clear();
        UndoManager.instance.currentMove = new Move();
        // Tiles must exist before iteratePlayers runs, because createPlayer marks the standing
        // player on the tile at each player's grid position.
        createTileMap();
        iteratePlayers();
        // Set only after both builders have run, so the first call instantiates everything and
        // each later call takes the reuse branches.
        isLevelAlreadyCreated = true; // so that grid and players are created once only

        // Intro path: the undo button is disabled, the level-create animation starts, and input is
        // unlocked only when the sequence callback fires 2 seconds later.
        if (animation)
        {
            // The box particle effect is generated only when the saved power-saving preference is
            // off.
            if (!PlayerPrefManager.savePowerIsOn())
            {
                GameManagerScript.instance.GetComponent<BoxPariticle>().generate();
            }
            // Undo stays non-interactable here; its later fade to 0.25 alpha matches that disabled
            // look.
            GameManagerScript.instance.undoButton.GetComponent<Button>().interactable = false;
            TweenAnimations.instance.LevelCreateAnimation(true);
            // Order of the sequence: a 2-second wait, then the unlocking callback, then the button
            // fades, which are joined to run in parallel, and finally OnComplete.
            Sequence seq = DOTween.Sequence();
            seq.AppendInterval(2);
            // Runs after the 2-second wait. It starts the tap timer only if that object exists and
            // is active, and it sets input and gameOn whatever the endLevel state.
            seq.AppendCallback(() =>
            {
                if (GameManagerScript.instance.tapAction != null && GameManagerScript.instance.tapAction.gameObject.activeSelf)
                {
                    GameManagerScript.instance.tapAction.startTimer();
                }

                // endLevel is read here when the callback runs, whereas the check below is made
                // when the sequence is built, so the two reads can differ if endLevel changes
                // during the wait.
                if (!GameManagerScript.instance.endLevel)
                {
                    GameManagerScript.instance.undoButton.transform.localScale = Vector3.one;
                    GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
                else
                {
                    // At the end level the main panel is hidden instead of being made clickable.
                    GameManagerScript.instance.mainPanel.gameObject.SetActive(false);

                }
                InputManager.clickAllow = true;
                GameManagerScript.instance.gameOn = true;
            });
            // Button fade-ins are appended only when this is not the end level; otherwise the
            // sequence holds just the wait and the callback.
            if (!GameManagerScript.instance.endLevel)
            {
                // The more and hint buttons fade to full alpha and undo to 0.25, each also scaling
                // on Y to 1 over 0.1 s.
                seq.Append(GameManagerScript.instance.moreButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
                seq.Join(GameManagerScript.instance.moreButton.DOScaleY(1, 0.1f).SetEase(Ease.OutSine));
                seq.Join(GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(0.25f, 0.2f));
                seq.Join(GameManagerScript.instance.undoButton.DOScaleY(1, 0.1f).SetEase(Ease.OutSine));
                seq.Join(GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
                seq.Join(GameManagerScript.instance.hintButton.DOScaleY(1, 0.1f).SetEase(Ease.OutSine));
                seq.Join(GameManagerScript.instance.mainPanel.GetChild(2).GetComponent<CanvasGroup>().DOFade(1, 0.3f));
            }
            // Fires after the last tween, or right after the callback when no fades were appended.
            seq.OnComplete(() =>
            {
                AndroidPageNavigation.instance.screenType = 0;
            });

        }
        else
        {
            // Without animation the panel, input and gameOn are enabled in the same frame the
            // level is built.
            GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = true;
            InputManager.clickAllow = true;
            GameManagerScript.instance.gameOn = true;
        }

    }


    /// <summary>
    /// Fills mapData with one list per i for every j, creating tiles on the first call and reusing
    /// them on later ones. Each tile is then either queued for FeedTileDetail or reset to a plain
    /// theme-coloured tile.
    /// </summary>
    void createTileMap()
    {
        for (int i = 0; i < mapSizeX; i++)
        {
            List<Tile> tiles = new List<Tile>();
            for (int j = 0; j < mapSizeY; j++)
            {
                Vector2 gridPosition = new Vector2(i, j);
                Tile tile;

                // On the first level each tile is instantiated from the prefab, and its grid
                // position and name are recorded for later lookups.
                if (!isLevelAlreadyCreated)
                {
                    // The world position is (j, 0.05, -i) scaled by 1.15; for example tile (2, 3)
                    // lands at (3.45, 0.0575, -2.3).
                    GameObject tileObject = Instantiate(GameManagerScript.instance.tilePreFab.gameObject, new Vector3(j, 0.05f, -i) * 1.15f, Quaternion.Euler(new Vector3(rotation, 0, 0)));
                    tileObject.transform.SetParent(GameManagerScript.instance.tileHolder);
                    tile = tileObject.GetComponent<Tile>();
                    tile.gridPosition = gridPosition; // set tile grid position so we can retrive back tile on this positon
                    tile.name = "Tile (" + i + "," + j + ")";
                }
                else
                {
                    // The single book particle is pulled off whatever tile held it and hidden, so
                    // a portal from the last level does not keep it; setEndPortal re-parents it if
                    // this level has an end portal.
                    GameManagerScript.instance.bookParticle.SetParent(GameManagerScript.instance.gameHolder);
                    GameManagerScript.instance.bookParticle.gameObject.SetActive(false);
                    // Reused tiles are looked up by grid position while mapData still holds the
                    // previous level's lists, then reset and shown again, since setEmptyTile may
                    // have hidden them.
                    tile = TileUtility.getTileForGridPosition(gridPosition);
                    TileUtility.resetTile(tile);
                    tile.gameObject.SetActive(true);
                }

                // The elementDetail key is the two indices joined as text, so tile (3, 7) looks up
                // "37"; keys stay distinct only while both indices are single digits.
                if (currentLevel.elementDetail.ContainsKey("" + i + "" + j))
                {
                    // Detailed tiles are configured a frame-end later by the coroutine; until then
                    // they keep the state that the creation or reset branch gave them.
                    StartCoroutine(FeedTileDetail(tile));
                }
                else
                {
                    // Tiles with no detail become plain walkable tiles with no element, no element
                    // material and the theme's game_tile colour.
                    tile.tileElementType = ElementType.None;
                    TileUtility.setElementMaterials(tile, "");
                    tile.tileStatus = new TileStatus(true, true);
                    tile.color = DataManager.getCurrentThemeColorWithName("game_tile");
                }
                tiles.Add(tile);
            }
            // mapData gets one list per row on every call; the rows of the level before, still read
            // above while its tiles are reused, are dropped once the new ones are in.
            mapData.Add(tiles); // add new collumn
        }
        // Keeps only the newest mapSizeX lists: on the first level Count is 9, so nothing is
        // removed; on the second Count is 18, so the first 9 stale lists are removed.
        mapData.RemoveRange(0, mapData.Count - mapSizeX);



    }

    /// <summary>
    /// Reads the tile's elementDetail entry, dispatches on its ElementType to the matching setter,
    /// then applies a disabled element state and the stored colour index. Types not listed in the
    /// switch only get elementState and those two follow-ups.
    /// </summary>
    IEnumerator FeedTileDetail(Tile tile)
    {
        // Waiting for the end of the frame lets createLevel finish, so players are placed and tile
        // standing types are set before the setters run, which the GodTile case relies on.
        yield return new WaitForEndOfFrame();
        // Rebuilds the same key as createTileMap from the float grid position; 3 and 7 print as
        // "3" and "7", so the key is again "37".
        Dictionary<string, System.Object> data = currentLevel.elementDetail["" + tile.gridPosition.x + tile.gridPosition.y];
        tile.tileElementType = (ElementType)data["ElementType"];
        tile.elementState = true;

        switch (tile.tileElementType)
        {

            case ElementType.Empty:
                setEmptyTile(tile);

                break;
            case ElementType.Flip:
                setFlipTile(tile, data);

                break;
            case ElementType.Trigger:
                setTriggerTile(tile, data);
                break;
            case ElementType.BrokenTile:
                setBrokenTile(tile);
                break;
            case ElementType.DirectionTile:
                setDirectionTile(tile, data);
                break;
            case ElementType.JumpingTile:
                setJumpingTile(tile, data);
                break;
            case ElementType.JumpDestination:
                setJumpDestination(tile, data);
                break;
            case ElementType.PillarTile:
                setPillarTile(tile, data);
                break;
            case ElementType.SwapTile:
                setSwapTile(tile, data);
                break;
            case ElementType.GodTile:
                setGodTile(tile, data);
                // A god tile that already has a player on it is highlighted after 2 seconds, the
                // same delay as the intro sequence in createLevel.
                if (tile.standingPlayerType != PlayerType.None)
                {
                    Sequence seq = DOTween.Sequence();
                    seq.AppendInterval(2);
                    seq.AppendCallback(() =>
                    {
                         TweenAnimations.instance.highlightGodTile(tile, true);
                    });
                }
                break;
            case ElementType.InterchangeTile:
                setInterchangeTile(tile, data);
                break;
            case ElementType.EndPortal:
                setEndPortal(tile);
                break;
        }


        // Every setter first builds the tile as active, and an element stored as inactive is
        // switched off only afterwards.
        if (!(bool)data["ElementState"])
        {
            TileUtility.changeElementStatus(tile, false);
        }
        // colorIndex is copied to the tile after the setter has run, so setters that choose
        // colours read it from tileData, not from tile.colorIndex.
        if (data["colorIndex"] != null)
        {
            tile.colorIndex = (int)data["colorIndex"];
        }
    }

    #region Tiles
    #region EMPTY
    /// <summary>
    /// An empty tile is hidden and gets a TileStatus of (false, false); reuse in createTileMap sets
    /// the tile active again.
    /// </summary>
    void setEmptyTile(Tile tile)
    {
        tile.gameObject.SetActive(false);
        tile.tileStatus = new TileStatus(false, false);
    }


    #endregion


    #region FLIP
    /// <summary>
    /// Builds the flip tile: slot 1 of palette 0 is the tile colour, an "F" text block sits on top,
    /// and animated lines are drawn over the text's child 1, started in the element's stored on/off
    /// state.
    /// </summary>
    void setFlipTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        tile.color = TileUtility.getTileColor(0, 1);

        Color tileColor = tile.color;
        // Child 0's material gets the tile colour at zero alpha, so only the texture and text
        // colours show.
        tileColor.a = 0;
        tile.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = tileColor;

        TileUtility.setElementMaterials(tile, "");

        TileUtility.setTextToTile(tile, "F", 50, 0.6f);
        TileUtility.setTileTextureColor(tile, 0, tile.color);

        tile.tileStatus = new TileStatus(true, false);
        Color targetColor = TileUtility.getTileColor(0, 0);
        Transform textElement = tile.transform.Find("Text(Clone)");
        textElement.GetComponent<TextMesh>().color = targetColor;
        textElement.GetChild(0).GetComponent<MeshRenderer>().material.color = TileUtility.getTileColor(0, 2);  // setting text back
        targetColor.a = 0;
        // Alpha is zeroed so the text fill child starts invisible.
        textElement.GetChild(2).GetComponent<MeshRenderer>().material.color = targetColor;  // text fill color, since at the end it is transparent so we make it clear

        // making lines selse text looks complicated
        StartCoroutine(AnimatingLineController.instance.createLines(textElement.GetChild(1), 3.7f, true, 1.5f, TileUtility.getTileColor(0, 5), (bool)tileData["ElementState"]));
    }
    #endregion


    #region PILLAR
    /// <summary>
    /// Same layout as the flip tile, but it uses palette 1 and sets no colour on the text fill
    /// child.
    /// </summary>
    void setPillarTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        TileUtility.setElementMaterials(tile, "");

        tile.color = TileUtility.getTileColor(1, 1);

        if ((int)tileData["colorIndex"] != 0)
        {
            TileUtility.setTextToTile(tile, "P", 50, 0.6f);
        }
        else
            TileUtility.setTextToTile(tile, "P", 50, 0.6f);
        TileUtility.setTileTextureColor(tile, 0, tile.color);

        tile.tileStatus = new TileStatus(true, false);
        Color targetColor = TileUtility.getTileColor(1, 0);

        Transform textElement = tile.transform.Find("Text(Clone)");
        textElement.GetComponent<TextMesh>().color = targetColor;
        textElement.GetChild(0).GetComponent<MeshRenderer>().material.color = TileUtility.getTileColor(1, 2);

        StartCoroutine(AnimatingLineController.instance.createLines(textElement.GetChild(1), 3.7f, true, 1.5f, TileUtility.getTileColor(1, 5), (bool)tileData["ElementState"]));
    }


    #endregion


    #region TRIGGER

    /// <summary>
    /// Gives a trigger tile the normal theme colour and stores what it targets, where that target
    /// is and which player sets it off. It then builds a trigger marker coloured after the target
    /// type and shaped after the player type, parents the marker to the tile and starts it in the
    /// off state.
    /// </summary>
    void setTriggerTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        TileUtility.setElementMaterials(tile, "");
        tile.tileStatus = new TileStatus(true, true);
        tile.color = DataManager.getCurrentThemeColorWithName("game_tile");
        tile.triggerTargetType = (ElementType)tileData["triggerTargetType"];
        tile.triggerTargetGridPosition = DataManager.intArrayToVector2(tileData["triggerTargetGridPosition"]);
        tile.triggerPlayer = (PlayerType)tileData["triggerPlayer"];
        tile.isLeft = (bool)tileData["isLeft"];
        tile.tileStatus = new TileStatus(true, true);

        Color textTargetColor = Color.clear;// T Color
        Color fillTargetColor = Color.clear; // Line color
        Color borderColor = Color.clear; // Outer Diagonals
        Color bgColor = Color.clear; // Inner Diagonals
        string text = "";
        Transform trigger;
        SpriteRenderer renderer;

        // Target type picks the four colours and the letter sprite; for a target not listed here
        // all colours stay Color.clear and the text stays empty.
        if (tile.triggerTargetType == ElementType.Flip)
        {
            bgColor = TileUtility.getTileColor(0, 0);
            textTargetColor = TileUtility.getTileColor(0, 3);
            borderColor = TileUtility.getTileColor(0, 2);
            fillTargetColor = TileUtility.getTileColor(0, 4);
            text = "F";
        }
        else if (tile.triggerTargetType == ElementType.PillarTile)
        {
            bgColor = TileUtility.getTileColor(1, 0);
            textTargetColor = TileUtility.getTileColor(1, 3);
            borderColor = TileUtility.getTileColor(1, 2);
            fillTargetColor = TileUtility.getTileColor(1, 4);
            text = "P";
        }
        else if (tile.triggerTargetType == ElementType.JumpingTile)
        {
            // Uses the same rule as setJumpingTile, so a trigger matches its jump tile: stored
            // colorIndex 0 gives palette 2 and anything else gives palette 4.
            int jumpcolorIndex = 4;
            if ((int)tileData["colorIndex"] == 0)
            {
                jumpcolorIndex = 2;
            }
            bgColor = TileUtility.getTileColor(jumpcolorIndex, 0);
            textTargetColor = TileUtility.getTileColor(jumpcolorIndex, 3);
            borderColor = TileUtility.getTileColor(jumpcolorIndex, 2);
            fillTargetColor = TileUtility.getTileColor(jumpcolorIndex, 4);
            text = "J";

        }
        else if (tile.triggerTargetType == ElementType.EndPortal)
        {
            bgColor = DataManager.getCurrentThemeColorWithName("endPortalTriggerText");
            textTargetColor = DataManager.getCurrentThemeColorWithName("endPortalTriggerBg");
            borderColor = DataManager.getCurrentThemeColorWithName("endPortalTriggerBorder");
            fillTargetColor = DataManager.getCurrentThemeColorWithName("endPortalTriggerPartten");
            text = "E";
        }

        // Horizontal and Vertical players share the straight trigger prefab; the two diagonals use
        // crossTrigger, whose child layout differs, so the child indices below do not carry over
        // between prefabs.
        if (tile.triggerPlayer == PlayerType.Horizontal)
        {
            trigger = Instantiate(GameManagerScript.instance.trigger, Vector3.zero, Quaternion.identity);
            trigger.GetChild(0).GetComponent<MeshRenderer>().material.color = borderColor;
            trigger.GetChild(1).GetComponent<MeshRenderer>().material.color = fillTargetColor;
            Transform triggerTextHolder = trigger.GetChild(3).GetChild(0);
            renderer = triggerTextHolder.GetChild(0).GetComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("Images/" + text);
            renderer.color = bgColor;
            triggerTextHolder.GetChild(1).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(2).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(3).GetComponent<SpriteRenderer>().color = textTargetColor;
            triggerTextHolder.GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().color = borderColor;
        }
        else if (tile.triggerPlayer == PlayerType.Vertical)
        {
            trigger = Instantiate(GameManagerScript.instance.trigger, Vector3.zero, Quaternion.identity);
            // The only difference from the horizontal case is that the text holder is turned 90
            // degrees about Y.
            trigger.GetChild(3).localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            trigger.GetChild(0).GetComponent<MeshRenderer>().material.color = borderColor;                                      // Changing Border Color
            trigger.GetChild(1).GetComponent<MeshRenderer>().material.color = fillTargetColor;                                      // Changing Background Color
            Transform triggerTextHolder = trigger.GetChild(3).GetChild(0);
            renderer = triggerTextHolder.GetChild(0).GetComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("Images/" + text);
            renderer.color = bgColor;
            triggerTextHolder.GetChild(1).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(2).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(3).GetComponent<SpriteRenderer>().color = textTargetColor;
            triggerTextHolder.GetChild(3).GetChild(0).GetComponent<SpriteRenderer>().color = borderColor;
        }
        else if (tile.triggerPlayer == PlayerType.LeftDiagonal)
        {
            // The left-diagonal cross trigger turns its text holder 90 degrees about Y and then
            // sets its own rotation on the letter sprite.
            trigger = Instantiate(GameManagerScript.instance.crossTrigger, Vector3.zero, Quaternion.identity);
            trigger.GetChild(0).GetComponent<MeshRenderer>().material.color = borderColor;                                      // Changing Border Color
            trigger.GetChild(1).GetComponent<SpriteRenderer>().color = fillTargetColor;                                              // Changing Background Color

            Transform triggerTextHolder = trigger.transform.GetChild(3);
            triggerTextHolder.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            triggerTextHolder.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(1).GetComponent<SpriteRenderer>().color = textTargetColor;
            triggerTextHolder.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().color = borderColor;
            Transform textElement = triggerTextHolder.GetChild(2);
            renderer = textElement.GetComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("Images/" + text);
            renderer.color = bgColor;
            textElement.localRotation = Quaternion.Euler(new Vector3(90, 180, -135));

        }
        else
        {
            // Any other player type, including RightDiagonal, gets the cross trigger without the
            // extra rotations.
            trigger = Instantiate(GameManagerScript.instance.crossTrigger, Vector3.zero, Quaternion.identity);
            trigger.GetChild(0).GetComponent<MeshRenderer>().material.color = borderColor;                                      // Changing Border Color
            trigger.GetChild(1).GetComponent<SpriteRenderer>().color = fillTargetColor;                                              // Changing Background Color

            Transform triggerTextHolder = trigger.transform.GetChild(3);
            triggerTextHolder.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>().color = bgColor;
            triggerTextHolder.GetChild(1).GetComponent<SpriteRenderer>().color = textTargetColor;
            triggerTextHolder.GetChild(1).GetChild(0).GetComponent<SpriteRenderer>().color = borderColor;
            Transform textElement = triggerTextHolder.GetChild(2);
            renderer = textElement.GetComponent<SpriteRenderer>();
            renderer.sprite = Resources.Load<Sprite>("Images/" + text);
            renderer.color = bgColor;

        }

        // The renderer is assigned in every branch above; the end-portal letter sprite is scaled
        // up by 2.64.
        if (tile.triggerTargetType == ElementType.EndPortal)
        {
            renderer.transform.localScale = new Vector3(2.64f, 2.64f, 2.64f);
        }
        trigger.SetParent(tile.transform);
        trigger.localPosition = new Vector3(0, 0.05f, 0);
        trigger.localScale = new Vector3(1, 1, 1);
        // The marker starts switched off, whatever the element state, and FeedTileDetail may
        // switch off the element itself afterwards.
        TileUtility.changeTriggerState(tile, false);
    }
    #endregion

    #region Broken
    /// <summary>
    /// Builds a broken tile from a pieces prefab in the theme tile colour, turned by a random
    /// multiple of 90 degrees, with random pieces destroyed; the tile's own surface is made clear
    /// so that only the remaining pieces show.
    /// </summary>
    void setBrokenTile(Tile tile)
    {
        GameObject brokenInner = Instantiate(GameManagerScript.instance.brokenPrefab.gameObject, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)));
        brokenInner.name = "broken";
        brokenInner.transform.SetParent(tile.transform);
        brokenInner.transform.localScale = Vector3.one;
        brokenInner.transform.localPosition = Vector3.zero;
        Color brokenColor = DataManager.getCurrentThemeColorWithName("game_tile");

        foreach (Transform child in brokenInner.transform)
        {
            child.GetComponent<MeshRenderer>().material.color = brokenColor;
        }

        int pieces = brokenInner.transform.childCount;

        // Random.Range with int bounds excludes the upper bound, so the turn is 0, 90, 180 or 270
        // degrees.
        brokenInner.transform.localRotation = Quaternion.Euler(new Vector3(0, Random.Range(0, 4) * 90, 0));

        // Destroy is deferred to the end of the frame, so childCount does not drop inside the loop
        // and the same index can be drawn more than once; up to 10 pieces are removed.
        for (int i = 0; i < 10; i++)
        {

            int pieceToRemove = Random.Range(0, pieces);
            Destroy(brokenInner.transform.GetChild(pieceToRemove).gameObject);
        }


        // The element materials and the tile colour are both cleared, and the first material is
        // set directly as well, so nothing shows beneath the pieces.
        TileUtility.setElementMaterials(tile, "");// we set bottom to clear so that nothing comes from bottom in broken
        tile.color = Color.clear;   // again to keep it clear
        tile.GetComponent<MeshRenderer>().materials[0].color = tile.color;

        tile.tileStatus = new TileStatus(true, true);
    }
    #endregion

    #region DirectionTile

    /// <summary>
    /// Instantiates the direction prefab on the tile and copies the eight direction flags onto it,
    /// showing one arrow child per set flag, or the stop plane for a Stop tile. Children 9 and 10
    /// take the border and background colours in every case.
    /// </summary>
    void setDirectionTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        Color textColor = DataManager.getCurrentThemeColorWithName("EndTriggerText");
        Color borderColor = DataManager.getCurrentThemeColorWithName("EndTriggerBorder");
        Color bgColor = DataManager.getCurrentThemeColorWithName("EndTriggerPattan");

        TileUtility.setElementMaterials(tile, "");
        DirectionTileType type = (DirectionTileType)tileData["directionTileType"];
        tile.directionTileType = type;
        GameObject directionPreFabRef = Instantiate(GameManagerScript.instance.directionTile.gameObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
        directionPreFabRef.transform.SetParent(tile.transform);
        directionPreFabRef.transform.localPosition = Vector3.zero;
        directionPreFabRef.transform.localScale = new Vector3(1, 1, 1);


        // For non-Stop tiles, index ends at the child of the last set flag in check order, and
        // counter counts the set flags.
        if (type != DirectionTileType.Stop)
        {
            int index = 0;
            int counter = 0;

            // The index values match the child order used below, going round from right: 0 right,
            // 1 bottomRight, 2 down, 3 bottomLeft, 4 left, 5 topLeft, 6 up, 7 topRight.
            if ((bool)tileData["up"])
            {
                index = 6;
                counter++;
            }
            if ((bool)tileData["down"])
            {
                index = 2;
                counter++;
            }
            if ((bool)tileData["left"])
            {
                index = 4;
                counter++;
            }
            if ((bool)tileData["right"])
            {
                index = 0;
                counter++;
            }
            if ((bool)tileData["topLeft"])
            {
                index = 5;
                counter++;
            }
            if ((bool)tileData["topRight"])
            {
                index = 7;
                counter++;
            }
            if ((bool)tileData["bottomLeft"])
            {
                index = 3;
                counter++;
            }
            if ((bool)tileData["bottomRight"])
            {
                index = 1;
                counter++;
            }

            tile.up = (bool)tileData["up"];
            tile.down = (bool)tileData["down"];
            tile.left = (bool)tileData["left"];
            tile.right = (bool)tileData["right"];
            tile.topLeft = (bool)tileData["topLeft"];
            tile.topRight = (bool)tileData["topRight"];
            tile.bottomLeft = (bool)tileData["bottomLeft"];
            tile.bottomRight = (bool)tileData["bottomRight"];

            // Each arrow child is shown exactly when its flag is set.
            directionPreFabRef.transform.GetChild(0).gameObject.SetActive(tile.right);
            directionPreFabRef.transform.GetChild(1).gameObject.SetActive(tile.bottomRight);
            directionPreFabRef.transform.GetChild(2).gameObject.SetActive(tile.down);
            directionPreFabRef.transform.GetChild(3).gameObject.SetActive(tile.bottomLeft);
            directionPreFabRef.transform.GetChild(4).gameObject.SetActive(tile.left);
            directionPreFabRef.transform.GetChild(5).gameObject.SetActive(tile.topLeft);
            directionPreFabRef.transform.GetChild(6).gameObject.SetActive(tile.up);
            directionPreFabRef.transform.GetChild(7).gameObject.SetActive(tile.topRight);

            // With one flag, for example only left, counter is 1 and index is 4, so arrow 4 is
            // coloured and moved to the tile centre; with several flags the arrows keep their
            // offset positions.
            if (counter == 1)// plane
            {
                Transform normalDirectionTile = directionPreFabRef.transform.GetChild(index);
                normalDirectionTile.GetComponent<MeshRenderer>().material.color = textColor;
                normalDirectionTile.localPosition = Vector3.zero;
            }
            else
            {
                // Colours every visible arrow; with no flags set, none are active and nothing is
                // coloured.
                for (int i = 0; i < 8; i++)
                {
                    Transform directionTile = directionPreFabRef.transform.GetChild(i);
                    if (directionTile.gameObject.activeSelf)
                        directionTile.GetComponent<MeshRenderer>().material.color = textColor;
                }
            }

        }
        else
        {
            // Child 8 is the stop plane, used only for the Stop type.
            Component plane = directionPreFabRef.transform.GetChild(8);
            plane.gameObject.SetActive(true);
            plane.GetComponent<MeshRenderer>().material.color = textColor;
        }

        // The border and background children are coloured for both Stop and directional tiles.
        directionPreFabRef.transform.GetChild(9).GetComponent<MeshRenderer>().material.color = borderColor;
        directionPreFabRef.transform.GetChild(10).GetComponent<MeshRenderer>().material.color = bgColor;
        tile.tileStatus = new TileStatus(false, true);
    }

    #endregion

    #region JumpingTile
    /// <summary>
    /// Builds a jump tile with a "J" text block, colour palette 2 when the stored colorIndex is 0
    /// and palette 4 otherwise, and records the grid position it jumps to.
    /// </summary>
    void setJumpingTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        int colorIndex = 4;
        if ((int)tileData["colorIndex"] == 0)
        {
            colorIndex = 2;
        }
        TileUtility.setElementMaterials(tile, "");

        tile.color = TileUtility.getTileColor(colorIndex, 1);

        TileUtility.setTileTextureColor(tile, 0, tile.color);

        TileUtility.setTextToTile(tile, "J", 50, 0.6f);
        // The destination is converted from the int array stored in the level data.
        tile.jumpDestinationGridPosition = DataManager.intArrayToVector2(tileData["jumpDestinationGridPosition"]);
        tile.tileStatus = new TileStatus(true, false);

        Color targetColor = TileUtility.getTileColor(colorIndex, 0);
        Transform textElement = tile.transform.Find("Text(Clone)");
        textElement.GetComponent<TextMesh>().color = targetColor;
        textElement.GetChild(2).GetComponent<MeshRenderer>().material.color = targetColor;
        textElement.GetChild(0).GetComponent<MeshRenderer>().material.color = TileUtility.getTileColor(colorIndex, 2);

        // making lines selse text looks complicated
        StartCoroutine(AnimatingLineController.instance.createLines(textElement.GetChild(1), 3.7f, true, 1.5f, TileUtility.getTileColor(colorIndex, 5), (bool)tileData["ElementState"]));
    }

    #endregion

    #region JumpDestination
    /// <summary>
    /// Marks a jump landing spot with a destination prefab laid flat and turned 45 degrees, in the
    /// same palette rule as the jump tile. It stores the grid position of the jump tile that leads
    /// here.
    /// </summary>
    void setJumpDestination(Tile tile, Dictionary<string, System.Object> tileData)
    {
        int colorIndex = 4;
        if ((int)tileData["colorIndex"] == 0)
        {
            colorIndex = 2;
        }
        // The marker is half scale and lifted 0.001 above the tile surface.
        GameObject jumpDestination = Instantiate(GameManagerScript.instance.jumpDestination.gameObject, Vector3.zero, Quaternion.Euler(new Vector3(90, 45, 0)));
        jumpDestination.transform.SetParent(tile.transform);
        jumpDestination.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        jumpDestination.transform.localPosition = new Vector3(0, 0.001f, 0);

        TileUtility.setElementMaterials(tile, "");

        tile.color = TileUtility.getTileColor(colorIndex, 1);

        TileUtility.setTileTextureColor(tile, 0, tile.color);
        tile.jumpTileGridPosition = DataManager.intArrayToVector2(tileData["jumpTileGridPosition"]);
        tile.tileStatus = new TileStatus(true, true);

        Color targetColor = TileUtility.getTileColor(colorIndex, 0);
        var main = jumpDestination.transform.GetChild(1).GetComponent<ParticleSystem>().main;
        main.startColor = targetColor;
        // The particle start colour is the opaque palette colour, while the mesh uses the same
        // colour at alpha 0.5.
        targetColor.a = 0.5f;
        jumpDestination.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = targetColor;
    }

    #endregion

    #region GodTile
    /// <summary>
    /// Builds the god tile from theme colours with a "G" text block. It converts the stored list of
    /// int-array positions into tile.godPoweredTiles, and draws lines in the text colour with the
    /// third createLines argument false, where the other text tiles pass true.
    /// </summary>
    void setGodTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        Color textColor = DataManager.getCurrentThemeColorWithName("GodTailText");
        Color borderColor = DataManager.getCurrentThemeColorWithName("GodTailBorder");
        Color bgColor = DataManager.getCurrentThemeColorWithName("GodTailBg");
        // The data must hold a List of int arrays; each entry becomes one Vector2 grid position.
        List<int[]> godPoweredTiles = (List<int[]>)tileData["godPoweredTiles"];
        tile.godPoweredTiles = new List<Vector2>();
        foreach (int[] tileLocation in godPoweredTiles)
        {
            tile.godPoweredTiles.Add(DataManager.intArrayToVector2(tileLocation));
        }
        TileUtility.setElementMaterials(tile, "");
        tile.color = bgColor;
        TileUtility.setTextToTile(tile, "G", 50, 0.6f);
        TileUtility.setTileTextureColor(tile, 0, tile.color);
        tile.tileStatus = new TileStatus(true, true);
        Transform textElement = tile.transform.Find("Text(Clone)");
        textElement.GetComponent<TextMesh>().color = textColor;
        textElement.GetChild(0).GetComponent<MeshRenderer>().material.color = borderColor;
        textElement.GetChild(2).GetComponent<MeshRenderer>().material.color = textColor;

        // making lines selse text looks complicated
        StartCoroutine(AnimatingLineController.instance.createLines(textElement.GetChild(1), 3.7f, false, 1.5f, textColor, (bool)tileData["ElementState"]));
    }

    #endregion

    #region SwapTile

    /// <summary>
    /// Builds a swap tile with an "S" text block and records the grid position of its pair; the
    /// stored colorIndex 0 gives palette 3, anything else palette 5.
    /// </summary>
    void setSwapTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        int colorIndex = 5;
        if ((int)tileData["colorIndex"] == 0)
        {
            colorIndex = 3;
        }
        TileUtility.setElementMaterials(tile, "");
        tile.color = TileUtility.getTileColor(colorIndex, 1);

        TileUtility.setTileTextureColor(tile, 0, tile.color);
        TileUtility.setTextToTile(tile, "S", 50, 0.6f);
        tile.swapPairGridPosition = DataManager.intArrayToVector2(tileData["swapPairGridPosition"]);
        tile.tileStatus = new TileStatus(true, true);

        Color targetColor = TileUtility.getTileColor(colorIndex, 0);
        Transform textElement = tile.transform.Find("Text(Clone)");
        textElement.GetComponent<TextMesh>().color = targetColor;
        textElement.GetChild(0).GetComponent<MeshRenderer>().material.color = TileUtility.getTileColor(colorIndex, 2);
        textElement.GetChild(2).GetComponent<MeshRenderer>().material.color = targetColor;
        // making lines selse text looks complicated
        StartCoroutine(AnimatingLineController.instance.createLines(textElement.GetChild(1), 3.7f, true, 1.5f, TileUtility.getTileColor(colorIndex, 5), (bool)tileData["ElementState"]));
    }

    #endregion

    #region  InterChangeTiles
    /// <summary>
    /// Stores the two player types the tile exchanges and colours the two halves of its marker with
    /// each type's first theme player colour.
    /// </summary>
    void setInterchangeTile(Tile tile, Dictionary<string, System.Object> tileData)
    {
        TileUtility.setElementMaterials(tile, "");
        tile.tileStatus = new TileStatus(true, false);
        tile.interchangePortalType1 = (PlayerType)tileData["interchangePortalType1"];
        tile.interchangePortalType2 = (PlayerType)tileData["interchangePortalType2"];
        GameObject interchangeInner = Instantiate(GameManagerScript.instance.interchange.gameObject, Vector3.zero, Quaternion.Euler(new Vector3(0, 0, 0)));
        interchangeInner.name = "Interchange";
        interchangeInner.transform.SetParent(tile.transform);
        interchangeInner.transform.GetChild(0).GetComponent<MeshRenderer>().material.color = getInterchangeColor(tile.interchangePortalType1);
        interchangeInner.transform.GetChild(1).GetComponent<MeshRenderer>().material.color = getInterchangeColor(tile.interchangePortalType2);
        interchangeInner.transform.localPosition = Vector3.zero;
        interchangeInner.transform.localScale = new Vector3(0.54f, 0.54f, 0.54f);
        // The position is added to the list that createLevel made new for this level.
        interChangeTiles.Add(tile.gridPosition);
    }
    #endregion

    #region End Portal
    /// <summary>
    /// Gives the tile the "E" element material and the endPortalBg colour, makes its second
    /// material clear, and moves the shared book particle onto it and plays it. With more than one
    /// end portal, the particle ends on whichever tile is set up last.
    /// </summary>
    void setEndPortal(Tile tile)
    {
        TileUtility.setElementMaterials(tile, "E");
        tile.color = DataManager.getCurrentThemeColorWithName("endPortalBg");
        TileUtility.setTileTextureColor(tile, 0, tile.color);
        tile.GetComponent<MeshRenderer>().materials[1].color = Color.clear;
        tile.tileStatus = new TileStatus(true, false);
        // createTileMap hides and detaches this particle on reuse, so it is shown again only here.
        GameManagerScript.instance.bookParticle.gameObject.SetActive(true);
        GameManagerScript.instance.bookParticle.SetParent(tile.transform);
        GameManagerScript.instance.bookParticle.localScale = Vector3.one;
        GameManagerScript.instance.bookParticle.localPosition = new Vector3(0, 0.05f, 0);
        GameManagerScript.instance.bookParticle.GetComponent<ParticleSystemRenderer>().material.color = DataManager.getCurrentThemeColorWithName("endPortalParticle1");
        GameManagerScript.instance.bookParticle.GetComponent<ParticleSystem>().DOPlay();
    }

    #endregion

    /// <summary>
    /// Returns entry 0 of the theme colour list stored for the given player type.
    /// </summary>
    Color getInterchangeColor(PlayerType type) // To set interchange tile color
    {
        return DataManager.currentThemePlayers[type][0];
    }
    #endregion


    #region Players

    /// <summary>
    /// Creates the pooled player objects on the first level only, then rebuilds playersDict from
    /// the level's player details in order.
    /// </summary>
    void iteratePlayers()
    {
        // here create the player gameObjects only once as said

        if (!isLevelAlreadyCreated)
        {
            createPlayerGameObjects();
        }
        // Cleared before refilling because Dictionary.Add throws on a key that already exists.
        playersDict.Clear();
        for (int j = 0; j < currentLevel.playerDetails.Count; j++)
        {
            List<System.Object> playerDetail = currentLevel.playerDetails[j];
            createPlayer(playerDetail);
        }

    }

    /// <summary>
    /// Places one root player and its stack. Each detail is [grid position as int array,
    /// PlayerType, List of stacked PlayerTypes]. Every type, root or stacked, is added to
    /// playersDict, so a type may appear only once per level.
    /// </summary>
    void createPlayer(List<System.Object> playerDetail)
    {

        // Index 0 is the grid position, index 1 the root type and index 2 the stacked types.
        Vector2 gridPosition = DataManager.intArrayToVector2(playerDetail[0]);
        PlayerType type = (PlayerType)playerDetail[1];
        List<PlayerType> stackedPlayers = new List<PlayerType>();

        stackedPlayers.AddRange((List<PlayerType>)playerDetail[2]);

        Vector3 position = PlayerUtility.instance.GetPlayerTransformPosition(gridPosition);
        // Keeps the root player's height as a shared reference value; each root player overwrites
        // it, so the last one placed wins.
        PlayerUtility.instance.playerY = position.y;// default player position so that we can access fro some where for negated cases etc

        Player player = PlayerUtility.instance.getPlayerFromParent(GameManagerScript.instance.playerHolder, type);
        player.transform.position = position;
        player.transform.localScale = PlayerUtility.instance.GetPlayerScale(0);
        player.currentGridPosition = gridPosition;
        // The material's _Alpha is set to 0, so players start invisible.
        player.GetComponent<MeshRenderer>().material.SetFloat("_Alpha", 0);

		// Shadow and glow exist only outside power-save mode, where createPlayerGameObjects and
		// SetupPlayer create or assign them; in power-save mode these calls would have nothing to
		// act on.
		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			player.topGlowPlane.DOFade(0, 0);
			player.buttomGlowPlane.gameObject.SetActive(false);
			player.shadow.DOFade(0, 0);
		}
        player.stackedPlayers = stackedPlayers;
        // Only the root player keeps an enabled collider; it is resized before being enabled.
        playersDict.Add(type, player);
        PlayerUtility.instance.UpdatePlayerColliderSize(player);
        player.GetComponent<BoxCollider>().enabled = true;
        // set standing player
        TileUtility.setStandingPlayerType(gridPosition, type);

        // Creating player stack here
        for (int i = 0; i < stackedPlayers.Count; i++)
        {
            // Stack levels start at 1, and level k sits k player heights above the root, offset on
            // x and z by getAdjustFactor(k) and scaled by GetPlayerScale(k); for example the
            // second stacked player is 2 * playerHeight above the root.
            int k = i + 1;
            float adjustFactor = PlayerUtility.instance.getAdjustFactor(k);
            Vector3 pos = new Vector3(player.transform.position.x + adjustFactor, player.transform.position.y + (PlayerUtility.instance.playerHeight * k), player.transform.position.z + adjustFactor);
            Player stackedPlayer = PlayerUtility.instance.getPlayerFromParent(GameManagerScript.instance.playerHolder, stackedPlayers[i]);
            stackedPlayer.currentGridPosition = gridPosition;
            stackedPlayer.transform.position = pos;
            stackedPlayer.transform.localScale = PlayerUtility.instance.GetPlayerScale(k);
            stackedPlayer.stackedPlayers = new List<PlayerType>();  // only root player have this stack 
            stackedPlayer.GetComponent<MeshRenderer>().materials[0].SetFloat("_Alpha", 0);
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                stackedPlayer.topGlowPlane.DOFade(0, 0);
                stackedPlayer.shadow.DOFade(0, 0);
                stackedPlayer.buttomGlowPlane.gameObject.SetActive(false);
            }
            // Stacked players cannot be hit directly, so taps reach only the root of a stack.
            stackedPlayer.GetComponent<BoxCollider>().enabled = false; // stated player can't be collided
            PlayerUtility.instance.UpdatePlayerColliderSize(stackedPlayer);
            // A stacked type that is already in the dictionary, as a root or in another stack,
            // makes Add throw.
            playersDict.Add(stackedPlayers[i], stackedPlayer); // adding player in conditional dictionnary
        }
    }
    /// <summary>
    /// Instantiates one player object per PlayerType other than None under playerHolder. Outside
    /// power-save mode it adds a bottom glow plane; in power-save mode it destroys the Shadow and
    /// glow children. It then configures each player and deactivates it.
    /// </summary>
    void createPlayerGameObjects()
    {

        /////thus just once we are creating player gameobject////

        foreach (PlayerType type in System.Enum.GetValues(typeof(PlayerType)))
        {
            // PlayerType.None has no object, so playersDict can never hold it.
            if (type != PlayerType.None)
            {

                // creating player prefab and storing her ref in playersDict dict
                GameObject playerPreFabRef = Instantiate(GameManagerScript.instance.playerPrefab.gameObject, Vector3.zero, Quaternion.Euler(new Vector3(-90, 0, 0)));
                // playerHeight comes from the world-space bounds of each freshly instantiated
                // player, which is turned -90 degrees on X; the last type in the loop sets the
                // final value.
                PlayerUtility.instance.playerHeight = playerPreFabRef.GetComponent<Renderer>().bounds.size.y;
                playerPreFabRef.transform.SetParent(GameManagerScript.instance.playerHolder);

                Player player = playerPreFabRef.GetComponent<Player>();
				// The bottom glow plane is parented to playerHolder, not to the player, and is
				// tinted with the player's first colour.
				if (!GameManagerScript.instance.powerSaveModeOn)
				{
					GameObject buttomGlowPlane = Instantiate(GameManagerScript.instance.glowPlanePrefab.gameObject, Vector3.zero, Quaternion.Euler(Vector3.zero));
					buttomGlowPlane.transform.SetParent(GameManagerScript.instance.playerHolder);
					buttomGlowPlane.GetComponent<MeshRenderer>().material.color = PlayerUtility.instance.getPlayerColor(type, 0);
					player.buttomGlowPlane = buttomGlowPlane.transform;
				}
				else
				{
					Destroy(playerPreFabRef.transform.Find("Shadow").gameObject);
					Destroy(playerPreFabRef.transform.Find("glow").gameObject);
				}
				player.type = type;
                SetupPlayer(player); // set player rotation and other core things
                // Pooled players start hidden until getPlayerFromParent brings them into a level.
                playerPreFabRef.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Gives a pooled player its name, rotation, arrow placement and material by type. Outside
    /// power-save mode it also caches the shadow and glow materials. The name chosen here is also
    /// the key for the material loaded at the end.
    /// </summary>
    void SetupPlayer(Player player)
    {
        PlayerType type = player.type;
        Color arrowColor = PlayerUtility.instance.getPlayerColor(player.type, 0);
        // Arrows start fully transparent.
        arrowColor.a = 0; // set by default invisible arrow before tapping
        Transform leftArrow = player.transform.Find("Arrow<");
        Transform RightArrow = player.transform.Find("Arrow>");
		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			player.shadow = player.transform.Find("Shadow").GetComponent<MeshRenderer>().material;
			player.topGlowPlane = player.transform.Find("glow").GetComponent<MeshRenderer>().material;
		}

		// Horizontal and RightDiagonal players are turned 90 degrees about Y. Vertical and
		// LeftDiagonal keep their instantiation rotation and instead move their shadow. The
		// diagonal types share one pair of arrow placements, and Horizontal and Vertical share
		// another.
		switch (type)
        {

            case PlayerType.Horizontal:
                player.name = "Horizontal";
                player.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
                leftArrow.transform.localPosition = new Vector3(0, 0.14f, 1.01f);
                leftArrow.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
                RightArrow.transform.localPosition = new Vector3(0, -0.14f, 1.01f);
                RightArrow.transform.localRotation = Quaternion.Euler(new Vector3(270, -180, 0));

                break;
            case PlayerType.Vertical:
                {
                    player.name = "Vertical";
                    Transform shadow = player.transform.Find("Shadow");
                    shadow.localPosition = new Vector3(-0.21f, 0.01f, -1);
                    shadow.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
                    leftArrow.transform.localPosition = new Vector3(0, 0.14f, 1.01f);
                    leftArrow.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
                    RightArrow.transform.localPosition = new Vector3(0, -0.14f, 1.01f);
                    RightArrow.transform.localRotation = Quaternion.Euler(new Vector3(270, -180, 0));
                }
                break;
            case PlayerType.RightDiagonal:
                player.transform.localRotation = Quaternion.Euler(new Vector3(-90, 90, 0));
                player.name = "RightDiagonal";
                leftArrow.transform.localPosition = new Vector3(0.1f, 0.1f, 1.01f);
                leftArrow.transform.localRotation = Quaternion.Euler(new Vector3(135, 90, 90));
                RightArrow.transform.localPosition = new Vector3(-0.1f, -0.1f, 1.01f);
                RightArrow.transform.localRotation = Quaternion.Euler(new Vector3(-135, -90, -90));
                break;
            case PlayerType.LeftDiagonal:
                {
                    // LeftDiagonal uses a fixed arrow colour in place of the player colour, still
                    // at zero alpha.
                    arrowColor = new Color(0, 0.6627451f, 0.20392157f, 0);
                    player.name = "LeftDiagonal";
                    Transform shadow = player.transform.Find("Shadow");
                    shadow.localPosition = new Vector3(-0.22f, 0.01f, -1);
                    shadow.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));
                    leftArrow.transform.localPosition = new Vector3(0.1f, 0.1f, 1.01f);
                    leftArrow.transform.localRotation = Quaternion.Euler(new Vector3(135, 90, 90));
                    RightArrow.transform.localPosition = new Vector3(-0.1f, -0.1f, 1.01f);
                    RightArrow.transform.localRotation = Quaternion.Euler(new Vector3(-135, -90, -90));
                }
                break;
        }

        leftArrow.GetComponent<MeshRenderer>().material.color = arrowColor;
        RightArrow.GetComponent<MeshRenderer>().material.color = arrowColor;

        // Loads the material named after the player with a trailing underscore, for example
        // "PlayersMaterial/Horizontal_"; a type missing from the switch keeps its prefab name.
        Material playerMaterial = Resources.Load("PlayersMaterial/" + player.name + "_") as Material;
        // Render queue 3000 is Unity's Transparent queue, so the player draws in the transparent
        // pass; the material then replaces the renderer's whole materials array.
        playerMaterial.renderQueue = 3000;
        player.gameObject.GetComponent<MeshRenderer>().materials = new Material[1] { playerMaterial };
    }

    #endregion

}
