/// <summary>
/// One row of the general settings table, filled by field name.
/// </summary>
[System.Serializable]
public class tongYong
{
    public int id;
    public string name;
    public float number;
    public string numberRandom;
}
