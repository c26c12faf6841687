/// <summary>
/// Static string names of UI panels, in the form the string overloads of UiControl take; each value
/// equals its field name except FuHuoUi, whose value is FuHuoUI.
/// </summary>
public class UiEnum
{
    public static string Menu = "Menu";
    public static string WinUI = "WinUI";
    public static string FailUI = "FailUI";
    public static string PauseUI = "PauseUI";
    public static string LevelUI = "LevelUI";
    public static string HuanShiGuanUI = "HuanShiGuanUI";
    public static string ShiGuanUI = "ShiGuanUI";
    public static string ShuXingUI = "ShuXingUI";
    public static string QianDaoUI = "QianDaoUI";
    public static string FuHuoUi = "FuHuoUI";
    public static string Guide = "Guide";
    public static string GetToolUI = "GetToolUI";
}
