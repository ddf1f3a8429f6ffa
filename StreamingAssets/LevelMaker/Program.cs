using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Writes every level file, StreamingAssets/0/{book}_{level}.txt (book 0-based, level 1-based) and
/// GameEnd.txt, as the game's own Level turned into LevelData by FileGenerator and saved by FileManager.
/// </summary>
/// <remarks>
/// A level is written as tokens, "|", then its solution: moves "rc-rc" (row, column), the mover's tile
/// then its target, in the order the hints walk them.
/// Pieces: H, V, R, L (Horizontal, Vertical, RightDiagonal, LeftDiagonal), its tile, then the types
/// stacked on it, bottom first ("H41V"). Tiles: E end portal, F flip, P pillar, B broken, X empty,
/// Jrc>rc jump and its destination, Src=rc swap pair, Grc:rc,rc god and its powered tiles, Irc:TT
/// interchange of two types, Drc:flags direction (s stop, or u d l r q e z c for up, down, left, right,
/// top-left, top-right, bottom-left, bottom-right), Trc>rc:T trigger of type T switching the element
/// at the second tile. "!" before a tile starts it switched off. Arcrc: the board's area, by default
/// one tile round all that is named; tiles outside it are empty. "t@b_l" is level l of book b turned:
/// t = 1 mirrored left-right, 2 top-bottom, 4 rows and columns swapped (summed).
/// </remarks>
static class Program
{
    static readonly string[][] Books =
    {
        new[] { // Learn to Stack: moving, stacking, broken and direction tiles
            "H42 E47|42-47", "V15 E65|15-65", "H22 V25 E65|22-25 25-65", "R61 E25|61-25",
            "L22 V62 E66|62-22 22-66", "R62 H66 V12 E26|66-62 12-62 62-26", "V54 L21 E14|21-54 54-14",
            "V11 H41 B44 E47|11-41 41-47", "H46 V12 D44:l E72|12-42 46-42 42-72",
            "R71 H40 V04 L22 E17|71-44 40-44 04-44 22-44 44-17" },
        new[] { // Flip It: flips and triggers
            "H41V F44 E74|41-44 44-74", "V15H F45 E42|15-45 45-42", "H32 V62 F35 E75|62-32 32-35 35-75",
            "H41 V17 F44 E84|41-47 17-47 47-44 44-84", "R71L F53 E75|71-53 53-75", "H40VR F44 E17|40-44 44-17",
            "H40V T41>43:H F43 E46|40-42 42-46", "V14 T34>64:V !E64|14-54 54-64",
            "H10V F13 F53 E57|10-13 13-53 53-57", "L11R F44 E17|11-44 44-17",
            "V05 T25>43:V H40R F43 E45|05-35 40-45 35-45", "H60 V14 T62>66:H !E66|60-64 14-64 64-66",
            "R80H F53 E58|80-53 53-58", "L00 V15 F33 E73|00-55 15-55 55-33 33-73",
            "H40V F44 T64>84:V !E84|40-44 44-74 74-84" },
        new[] { // Jump Up
            "H41 J44>74 E77|41-44 74-77", "V12 J42>47 E87|12-42 47-87", "H21 J24>64 V64 E84|21-24 64-84",
            "R70 J52>22 E04|70-52 22-04", "H10 J13>46 J42>75 E78|10-13 46-42 75-78",
            "V01 T11>55:V H51 !J55>25 E28|01-51 51-55 25-28", "H20 J23>63 T65>68:H !E68|20-23 63-67 67-68",
            "H40L J43>13 F16 E38|40-43 13-16 16-38", "V05 J35>61 H61 R70 E67|70-61 05-35 61-67",
            "V01 T11>44:V H41 J44>80 E47|01-41 41-47" },
        new[] { // The Partitioner: pillars
            "H41V P44 J65>42 E72|41-44 45-65 43-42 42-72", "V14H P44 J56>24 E27|14-44 54-56 34-24 24-27",
            "R70H P52 J46>70 E75|70-52 43-46 61-70 70-75", "H42V P44 J40>72 F74 E75|42-44 45-75 43-40 72-75",
            "H41V P44 T65>44:V E48|41-44 45-65 43-45 65-45 45-48", "H47V P44 J63>46 E76|47-44 43-63 45-46 46-76",
            "V04L P34 J66>14 E47|04-34 44-66 24-14 14-47", "R81V P54 J25>72 E12|81-54 45-25 63-72 72-12",
            "H40V T41>44:H !P44 J65>42 E72|40-44 45-65 43-42 42-72",
            "H41V P44 J65>42 E72 R70|41-44 45-65 70-43 43-42 42-72", "1@3_2", "2@3_3" },
        new[] { // Do Swap
            "H41 S44=77 V77 E74|41-44 44-74 77-74", "V12 S42=46 H46 E86|12-42 42-46 46-86",
            "H20V S23=65 L65 E67|20-23 65-67 23-67", "R80 S62=33 V33 E42|80-62 33-42 62-42",
            "V05 H40 S44=25 E24|05-25 40-44 25-24 44-24", "L00 S33=37 H37 E04|00-33 33-37 37-04",
            "V10 S40=48 H48 E78|10-40 40-48 48-78", "1@4_1", "4@4_3",
            "H20V S24=62 L62 F65 E35|20-24 62-65 65-35 24-35", "V02 S42=76 R76 E06|02-42 42-06 76-06", "2@4_10", "4@4_6" },
        new[] { // God Tile
            "H41 G44:17 E17|41-44 44-17", "V10H G50:26 F26 E22|10-50 50-26 26-22",
            "R70 G43:14 J14>55 E37|70-43 43-14 55-37", "H21 V01 G25:78 E78|01-21 21-25 25-78",
            "L00 G33:83,07 E83 F07|00-33 33-83", "H20 T22>77:H !E77 G24:77|20-24 24-77",
            "H00 G04:52 G52:88 E88|00-04 04-52 52-88", "V06 G36:71 S71=15 H15 E75|06-36 36-71 15-75 71-75",
            "1@5_4", "4@5_3", "2@5_2", "H51 V01 L22 G55:18 E18|01-51 51-55 22-55 55-18" },
        new[] { // Interchange Arena
            "H21 I24:HV V77 E74|21-24 24-74 77-74", "V03 I43:VR R86 E16|03-43 86-16 43-16",
            "V04 L87 H40 I44:VL E77|04-44 40-44 44-77 87-77", "H20V I24:RV R60 E64|60-24 20-24 24-64",
            "L00 I33:LH H75 E31|00-33 33-31 75-31",
            "H10 V66 R02 I13:HV I53:VR E62|10-13 13-53 53-62 66-62 02-62",
            "H40 G44:18 I18:HV V72 E78|40-44 44-18 72-78 18-78", "1@6_1", "4@6_2", "2@6_5", "1@6_4" },
        new[] { // Journey Ends: all of them
            "V03 H58 D55:l E83|03-53 58-53 53-83", "H40 D44:s G42:47 E47|40-42 42-47",
            "H41 V16 B43 E86|16-46 41-46 46-86", "4@3_9", "L11 R82 D33:c E88|11-55 82-55 55-88",
            "H40V B42 G44:17 F17 E67|40-44 44-17 17-67", "1@2_10", "4@6_3", "1@3_8", "2@1_14", "1@5_12",
            "H21 B23 D26:s V54 E84|54-24 21-24 24-84",
            "H00V J03>43 G46:82 F82 B52 E22|00-03 43-46 46-82 82-22" },
    };

