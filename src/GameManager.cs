/*
 * Holds the central game state. It derives the player's base and bonus tank attributes from the
 * JSON config and saved data, and runs a level from StartGame through enemy deaths, airdrop waves,
 * death, relive and victory. It also provides damage rolls, officer generation, currency changes,
 * 24-hour cooldown timers and attribute text. Much of the flow is chained: StartGame builds the
 * airdrop plan that CheckAndKongTou consumes, OnEnemyDie lowers the enemy count that triggers
 * NextLevel, and every timeScale assignment pushes move permission to all registered enemies. The
 * constructor needs scene objects named Canvas and UiCamera.
 */
using UnityEngine;
using LitJson;
using System;
using System.Collections.Generic;

/// <summary>
/// Result of one damage roll: the final damage and whether it is shown as a normal hit or a
/// critical hit.
/// </summary>
public class AtkData
{
    public float atk;
    public XueTiaoEnum type;

    public AtkData(float atk, XueTiaoEnum type)
    {
        this.atk = atk;
        this.type = type;
    }
}

/// <summary>
/// Serializable holder for a list of ints and a list of floats; the parameterless constructor
/// starts both empty.
/// </summary>
[Serializable]
internal class LevelDataClass
{
    public List<int> levelData = new List<int>();
    public List<float> levelTime = new List<float>();
    public LevelDataClass(List<int> levelData, List<float> levelTime) {
        this.levelData = levelData;
        this.levelTime = levelTime;
    }
    public LevelDataClass()
    {
        levelData = new List<int>();
        levelTime = new List<float>();
    }
}


public class GameManager {
    /// <summary>游戏数据</summary>
    public GameData gameData;
    ///<summary>是否暂停</summary>
    public bool isPause = true;
    /// <summary>
    /// The setter can only raise the remaining time, so overlapping blocks keep the longest one.
    /// For example, with 0.2 s left, assigning 0.5 gives 0.5, while assigning 0.1 keeps 0.2. Update
    /// counts it down, and BaseUI ignores clicks while it is above 0.
    /// </summary>
    public float interval
    {
        get
        {
            return _interval;
        }
        set
        {
            _interval = Mathf.Max(value, _interval);
        }
    }
    float _interval;
    public Ying ying;
    ///<summary>当前关卡复活次数</summary>
    public int reliveCount;
    public int hasGuide;
    ///<summary>时间速率</summary>
    public float timeScale
    {
        get
        {
            return _timeScale;
        }
        // Every assignment, even of the same value, re-runs ChangeEnemyMove; enemies may move only
        // while the scale is exactly 1.
        set
        {
            _timeScale = value;
            ChangeEnemyMove();
        }
    }
    ///<summary>是否全部通关</summary>
    public bool isAllClear;
    /// <summary>
    /// Start reference for tongGuanTime, which NextLevel computes as Time.time minus this value.
    /// </summary>
    public float timeStart;
    public float tongGuanTime;
    public bool isStartDaoTime = false;
    public bool nextLevelNeedToHome = false;


    private float _timeScale = 1;
    public readonly int tuPoMax = 5;
    public readonly int allLevelCount = 300;
    public readonly int jiNengMax = 10;
    public readonly int jiNengTuPoMax = 20;
    public readonly int levelUpAdd = 5;
    public readonly int adAddMoney = 500;
    public readonly int adAddRefresh = 3;

    public GameUI GameUI;
    public Menu Menu;
    public ShiGuan ShiGuan;
    public ShuXing ShuXing;
    public JiDiUI JiDiUI;
    public RenWuUI RenWuUI;
    public HuanShiGuanUI HuanShiGuanUI;
    public Guide Guide;

    /// <summary>
    /// Counts enemies currently on the map; CheckAndKongTou drops a new wave only while this is
    /// below 3.
    /// </summary>
    public int enemyCountInMap;
    /// <summary>
    /// Counts enemies still to be killed in the level, including every airdropped enemy added up
    /// front by CreatorKongTouConfig.
    /// </summary>
    public int enemyCount;
    public List<BaseEnemy> arrBaseEnemy = new List<BaseEnemy>();
    public List<string> lisKongTouTypeConfig = new List<string>();
    public Player player;
    public TankAttr playerFixAttr;
    public TankAttr playerAddAttr;

    /// <summary>画布rect用于转换屏幕坐标</summary>
    RectTransform canvas;
    /// <summary>画布摄像机用于转换屏幕坐标</summary>
    Camera uiCamera;
    ///<summary>当前积分</summary>
    public float score;
    ///<summary>当前关卡</summary>
    public int currentLevel;
    ///<summary>当前点击的军旗</summary>
    public ShiGuanOne clickShiGuan;
    ///<summary>多久做一次寻路</summary>
    bool xunLuCDCan = false;
    /// <summary>
    /// Index of the next wave in listKongTouConfig to drop.
    /// </summary>
    int hasKongTouTimes;
    public string kongTouBoss = "";
    public List<int> listKongTouConfig;


