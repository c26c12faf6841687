/*
 * Runs the tank attribute screen: attribute rows, honour and shard progress, stars, breakthrough,
 * and two pages of bullet entries (cannon and support). OnEnable registers the screen on
 * GameManager, takes the fixed attributes, redraws, and reopens the page last shown. OnAddJiNeng
 * and OnEquipChange refresh the active entries of the matching page and recompute bonuses through
 * GameManager before redrawing. The breakthrough click spends shards, raises the star up to
 * tuPoMax and recomputes the fixed attributes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShuXing : BaseUI
{
    /// <summary>
    /// Element 0 serves as the template for extra rows.
    /// </summary>
    public List<Transform> arrAttr = new List<Transform>();
    public List<Transform> arrStar = new List<Transform>();
    /// <summary>
    /// Indexed in parallel with arrStar, so it needs at least as many elements. Its child 1 is lit
    /// where arrStar lights child 0.
    /// </summary>
    public List<Transform> arrStar2 = new List<Transform>();

    public Text rongYuText;
    public Text suiPianText;
    public Transform tuPoBtn;
    
    private TankAttr attr;

    //页面
    public GameObject pagePao;
    public Transform pagePaoContent;
    /// <summary>
    /// Grows at runtime as RefreshPage spawns cannon entries.
    /// </summary>
    [HideInInspector]
    public List<Transform> arrBullet = new List<Transform>();
    public GameObject pageFuZhu;
    public Transform pageFuZhuContent;
    private List<Transform> arrFuZhu = new List<Transform>();
    /// <summary>
    /// Remembers the open page so that OnEnable reopens it. Starts on the cannon page.
    /// </summary>
    private string pageNameNow = "paoDan";

    public Text jiNengText;
    public ParticleSystem effect;

    void OnEnable()
    {
        if (attr == null)
        {
            App.GameManager.ShuXing = this;
        }
        this.attr = App.GameManager.playerFixAttr;
        this.RefreshAll();
        // The page is redrawn after the attributes, using the current tankId.
        this.OnToggle(this.pageNameNow);
    }
    public void RefreshAll()
    {
        this.SetAllAttr();

        this.RefreshData();
        this.RefreshStar();
    }

    //设置所有属性
    private void SetAllAttr()
    {
        TankAttr addAttr = App.GameManager.playerAddAttr;
        this.SetAttrOne(0, ToolEnum.HP, this.attr.HP, addAttr.HP);
        this.SetAttrOne(1, ToolEnum.ATT, this.attr.ATT, addAttr.ATT);
        this.SetAttrOne(2, ToolEnum.DEF, this.attr.DEF, addAttr.DEF);
        this.SetAttrOne(3, ToolEnum.SPD, this.attr.SPD, addAttr.SPD);
        
        this.SetAttrOne(4, ToolEnum.ISA, this.attr.ISA, addAttr.ISA);
        this.SetAttrOne(5, ToolEnum.CRT, this.attr.CRT, addAttr.CRT);
        this.SetAttrOne(6, ToolEnum.CDMG, this.attr.CDMG, addAttr.CDMG);
        this.SetAttrOne(7, ToolEnum.RNG, this.attr.RNG, addAttr.RNG);

        this.SetAttrOne(8, ToolEnum.CDSP, this.attr.CDSP, addAttr.CDSP);
        this.SetAttrOne(9, ToolEnum.RHP, this.attr.RHP, addAttr.RHP);
        
    }
    //设置一个属性
    private void SetAttrOne(int index, ToolEnum toolEnum, float fixAttr, float addAttr)
    {
        string addStr;
        // A missing row is cloned from row 0 and appended, one row per call.
        if (index >= arrAttr.Count)
        {
            Transform tempobj = Instantiate(arrAttr[0]);
            tempobj.SetParent(arrAttr[0].parent, false);
            arrAttr.Add(tempobj);
        }
        Transform tran = arrAttr[index];
        tran.GetChild(0).GetComponent<Text>().text = App.GameManager.GetNameByToolEnum(toolEnum, fixAttr);

        addStr = addAttr > 0 ? "+" : "";
        tran.GetChild(1).GetComponent<Text>().text = addStr + App.GameManager.GetNameByToolEnum2(toolEnum, addAttr);
    }


    public void RefreshData()
    {
        this.rongYuText.text = String.Format("{0}/{1}", App.gameData.rongYu, App.GameManager.GetNeedRongYu(App.gameData.dengJi));
        this.suiPianText.text = String.Format("{0}/{1}", App.gameData.playerSuiPian, App.GameManager.GetNeedSuiPian());


        // Breakthrough is offered only with enough shards and while the star is below tuPoMax.
        // setState gets the inverse.
        bool isShowTuPo = App.gameData.playerSuiPian >= App.GameManager.GetNeedSuiPian() && App.gameData.playerStar < App.GameManager.tuPoMax;
        this.setState(this.tuPoBtn, !isShowTuPo);

        
        this.jiNengText.text = App.gameData.jiNengDian.ToString();
    }

    private void RefreshStar()
    {
        int star = App.gameData.playerStar;
        // Stars light from the left. With playerStar 2, indices 0 and 1 light up and the rest stay
        // dark.
        for (int i = 0; i < this.arrStar.Count; i++)
        {
            this.arrStar[i].GetChild(0).gameObject.SetActive(i < star);
            this.arrStar2[i].GetChild(1).gameObject.SetActive(i < star);
        }
    }

    //刷新翻页或者附注
    private void RefreshPage(string[] arrConfig, List<Transform> arrChild, Transform parent)
    {
        for (int i = 0; i < arrConfig.Length; i++)
        {
            // Config entries are ids stored as strings and parsed to int. An id missing from the
            // bullet config is logged.
            if (!MyJson.config.bullet.ContainsKey(int.Parse(arrConfig[i])))
            {
                Debug.LogError("未找到配置" + arrConfig[i]);
            }
            bullet bulletData = MyJson.config.bullet[int.Parse(arrConfig[i])];

            // Entries are reused by position. When the config lists more ids than there are
            // entries, a new bulletOne prefab is taken and parented under this page.
            if (i >= arrChild.Count)
            {
                Transform tempObj = App.BaseScene.getPrefabByName(tankPrefabType.bulletOne).transform;
                tempObj.SetParent(parent, false);
                arrChild.Add(tempObj);
            }
            arrChild[i].GetComponent<BulletOne>().Refresh(bulletData);
        }
        // Entries past the config length are hidden.
        for (int i = arrConfig.Length; i < arrChild.Count; i++)
        {
            arrChild[i].gameObject.SetActive(false);
        }
    }
    //刷新加技能点
    public void OnAddJiNeng(bullet bulletData)
    {
        List<Transform> arr;
        // IsFuZhu selects the support list; otherwise the cannon list is used. Only active entries
        // are refreshed.
        if (bulletData.IsFuZhu)
        {
            arr = this.arrFuZhu;
        }
        else
        {
            arr = this.arrBullet;
        }
        for (int i = 0; i < arr.Count; i++)
        {
            Transform trans = arr[i];
            if (trans.gameObject.activeSelf)
            {
                trans.GetComponent<BulletOne>().OnAddRefresh();
            }
        }
        // Bonuses are recomputed first, then the attribute rows and data texts are redrawn, which
        // includes the skill point count.
        App.GameManager.SetAddAttr();
        this.SetAllAttr();
        this.RefreshData();
    }
    //刷新装备
    public void OnEquipChange(bullet bulletData)
    {
        List<Transform> arr;
        if (bulletData.IsFuZhu)
        {
            arr = this.arrFuZhu;
        }
        else
        {
            arr = this.arrBullet;
        }
        for (int i = 0; i < arr.Count; i++)
        {
            Transform trans = arr[i];
            if (trans.gameObject.activeSelf)
            {
                trans.GetComponent<BulletOne>().RefreshEquip();
            }
        }
        App.GameManager.SetAddAttr();
        this.SetAllAttr();
    }

    protected override void myClick(string btnTag, GameObject obj)
    {
        switch (btnTag)
        {
            case "StartGame":
                // The game starts at the saved level inside the closeUI2 callback.
                App.UiControl.closeUI2(this.gameObject, () => {
                    App.GameManager.StartGame(App.gameData.level);
                });
                break;
            case "close":
                App.UiControl.closeUI(this.gameObject, null);
                break;
            case "tuPo":
                this.effect.Play();
                // Shards are paid at the current requirement before the star rises. Mathf.Min caps
                // the star at tuPoMax.
                App.gameData.playerSuiPian -= App.GameManager.GetNeedSuiPian();
                App.gameData.playerStar = Mathf.Min(App.gameData.playerStar + 1, App.GameManager.tuPoMax);
                App.GameManager.SetFixAttr();
                // SetFixAttr runs first, then playerFixAttr is reread so the rows show the new
                // fixed values.
                this.attr = App.GameManager.playerFixAttr;
                OnToggle("paoDan");
                this.RefreshAll();
                break;
            case "showLevel":
                App.UiControl.showUI(UiEnum.LevelUI, null);
                break;
            default:
                Debug.Log("点击了" + btnTag + "未处理");
                break;
        }
    }

    public void OnToggle(Toggle toggle)
    {
        // Calls where the toggle is off are ignored, so only the toggle being switched on plays
        // the sound and switches page.
        if (toggle.isOn == false) return;
        App.AudioManage.PlayEffect(EffectRes.butten);
        // The toggle's GameObject name doubles as the page tag, so it must be "paoDan" or "fuZhu".
        string btnTag = toggle.name;
        OnToggle(btnTag);
    }
    private void OnToggle(string btnTag)
    {
        this.pageNameNow = btnTag;
        switch (btnTag)
        {
            case "paoDan":
                this.pagePao.SetActive(true);
                this.pageFuZhu.SetActive(false);
                string[]  arr = App.GameManager.GetArrPao(App.gameData.tankId);
                this.RefreshPage(arr, this.arrBullet, this.pagePaoContent);
                break;
            case "fuZhu":
                this.pagePao.SetActive(false);
                this.pageFuZhu.SetActive(true);

                string[] arr2 = App.GameManager.GetArrFuZhu(App.gameData.tankId);
                this.RefreshPage(arr2, this.arrFuZhu, this.pageFuZhuContent);
                break;
            default:
                Debug.Log("点击了" + btnTag + "未处理");
                break;
        }
    }
}
