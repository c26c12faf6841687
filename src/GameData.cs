/*
 * Holds the player's whole saved state and stores it as one JSON string in PlayerPrefs. GameData's
 * constructor calls reset, so a fresh object already has its starting values: sound on, 500 coin,
 * three empty ShiGuan dictionaries and three refreshes. LocalData loads in its constructor. It
 * deserializes the stored string with Json.NET when the key exists, and otherwise builds a fresh
 * GameData. SaveData writes the whole object back under the same key.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

[Serializable]
public class GameData
{
    public string tankId = "tankplayer";

    public GameData()
    {
        this.reset();
    }

    public bool SoundEnabled;
    public bool MusicEnabled;
    public bool TapEnabled;

    public int level;
    public double isNextStr;
    public int hasGuide;
    public int playerStar;
    public int playerSuiPian;
    public int dengJi;
    public int rongYu;

    public Dictionary<int, BulletLocal> dicBullet;
    public int jiNengDian;
    public int tuPoDian;
    public int chongZhiDian;


    public int bulletId;
    public int fuZhuId;


    public Dictionary<int, int> dicLevelData;


    /// <summary>
    /// The outer keys are 0 to 2, each created empty by reset; each inner dictionary maps a
    /// ShiGuanWeiZhi position to a ShiGuanData.
    /// </summary>
    public Dictionary<int, Dictionary<ShiGuanWeiZhi, ShiGuanData>> dicdicShiGuan;
    public List<ShiGuanData> listShiGuan;

    public int coin;
    public int huoJian;

    public int zhanShuIndex;
    public bool zhanShu2Open;
    public bool zhanShu3Open;
    public int qianDaoCount;
    public bool canSign;
    public int xinHaoAdLeftmianfei;
    public double adXinHaomianfei;
    public int xinHaoAdLeft;
    public double adXinHao;
    public int adNengLiLeft;
    public double adNengLi;

    public int destoryTank;
    public Dictionary<int, bool> dicRenWuHasGet;
    public int isGuide;
    public int refreshLeftCount;

    /// <summary>
    /// Overwrites every field with its starting value. A later SaveData then stores those defaults
    /// in place of the saved progress.
    /// </summary>
    public void reset()
    {
        this.SoundEnabled = true;
        this.MusicEnabled = true;
        this.TapEnabled = true;

        this.level = 0;
        this.isNextStr = 0;
        this.hasGuide = 0;
        this.playerStar = 0;
        this.playerSuiPian = 0;
        this.dengJi = 0;
        this.rongYu = 0;

        this.dicBullet = new Dictionary<int, BulletLocal>();
        this.jiNengDian = 1;
        this.tuPoDian = 0;
        this.chongZhiDian = 0;

        this.tankId = "tankplayer";
        this.bulletId = 0;
        this.fuZhuId = 20;

        dicLevelData = new Dictionary<int, int>();

        dicdicShiGuan = new Dictionary<int, Dictionary<ShiGuanWeiZhi, ShiGuanData>>();
        dicdicShiGuan.Add(0, new Dictionary<ShiGuanWeiZhi, ShiGuanData>());
        dicdicShiGuan.Add(1, new Dictionary<ShiGuanWeiZhi, ShiGuanData>());
        dicdicShiGuan.Add(2, new Dictionary<ShiGuanWeiZhi, ShiGuanData>());
        listShiGuan = new List<ShiGuanData>();

        zhanShuIndex = 0;
        zhanShu2Open = false;
        zhanShu3Open = false;

        qianDaoCount = 0;
        canSign = false;

        xinHaoAdLeftmianfei = 0;
        adXinHaomianfei = 0;
        xinHaoAdLeft = 0;
        adXinHao = 0;
        adNengLiLeft = 0;
        adNengLi = 0;

        coin = 500;
        huoJian = 0;

        destoryTank = 0;
        dicRenWuHasGet = new Dictionary<int, bool>();

        isGuide = 0;
        refreshLeftCount = 3;
    }
}

public class LocalData
{
    public GameData gameData;

    private string ID = "LocalData";

    public LocalData()
    {
        this.Init();
    }

    public void Init()
    {
        // When nothing has been stored under the key, a default GameData is created, and its
        // constructor's reset supplies every starting value.
        if (PlayerPrefs.HasKey(ID))
        {
            // Json.NET rebuilds the object from the stored string; int and enum dictionary keys
            // travel as strings in the JSON and are converted back here.
            gameData = JsonConvert.DeserializeObject<GameData>(PlayerPrefs.GetString(ID));
        }
        else
        {
            gameData = new GameData();
        }
    }

    /// <summary>
    /// Serializes the entire GameData on every call, so one call saves all fields at once.
    /// </summary>
    public void SaveData()
    {
        string str = JsonConvert.SerializeObject(gameData);
        PlayerPrefs.SetString(ID, str);
    }

    /// <summary>
    /// Logs any object as JSON at error level.
    /// </summary>
    public static void DebugLogJson<T>(T data)
    {
        Debug.LogError(JsonConvert.SerializeObject(data));
    }
}
