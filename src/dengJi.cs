/// <summary>
/// One user-level row, pairing a level with its experience value.
/// </summary>
[System.Serializable]
public class dengJi
{
    public int Level;
    public int levelExp;
}
