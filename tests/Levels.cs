using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Puts a test at a level as a user gets there (saved position, Home, level selection, the level's
/// button) and plays moves by tapping tiles; writes boards of a test's own through the game's Level,
/// FileGenerator and FileManager.
/// </summary>
public static class Levels
{
    /// <summary>
    /// A fresh session whose saved position and unlocked level is book/level (book 0-based), with
    /// the extra PlayerPrefs ints given as "key=value"; Home is shown. Returns the data folder.
    /// </summary>
    public static string Boot(int book, int level, string streamingAssets = null, params string[] prefs)
    {
        string data = Harness.SavedPrefs(() =>
        {
            PlayerPrefManager.setCurrentBookIndex(book);
            PlayerPrefManager.setCurrentLevelIndex(level);
            PlayerPrefManager.setUnlockedBookIndex(book);
            PlayerPrefManager.setUnlockedLevelIndex(level);
            PlayerPrefs.SetInt("isFirstTime", 0);
            foreach (string[] kv in prefs.Select(p => p.Split('=')))
                PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
        });
        Harness.Boot(streamingAssets, data);
        Harness.Run("wait 6");
        return data;
    }

    /// <summary>Boot, then the level opened from Home's level selection, its intro over.</summary>
    public static string Play(int book, int level, string streamingAssets = null, params string[] prefs)
    {
        string data = Boot(book, level, streamingAssets, prefs);
        Harness.Run("click levelSelectionButton", "wait 2", "click book" + (book + 1) + "/" + level, "wait 4");
        return data;
    }

    /// <summary>Play of book 1's last level (0_10) to its end portal, then the way to Home; returns what was printed.</summary>
    public static string FinishFirstBook(params string[] prefs)
    {
        Play(0, 10, null, prefs);
        return Moves("71-44 40-44 04-44 22-44 44-17") + Harness.Run("wait 4");
    }

    /// <summary>Moves written "rc-rc" (row, column of the piece, then of its target): a tap on each tile, then the move's time.</summary>
    public static string Moves(string moves) =>
        Harness.Run(moves.Split(' ').SelectMany(m => new[] { "tap tile:" + m[0] + "," + m[1], "tap tile:" + m[3] + "," + m[4], "wait 2" }).ToArray());

    /// <summary>The board and texts as `show` prints them.</summary>
    public static string Show() => Harness.Run("show");

    public static Player Piece(PlayerType type) => LevelManager.instance.playersDict[type];

    public static Tile Tile(int x, int y) => TileUtility.getTileForGridPosition(new Vector2(x, y));

    /// <summary>
    /// Writes a board as level 0_2 of a new StreamingAssets folder and returns the folder. Tokens:
    /// "A" + two corners (the board's area, the rest empty), a piece H, V, R or L + row + column +
    /// the types stacked on it, an element E (end portal), F (flip), P (pillar), B (broken),
    /// X (empty) + row + column, a swap pair "S" + rc=rc, or an interchange "I" + rc:TT of two types;
    /// then "|" and the hints as Moves writes them.
    /// </summary>
    public static string Write(string tokens)
    {
        string dir = Path.Combine(Path.GetTempPath(), "levels-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dir, "0"));
        Level level = new GameObject("Level").AddComponent<Level>();
        level.mapSizeX = level.mapSizeY = 9;
        level.elementDetail = new Dictionary<Vector2, Dictionary<string, object>>();
        level.playerDetails = new List<List<object>>();
        level.hintList = tokens.Split('|').Skip(1).SelectMany(h => h.Split(' ')).Select(m => new[] { Cell(m, 0), Cell(m, 3) }).ToList();
        string area = "A0088";
        foreach (string t in tokens.Split('|')[0].Split(' '))
        {
            Vector2 at = Cell(t, 1);
            int piece = "?HVRL".IndexOf(t[0]);
            if (t[0] == 'A') area = t;
            else if (t[0] == 'S')
                foreach ((Vector2 a, Vector2 b) in new[] { (at, Cell(t, 4)), (Cell(t, 4), at) })
                    (level.elementDetail[a] = Element(ElementType.SwapTile))["swapPairGridPosition"] = b;
            else if (t[0] == 'I')
            {
                Dictionary<string, object> e = level.elementDetail[at] = Element(ElementType.InterchangeTile);
                e["interchangePortalType1"] = Type(t[4]);
                e["interchangePortalType2"] = Type(t[5]);
            }
            else if (piece > 0) level.playerDetails.Add(new List<object> { at, (PlayerType)piece, t.Skip(3).Select(Type).ToList() });
            else level.elementDetail[at] = Element(new[] { ElementType.EndPortal, ElementType.Flip, ElementType.PillarTile, ElementType.BrokenTile, ElementType.Empty }["EFPBX".IndexOf(t[0])]);
        }
        for (int x = 0; x < level.mapSizeX; x++)
            for (int y = 0; y < level.mapSizeY; y++)
                if ((x < area[1] - '0' || x > area[3] - '0' || y < area[2] - '0' || y > area[4] - '0') && !level.elementDetail.ContainsKey(new Vector2(x, y)))
                    level.elementDetail[new Vector2(x, y)] = Element(ElementType.Empty);
        FileManager.saveFile(new GameObject("FileGenerator").AddComponent<FileGenerator>().iterateLevelData(level), Path.Combine(dir, "0", "0_2.txt"));
        return dir;
    }

    /// <summary>The cell written as two digits (row, column) at s[i].</summary>
    static Vector2 Cell(string s, int i) => new Vector2(s[i] - '0', s[i + 1] - '0');

    static PlayerType Type(char c) => (PlayerType)"?HVRL".IndexOf(c);

    static Dictionary<string, object> Element(ElementType type) =>
        new Dictionary<string, object> { { "ElementType", type }, { "ElementState", true }, { "colorIndex", 0 } };
}
