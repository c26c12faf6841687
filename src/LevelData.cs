/*
 * Describes a level as a list of LevelOne entries (id, direction, x, y and count) plus two extra
 * numbers. It loads one by fetching a JSON file from StreamingAssets through WWW, waiting until
 * the request is done, then parsing it with JsonUtility.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class LevelOne
{
    public int id;
    public int dir;
    public int x;
    public int y;
    public int count;

    public LevelOne(int id, int dir, int x, int y, int count)
    {
        this.id = id;
        this.dir = dir;
        this.x = x;
        this.y = y;
        this.count = count;
    }
}

[Serializable]
public class LevelData
{
    public List<LevelOne> arrToolData;
    public int addCount;
    public int addTimes;
}

public class ReadLevel
{
    public static T ReadJson<T>(int level)
    {
        // Levels wrap modulo 34, so level 35 loads Level_1.json; C# keeps the sign, so a negative
        // level stays negative.
        level = level % 34;

        Debug.Log("关卡" + level);
        string jsonString = ReadFromStreamAssets(string.Format("map/Level_{0}.json", level));

        // While isGuide is 0, the guide file's text replaces the level file that was just read.
        if (App.gameData.isGuide == 0)
        {
            jsonString = ReadFromStreamAssets("map/Guide.json");
        }

        return JsonUtility.FromJson<T>(jsonString);
    }


    public static string ReadFromStreamAssets(string jsonFilePath)
    {
        string filePath = GetFilePathOfStreamingAssetsPath(jsonFilePath); //进行一个小封装

        WWW www = new WWW(filePath);

        // Spins until the request finishes, blocking the calling thread meanwhile.
        while (!www.isDone)
        {
            //阻塞同步来读取
        }

        // On any error the request is disposed and an empty string is returned.
        if (www.error != null)
        {
            Debug.LogError("error : " + filePath);
            www.Dispose();
            return "";
        }

        string text = www.text;
        www.Dispose();
        return text;
    }

    static string GetFilePathOfStreamingAssetsPath(string filePath)
    {
        string streamingAssetsPath = Application.streamingAssetsPath;
        char c = Path.DirectorySeparatorChar;
        return streamingAssetsPath + c + filePath;
    }
}
