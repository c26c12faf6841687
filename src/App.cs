/*
 * Static registry that Init fills once with the shared managers and data, so other code reaches
 * them through App fields.
 */
using UnityEngine;

public class App
{
    public static BaseScene BaseScene;
    public static UiControl UiControl;
    public static LocalData LocalData;
    public static GameData gameData;
    public static GameManager GameManager;
    public static AudioManage AudioManage;
    public static ADManager ADManager;
    public static void Init(BaseScene BaseScene)
    {
        MyJson.Init();
        LocalData = new LocalData();
        App.BaseScene = BaseScene;
        UiControl = new UiControl();
        // Read from LocalData, so LocalData must be created first.
        gameData = LocalData.gameData;
        GameManager = new GameManager();
        AudioManage = new AudioManage();
        ReadJson.init();
        ADManager = new ADManager();
    }
}