    /// <summary>Jump tiles of colour 0 and 1 and the end portal spell the closing words on the tiles before them.</summary>
    const string GameEnd = "A0088 V07 J17>37 J47>67 E77|07-17 37-47 67-77";

    static readonly string[] Flags = { "up", "down", "left", "right", "topLeft", "topRight", "bottomLeft", "bottomRight" };

    static void Main()
    {
        string dir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Source()), "..", "0"));
        for (int b = 0; b < Books.Length; b++)
        {
            if (Books[b].Length != DataManager.levelsCount[b])
                throw new InvalidOperationException("book " + b + " has " + Books[b].Length + " levels");
            for (int l = 1; l <= Books[b].Length; l++)
                Save(Text(b, l), Path.Combine(dir, b + "_" + l + ".txt"));
        }
        Save(GameEnd, Path.Combine(dir, "GameEnd.txt"));
        Console.WriteLine("wrote " + (Books.Sum(b => b.Length) + 1) + " levels to " + dir);
    }

    static string Source([CallerFilePath] string path = "") => path;

    static string Text(int book, int level)
    {
        Match m = Regex.Match(Books[book][level - 1], @"^(\d)@(\d)_(\d+)$");
        return m.Success ? Turn(Text(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)), int.Parse(m.Groups[1].Value)) : Books[book][level - 1];
    }

    /// <summary>Mirrors every tile, piece type and direction flag of a level's text.</summary>
    static string Turn(string s, int t)
    {
        foreach (int bit in new[] { 4, 1, 2 })
            if ((t & bit) != 0)
                s = Regex.Replace(s, @"\d\d|[HVRLudlrqezc]", m => m.Length == 2
                    ? bit == 4 ? "" + m.Value[1] + m.Value[0] : bit == 1 ? m.Value[0] + "" + ('8' - m.Value[1]) : ('8' - m.Value[0]) + "" + m.Value[1]
                    : "" + (bit == 4 ? "VHRLlrudqzec" : bit == 1 ? "HVLRudrleqcz" : "HVLRdulrzcqe")["HVRLudlrqezc".IndexOf(m.Value[0])]);
        return s;
    }

    static Vector2 At(string s, int i) => new Vector2(s[i] - '0', s[i + 1] - '0');

    static PlayerType Type(char c) => (PlayerType)"?HVRL".IndexOf(c);

    static void Save(string text, string path)
    {
        string[] parts = text.Split('|');
        List<Vector2[]> hints = parts[1].Split(' ').Select(h => new[] { At(h, 0), At(h, 3) }).ToList();
        var tiles = new Dictionary<Vector2, Dictionary<string, object>>();
        var players = new List<List<object>>();
        var named = hints.SelectMany(h => h).ToList();
        int jumps = 0, swaps = 0;
        Vector2[] area = null;

        Dictionary<string, object> Add(Vector2 p, ElementType type, bool on = true, int color = 0)
        {
            named.Add(p);
            return tiles[p] = new Dictionary<string, object> { { "ElementType", type }, { "ElementState", on }, { "colorIndex", color } };
        }

        // Triggers last, so that their target is known.
        foreach (string token in parts[0].Split(' ').OrderBy(s => s.TrimStart('!')[0] == 'T'))
        {
            bool on = token[0] != '!';
            string t = token.TrimStart('!');
            Vector2 p = At(t, 1);
            Dictionary<string, object> e;
            switch (t[0])
            {
                case 'H': case 'V': case 'R': case 'L':
                    named.Add(p);
                    players.Add(new List<object> { p, Type(t[0]), t.Skip(3).Select(Type).ToList() });
                    break;
                case 'A': area = new[] { p, At(t, 3) }; break;
                case 'E': Add(p, ElementType.EndPortal, on); break;
                case 'F': Add(p, ElementType.Flip, on); break;
                case 'P': Add(p, ElementType.PillarTile, on); break;
                case 'B': Add(p, ElementType.BrokenTile, on); break;
                case 'X': Add(p, ElementType.Empty, on); break;
                case 'J':
                    Add(p, ElementType.JumpingTile, on, jumps)["jumpDestinationGridPosition"] = At(t, 4);
                    Add(At(t, 4), ElementType.JumpDestination, true, jumps++)["jumpTileGridPosition"] = p;
                    break;
                case 'S':
                    Add(p, ElementType.SwapTile, on, swaps)["swapPairGridPosition"] = At(t, 4);
                    Add(At(t, 4), ElementType.SwapTile, on, swaps++)["swapPairGridPosition"] = p;
                    break;
                case 'G':
                    Add(p, ElementType.GodTile, on)["godPoweredTiles"] = t.Substring(4).Split(',').Select(g => At(g, 0)).ToList();
                    break;
                case 'I':
                    e = Add(p, ElementType.InterchangeTile, on);
                    e["interchangePortalType1"] = Type(t[4]);
                    e["interchangePortalType2"] = Type(t[5]);
                    break;
                case 'D':
                    e = Add(p, ElementType.DirectionTile, on);
                    e["directionTileType"] = t.EndsWith(":s") ? DirectionTileType.Stop : DirectionTileType.Directional;
                    for (int i = 0; i < Flags.Length; i++)
                        e[Flags[i]] = t.IndexOf("udlrqezc"[i], 4) > 0;
                    break;
                case 'T':
                    Dictionary<string, object> target = tiles[At(t, 4)];
                    e = Add(p, ElementType.Trigger, on, (int)target["colorIndex"]);
                    e["triggerTargetType"] = target["ElementType"];
                    e["triggerTargetGridPosition"] = At(t, 4);
                    e["triggerPlayer"] = Type(t[7]);
                    e["isLeft"] = IsLeft(p, hints);
                    break;
            }
        }

        area ??= new[] { new Vector2(named.Min(v => v.x) - 1, named.Min(v => v.y) - 1), new Vector2(named.Max(v => v.x) + 1, named.Max(v => v.y) + 1) };
        for (int x = 0; x < 9; x++)
            for (int y = 0; y < 9; y++)
                if ((x < Math.Min(area[0].x, area[1].x) || x > Math.Max(area[0].x, area[1].x) || y < Math.Min(area[0].y, area[1].y) || y > Math.Max(area[0].y, area[1].y))
                    && !tiles.ContainsKey(new Vector2(x, y)))
                    Add(new Vector2(x, y), ElementType.Empty);

        Level level = new GameObject("Level").AddComponent<Level>();
        level.mapSizeX = level.mapSizeY = 9;
        level.elementDetail = tiles;
        level.playerDetails = players;
        level.hintList = hints;
        FileManager.saveFile(new GameObject("FileGenerator").AddComponent<FileGenerator>().iterateLevelData(level), path);
    }

    /// <summary>
    /// The lever side that the solution's first move over the trigger switches: Tile.OnEnter switches the
    /// target when a piece comes from the side that isLeft does not name.
    /// </summary>
    static bool IsLeft(Vector2 trigger, List<Vector2[]> hints)
    {
        foreach (Vector2[] h in hints)
        {
            float dx = h[1].x - h[0].x, dy = h[1].y - h[0].y;
            int steps = (int)Math.Max(Math.Abs(dx), Math.Abs(dy));
            if (dx != 0 && dy != 0 && Math.Abs(dx) != Math.Abs(dy))
                continue;
            for (int k = 1; k <= steps; k++)
                if (h[0].x + Math.Sign(dx) * k == trigger.x && h[0].y + Math.Sign(dy) * k == trigger.y)
                {
                    float xx = h[0].x - trigger.x, yy = h[0].y - trigger.y;
                    return (xx >= 0 && yy >= 0) || (xx < 0 && yy > 0);
                }
        }
        return false;
    }
}
