/// <summary>
/// One row of the player tank table from the bundled JSON. It holds base combat stats, star growth,
/// a description string for each level from 0 to 5, and score and chip amounts for levels 1 to 5,
/// all filled by field name.
/// </summary>
[System.Serializable]
public class tank
{
    public string id;
    public string name;
    public string img;
    public float HP;//生命值
    public float DEF;//防御
    public float ATT;//攻击
    public float SPD;//移动速度
    public float CRT;//暴击
    public float CMDG;//指挥伤害加成
    public float ISA;//攻击速度
    public float RNG;//攻击范围
    public float CDSP;//冷却缩减
    public float RHP;//生命回复
    public float starGrow;//星级成长
    public string levl0;//待解锁，就是描述
    public string levl1;
    public string levl2;
    public string levl3;
    public string levl4;
    public string levl5;
    public string ZJJN;
    public int scoreLevl1;
    public int scoreLevl2;
    public int scoreLevl3;
    public int scoreLevl4;
    public int scoreLevl5;
    public int chipLevl1;
    public int chipLevl2;
    public int chipLevl3;
    public int chipLevl4;
    public int chipLevl5;

}
