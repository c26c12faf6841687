/*
 * Loads every game table once. Init reads myJson.json from StreamingAssets and deserializes it
 * into the static config field, which holds the result from then on. Init must run before config
 * is read, because until then the field is null.
 */
using System.IO;
using UnityEngine;

public class MyJson
{
    public static ConfigData config;

    public static void Init()
    {
        //加载JSON文件
        string strJsonText = ReadFromStreamAssets("myJson.json");
        config = Newtonsoft.Json.JsonConvert.DeserializeObject<ConfigData>(strJsonText);
    }

    private static string ReadFromStreamAssets(string jsonFilePath)
    {
        string path = GetFilePathOfStreamingAssetsPath(jsonFilePath);
        WWW rs = new WWW(path);
        // Spins on the calling thread until the request finishes, so Init returns only after the
        // text has been read.
        while (true)
        {
            if (rs.isDone == true)
                break;
        }

        // On error the path is logged and an empty string comes back, so Init then deserializes
        // empty text.
        if (rs.error != null)
        {
            Debug.LogError("error : " + path);
            rs.Dispose();
            return "";
        }
        string text = rs.text;
        rs.Dispose();
        return text;
    }
    private static string GetFilePathOfStreamingAssetsPath(string filePath)
    {
        string path = Application.streamingAssetsPath + Path.DirectorySeparatorChar + filePath;
        return path;
    }
}
