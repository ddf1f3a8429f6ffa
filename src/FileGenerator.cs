/*
 * Converts a Level into a LevelData by turning Vector2 grid positions into plain int arrays.
 * Element details are rekeyed by string, hints become pairs of int pairs, and each player detail's
 * first entry is replaced. The element dictionaries and player lists of the given level are
 * changed in place and reused in the result, so converting the same level a second time fails when
 * the casts to Vector2 meet int arrays.
 */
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

    public LevelData iterateLevelData(Level level)
    {
        Dictionary<string, Dictionary<string, System.Object>> lData = new Dictionary<string, Dictionary<string, System.Object>>();
        foreach (var pair in level.elementDetail)
        {
            if (pair.Value.ContainsKey("triggerTargetGridPosition"))
            {
                // Each coordinate is cast to int, which truncates toward zero: (2.7, -1.5) becomes
                // {2, -1}.
                Vector2 position = (Vector2)pair.Value["triggerTargetGridPosition"];
                pair.Value["triggerTargetGridPosition"] = new int[] { (int)position.x, (int)position.y };
            }
            if (pair.Value.ContainsKey("jumpDestinationGridPosition"))
            {
                Vector2 position = (Vector2)pair.Value["jumpDestinationGridPosition"];
                pair.Value["jumpDestinationGridPosition"] = new int[] { (int)position.x, (int)position.y };
            }
            if (pair.Value.ContainsKey("jumpTileGridPosition"))
            {
                Vector2 position = (Vector2)pair.Value["jumpTileGridPosition"];
                pair.Value["jumpTileGridPosition"] = new int[] { (int)position.x, (int)position.y };
            }
            if (pair.Value.ContainsKey("swapPairGridPosition"))
            {
                Vector2 position = (Vector2)pair.Value["swapPairGridPosition"];
                pair.Value["swapPairGridPosition"] = new int[] { (int)position.x, (int)position.y };
            }
            if (pair.Value.ContainsKey("godPoweredTiles"))
            {
                List<Vector2> positions = (List<Vector2>)pair.Value["godPoweredTiles"];
                List<int[]> converted = new List<int[]>();
                foreach (Vector2 position in positions)
                {
                    int[] values = { (int)position.x, (int)position.y };
                    converted.Add(values);
                }
                pair.Value["godPoweredTiles"] = converted;
            }
            // Keys join x and y with no separator, so (3, 12) becomes "312"; Add throws if two
            // positions give the same string.
            lData.Add((pair.Key.x) + "" + (pair.Key.y), pair.Value);
        }
        // A null hintList yields an empty hint list rather than null.
        List<int[][]> _hints = new List<int[][]>();
        if (level.hintList != null)
        {
            // Only the first two points of each hint are read, so every hint needs at least two.
            foreach (Vector2[] hint in level.hintList)
            {
                int[][] hintValues = new int[2][];
                hintValues[0] = new int[] { (int)hint[0].x, (int)hint[0].y };
                hintValues[1] = new int[] { (int)hint[1].x, (int)hint[1].y };
                _hints.Add(hintValues);
            }
        }
        // Unlike hintList, playerDetails must be non-null, and each entry must hold a Vector2 at
        // index 0.
        foreach (List<object> playerDetail in level.playerDetails)
        {
            Vector2 playerPosition = (Vector2)playerDetail[0];
            playerDetail[0] = new int[] { (int)playerPosition.x, (int)playerPosition.y };
        }
        return new LevelData(lData, level.playerDetails, _hints);
    }
}
#endregion
