/// <summary>
/// One row of the tank task table, filled by field name.
/// </summary>
[System.Serializable]
public class tankRenWu

{
    public int id;
    public string NAME;
    public int RWJL;
    public int needCount;
}
