using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// script handles path traverse and animations for player.
/// </summary>
public class PathManager : MonoBehaviour
{
	#region Private Variables
	private static Sequence pathAnimation;
	#endregion

	#region Path Finding
	//Finds traverse path for player based on it's type.
	public static void FindTraversePath(Player player)
	{
		if (player.traversePath != null)
		{
			player.traversePath.Clear();

		}
		else
		{
			player.traversePath = new List<Tile>();
		}
		switch (player.type)
		{
			case PlayerType.Vertical:
				FindVerticalPlayerPath(player);
				break;
			case PlayerType.Horizontal:
				FindHorizontalPlayerPath(player);
				break;
			case PlayerType.RightDiagonal:
				FindRightDiagonalPlayerPath(player);
				break;
			case PlayerType.LeftDiagonal:
				FindLeftDiagonalPlayerPath(player);
				break;
			case PlayerType.None:
				break;
		}
		setPlayerPath(player);
	}

	/// <summary>
	/// Finds and adds tiles that comes into player's traverse path for vertical player.
	/// </summary>
	private static void FindVerticalPlayerPath(Player player)
	{
		// The player's own tile is always the first path entry.
		Tile firstTile = LevelManager.instance.mapData[(int)player.currentGridPosition.x][(int)player.currentGridPosition.y].GetComponent<Tile>();
		player.traversePath.Add(firstTile);


		// Scans outward in each direction from the player and stops at the first blocked cell.
		for (int i = (int)player.currentGridPosition.x - 1; i >= 0; i--)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, (int)player.currentGridPosition.y)))
			{
				break;
			}
		}

		for (int i = (int)player.currentGridPosition.x + 1; i < LevelManager.instance.mapSizeX; i++)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, (int)player.currentGridPosition.y)))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Finds and adds tiles that comes into player's traverse path for horizontal player.
	/// </summary>
	private static void FindHorizontalPlayerPath(Player player)
	{
		Tile firstTile = LevelManager.instance.mapData[(int)player.currentGridPosition.x][(int)player.currentGridPosition.y].GetComponent<Tile>();
		player.traversePath.Add(firstTile);


		for (int j = (int)player.currentGridPosition.y - 1; j >= 0; j--)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2((int)player.currentGridPosition.x, j)))
			{
				break;
			}
		}

		for (int j = (int)player.currentGridPosition.y + 1; j < LevelManager.instance.mapSizeY; j++)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2((int)player.currentGridPosition.x, j)))
			{
				break;
			}
		}
	}

	/// <summary>
	/// Finds and adds tiles that comes into player's traverse path for right diagonal player.
	/// </summary>
	private static void FindRightDiagonalPlayerPath(Player player)
	{
		Tile firstTile = LevelManager.instance.mapData[(int)player.currentGridPosition.x][(int)player.currentGridPosition.y].GetComponent<Tile>();
		player.traversePath.Add(firstTile);

		// Right diagonal pairs a decreasing x with an increasing y, e.g. from (3,1) it tries (2,2)
		// then (1,3).
		for (int i = (int)player.currentGridPosition.x - 1, j = (int)player.currentGridPosition.y + 1; i >= 0 && j < LevelManager.instance.mapSizeY; i--, j++)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, j)))
				break;
		}

		for (int i = (int)player.currentGridPosition.x + 1, j = (int)player.currentGridPosition.y - 1; i < LevelManager.instance.mapSizeX && j >= 0; i++, j--)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, j)))
				break;
		}
	}

	/// <summary>
	/// Finds and adds tiles that comes into player's traverse path for left diagonal player.
	/// </summary>
	private static void FindLeftDiagonalPlayerPath(Player player)
	{
		Tile firstTile = LevelManager.instance.mapData[(int)player.currentGridPosition.x][(int)player.currentGridPosition.y].GetComponent<Tile>();
		player.traversePath.Add(firstTile);


		// Left diagonal moves both indices together, e.g. from (3,3) it tries (2,2) then (1,1).
		for (int i = (int)player.currentGridPosition.x - 1, j = (int)player.currentGridPosition.y - 1; i >= 0 && j >= 0; i--, j--)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, j)))
				break;
		}

		for (int i = (int)player.currentGridPosition.x + 1, j = (int)player.currentGridPosition.y + 1; i < LevelManager.instance.mapSizeX && j < LevelManager.instance.mapSizeY; i++, j++)
		{
			if (!IsPlayerCanMoveToGridPosition(player, new Vector2(i, j)))
				break;
		}
	}

	//Check if player can move to the provided grid position
	private static bool IsPlayerCanMoveToGridPosition(Player player, Vector2 gridPosition)
	{
		bool canContinue = true;
		// Only x is bounds-checked here; callers keep y within the map.
		if (float.IsNaN(gridPosition.x) || gridPosition.x > LevelManager.instance.mapSizeX || gridPosition.x < 0)
			return false;
		Tile tile = LevelManager.instance.mapData[(int)gridPosition.x][(int)gridPosition.y].GetComponent<Tile>();

		// if player present in that position then stop there
		if (tile.standingPlayerType != PlayerType.None)
		{
			player.traversePath.Add(tile);
			return false;
		}

		TileStatus tileStatus = TileUtility.GetTileStatus(tile, player);
		// A tile can be stayable yet block further steps, or passable but not a stopping point;
		// the two flags are independent.
		if (tileStatus.isPlayerCanStay)
		{
			canContinue = true;
			player.traversePath.Add(tile);
		}
		if (!tileStatus.isNextStepAllowed)
		{
			canContinue = false;
		}

		return canContinue;
	}

	/// <summary>
	/// Checks if desired position is already present in the player path.
	/// It uses for god mode. because for god we need to show path through those tiles.
	/// and only for those tiles in which path is not present already.
	/// </summary>
	public static bool IsPositionPresentInPath(Player player, Vector2 gridPosition)
	{
		bool isPresent = false;

		Tile firstTile = TileUtility.getTileForGridPosition(player.currentGridPosition);
		if (firstTile.tileElementType == ElementType.GodTile)
		{
			for (int i = 0; i < firstTile.godPoweredTiles.Count; i++)
			{
				Tile godPoweredTile = TileUtility.getTileForGridPosition(firstTile.godPoweredTiles[i]);
				if (godPoweredTile.tileElementType != ElementType.PillarTile &&
					godPoweredTile.tileElementType != ElementType.None &&
					godPoweredTile.tileElementType != ElementType.DirectionTile &&
					godPoweredTile.gridPosition == gridPosition)
				{
					isPresent = true;
				}
			}
		}

		for (int i = 0; i < player.traversePath.Count; i++)
		{
			if (!isPresent)
			{
				Vector2 pos = player.traversePath[i].gridPosition;
				player.traversePath[i].transform.GetChild(1).GetComponent<BoxCollider>().enabled = true;

				if (pos == gridPosition)
				{
					isPresent = true;
				}
			}
		}

		return isPresent;
	}
	#endregion

	#region Tweening
	//Sets player's traverse path rendering sequence
	public static void setPlayerPath(Player player)
	{
		// When a trigger changes a target's status the path is searched again, which recurses
		// through setPlayerPath until no trigger changes anything.
		if (!checkTriggerAndTriggerElementPresentInPath(player))
		{
			pathAnimation = TweenAnimations.instance.createPathTween(player);
			pathAnimation.AppendCallback(() =>
			{
				// After the one-shot path reveal finishes, it is replaced with a looping tween.
				pathAnimation = TweenAnimations.instance.createLoopPathTween(player);
			});
		}
		else
		{
			FindTraversePath(player);
		}
	}

	/// <summary>
	/// Checks wheater trigger element is present in player traverse path or not.
	/// if trigger is present in the traverse path it turns the targeting element state. and ofcourse current player can't move to the trigger tile.
	/// </summary>
	public static bool checkTriggerAndTriggerElementPresentInPath(Player player)
	{
		bool isTargetBlocked = false;
		Tile triggerTile = null;
		Tile targetElementTile = null;

		foreach (Tile t in player.traversePath)
		{
			//find trigger tile
			if (t.tileElementType == ElementType.Trigger)
			{
				triggerTile = t;
				targetElementTile = TileUtility.getTileForGridPosition(triggerTile.triggerTargetGridPosition);
				if (!targetElementTile.elementState)
				{
					// Before it is evaluated the disabled target is treated as walkable, so the
					// rescan can reach it.
					targetElementTile.tileStatus = new TileStatus(true, true);
				}
				else
				{
					// An already-active target means the trigger has nothing to do, so no rescan
					// happens.
					return false;
				}

				break;
			}
		}


		if (triggerTile)
		{
			foreach (Tile t in player.traversePath)
			{
				//if any tile has same grid position as of target tile
				if (t.gridPosition == triggerTile.triggerTargetGridPosition &&
					t.tileElementType != ElementType.Flip && t.tileElementType != ElementType.PillarTile && player.type == triggerTile.triggerPlayer &&
					player.currentGridPosition != triggerTile.gridPosition &&
					t.standingPlayerType == PlayerType.None)
				{
					float xDiff = player.currentGridPosition.x - triggerTile.gridPosition.x;
					float yDiff = player.currentGridPosition.y - triggerTile.gridPosition.y;

					// Which side of the trigger the player stands on, using the same sign rule as
					// getPlayerTrailParticleDirection; the trigger only blocks its target from the
					// side isLeft selects.
					if ((xDiff >= 0 && yDiff >= 0) || (xDiff < 0 && yDiff > 0))
					{
						if (triggerTile.isLeft)
						{
							isTargetBlocked = true;
							targetElementTile.tileStatus = new TileStatus(false, false);
						}
					}
					else
					{
						if (!triggerTile.isLeft)
						{
							isTargetBlocked = true;
							targetElementTile.tileStatus = new TileStatus(false, false);
						}
					}
				}
			}
		}
		return isTargetBlocked;
	}

	//Renderes god mode path
	public static void ShowGodPath(Tile tile)
	{
		for (int i = 0; i < tile.godPoweredTiles.Count; i++)
		{
			if (TileUtility.getTileForGridPosition(tile.godPoweredTiles[i]).tileStatus.isPlayerCanStay)
			{
				TileUtility.getTileForGridPosition(tile.godPoweredTiles[i]).transform.GetComponent<Renderer>().material.color = Color.yellow;
			}
		}

	}

	//Clears path when player movement was invalid or when player movement is over
	public static void clearBoxColliderTrigger(Player player, Vector2 tileGridPosition)
	{

		for (int j = 0; j < player.traversePath.Count; j++)
		{
			player.traversePath[j].transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
		}
		// A new list is assigned, not cleared, so the old list stays intact for anyone still
		// holding it.
		player.traversePath = new List<Tile>();

		Tile destinationTile = TileUtility.getTileForGridPosition(tileGridPosition);
		if (destinationTile.tileElementType == ElementType.GodTile)
		{
			foreach (Vector2 position in destinationTile.godPoweredTiles)
			{
				Tile tile = TileUtility.getTileForGridPosition(position);
				tile.transform.GetChild(1).GetComponent<BoxCollider>().enabled = false;
			}
		}
	}

	//Clears path animation when player movement is over
	public static void clearPlayerPath(Player player)
	{
		// Kill without completing, so the path reveal does not jump to its final state.
		if (!pathAnimation.IsComplete())
			pathAnimation.Kill(false);

		for (int j = 0; j < player.traversePath.Count; j++)
		{
			Tile tile = player.traversePath[j];

			if (tile.elementState)
			{
				switch (tile.tileElementType)
				{
					case ElementType.Flip:
						TweenAnimations.instance.stopHighlight(tile, true, false);
						break;
					case ElementType.JumpingTile:
						TweenAnimations.instance.stopHighlight(tile, true, false);
						break;
					case ElementType.PillarTile:
						TweenAnimations.instance.stopHighlight(tile, true, false);
						break;
					case ElementType.SwapTile:
						TweenAnimations.instance.stopHighlight(tile, true, false);
						break;
					case ElementType.GodTile:
						TweenAnimations.instance.stopHighlight(tile, true, false);
						break;
				}
			}

			changeTilePathColor(tile);
			resetCollider(tile.transform.GetChild(1));
		}

		Tile destinationTile = TileUtility.getTileForGridPosition(player.currentGridPosition);

		if (destinationTile.tileElementType == ElementType.GodTile)
		{
			for (int i = 0; i < destinationTile.godPoweredTiles.Count; i++)
			{
				changeTilePathColor(TileUtility.getTileForGridPosition(destinationTile.godPoweredTiles[i]));
			}
		}
	}

	//Changes tile's color back to original when player movement is invalid or when player movement is over.
	public static void changeTilePathColor(Tile tile)
	{
		Color c = tile.color;
		if (!tile.elementState)
		{
			c = DataManager.getCurrentThemeColorWithName("element_disable");
		}
		c.a = 0;
		tile.transform.GetChild(0).gameObject.transform.GetComponent<MeshRenderer>().materials[0].color =
			new Color(1f, 1, 1, 0);
	}

	//Reset collider's gameobject scale and rotation when player movement is invalid or when player movement is over.
	public static void resetCollider(Transform colliderObject)
	{
		colliderObject.localScale = Vector3.one;
		colliderObject.localRotation = Quaternion.Euler(Vector3.zero);
	}
	#endregion
}
