/*
 * Loads a JSON config from streaming assets, keeps its level table in static fields, and turns
 * each row into a tool record stored in a list and in an id-keyed dictionary. init must run before
 * any other call. Later lookups copy a record by id and overlay saved direction, position and
 * count.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class ReadJson
{
    public static JsonData myJson;
    public static JsonData levelBiao;
    public static void init()
    {
        myJson = JsonMapper.ToObject(ReadLevel.ReadFromStreamAssets("configData.json"));
        levelBiao = myJson["configData"]["level"];
        initData();
    }
    public static JsonData getLevelData(int index,levelKey key)
    {
        // Returns null when index is past the end of the table.
        if (levelBiao.Count > index)
        {
            // The row is read by the enum's integer value, so levelKey order must match the column
            // order in each row.
            return levelBiao[index][(int)key];
        }
        return null;
    }
    public static Dictionary<int, toolData> dicToolData = new Dictionary<int, toolData>();
    public static List<toolData> arrToolData = new List<toolData>();
    public static void initData()
    {
        // Fresh collections mean a repeated init rebuilds the data rather than appending to it.
        dicToolData = new Dictionary<int, toolData>();
        arrToolData = new List<toolData>();
        for (int i = 0; i < levelBiao.Count; i++)
        {
            int id = (int)getLevelData(i, levelKey.id);
            string name = (string)getLevelData(i, levelKey.name);
            //等级暂不使用
            int level = 0;
            int hasDirection = (int)getLevelData(i, levelKey.hasDirection);
            string occupy = getLevelData(i, levelKey.occupy).ToString();
            string img = (string)getLevelData(i, levelKey.img);
            //初始化时数量为0
            int count = 0;
            toolData td = new toolData(id,name,level,hasDirection,occupy,img,count);
            arrToolData.Add(td);
            // With duplicate ids, the dictionary keeps the first row while the list keeps every
            // row.
            if (!dicToolData.ContainsKey(id)) { 
                dicToolData.Add(id, td);
            }
        }
    }
    public static toolData getToolDataBySaveToolData(LevelOne saveToolData)
    {
        // Throws KeyNotFoundException if the saved id was not loaded by initData.
        toolData td = dicToolData[saveToolData.id].copy();
        td.dir = saveToolData.dir;
        td.pos = new Vector3(saveToolData.x, saveToolData.y, 0);
        td.count = saveToolData.count;
        return td;

    }
    public static string GetImgById(int id)
    {
        return dicToolData[id].img;
    }
}
