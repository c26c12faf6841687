/*
 * Shows one tube card and keeps the ShiGuanData it displays. Refresh loads sprites by path from
 * the data's image name, slot and quality, and reads the cost from the soldierLevel config entry
 * for that quality. It fills one attribute row per entry in addAttr. HidAll shows a dark
 * placeholder instead, and a click stores this card on GameManager before opening the swap UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShiGuanOne : BaseUI
{

    public Image icon;
    public Image weiZhi;
    public Image pingZhi;
    public Text costText;
    public Text nameText;

    public List<Transform> arrShuXing = new List<Transform>();

    public ShiGuanData shiGuanData;

    public void Refresh(ShiGuanData data)
    {
        shiGuanData = data;
        icon.sprite = Resources.Load<Sprite>("shiGuan/" + data.imgUrl);
        icon.SetNativeSize();
        weiZhi.sprite = Resources.Load<Sprite>("shiGuan/icon-" + (int)data.weiZhi);
        pingZhi.sprite = Resources.Load<Sprite>("shiGuan/pingZhi" + (int)data.pingZhi);
        // The quality's integer value indexes soldierLevel, so the config needs an entry for every
        // quality in use.
        costText.text = MyJson.config.soldierLevel[(int)data.pingZhi].coin.ToString();
        nameText.text = data.mingZi;

        // Rows beyond addAttr.Count are hidden. With three rows and one entry, rows 1 and 2 are
        // hidden.
        for (int i = 0; i < this.arrShuXing.Count; i++)
        {
            if (i < data.addAttr.Count)
            {
                this.arrShuXing[i].gameObject.SetActive(true);
                this.SetAttrOne(this.arrShuXing[i], data.addAttr[i]);
            }
            else
            {
                this.arrShuXing[i].gameObject.SetActive(false);
            }
        }
    }
    public void HidAll(ShiGuanWeiZhi weiZhiEnum, ShiGuanPinZhi pinZhiEnum)
    {
        for (int i = 0; i < this.arrShuXing.Count; i++)
        {
            this.arrShuXing[i].gameObject.SetActive(false);
        }

        // costText is left unchanged here; only the icon, frames, rows and name change.
        icon.sprite = Resources.Load<Sprite>("shiGuan/heiSe");
        icon.SetNativeSize();
        weiZhi.sprite = Resources.Load<Sprite>("shiGuan/icon-" + (int)weiZhiEnum);
        pingZhi.sprite = Resources.Load<Sprite>("shiGuan/pingZhi" + (int)pinZhiEnum);
        nameText.text = "";

    }
    private void SetAttrOne(Transform obj, Dictionary<ToolEnum, float> attr)
    {
        foreach (var item in attr)
        {
            obj.GetComponent<Text>().text = App.GameManager.GetNameByToolEnum(item.Key, item.Value);
        }
    }
    protected override void myClick(string btnTag, GameObject obj)
    {
        if (btnTag == "showHuan")
        {
            // Set before showUI, so the card is already stored in clickShiGuan when HuanShiGuanUI
            // is shown.
            App.GameManager.clickShiGuan = this;
            App.UiControl.showUI(UiEnum.HuanShiGuanUI, null);
        }
        else
        {
            Debug.Log("点击了" + btnTag + "未处理");
        }
    }
}
