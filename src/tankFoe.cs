/// <summary>
/// One row of the enemy tank table from the bundled JSON. It holds combat stats plus level growth
/// and base-attack values, filled by field name.
/// </summary>
[System.Serializable]
public class tankFoe
{

    public string id;
    public string name;
    public string img;
    public float HP;
    public float DEF;
    public float ATT;
    public float SPD;
    public float CRT;
    public float CMDG;
    public float ISA;
    public float RNG;
    public float CDSP;
    public float RHP;
    public float bullet;
    public float JBDF;//金币装
    public float levelGrow;//关卡成长
    public float attHome;//基地攻击
    public float JBJB;//秒数
}
