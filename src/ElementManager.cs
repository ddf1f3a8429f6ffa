using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ElementManager : MonoBehaviour {
    /// <summary>
    /// Only the first instance is kept; later ones leave the static untouched.
    /// </summary>
    public static ElementManager instance;   // Singleton pattern

    private void Awake() {
        if (instance == null) {
            instance = this;
        }
    }

    #region FLIP_PORTAL

    // Logic when player stepped on flip element.
    public void flip(Player player, Tile tile) {

        Vector2 oldGridPosition = player.currentGridPosition;
        List<PlayerType> stackedPlayers = new List<PlayerType>();
        // Copied so the reorder inside the callback leaves the flipping player's own list alone
        // until it is cleared.
        stackedPlayers.AddRange(player.stackedPlayers);//Copy all stacked player to local list.
        //Check are there any player stacked above player who used flip portal.
        if (stackedPlayers.Count != 0) {

            if (!GameManagerScript.instance.powerSaveModeOn) {
                player.shadow.DOFade(0, 0.1f);//Hide  shadow when flip animation is playing.
            }
            List<Player> targets = new List<Player>();

            targets.Add(player); //Add playing player in flip list.
            foreach (PlayerType type in stackedPlayers) {
                targets.Add(PlayerUtility.instance.getPlayer(type));
            }


            // After the flip the stack turns upside down: the top pawn becomes the base and
            // carries the rest, with the old base last.
            TweenAnimations.instance.CreateFlipTween(targets).AppendCallback(() => {
                TweenAnimations.instance.RemoveAllChildrenFromParent();//Notify stackedPlayers sequance to stopped moving them.
                player.stackedPlayers.Clear();//Clear player who used flip portal stacked players.
                PlayerUtility.instance.UpdatePlayerColliderSize(player);//Resize player collider.
                player.gameObject.GetComponent<BoxCollider>().enabled = false;//Disabling flip playing player collider.
                // Reversed so the top pawn moves to index 0, on the assumption that stackedPlayers
                // runs from bottom to top.
                stackedPlayers.Reverse();//Reverse stacked player list.
                Player topPawn = LevelManager.instance.playersDict[stackedPlayers[0]];//Get player on top of flip playing player.
                stackedPlayers.RemoveAt(0);//Remove player on top of flip playing player from list.
                stackedPlayers.Add(player.type);//Add flip playing player to list.
                topPawn.stackedPlayers = stackedPlayers;//Set list to the player on top of flip playing player.
                topPawn.gameObject.GetComponent<BoxCollider>().enabled = true;//Enabling player on top of flip playing player collider.
                PlayerUtility.instance.UpdatePlayerColliderSize(topPawn);//Resize player on top of flip playing player collider.
                PlayerUtility.instance.updatePlayerGridPosition(topPawn, tile);//Update player grid position.
                // Uses the position saved before currentGridPosition changed at the end of this
                // method.
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);
                //Display shadow of player who is on top of flip playing player.
                if (!GameManagerScript.instance.powerSaveModeOn) {
                    topPawn.shadow.DOFade(.63f, 0.1f);
                }
                InputManager.clickAllow = true;//Enable user input.
            });
        }
        else if (!HintManager.instance.hintMode) {//Check is not have any hint sequance playing
            List<Player> targets = new List<Player>();
            targets.Add(player);//Add playing player in flip list.
            PathManager.clearBoxColliderTrigger(player, oldGridPosition);
            //Execute flip sequnace for player who used the portal.
            TweenAnimations.instance.CreateFlipTween(targets).AppendCallback(() => {
                player.transform.SetParent(GameManagerScript.instance.playerHolder);
                InputManager.clickAllow = true;//Enable user input.
            });
        }
        else {
            PathManager.clearBoxColliderTrigger(player, oldGridPosition);
            InputManager.clickAllow = true; //Enable user input.
        }
        // This runs at once, before any flip callback, so callbacks see the new position.
        player.currentGridPosition = tile.gridPosition;
    }

    #endregion FLIP_PORTAL

    #region JUMP_PORTAL

    //Logic whenplayer step on jump portal.
    public void jump(Player player, Tile tile) {

        //Check is chcter is on top of another player.
        if (player.stackedPlayers.Count == 0) {
            StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));
        }
        Vector2 oldGridPosition = player.currentGridPosition;
        Tile destinationTile = TileUtility.getTileForGridPosition(tile.jumpDestinationGridPosition);
        // The start tile is cleared before the jump so nothing sees the pawn on two tiles.
        tile.standingPlayerType = PlayerType.None;

        //If jump desination tile is not stacked.
        if (destinationTile.standingPlayerType == PlayerType.None) {

            //Move character from old grid position to new grid position
            TweenAnimations.instance.CreateJumpAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(tile.jumpDestinationGridPosition), 0).AppendCallback(() => {
                PlayerUtility.instance.updatePlayerGridPosition(player, destinationTile);//Update player grid position.
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
                InputManager.clickAllow = true;//Enable user input.

                //Check is player on top of another player
                if (player.stackedPlayers.Count == 0) {
                    StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
                }
            });
        }
        else {
            List<PlayerType> stackPlayers = new List<PlayerType>();
            stackPlayers.Add(player.type);
            stackPlayers.AddRange(player.stackedPlayers);
            // Recorded so undo knows how many pawns joined the other stack, the jumper and all it
            // carries.
            UndoManager.instance.currentMove.stackCount = player.stackedPlayers.Count + 1;
            Player destinationTilePlayer = LevelManager.instance.playersDict[destinationTile.standingPlayerType];
            //Check is player on top of another player
            if (destinationTilePlayer.stackedPlayers.Count == 0) {
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(destinationTilePlayer));
            }
            // The last argument is the landing height in pawns: 0 on an empty tile, otherwise the
            // other stack's size plus its base.
            TweenAnimations.instance.CreateJumpAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(tile.jumpDestinationGridPosition), destinationTilePlayer.stackedPlayers.Count + 1).AppendCallback(() => {
                PlayerUtility.instance.stack(destinationTilePlayer, stackPlayers);
                // The base pawn's list is cleared only after stack() has copied its types across.
                player.stackedPlayers.Clear();
                PlayerUtility.instance.UpdatePlayerColliderSize(player);//Resize player collider
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
                InputManager.clickAllow = true;//Enable user input.
            });
        }
    }

    #endregion JUMP_PORTAL


    #region SPLIT_PORTAL

    //Logic whenplayer step on split portal.
    public void pillar(Player player, Tile playerPreviousTile) {
        // The pawn leaves its tile before the split and is re-registered on its new tile in each
        // callback.
        TileUtility.getTileForGridPosition(player.currentGridPosition).standingPlayerType = PlayerType.None;

        //Split first player from the stacked players
        List<PlayerType> stackPlayers = new List<PlayerType>();
        stackPlayers.AddRange(player.stackedPlayers);

        Vector2 oldGridPosition = playerPreviousTile.gridPosition;
        Vector2 currentGridPosition = player.currentGridPosition;

        // Unit step from the previous tile to this one on each axis; previousTile is one step
        // back, nextTile one step ahead.
        int x = oldGridPosition.x == currentGridPosition.x ? 0 : oldGridPosition.x < currentGridPosition.x ? 1 : -1;
        int y = oldGridPosition.y == currentGridPosition.y ? 0 : oldGridPosition.y < currentGridPosition.y ? 1 : -1;

        Vector2 dir = new Vector2(x, y);

        Tile previousTile = TileUtility.getTileForGridPosition(currentGridPosition - dir);
        Vector2 destinationPosition = dir + currentGridPosition;
        Tile nextTile = TileUtility.getTileForGridPosition(destinationPosition);

        //Player character is alone
        if (stackPlayers.Count == 0) {
            SoundManager.instance.playOnePlayerInPillarSound();
            TweenAnimations.instance.CreateSplitterAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), 1).AppendCallback(() => {
                PlayerUtility.instance.updatePlayerGridPosition(player, previousTile);
                UndoManager.instance.currentMove.action = false;
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
                InputManager.clickAllow = true;//Enable user input.
            });
            return;
        }
        if (nextTile != null && nextTile.tileStatus.isPlayerCanStay) {
            //If player not have any tile.
            if (nextTile.tileElementType == ElementType.None || nextTile.tileElementType == ElementType.BrokenTile || nextTile.tileElementType == ElementType.GodTile || nextTile.tileElementType == ElementType.Flip) {
                //If next tile not stacked.
                if (nextTile.standingPlayerType == PlayerType.None) {
                    SoundManager.instance.playPillarSound();
                    TweenAnimations.instance.CreateSplitterAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), PlayerUtility.instance.GetPlayerTransformPosition(nextTile.gridPosition), 0).AppendCallback(() => {
                        // Index 0 is the pawn just above the base; it becomes the new base with
                        // the rest still on top.
                        Player previousPlayer = LevelManager.instance.playersDict[stackPlayers[0]];
                        stackPlayers.RemoveAt(0);
                        previousPlayer.stackedPlayers = stackPlayers;

                        if (!GameManagerScript.instance.powerSaveModeOn) {
                            previousPlayer.shadow.DOFade(0.63f, 0.1f);//Diplay hided shadow.
                        }
                        player.stackedPlayers.Clear();
                        previousPlayer.gameObject.GetComponent<BoxCollider>().enabled = true;//Enable moved player collider.
                        PlayerUtility.instance.UpdatePlayerColliderSize(previousPlayer);//Resize top player collider.
                        PlayerUtility.instance.UpdatePlayerColliderSize(player);//Resize moved player collider.
                        PlayerUtility.instance.updatePlayerGridPosition(previousPlayer, nextTile);
                        PlayerUtility.instance.updatePlayerGridPosition(player, previousTile);
                        PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.

                        UndoManager.instance.currentMove.action = true;
                        InputManager.clickAllow = true;//Enable user input.
                        StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
                        if (previousPlayer.stackedPlayers.Count == 0) {
                            StartCoroutine(PlayerUtility.instance.playArrowSeq(previousPlayer));
                        }
                    });
                }
                else {
                    Player nextTilePlayer = LevelManager.instance.playersDict[nextTile.standingPlayerType];
                    SoundManager.instance.playPillarSound();
                    // Landing height is the target stack's size plus its base, as in jump.
                    TweenAnimations.instance.CreateSplitterAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), PlayerUtility.instance.GetPlayerTransformPosition(nextTile.gridPosition), nextTilePlayer.stackedPlayers.Count + 1).AppendCallback(() => {
                        PlayerUtility.instance.stack(nextTilePlayer, stackPlayers);
                        player.stackedPlayers.Clear();

                        PlayerUtility.instance.UpdatePlayerColliderSize(player);
                        PlayerUtility.instance.updatePlayerGridPosition(player, previousTile);
                        // Counts every pawn carried over, for undo.
                        UndoManager.instance.currentMove.stackCount = stackPlayers.Count;

                        UndoManager.instance.currentMove.action = true;
                        PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
                        InputManager.clickAllow = true;//Enable user input.
                        StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
                    });
                }
                return;
            }
        }
        //Player will split but he can't go ahead so he will return at his previous position alone.
        TweenAnimations.instance.CreateSplitterAnimation(player, PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), PlayerUtility.instance.GetPlayerTransformPosition(previousTile.gridPosition), 1).AppendCallback(() => {
            PlayerUtility.instance.updatePlayerGridPosition(player, previousTile);
            UndoManager.instance.currentMove.action = true;
            PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
            InputManager.clickAllow = true;//Enable user input.
        });
    }

    #endregion SPLIT_PORTAL


    #region SWAP_PORTAL

    // Logic whenplayer step on swap portal.
    public void swap(Player player, Tile tile) {

        Vector2 oldGridPosition = player.currentGridPosition;
        // With nobody on the pair tile, the swap only highlights that tile and the pawn stays.
        Tile swapPairTile = TileUtility.getTileForGridPosition(tile.swapPairGridPosition);
        //Check is tile stacked
        if (swapPairTile.standingPlayerType != PlayerType.None) {
            Player anotherPlayer = PlayerUtility.instance.getPlayer(swapPairTile.standingPlayerType);
            if (anotherPlayer.stackedPlayers.Count == 0) {
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(anotherPlayer));
            }
            if (player.stackedPlayers.Count == 0) {
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));
            }
            TweenAnimations.instance.stopHighlight(tile, false, true);
            TweenAnimations.instance.CreateSwapAnimation(player, anotherPlayer).AppendCallback(() => {
                // Pawns are unparented before the grid update so their stacks move as a group.
                TweenAnimations.instance.DeparentAndDestroy(player);
                TweenAnimations.instance.DeparentAndDestroy(anotherPlayer);
                PlayerUtility.instance.updatePlayerGridPosition(player, swapPairTile);
                PlayerUtility.instance.updatePlayerGridPosition(anotherPlayer, tile);
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
                InputManager.clickAllow = true;//Enable user input.
                if (anotherPlayer.stackedPlayers.Count == 0) {
                    StartCoroutine(PlayerUtility.instance.playArrowSeq(anotherPlayer));
                }
                if (player.stackedPlayers.Count == 0) {
                    StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
                }
            });
        }
        else {
            TweenAnimations.instance.startHighlight(swapPairTile, true, true);
            PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
            InputManager.clickAllow = true;//Enable user input.
        }
    }

    #endregion SWAP_PORTAL


    #region REVERSE_PORTAL
    // Logic whenplayer step on reverse portal.
    public void interchange(Player player, Tile tile) {
        // Marked used at once so the tile is not fired again while the animation plays.
        tile.interchangeUsed = true;
        Vector2 oldGridPosition = player.currentGridPosition;
        Player player1 = PlayerUtility.instance.getPlayer(tile.interchangePortalType1);
        Player player2 = PlayerUtility.instance.getPlayer(tile.interchangePortalType2);
        StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player1));
        StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player2));
        tile.transform.Find("Interchange").gameObject.SetActive(false);
        // The two pawns may sit anywhere, inside stacks or not, so each tile's record is patched
        // on its own side.
        TweenAnimations.instance.CreateInterchangeAnimation(player1, player2).AppendCallback(() => {

            // Get tile of interchanging players.
            Tile p1Tile = TileUtility.getTileForGridPosition(player1.currentGridPosition);
            Tile p2Tile = TileUtility.getTileForGridPosition(player2.currentGridPosition);

            // Read before any change, since the branches below rewrite standingPlayerType.
            PlayerType p1TileType = p1Tile.standingPlayerType;
            PlayerType p2TileType = p2Tile.standingPlayerType;

            Player p1TilePlayer = PlayerUtility.instance.getPlayer(p1Tile.standingPlayerType);
            Player p2TilePlayer = PlayerUtility.instance.getPlayer(p2Tile.standingPlayerType);

            BoxCollider player1BC = player1.transform.GetComponent<BoxCollider>();
            BoxCollider player2BC = player2.transform.GetComponent<BoxCollider>();

            // Colliders are swapped as well, since each collider size reflects the stack at the
            // pawn's old place.
            Vector3 p1Size = player1BC.size;
            Vector3 p2Size = player2BC.size;

            Vector3 p1Center = player1BC.center;
            Vector3 p2Center = player2BC.center;

            bool p1Enable = player1BC.enabled;
            bool p2Enable = player2BC.enabled;

            player1BC.size = p2Size;
            player2BC.size = p1Size;

            player1BC.center = p2Center;
            player2BC.center = p1Center;

            player1BC.enabled = p2Enable;
            player2BC.enabled = p1Enable;

            //Swap player 1 and player 2 from grids. 
            if (p1TileType == player1.type) {
                p1Tile.standingPlayerType = player2.type;
            }
            else {
                if (p1TilePlayer.stackedPlayers.Contains(player1.type)) {
                    p1TilePlayer.stackedPlayers[p1TilePlayer.stackedPlayers.IndexOf(player1.type)] = player2.type;
                }
            }

            if (p2TileType == player2.type) {
                p2Tile.standingPlayerType = player1.type;
            }
            else {
                if (p2TilePlayer.stackedPlayers.Contains(player2.type)) {
                    p2TilePlayer.stackedPlayers[p2TilePlayer.stackedPlayers.IndexOf(player2.type)] = player1.type;
                }
            }

            // Swap stacking data.
            List<PlayerType> stackingData = player1.stackedPlayers;
            player1.stackedPlayers = player2.stackedPlayers;
            player2.stackedPlayers = stackingData;

            player1.currentGridPosition = p2Tile.gridPosition;
            player2.currentGridPosition = p1Tile.gridPosition;

            // Shadow and arrows come back only for a pawn that ends up not under another.
            if (!PlayerUtility.instance.isStacked(player1)) {
                if (!GameManagerScript.instance.powerSaveModeOn) {
                    player1.shadow.DOFade(0.63f, 0.2f);
                }
                if (player1.stackedPlayers.Count == 0) {
                    StartCoroutine(PlayerUtility.instance.playArrowSeq(player1));
                }
            }

            if (!PlayerUtility.instance.isStacked(player2)) {
                if (!GameManagerScript.instance.powerSaveModeOn) {
                    player2.shadow.DOFade(0.63f, 0.2f);
                }
                if (player2.stackedPlayers.Count == 0) {
                    StartCoroutine(PlayerUtility.instance.playArrowSeq(player2));
                }
            }

            tile.elementState = false;
            // After use the tile turns into a plain walkable one.
            tile.tileStatus = new TileStatus(true, true);
            PathManager.clearBoxColliderTrigger(player, oldGridPosition);//Clear impacted collider for player jump.
            InputManager.clickAllow = true; //Enable user input.
            UndoManager.instance.currentMove.action = true;

        });
    }
    #endregion REVERSE_PORTAL

    #region BREAKED
    // Logic when player step on broken portal.
    public void broke(Tile tile) {
        SoundManager.instance.playBrokenSound();
        //Deactive collider.
        tile.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
        //Deactive walkable status.
        tile.tileStatus = new TileStatus(false, false);
        //Execute broken pieces seq.
        foreach (Transform child in tile.transform.Find("broken")) {
            if (child.gameObject.activeSelf) {
                Vector3 childScale = child.transform.localScale;
                // Each piece shrinks after a random delay, then is hidden and rescaled to its old
                // size so undo can show it again.
                child.DOScale(Vector3.zero, 0.5f).SetDelay(UnityEngine.Random.Range(0.2f, 0.4f)).OnComplete(() => { child.gameObject.SetActive(false); child.localScale = childScale; });
                child.DOShakePosition(0.7f, 1.0f, 10);
            }
        }
        // Saved so undo can rebuild this tile.
        UndoManager.instance.currentMove.listOfActions.Add(tile.gridPosition);
    }
    #endregion BREAKED

    #region END_PORTAL
    //Logic whenplayer step on end portal.
    public void endPortal(Player player, Tile tile) {
        Vector2 oldGridPosition = player.currentGridPosition;

        //Check is player on top of another player
        if (player.stackedPlayers.Count == 0) {
            StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));
            if (UndoManager.instance.highlightUndoThisLevel) {

                UndoManager.instance.highLightUndoButton();
            }
        }

        // Finished when everyone already out plus this stack, the base and all it carries, makes
        // up every pawn.
        bool levelFinished = LevelManager.instance.playersDict.Count == LevelManager.instance.finishedPlayersCount + player.stackedPlayers.Count + 1;
        // The final exit and hint runs wait for the animation; otherwise the pawn leaves at once
        // and input is freed before it ends.
        if (HintManager.instance.hintMode || levelFinished) {
            TweenAnimations.instance.CreateBookAnimation(player, levelFinished).AppendCallback(() => {

                //Game end seqence
                if (GameManagerScript.instance.endLevel) {
                    GameManagerScript.instance.gameFinished();
                    return;
                }

                //Remove children from parent.
                TweenAnimations.instance.RemoveAllChildrenFromParent();

                //Player was not stacked.
                tile.standingPlayerType = PlayerType.None;
                player.gameObject.SetActive(false);
                TileUtility.checkInterchange(player.type, false);

                foreach (PlayerType type in player.stackedPlayers) {
                    PlayerUtility.instance.getPlayer(type).gameObject.SetActive(false);
                    TileUtility.checkInterchange(type, false);
                }

                //Check is player alreadyfinished.
                if (!LevelManager.instance.finishedPlayer.Contains(player)) {
                    LevelManager.instance.finishedPlayer.Add(player);
                    // The whole stack counts as finished, matching the levelFinished total.
                    LevelManager.instance.finishedPlayersCount += player.stackedPlayers.Count + 1;
                    PathManager.clearBoxColliderTrigger(player, oldGridPosition);
                    if (levelFinished) {
                        StartCoroutine(AdManagerScript.instance.checkInterstitial());//Verify to show interstitial ad.        
                                                                                     //If hint mode is active
                        if (HintManager.instance.hintMode) {
                            // Child 2 is taken to be the hint marker on the exit tile.
                            tile.transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
                            HintManager.instance.hintMode = false;
                            GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>().blocksRaycasts = true;
                            HintManager.instance.stopAnimation();
                        }
                        GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;
                        GameManagerScript.instance.levelDone();
                    }
                    else {
                        InputManager.clickAllow = true; //Enable user input.
                    }
                }
            });
        }
        else {
            // Undo is blocked until the exit animation has hidden the pawns.
            UndoManager.instance.undoOff = true;
            player.GetComponent<BoxCollider>().enabled = false;
            tile.standingPlayerType = PlayerType.None;
            TileUtility.checkInterchange(player.type, false);
            foreach (PlayerType type in player.stackedPlayers) {
                TileUtility.checkInterchange(type, false);
            }
            //Check is player alreadyfinished.
            if (!LevelManager.instance.finishedPlayer.Contains(player)) {
                LevelManager.instance.finishedPlayer.Add(player);
                LevelManager.instance.finishedPlayersCount += player.stackedPlayers.Count + 1;
                PathManager.clearBoxColliderTrigger(player, oldGridPosition);
            }
            InputManager.clickAllow = true; //Enable user input.


            TweenAnimations.instance.CreateBookAnimation(player, levelFinished).AppendCallback(() => {
                foreach (PlayerType type in player.stackedPlayers) {
                    PlayerUtility.instance.getPlayer(type).gameObject.SetActive(false);
                }
                TweenAnimations.instance.RemoveAllChildrenFromParent();
                player.gameObject.SetActive(false);
                UndoManager.instance.undoOff = false;
            });
        }
    }
    #endregion END_PORTAL

}
