using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;
using DG.Tweening;

#region Formatter

public class FileGenerator : MonoBehaviour
{
    void Start()
    {
        levelGenerator();    
    }
    void levelGenerator()
    {
    }

    /// <summary>
    /// Converts Vector2 values into int arrays and keys grid positions as strings. Mutates level's
    /// own dictionaries and playerDetails in place, so calling it twice on one level fails the
    /// Vector2 casts.
    /// </summary>
    public LevelData iterateLevelData(Level level)
    {
        Dictionary<string, Dictionary<string, System.Object>> lData = new Dictionary<string, Dictionary<string, System.Object>>();
        foreach (var pair in level.elementDetail)
        {
            if (pair.Value.ContainsKey("triggerTargetGridPosition"))
            {
                // Casts truncate toward zero, so (2.9, -1.7) becomes [2, -1].
                Vector2 _V = (Vector2)pair.Value["triggerTargetGridPosition"];
                pair.Value["triggerTargetGridPosition"] = new int[] { (int)_V.x, (int)_V.y };
            }
            if (pair.Value.ContainsKey("jumpDestinationGridPosition"))
            {
                Vector2 _V = (Vector2)pair.Value["jumpDestinationGridPosition"];
                pair.Value["jumpDestinationGridPosition"] = new int[] { (int)_V.x, (int)_V.y };
            }
            if (pair.Value.ContainsKey("jumpTileGridPosition"))
            {
                Vector2 _V = (Vector2)pair.Value["jumpTileGridPosition"];
                pair.Value["jumpTileGridPosition"] = new int[] { (int)_V.x, (int)_V.y };
            }
            if (pair.Value.ContainsKey("swapPairGridPosition"))
            {
                Vector2 _V = (Vector2)pair.Value["swapPairGridPosition"];
                pair.Value["swapPairGridPosition"] = new int[] { (int)_V.x, (int)_V.y };
            }
            if (pair.Value.ContainsKey("godPoweredTiles"))
            {
                List<Vector2> _list = (List<Vector2>)pair.Value["godPoweredTiles"];
                List<int[]> _li = new List<int[]>();
                foreach (Vector2 _V in _list)
                {
                    int[] values = { (int)_V.x, (int)_V.y };
                    _li.Add(values);
                }
                pair.Value["godPoweredTiles"] = _li;
            }
            // Key joins x and y with no separator, so (1, 12) and (11, 2) both give "112" and Add
            // throws on the duplicate.
            lData.Add((pair.Key.x) + "" + (pair.Key.y), pair.Value);
        }
        List<int[][]> _hints = new List<int[][]>();
        if (level.hintList != null)
        {
            // Each hint is exactly two positions; only indices 0 and 1 are read.
            foreach (Vector2[] _v in level.hintList)
            {
                int[][] _i = new int[2][];
                _i[0] = new int[] { (int)_v[0].x, (int)_v[0].y };
                _i[1] = new int[] { (int)_v[1].x, (int)_v[1].y };
                _hints.Add(_i);
            }
        }
        // The first element of each player entry must be a Vector2 grid position.
        foreach (List<object> o in level.playerDetails)
        {
            Vector2 _d = (Vector2)o[0];
            o[0] = new int[] { (int)_d.x, (int)_d.y };
        }
        return new LevelData(lData, level.playerDetails, _hints);
    }
}
#endregion
