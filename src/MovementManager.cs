/*
 * Moves a player piece either to a tile or onto another player with DOTween sequences, then
 * applies the landing effects once the tween finishes. moveToGridPosition frees the old tile at
 * once. Its completion callback then updates grid positions and runs the destination tile's
 * element action. On a plain or inactive tile it instead clears path colliders and sets
 * InputManager.clickAllow back to true. moveToStack slides the source to the tile just before the
 * destination player, plays a stack tween and merges the stacks in its callback. zoomWhileMoving
 * plays a short camera pulse on its own.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class MovementManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference; Awake assigns it only while it is still null, so the first
	/// MovementManager to wake keeps it.
	/// </summary>
	public static MovementManager instance;

	private void Awake()
	{
		if (instance == null)
		{
			instance = GetComponent<MovementManager>();
		}
	}

	/// <summary>
	/// Moves the player to the destination and invokes the appropriate methods of special tiles when the player reaches the destination
	/// </summary>
	public void moveToGridPosition(Player player, Tile tile)
	{
		// Records the moving type in InputManager before any tween starts.
		InputManager.instance.movingPlayerType = player.type;
		// Once a move begins, an active tap hint is stopped and destroyed.
		if (GameManagerScript.instance.tapAction != null &&
			GameManagerScript.instance.tapAction.gameObject.activeSelf)
		{
			GameManagerScript.instance.tapAction.stopAnimation();
			Destroy(GameManagerScript.instance.tapAction.gameObject);
		}

		// Captured before the tween because updatePlayerGridPosition overwrites
		// currentGridPosition in the callback, and the callback still needs the start cell to
		// clear path colliders.
		Vector2 oldGridPosition = player.currentGridPosition;
		Tile previousTile = TileUtility.getTileForGridPosition(player.currentGridPosition);
		// The old tile is freed immediately, but the destination is only marked occupied when the
		// tween completes.
		previousTile.standingPlayerType = PlayerType.None;

		//disable box collider for broken tile
		if (tile.tileElementType == ElementType.BrokenTile)
		{
			tile.GetComponentInChildren<BoxCollider>().enabled = false;
		}

		if (previousTile.tileElementType == ElementType.GodTile)
		{
			TweenAnimations.instance.deHighlightGodTile(previousTile, true);
		}

		// The end-level animation gets the tile's colorIndex for a jumping tile and the constant 2
		// for an end portal.
		if (GameManagerScript.instance.endLevel)
		{
			if (tile.tileElementType == ElementType.JumpingTile)
			{
				TweenAnimations.instance.endLevelAnimation(tile.colorIndex, tile.transform.GetSiblingIndex());
			}

			if (tile.tileElementType == ElementType.EndPortal)
			{
				TweenAnimations.instance.endLevelAnimation(2, tile.transform.GetSiblingIndex());
			}
		}

		// Passing false selects the plain movement tween, while moveToStack passes true;
		// everything in the callback waits for the movement to finish.
		TweenAnimations.instance.CreateMovementTween(player, tile, false)
			.AppendCallback(() =>
			{
				TweenAnimations.instance.RemoveAllChildrenFromParent();

				// Also moves every stacked player to the same grid cell and marks the tile as
				// occupied by this player's type.
				PlayerUtility.instance.updatePlayerGridPosition(player, tile);

				//trigger element action on destination
				if (tile.elementState)
				{
					switch (tile.tileElementType)
					{
						case ElementType.Flip:
							ElementManager.instance.flip(player, tile);
							break;
						case ElementType.JumpingTile:
							ElementManager.instance.jump(player, tile);
							break;
						case ElementType.PillarTile:
							// The pillar action receives the tile the player left, not the one it
							// landed on.
							ElementManager.instance.pillar(player, previousTile);
							break;
						case ElementType.SwapTile:
							ElementManager.instance.swap(player, tile);
							break;
						case ElementType.InterchangeTile:
							{
								// Only the two player types bound to this interchange tile trigger
								// it; any other type is treated like a plain tile.
								if (tile.interchangePortalType1 == player.type || tile.interchangePortalType2 == player.type)
								{
									ElementManager.instance.interchange(player, tile);
								}
								else
								{
									PathManager.clearBoxColliderTrigger(player, oldGridPosition);
									InputManager.clickAllow = true;
								}
							}
							break;
						case ElementType.EndPortal:
							ElementManager.instance.endPortal(player, tile);
							break;
						case ElementType.GodTile:
							TweenAnimations.instance.highlightGodTile(tile, true);
							PathManager.clearBoxColliderTrigger(player, oldGridPosition);
							InputManager.clickAllow = true;
							break;
						default:
							PathManager.clearBoxColliderTrigger(player, oldGridPosition);
							InputManager.clickAllow = true;
							break;
					}
				}
				else
				{
					PathManager.clearBoxColliderTrigger(player, oldGridPosition);
					InputManager.clickAllow = true;
				}

				// After leaving a swap tile, its pair decides the highlight: an occupied pair
				// re-highlights the left tile, otherwise the pair's highlight is stopped.
				if (previousTile.tileElementType == ElementType.SwapTile)
				{
					Tile swapTile = TileUtility.getTileForGridPosition(previousTile.swapPairGridPosition);
					if (swapTile.standingPlayerType != PlayerType.None)
					{
						TweenAnimations.instance.startHighlight(previousTile, true, true);
					}
					else
					{
						TweenAnimations.instance.stopHighlight(swapTile, true, true);
					}
				}
			});
	}


	public void zoomWhileMoving(Player player, Tile tile)
	{
		// The difference is start minus target, so a Vertical player going from (3,2) to (1,2)
		// gets (2,0), takes the first branch and shifts the camera by -0.02 on z.
		Vector2 posDifference = player.currentGridPosition - tile.gridPosition;
		Vector3 moveCameraWhileMoving = Vector3.zero;
		float cameraStep = 0.02f;
		// Diagonal moves shift both x and z. Type None, or a difference that does not fit the
		// player's axis, leaves the offset at zero so only the zoom plays.
		switch (player.type)
		{
			case PlayerType.Vertical:
				{
					if (posDifference.x > 0 && posDifference.y == 0)
					{
						moveCameraWhileMoving = new Vector3(0, 0, -cameraStep);
					}
					else if (posDifference.x < 0 && posDifference.y == 0)
					{
						moveCameraWhileMoving = new Vector3(0, 0, cameraStep);
					}
				}
				break;
			case PlayerType.Horizontal:
				{
					if (posDifference.y > 0 && posDifference.x == 0)
					{
						moveCameraWhileMoving = new Vector3(cameraStep, 0, 0);
					}
					else if (posDifference.y < 0 && posDifference.x == 0)
					{
						moveCameraWhileMoving = new Vector3(-cameraStep, 0, 0);
					}
				}
				break;
			case PlayerType.RightDiagonal:
				{
					if (posDifference.x > 0 && posDifference.y < 0)
					{
						moveCameraWhileMoving = new Vector3(-cameraStep, 0, -cameraStep);
					}
					else if (posDifference.x < 0 && posDifference.y > 0)
					{
						moveCameraWhileMoving = new Vector3(cameraStep, 0, cameraStep);
					}
				}
				break;
			case PlayerType.LeftDiagonal:
				{
					if (posDifference.x > 0 && posDifference.y > 0)
					{
						moveCameraWhileMoving = new Vector3(cameraStep, 0, -cameraStep);
					}
					else if (posDifference.x < 0 && posDifference.y < 0)
					{
						moveCameraWhileMoving = new Vector3(-cameraStep, 0, cameraStep);
					}
				}
				break;
			case PlayerType.None:
				break;
		}

		// The offset is applied to the camera's parent, relative to where that parent is now.
		Vector3 camTargetPosition = Camera.main.transform.parent.position + moveCameraWhileMoving;

		// For the first 0.5 s the camera zooms in by 0.1 and shifts together, then for 0.5 s
		// returns to the size and parent position read when the sequence was built.
		Sequence seq = DOTween.Sequence();
		seq.Join(Camera.main.DOOrthoSize(Camera.main.orthographicSize - 0.1f, 0.5f));
		seq.Join(Camera.main.transform.parent.DOMove(camTargetPosition, 0.5f));
		seq.Append(Camera.main.DOOrthoSize(Camera.main.orthographicSize, 0.5f));
		seq.Join(Camera.main.transform.parent.DOMove(Camera.main.transform.parent.position, 0.5f));
	}

	/// <summary>
	/// Moves the player to the destination and stacks on the destination player after reaching destination
	/// </summary>
	public void moveToStack(Player sourcePlayer, Player destinationPlayer)
	{
		InputManager.instance.movingPlayerType = sourcePlayer.type;

		// The undo button is highlighted only when the level flag is set and the Vertical player
		// is the one stacking.
		if (UndoManager.instance.highlightUndoThisLevel)
		{
			if (sourcePlayer.type == PlayerType.Vertical)
			{
				UndoManager.instance.highLightUndoButton(1f);
			}
		}

		// Both arrow sequences are paused by coroutines that wait two end-of-frames before
		// pausing.
		StartCoroutine(PlayerUtility.instance.pauseArrowSeq(sourcePlayer));
		StartCoroutine(PlayerUtility.instance.pauseArrowSeq(destinationPlayer));

		Vector2 oldGridPosition = sourcePlayer.currentGridPosition;
		Vector2 tileGridPosition = destinationPlayer.currentGridPosition;

		// Each axis reduces to -1, 0 or 1: going from (0,2) to a player at (3,2) gives step (1,0),
		// so the landing tile is (2,2).
		int xPosDif = (oldGridPosition.x == tileGridPosition.x) ? 0 : (oldGridPosition.x < tileGridPosition.x) ? 1 : -1;
		int yPosDif = (oldGridPosition.y == tileGridPosition.y) ? 0 : (oldGridPosition.y < tileGridPosition.y) ? 1 : -1;

		Vector2 step = new Vector2(xPosDif, yPosDif);
		Tile destinationTile = TileUtility.getTileForGridPosition(tileGridPosition - step);
		Sequence seq = DOTween.Sequence();

		// A broken landing tile is broken at the start, before the source reaches it.
		if (destinationTile.tileElementType == ElementType.BrokenTile)
		{
			ElementManager.instance.broke(destinationTile);
		}

		if (destinationTile.tileElementType == ElementType.GodTile)
		{
			TweenAnimations.instance.deHighlightGodTile(destinationTile, true);
		}

		Tile previousTile = TileUtility.getTileForGridPosition(sourcePlayer.currentGridPosition);
		previousTile.standingPlayerType = PlayerType.None;

		// The source goes first, followed by its own stacked players, so the whole stack is
		// carried onto the destination.
		List<PlayerType> stackPlayers = new List<PlayerType>();
		stackPlayers.Add(sourcePlayer.type);
		stackPlayers.AddRange(sourcePlayer.stackedPlayers);

		// Resized from the source's stacked count as it stands now, before the callback clears
		// that list.
		PlayerUtility.instance.UpdatePlayerColliderSize(sourcePlayer);

		// When the source already stands on the landing tile, no movement tween is added and the
		// stack sound plays at once.
		if (destinationTile.gridPosition != sourcePlayer.currentGridPosition)
		{
			seq.Append(TweenAnimations.instance.CreateMovementTween(sourcePlayer, destinationTile, true)).AppendCallback(() =>
			{
				sourcePlayer.stackedPlayers.Clear();
				TweenAnimations.instance.RemoveAllChildrenFromParent();

				SoundManager.instance.playStackSound();
			});
		}
		else
		{
			SoundManager.instance.playStackSound();
		}

		// Appended after any movement tween, so stacking plays only once the source has arrived.
		Sequence tween = TweenAnimations.instance.CreateStackTween(stackPlayers, destinationPlayer);

		// The glow fade runs with the stack tween, and the plane is deactivated afterwards, both
		// only when power-save mode is off.
		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			tween.Join(sourcePlayer.buttomGlowPlane.GetComponent<MeshRenderer>().material.DOFade(0,
				0.3f));
		}

		seq.Append(tween).AppendCallback(() =>
		{
			if (!GameManagerScript.instance.powerSaveModeOn)
			{
				sourcePlayer.buttomGlowPlane.gameObject.SetActive(false);
			}

			// Hides the renderer of the third child of the tile under the destination player.
			TileUtility.getTileForGridPosition(tileGridPosition).transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;

			// The merge, collider clearing and input release happen only while clickAllow is still
			// false.
			if (!InputManager.clickAllow)
			{
				PlayerUtility.instance.stack(destinationPlayer, stackPlayers);
				PathManager.clearBoxColliderTrigger(sourcePlayer, oldGridPosition);
				InputManager.clickAllow = true;
			}

			TileUtility.deselectTile();
			

			//check if swap tile is highlighted and unhighlight
			Tile previousDesirableTile = TileUtility.getTileForGridPosition(oldGridPosition);
			// Same swap-pair highlight rule as in moveToGridPosition, looked up from the start
			// cell.
			if (previousDesirableTile.tileElementType == ElementType.SwapTile)
			{
				Tile swapTile = TileUtility.getTileForGridPosition(previousDesirableTile.swapPairGridPosition);
				if (swapTile.standingPlayerType != PlayerType.None)
				{
					TweenAnimations.instance.startHighlight(previousDesirableTile, true, true);
				}
				else
				{
					TweenAnimations.instance.stopHighlight(swapTile, true, true);
				}
			}
		});
	}
}
