/*
 * Applies timed stat buffs to a BaseBody. TankBuff works on the body's own attr object and keeps a
 * copy taken at construction as its baseline. A buff of 0.5 on SPD therefore adds half of the
 * baseline speed, not half of the current speed. Each buff is stored by key together with its
 * removal coroutine. When the delay fires, the body is told of the removal and the same amount is
 * subtracted.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class BuffData
{
    public ToolEnum type;
    public float addCount;
    public float liveTime;
    public string key;

    public Coroutine xieCheng;

    public BuffData(ToolEnum type, string key, float addCount, float liveTime, Coroutine xieCheng)
    {
        this.type = type;
        this.key = key;
        this.addCount = addCount;
        this.liveTime = liveTime;
        this.xieCheng = xieCheng;
    }
}

public class TankBuff
{
    //bodyAttr的引用
    private TankAttr attr;

    //TankAttr的不变动的备份，用来计算变化量
    private TankAttr fixedAttr;

    private BaseBody baseBody;

    private Dictionary<string, BuffData> allBuff = new Dictionary<string, BuffData>();

    /// <summary>
    /// fixedAttr reflects attr as it is at this moment; later changes to attr, including buffs, do
    /// not move the baseline.
    /// </summary>
    public TankBuff(BaseBody baseBody)
    {
        this.baseBody = baseBody;
        attr = baseBody.attr;
        this.fixedAttr = attr.Copy();
    }

    public void GetBuff(ToolEnum type, string key, float addCount, float liveTime)
    {
        if (this.allBuff.ContainsKey(key) == false)
        {
            Coroutine xieChen = this.SetDelay(() =>
            {
                // A liveTime of 0 keeps the buff for good: the callback still runs but does
                // nothing.
                if (liveTime != 0)
                {
                    this.baseBody.OnRemoveTool(allBuff[key]);
                    this.allBuff.Remove(key);
                    Debug.Log($"失去道具:{key} 类型:{type} 增值:{-addCount}");
                    this.ChangAttr(type, -addCount);
                }
            }, liveTime);
            allBuff.Add(key, new BuffData(type, key, addCount, liveTime, xieChen));
            this.baseBody.OnGetTool(allBuff[key]);
            Debug.Log($"获得道具:{key} 类型:{type} 增值:{addCount}");
            this.ChangAttr(type, addCount);
        }
        else
        {
            App.BaseScene.StopXieCheng(allBuff[key].xieCheng);
            allBuff[key].xieCheng = this.SetDelay(() =>
           {
               if (liveTime != 0)
               {
                   this.baseBody.OnRemoveTool(allBuff[key]);
                   this.allBuff.Remove(key);
                   Debug.Log($"失去道具:{key} 类型:{type} 增值:{-addCount}");
                   this.ChangAttr(type, -addCount);
               }
           }, liveTime);
        }
    }

    /// <summary>
    /// Only SPD and ISA change, by baseline value times addCount. With baseline SPD 4, +0.5 adds 2
    /// and the later -0.5 removes the same 2, restoring the start value. Other types are only
    /// logged.
    /// </summary>
    public void ChangAttr(ToolEnum type, float addCount)
    {
        switch (type)
        {
            case ToolEnum.SPD:
                attr.SPD += fixedAttr.SPD * addCount;
                Debug.Log("当前速度:" + attr.SPD);
                break;

            case ToolEnum.ISA:
                attr.ISA += fixedAttr.ISA * addCount;
                Debug.Log("当前攻速:" + attr.ISA);
                break;

            default:
                Debug.Log("其他类型道具:" + type);
                break;
        }
    }

    public Coroutine SetDelay(Action cb, float delayTime)
    {
        return App.BaseScene.setDelay(cb, delayTime);
    }
}