    /// <summary>
    /// Type and amount of the last positive currency gain, written just before GetToolUI is opened.
    /// </summary>
    public MoneyEnum  getMoneyType;
    public int getMoneyCount;
    public GameManager()
    {
        gameData = App.gameData;
        ResetNextDayData();
        // GameObject.Find returns null when no object has that name, so GetComponent would then
        // throw.
        canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
        uiCamera = GameObject.Find("UiCamera").GetComponent<Camera>();
        SetFixAttr();
        SetAddAttr();
    }
    public void SetFixAttr()
    {
        tank tankOne = MyJson.config.tank[App.gameData.tankId];
        int star = App.gameData.playerStar;
        // For example, star 2 with starGrow 0.1 gives a multiplier of 1.2, passed as the last
        // TankAttr argument.
        float starGrow = 1 + star * tankOne.starGrow;
        playerFixAttr = new TankAttr(tankOne.HP, tankOne.DEF, tankOne.ATT, tankOne.SPD, tankOne.CRT
            , tankOne.CMDG, tankOne.ISA, tankOne.RNG, tankOne.CDSP, tankOne.RHP, BulletEnum.puTong, starGrow);
    }
    public void SetAddAttr()
    {
        bullet bulletOne = MyJson.config.bullet[App.gameData.bulletId];
        BulletLocal bulleltLocal;
        // The first time a bullet id is used, a default BulletLocal is created and stored, so the
        // save always has an entry for the equipped bullet.
        if (!App.gameData.dicBullet.ContainsKey(App.gameData.bulletId))
        {
            bulleltLocal = new BulletLocal();
            App.gameData.dicBullet.Add(App.gameData.bulletId, bulleltLocal);
        }
        else
        {
            bulleltLocal = App.gameData.dicBullet[App.gameData.bulletId];
        }
        // Each stat is base * (grow * level + 1). For example, ATT 10 with attGrow 0.2 at level 3
        // gives 10 * 1.6 = 16.
        float changeIsa = bulletOne.ISA * (bulletOne.iasGrow * bulleltLocal.ISA + 1);
        float changeRnz = bulletOne.RNG * (bulletOne.rngGrow * bulleltLocal.RNG + 1);
        float changeAtt = bulletOne.ATT * (bulletOne.attGrow * bulleltLocal.ATT + 1);
        playerAddAttr = new TankAttr(0, 0, changeAtt, 0,0, 0, changeIsa, changeRnz,0,0, (BulletEnum)App.gameData.bulletId);
        // 重新计算军旗属性
        foreach (ShiGuanData shiGuanOne in App.gameData.dicdicShiGuan[App.gameData.zhanShuIndex].Values)
        {
            playerAddAttr.AddShiGuan(shiGuanOne);
        }
    }
    public void Update()
    {
        // The countdown runs only while the value is non-negative, so it ends slightly below 0 and
        // stays there until it is set again.
        if (_interval >= 0)
        {
            _interval -= Time.deltaTime;
        }
    }
    /// <summary>判断是否为第二天</summary>
    public bool GetIsNextDay()
    {
        // isNextStr holds an OLE Automation date; this method rewrites it.
        DateTime lastLogin = DateTime.FromOADate(gameData.isNextStr);

        DateTime nowLogin = DateTime.Now;
        // A new day means a later day in the same month, any later month, or any later year. For
        // example, 10 March followed by 11 March counts.
        bool day = nowLogin.Month == lastLogin.Month && nowLogin.Day > lastLogin.Day;
        bool month = nowLogin.Month > lastLogin.Month;
        bool year = nowLogin.Year > lastLogin.Year;
        if (day || month || year)
        {
            // The current time is stamped when this returns true, so a second call on the same day
            // returns false.
            gameData.isNextStr = DateTime.Now.ToOADate();
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary> 每天重置数据 </summary>
    public void ResetNextDayData()
    {
        // On a new day, sign-in is re-enabled, the sign-in streak restarts only after it has
        // reached 7, and the daily kill count and collected task rewards are cleared.
        if (GetIsNextDay())
        {
            Debug.Log("隔天了");
            gameData.canSign = true;
            if (gameData.qianDaoCount >= 7) gameData.qianDaoCount = 0;
            gameData.destoryTank = 0;
            gameData.dicRenWuHasGet = new Dictionary<int, bool>();
        }
    }

    /// <summary>
    /// Resets per-level state and loads the map. It builds the airdrop plan from the loaded map
    /// data and tries the first wave while no enemies are counted on the map yet. It then refreshes
    /// the UI and stays paused until the guide or the 3-second opening animation unpauses it.
    /// </summary>
    public void StartGame(int level)
    {
        App.AudioManage.PlayBGM(BGMRes.bg);
        arrBaseEnemy = new List<BaseEnemy>();
        reliveCount = 0;
        // Assigning timeScale here also runs ChangeEnemyMove over the freshly emptied enemy list.
        timeScale = 1;
        isAllClear = false;
        isPause = false;
        score = 0;
        enemyCount = 0;
        enemyCountInMap = 0;
        kongTouBoss = "";

        currentLevel = level;
        lisKongTouTypeConfig = new List<string>();
        App.BaseScene.LoadLevelMap(level);
        // Must follow LoadLevelMap because it reads App.BaseScene.mapData, and must precede
        // CheckAndKongTou so the wave list and index are ready.
        CreatorKongTouConfig();
        CheckAndKongTou();
        GameUI.RefreshAll();
        isPause = true;
        // When isGuide is 0 the guide UI opens and the game stays paused; on this path GuideStep1
        // is what clears isPause.
        if (App.gameData.isGuide == 0) {
             
            App.UiControl.showUI2(UiEnum.Guide, null, 0.0f);
            return;
        }else
        {
            GameUI.ShowKaiZhanSpine();
            App.BaseScene.setDelay(() => {
                isPause = false;
                GameUI.HidKaiZhanSpine();
            }, 3);
        }
    }

    /// <summary>
    /// Plays the same 3-second opening animation as StartGame, but then calls cb instead of
    /// unpausing; cb must not be null.
    /// </summary>
    public void GuideStep0(Action cb) {
        GameUI.ShowKaiZhanSpine();
        App.BaseScene.setDelay(() => {
            GameUI.HidKaiZhanSpine();
            cb.Invoke();
        }, 3);
    }

    /// <summary>
    /// Starts the player's joystick input at pos and unpauses the game.
    /// </summary>
    public void GuideStep1(Vector3 pos) {
        player.Rocker.onBegin(pos);
        isPause = false;
    }

    public void SetPlayer(Player target) {
        player = target;
    }


    /// <summary>
    /// A new wave is attempted after every death, because the on-map count has just dropped.
    /// </summary>
    public void OnEnemyDie(float getScore)
    {
        score += getScore;
        enemyCount--;
        enemyCountInMap--;
        gameData.destoryTank++;
        GameUI.RefreshLeft();

        // enemyCount includes all planned airdrop enemies, so the level ends only after the last
        // wave is also destroyed.
        if (enemyCount <= 0)
        {
            NextLevel();
        }
        CheckAndKongTou();
    }

    public void NextLevel()
    {
        isAllClear = true;
        tongGuanTime = Time.time - timeStart;
        // After 0.6 s, the level index advances, the best level reached is saved, the game pauses
        // and the win UI opens.
        App.BaseScene.setDelay(() => {
            currentLevel++;
            // Max keeps saved progress from dropping when an earlier level is replayed.
            App.gameData.level = Mathf.Max(currentLevel, App.gameData.level);
            isPause = true;
            App.AudioManage.PlayEffect(EffectRes.shengLi);
            App.UiControl.showUI(UiEnum.WinUI);
        }, 0.6f);
    }
    /// <summary>
    /// Returns every Base under the scene and under the health-bar parent to its pool, and ends
    /// every live explosion effect.
    /// </summary>
    public void RecycleAll()
    {
        foreach (Base one in App.BaseScene.GetComponentsInChildren<Base>()) {
                one.Recycle();
        }
        foreach (Base one in App.BaseScene.UIXueTiaoParent.GetComponentsInChildren<Base>())
        {
            one.Recycle();
        }
        foreach (BaseBoomEffect one in App.BaseScene.GetComponentsInChildren<BaseBoomEffect>())
        {
            one.onDie();
        }
        // 归还所有子弹、障碍等对象给对象池
    }
    /// <summary>玩家死亡，弹出对话框</summary>
    public void OnDie()
    {
        // Slowing time to 0.05 also stops all enemies, because ChangeEnemyMove allows movement
        // only at a scale of 1.
        timeScale = 0.05f;
        // The relive dialog appears while reliveCount is below player.maxRelive; otherwise
        // GameOver runs. In both cases the delay is 0.6 s.
        if (reliveCount < player.maxRelive)
        {
            App.BaseScene.setDelay(() => {
                App.UiControl.showUI(UiEnum.FuHuoUi);
            }, 0.6f);
        }
        else
        {
            App.BaseScene.setDelay(() => {
                GameOver();
            },0.6f);
        }
    }
    /// <summary>复活</summary>
    public void Relive()
    {
        // Restoring a scale of 1 lets enemies move again.
        timeScale = 1;
        player.Relive();
    }
    /// <summary>
    /// The game pauses immediately and the fail UI opens 0.5 s later, so from OnDie the fail screen
    /// appears after about 1.1 s.
    /// </summary>
    public void GameOver()
    {
        App.BaseScene.setDelay(() => {
            App.UiControl.showUI(UiEnum.FailUI);
        }, 0.5f);
        isPause = true;
    }

    /// <summary>
    /// Converts a world point to screen space through Camera.main, then to a world point on the
    /// canvas plane as seen by the UI camera.
    /// </summary>
    public Vector3 GetWordToUIP(Vector3 wordP)
    {
        Vector3 uiPos;
        Vector2 screenPos = Camera.main.WorldToScreenPoint(wordP);
        RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas, screenPos, uiCamera, out uiPos);
        return uiPos;
    }
    /// <summary>计算伤害</summary>
    /// <param name="bulletAtk">子弹伤害</param>
    public AtkData GetDmg(float bulletAtk, TankAttr fromAttr, TankAttr toAttr)
    {
        // A hit is critical when the roll is at or below CRT. For example, bulletAtk 20, ATT 10,
        // CDMG 1.5 and DEF 5 give 45 - 5 = 40 on a critical hit and 25 otherwise. Damage never
        // goes below 0.
        float random = UnityEngine.Random.Range(0f, 1f);
        float atk = bulletAtk + fromAttr.ATT;
        XueTiaoEnum type = XueTiaoEnum.diaoXue;
        if (random <= fromAttr.CRT)
        {
            atk *= fromAttr.CDMG;
            type = XueTiaoEnum.baoJi;
        }
        atk = Mathf.Max(0, atk - toAttr.DEF);
        AtkData atkData = new AtkData(atk, type);
        return atkData;
    }
    ///<summary>获取当前关卡需要诸式片</summary>
    public int GetNeedSuiPian()
    {
        // Stars 0 to 4 read chipLevl1 to chipLevl5; any other star returns 0.
        switch (App.gameData.playerStar)
        {
            case 0:
                return MyJson.config.tank[App.gameData.tankId].chipLevl1;
            case 1:
                return MyJson.config.tank[App.gameData.tankId].chipLevl2;
            case 2:
                return MyJson.config.tank[App.gameData.tankId].chipLevl3;
            case 3:
                return MyJson.config.tank[App.gameData.tankId].chipLevl4;
            case 4:
                return MyJson.config.tank[App.gameData.tankId].chipLevl5;
            default:
                return 0;
        }
    }
    /// <summary>炮 的 prefab id</summary>
    public string[] GetArrPao(string tankId)
    {
        tank tankOne = MyJson.config.tank[tankId];
        string prefabId = "";
        // Joins levl0 through the field for the current star with commas, with no trailing comma,
        // then splits the result. For example, star 1 with levl0 "a" and levl1 "b,c" gives
        // ["a","b","c"].
        for (int i = 0; i < App.gameData.playerStar+1; i++)
        {
            switch (i)
            {
                case 0:
                    prefabId += tankOne.levl0;
                    break;
                case 1:
                    prefabId += tankOne.levl1;
                    break;
                case 2:
                    prefabId += tankOne.levl2;
                    break;
                case 3:
                    prefabId += tankOne.levl3;
                    break;
                case 4:
                    prefabId += tankOne.levl4;
                    break;
                case 5:
                    prefabId += tankOne.levl5;
                    break;
            }
            prefabId += i >= App.gameData.playerStar ? "" : ",";
        }
        string[] arrPrefabId = prefabId.Split(',');
        return arrPrefabId;
    }
    /// <summary>辅助 的 prefab id</summary>
    public string[] GetArrFuZhu(string tankId)
    {
        tank tankOne = MyJson.config.tank[tankId];
        // ZJJN is read as a comma-separated list of prefab ids.
        string prefabId = tankOne.ZJJN;
        string[] arrPrefabId = prefabId.Split(',');
        return arrPrefabId;
    }
    //加币
    public void ChangeCoin(int count,bool isFlay=true)
    {
        App.gameData.coin += count;
        if (count > 0 && isFlay) {
            CoinFly.CoinFlyFunc(App.BaseScene.uiEffectCoutent, Menu.coinText.transform, true, null, () => {
                Menu.RefreshCoin();
                });
        }
        else
        {
            Menu?.RefreshCoin();
        }
    }
    /// <summary>
    /// Positive gains record their type and amount, then open GetToolUI; zero or negative changes
    /// only refresh the menu. The same pattern repeats for the other currencies below.
    /// </summary>
    public void ChangeHuoJian(int count)
    {
        App.gameData.huoJian += count;
        Menu?.RefreshCoin();
        if (count > 0)
        {
            getMoneyType = MoneyEnum.huoJian;
            getMoneyCount = count;
            App.UiControl.showUI(UiEnum.GetToolUI);
        }
    }
    public void ChangeJiNengDian(int count)
    {
        App.gameData.jiNengDian += count;
        Menu.RefreshCoin();
        if (count > 0)
        {
            getMoneyType = MoneyEnum.nengLiDian;
            getMoneyCount = count;
            App.UiControl.showUI(UiEnum.GetToolUI);
        }
    }
    public void ChangeTuPoDian(int count)
    {
        App.gameData.tuPoDian += count;
        Menu.RefreshCoin();
        if (count > 0)
        {
            getMoneyType = MoneyEnum.tuPoDian;
            getMoneyCount = count;
            App.UiControl.showUI(UiEnum.GetToolUI);
        }
    }
    public void ChangeRongYu(int count)
    {
        App.gameData.rongYu += count;
        Menu?.RefreshCoin();
    }
    public void ChangeChongZhiDian(int count)
    {
        App.gameData.chongZhiDian += count;
        Menu.RefreshCoin();
        if (count > 0)
        {
            getMoneyType = MoneyEnum.chongZhiDian;
            getMoneyCount = count;
            App.UiControl.showUI(UiEnum.GetToolUI);
        }
    }
    public void ChangeSuiPian(int count)
    {
        App.gameData.playerSuiPian += count;
    }
    /// <summary>创建一个士官数据</summary>
    public ShiGuanData CreatorShiGuanData()
    {
        // Rolls one officer. It picks a random position, then a quality tier weighted by
        // soldierLevel rows 1 to 3 for the player's star, then up to two extra random attributes.
        soldierLevel shangJI = MyJson.config.soldierLevel[1];
        soldierLevel zhongJi = MyJson.config.soldierLevel[2];
        soldierLevel gaoJi = MyJson.config.soldierLevel[3];

        // The int overload of Random.Range excludes the upper bound, so positions are 1 to 4.
        ShiGuanWeiZhi weiZhi = (ShiGuanWeiZhi)UnityEngine.Random.Range(1, 5);
        soldier weiZhiConfig = MyJson.config.soldier[(int)weiZhi];
        float pinZhiRandomShangJI = 0,pinZhiRandomZhongJi = 0,pinZhiRandomGaoJi = 0;

        // Stars 0 and 1 share the star1 weights; any star outside 0 to 5 leaves all three weights
        // at 0.
        switch (App.gameData.playerStar) {
            case 0:
            case 1:
                pinZhiRandomShangJI = shangJI.star1;
                pinZhiRandomZhongJi = zhongJi.star1;
                pinZhiRandomGaoJi = gaoJi.star1;
                break;
            case 2:
                pinZhiRandomShangJI = shangJI.star2;
                pinZhiRandomZhongJi = zhongJi.star2;
                pinZhiRandomGaoJi = gaoJi.star2;
                break;
            case 3:
                pinZhiRandomShangJI = shangJI.star3;
                pinZhiRandomZhongJi = zhongJi.star3;
                pinZhiRandomGaoJi = gaoJi.star3;
                break;
            case 4:
                pinZhiRandomShangJI = shangJI.star4;
                pinZhiRandomZhongJi = zhongJi.star4;
                pinZhiRandomGaoJi = gaoJi.star4;
                break;
            case 5:
                pinZhiRandomShangJI = shangJI.star5;
                pinZhiRandomZhongJi = zhongJi.star5;
                pinZhiRandomGaoJi = gaoJi.star5;
                break;
        }
        //品质随机
        float pinZhiRandom = UnityEngine.Random.Range(0, pinZhiRandomShangJI+ pinZhiRandomZhongJi+ pinZhiRandomGaoJi);
        float shuXingRandom = UnityEngine.Random.Range(0f,1);

        ShiGuanData shiGuanOne = new ShiGuanData();
        shiGuanOne.weiZhi = weiZhi;
        shiGuanOne.addAttr = new List<Dictionary<ToolEnum, float>>();
        // Every officer gets its fixed attribute first, as the first entry in addAttr.
        ChangeGuDingShuXing(shiGuanOne, weiZhiConfig);
        if (pinZhiRandom < pinZhiRandomShangJI)
        {
            shiGuanOne.pingZhi = ShiGuanPinZhi.puTong;
            // One shared roll decides both extra attributes. For example, with XingShu2 0.5 and
            // XingShu3 0.2, a roll of 0.1 adds two, 0.3 adds one, and 0.7 adds none.
            if (shuXingRandom < shangJI.XingShu2) {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
            if (shuXingRandom < shangJI.XingShu3)
            {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
        }
        else if (pinZhiRandom < pinZhiRandomShangJI + pinZhiRandomZhongJi)
        {
            shiGuanOne.pingZhi = ShiGuanPinZhi.jingYing;
            if (shuXingRandom < zhongJi.XingShu2)
            {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
            if (shuXingRandom < zhongJi.XingShu3)
            {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
        }
        else if (pinZhiRandom < pinZhiRandomShangJI + pinZhiRandomZhongJi + pinZhiRandomGaoJi)
        {
            shiGuanOne.pingZhi = ShiGuanPinZhi.wangPai;
            if (shuXingRandom < gaoJi.XingShu2)
            {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
            if (shuXingRandom < gaoJi.XingShu3)
            {
                ChangSuiJiShuXing(shiGuanOne, weiZhiConfig);
            }
        }

        // The title and image are chosen after the tier, because both depend on it.
        shiGuanOne.mingZi = RenMingConfig.GetTouXian(shiGuanOne.pingZhi);
        shiGuanOne.imgUrl = GetShiGuanImg(shiGuanOne);

        return shiGuanOne;
    }
    ///<summary>改变士官固定属性</summary>
    private void ChangeGuDingShuXing(ShiGuanData shiGuanData, soldier weiZhiConfig)
    {
        // jaShiYuan adds DEF, pao adds ATT, cheZhang adds HP and danYao adds ISA. Each bonus is
        // the base stat times a freshly rolled percentage; DEF, ATT and HP are truncated to int
        // first.
        Dictionary<ToolEnum, float> addDic = new Dictionary<ToolEnum, float>();
        float jiaCheng = GetShiGuanJiaCheng(weiZhiConfig);
        switch ((ShiGuanWeiZhi)weiZhiConfig.id)
        {
            case ShiGuanWeiZhi.jaShiYuan:
                addDic.Add(ToolEnum.DEF, (int)playerFixAttr.DEF* jiaCheng);
                break;
            case ShiGuanWeiZhi.pao:
                addDic.Add(ToolEnum.ATT, (int)playerFixAttr.ATT * jiaCheng);
                break;
            case ShiGuanWeiZhi.cheZhang:
                addDic.Add(ToolEnum.HP, (int)playerFixAttr.HP * jiaCheng);
                break;
            case ShiGuanWeiZhi.danYao:
                addDic.Add(ToolEnum.ISA, playerFixAttr.ISA * jiaCheng);
                break;
        }
        shiGuanData.addAttr.Add(addDic);
    }
    ///<summary>改变士官随机属性</summary>
    private void ChangSuiJiShuXing(ShiGuanData shiGuanData, soldier weiZhiConfig)
    {
        ToolEnum[] arrEnum = new ToolEnum[] { ToolEnum.DEF, ToolEnum.ATT, ToolEnum.CDMG, ToolEnum.CDSP, ToolEnum.CRT, ToolEnum.SPD, ToolEnum.HP, ToolEnum.ISA, ToolEnum.RHP, ToolEnum.RNG };
        // Picks one of the ten stats uniformly. Repeats across calls are possible, and each pick
        // is stored as its own dictionary.
        ToolEnum random = arrEnum[UnityEngine.Random.Range(0, arrEnum.Length)];
        Dictionary<ToolEnum, float> addDic = new Dictionary<ToolEnum, float>();
        float jiaCheng = GetShiGuanJiaCheng(weiZhiConfig);
        float addValue = 0;
        // HP, ATT, DEF, SPD, ISA and RNG scale the player's base stat. CDSP, CRT and CDMG scale
        // flat values from the position config. RHP is base HP times huiFu times the roll.
        switch (random)
        {
            case ToolEnum.HP:
                addValue = (int)playerFixAttr.HP * jiaCheng;
                break;
            case ToolEnum.ATT:
                addValue = (int)playerFixAttr.ATT * jiaCheng;
                break;
            case ToolEnum.DEF:
                addValue = (int)playerFixAttr.DEF * jiaCheng;
                break;
            case ToolEnum.SPD:
                addValue = playerFixAttr.SPD * jiaCheng;
                break;
            case ToolEnum.ISA:
                addValue = playerFixAttr.ISA * jiaCheng;
                break;
            case ToolEnum.RNG:
                addValue = playerFixAttr.RNG * jiaCheng;
                break;
            case ToolEnum.CDSP:
                addValue = weiZhiConfig.lengQue * jiaCheng;
                break;
            case ToolEnum.RHP:
                addValue = (int)playerFixAttr.HP * weiZhiConfig.huiFu * jiaCheng;
                break;
            case ToolEnum.CRT:
                addValue = weiZhiConfig.baoJi * jiaCheng;
                break;
            case ToolEnum.CDMG:
                addValue = weiZhiConfig.baoJiShangHai * jiaCheng;
                break;
        }
        addDic.Add(random, addValue);
        shiGuanData.addAttr.Add(addDic);
    }
    /// <summary>
    /// Each call rolls a new percentage, so the fixed attribute and each random attribute get
    /// independent multipliers.
    /// </summary>
    private float GetShiGuanJiaCheng(soldier weiZhiConfig)
    {
        switch (App.gameData.playerStar)
        {
            case 0:
            case 1:
                return ChangStrRangToNumber(weiZhiConfig.star1Random);
            case 2:
                return ChangStrRangToNumber(weiZhiConfig.star2Random);
            case 3:
                return ChangStrRangToNumber(weiZhiConfig.star3Random);
            case 4:
                return ChangStrRangToNumber(weiZhiConfig.star4Random);
            case 5:
                return ChangStrRangToNumber(weiZhiConfig.star5Random);
            default:
                return 0;
        }
    }
    ///<summary>把 0~100% 的配置改为 随机数</summary>
    private float ChangStrRangToNumber(string rangStr)
    {
        try
        {
            string[] arrRang = rangStr.Split('～');
            float min = float.Parse(arrRang[0].Replace("%", "")) / 100f;
            float max = float.Parse(arrRang[1].Replace("%", "")) / 100f;
            return UnityEngine.Random.Range(min, max);
        }
        catch (Exception e) {
            Debug.LogError(e);
            Debug.LogError("配置出错" + rangStr);
            return 0;
        }
    }
    /// <summary>士官属性类型转字符串</summary>
    public string GetNameByToolEnum(ToolEnum toolEnum, float value)
    {
        string shuChuStr = "";
        switch (toolEnum)
        {
            case ToolEnum.HP:
                shuChuStr = "血量：" + value.ToString("F0");
                break;
            case ToolEnum.ATT:
                shuChuStr = "攻击：" + value.ToString("F0");
                break;
            case ToolEnum.DEF:
                shuChuStr = "防御：" + value.ToString("F0");
                break;
            case ToolEnum.SPD:
                shuChuStr = "移动：" + value.ToString("F1");
                break;
            case ToolEnum.ISA:
                //攻速
                shuChuStr = "攻速：" + value.ToString("F2");
                break;
            case ToolEnum.RNG:
                shuChuStr = "射程：" + value.ToString("F2");
                break;
            case ToolEnum.CDSP:
                // Percent-style stats are stored as fractions and shown times 100; for example,
                // 0.15 is shown as "15%".
                shuChuStr = "冷缩：" + (value * 100).ToString("F0") + "%";
                break;
            case ToolEnum.RHP:
                shuChuStr = "回复：" + value.ToString("F0");
                break;
            case ToolEnum.CRT:
                shuChuStr = "暴击率：" + (value * 100).ToString("F0") + "%";
                break;
            case ToolEnum.CDMG:
                shuChuStr = "暴伤：" + (value * 100).ToString("F0") + "%";
                //暴伤
                break;
        }
        return shuChuStr;
    }
    public string GetNameByToolEnum2(ToolEnum toolEnum, float value)
    {
        // A zero value returns an empty string, so unset stats show blank.
        if (value == 0) {
            return "";
        }
        string shuChuStr = "";
        switch (toolEnum)
        {
            case ToolEnum.HP:
            case ToolEnum.ATT:
            case ToolEnum.DEF:
            case ToolEnum.RHP:
                shuChuStr = value.ToString("F0");
                break;
            case ToolEnum.SPD:
            case ToolEnum.ISA:
                shuChuStr = value.ToString("F2");
                break;
            case ToolEnum.RNG:
                shuChuStr = value.ToString("F1");
                break;
            case ToolEnum.CRT:
            case ToolEnum.CDMG:
            case ToolEnum.CDSP:
                shuChuStr = (value * 100).ToString("F0") + "%";
                break;
        }
        return shuChuStr;
    }
    public string GetShiGuanImg(ShiGuanData shiGuanData)
    {
        soldier weiZhiConfig = MyJson.config.soldier[(int)shiGuanData.weiZhi];
        string strUrl = "";
        switch (shiGuanData.pingZhi)
        {
            case ShiGuanPinZhi.puTong:
                strUrl = weiZhiConfig.img1;
                break;
            case ShiGuanPinZhi.jingYing:
                strUrl = weiZhiConfig.img2;
                break;
            case ShiGuanPinZhi.wangPai:
                strUrl = weiZhiConfig.img3;
                break;
        }
        // Each image field holds comma-separated alternatives, and one is picked at random on each
        // call, so repeated calls can differ.
        string[] arrImg = strUrl.Split(',');
        return arrImg[UnityEngine.Random.Range(0, arrImg.Length)];
    }
    public int GetLeftTime(double left)
    {
        // left is an OLE Automation date; the result is the number of whole seconds elapsed since
        // then.
        DateTime lastLogin = DateTime.FromOADate(left);
        return (int)(DateTime.Now - lastLogin).TotalSeconds;

    }
    /// <summary>领取是否cd好了</summary>
    public bool GetLeftTimeCan(double left)
    {
        // True once at least 86400 seconds (24 hours) have passed since left.
        return (24 * 3600 - GetLeftTime(left)) <= 0;
    }
    public string GetLeftTimeStr(double left)
    {
        // Seconds remaining until 24 hours have passed. For example, 3725 seconds gives
        // "01:02:05"; any remainder of 0 or less shows "00:00:00".
        int haoMiao = 24 * 3600 - GetLeftTime(left);
        int shijian = (int)(haoMiao / 3600f);
        int fenzhong = ((int)(haoMiao / 60f))%60;
        int miao = Mathf.Max(0, Mathf.FloorToInt(haoMiao % 60));
        string strShiJian = "";
        strShiJian += shijian >= 10 ? shijian.ToString() : "0" + shijian;
        strShiJian += ":";
        strShiJian += fenzhong >= 10 ? fenzhong.ToString() : "0" + fenzhong;
        strShiJian += ":";
        strShiJian += miao >= 10 ? miao.ToString() : "0" + miao;
        if (haoMiao <= 0) {
            strShiJian = "00:00:00";
        }
        return strShiJian;

    }

    public bool GetRenWuHasGetById(int id)
    {
        // An id that is not stored counts as not collected.
        return gameData.dicRenWuHasGet.ContainsKey(id) && gameData.dicRenWuHasGet[id];
    }


    ///<summary> 0.5秒以内多次调用只搜索一次 </summary>
    public void AstarScan(bool isStartGame = false)
    {
        // Throttles scans. Because xunLuCDCan starts false, the first scan needs isStartGame. Each
        // accepted call clears the flag and schedules one scan 0.5 s later, which reopens it, so
        // calls made in between are dropped.
        if (!xunLuCDCan && !isStartGame)
        {
            return;
        }
        xunLuCDCan = false;
        App.BaseScene.setDelay(() =>
        {
            xunLuCDCan = true;
            App.BaseScene.astarPath.Scan();
        },0.5f); 
    }

    void CreatorKongTouConfig()
    {
        int addCount = App.BaseScene.mapData.addCount;
        int addTimes = App.BaseScene.mapData.addTimes;
        //创建空投配置
        listKongTouConfig = new List<int>();
        // With no airdrops the list stays empty, so CheckAndKongTou drops nothing.
        if (addTimes <= 0 || addCount <= 0) {
            return;
        }

        hasKongTouTimes = 0;

        // All airdropped enemies are added to enemyCount up front, so the level cannot end before
        // they die.
        enemyCount += addCount;
        // Splits addCount across addTimes waves with the larger waves first. For example, 10
        // enemies over 3 waves gives shang 3 and yu 1, so the list is [4,3,3].
        int yu = addCount % addTimes;
        int shang = Mathf.FloorToInt((float)addCount / addTimes);
        for (int i = addTimes - 1; i >= 0; i--)
        {
            if (yu > 0)
            {
                listKongTouConfig.Add(shang + 1);
                yu--;
            }
            else
            {
                listKongTouConfig.Add(shang);
            }
        }
    }
    ///<summary>清理后检查 敌人数 如果小于3 则 检查空投配置</summary>
    public void CheckAndKongTou()
    {
        // At most one wave drops per call, and only while fewer than 3 enemies are on the map.
        // Each wave spawns a helicopter prefab given that wave's enemy count.
        if (enemyCountInMap < 3 && listKongTouConfig != null && hasKongTouTimes < listKongTouConfig.Count)
        {
            int dropCount = listKongTouConfig[hasKongTouTimes];
            hasKongTouTimes++;
            GameObject go = App.BaseScene.getPrefabByName(tankPrefabType.helicopter, "Prefab/");
            go.transform.SetParent(App.BaseScene.transform, false);
            go.GetComponent<ZhiShengJi>().Init(dropCount);
        }
    }
    ///<summary> 是否是最后一次空投 </summary>
    public bool GetIsLastTimesKongTou()
    {
        // True once every planned wave has been dropped, including when the plan is empty and the
        // index is 0.
        return hasKongTouTimes == listKongTouConfig.Count;
    }

    //让敌人 动起来
    public void ChangeEnemyMove() {
        arrBaseEnemy.ForEach(one => {
            // Null or destroyed enemies and inactive ones are skipped.
            if (one && one.gameObject.activeSelf) {
                one.GetComponent<TankAi>().ChangeCanMove(timeScale == 1);
            }
        });
    }

    public int GetNeedRongYu(int level) {
        // Reads levelExp from the dengJi entry for level + 1.
        return MyJson.config.dengJi[level+1].levelExp;
    }
}
