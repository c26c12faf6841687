/*
 * A serializable user record. Both constructors set only id, origin and errorCount, so cash stays
 * 0 and regTime stays null until assigned.
 */
using System;

[Serializable]
public class userBaseData
{
    public String id;//openid

    public String origin;//介绍人  示例值：表 id=openid

    public int cash;//金币数 INT  默认值 0

    public String regTime;//注册时间 timestamp 默认值：CURRENT_TIMESTAMP
    public int errorCount;//T Int 默认值：0  云函数累计调用异常次数
    public userBaseData()
    {
        id = null;
        origin = null;
        errorCount = 0;
    }
    public userBaseData(String id, String origin, int errorCount)
    {
        this.id = id;
        this.origin = origin;
        this.errorCount = errorCount;
    }
}
