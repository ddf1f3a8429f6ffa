/*
 * Round-trips one board through the game's own save and load path. A Level component gets one end
 * portal, one piece with a stacked type and one hint. FileGenerator turns it into LevelData,
 * FileManager writes it into the book "0" folder, and getLevelDetail reads it back by name.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelFileTests
{
    [Fact]
    public void LevelSavedThroughFileGeneratorReadsBackThroughTheJarPath()
    {
        // A random folder under the temp path keeps this run's files apart from any other run's.
        string dataPath = Path.Combine(Path.GetTempPath(), "levelfile-" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(dataPath, "0"));
        Engine.Reset();
        Engine.SetDataPath(dataPath);
        Level level = new GameObject("level").AddComponent<Level>();
        level.elementDetail = new Dictionary<Vector2, Dictionary<string, object>>
        {
            { new Vector2(4, 7), new Dictionary<string, object> { { "ElementType", ElementType.EndPortal }, { "ElementState", true } } }
        };
        level.playerDetails = new List<List<object>> { new List<object> { new Vector2(4, 2), PlayerType.Horizontal, new List<PlayerType> { PlayerType.Vertical } } };
        level.hintList = new List<Vector2[]> { new[] { new Vector2(4, 2), new Vector2(4, 7) } };
        LevelData data = new GameObject("generator").AddComponent<FileGenerator>().iterateLevelData(level);
        // The file is named "T.txt" under "0", so the read below finds it by the name "T".
        FileManager.saveFile(data, Path.Combine(dataPath, "0", "T.txt"));

        LevelData read = FileManager.getLevelDetail("T");

        // The Vector2 (4, 7) key comes back as the string "47", row digit then column digit.
        Assert.Equal(ElementType.EndPortal, read.elementDetail["47"]["ElementType"]);
        // Positions come back as int arrays, so (4, 2) reads as {4, 2}.
        Assert.Equal(new[] { 4, 2 }, (int[])read.playerDetails[0][0]);
        Assert.Equal(PlayerType.Horizontal, read.playerDetails[0][1]);
        Assert.Equal(new List<PlayerType> { PlayerType.Vertical }, read.playerDetails[0][2]);
        Assert.Equal(new[] { 4, 7 }, read.hintList[0][1]);
        // A level name with no file throws SerializationException instead of returning null.
        Assert.Throws<System.Runtime.Serialization.SerializationException>(() => FileManager.getLevelDetail("missing"));
    }
}
