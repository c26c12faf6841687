/// <summary>
/// One row of the bullet table from the bundled JSON, filled by field name during deserialization.
/// </summary>
[System.Serializable]
public class bullet
{

    public int id;
    public string name;
    public string img;
    public float ISA;
    public float iasGrow;
    public float RNG;
    public float rngGrow;
    public float ATT;
    public float attGrow;
    public float bulletFly;
    public bool IsFuZhu;
    public float bulletFlyFoe;
    public string shuoming;
}
