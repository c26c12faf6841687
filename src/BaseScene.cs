/*
 * Scene root that starts the game and owns object reuse, UI instances, delayed calls and level
 * loading. Awake passes this scene to App.Init before anything reads App, then either starts game
 * 0 or shows the menu. getPrefabByName and pushPrefabByName share one ObjectPool for each full
 * path. getUIPrefab keeps exactly one instance per UI path. LoadLevelMap recycles the old level,
 * then places each tile of the new one through getPrefabByName. Progress is saved on pause and on
 * quit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BaseScene : MonoBehaviour
{
    [HideInInspector]
    Dictionary<string, ObjectPool> pool = new Dictionary<string, ObjectPool>();

    Dictionary<string, GameObject> UIPool = new Dictionary<string, GameObject>();

    [Tooltip("UI节点父类")]
    public Transform UIContent;//UI节点父类

    public Transform levelParent;//地图父类

    public Transform uiEffectCoutent;//UI特效节点

    public AstarPath astarPath;//寻路组件

    public Transform UIXueTiaoParent;//血条父类节点

    public Transform UITextParent;//飘字父类

    public ChangeP mapData;

    protected void Awake()
    {
        App.Init(this);

        Application.targetFrameRate = 60;

        if (App.gameData.isGuide == 0)
        {
            // With a delay of 0 the callback still runs from the coroutine after Awake returns,
            // not inside it.
            App.BaseScene.setDelay(() =>
            {
                App.GameManager.StartGame(0);

            }, 0);
        }
        else
        {
            App.UiControl.showUIImmediately(UiEnum.Menu);

        }
    }
    public GameObject getPrefabByName(string name, string path = "Prefab/")
    {
        // The pool key is the full path, so the same name under two paths gets two pools.
        name = path + name;
        if (!pool.ContainsKey(name))
        {
            pool[name] = new ObjectPool();
            pool[name].basePrefab = Resources.Load<GameObject>(name);
            if (pool[name].basePrefab == null)
            {
                Debug.LogError("资源错误" + name);
                // A missing asset is logged and its empty pool removed, so the next call tries to
                // load it again; callers must handle null.
                pool.Remove(name);
                return null;
            }
        }
        var pool1 = pool[name];
        var obj = pool1.GetObject();
        if (obj == null)
        {
            // An empty pool yields null, so a new clone is made; it joins the pool only when it is
            // pushed back.
            obj = Instantiate(pool1.basePrefab);
        }
        return obj;
    }
    public void pushPrefabByName(string name, GameObject obj, string path = "Prefab/")
    {
        name = path + name;
        // The name and path must match an earlier getPrefabByName call, since only that call
        // creates the pool entry.
        pool[name].PushObject(obj);
    }

    //类比 加载界面的节点 UI
    public GameObject getUIPrefab(string name, string path = "UIPrefab/")
    {
        name = path + name;
        if (!UIPool.ContainsKey(name))
        {
            var g1 = Resources.Load<GameObject>(name);
            // The loaded asset is deactivated first so the single cached clone starts inactive;
            // later calls return that same clone.
            g1.SetActive(false);
            UIPool[name] = Instantiate(g1);
            UIPool[name].transform.SetParent(UIContent, false);
        }
        return UIPool[name];
    }
    //协程逻辑
    public Coroutine setDelay(System.Action callback, float delayTime)
    {
        return StartCoroutine(setDelayIE(callback, delayTime));
    }

    public void StopXieCheng(Coroutine xieCheng)
    {
        StopCoroutine(xieCheng);
    }

    private IEnumerator setDelayIE(System.Action callback, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        callback.Invoke();
    }

    private void Update()
    {
        App.GameManager.Update();
    }
    private void OnApplicationPause(bool isPaused)//点击home键,回到主页面时回调该方法
    {
        if (isPaused)
        {
            App.LocalData.SaveData();
        }
    }

    private void OnApplicationQuit()//退出程序的时候调用
    {
        App.LocalData.SaveData();
    }

    /// <summary>
    /// 加载地图
    /// </summary>
    /// <param name="level"></param>
    public void LoadLevelMap(int level)
    {
        float scale = 0.5f;

        App.GameManager.RecycleAll();

        LevelData arr = ReadLevel.ReadJson<LevelData>(level);

        mapData = new ChangeP(arr);

        arr.arrToolData.ForEach((LevelOne one) =>
        {
            //检查保存的工具数据
            toolData data = ReadJson.getToolDataBySaveToolData(one);

            //二阶段 替换
            if (data.img == "tankplayer")
            {
                // For example, playerStar 2 turns tankplayer into tankplayer2.
                data.img = data.img + App.gameData.playerStar;
            }

            if (data.img == "tankfoe3")
            {
                // The tile is placed as tankfoe2 while the tankfoe3 path is stored in kongTouBoss;
                // the same swap applies to 6 and 9.
                data.img = "tankfoe2";
                App.GameManager.kongTouBoss = $"mapTool/tankfoe3";
            }

            if (data.img == "tankfoe6")
            {
                data.img = "tankfoe5";
                App.GameManager.kongTouBoss = $"mapTool/tankfoe6";
            }
            if (data.img == "tankfoe9")
            {
                data.img = "tankfoe8";
                App.GameManager.kongTouBoss = $"mapTool/tankfoe9";
            }

            //加载预制体
            string abPath = "mapTool/" + data.img;
            //加载预制体
            GameObject a = getPrefabByName(abPath);
            if (a != null)
            {
                a.transform.SetParent(levelParent, false);
                // Level x and y become world x and z at half scale: a tile at (4, 6) lands at (2,
                // 0, 3).
                a.transform.position = new Vector3(one.x * scale, 0, one.y * scale);
                a.GetComponent<Base>().init(abPath);
                if (data.hasDirection == 1)
                {
                    a.transform.localEulerAngles = GetRotation(data.dir);
                }
            }

        });

        // Runs once, after every tile is placed.
        App.GameManager.AstarScan(true);
    }
    //创建地孔敌人
    public void CreatorKongTouEnemy(string type, Vector3 pos)
    {
        var a = getPrefabByName(type);
        if (a != null)
        {
            a.transform.SetParent(levelParent, false);
            a.transform.position = pos;
            a.GetComponent<BaseEnemy>().InitKongTou(type);
        }
    }
    //获得旋转方向
    public Vector3 GetRotation(int dir)
    {
        Vector3 rot;
        // Directions 0 and 1 give the same rotation; unknown values are logged and fall back to
        // the direction 2 rotation.
        switch (dir)
        {
            case 0:
                rot = new Vector3(-90, 270, 0);
                break;
            case 1:
                rot = new Vector3(-90, 270, 0);
                break;
            case 2:
                rot = new Vector3(-90, 0, 0);
                break;
            case 3:
                rot = new Vector3(-90, 90, 0);
                break;
            case 4:
                rot = new Vector3(-90, 180, 0);
                break;
            default:
                rot = new Vector3(-90, 0, 0);
                Debug.LogError("未知旋转角度:" + dir);
                break;
        }
        return rot;
    }
}
//对象池对象
class ObjectPool
{
    //prefab
    public GameObject basePrefab;

    public List<GameObject> objectList = new List<GameObject>();
    /// <summary>
    /// Returns the most recently pushed object, reactivated, or null when the list is empty.
    /// </summary>
    public GameObject GetObject()
    {
        GameObject tempObj = null;
        if (objectList.Count > 0)
        {
            tempObj = objectList[objectList.Count - 1];
            objectList.RemoveAt(objectList.Count - 1);
            tempObj.SetActive(true);
        }
        return tempObj;
    }
    public void PushObject(GameObject obj)
    {
        // Only active objects that aren't already stored are kept; anything else is logged and
        // left as it is.
        if (obj.activeSelf && !objectList.Contains(obj))
        {
            obj.SetActive(false);
            objectList.Add(obj);
        }
        else
        {
            Debug.Log("重复回收" + obj.name);
        }
    }
}
