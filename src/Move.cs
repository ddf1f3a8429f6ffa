using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data holder for one recorded move.
/// </summary>
public class Move
{
    public List<Vector2> listOfActions = new List<Vector2>();
    public Vector2 startGridPosition;
    public Vector2 endGridPosition;
    public int stackCount;
    public bool action;
}
