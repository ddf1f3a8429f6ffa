/*
 * Holds one level's data: grid size, per-cell element details, player details, hint moves and
 * interchange tiles.
 */
using System.Collections.Generic;
using UnityEngine;


public class Level : MonoBehaviour {

	public int mapSizeX;
	public int mapSizeY;
	public Dictionary<Vector2, Dictionary<string, System.Object>> elementDetail;
    public List<List<System.Object>> playerDetails;
	public List<Vector2[]> hintList;
	public List<Vector2> interChangeTiles;
    

    
}
