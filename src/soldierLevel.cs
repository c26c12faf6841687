/// <summary>
/// One row of the soldier level table from the bundled JSON. It holds per-star values, cost and
/// range fields.
/// </summary>
[System.Serializable]
public class soldierLevel
{
    public int id;
    public string name;
    public string img;
    public float star1;
    public float star2;
    public float star3;
    public float star4;
    public float star5;
    public float coin;
    public float XingShu2;
    public float XingShu3;
    public string leiXing;
    public float shuXingFanWei;
}
