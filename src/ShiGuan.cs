/*
 * Drives a panel showing the tank's attributes, a row of offered tube cards, four equip slots and
 * three tactic pages. OnEnable registers the panel on GameManager and takes the fixed attributes.
 * RefreshAll then redraws the buttons, attribute rows, offered cards, slots and tactic buttons
 * from App.gameData. The slots show the dictionary in dicdicShiGuan selected by zhanShuIndex, so
 * switching tactic changes which equipped tubes appear. Offered cards live in listShiGuan and are
 * regenerated through GameManager when the list is empty, or on a paid or ad refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShiGuan : BaseUI
{
    /// <summary>
    /// Attribute rows. Element 0 is the template that SetAttrOne clones when it needs more rows, so
    /// at least one row must be assigned.
    /// </summary>
    public List<Transform> arrAttr = new List<Transform>();
    /// <summary>
    /// Card slots, each carrying a ShiGuanOne. Their count sets how many cards ShengChengShiGuan
    /// generates.
    /// </summary>
    public List<Transform> arrShiGuan = new List<Transform>();

    private TankAttr attr;

    //放试管的四个位置
    public GameObject pao;
    public GameObject jaShiYuan;
    public GameObject cheZhang;
    public GameObject danYao;

    //战术页的三个button
    public Transform zhanShuYe1;
    public Transform zhanShuYe2;
    public Transform zhanShuYe3;

    //刷新按钮
    public GameObject shuaXinBtn;
    public GameObject adShuaXinBtn;
    public Text leftText;

    void OnEnable()
    {
        // Registration on GameManager happens only on the first enable, while attr is still unset.
        if (attr == null)
        {
            App.GameManager.ShiGuan = this;
        }
        // Reread on each enable so the fixed column reflects the current playerFixAttr.
        attr = App.GameManager.playerFixAttr;
        this.RefreshAll();
    }
    public void RefreshAll()
    {
        this.RefreshBtn();
        this.SetAllAttr();
        this.RefreshShiGuan();
        this.RefreshWeiZhi();
        this.RefreshZhanShuBtn();
    }
    public void RefreshBtn()
    {
        // At a count of zero, the ad refresh button replaces the normal one. With a count of 2,
        // leftText shows "x2".
        bool left = App.gameData.refreshLeftCount > 0;
        shuaXinBtn.SetActive(left);
        adShuaXinBtn.SetActive(!left);
        leftText.text = "x" + App.gameData.refreshLeftCount;
    }
    //刷新战术按钮
    public void RefreshZhanShuBtn()
    {
        zhanShuYe1.GetChild(1).gameObject.SetActive(App.gameData.zhanShuIndex == 0);//当前解锁的按钮会显示红框
        zhanShuYe2.GetChild(0).gameObject.SetActive(App.gameData.zhanShu2Open);//金色按钮隐藏图标
        // ChangeImgTool frame 0 is used when the page is unlocked, and frame 1 while it is locked.
        zhanShuYe2.GetComponent<ChangeImgTool>().changImg(App.gameData.zhanShu2Open ? 0 : 1);//金色按钮
        zhanShuYe2.GetChild(1).gameObject.SetActive(App.gameData.zhanShuIndex == 1);//当前解锁的按钮会显示红框

        zhanShuYe3.GetChild(0).gameObject.SetActive(App.gameData.zhanShu3Open);//金色按钮隐藏图标
        zhanShuYe3.GetComponent<ChangeImgTool>().changImg(App.gameData.zhanShu3Open ? 0 : 1);//金色按钮
        zhanShuYe3.GetChild(1).gameObject.SetActive(App.gameData.zhanShuIndex == 2);//当前解锁的按钮会显示红框

    }

    //设置所有属性
    public void SetAllAttr()
    {
        TankAttr addAttr = App.GameManager.playerAddAttr;
        // Indices 0 to 9 fix which row each attribute uses. The fixed value comes from attr and
        // the bonus from playerAddAttr.
        this.SetAttrOne(0, ToolEnum.HP, attr.HP, addAttr.HP);
        this.SetAttrOne(1, ToolEnum.ATT, attr.ATT, addAttr.ATT);
        this.SetAttrOne(2, ToolEnum.DEF, attr.DEF, addAttr.DEF);
        this.SetAttrOne(3, ToolEnum.SPD, attr.SPD, addAttr.SPD);

        this.SetAttrOne(4, ToolEnum.ISA, attr.ISA, addAttr.ISA);
        this.SetAttrOne(5, ToolEnum.CRT, attr.CRT, addAttr.CRT);
        this.SetAttrOne(6, ToolEnum.CDMG, attr.CDMG, addAttr.CDMG);
        this.SetAttrOne(7, ToolEnum.RNG, attr.RNG, addAttr.RNG);

        this.SetAttrOne(8, ToolEnum.CDSP, attr.CDSP, addAttr.CDSP);
        this.SetAttrOne(9, ToolEnum.RHP, attr.RHP, addAttr.RHP);
    }
    //设置一个属性
    private void SetAttrOne(int index, ToolEnum toolEnum, float fixAttr, float addAttr)
    {
        string addStr;
        // Rows grow on demand: a missing index gets a clone of row 0 under the same parent. Only
        // one row is added per call, so indices must arrive in order, as SetAllAttr passes them.
        if (index >= arrAttr.Count)
        {
            Transform tempobj = Instantiate(arrAttr[0]);
            tempobj.SetParent(arrAttr[0].parent, false);
            arrAttr.Add(tempobj);
        }
        Transform tran = arrAttr[index];
        tran.GetChild(0).GetComponent<Text>().text = App.GameManager.GetNameByToolEnum(toolEnum, fixAttr);

        // Positive bonuses get a leading "+". A zero or negative bonus gets no added sign, so 0
        // shows bare.
        addStr = addAttr > 0 ? "+" : "";
        tran.GetChild(1).GetComponent<Text>().text = addStr + App.GameManager.GetNameByToolEnum2(toolEnum, addAttr);
    }

    public void RefreshWeiZhi()
    {
        // All four slots are cleared first, so slots absent from the current tactic's dictionary
        // keep the empty fram0 frame.
        this.RestWeiZhiOne(this.pao);
        this.RestWeiZhiOne(this.jaShiYuan);
        this.RestWeiZhiOne(this.danYao);
        this.RestWeiZhiOne(this.cheZhang);
        foreach (var item in App.gameData.dicdicShiGuan[App.gameData.zhanShuIndex])
        {
            switch (item.Key)
            {
                case ShiGuanWeiZhi.pao:
                    this.RefreshWeiZhiOne(this.pao, item.Value);
                    break;
                case ShiGuanWeiZhi.jaShiYuan:
                    this.RefreshWeiZhiOne(this.jaShiYuan, item.Value);
                    break;
                case ShiGuanWeiZhi.danYao:
                    this.RefreshWeiZhiOne(this.danYao, item.Value);
                    break;
                case ShiGuanWeiZhi.cheZhang:
                    this.RefreshWeiZhiOne(this.cheZhang, item.Value);
                    break;
            }
        }
    }

    public void RestWeiZhiOne(GameObject weiZhiOne)
    {
        weiZhiOne.GetComponent<Image>().sprite = Resources.Load<Sprite>("shiGuan/fram0");
        weiZhiOne.transform.GetChild(1).gameObject.SetActive(false);
    }
    //在放试管的四个位置上刷新一个
    public void RefreshWeiZhiOne(GameObject weiZhiOne, ShiGuanData shiGuanData)
    {
        // The frame sprite is chosen by the quality's integer value; for example, quality 2 loads
        // "shiGuan/fram2". Child 1 is shown and given the tube's image.
        weiZhiOne.GetComponent<Image>().sprite = Resources.Load<Sprite>("shiGuan/fram" + (int)shiGuanData.pingZhi);
        weiZhiOne.transform.GetChild(1).gameObject.SetActive(true);
        weiZhiOne.transform.GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("shiGuan/" + shiGuanData.imgUrl);
    }

    private void RefreshShiGuan()
    {
        // An empty list means no offer exists yet, so a fresh set is generated and drawn instead.
        if (App.gameData.listShiGuan.Count == 0)
        {
            ShengChengShiGuan();
            return;
        }
        // Requires listShiGuan to hold no more entries than arrShiGuan has slots. Unused slots are
        // hidden by the next loop.
        for (int i = 0; i < App.gameData.listShiGuan.Count; i++)
        {
            ShiGuanData data = App.gameData.listShiGuan[i];
            arrShiGuan[i].GetComponent<ShiGuanOne>().Refresh(data);
            arrShiGuan[i].gameObject.SetActive(true);
        }
        for (int i = App.gameData.listShiGuan.Count; i < arrShiGuan.Count; i++)
        {
            arrShiGuan[i].gameObject.SetActive(false);
        }
    }
    private void ShengChengShiGuan()
    {
        // Replaces the whole offer with one new card per slot, so a refresh discards all previous
        // cards.
        App.gameData.listShiGuan = new List<ShiGuanData>();
        for (int i = 0; i < arrShiGuan.Count; i++)
        {
            ShiGuanData shiGuanData = App.GameManager.CreatorShiGuanData();
            App.gameData.listShiGuan.Add(shiGuanData);
            arrShiGuan[i].GetComponent<ShiGuanOne>().Refresh(shiGuanData);
            arrShiGuan[i].gameObject.SetActive(true);
        }
    }
    protected override void myClick(string btnTag, GameObject obj)
    {
        switch (btnTag)
        {
            case "shuaXin":
                // This button is reachable only while the count is above zero, because RefreshBtn
                // hides it at zero.
                App.gameData.refreshLeftCount -= 1;
                this.ShengChengShiGuan();
                this.RefreshBtn();
                break;
            case "adShuaXin":
                App.ADManager.ShowRewardedVideo(()=> {
                    // The ad grant is added and one refresh is spent at once. If adAddRefresh were
                    // 3, a count of 0 would end at 2.
                    App.gameData.refreshLeftCount += App.GameManager.adAddRefresh;
                    App.gameData.refreshLeftCount -= 1;
                    this.ShengChengShiGuan();
                    this.RefreshBtn();
                });
                break;
            case "zhanShu1":
                App.gameData.zhanShuIndex = 0;
                // SetAddAttr runs before RefreshAll so the bonus column and the slots read the
                // newly selected tactic.
                App.GameManager.SetAddAttr();
                this.RefreshAll();
                break;
            case "zhanShu2":
                if (App.gameData.zhanShu2Open)
                {
                    App.gameData.zhanShuIndex = 1;
                    App.GameManager.SetAddAttr();
                    this.RefreshAll();
                }
                else
                {
                    // A locked page is unlocked by the ad, but the selected tactic stays as it was
                    // until the page is clicked again.
                    App.ADManager.ShowRewardedVideo(()=> {
                        App.gameData.zhanShu2Open = true;
                        this.RefreshZhanShuBtn();
                    });
                }
                break;
            case "zhanShu3":
                if (App.gameData.zhanShu3Open)
                {
                    App.gameData.zhanShuIndex = 2;
                    App.GameManager.SetAddAttr();
                    this.RefreshAll();
                }
                else
                {
                    App.ADManager.ShowRewardedVideo(()=> {
                        App.gameData.zhanShu3Open = true;
                        this.RefreshZhanShuBtn();
                    });
                }
                break;
            default:
                Debug.Log("点击了" + btnTag + "未处理");
                break;
        }
    }
}
