/*
 * Runs a shop panel for three ad-gated rewards and for spending huoJian on ability items and
 * coins. Each reward pairs a remaining-count field with a timestamp in App.gameData. RefreshData
 * refills a count once GameManager reports that its timestamp's wait is over, and Refresh then
 * draws button states and texts from those fields. Update keeps the countdown texts live while a
 * count is at zero, and reruns both methods when the wait ends. Clicks change counts, timestamps
 * and currencies, then call Refresh so the panel matches the new data.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShangDianUI : BaseUI
{
    public Text xinHaoLeftMianFei;
    public Text getXinHaoTextMianFei;
    public Transform adBtnGetXinHaoMianFei;

    public Text xinHaoLeft;
    public Transform adBtnGetXinHao;
    public Text adGetXinHaoText;
    public Text getXinHaoText;

    public Transform adBtnNengLiDian;
    //ad购买能力点按钮文本
    public Text adNengLiDianText;

    public Transform nengLiKongTou;
    public Transform eWaiNengLi;
    public Transform nengLiTuPo;
    public Transform nengLiChongZhi;

    public Transform jinBi1;
    public Transform jinBi2;
    public Transform jinBi3;

    void OnEnable()
    {
        // RefreshData runs first so that counts whose wait has passed are refilled before Refresh
        // reads them.
        this.RefreshData();
        Refresh();
    }
    public void Refresh()
    {
        // For each reward, setState receives the inverse of availability. The text shows the claim
        // label while claims remain, and otherwise the time left, computed from the stored
        // timestamp.
        bool isCanGetMianFei = App.gameData.xinHaoAdLeftmianfei > 0;
        this.setState(this.adBtnGetXinHaoMianFei, !isCanGetMianFei);
        this.getXinHaoTextMianFei.text = isCanGetMianFei ? "免费领取" : App.GameManager.GetLeftTimeStr(App.gameData.adXinHaomianfei);
        this.xinHaoLeftMianFei.text = String.Format("今日剩余免费次数：{0}", App.gameData.xinHaoAdLeftmianfei);

        bool isCanGet = App.gameData.xinHaoAdLeft > 0;
        this.setState(this.adBtnGetXinHao, !isCanGet);
        this.adGetXinHaoText.text = isCanGet ? "免费领取" : App.GameManager.GetLeftTimeStr(App.gameData.adXinHao);
        this.xinHaoLeft.text = String.Format("今日剩余免费次数：{0}", App.gameData.xinHaoAdLeft);

        bool isCanNenglidian = App.gameData.adNengLiLeft > 0;
        this.setState(this.adBtnNengLiDian, !isCanNenglidian);
        this.adNengLiDianText.text = isCanNenglidian ? "免费领取" : App.GameManager.GetLeftTimeStr(App.gameData.adNengLi);

        // Ability items and jinBi1 cost 10 huoJian, jinBi2 costs 25 and jinBi3 costs 40, matching
        // the deductions in myClick. With huoJian 30, only jinBi3 gets true (30 < 40).
        int huoJian = App.gameData.huoJian;
        this.setState(this.nengLiKongTou, huoJian < 10);
        this.setState(this.eWaiNengLi, huoJian < 10);
        this.setState(this.nengLiTuPo, huoJian < 10);
        this.setState(this.nengLiChongZhi, huoJian < 10);

        this.setState(this.jinBi1, huoJian < 10);
        this.setState(this.jinBi2, huoJian < 25);
        this.setState(this.jinBi3, huoJian < 40);
    }
    /// <summary>
    /// Refills counts to fixed caps rather than adding to them: one free claim, five ad claims and
    /// two ad ability claims. Each refill happens only when GetLeftTimeCan accepts that reward's
    /// timestamp.
    /// </summary>
    public void RefreshData()
    {
        //新手ad领取心的次数
        if (App.GameManager.GetLeftTimeCan(App.gameData.adXinHaomianfei))
        {
            App.gameData.xinHaoAdLeftmianfei = 1;
        }
        if (App.GameManager.GetLeftTimeCan(App.gameData.adXinHao))
        {
            App.gameData.xinHaoAdLeft = 5;
        }
        if (App.GameManager.GetLeftTimeCan(App.gameData.adNengLi))
        {
            App.gameData.adNengLiLeft = 2;
        }
    }
    void Update()
    {
        // Skips the per-frame work when this object itself is inactive.
        if (!this.gameObject.activeSelf) return;
        //心免费领取ad理财
        this.CheckOne(getXinHaoTextMianFei, App.gameData.xinHaoAdLeftmianfei, App.gameData.adXinHaomianfei);
        //心ad理财
        this.CheckOne(adGetXinHaoText, App.gameData.xinHaoAdLeft, App.gameData.adXinHao);

        //能力点ad理财
        this.CheckOne(adNengLiDianText, App.gameData.adNengLiLeft, App.gameData.adNengLi);
    }
    /// <summary>
    /// Acts only while left is zero or below. It rewrites the countdown every frame, and once the
    /// wait is over it refills and redraws. After that the count is positive, so later frames skip
    /// this.
    /// </summary>
    public void CheckOne(Text textCom, int left, double time)
    {
        if (left <= 0)
        {
            textCom.text = App.GameManager.GetLeftTimeStr(time);

            if (App.GameManager.GetLeftTimeCan(time))
            {
                RefreshData();
                Refresh();
            }
        }
    }
    protected override void myClick(string btnTag, GameObject obj)
    {
        switch (btnTag)
        {
            case "adLingQu":
                // The counter, timestamp and 5 huoJian are applied only inside the callback given
                // to ShowRewardedVideo.
                App.ADManager.ShowRewardedVideo(()=> {
                    App.gameData.xinHaoAdLeft -= 1;
                    // Storing the current time as an OLE Automation date restarts the wait that
                    // RefreshData and CheckOne test.
                    App.gameData.adXinHao = DateTime.Now.ToOADate();
                    App.GameManager.ChangeHuoJian(5);
                    this.Refresh();
                });
                break;
            case "adLingQu1":
                // Takes the free claim without an ad. The count and timestamp change the same way
                // as on the ad path.
                App.gameData.xinHaoAdLeftmianfei -= 1;
                App.gameData.adXinHaomianfei = DateTime.Now.ToOADate();
                App.GameManager.ChangeHuoJian(5);
                this.Refresh();
                break;
            case "adNengLiKongTou":
                App.ADManager.ShowRewardedVideo(()=> {
                    App.gameData.adNengLiLeft -= 1;
                    App.gameData.adNengLi = DateTime.Now.ToOADate();
                    // Random.Range with int bounds excludes the upper bound, so this grants 1 to 3
                    // points.
                    int nengLiDian = UnityEngine.Random.Range(1, 4);
                    App.GameManager.ChangeJiNengDian(nengLiDian);
                    this.Refresh();
                });
                break;
            case "jiNengKongTou":
                // Each purchase deducts its price from huoJian, grants its item through
                // GameManager, then redraws so that button states follow the new balance.
                App.GameManager.ChangeHuoJian(-10);
                int nengLiDian1 = UnityEngine.Random.Range(1, 4);
                App.GameManager.ChangeJiNengDian(nengLiDian1);
                this.Refresh();
                break;
            case "eWaiNengLiDian":
                App.GameManager.ChangeHuoJian(-10);
                App.GameManager.ChangeJiNengDian(1);
                this.Refresh();
                break;
            case "nengLiTuPo":
                App.GameManager.ChangeHuoJian(-10);
                App.GameManager.ChangeTuPoDian(1);
                this.Refresh();
                break;
            case "nengLichongZhi":
                App.GameManager.ChangeHuoJian(-10);
                App.GameManager.ChangeChongZhiDian(1);
                this.Refresh();
                break;
            case "jinBi1":
                App.GameManager.ChangeHuoJian(-10);
                App.GameManager.ChangeCoin(1000, true);
                this.Refresh();
                break;
            case "jinBi2":
                App.GameManager.ChangeHuoJian(-25);
                App.GameManager.ChangeCoin(3000, true);
                this.Refresh();
                break;
            case "jinBi3":
                App.GameManager.ChangeHuoJian(-40);
                App.GameManager.ChangeCoin(5000, true);
                this.Refresh();
                break;
            default:
                Debug.Log("点击了" + btnTag + "未处理");
                break;
        }
    }

}
