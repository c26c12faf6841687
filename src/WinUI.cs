/*
 * Shows the victory panel. Each time the panel is enabled, it grants rewards from
 * GameManager.score and records a rating for the finished level. The rating comes from ying's
 * remaining HP, and dicLevelData keeps the best rating per level. Buttons close the panel and then
 * go to the menu (then the guide), go to the menu only, or restart the current level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class WinUI : BaseUI
{
    public Text score;
    public Text winCoin;
    public Text winSuiPian;
    public ChangeImgTool pingFeng;
    public GameObject queDing;
    public GameObject xiaYiGuan;
    public GameObject tuiChu;


    void OnEnable()
    {
        this.Refresh();
        App.AudioManage.PlayEffect(EffectRes.shengLi);
    }

    public void Refresh()
    {
        // isGuide 0 or 2 shows only the confirm button. Any other value shows the next-level and
        // exit buttons.
        bool isEndGuide = App.gameData.isGuide == 0 || App.gameData.isGuide == 2;
        this.queDing.SetActive(isEndGuide);
        this.xiaYiGuan.SetActive(!isEndGuide);
        this.tuiChu.SetActive(!isEndGuide);

        // Rewards scale from score with truncation: a score of 57 gives 57 honour, 5 coins and 11
        // shards.
        App.GameManager.ChangeRongYu((int)App.GameManager.score);
        this.score.text = App.GameManager.score.ToString();

        int coin = (int)(App.GameManager.score / 10f);
        App.GameManager.ChangeCoin(coin, false);
        this.winCoin.text = coin.ToString();
        int suiPian = (int)(App.GameManager.score / 5);
        App.GameManager.ChangeSuiPian(suiPian);
        this.winSuiPian.text = suiPian.ToString();

        int index = 3; //0 金 1银 2 铜 3 不评价 4 表示没过
        float hp = App.GameManager.ying.GetHP();
        // HP must match exactly: 10 gives 0, 9 gives 1, and 8 or 7 gives 2. Any other value, for
        // example 8.5, stays 3.
        if (10.0f.Equals(hp)) index = 0;
        else if (9.0f.Equals(hp)) index = 1;
        else if (8.0f.Equals(hp) || 7.0f.Equals(hp)) index = 2;
        this.pingFeng.changImg(index);

        // Keys are currentLevel minus one. A lower index is a better rating, so Mathf.Min keeps
        // the best result across replays.
        int level = App.GameManager.currentLevel - 1;
        if (App.gameData.dicLevelData.ContainsKey(level))
        {
            App.gameData.dicLevelData[level] = Mathf.Min(index, App.gameData.dicLevelData[level]);
        }
        else
        {
            App.gameData.dicLevelData.Add(level, index);
        }
    }
    protected override void myClick(string btnTag, GameObject obj)
    {
        switch (btnTag)
        {
            case "queDing":
                if (App.gameData.isGuide == 0)
                {
                    // Moves the guide flag from 0 to 1 before leaving, so the next Refresh shows
                    // the next-level and exit buttons.
                    App.gameData.isGuide = 1;
                    App.UiControl.closeUI(this.gameObject, () => {
                        App.GameManager.RecycleAll();
                        App.UiControl.showUI2(UiEnum.Menu, () => {
                            App.UiControl.showUI2(UiEnum.Guide, null);
                        });
                    });
                }
                else
                {
                    App.UiControl.closeUI(this.gameObject, () => {
                        App.GameManager.RecycleAll();
                        App.UiControl.showUI2(UiEnum.Menu, () => {
                            App.UiControl.showUI2(UiEnum.Guide, null);
                        });
                    });
                }

                break;
            case "menu":
                App.UiControl.closeUI(this.gameObject, () => {
                    App.GameManager.RecycleAll();
                    App.UiControl.showUI2(UiEnum.Menu, null);
                });
                break;
            case "replay":
                App.UiControl.closeUI(this.gameObject, () => {
                    // Restarts the level that was just played.
                    App.GameManager.StartGame(App.GameManager.currentLevel);
                });
                break;
            default:
                Debug.Log("点击了" + btnTag + "未处理");
                break;
        }
    }
}
