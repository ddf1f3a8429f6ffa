using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player Utility script have all the necessary methods for player initialization and checks.
/// </summary>
public class PlayerUtility : MonoBehaviour
{
	[HideInInspector]
	public static PlayerUtility instance;

	public float playerHeight;
	public float playerY;
	/// <summary>
	/// Collider width sized just above a 2.5 tile width.
	/// </summary>
	float colliderWidth = 2.5f + 0.025f;

	private void Awake()
	{
		instance = this;
	}

	//Updates player size. Called when player has stacked other player
	public void UpdatePlayerColliderSize(Player player)
	{
		float stackedPlayerCount = player.stackedPlayers.Count;

		if (stackedPlayerCount == 0)
		{
			player.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0.5f);
			player.gameObject.GetComponent<BoxCollider>().size = new Vector3(colliderWidth, colliderWidth, 3);
		}
		else
		{
			// Each carried player adds 2 units of depth, centred halfway; e.g. 2 carried gives
			// size 6 and centre 2, 1 carried gives size 4 and centre 1.
			float neededSpace = (stackedPlayerCount + 1) * 2;
			float adjustmentSpace = (stackedPlayerCount / 2) * 2;
			player.gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0 + adjustmentSpace);
			player.gameObject.GetComponent<BoxCollider>().size = new Vector3(colliderWidth, colliderWidth, neededSpace);
		}


	}

	/// <summary>
	/// This function have all the necessary calculations for player initialization.
	/// </summary>
	public Vector3 GetPlayerTransformPosition(Vector2 gridPosition)
	{
		var tile = LevelManager.instance.mapData[(int)gridPosition.x][(int)gridPosition.y];

		Renderer rend = tile.GetComponent<Renderer>();
		float bounds_extent_y = rend.bounds.size.y / 2;

		float playerYScale = playerHeight / 2;
		// The player rests on the top face of the tile: half the tile's rendered height plus half
		// the player height.
		float playerY = bounds_extent_y + playerYScale;

		return tile.gameObject.transform.position + new Vector3(0, playerY, 0);
	}

	/// <summary>
	/// Stacks current player to destination player.
	/// </summary>
	public void stack(Player destinationPlayer, List<PlayerType> stackPlayers)
	{
		for (int i = 0; i < stackPlayers.Count; i++)
		{
			Player player = LevelManager.instance.playersDict[stackPlayers[i]];
			player.currentGridPosition = destinationPlayer.currentGridPosition;

			// Carried players lose their own colliders, so only the bottom player receives clicks.
			player.GetComponent<BoxCollider>().enabled = false;
		}
		destinationPlayer.stackedPlayers.AddRange(stackPlayers);
		instance.UpdatePlayerColliderSize(destinationPlayer);
	}

	public Player getPlayer(PlayerType type)
	{
		return LevelManager.instance.playersDict[type];
	}

	/// <summary>
	/// Updates player's grid position
	/// </summary>
	public void updatePlayerGridPosition(Player player, Tile tile)
	{
		player.currentGridPosition = tile.gridPosition;
		tile.standingPlayerType = player.type;
		foreach (var p in player.stackedPlayers)
		{
			instance.getPlayer(p).currentGridPosition = tile.gridPosition;
		}
	}

	/// <summary>
	/// Calculates players scale for layer player collider width
	/// </summary>
	public Vector3 GetPlayerScale(int stackCount)
	{
		// Each stack level shrinks the player by 0.08 from 0.9, halved; e.g. stackCount 2 gives
		// 0.37.
		float playerSize = (0.9f - (stackCount * 0.08f)) / 2;
		return new Vector3(playerSize, playerSize, playerHeight / 2);
	}

	/// <summary>
	/// Calculates adjust pixels for stacked player while stacking 
	/// </summary>
	public float getAdjustFactor(int stackCount)
	{
		float scaleFactor = (0.9f - (stackCount * 0.08f));
		// Half the width lost by shrinking; e.g. stackCount 2 gives 0.08.
		return (0.9f - scaleFactor) / 2;
	}

	/// <summary>
	/// Returns player color by index
	/// </summary>
	public Color getPlayerColor(PlayerType type, int index)
	{
		return DataManager.currentThemePlayers[type][index];
	}

	/// <summary>
	/// Returns the player of the given type from parent transform.
	/// </summary>
	public Player getPlayerFromParent(Transform parent, PlayerType type)
	{
		string playerName = "";
		switch (type)
		{
			case PlayerType.Horizontal:
				playerName = "Horizontal";
				break;
			case PlayerType.Vertical:
				playerName = "Vertical";
				break;
			case PlayerType.RightDiagonal:
				playerName = "RightDiagonal";
				break;
			case PlayerType.LeftDiagonal:
				playerName = "LeftDiagonal";
				break;
		}
		// Child objects must be named exactly after the player type.
		var p = parent.transform.Find(playerName).GetComponent<Player>();
		p.gameObject.SetActive(true);
		return p;
	}

	/// <summary>
	/// returns player trail direction based on destination tile
	/// </summary>
	public Vector3 getPlayerTrailParticleDirection(Player player, Vector2 gridPosition)
	{
		float xDiff = player.currentGridPosition.x - gridPosition.x;
		float yDiff = player.currentGridPosition.y - gridPosition.y;
		bool isLeftDirection = false;

		// Treated as the left direction when both differences are non-negative, or x is negative
		// and y positive.
		if ((xDiff >= 0 && yDiff >= 0) || (xDiff < 0 && yDiff > 0))
		{
			isLeftDirection = true;
		}

		Vector3 dir = Vector3.zero;
		switch (player.type)
		{
			case PlayerType.Horizontal:
				if (isLeftDirection)
				{
					dir = new Vector3(1, 0, 0);
				}
				else
				{
					dir = new Vector3(-1, 0, 0);
				}
				break;
			case PlayerType.Vertical:
				if (isLeftDirection)
				{
					dir = new Vector3(0.001f, 0, -1);
				}
				else
				{
					dir = new Vector3(0.001f, 0, 1);
				}
				break;
			case PlayerType.RightDiagonal:
				if (isLeftDirection)
				{
					dir = new Vector3(1, 0, 1);
				}
				else
				{
					dir = new Vector3(-1, 0, -1);
				}
				break;
			case PlayerType.LeftDiagonal:
				if (isLeftDirection)
				{
					dir = new Vector3(1, 0, -1);
				}
				else
				{
					dir = new Vector3(-1, 0, 1);
				}
				break;
		}
		return dir;
	}

	/// <summary>
	/// Ienumerator function pauses player's player arrow tween animation 
	/// </summary>
	public IEnumerator pauseArrowSeq(Player player)
	{
		// Two end-of-frame waits let the current frame finish before pausing and hiding the
		// arrows; nothing happens if the sequence is not playing.
		if (player.arrowSeq.IsPlaying())
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			player.arrowSeq.Pause();
			player.transform.Find("Arrow<").gameObject.SetActive(false);
			player.transform.Find("Arrow>").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Ienumerator function plays player's player arrow tween animation 
	/// </summary>
	public IEnumerator playArrowSeq(Player player)
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		player.transform.Find("Arrow<").gameObject.SetActive(true);
		player.transform.Find("Arrow>").gameObject.SetActive(true);
		player.arrowSeq.Play();
	}

	/// <summary>
	/// Function checks if the player is stacked or not
	/// </summary>
	public bool isStacked(Player player)
	{
		// A player counts as stacked when its tile names another player as standing there.
		if (TileUtility.getTileForGridPosition(player.currentGridPosition).standingPlayerType != player.type)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
}
