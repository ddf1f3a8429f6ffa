/*
 * Holds one piece's state: its type and grid cell, traversal path, tweens and materials, and the
 * types stacked on it.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    public PlayerType type;
    public Vector2 currentGridPosition;
    public Transform buttomGlowPlane;
    public List<Tile> traversePath;
    public Sequence selectGlow;
    public Sequence arrowSeq;
    public Material shadow;
    public Material topGlowPlane;
    public List<PlayerType> stackedPlayers = new List<PlayerType>();
}
