/*
 * Reads and writes LevelData with BinaryFormatter. getLevelDetail builds a path from the static
 * chapterIndex, which must be set first, and the level id, then reads the bytes through WWW from
 * the application package's assets folder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Formatters;


#region Build version
public class FileManager : MonoBehaviour
{
    public static int chapterIndex;
    public static LevelData getLevelDetail(string levelId)
    {
        return loadFile(getPath(chapterIndex,levelId));
    }

    public static void saveFile(LevelData data, string path)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        // FileMode.Create overwrites any existing file at path.
        FileStream stream = new FileStream(path, FileMode.Create);
        formatter.Serialize(stream, data);
        stream.Close();

    }

    public static LevelData loadFile(string path)
    {
        byte[] fileBytes = ReadAllBytes(path);
        MemoryStream memoryStream = new MemoryStream();
        memoryStream.Write(fileBytes, 0, fileBytes.Length);
        memoryStream.Seek(0, SeekOrigin.Begin);
        // The as cast gives null instead of throwing if the stream holds some other type.
        LevelData data = new BinaryFormatter().Deserialize(memoryStream) as LevelData;
        memoryStream.Close();
        return data;
    }
    static string getPath(int index, string levelId)
    {
        // Example: chapterIndex 2 and levelId "5" give .../assets/2/5.txt.
        string baseFilePath = "jar:file://" + Application.dataPath + "!/assets/";
        string path = index + "/" + levelId + ".txt";
        return Path.Combine(baseFilePath,path);
    }
    public static byte[] ReadAllBytes(string _filePath)
    {
        using WWW reader = new WWW(_filePath);
        while (!reader.isDone) { }
        return reader.bytes;
    }
}
#endregion
