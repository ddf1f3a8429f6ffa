/*
 * Builds DOTween sequences for most visual transitions in a grid puzzle: players moving, stacking,
 * splitting, jumping, flipping, swapping and exchanging places; tiles and players sliding into or
 * out of a level; path, selection and element highlights; and panel fades. Most methods build a
 * Sequence and return it so the caller can chain it or wait on it. A few start effects directly
 * instead: particles, letter fades and highlight fades. Awake publishes a single instance through
 * a static field, and this object's own transform is reused as a holder that players are parented
 * to during moves and flips. The selectTileSeq and deSelectTileSeq fields let tileSelect and
 * tileDeselect kill each other's running tween, and many glow, shadow and particle steps are
 * skipped when GameManagerScript's powerSaveModeOn is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake stores this component in the static instance field, and this class also calls through that
/// reference (instance.arrowAnimation). A second copy's Awake would replace the reference.
/// </summary>
public class TweenAnimations : MonoBehaviour
{
    /// <summary>
    /// Ease curve for the ordinary, non-stack move in CreateMovementTween.
    /// </summary>
    public AnimationCurve playerBounceCurve;
    public AnimationCurve yCurve;
    /// <summary>
    /// Ease applied to the whole back (rise) branch of CreateSwap1Sequence.
    /// </summary>
    public AnimationCurve MovementCurve;

    /// <summary>
    /// Holds the last tween returned by tileSelect, so tileDeselect can kill it if it is still
    /// running.
    /// </summary>
    public Sequence selectTileSeq;
    /// <summary>
    /// Holds the last tween built by tileDeselect. tileSelect kills it while it is active, so a new
    /// selection is not hidden by a pending deselect.
    /// </summary>
    public Sequence deSelectTileSeq;

    [HideInInspector]
    public static TweenAnimations instance;

    /// <summary>
    /// Base move duration in seconds. A stack move uses three quarters of it: 0.5 - 0.125 = 0.375
    /// s.
    /// </summary>
    private float MovementTime = 0.5f;

    private void Awake()
    {
        // Set in Awake, so no caller may use instance before this Awake has run.
        instance = this;
    }

    // Move player to the destination
    // Create Movement animation from source to destination
    public Sequence CreateMovementTween(Player playerToMove, Tile destination, bool itsStack)
    {
        // Plays the move sound at build time. It then carries the player, its stacked players and,
        // outside power save mode, its bottom glow plane by parenting them to this object and
        // tweening only this object.
        SoundManager.instance.playPlayerMovementSound();

        // Moves the collider centre one unit down on local Z for the trip. The collider is handed
        // to UpdatePlayerColliderSize once the move ends.
        playerToMove.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -1f);

        // The holder must sit on the player before parenting, so the children keep their world
        // positions and follow the holder's DOMove without jumping.
        this.transform.position = playerToMove.transform.position;

        playerToMove.transform.parent = this.transform;
        // Stacked players are parented too, so the whole stack travels as one object.
        foreach (PlayerType type in playerToMove.stackedPlayers)
        {
            PlayerUtility.instance.getPlayer(type).transform.parent = this.transform;
        }

        if (!GameManagerScript.instance.powerSaveModeOn)
            playerToMove.buttomGlowPlane.parent = this.transform;

        // The end point is derived from the destination tile's grid position, not from the tile's
        // transform.
        Vector3 endPoint = PlayerUtility.instance.GetPlayerTransformPosition(destination.gridPosition);

        Sequence mySequence = DOTween.Sequence();
        // Stack moves use a plain 0.375 s move. Ordinary moves take 0.5 s with the
        // playerBounceCurve ease.
        if (itsStack)
        {
            mySequence.Append(this.transform.DOMove(endPoint, MovementTime - MovementTime / 4));
        }
        else
        {
            mySequence.Append(this.transform.DOMove(endPoint, MovementTime).SetEase(playerBounceCurve));
        }

        // Runs once the move tween has ended, before any deselect fade.
        mySequence.AppendCallback(() =>
        {
            PlayerUtility.instance.UpdatePlayerColliderSize(playerToMove);

            // The glow plane is dropped to the holder's grandparent so it stops following the
            // holder. The players themselves stay parented to this object after the sequence ends.
            if (!GameManagerScript.instance.powerSaveModeOn)
                playerToMove.buttomGlowPlane.parent = this.transform.parent.parent;
        });

        // Only ordinary moves fade the bottom glow out as part of this sequence.
        if (!itsStack)
        {
            mySequence.Append(deSelectAnimation(playerToMove));
        }

        mySequence.AppendCallback(() =>
        {
            // hintMode is read when the callback fires, not when the sequence is built.
            if (!HintManager.instance.hintMode && !itsStack)
                TileUtility.deselectTile();
        });

        if (itsStack)
        {
            // Applied to the whole sequence timeline, on top of each tween's own ease.
            mySequence.SetEase(Ease.Linear);
        }

        return mySequence;
    }

    // Create Animation for end portal.
    public Sequence CreateBookAnimation(Player player, bool levelFinished)
    {
        SoundManager.instance.playEndPortalSound();

        Sequence mySequence = DOTween.Sequence();

        // Every piece of the stack is drawn towards the centre of the tile the base player
        // currently stands on.
        Vector3 position = TileUtility.getTileForGridPosition(player.currentGridPosition).transform.position;

        // The base player gets stack index 0 and each stacked player gets i + 1. All are joined,
        // so they play at the same time. The index narrows the particle object: index 2 gives X
        // and Z scale 0.8.
        mySequence.Join(endPortelAnimation(player, 0, position, levelFinished));

        for(int i = 0; i < player.stackedPlayers.Count; i++)
        {
            mySequence.Join(endPortelAnimation(PlayerUtility.instance.getPlayer(player.stackedPlayers[i]), i+1, position, levelFinished));
        }

        return mySequence;
    }

    /// <summary>
    /// Loops forever. Both arrow children slide apart for 2 s, fading in to 0.9 during the first
    /// 0.5 s and out to 0 between 1 s and 2 s, then snap back before the next loop.
    /// </summary>
    public Sequence arrowAnimation(Player player)
    {
        Sequence mySequence = DOTween.Sequence();
        // Requires child objects named exactly Arrow< and Arrow>. Find returns null otherwise, and
        // the GetComponent calls below would throw.
        Transform arrow = player.transform.Find("Arrow<");
        Transform arrow2 = player.transform.Find("Arrow>");

        // Horizontal and Vertical pieces move their arrows along local Y to +0.8 and -0.8. Every
        // other type moves them diagonally, to plus or minus 0.7 on local X and Y.
        if (player.type == PlayerType.Horizontal || player.type == PlayerType.Vertical)
        {
            // Each fade-out sits in its own sub-sequence after a 1 s interval, so joining it lets
            // it overlap the 2 s move instead of following it.
            Sequence arrowSeqFade = DOTween.Sequence();
            arrowSeqFade.AppendInterval(1);
            arrowSeqFade.Append(arrow.GetComponent<MeshRenderer>().material.DOFade(0, 1));

            Sequence arrow2SeqFade = DOTween.Sequence();
            arrow2SeqFade.AppendInterval(1);
            arrow2SeqFade.Append(arrow2.GetComponent<MeshRenderer>().material.DOFade(0, 1));

            mySequence.Append(arrow.DOLocalMoveY(0.8f, 2));
            mySequence.Join(arrow2.DOLocalMoveY(-0.8f, 2));
            mySequence.Join(arrow.GetComponent<MeshRenderer>().material.DOFade(0.9f, 0.5f));
            mySequence.Join(arrow2.GetComponent<MeshRenderer>().material.DOFade(0.9f, 0.5f));
            mySequence.Join(arrowSeqFade);
            mySequence.Join(arrow2SeqFade);
            // Zero-duration tweens return the arrows to their rest position, 0.14 on local Y, at
            // the end of each loop.
            mySequence.AppendCallback(() =>
            {
                arrow.DOLocalMoveY(0.14f, 0);
                arrow2.DOLocalMoveY(0.14f, 0);
            });
        }
        else
        {
            Sequence arrowSeqFade = DOTween.Sequence();
            arrowSeqFade.AppendInterval(1);
            arrowSeqFade.Append(arrow.GetComponent<MeshRenderer>().material.DOFade(0, 1));

            Sequence arrow2SeqFade = DOTween.Sequence();
            arrow2SeqFade.AppendInterval(1);
            arrow2SeqFade.Append(arrow2.GetComponent<MeshRenderer>().material.DOFade(0, 1));

            mySequence.Append(arrow.DOLocalMove(new Vector3(0.7f, 0.7f, 1.01f), 2));
            mySequence.Join(arrow2.DOLocalMove(new Vector3(-0.7f, -0.7f, 1.01f), 2));
            mySequence.Join(arrow.GetComponent<MeshRenderer>().material.DOFade(0.9f, 0.5f));
            mySequence.Join(arrow2.GetComponent<MeshRenderer>().material.DOFade(0.9f, 0.5f));
            mySequence.Join(arrowSeqFade);
            mySequence.Join(arrow2SeqFade);
            mySequence.AppendCallback(() =>
            {
                // Zero-duration tweens return both arrows to the diagonal rest position (0.1, 0.1,
                // 1.01) at the end of each loop.
                arrow.DOLocalMove(new Vector3(0.1f, 0.1f, 1.01f), 0);
                arrow2.DOLocalMove(new Vector3(0.1f, 0.1f, 1.01f), 0);
            });
        }
        mySequence.SetEase(Ease.Linear);
        // -1 loops means it never completes. The caller must keep the returned sequence (players
        // store it in arrowSeq) to pause or kill it.
        mySequence.SetLoops(-1, LoopType.Restart);

        return mySequence;
    }

    /// <summary>
    /// Builds one piece's disappearance. The mkGlow material is laid over the piece and brightened,
    /// the piece is reduced to the glow alone, and the glow fades out. Meanwhile a particle object
    /// spawned at the piece is aimed at the given tile position.
    /// </summary>
    private Sequence endPortelAnimation(Player player, int stackCount, Vector3 position, bool levelFinished)
    {
        Material[] playerMaterials = new Material[2];
        MeshRenderer mainPlayerRenderer = player.GetComponent<MeshRenderer>();

        // The glow material's _Color is set to transparent white before it is attached as the
        // second material.
        GameManagerScript.instance.mkGlow.SetColor("_Color", new Color(1, 1, 1, 0));
        playerMaterials[0] = mainPlayerRenderer.materials[0];
        playerMaterials[1] = GameManagerScript.instance.mkGlow;
        // The renderer now draws the base material with the glow on top. The tweens below target
        // materials[1], read while the glow is still in slot 1.
        mainPlayerRenderer.materials = playerMaterials;

        Sequence endPortelSeq = DOTween.Sequence();

        // A new particle object is spawned for each piece and destroyed by one of the cleanup
        // callbacks below.
        Transform endParticle = Instantiate(GameManagerScript.instance.bookEndParticlePrefab);
        endParticle.transform.localPosition = player.transform.position;
        endParticle.transform.localScale = new Vector3(1 - stackCount * 0.1f, 1, 1 - stackCount * 0.1f);
        // Child 1 of the particle prefab must carry an EndPortelBoxParicle component, which is
        // given the tile position.
        endParticle.GetChild(1).GetComponent<EndPortelBoxParicle>().particleEndPosition = position;

        // Timeline: the glow goes to 0.6 in 0.2 s while the top glow and shadow fade out. It then
        // rises to 1 in 0.1 s, the base material is dropped, and the glow falls to 0.6 in 0.04 s
        // and to 0 in 0.16 s.
        endPortelSeq.Append(mainPlayerRenderer.materials[1].DOFade(0.6f, 0.2f));
        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            endPortelSeq.Join(player.topGlowPlane.DOFade(0f, 0.2f));
            endPortelSeq.Join(player.shadow.DOFade(0f, 0.2f));
        }
        endPortelSeq.Append(mainPlayerRenderer.materials[1].DOFade(1f, 0.1f));
        endPortelSeq.AppendCallback(() =>
        {
            // Reassigns the captured playerMaterials variable. The later callbacks read this
            // variable, so they see the array taken here, whose slot 0 is the renderer's base
            // material.
            playerMaterials = mainPlayerRenderer.materials;
            mainPlayerRenderer.materials = new Material[] { playerMaterials[1] };
        });
        endPortelSeq.Append(mainPlayerRenderer.materials[1].DOFade(0.6f, 0.04f));
        endPortelSeq.Append(mainPlayerRenderer.materials[1].DOFade(0, 0.16f));
        // If the level is not finished, the base material returns at once. The particle object is
        // destroyed 1.6 s later by a separate sequence outside the returned one.
        if (!levelFinished)
        {
            endPortelSeq.AppendCallback(() =>
            {
                mainPlayerRenderer.materials = new Material[] { playerMaterials[0] };

                Sequence myCull = DOTween.Sequence();
                myCull.AppendInterval(1.6f);
                myCull.AppendCallback(() =>
                {
                    Destroy(endParticle.gameObject);
                    // Turns off the camera's MKGlowFree component if it is on. Each piece in a
                    // stack has its own callback, so this check runs once per piece.
                    if (Camera.main.GetComponent<MK.Glow.MKGlowFree>().enabled)
                    {
                        Camera.main.GetComponent<MK.Glow.MKGlowFree>().enabled = false;
                    }
                });
            });
        }
        else
        {
            // When the level is finished, the cleanup waits 0.7 s inside the returned sequence and
            // sets the base material's _Alpha to 1 before restoring it.
            endPortelSeq.AppendInterval(0.7f);
            endPortelSeq.AppendCallback(() =>
            {
                Destroy(endParticle.gameObject);

                if (Camera.main.GetComponent<MK.Glow.MKGlowFree>().enabled)
                {
                    Camera.main.GetComponent<MK.Glow.MKGlowFree>().enabled = false;
                }

                playerMaterials[0].SetFloat("_Alpha", 1);
                mainPlayerRenderer.materials = new Material[] { playerMaterials[0] };

            });
        }

        return endPortelSeq;
    }

    // After stack animation first selected player comes down parent(holder)
    // But other selected players stay togeder
    // Use this func after first selected player position single level to other players
    public void RemoveAllChildrenFromParent()
    {
        // Moves every child of this object up to this object's own parent, keeping world
        // positions. It then resets the holder's rotation and scale for the next move or flip.
        GameObject parent = this.gameObject;
        // The count is taken first and GetChild(0) is used each time, because each reparent
        // removes that child from this object's list. With 3 children, the loop moves index 0
        // three times.
        int childs = this.transform.childCount;
        for (int i = 0; i < childs; i++)
        {
            parent.transform.GetChild(0).parent = parent.transform.parent;
        }

        // Reset parent's rotation and scale
        parent.transform.localRotation = Quaternion.Euler(new Vector3(0, 45f, 0));
        // The local Y rotation of 45 matches the Y used by CreateFlipTween, which leaves this
        // object rotated to (-180, 45, 0).
        parent.transform.localScale = Vector3.one;
    }

    // Create Stack animation from source to destination
    public Sequence CreateStackTween(List<PlayerType> sourcePlayers, Player destinationPlayer)
    {
        // Jumps each source player onto the destination's stack, all at once in 0.3 s, each
        // landing one level higher than the last.
        Sequence mySequence = DOTween.Sequence();

        // Stack count for stack animation
        int stackCount = destinationPlayer.stackedPlayers.Count;

        // stackCount starts at the destination's current stack height and rises by one per source
        // player, so the order of sourcePlayers sets the stack order.
        foreach(var item in sourcePlayers)
        {
            var player =  PlayerUtility.instance.getPlayer(item);

            // Each level is 0.08 smaller. With 0 already stacked: newScale 0.82, side offset x
            // 0.04, jump height 0.4, landing one renderer height above the destination. With 1
            // stacked: 0.74, 0.08, 0.5 and two heights.
            float newScale = 0.82f - (stackCount * 0.08f);
            // x, framelere gore kayma miktarı
            float x = (0.9f - newScale) / 2; 

            //y, stack kumesinin ne kadar ziplayacağını belirler.
            float y = 0.4f + (stackCount * 0.1f);

            // Height uses the destination's renderer bounds, so every level is spaced by the
            // destination's height. X and Z are both offset by x.
            var to = new Vector3(destinationPlayer.transform.position.x + x, destinationPlayer.transform.position.y + destinationPlayer.GetComponent<Renderer>().bounds.size.y * (stackCount + 1), destinationPlayer.transform.position.z + x);

            // Writes the target position to the Unity console on every source player.
            print(to);
            mySequence.Join(player.transform.DOJump(to, y, 1, 0.3f));
            // Only X and Y scale change, to half of newScale (0.41 for the first level). Z scale
            // is left as it is.
            mySequence.Join(player.transform.DOScaleX(newScale / 2, 0.3f));
            mySequence.Join(player.transform.DOScaleY(newScale / 2, 0.3f));
            if (!GameManagerScript.instance.powerSaveModeOn)
                mySequence.Join(player.shadow.DOFade(0, 0.3f));
            stackCount++;
           
        }

        return mySequence;
    }

    public Sequence CreateFlipTween(List<Player> sourcePlayers)
    {
        // Flips a group of players upside down around their midpoint. They are parented to this
        // object, which rotates 180 degrees on X. Each piece is then re-rotated and rescaled by
        // its place in the reversed order.
        SoundManager.instance.playFlipSound();

        Sequence mySequence = DOTween.Sequence();

        var source = sourcePlayers[0];

        // sourcePlayers needs at least one entry. The pivot is the midpoint of the first and last
        // pieces: pieces at Y 0 and 1 give a pivot at Y 0.5.
        this.transform.position = (sourcePlayers[0].transform.position + sourcePlayers[sourcePlayers.Count - 1].transform.position) / 2;

        // Parenting after the holder is placed keeps each piece's world position. The pieces stay
        // parented after the sequence ends.
        foreach(var item in sourcePlayers)
        {
            item.transform.parent = this.transform;
        }

        // Reverse changes the caller's list in place, so after this call the list holds the
        // flipped order.
        sourcePlayers.Reverse();

        foreach (var item in sourcePlayers)
        {

            // Each piece in turn scales to the local scale of the new first piece, 0.1 s each, so
            // a three-piece stack spends 0.3 s here.
            mySequence.Append(item.transform.DOScale(new Vector3(sourcePlayers[0].transform.localScale.x, sourcePlayers[0].transform.localScale.y, sourcePlayers[0].transform.localScale.z), 0.1f));

        }
        // Bekle
        mySequence.AppendInterval(0.15f);
       
        // This object turns to X -180 while keeping Y 45. RemoveAllChildrenFromParent later resets
        // it to (0, 45, 0).
        mySequence.Append(this.transform.DORotate(new Vector3(-180, 45f, 0), 0.3f, RotateMode.FastBeyond360));

        // Joined with the flip, this sub-sequence waits 0.15 s (halfway through the 0.3 s turn),
        // then snaps each piece's local rotation. Horizontal and RightDiagonal pieces get Z 315;
        // all others get Z 225.
        Sequence seq = DOTween.Sequence();

        seq.AppendInterval(0.15f);

        foreach (Player player in sourcePlayers)
        {
            if(player.type != PlayerType.Horizontal && player.type != PlayerType.RightDiagonal)
            {
                seq.Append(player.transform.DOLocalRotate(new Vector3(-270 + 360, 90, 225), 0f, RotateMode.FastBeyond360));
            }
            else
            {
                seq.Append(player.transform.DOLocalRotate(new Vector3(-270 + 360, 90, 315), 0f, RotateMode.FastBeyond360));
            }
            
        }

        mySequence.Join(seq);

        int lastCount = 0;

        // A zero interval starts a new step after the flip, so the first Join below lands after it
        // rather than alongside it.
        mySequence.AppendInterval(0f);

        // Each Join places a zero-length world rotation at the start of the last appended step.
        // Piece 0 turns right after the flip, and piece i turns as piece i-1's scale tween starts.
        foreach (Player item in sourcePlayers)
        {
            // Pieces shrink by 0.08 per level: index 0 gets 0.45 on X and Y, index 1 gets 0.41,
            // and index 2 gets 0.37.
            float lastScale = 0.9f - (lastCount * 0.08f);
            float y = 0;
            // Horizontal and RightDiagonal pieces end with Z 90 in world rotation; all others end
            // with 0.
            if(item.type == PlayerType.Horizontal || item.type == PlayerType.RightDiagonal)
            {
                y = 90;
            }
            else
            {
                y = 0;
            }
            mySequence.Join(item.transform.DORotate(new Vector3(270, 0, y), 0f, RotateMode.FastBeyond360));
            mySequence.Append(item.transform.DOScaleX((lastScale / 2), 0.1f));
            mySequence.Join(item.transform.DOScaleY((lastScale / 2), 0.1f));
            lastCount++;
        }

        return mySequence;
    }

    public Sequence CreateSplitterAnimation(Player source, Vector3 parentDest, Vector3 childDest, int stack)
    {
        // Sends every stacked player to childDest as a new stack and the base player to
        // parentDest, all in one 0.25 s jump of height 1.
        Sequence splitterSeq = DOTween.Sequence();

        // stack is the level the first stacked player lands on, and it rises by one per player.
        foreach (PlayerType type in source.stackedPlayers)
        {
            var playerObject = PlayerUtility.instance.getPlayer(type).gameObject;

            // With stack 1, newScale is 0.82 and the overlap offset is 0.04.
            float newScale = (0.9f - (stack * 0.08f));

            float overLap = (0.9f - newScale) / 2; // x, framelere gore kayma miktarı

            // Height is measured from the source's current Y, not from childDest's, using the
            // source's renderer height times the level.
            var to = new Vector3(childDest.x + overLap, source.transform.position.y + (source.GetComponent<Renderer>().bounds.size.y) * stack, childDest.z + overLap);


            splitterSeq.Join(playerObject.transform.DOJump(to, 1, 1, 0.25f));
            splitterSeq.Join(playerObject.transform.DOScaleX(newScale / 2, 0.25f));
            splitterSeq.Join(playerObject.transform.DOScaleY(newScale / 2, 0.25f));


            stack++;
        }

        // The base player's jump is joined too, so all pieces land at the same time.
        splitterSeq.Join(source.transform.DOJump(parentDest, 1, 1, 0.25f));

        return splitterSeq;
    }

    public Sequence CreateJumpAnimation(Player source, Vector3 destination, int stack)
    {
        // Runs in two phases. First every piece of the stack rises 2 units and turns _Alpha to 1.
        // Then each moves over the destination, resizes, and drops 2 units while _Alpha returns to
        // 0.
        SoundManager.instance.playJumpSound();

        Sequence mySequence = DOTween.Sequence();

        // The base player goes first, so it gets level stack and its stacked players get the
        // levels above.
        var playerList = new List<PlayerType>();
        playerList.Add(source.type);
        playerList.AddRange(source.stackedPlayers);

        foreach (PlayerType type in playerList)
        {
            Sequence jumpSeq = DOTween.Sequence();

            var player = PlayerUtility.instance.getPlayer(type);

            jumpSeq.Append(player.transform.DOMoveY(player.transform.position.y + 2, 0.3f));
            // _Alpha is a shader float on the base material: raised to 1 here and returned to 0 on
            // landing.
            jumpSeq.Join(player.GetComponent<MeshRenderer>().materials[0].DOFloat(1, "_Alpha", 0.3f));
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                jumpSeq.Join(player.topGlowPlane.DOFade(0, 0.3f));
                jumpSeq.Join(player.shadow.DOFade(0, 0.3f));
            }
            mySequence.Join(jumpSeq);
        }

        // A tiny interval starts a new step, so the second loop's joins run after the rise instead
        // of together with it.
        mySequence.AppendInterval(0.0001f);

        foreach (PlayerType type in playerList)
        {
            Sequence jumpSeq = DOTween.Sequence();

            var player = PlayerUtility.instance.getPlayer(type);

            // With stack 0, the base player lands on the destination itself at scale 0.45. The
            // next piece lands one renderer height up at 0.41, offset 0.04 on X and Z.
            float newScale = (0.9f - (stack * 0.08f));

            float x = 0;
            x = (0.9f - newScale) / 2; // x, framelere gore kayma miktarı
            // The added 2 keeps the piece at rise height during the 0.1 s horizontal move; the
            // drop then removes it.
            Vector3 to = new Vector3(destination.x + x, destination.y + (player.GetComponent<Renderer>().bounds.size.y ) *  stack + 2, destination.z + x);

            jumpSeq.Append(player.transform.DOMove(to, 0.1f));
            // Zero duration resizes instantly while the piece is up, keeping its own Z scale.
            jumpSeq.Append(player.transform.DOScale(new Vector3(newScale / 2, newScale / 2, player.transform.localScale.z), 0f));
            jumpSeq.Append(player.transform.DOMove(new Vector3(to.x, to.y - 2, to.z), 0.3f));
            jumpSeq.Join(player.GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Alpha", 0.3f));
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                jumpSeq.Join(player.topGlowPlane.DOFade(0, 0.3f));
                jumpSeq.Join(player.shadow.DOFade(0, 0.3f));
            }
            mySequence.Join(jumpSeq);

            stack++;
        }

        mySequence.AppendInterval(0.1f);
        // The ease applies to the whole sequence timeline, on top of each tween.
        mySequence.SetEase(Ease.InQuad);

        return mySequence;
    }

    // Create Swap animation between 2 player
    public Sequence CreateSwapAnimation(Player swap1, Player swap2)
    {
        // Swaps two stacks. Each stack is parented to a new empty holder; both holders sink and
        // fade, change places almost instantly, and rise again.
        SoundManager.instance.playSwapSound();

        // The holders remain after the sequence. DeparentAndDestroy removes a player's holder and
        // returns its pieces to the player holder.
        GameObject parent1 = new GameObject();
        parent1.transform.position = swap1.transform.position;
        swap1.transform.parent = parent1.transform;

        foreach (PlayerType type in swap1.stackedPlayers)
        {
            PlayerUtility.instance.getPlayer(type).transform.parent = parent1.transform;
        }

        GameObject parent2 = new GameObject();
        parent2.transform.position = swap2.transform.position;
        swap2.transform.parent = parent2.transform;
        foreach (PlayerType type in swap2.stackedPlayers)
        {
            PlayerUtility.instance.getPlayer(type).transform.parent = parent2.transform;
        }

        // These shadow fades start at once and are not part of the returned sequence.
        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            swap1.shadow.DOFade(0, 0.3f);
            swap2.shadow.DOFade(0, 0.3f);
        }

        Sequence swapAnim = DOTween.Sequence();
        swapAnim.Append(CreateSwap1Sequence(parent1, swap1, false));

        Sequence swap2Seq = DOTween.Sequence();

        // The second stack starts 0.15 s after the first, for both the sink and the rise.
        swap2Seq.AppendInterval(0.15f);
        swap2Seq.Append(CreateSwap1Sequence(parent2, swap2, false));
        swapAnim.Join(swap2Seq);

        // Target positions are read now, before any tween runs. Each holder therefore lands on the
        // other's starting point, which also lifts it back up from its sunk depth.
        swapAnim.Append(parent1.transform.DOMove(parent2.transform.position, 0.000001f));
        swapAnim.Join(parent2.transform.DOMove(parent1.transform.position, 0.000001f));

        // The rise sequences are built only when playback reaches this callback, so the depth in
        // CreateSwap1Sequence is computed from the swapped positions.
        swapAnim.AppendCallback(() =>
        {
            Sequence swapSeq = DOTween.Sequence();
            swapAnim.Append(swapSeq);
            swapSeq.Append(CreateSwap1Sequence(parent1, swap1, true));

            Sequence back2Seq = DOTween.Sequence();
            back2Seq.AppendInterval(0.15f);
            back2Seq.Append(CreateSwap1Sequence(parent2, swap2, true));
            swapSeq.Join(back2Seq);
        });

        // Waits 1 s before the shadows fade back in to 0.63.
        swapAnim.AppendInterval(1f);

        swapAnim.AppendCallback(() =>
        {
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                swap1.shadow.DOFade(0.63f, 0.3f);
                swap2.shadow.DOFade(0.63f, 0.3f);
            }
        });

        return swapAnim;
    }

    public Sequence CreateSwap1Sequence(GameObject parent, Player bottom, bool back)
    {
        // With back false, sinks the holder below its bottom player and raises _Alpha. With back
        // true, plays the reverse from that depth and then rescales the pieces by level.
        Sequence mySeq = DOTween.Sequence();

        if (!back)
        {
            // All children first get the scale of the top level, childCount - 1. A holder with 3
            // children uses GetPlayerScale(2) for each.
            int stackCount = parent.transform.childCount - 1;
            foreach (Transform child in parent.transform)
            {
                mySeq.Join(child.transform.DOScale(PlayerUtility.instance.GetPlayerScale(stackCount), 0.2f));
            }

            // The holder goes down by childCount renderer heights plus 0.05, measured from the
            // bottom player's current Y. For example, 3 pieces of height 0.2 go 0.65 below.
            mySeq.Append(parent.transform.DOMoveY(bottom.transform.position.y - (bottom.GetComponent<Renderer>().bounds.size.y) * (parent.transform.childCount) - 0.05f, 0.3f));

            foreach (Transform child in parent.transform)
            {
                mySeq.Join(child.GetComponent<MeshRenderer>().materials[0].DOFloat(1, "_Alpha", 0.3f));
            }

        }
        else
        {
            int stackCount = 0;

            // From() starts the holder at that depth and brings it up to where it is now in 0.2 s.
            mySeq.Append(parent.transform.DOMoveY(bottom.transform.position.y - (bottom.GetComponent<Renderer>().bounds.size.y) * (parent.transform.childCount) - 0.05f, 0.2f)
            .From());

            foreach (Transform child in parent.transform)
            {
                mySeq.Join(child.GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Alpha", 0.2f));
            }

            mySeq.AppendInterval(0.1f);

            // Children are rescaled in child order, getting GetPlayerScale(0), (1), (2) and so on,
            // so child order must match stack order.
            foreach (Transform child in parent.transform)
            {
                mySeq.Join(child.transform.DOScale(PlayerUtility.instance.GetPlayerScale(stackCount), 0.2f));
                stackCount++;
            }

            mySeq.SetEase(MovementCurve);
        }

        return mySeq;
    }

    // Create interchange animation between player when gate works
    public Sequence CreateInterchangeAnimation(Player player1, Player player2)
    {
        // Two players shake for 0.5 s while _Alpha rises to 1, then exchange local position and
        // scale in one step, and fade back.
        SoundManager.instance.playInterchangeSound();

        Sequence mySequence = DOTween.Sequence();

        Vector3 player1Scale = player1.transform.localScale;
        Vector3 player2Scale = player2.transform.localScale;

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            // Glow planes are exchanged immediately, at build time, before anything plays.
            Vector3 player1GlowPos = player1.buttomGlowPlane.localPosition;
            Vector3 player2GlowPos = player2.buttomGlowPlane.localPosition;
            player1.buttomGlowPlane.localPosition = player2GlowPos;
            player2.buttomGlowPlane.localPosition = player1GlowPos;
        }

        // Local positions and scales are read now and exchanged in the callback, so the players
        // trade places exactly only if they share a parent.
        Vector3 player1Pos = player1.transform.localPosition;
        Vector3 player2Pos = player2.transform.localPosition;

        // DOShakePosition arguments: 0.5 s, strength 0.1 on X and Z only, vibrato 30, randomness
        // 180, no snapping, no fade-out.
        mySequence.Append(player1.transform.DOShakePosition(0.5f, new Vector3(0.1f, 0, 0.1f), 30, 180, false, false));
        mySequence.Join(player2.transform.DOShakePosition(0.5f, new Vector3(0.1f, 0, 0.1f), 30, 180, false, false));
        mySequence.Join(player1.GetComponent<MeshRenderer>().materials[0].DOFloat(1, "_Alpha", 0.51f));
        mySequence.Join(player2.GetComponent<MeshRenderer>().materials[0].DOFloat(1, "_Alpha", 0.51f));

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            mySequence.Join(player1.topGlowPlane.DOFade(0, 0.51f));
            mySequence.Join(player1.shadow.DOFade(0, 0.51f));

            mySequence.Join(player2.topGlowPlane.DOFade(0, 0.51f));
            mySequence.Join(player2.shadow.DOFade(0, 0.51f));
        }

        mySequence.AppendCallback(() =>
        {
            player1.transform.localScale = player2Scale;
            player2.transform.localScale = player1Scale;
            player1.transform.localPosition = player2Pos;
            player2.transform.localPosition = player1Pos;
        });
        mySequence.Append(player1.GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Alpha", 0.25f));
        mySequence.Join(player2.GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Alpha", 0.25f));
        // Only the top glow returns here, to 0.4. The shadows faded above stay at 0.
        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            mySequence.Join(player1.topGlowPlane.DOFade(0.4f, 0.25f));
            mySequence.Join(player2.topGlowPlane.DOFade(0.4f, 0.25f));
        }

        mySequence.SetEase(Ease.Linear);

        return mySequence;
    }

    public Sequence createLoopPathTween(Player player)
    {
        // Pulses path tiles and reachable god-powered tiles together. Each fades to 0.5 and back
        // to 1 over 1.5 s, and the whole set repeats forever.
        Sequence sequence = DOTween.Sequence();

        // Starts at 1, so the first path entry is not pulsed.
        for (int i = 1; i < player.traversePath.Count; i++)
        {
            Tile tile = player.traversePath[i];
            Sequence fadingSeq = DOTween.Sequence();
            fadingSeq.Append(tile.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(0.5f, 0.75f));
            fadingSeq.Append(tile.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(1f, 0.75f));
            sequence.Join(fadingSeq);
        }

        Tile currentTile = TileUtility.getTileForGridPosition(player.currentGridPosition);
        // Tiles powered by the current tile are pulsed only if a player can stay there, they are
        // not pillars, and the path loop did not already pulse them.
        foreach (Vector2 godPowered in currentTile.godPoweredTiles)
        {
            Tile tile = TileUtility.getTileForGridPosition(godPowered);
            if (tile.tileStatus.isPlayerCanStay
                && tile.tileElementType != ElementType.PillarTile
                && !player.traversePath.Contains(tile))
            {
                Sequence fadingSeq = DOTween.Sequence();
                fadingSeq.Append(tile.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(0.5f, 0.75f));
                fadingSeq.Append(tile.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(1f, 0.75f));
                sequence.Join(fadingSeq);
            }
        }


        // Infinite loops: the caller must keep and kill the returned sequence to stop the pulsing.
        sequence.SetLoops(-1);
        return sequence;
    }

    // Path animation for player
    public Sequence createPathTween(Player player)
    {
        // Shows a player's reachable tiles. Path tiles fade in with staggered delays in two
        // groups, element tiles on the path get highlights, and each tile's collider child is
        // enabled and shaped for the player's type. A god tile's powered neighbours are shown too.
        Sequence mySequence = DOTween.Sequence();
        Sequence arrivalTileSeq = DOTween.Sequence();
        Sequence destinationTileSeq = DOTween.Sequence();
        bool arrivalTween = false;
        bool destinationTween = false;
        // Tiles are tinted with the player's colour at alpha 0 and later faded to alpha 1.
        Color playerColor = PlayerUtility.instance.getPlayerColor(player.type,2);
        playerColor.a = 0;
        // With fewer than 2 entries, nothing is shown from the path; only the god tile step below
        // can still add tweens.
        if (player.traversePath.Count >=2)
        {
            bool farDest = false;
            // dest is the cell on the far side of entry 0 from entry 1: entry 0 at (3,3) and entry
            // 1 at (3,4) give (3,2). If dest lies outside 0..8 or is not on the path, every path
            // tile goes to the destination group.
            Vector2 nextPath = player.traversePath[0].gridPosition - player.traversePath[1].gridPosition;
            Vector2 dest= player.traversePath[0].gridPosition + nextPath;
            if (dest.x < 0 || dest.y < 0 || dest.x > 8 || dest.y > 8 || !player.traversePath.Contains(TileUtility.getTileForGridPosition(dest)))
                farDest = true; 

            float arrivalDuration = 0;
            float destinationDuration = 0;
            // farDest only changes from false to true, so the path splits at most once. Tiles
            // before the switch go in the arrival group; the rest go in the destination group.
            for (int i = 0; i < player.traversePath.Count; i++)
            {
                Tile t = player.traversePath[i];

                // Element highlights start only for tiles whose elementState is true. End portals
                // get none, and swap tiles get one only if they have no child named s.
                if (t.elementState)
                {
                    switch (t.tileElementType)
                    {
                        case ElementType.EndPortal:
                            break;
                        case ElementType.Flip:
                            startHighlight(t, true, false);
                            break;
                        case ElementType.JumpingTile:
                            startHighlight(t, true, false);
                            break;
                        case ElementType.PillarTile:
                            startHighlight(t, true, false);
                            break;
                        case ElementType.SwapTile:
                            if (t.transform.Find("s") == null)
                                startHighlight(t, true, false);
                            break;
                        case ElementType.GodTile:
                            startHighlight(t, true, false);
                            break;
                        case ElementType.InterchangeTile:
                            if (t.interchangePortalType1 == player.type || t.interchangePortalType2 == player.type)
                            {
                            }
                            break;
                    }
                }

                // Entry 0 is not tinted or faded, but its collider is still set up below.
                if (i != 0)
                {
                    t.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].color = playerColor;

                    if (!farDest)
                    {
                        arrivalTween = true;
                        Sequence tileFadeSeq = DOTween.Sequence();
                        // Each group has its own delay counter, starting at 0 and growing by 0.02
                        // s per tile, so both groups start together. The path sound plays as each
                        // tile begins to fade.
                        tileFadeSeq.AppendInterval(arrivalDuration);
                        tileFadeSeq.AppendCallback(() => { SoundManager.instance.playShowPathSound(); });
                        tileFadeSeq.Append(t.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(1, 0.3f));

                        arrivalTileSeq.Join(tileFadeSeq);
                        arrivalDuration += 0.02f;
                    }
                    else
                    {
                        destinationTween = true;
                        Sequence tileFadeSeq = DOTween.Sequence();
                        tileFadeSeq.AppendInterval(destinationDuration);
                        tileFadeSeq.AppendCallback(() => { SoundManager.instance.playShowPathSound(); });
                        tileFadeSeq.Append(t.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(1, 0.3f));
                        destinationTileSeq.Join(tileFadeSeq);
                        destinationDuration += 0.02f;
                    }

                    // A step of more than one cell on either axis between consecutive entries
                    // moves later tiles to the destination group. Trace with entries
                    // (3,3),(3,4),(3,2),(3,1), where dest (3,2) is on the path: (3,4) is arrival
                    // at 0 s. The step to (3,2) is 2, so (3,2) and (3,1) are destination at 0 s
                    // and 0.02 s.
                    if (player.traversePath.Count > i + 1 && !farDest)
                    {
                        Vector2 distance = t.gridPosition - player.traversePath[i + 1].gridPosition;

                        if (distance.x > 1 || distance.y > 1 || distance.x < -1 || distance.y < -1)
                            farDest = true;
                    }
                }
                // Child 1 of a tile holds its collider. It is enabled for every entry, including
                // entry 0.
                var colliderTransform = t.transform.GetChild(1);
                colliderTransform.GetComponent<BoxCollider>().enabled = true;

                // Only empty tiles get a reshaped collider: Horizontal (1.15, 1, 2), Vertical (2,
                // 1, 1.15), and any other type a square (1.64, 1, 1.64) turned -45 degrees on Y.
                if (t.standingPlayerType == PlayerType.None)
                {
                    Vector3 colliderScale;
                    if (player.type == PlayerType.Horizontal)
                    {
                        colliderScale = new Vector3(1.15f, 1, 2f);
                    }
                    else if (player.type == PlayerType.Vertical)
                    {
                        colliderScale = new Vector3(2, 1, 1.15f);
                    }
                    else
                    {
                        colliderTransform.localRotation = Quaternion.Euler(0, -45, 0);
                        colliderScale = new Vector3(1.64f, 1, 1.64f);
                    }
                    colliderTransform.localScale = colliderScale;
                }
            }
        }
        // Both groups are joined, so they play in parallel inside the returned sequence.
        if (destinationTween)
        {
            mySequence.Join(destinationTileSeq);
        }
        if (arrivalTween)
        {
            mySequence.Join(arrivalTileSeq);
        }

        Sequence godPowerTileSeq = DOTween.Sequence();
        Tile searchTile = TileUtility.getTileForGridPosition(player.currentGridPosition);
        // Powered neighbours are shown only when the player stands on a god tile.
        if (searchTile.tileElementType == ElementType.GodTile)
        {
            for (int i = 0; i < searchTile.godPoweredTiles.Count; i++)
            {
                Tile godTileNeighbor = TileUtility.getTileForGridPosition(searchTile.godPoweredTiles[i]);
                // Every powered neighbour is tinted transparent. Only those a player can stay on,
                // that are not pillars and are not on the path, get their collider enabled and
                // fade back in.
                godTileNeighbor.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].color = playerColor;

                bool hasInPath = player.traversePath.Contains(godTileNeighbor);
                if(hasInPath)
                {
                    // Powered neighbours already on the path have their collider passed to
                    // PathManager.resetCollider.
                    PathManager.resetCollider(godTileNeighbor.transform.GetChild(1));
                }

                if (godTileNeighbor.tileStatus.isPlayerCanStay
                    && godTileNeighbor.tileElementType != ElementType.PillarTile
                    && !hasInPath)
                {
                    godTileNeighbor.transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
                    godPowerTileSeq.Join(godTileNeighbor.transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].DOFade(1, 0.3f));
                    // This sound plays at build time, not when the fade runs.
                    SoundManager.instance.playShowPathSound();
                }
            }
            mySequence.Join(godPowerTileSeq);
        }

        return mySequence;
    }

    // Create landing game level animation
    public Sequence LevelCreateAnimation(bool entry)
    {
        // Walks every cell of mapSizeX by mapSizeY and joins a slide for each tile whose element
        // type is not None. When entry is set, the players' grow-in animations follow as a second
        // step.
        Sequence mySequence = DOTween.Sequence();

        for (int i = 0; i < LevelManager.instance.mapSizeX; i++)
        {
            for (int j = 0; j < LevelManager.instance.mapSizeY; j++)
            {
                var tile = TileUtility.getTileForGridPosition(new Vector2(i, j));

                if (tile.tileElementType != ElementType.None)
                {
                    mySequence.Join(EntryAnimation(tile, entry));
                }
            }
        }

        if (entry)
        {
            Sequence playerEntrySeq = DOTween.Sequence();
            for (int i = 0; i < LevelManager.instance.currentLevel.playerDetails.Count; i++)
            {
                // Each playerDetails row holds a player type at index 1, cast to PlayerType to
                // look up the player.
                var player = PlayerUtility.instance.getPlayer((PlayerType)LevelManager.instance.currentLevel.playerDetails[i][1]);
                playerEntrySeq.Join(PlayerEntryAnimation(player));
            }
            // Appended, so the players appear only after every tile slide, including its random
            // delay, has ended.
            mySequence.Append(playerEntrySeq);
        }

        return mySequence;
    }

    // Entry Animation with random rotation
    private Sequence EntryAnimation(Tile tile, bool entry) 
    {
        // One random side and one random delay are shared by the tile and any pieces on it, so on
        // exit they leave together.
        Sequence mySequence = DOTween.Sequence();

        // Integer Range excludes the upper bound, giving 0 to 3: one value per side in
        // CreateEntrySeq and CreateExitSeq.
        int rand = UnityEngine.Random.Range(0, 4);

        float delay = 0.5f;
        if (!entry)
            delay = 0.3f;

        // Entry delays fall between 0 and 0.5 s; exit delays fall between 0 and 0.3 s.
        delay = UnityEngine.Random.Range(0, delay);

        // Pieces leave with their tile only on exit. On entry they are animated by
        // PlayerEntryAnimation instead.
        if (tile.standingPlayerType != PlayerType.None)
        {
            if (!entry)
            {
                Player player = PlayerUtility.instance.getPlayer(tile.standingPlayerType);
                mySequence.Join(CheckAndCreateSeq(player.gameObject, rand, delay, entry, true));

                foreach (PlayerType type in player.stackedPlayers)
                {
                    Player stackedPlayer = PlayerUtility.instance.getPlayer(type);
                    mySequence.Join(CheckAndCreateSeq(stackedPlayer.gameObject, rand, delay, entry, false));
                }
            }
        }

        mySequence.Join(CheckAndCreateSeq(tile.gameObject, rand, delay, entry, true));

        return mySequence;
    }


    private Sequence CheckAndCreateSeq(GameObject target, int rand, float delay, bool entry, bool isTile, float alpha = 0.14f)
    {
        // Chooses the slide-in or slide-out builder from entry.
        if (entry)
            return CreateEntrySeq(target, rand, delay, isTile);
        else
            return CreateExitSeq(target, rand, delay, isTile);
    }

    private Sequence CreateEntrySeq(GameObject target, int rand, float delay, bool isTile)
    {
        Sequence mySequence = DOTween.Sequence();

        // From() makes the target start at an absolute world coordinate and move to where it is
        // now over 1 s: 0 gives X -40, 1 gives Z -40, 2 gives X 40, 3 gives Z 40.
        if (rand == 0)
        {
            mySequence.Append(target.transform.DOMoveX(-40, 1f).From());
        }
        else if (rand == 1)
        {
            mySequence.Append(target.transform.DOMoveZ(-40, 1f).From());
        }
        else if (rand == 2)
        {
            mySequence.Append(target.transform.DOMoveX(40, 1f).From());
        }
        else if (rand == 3)
        {
            mySequence.Append(target.transform.DOMoveZ(40, 1f).From());
        }

        // Over the same second, the material fades in from alpha 0 to its current alpha. The
        // target needs a MeshRenderer.
        mySequence.Join(target.GetComponent<MeshRenderer>().material.DOFade(0, 1f).From());

        // SetDelay holds the whole sequence back by the random delay.
        mySequence.SetDelay(delay);

        return mySequence;
    }

    private Sequence CreateExitSeq(GameObject target, int rand, float delay, bool isTile)
    {
        Sequence mySequence = DOTween.Sequence();

        // Moves the target to the same absolute coordinate that entry would start from for this
        // rand, without fading, speeding up with InSine.
        if (rand == 0)
        {
            mySequence.Append(target.transform.DOMoveX(-40, 1f));
        }
        else if (rand == 1)
        {
            mySequence.Append(target.transform.DOMoveZ(-40, 1f));
        }
        else if (rand == 2)
        {
            mySequence.Append(target.transform.DOMoveX(40, 1f));
        }
        else if (rand == 3)
        {
            mySequence.Append(target.transform.DOMoveZ(40, 1f));
        }

        mySequence.SetDelay(delay);
        mySequence.SetEase(Ease.InSine);

        return mySequence;
    }

    public Sequence hidePlayers()
    {
        // For every player in playersDict, fades the top glow and shadow to 0 in 0.25 s and _Alpha
        // to 0.9 in 0.5 s.
        Sequence seq = DOTween.Sequence();
        foreach (KeyValuePair<PlayerType, Player> p in LevelManager.instance.playersDict)
        {
            Player player = p.Value;
            // Arrow loops are paused only for lone pieces: those with no stacked players that are
            // not stacked on another piece.
            if (player.stackedPlayers.Count == 0 && !PlayerUtility.instance.isStacked(player))
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                seq.Join(player.topGlowPlane.DOFade(0, 0.25f));
                seq.Join(player.shadow.DOFade(0, 0.25f));
            }
            seq.Join(player.GetComponent<MeshRenderer>().materials[0].DOFloat(0.9f, "_Alpha", 0.5f));
        }
        return seq;
    }

    public Sequence showPlayers()
    {
        Sequence seq = DOTween.Sequence();
        foreach (KeyValuePair<PlayerType, Player> p in LevelManager.instance.playersDict)
        {
            Player player = p.Value;
            // Arrow loops restart only for lone pieces, matching hidePlayers.
            if (player.stackedPlayers.Count == 0 && !PlayerUtility.instance.isStacked(player))
                StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
            if (!GameManagerScript.instance.powerSaveModeOn)
                seq.Join(player.topGlowPlane.DOFade(0.4f, 0.25f));
            // Shadows return to 0.63 only for pieces not stacked on another, while the top glow
            // returns to 0.4 for all.
            if (!PlayerUtility.instance.isStacked(player) && !GameManagerScript.instance.powerSaveModeOn)
                seq.Join(player.shadow.DOFade(0.63f, 0.25f));
            // _Alpha goes back to 0, the value hidePlayers moved away from.
            seq.Join(player.GetComponent<MeshRenderer>().materials[0].DOFloat(0, "_Alpha", 0.5f));

        }
        return seq;
    }

    public void DeparentAndDestroy(Player player)
    {
        // The player must have a parent. The player and its stacked players move under the game's
        // player holder, and then that parent is destroyed.
        GameObject holder = player.transform.parent.gameObject;
        player.transform.parent = GameManagerScript.instance.playerHolder;
        foreach (PlayerType type in player.stackedPlayers)
        {
            PlayerUtility.instance.getPlayer(type).transform.parent = GameManagerScript.instance.playerHolder;
        }

        // Object.Destroy takes effect after the current frame and also destroys any children still
        // under the holder.
        Destroy(holder);
    }

    public Sequence gameToMore()
    {
        // Opens the more panel. Its sliding child starts one panel height below, the game buttons
        // fade out in 0.2 s, and then the board shifts while the panel fades in and slides up.
        GameManagerScript.instance.morePanel.gameObject.SetActive(true);
        GameManagerScript.instance.morePanel.GetChild(1).localPosition = new Vector3(0, -GameManagerScript.instance.morePanel.rect.size.y, 0);
        GameManagerScript.instance.moreCloseButton.GetComponent<Image>().DOFade(0, 0);
        Sequence seq = DOTween.Sequence();
        seq.Join(GameManagerScript.instance.moreButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        seq.Join(GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        seq.Join(GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        seq.Join(GameManagerScript.instance.mainPanel.GetChild(2).GetComponent<CanvasGroup>().DOFade(0, 0.2f));
        // A zero interval marks a new step, so the joins below start after the 0.2 s button fade.
        seq.AppendInterval(0);
        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            // End values are the board's current local position plus addHeightForMoreTranstion on
            // both Z and X. moreToGame subtracts the same amount, so the two must run in pairs,
            // each finishing first, for the board to return to its start.
            seq.Join(GameManagerScript.instance.gameHolder.DOLocalMoveZ(GameManagerScript.instance.gameHolder.localPosition.z + GameManagerScript.instance.addHeightForMoreTranstion, 0.65f));
            seq.Join(GameManagerScript.instance.gameHolder.DOLocalMoveX(GameManagerScript.instance.gameHolder.localPosition.x + GameManagerScript.instance.addHeightForMoreTranstion, 0.65f));
        }
        seq.Join(GameManagerScript.instance.morePanel.GetComponent<Image>().DOFade(0.7f, 0.5f));
        seq.Join(GameManagerScript.instance.morePanel.GetChild(0).GetComponent<Image>().DOFade(0.6f, 0.5f));
        seq.Join(GameManagerScript.instance.morePanel.GetChild(1).DOLocalMoveY(0, 0.5f));
        return seq;
    }

    public Sequence moreToGame(bool showButtons)
    {
        Sequence seq = DOTween.Sequence();
        seq.Join(GameManagerScript.instance.morePanel.GetComponent<Image>().DOFade(0, 0.3f));
        seq.Join(GameManagerScript.instance.morePanel.GetChild(0).GetComponent<Image>().DOFade(0, 0.3f));
        // The slide target is one panel height down, the same start point gameToMore sets.
        seq.Join(GameManagerScript.instance.morePanel.GetChild(1).DOLocalMoveY(-GameManagerScript.instance.morePanel.rect.size.y, 0.5f));

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            seq.Join(GameManagerScript.instance.gameHolder.DOLocalMoveZ(GameManagerScript.instance.gameHolder.localPosition.z - GameManagerScript.instance.addHeightForMoreTranstion, 0.65f));
            seq.Join(GameManagerScript.instance.gameHolder.DOLocalMoveX(GameManagerScript.instance.gameHolder.localPosition.x - GameManagerScript.instance.addHeightForMoreTranstion, 0.65f));
        }

        // With showButtons, the buttons wait 0.5 s. The more button then fades in for 0.2 s,
        // followed by the hint button, undo button and main panel child 2 fading together.
        if (showButtons)
        {
            Sequence showButtonsSeq = DOTween.Sequence();
            showButtonsSeq.AppendInterval(0.5f);
            showButtonsSeq.Append(GameManagerScript.instance.moreButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
            showButtonsSeq.Append(GameManagerScript.instance.hintButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
            // A non-interactable undo button only returns to 0.25 alpha, so it appears dimmed.
            if (GameManagerScript.instance.undoButton.GetComponent<Button>().interactable)
                showButtonsSeq.Join(GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(1, 0.2f));
            else
                showButtonsSeq.Join(GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(0.25f, 0.2f));

            showButtonsSeq.Join(GameManagerScript.instance.mainPanel.GetChild(2).GetComponent<CanvasGroup>().DOFade(1, 0.2f));

            seq.Join(showButtonsSeq);
        }

        return seq;
    }

    public Sequence selectedAnimation(Player player)
    {
        Sequence mySequence = DOTween.Sequence();
        // Places the bottom glow half a player height below the player's centre and fades it in
        // over 0.5 s. In power save mode the returned sequence is empty.
        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            player.buttomGlowPlane.gameObject.SetActive(true);
            player.buttomGlowPlane.position = player.transform.position - new Vector3(0, PlayerUtility.instance.playerHeight / 2f, 0);
        }

        // The player's Y is set to PlayerUtility.playerY immediately, in every mode.
        player.transform.position = new Vector3(player.transform.position.x, PlayerUtility.instance.playerY, player.transform.position.z);

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            mySequence.Join(player.buttomGlowPlane.GetComponent<MeshRenderer>().material.DOFade(1, 0.5f));
        }

        return mySequence;
    }

    public Sequence deSelectAnimation(Player player)
    {
        Sequence mySequence = DOTween.Sequence();

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            mySequence.Join(player.buttomGlowPlane.GetComponent<MeshRenderer>().material.DOFade(0, 0.2f));
            // Hides the glow object once the 0.2 s fade ends.
            mySequence.AppendCallback(() =>
            {
                // powerSaveModeOn is checked again when the callback fires, so the glow stays
                // active if the mode was switched on during the fade.
                if (!GameManagerScript.instance.powerSaveModeOn)
                    player.buttomGlowPlane.gameObject.SetActive(false);
            });
        }

        return mySequence;
    }

    // Fade out tween for transform 
    public Sequence fadeOut(Transform parent, float time, bool withParent)
    {
        // Fades the material of each direct child, and of parent itself if withParent is set, to
        // alpha 0 over time seconds. Each of them needs a MeshRenderer; grandchildren are not
        // included.
        Sequence seq = DOTween.Sequence();
        if (withParent)
            seq.Join(parent.GetComponent<MeshRenderer>().material.DOFade(0, time));
        foreach (Transform child in parent)
        {
            seq.Join(child.GetComponent<MeshRenderer>().material.DOFade(0, time));
        }

        return seq;
    }

    // Fade in tween for transform 
    public Sequence fadeIn(Transform parent, float time, bool withParent)
    {
        // Mirror of fadeOut: fades the same renderers to alpha 1.
        Sequence seq = DOTween.Sequence();
        if (withParent)
            seq.Join(parent.GetComponent<MeshRenderer>().material.DOFade(1, time));
        foreach (Transform child in parent)
        {
            seq.Join(child.GetComponent<MeshRenderer>().material.DOFade(1, time));
        }

        return seq;
    }

    public Sequence shakePlayer(Player player)
    {
        Sequence seq = DOTween.Sequence();
        // Shakes the player and every stacked player together for 0.5 s, at half the X and Z
        // strength used in CreateInterchangeAnimation.
        seq.Join(player.transform.DOShakePosition(0.5f, new Vector3(0.05f, 0, 0.05f), 30, 180, false, false));
        foreach (PlayerType type in player.stackedPlayers)
        {
            seq.Join(PlayerUtility.instance.getPlayer(type).transform.DOShakePosition(0.5f, new Vector3(0.05f, 0, 0.05f), 30, 180, false, false));
        }
        return seq;
    }

    public Sequence PlayerEntryAnimation(Player player)
    {
        // Grows the player from zero scale with a random twist. A glow material laid over it, and
        // over each stacked player, fades to 0 at the same time. The callback then starts or
        // pauses arrow loops and restores the base material.
        Sequence mySequence = DOTween.Sequence();
        MeshRenderer playerMesh = player.GetComponent<MeshRenderer>();

        // The glow material starts as half-transparent white, unlike the transparent start in the
        // portal animation.
        GameManagerScript.instance.mkGlow.SetColor("_Color", new Color(1, 1, 1, 0.5f));

        // One two-slot array is reused for the base player and every stacked player; slot 0 is
        // overwritten each time.
        Material[] playerMaterials = new Material[2];
        playerMaterials[0] = playerMesh.materials[0];
        playerMaterials[1] = GameManagerScript.instance.mkGlow;
        playerMesh.materials = playerMaterials;

        if (!GameManagerScript.instance.powerSaveModeOn)
        {
            mySequence.Join(player.topGlowPlane.DOFade(0.4f, 1f));
            mySequence.Join(player.shadow.DOFade(0.63f, 1f));
        }
        mySequence.Join(player.GetComponent<MeshRenderer>().materials[1].DOFade(0, 0.5f));

        foreach (PlayerType type in player.stackedPlayers)
        {
            Player stackedPlayer = PlayerUtility.instance.getPlayer(type);
            // Stacked players ride under the base player so the scale and rotation tweens carry
            // them. The callback hands them back to the base player's parent.
            stackedPlayer.transform.parent = player.transform;
            MeshRenderer playerRenderer = stackedPlayer.GetComponent<MeshRenderer>();
            playerMaterials[0] = playerRenderer.materials[0];
            playerMaterials[1] = GameManagerScript.instance.mkGlow;
            playerRenderer.materials = playerMaterials;
            if (!GameManagerScript.instance.powerSaveModeOn)
            {
                mySequence.Join(stackedPlayer.topGlowPlane.DOFade(0.4f, 0.5f));
            }
            mySequence.Join(stackedPlayer.GetComponent<MeshRenderer>().materials[1].DOFade(0, 0.5f));
        }

        // From() makes the scale start at zero and end at the current scale after 0.5 s.
        mySequence.Join(player.transform.DOScale(new Vector3(0, 0, 0), 0.5f).From());
        // The start rotation is the piece's own rotation turned by the random twist on Z.
        mySequence.Join(player.transform.DOLocalRotate(new Vector3(player.transform.localEulerAngles.x, player.transform.localEulerAngles.y, player.transform.localEulerAngles.z - ((UnityEngine.Random.Range(0, 2) == 0 ? -1 : 1) * UnityEngine.Random.Range(20, 35))), 0.5f, RotateMode.FastBeyond360).From());

        mySequence.AppendCallback(() =>
        {
            // The arrow loop is created once per player and kept in arrowSeq. Only a piece with
            // nothing stacked on it plays the loop.
            if (player.arrowSeq == null) player.arrowSeq = instance.arrowAnimation(player);
            if (player.stackedPlayers.Count == 0)
                StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
            else
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));


            // _Alpha 0 is the fully shown value, the same one showPlayers returns to.
            player.GetComponent<MeshRenderer>().material.SetFloat("_Alpha", 0);
            playerMesh.material = playerMesh.materials[0];
            foreach (PlayerType type in player.stackedPlayers)
            {
                Player stackedPlayer = PlayerUtility.instance.getPlayer(type);
                if (stackedPlayer.arrowSeq == null) stackedPlayer.arrowSeq = instance.arrowAnimation(stackedPlayer);
                StartCoroutine(PlayerUtility.instance.pauseArrowSeq(stackedPlayer));
                stackedPlayer.GetComponent<MeshRenderer>().material = stackedPlayer.GetComponent<MeshRenderer>().materials[0];
                stackedPlayer.GetComponent<MeshRenderer>().material.SetFloat("_Alpha", 0);
                stackedPlayer.transform.parent = player.transform.parent;
            }
        });

        return mySequence;
    }

    public Sequence tileSelect(Vector3 position)
    {
        #region killSeqs
        // Kills a deselect still running, so its closing callback cannot hide the selection about
        // to be shown.
        if (deSelectTileSeq != null && deSelectTileSeq.IsActive())
            deSelectTileSeq.Kill();

        #endregion

        #region Variable creation

        // The selection object needs a material child at index 0 and, at index 1, a holder of
        // eight bars whose child order must stay as read below.
        Transform highlightParent = GameManagerScript.instance.tileSelected.GetChild(1);
        Material mat = GameManagerScript.instance.tileSelected.GetChild(0).GetComponent<MeshRenderer>().material;


        Transform topMove = highlightParent.GetChild(0);
        Transform topMove2 = highlightParent.GetChild(1);

        Transform rightMove = highlightParent.GetChild(2);
        Transform rightMove2 = highlightParent.GetChild(3);

        Transform leftMove = highlightParent.GetChild(4);
        Transform leftMove2 = highlightParent.GetChild(5);

        Transform bottomMove = highlightParent.GetChild(6);
        Transform bottomMove2 = highlightParent.GetChild(7);

        #endregion

        // Set as localPosition, so position is interpreted in the selection object's parent space.
        GameManagerScript.instance.tileSelected.localPosition = position;

        #region variable settings
        // Resets to the closed state first: zero scale, transparent material, and every bar 0.49
        // from the centre with scale 0.07. This is the same state tileDeselect ends in.
        GameManagerScript.instance.tileSelected.localScale = Vector3.zero;
        var color = mat.color;


        color.a = 0;
        mat.color = color;

        float duration = 0;

        float pos = 0.49f;
        float scal = 0.07f;
        Vector3 scaleAxis = new Vector3(scal, scal, scal);

        topMove.localPosition = new Vector3(-pos, topMove.localPosition.y, 0);
        topMove.localScale = scaleAxis;

        topMove2.localPosition = new Vector3(topMove2.localPosition.x, pos, 0);
        topMove2.localScale = scaleAxis;

        rightMove.localPosition = new Vector3(pos, rightMove.localPosition.y, 0);
        rightMove.localScale = scaleAxis;

        rightMove2.localPosition = new Vector3(rightMove2.localPosition.x, pos, 0);
        rightMove2.localScale = scaleAxis;

        leftMove.localPosition = new Vector3(-pos, leftMove.localPosition.y, 0);
        leftMove.localScale = scaleAxis;

        leftMove2.localPosition = new Vector3(leftMove2.localPosition.x, -pos, 0);
        leftMove2.localScale = scaleAxis;

        bottomMove.localPosition = new Vector3(pos, bottomMove.localPosition.y, 0);
        bottomMove.localScale = scaleAxis;

        bottomMove2.localPosition = new Vector3(bottomMove2.localPosition.x, -pos, 0);
        bottomMove2.localScale = scaleAxis;
        #endregion

        GameManagerScript.instance.tileSelected.gameObject.SetActive(true);

        // The flicker fades to 1, 0, 1, 0, 1 at 0.1 s each (0.5 s in all), ending visible. It is
        // not part of the returned sequence.
        Sequence flickSeq = DOTween.Sequence();
        flickSeq.Append(mat.DOFade(1, 0.1f));
        flickSeq.Append(mat.DOFade(0, 0.1f));
        flickSeq.Append(mat.DOFade(1, 0.1f));
        flickSeq.Append(mat.DOFade(0, 0.1f));
        flickSeq.Append(mat.DOFade(1, 0.1f));

        #region new Animation

        Sequence myAnim = DOTween.Sequence();

        // Opening: scale to 1 in 0.02 s, then over 0.3 s every bar moves to 0.4 from the centre
        // and stretches along its own axis to 0.25.
        duration = 0.3f;
        pos = 0.4f;
        scal = 0.25f; 

        myAnim.Append(GameManagerScript.instance.tileSelected.DOScale(1, 0.02f));
        myAnim.Append(topMove.DOLocalMoveX(-pos, duration));
        myAnim.Join(topMove.DOScaleX(scal, duration));

        myAnim.Join(topMove2.DOLocalMoveY(pos, duration));
        myAnim.Join(topMove2.DOScaleY(scal, duration));

        myAnim.Join(rightMove.DOLocalMoveX(pos, duration));
        myAnim.Join(rightMove.DOScaleX(scal, duration));

        myAnim.Join(rightMove2.DOLocalMoveY(pos, duration));
        myAnim.Join(rightMove2.DOScaleY(scal, duration));

        myAnim.Join(leftMove.DOLocalMoveX(-pos, duration));
        myAnim.Join(leftMove.DOScaleX(scal, duration));

        myAnim.Join(leftMove2.DOLocalMoveY(-pos, duration));
        myAnim.Join(leftMove2.DOScaleY(scal, duration));

        myAnim.Join(bottomMove.DOLocalMoveX(pos, duration));
        myAnim.Join(bottomMove.DOScaleX(scal, duration));

        myAnim.Join(bottomMove2.DOLocalMoveY(-pos, duration));
        myAnim.Join(bottomMove2.DOScaleY(scal, duration));

        // Stored so tileDeselect can kill it.
        selectTileSeq = myAnim;

        #endregion

        return myAnim;
    }

    public Sequence tileDeselect()
    {
        Sequence mySeq = DOTween.Sequence();

        // If the selection is not active, an empty sequence is returned and the stored fields are
        // left as they are.
        if (GameManagerScript.instance.tileSelected.gameObject.activeSelf)
        {
            #region killSeqs
            // Kills an unfinished opening so both tweens do not drive the bars at once.
            if (selectTileSeq != null && selectTileSeq.IsActive())
                selectTileSeq.Kill();
            #endregion

            #region ParentStuff
            float duration = 0.2f;
            float pos = 0.49f;
            float scal = 0.07f;

            Transform highlightParent = GameManagerScript.instance.tileSelected.GetChild(1);
            Material mat = GameManagerScript.instance.tileSelected.GetChild(0).GetComponent<MeshRenderer>().material;

            Transform topMove = highlightParent.GetChild(0);
            Transform topMove2 = highlightParent.GetChild(1);

            Transform rightMove = highlightParent.GetChild(2);
            Transform rightMove2 = highlightParent.GetChild(3);

            Transform leftMove = highlightParent.GetChild(4);
            Transform leftMove2 = highlightParent.GetChild(5);

            Transform bottomMove = highlightParent.GetChild(6);
            Transform bottomMove2 = highlightParent.GetChild(7);
            #endregion

            #region Old Animation
            // In 0.2 s the material fades to 0 and the bars return to 0.49 with scale 0.07. The
            // object then drops to zero scale and is deactivated.
            mySeq.Append(mat.DOFade(0, 0.2f));

            mySeq.Join(topMove.DOLocalMoveX(-pos, duration));
            mySeq.Join(topMove.DOScaleX(scal, duration));

            mySeq.Join(topMove2.DOLocalMoveY(pos, duration));
            mySeq.Join(topMove2.DOScaleY(scal, duration));

            mySeq.Join(rightMove.DOLocalMoveX(pos, duration));
            mySeq.Join(rightMove.DOScaleX(scal, duration));

            mySeq.Join(rightMove2.DOLocalMoveY(pos, duration));
            mySeq.Join(rightMove2.DOScaleY(scal, duration));


            mySeq.Join(leftMove.DOLocalMoveX(-pos, duration));
            mySeq.Join(leftMove.DOScaleX(scal, duration));

            mySeq.Join(leftMove2.DOLocalMoveY(-pos, duration));
            mySeq.Join(leftMove2.DOScaleY(scal, duration));

            mySeq.Join(bottomMove.DOLocalMoveX(pos, duration));
            mySeq.Join(bottomMove.DOScaleX(scal, duration));

            mySeq.Join(bottomMove2.DOLocalMoveY(-pos, duration));
            mySeq.Join(bottomMove2.DOScaleY(scal, duration));


            mySeq.Append(GameManagerScript.instance.tileSelected.DOScale(0, 0));

            mySeq.AppendCallback(() =>
            {
                GameManagerScript.instance.tileSelected.gameObject.SetActive(false);
            });
            #endregion

            deSelectTileSeq = mySeq;
            
        }
        return mySeq;
    }

    public void highlightGodTile(Tile tile, bool animation)
    {
        // Does nothing in hint mode. The child named Particle is made from the prefab once per
        // tile and reused after that.
        if (HintManager.instance.hintMode)
            return;

        Transform particle = tile.transform.Find("Particle");
        if (particle == null)
        {
            particle = Instantiate(GameManagerScript.instance.godParticlePrefab);
            particle.SetParent(tile.transform);
            particle.localPosition = Vector3.zero;
            particle.localScale = Vector3.one;
            particle.name = "Particle";
        }
        else
        {
           particle.gameObject.SetActive(true);
        }

        ParticleSystem particleSystem = particle.GetComponent<ParticleSystem>();
        ParticleSystemRenderer particleSystemRenderer = particle.GetComponent<ParticleSystemRenderer>();

        particleSystem.DOPlay();

        // The particle material starts clear and fades to white in 0.5 s on every highlight.
        particleSystemRenderer.material.color = Color.clear;
        particleSystemRenderer.material.DOColor(Color.white, 0.5f);
    }

    public void deHighlightGodTile(Tile tile, bool animation)
    {
        if (HintManager.instance.hintMode)
            return;

        // A tile never highlighted has no Particle child and is left as it is.
        Transform godParticle = tile.transform.Find("Particle");
        if(godParticle == null)
            return;

        ParticleSystem particle = godParticle.GetComponent<ParticleSystem>();
        ParticleSystemRenderer particleSystemRenderer = godParticle.GetComponent<ParticleSystemRenderer>();

        // Without animation, the particles are cleared and the object hidden at once. Otherwise
        // the material first fades to clear over 0.5 s. The object stays under the tile for the
        // next highlight.
        if (!animation)
        {
            particle.Clear();
            particle.Stop();
            godParticle.gameObject.SetActive(false);
            return;
        }

        Sequence seq = DOTween.Sequence();
        seq.Append(particleSystemRenderer.material.DOColor(Color.clear, 0.5f));
        seq.AppendCallback(() =>
        {
            particle.Clear();
            particle.Stop();
            godParticle.gameObject.SetActive(false);
        });
    }

    public void bookParticleEnable(bool animation)
    {
        // Activates the shared book particle object and starts its particle system;
        // bookParticleDisable clears, stops and hides it.
        GameManagerScript.instance.bookParticle.gameObject.SetActive(true);
        ParticleSystem part = GameManagerScript.instance.bookParticle.GetComponent<ParticleSystem>();
        part.DOPlay();
    }

    public void bookParticleDisable(bool animation)
    {
        ParticleSystem part = GameManagerScript.instance.bookParticle.GetComponent<ParticleSystem>();
        part.Clear();
        part.Stop();
        GameManagerScript.instance.bookParticle.gameObject.SetActive(false);
    }

    public void endLevelAnimation(int index, int tileIndex)
    {
        char[] letters;
        float fadeDuration = 0;
        float letterDelayStep = 0;
        float letterDelay = 0;
        // index picks a set of letters, a fade length, a delay step and a start delay. Any other
        // index places no letters.
        switch (index)
        {
            case 0:
                letters = new char[6] { 'T', 'H', 'A', 'N', 'K', 'S' };
                fadeDuration = 0.5f;
                letterDelayStep = 0.1f;
                break;
            case 1:
                letterDelay = 0.2f;
                fadeDuration = 0.6f;
                letterDelayStep = 0.2f;
                letters = new char[3] { 'F', 'O', 'R' };
                break;
            case 2:
                letterDelay = 0.1f;
                fadeDuration = 0.5f;
                letterDelayStep = 0.05f;
                letters = new char[7] { 'P', 'L', 'A', 'Y', 'I', 'N', 'G' };
                break;
            default:
                letters = new char[0];
                break;
        }


        // tileIndex is the child index just past the last letter, so the letters go on tileHolder
        // children tileIndex - length through tileIndex - 1. For index 1 and tileIndex 20, the
        // three letters go on children 17, 18 and 19 with delays 0.2, 0.4 and 0.6 s.
        tileIndex -= letters.Length;
        foreach (char letter in letters)
        {
            Transform tile = GameManagerScript.instance.tileHolder.GetChild(tileIndex);
            Transform t = Instantiate(GameManagerScript.instance.finalTextPrefab);
            t.SetParent(tile.transform);
            t.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            t.localPosition = Vector3.zero;
            t.GetComponent<TextMesh>().text = letter.ToString();
            // Each letter fades in from alpha 0 to its current alpha after its own delay. These
            // tweens are not collected in a sequence.
            t.GetComponent<MeshRenderer>().material.DOFade(0, fadeDuration).From().SetDelay(letterDelay);
            letterDelay += letterDelayStep;
            tileIndex++;
        }
    }

    public Sequence openBuyHint()
    {
        Sequence mySeq = DOTween.Sequence();

        // Stops the main panel receiving clicks at once. Over 0.5 s the buy hint backdrop fades in
        // while the main panel fades out; over a further 0.5 s the buy hint content fades in.
        var mainCanvasGroup = GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>();
        mainCanvasGroup.blocksRaycasts = false;

        var buyHintCanvasGroup = GameManagerScript.instance.buyHintPanel.GetChild(0).GetComponent<CanvasGroup>();

        GameManagerScript.instance.buyHintPanel.gameObject.SetActive(true);

        mySeq.Append(GameManagerScript.instance.buyHintPanel.GetComponent<Image>().DOFade(1f, 0.5f));
        mySeq.Join(mainCanvasGroup.DOFade(0f, 0.5f));
        mySeq.Append(buyHintCanvasGroup.DOFade(1, 0.5f));

        // Clicks on the buy hint content are allowed only once it is fully shown; the main panel
        // is then deactivated.
        mySeq.AppendCallback(() =>
        {
            mainCanvasGroup.gameObject.SetActive(false);
            buyHintCanvasGroup.blocksRaycasts = true;
        });

        return mySeq;
    }

    public Sequence closeBuyHint()
    {
        Sequence mySeq = DOTween.Sequence();

        var mainCanvasGroup = GameManagerScript.instance.mainPanel.GetComponent<CanvasGroup>();
        // The main panel is activated first but stays at alpha 0 and without raycasts until the
        // end, so it cannot be clicked while fading.
        mainCanvasGroup.gameObject.SetActive(true);
        var buyHintCanvasGroup = GameManagerScript.instance.buyHintPanel.GetChild(0).GetComponent<CanvasGroup>();
        buyHintCanvasGroup.blocksRaycasts = false;

        // The content fades out in 0.5 s. Then the main panel fades in while the backdrop fades
        // out, taking another 0.5 s.
        mySeq.Append(buyHintCanvasGroup.DOFade(0, 0.5f));
        mySeq.Append(mainCanvasGroup.DOFade(1, 0.5f));
        mySeq.Join(GameManagerScript.instance.buyHintPanel.GetComponent<Image>().DOFade(0, 0.5f));

        mySeq.AppendCallback(() =>
        {
            GameManagerScript.instance.buyHintPanel.gameObject.SetActive(false);
            mainCanvasGroup.blocksRaycasts = true;
            // Input is allowed again only once the panel is gone.
            InputManager.clickAllow = true;
        });

        return mySeq;
    }

    public Sequence startHighlight(Tile tile, bool animation, bool isSwapHighlight)
    {
        Sequence seq = DOTween.Sequence();
        // Nothing is shown on a tile a player stands on. The returned sequence is always empty;
        // the fades below run on their own.
        if (tile.standingPlayerType == PlayerType.None)
        {
            string elementName = "e"; // Endportal highlight
            // The highlight child is found by name, with s used for swap highlights, so one tile
            // can hold both kinds.
            if (isSwapHighlight)
                elementName = "s";

            Transform highlight = tile.transform.Find(elementName);
            if (highlight == null)
            {
                // Highlights returned by stopHighlight wait under highlightObjectHolder and are
                // reused. A new one is made from swapParticle only when that pool is empty, and in
                // power save mode it loses child 0, its particle object.
                if (GameManagerScript.instance.highlightObjectHolder.childCount == 0)
                {
                    highlight = Instantiate(GameManagerScript.instance.swapParticle);
                    if (GameManagerScript.instance.powerSaveModeOn)
                        Destroy(highlight.GetChild(0).gameObject);
                }
                else
                    highlight = GameManagerScript.instance.highlightObjectHolder.GetChild(0);

                highlight.name = elementName;
                highlight.SetParent(tile.transform);
                highlight.localPosition = Vector3.zero;
                highlight.gameObject.SetActive(true);

                // The colour comes from the tile's Text(Clone) TextMesh, so the tile must have
                // that child.
                Color color = tile.transform.Find("Text(Clone)").GetComponent<TextMesh>().color;
                if (!GameManagerScript.instance.powerSaveModeOn)
                {
                    ParticleSystem part = highlight.GetChild(0).GetComponent<ParticleSystem>();
                    var main = part.main;
                    float fadeDuration = 0.5f;
                    // With animation, the particles start from nothing and the material fades in
                    // over 0.5 s. Without it, prewarm makes the particles appear already running
                    // and the fade is instant.
                    if (animation)
                    {
                        main.prewarm = false;
                    }
                    else
                    {
                        main.prewarm = true;
                        fadeDuration = 0f;
                    }

                    var mat = highlight.GetComponent<MeshRenderer>().material;
                    color.a = 0;
                    mat.color = color;
                    // The material goes from alpha 0 to 0.2, while the particles use the same
                    // colour at full alpha.
                    mat.DOFade(0.2f, fadeDuration);

                    color.a = 1;
                    main.startColor = color;

                    part.Play();
                }
                else
                {
                    float fadeDuration = 0.5f;
                    if (!animation)
                        fadeDuration = 0f;

                    var mat = highlight.GetComponent<MeshRenderer>().material;
                    color.a = 0;
                    mat.color = color;
                    mat.DOFade(0.2f, fadeDuration);
                }
               
            }
            else
                highlight.gameObject.SetActive(true);
        }
        return seq;
    }

    public void stopHighlight(Tile tile, bool animation, bool isSwapHighlight)
    {
        string elementName = "e";
        if (isSwapHighlight)
            elementName = "s";

        // Uses the same child names as startHighlight; a tile without that child is left as it is.
        Transform highlight = tile.transform.Find(elementName);

        if (highlight == null)
            return;

        ParticleSystem particleSystem = null;
        // The particle system is looked up only outside power save mode, and it is used below only
        // in that mode.
        if (!GameManagerScript.instance.powerSaveModeOn)
            particleSystem = highlight.GetChild(0).GetComponent<ParticleSystem>();
        // Without animation, the highlight is cleared, moved back to the pool, made transparent
        // and hidden at once.
        if (!animation)
        {
            if(!GameManagerScript.instance.powerSaveModeOn)
            {
                particleSystem.Clear();
                particleSystem.Stop();
            }
            highlight.SetParent(GameManagerScript.instance.highlightObjectHolder);
            highlight.GetComponent<MeshRenderer>().material.DOFade(0, 0);
            highlight.gameObject.SetActive(false);
        }
        else
        {
            // With animation, emission stops while live particles finish and the material fades
            // over 0.5 s. Only then is the highlight pooled and hidden.
            if (!GameManagerScript.instance.powerSaveModeOn)
                particleSystem.Stop();
            highlight.GetComponent<MeshRenderer>().material.DOFade(0, 0.5f).OnComplete(() =>
            {
                highlight.SetParent(GameManagerScript.instance.highlightObjectHolder);
                highlight.gameObject.SetActive(false);
            });
        }
       
    }
}
