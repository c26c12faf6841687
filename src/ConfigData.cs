/*
 * The root object that the bundled JSON deserializes into. Each field is one table, keyed by row
 * id, and fields are matched to the JSON's top-level keys by name.
 */
using System.Collections.Generic;
[System.Serializable]
public class ConfigData
{
    public Dictionary<int, bullet> bullet;
    public Dictionary<string, tank> tank;
    public Dictionary<string, tankFoe> tankFoe;
    public Dictionary<int, soldier> soldier;
    public Dictionary<int, soldierLevel> soldierLevel;
    public Dictionary<int, tankRenWu> tankRenWu;
    public Dictionary<int, tongYong> tongYong;
    public Dictionary<int, dengJi> dengJi;
    public Dictionary<string, Sheet1> Sheet1;
}
