/*
 * Registers the device as a player with a stats server, then reports online time on a repeating
 * heartbeat. The component survives scene loads. Awake reads the saved player record from
 * PlayerPrefs, then either starts a registration through creatorUser and creatorUserPost or, if an
 * id is already stored, posts a zero-time entry at once. A coroutine then posts the elapsed time
 * every timeD seconds. That time grows with the count of failed attempts since the last success,
 * and every result rewrites the saved record. The static callback set through setCb gets the
 * player's origin once: after registration for a new player, or in Start for a returning one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class OnlineTimeHttp : MonoBehaviour
{
    [SerializeField] private string url = "http://203.0.113.10:443/wz/";

    private userBaseData userBaseData;

    //初始化tips
    private bool isInit;

    //在场景启动时候运行回调
    private bool hasRunOver;

    /// <summary>
    /// Static, so it must be set before Start or before the registration response arrives, or the
    /// origin report is skipped.
    /// </summary>
    private static System.Action<string> cb;


    public static void setCb(System.Action<string> cb)
    {
        OnlineTimeHttp.cb = cb;
    }

    /// <summary>
    /// Heartbeat interval in seconds, and also the unit of time added to each report.
    /// </summary>
    int timeD = 15;

    protected void Awake()
    {
        DontDestroyOnLoad(gameObject);
        userBaseData = JsonUtility.FromJson<userBaseData>(PlayerPrefs.GetString("_userBaseData")) ?? new userBaseData();

        // A null or empty stored id starts a fresh registration; any other id is used as is.
        if (userBaseData.id == null || userBaseData.id == "")
        {
            creatorUser();
        }
        else
        {
            isInit = true;
            addTimePost(userBaseData.id, 0);
        }

        StartCoroutine(xinTiao());

    }

    /// <summary>
    /// Only a returning player is flagged in Awake, so only they get the callback here; a new
    /// player gets it from the registration response.
    /// </summary>
    void Start()
    {
        if (isInit)
        {
            onInitOver();
        }
    }

    void onInitOver()
    {
        if (hasRunOver)
        {
            return;
        }
        // The flag is set before the callback runs, so the callback fires at most once even if
        // both Start and the registration response reach this point.
        hasRunOver = true;
        if (cb != null)
        {
            cb(userBaseData.origin);
        }
    }

    /// <summary>
    /// 心跳数据
    /// </summary>
    IEnumerator xinTiao()
    {
        while (true)
        {
            yield return new WaitForSeconds(timeD);
            // Only null is tested here; an empty id passes through, and addTimePost sends it back
            // to registration.
            if (userBaseData.id != null)
            {
                // Each missed interval adds one more interval to the report. For example, with
                // timeD 15 and errorCount 2, 15 + 2 × 15 = 45 seconds are sent.
                int timeInv = timeD + userBaseData.errorCount * timeD;
                addTimePost(userBaseData.id, timeInv);
            }
            else
            {
                //用户id没初始化完成增加失败次数
                userBaseData.errorCount++;
            }
        }
    }

    /// <summary>
    /// 新增在线时间
    /// </summary>
    public void addTimePost(string id, int onlineTime)
    {
        // With no registered id, nothing is posted: registration is retried and the interval is
        // counted as missed, so it is added to a later report.
        if (userBaseData.id == null || userBaseData.id == "")
        {
            Debug.Log("注册失败不能统计时间");
            creatorUser();
            //个人数据没初始化完成增加失败次数
            userBaseData.errorCount++;
            return;
        }
        Debug.Log("时间" + onlineTime);
        string jsondata = JsonUtility.ToJson(new onlineTimeData(id, onlineTime));
        StartCoroutine(Post(HttpEnum.addOnLineTime, jsondata,
               (res) =>
               {
                   // A success clears the backlog, and a failure grows it. Both write the record
                   // back to PlayerPrefs, so the count is kept across restarts.
                   userBaseData.errorCount = 0;
                   PlayerPrefs.SetString("_userBaseData", JsonUtility.ToJson(userBaseData));
               },
               () =>
               {
                   Debug.Log("请求失败 ??????");
                   userBaseData.errorCount++;
                   PlayerPrefs.SetString("_userBaseData", JsonUtility.ToJson(userBaseData));
               }

            ));
    }


    /// <summary>
    /// 创建新用户只会调用一次
    /// </summary>
    public void creatorUser()
    {
        // The player id is the product name, a hyphen and the device identifier. Origin is always
        // "default" and cash is always 0 here.
        string deviceId = SystemInfo.deviceUniqueIdentifier;

        //设备号
        string id = Application.productName + "-" + deviceId;

        //渠道
        string origin = "default";
        //按现金礼包算
        int cash = 0;

        //地区
        string region = System.Globalization.RegionInfo.CurrentRegion.Name;

        creatorUserPost(id, origin, cash, region);
    }

    public void creatorUserPost(string id, string origin, int cash, string region)
    {
        string jsondata = JsonUtility.ToJson(new insertData(id, origin, cash, region));
        // No failure callback is given. A failed registration shows up only at the next heartbeat,
        // where addTimePost calls creatorUser again.
        StartCoroutine(Post(HttpEnum.insert, jsondata,
                    (res) =>
                    {
                        // Only id, origin, regTime and cash are copied into the existing record,
                        // so errorCount keeps its value. After that the player is marked ready,
                        // the origin callback runs, and a zero-time entry is posted under the
                        // locally built id.
                        userBaseData user = JsonUtility.FromJson<userBaseData>(res);
                        userBaseData.id = user.id;
                        userBaseData.origin = user.origin;
                        userBaseData.regTime = user.regTime;
                        userBaseData.cash = user.cash;
                        PlayerPrefs.SetString("_userBaseData", JsonUtility.ToJson(userBaseData));
                        isInit = true;
                        onInitOver();
                        addTimePost(id, 0);
                    }
                 ,
                    null
                 ));
    }

    //get 方法
    IEnumerator Get(string mapping, System.Action<string> successCb, System.Action failCb = null)
    {
        string uri = url + mapping;
        Debug.Log(uri);
        UnityWebRequest webRequest = UnityWebRequest.Get(uri);
        DownloadHandler handler = new DownloadHandlerBuffer();
        webRequest.downloadHandler = handler;
        webRequest.SetRequestHeader("Content-Type", "application/json");
        webRequest.SetRequestHeader("Accept", "*");

        yield return webRequest.SendWebRequest();

        // On an HTTP or network error, failCb runs if one was given; otherwise successCb gets the
        // body text, or null when there is no download handler.
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            //服务器有问题
            Debug.LogError(webRequest.error);
            if (failCb != null)
            {
                failCb();
            }
        }
        else if (webRequest.downloadHandler == null)
        {
            successCb(null);
        }
        else
        {
            Debug.Log(webRequest.downloadHandler.text);
            successCb(webRequest.downloadHandler.text);
        }
        webRequest.Dispose();
    }


    //post 方法
    IEnumerator Post(string mapping, string jsondata, System.Action<string> successCb, System.Action failCb = null)
    {
        string uri = url + mapping;
        // The JSON body is sent as raw UTF-8 bytes with a JSON content type.
        byte[] postBytes = System.Text.Encoding.UTF8.GetBytes(jsondata);

        UnityWebRequest webRequest = new UnityWebRequest(uri, "POST");
        Debug.Log("post==> url:" + uri + ";json:" + jsondata);
        DownloadHandler handler = new DownloadHandlerBuffer();
        webRequest.downloadHandler = handler;
        webRequest.uploadHandler = new UploadHandlerRaw(postBytes);
        webRequest.SetRequestHeader("Content-Type", "application/json");
        webRequest.SetRequestHeader("Accept", "*");

        yield return webRequest.SendWebRequest();

        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            //服务器有问题
            Debug.LogError(webRequest.error);
            if (failCb != null)
            {
                failCb();
            }
        }
        else if (webRequest.downloadHandler == null)
        {
            successCb(null);
        }
        else
        {
            successCb(webRequest.downloadHandler.text);
        }
        webRequest.Dispose();
    }
}

/// <summary>
/// Registration payload; JsonUtility uses the public field names as the JSON keys.
/// </summary>
[System.Serializable]
public class insertData
{
    public string id;
    public string origin;
    public int cash;
    public string region;

    public insertData(string id, string origin, int cash, string region)
    {
        this.id = id;
        this.origin = origin;
        this.cash = cash;
        this.region = region;
    }
}

/// <summary>
/// Heartbeat payload; addTimePost fills idAndDate with the bare player id and onlineTime with
/// seconds.
/// </summary>
[System.Serializable]
public class onlineTimeData
{
    public string idAndDate;
    public int onlineTime;

    public onlineTimeData(string idAndDate, int onlineTime)
    {
        this.idAndDate = idAndDate;
        this.onlineTime = onlineTime;
    }
}
