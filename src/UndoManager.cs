/*
 * Keeps a stack of Move records and reverts the board one move at a time. addNewMove pushes each
 * move. startUndo is the button entry point: it applies the input, hint and undoOff gates and then
 * calls undo. undo first restores the tiles listed in the move's actions, then picks a reverting
 * routine from the element on the tile where the move ended, and finally pops the move. Each
 * routine places the returning player and its stack through moveAPlayer. The undo button's
 * interactable flag and fade follow whether the stack is empty.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class UndoManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; startUndo reaches stopHighlightButton through it.
	/// </summary>
	public static UndoManager instance;

	/// <summary>
	/// Moves in the order they were made. The last entry is the one the next undo reverts, and it
	/// equals currentMove while the list is non-empty.
	/// </summary>
	public List<Move> undoList = new List<Move>();
	/// <summary>
	/// Every reverting routine reads its start, end, stack count and action flag from here. pillar
	/// may rewrite its end position just before undo pops it.
	/// </summary>
	public Move currentMove = new Move();

	/// <summary>
	/// When true, startUndo ignores the button press.
	/// </summary>
	public bool undoOff;
	private void Awake()
	{
		instance = GetComponent<UndoManager>();
	}

	public bool highlightUndoThisLevel;
	/// <summary>
	/// Endless pulse started by highLightUndoButton; the field keeps the sequence after it is
	/// killed.
	/// </summary>
	Sequence highlightLoop;
	/// <summary>
	/// Stops any button pulse before the gate checks, so a refused press still ends the highlight.
	/// The input path is cleared before the board is changed.
	/// </summary>
	public void startUndo()
	{
		instance.stopHighlightButton();
		if (!InputManager.clickAllow || HintManager.instance.hintMode || undoOff)
		{
			return;
		}

		InputManager.instance.clearPath();

		SoundManager.instance.playUndoSound();
		undobuttonAnimation(GameManagerScript.instance.undoButton);

		undo();
	}
	public void undo()
	{
		// Nothing to revert on an empty stack. This also stops the move left in currentMove after
		// the last undo from being reverted again.
		if (undoList.Count == 0)
			return;

		StartCoroutine(GameManagerScript.instance.UndoGlitch(0.1f));
		// Tiles the move changed along the way are put back first. Broken tiles get their broken
		// pieces and status back. Any other listed tile has its isLeft side flipped back, and both
		// its trigger and its target element are switched off.
		foreach (Vector2 position in currentMove.listOfActions)
		{
			Tile tile = TileUtility.getTileForGridPosition(position);
			if (tile.tileElementType == ElementType.BrokenTile)
			{
				foreach (Transform child in tile.transform.Find("broken"))
				{
					child.gameObject.SetActive(true);
				}

				tile.tileStatus = new TileStatus(true, true);
			}
			else
			{
				tile.isLeft = !tile.isLeft;
				TileUtility.changeTriggerState(tile, false);
				TileUtility.changeElementStatus(TileUtility.getTileForGridPosition(tile.triggerTargetGridPosition), false);
			}
		}

		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);
		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
		// The start tile's child collider is switched off here; moveAPlayer switches it back on
		// once the returning player has been placed there.
		if (tileAtStart.tileElementType == ElementType.BrokenTile || tileAtStart.tileElementType == ElementType.Trigger)
		{
			tileAtStart.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
		}

		// An active element on the end tile decides how the move is reverted. An inactive end tile
		// falls back to the interchange check or a plain Movement.
		if (tileAtEnd.elementState)
		{
			switch (tileAtEnd.tileElementType)
			{
				case ElementType.Flip:
					// Flip is reverted only when the whole column moved (stackCount 0) and the
					// player on the end tile now carries others; otherwise a plain move back is
					// used.
					if (currentMove.stackCount == 0 && PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType).stackedPlayers.Count != 0)
						Flip();
					else
						Movement();
					break;

				case ElementType.JumpingTile:
					jump();
					break;

				case ElementType.PillarTile:
					pillar();
					break;

				case ElementType.EndPortal:
					endPortal();
					break;

				case ElementType.SwapTile:
					// A swap is reverted only when the paired tile is occupied and no partial
					// stack was carried.
					if (TileUtility.getTileForGridPosition(tileAtEnd.swapPairGridPosition).standingPlayerType != PlayerType.None && currentMove.stackCount == 0)
						swap();
					else
						Movement();
					break;

				case ElementType.BrokenTile:
					disableCollider();
					break;

				case ElementType.Trigger:
					Movement();
					break;
				default:
					Movement();
					break;
			}
		}
		else if (tileAtEnd.tileElementType == ElementType.InterchangeTile && currentMove.action)
		{
			// The interchange is reverted only for moves flagged with action. If neither of its
			// two players is active, the move is undone as a plain step.
			Player player1 = PlayerUtility.instance.getPlayer(tileAtEnd.interchangePortalType1);
			Player player2 = PlayerUtility.instance.getPlayer(tileAtEnd.interchangePortalType2);

			if (player1.gameObject.activeSelf || player2.gameObject.activeSelf)
			{
				interchange(player1, player2);
			}
			else
			{
				Movement();
			}
		}
		else
		{
			Movement();
		}

		// The move is popped only after the reverting routine, since every routine reads
		// currentMove. When the stack empties, currentMove keeps the undone move, and the button
		// is made non-interactive and faded to 0.25 alpha.
		undoList.RemoveAt(undoList.Count - 1);
		if (undoList.Count > 0)
		{
			currentMove = undoList[undoList.Count - 1];
		}
		else
		{
			GameManagerScript.instance.undoButton.GetComponent<Button>().interactable = false;
			GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(0.25f, 0.2f);
		}
	}

	public void addNewMove(Move newMove)
	{
		// The button is enabled only by the first push onto an empty stack, and not in hint mode.
		if (undoList.Count == 0 && !HintManager.instance.hintMode)
		{
			GameManagerScript.instance.undoButton.GetComponent<Button>().interactable = true;
			GameManagerScript.instance.undoButton.GetComponent<CanvasGroup>().DOFade(1f, 0.2f);
		}

		currentMove = newMove;
		undoList.Add(newMove);
	}

	/// <summary>
	/// Moves the player on the end tile back to the start tile. With stackCount 0 the whole column
	/// goes and the end tile is emptied. Otherwise splitPlayer detaches the top stackCount players,
	/// which go back while the rest stay on the end tile. Swap and god tile highlights are then
	/// refreshed for the tiles left and returned to.
	/// </summary>
	void Movement()
	{
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);
		if (currentMove.stackCount == 0)
		{
			Player player = PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType);
			tileAtEnd.standingPlayerType = PlayerType.None;

			Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
			moveAPlayer(player, tileAtStart);

			// Leaving a swap tile highlights it again if its pair is occupied; otherwise the
			// pair's highlight is stopped.
			if (tileAtEnd.tileElementType == ElementType.SwapTile)
			{
				Tile swapTile = TileUtility.getTileForGridPosition(tileAtEnd.swapPairGridPosition);
				if (swapTile.standingPlayerType != PlayerType.None)
				{
					TweenAnimations.instance.startHighlight(tileAtEnd, false, true);
				}
				else
				{
					TweenAnimations.instance.stopHighlight(swapTile, false, true);
				}
			}
			else if (tileAtEnd.tileElementType == ElementType.GodTile)
			{
				TweenAnimations.instance.deHighlightGodTile(tileAtEnd, false);
			}

			// Returning onto a god tile highlights it. Returning onto a swap tile stops its
			// highlight when the pair is occupied, and otherwise highlights the pair.
			if (tileAtStart.tileElementType == ElementType.GodTile)
			{
				TweenAnimations.instance.highlightGodTile(tileAtStart, false);
			}
			else if (tileAtStart.tileElementType == ElementType.SwapTile)
			{
				Tile swapTile = TileUtility.getTileForGridPosition(tileAtStart.swapPairGridPosition);
				if (swapTile.standingPlayerType != PlayerType.None)
				{
					TweenAnimations.instance.stopHighlight(tileAtStart, false, true);

				}
				else
				{
					TweenAnimations.instance.startHighlight(swapTile, false, true);
				}

			}
		}
		else
		{
			Player player = splitPlayer(PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType), currentMove.stackCount);
			player.transform.localScale = PlayerUtility.instance.GetPlayerScale(0);

			Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
			moveAPlayer(player, tileAtStart);

			// The detached player's shadow is set straight to 0.63 alpha.
			if (!GameManagerScript.instance.powerSaveModeOn)
				player.shadow.DOFade(0.63f, 0f);

			if (tileAtStart.tileElementType == ElementType.GodTile)
			{
				TweenAnimations.instance.highlightGodTile(tileAtStart, false);
			}
			else if (tileAtStart.tileElementType == ElementType.SwapTile)
			{
				Tile swapTile = TileUtility.getTileForGridPosition(tileAtStart.swapPairGridPosition);
				if (swapTile.standingPlayerType != PlayerType.None)
				{
					TweenAnimations.instance.stopHighlight(tileAtStart, false, true);

				}
				else
				{
					TweenAnimations.instance.startHighlight(swapTile, false, true);
				}
			}
		}

	}

	/// <summary>
	/// Reverses the column standing on the end tile and returns it to the start tile. Example: base
	/// P carrying [A, B, C] becomes base C carrying [B, A, P]. The list is reversed, its first
	/// entry becomes the base and P is appended last.
	/// </summary>
	void Flip()
	{
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);
		Player player = PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType);

		List<PlayerType> tempList = new List<PlayerType>();
		tempList.AddRange(player.stackedPlayers);
		if (tempList.Count != 0)
		{
			if (!GameManagerScript.instance.powerSaveModeOn)
				player.shadow.DOFade(0f, 0f);

			player.stackedPlayers.Clear();
			PlayerUtility.instance.UpdatePlayerColliderSize(player);
			// The old base now rides in the stack, so its collider is turned off and the new
			// base's collider turned on.
			player.gameObject.GetComponent<BoxCollider>().enabled = false;

			tempList.Reverse();
			Player mainPlayer = PlayerUtility.instance.getPlayer(tempList[0]);
			tempList.RemoveAt(0);
			tempList.Add(player.type);
			mainPlayer.stackedPlayers = tempList;

			mainPlayer.gameObject.GetComponent<BoxCollider>().enabled = true;
			PlayerUtility.instance.UpdatePlayerColliderSize(mainPlayer);
			mainPlayer.transform.position = PlayerUtility.instance.GetPlayerTransformPosition(tileAtEnd.gridPosition);
			mainPlayer.transform.localScale = PlayerUtility.instance.GetPlayerScale(0);
			mainPlayer.currentGridPosition = tileAtEnd.gridPosition;
			tileAtEnd.standingPlayerType = mainPlayer.type;

			if (!GameManagerScript.instance.powerSaveModeOn)
				mainPlayer.shadow.DOFade(0.63f, 0f);

			// Each stacked player at level i (1-based) is raised by playerHeight times i and
			// offset by that level's adjust factor on x and z, and its shadow is hidden.
			// moveAPlayer repeats this placement at the start tile.
			int count = 0;
			foreach (PlayerType type in mainPlayer.stackedPlayers)
			{
				int playerCount = count + 1;

				float adjustFactor = PlayerUtility.instance.getAdjustFactor(playerCount);

				Vector3 calculatedPosition = new Vector3(mainPlayer.transform.position.x + adjustFactor, mainPlayer.transform.position.y + PlayerUtility.instance.playerHeight * playerCount, mainPlayer.transform.position.z + adjustFactor);

				Player tempPlayer = PlayerUtility.instance.getPlayer(type);
				tempPlayer.currentGridPosition = currentMove.startGridPosition;
				tempPlayer.transform.position = calculatedPosition;
				tempPlayer.transform.localScale = PlayerUtility.instance.GetPlayerScale(playerCount);

				if (!GameManagerScript.instance.powerSaveModeOn)
				{
					Color shadowColor = tempPlayer.shadow.color;
					shadowColor.a = 0f;
					tempPlayer.shadow.color = shadowColor;
				}

				count++;
			}
		}

		// Re-reads the standing player, since the block above replaced the base on the end tile.
		player = PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType);
		tileAtEnd.standingPlayerType = PlayerType.None;

		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);

		moveAPlayer(player, tileAtStart);
	}

	/// <summary>
	/// The returning player stands on the jump's destination tile, not on the end tile. That tile
	/// is read, and it is emptied only for a full-column move.
	/// </summary>
	void jump()
	{
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);
		Tile jumpEndTile = TileUtility.getTileForGridPosition(tileAtEnd.jumpDestinationGridPosition);

		Player player = PlayerUtility.instance.getPlayer(jumpEndTile.standingPlayerType);
		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);

		if (currentMove.stackCount == 0)
		{
			jumpEndTile.standingPlayerType = PlayerType.None;
			moveAPlayer(player, tileAtStart);
		}
		else
		{
			Player splittedPlayer = splitPlayer(player, currentMove.stackCount);
			moveAPlayer(splittedPlayer, tileAtStart);
		}

	}

	/// <summary>
	/// The mover is read from the tile one direction step before endGridPosition, and any carried
	/// player from one step beyond it.
	/// </summary>
	void pillar()
	{
		Vector2 direction = TileUtility.getDifference(currentMove.startGridPosition, currentMove.endGridPosition);
		Tile tilePastEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition + direction);
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition - direction);

		// With no action, endGridPosition is rewritten to the mover's tile so that Movement walks
		// it back. This changes the stored move, which undo pops straight after.
		if (!currentMove.action)
		{
			currentMove.endGridPosition = tileAtEnd.gridPosition;
			Movement();
			return;
		}

		Player currentPlayer = PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType);
		StartCoroutine(PlayerUtility.instance.pauseArrowSeq(currentPlayer));

		tileAtEnd.standingPlayerType = PlayerType.None;

		// The player on the far tile, or the top stackCount of its column, is taken into the
		// mover's stack. The new list is that player followed by the players it carried, and it
		// replaces the mover's stack.
		if (tilePastEnd != null && tilePastEnd.standingPlayerType != PlayerType.None)
		{
			Player player;

			if (currentMove.stackCount != 0)
			{
				player = PlayerUtility.instance.getPlayer(tilePastEnd.standingPlayerType);
				player = splitPlayer(player, currentMove.stackCount);
			}
			else
			{
				player = PlayerUtility.instance.getPlayer(tilePastEnd.standingPlayerType);

				if (!GameManagerScript.instance.powerSaveModeOn)
					player.shadow.DOFade(0.63f, 0f);

				tilePastEnd.standingPlayerType = PlayerType.None;

				if (player.stackedPlayers.Count == 0)
					StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player));
			}

			List<PlayerType> tempList = new List<PlayerType>();
			tempList.Add(player.type);
			tempList.AddRange(player.stackedPlayers);

			player.stackedPlayers.Clear();
			PlayerUtility.instance.UpdatePlayerColliderSize(player);
			player.GetComponent<BoxCollider>().enabled = false;

			// Collider sizes are refreshed on both players after each stack list has changed.
			currentPlayer.stackedPlayers = tempList;
			PlayerUtility.instance.UpdatePlayerColliderSize(currentPlayer);
		}

		moveAPlayer(currentPlayer, TileUtility.getTileForGridPosition(currentMove.startGridPosition));

	}

	/// <summary>
	/// Exchanges the players on the end tile and its pair back, then sends the player that was on
	/// the pair tile, via the end tile, to the start tile. Both exchanges come first so the pair
	/// tile records its new occupant before the end tile is emptied and re-highlighted.
	/// </summary>
	void swap()
	{
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);
		Tile swapTile = TileUtility.getTileForGridPosition(tileAtEnd.swapPairGridPosition);

		Player swapTilePlayer = PlayerUtility.instance.getPlayer(swapTile.standingPlayerType);
		Player tileAtEndPlayer = PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType);

		moveAPlayer(tileAtEndPlayer, swapTile);
		moveAPlayer(swapTilePlayer, tileAtEnd);

		tileAtEnd.standingPlayerType = PlayerType.None;

		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
		moveAPlayer(swapTilePlayer, tileAtStart);

		TweenAnimations.instance.startHighlight(tileAtEnd, false, true);
	}

	/// <summary>
	/// Exchanges the two interchange players' scale, local position, glow plane position, collider
	/// size, centre and enabled flag, board references, stacks and grid positions.
	/// </summary>
	void interchange(Player player1, Player player2)
	{
		Tile tileAtEnd = TileUtility.getTileForGridPosition(currentMove.endGridPosition);

		Vector3 tempScale1 = player1.transform.localScale;
		Vector3 tempScale2 = player2.transform.localScale;

		Vector3 tempPos1 = player1.transform.localPosition;
		Vector3 tempPos2 = player2.transform.localPosition;

		// The glow planes exist, and are swapped, only out of power save mode.
		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			Vector3 tempSpecialPlanePos1 = player1.buttomGlowPlane.localPosition;
			Vector3 tempSpecialPlanePos2 = player2.buttomGlowPlane.localPosition;

			player1.buttomGlowPlane.localPosition = tempSpecialPlanePos2;
			player2.buttomGlowPlane.localPosition = tempSpecialPlanePos1;
		}

		player1.transform.localScale = tempScale2;
		player2.transform.localScale = tempScale1;

		player1.transform.localPosition = tempPos2;
		player2.transform.localPosition = tempPos1;

		// Tiles and their standing players are looked up from the current grid positions and
		// types, before any of these are rewritten below.
		Tile tile1 = TileUtility.getTileForGridPosition(player1.currentGridPosition);
		Tile tile2 = TileUtility.getTileForGridPosition(player2.currentGridPosition);

		PlayerType tempType1 = tile1.standingPlayerType;
		PlayerType tempType2 = tile2.standingPlayerType;

		Player tile1Player = PlayerUtility.instance.getPlayer(tile1.standingPlayerType);
		Player tile2Player = PlayerUtility.instance.getPlayer(tile2.standingPlayerType);

		BoxCollider collider1 = player1.transform.GetComponent<BoxCollider>();
		BoxCollider collider2 = player2.transform.GetComponent<BoxCollider>();
		Vector3 playerColliderSize1 = collider1.size;
		Vector3 playerColliderSize2 = collider2.size;
		Vector3 playerColliderCenter1 = collider1.center;
		Vector3 playerColliderCenter2 = collider2.center;
		bool enableCollider1 = collider1.enabled;
		bool enableCollider2 = collider2.enabled;

		collider1.size = playerColliderSize2;
		collider2.size = playerColliderSize1;
		collider1.center = playerColliderCenter2;
		collider2.center = playerColliderCenter1;
		collider1.enabled = enableCollider2;
		collider2.enabled = enableCollider1;

		// Each player's board reference is redirected to the other. If player1 stands on tile1,
		// tile1 now names player2. If player1 rides in the stack of tile1's base, that stack entry
		// becomes player2.
		if (tempType1 == player1.type)
		{
			tile1.standingPlayerType = player2.type;
		}
		else if (tile1Player.stackedPlayers.Contains(player1.type))
		{
			tile1Player.stackedPlayers[tile1Player.stackedPlayers.IndexOf(player1.type)] = player2.type;
		}

		if (tempType2 == player2.type)
		{
			tile2.standingPlayerType = player1.type;
		}
		else if (tile2Player.stackedPlayers.Contains(player2.type))
		{
			tile2Player.stackedPlayers[tile2Player.stackedPlayers.IndexOf(player2.type)] = player1.type;
		}

		List<PlayerType> player1Stack = player1.stackedPlayers;
		player1.stackedPlayers = player2.stackedPlayers;
		player2.stackedPlayers = player1Stack;

		player1.currentGridPosition = tile2.gridPosition;
		player2.currentGridPosition = tile1.gridPosition;

		bool isPlayer1Stacked = PlayerUtility.instance.isStacked(player1);
		bool isPlayer2Stacked = PlayerUtility.instance.isStacked(player2);

		// A player's arrow sequence plays only when it neither rides on another nor carries
		// anyone. Outside power save, shadows follow the same rule.
		if (!isPlayer1Stacked && player1.stackedPlayers.Count == 0)
		{
			StartCoroutine(PlayerUtility.instance.playArrowSeq(player1));
		}
		else
		{
			StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player1));
		}
		if (!isPlayer2Stacked && player2.stackedPlayers.Count == 0)
		{
			StartCoroutine(PlayerUtility.instance.playArrowSeq(player2));
		}
		else
		{
			StartCoroutine(PlayerUtility.instance.pauseArrowSeq(player2));
		}

		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			if (isPlayer1Stacked)
			{
				player1.shadow.DOFade(0, 0.1f);
			}
			else
			{
				player1.shadow.DOFade(0.63f, 0.1f);
			}
			if (isPlayer2Stacked)
			{
				player2.shadow.DOFade(0, 0.1f);
			}
			else
			{
				player2.shadow.DOFade(0.63f, 0.1f);
			}
		}

		// The interchange tile is put back to its unused, active state and its visual is shown
		// again.
		tileAtEnd.interchangeUsed = false;
		tileAtEnd.elementState = true;
		tileAtEnd.tileStatus = new TileStatus(true, false);

		tileAtEnd.transform.Find("Interchange").gameObject.SetActive(true);
		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);

		// The end tile's occupant is read before the tile is cleared; moveAPlayer has already
		// marked the start tile.
		moveAPlayer(PlayerUtility.instance.getPlayer(tileAtEnd.standingPlayerType), tileAtStart);
		tileAtEnd.standingPlayerType = PlayerType.None;
	}

	/// <summary>
	/// Brings back the player in the last entry of finishedPlayer and removes that entry.
	/// </summary>
	void endPortal()
	{
		Player playerAtEnd = LevelManager.instance.finishedPlayer[LevelManager.instance.finishedPlayer.Count - 1];
		LevelManager.instance.finishedPlayer.RemoveAt(LevelManager.instance.finishedPlayer.Count - 1);

		playerAtEnd.gameObject.SetActive(true);
		if (playerAtEnd.stackedPlayers.Count == 0)
		{
			StartCoroutine(PlayerUtility.instance.playArrowSeq(playerAtEnd));
		}
		playerAtEnd.GetComponent<BoxCollider>().enabled = true;

		// Each revived player's material _Alpha is set to 0. Outside power save, its glow and
		// shadow are restored.
		playerAtEnd.GetComponent<MeshRenderer>().materials[0].SetFloat("_Alpha", 0f);

		if (!GameManagerScript.instance.powerSaveModeOn)
		{
			playerAtEnd.topGlowPlane.DOFade(0.4f, 0f);
			playerAtEnd.shadow.DOFade(0.63f, 0f);
		}

		TileUtility.checkInterchange(playerAtEnd.type, true, false);

		foreach (PlayerType type in playerAtEnd.stackedPlayers)
		{
			Player player = PlayerUtility.instance.getPlayer(type);
			player.gameObject.SetActive(true);

			player.GetComponent<MeshRenderer>().materials[0].SetFloat("_Alpha", 0f);

			if (!GameManagerScript.instance.powerSaveModeOn)
			{
				player.topGlowPlane.DOFade(0.4f, 0f);
				player.shadow.DOFade(0.63f, 0f);
			}
			TileUtility.checkInterchange(type, true, false);
		}

		// The finished count drops by the whole column: a base carrying two players subtracts 3.
		LevelManager.instance.finishedPlayersCount -= playerAtEnd.stackedPlayers.Count + 1;

		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
		moveAPlayer(playerAtEnd, tileAtStart);
	}

	/// <summary>
	/// Turns off the end broken tile's child collider before the plain move back.
	/// </summary>
	void disableCollider()
	{
		Tile brokenTile = TileUtility.getTileForGridPosition(currentMove.endGridPosition);

		brokenTile.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
		Movement();
	}

	/// <summary>
	/// Places a player and its stack on a tile. The base gets level-0 scale, and the tile records
	/// it. Each stacked player at level i sits playerHeight times i higher, shifted by that level's
	/// adjust factor on x and z, and takes the tile's grid position.
	/// </summary>
	void moveAPlayer(Player player, Tile tile)
	{
		player.transform.position = PlayerUtility.instance.GetPlayerTransformPosition(tile.gridPosition);
		player.transform.localScale = PlayerUtility.instance.GetPlayerScale(0);
		tile.standingPlayerType = player.type;
		player.currentGridPosition = tile.gridPosition;

		int count = 0;
		foreach (PlayerType type in player.stackedPlayers)
		{
			int playerCount = count + 1;

			float adjustFactor = PlayerUtility.instance.getAdjustFactor(playerCount);

			Vector3 calculatedPosition = new Vector3(player.transform.position.x + adjustFactor, player.transform.position.y + PlayerUtility.instance.playerHeight * playerCount, player.transform.position.z + adjustFactor);

			Player tempPlayer = PlayerUtility.instance.getPlayer(type);
			tempPlayer.currentGridPosition = tile.gridPosition;
			tempPlayer.transform.position = calculatedPosition;
			tempPlayer.transform.localScale = PlayerUtility.instance.GetPlayerScale(playerCount);

			count++;
		}

		// Checks the move's start tile, not the tile argument, and re-enables the collider that
		// undo switched off.
		Tile tileAtStart = TileUtility.getTileForGridPosition(currentMove.startGridPosition);
		if (tileAtStart.tileElementType == ElementType.Trigger || tileAtStart.tileElementType == ElementType.BrokenTile)
		{
			tileAtStart.transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Detaches the top stackCount players from a column and returns the lowest of them as a new
	/// base. Example: stack [A, B, C] with stackCount 2 gives index 1, so B becomes the base
	/// carrying [C] and the original keeps [A]. stackCount must lie between 1 and the stack size,
	/// or GetRange throws.
	/// </summary>
	Player splitPlayer(Player player, int stackCount)
	{
		int index = player.stackedPlayers.Count - stackCount;
		Player splitedPlayer = PlayerUtility.instance.getPlayer(player.stackedPlayers[index]);

		List<PlayerType> carriedPlayers = player.stackedPlayers.GetRange(index, stackCount);
		carriedPlayers.RemoveAt(0);
		splitedPlayer.stackedPlayers = carriedPlayers;

		PlayerUtility.instance.UpdatePlayerColliderSize(splitedPlayer);
		splitedPlayer.gameObject.GetComponent<BoxCollider>().enabled = true;

		// Removes currentMove.stackCount entries, the same value every caller here passes as
		// stackCount.
		player.stackedPlayers.RemoveRange(index, currentMove.stackCount);

		PlayerUtility.instance.UpdatePlayerColliderSize(player);

		// Whichever side ends up carrying no one has its arrow sequence started.
		if (splitedPlayer.stackedPlayers.Count == 0)
		{
			StartCoroutine(PlayerUtility.instance.playArrowSeq(splitedPlayer));
		}
		if (player.stackedPlayers.Count == 0)
		{
			StartCoroutine(PlayerUtility.instance.playArrowSeq(player));
		}

		return splitedPlayer;
	}

	/// <summary>
	/// Press feedback: the button scales to 0.9 and back to 1, over 0.1 seconds each.
	/// </summary>
	void undobuttonAnimation(RectTransform rect)
	{
		Color color = rect.GetComponent<Image>().color;
		color.a = 0.3f;

		Sequence tweenSequence = DOTween.Sequence();
		tweenSequence.Append(rect.DOScale(0.9f, 0.1f));
		tweenSequence.Append(rect.DOScale(1f, 0.1f));
	}

	/// <summary>
	/// Starts an endless pulse on the undo button. Each loop waits the delay, then runs six scale
	/// steps totalling 0.8 seconds, until stopHighlightButton kills it.
	/// </summary>
	public void highLightUndoButton(float delay = 0f)
	{
		Sequence mSequence = DOTween.Sequence();
		mSequence.AppendInterval(delay + 0.1f);
		mSequence.AppendCallback(() =>
		{
		});
		highlightLoop = DOTween.Sequence();
		highlightLoop.AppendInterval(delay);
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f));
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.2f));
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f));
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.2f));
		highlightLoop.Append(GameManagerScript.instance.undoButton.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
		highlightLoop.SetLoops(-1);
	}
	/// <summary>
	/// Kills the pulse and eases the button back to full size over 0.1 seconds.
	/// </summary>
	public void stopHighlightButton()
	{
		if (highlightLoop != null)
		{
			highlightLoop.Kill();
			GameManagerScript.instance.undoButton.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
		}
	}
}
