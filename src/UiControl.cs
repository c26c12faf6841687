/*
 * Shows and hides UI panels under the scene's UIContent, and parks hidden panels under a UIRecycle
 * object created at construction, so App.BaseScene must exist first. showUI and closeUI fade a
 * dark mask on child 0 and scale child 1 with a back ease. showUI2 and closeUI2 fade the whole
 * panel through a CanvasGroup. Each show that goes ahead raises UIShowingCount and each finished
 * close lowers it, floored at 0, so UIIsShow reports whether any panel is counted as open.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class UiControl
{
    private Transform UIRecycle;
    private Transform UIContent;

    /// <summary>
    /// Set true when a show or close tween starts and false when one completes; with overlapping
    /// tweens, the first one to finish clears it.
    /// </summary>
    public bool UIIsPlayAnction;

    //记录显示了几次
    private int UIShowingCount;

    public UiControl()
    {
        var UItra = new GameObject("UIRecycle");
        UItra.transform.SetParent(App.BaseScene.UIContent, false);
        this.UIContent = App.BaseScene.UIContent;
        this.UIRecycle = UItra.transform;
    }

    public bool UIIsShow
    {
        get
        {
            return UIShowingCount > 0;
        }
    }

    /// <summary>
    /// Tweens a local float from 'from' to 'to' over time seconds, after delayTime, and hands each
    /// value to anction; cb runs at the end if given. For example, 0 to 1 over 0.1s passes eased
    /// values between 0 and 1.
    /// </summary>
    public void doTweenTool(float from, float to, float time, Action<float> anction,
        float delayTime = 0, Action cb = null, Ease ease = Ease.InSine)
    {
        float itween = from;
        DOTween.To(() => itween, x => itween = x, to, time)
            .OnUpdate(() => { anction(itween); })
            .SetDelay(delayTime)
            .SetEase(ease)
            .OnComplete(() => { if (cb != null) cb(); });
    }

    public void showUIImmediately(string uiName)
    {
        GameObject obj = App.BaseScene.getUIPrefab(uiName);
        // An already active panel is neither reparented nor counted again, so showing it twice
        // counts once.
        if (obj.activeSelf) return;

        obj.transform.SetParent(this.UIContent, false);
        UIShowingCount++;
        obj.SetActive(true);
    }

    public void showUI(string uiName, Action cb = null, float delayTime = 0)
    {
        GameObject obj = App.BaseScene.getUIPrefab(uiName);
        if (obj.activeSelf) { return; }
        showUIAnction(obj, cb, delayTime);
    }

    public void showUI(GameObject obj, Action cb = null, float delayTime = 0)
    {
        if (obj.activeSelf) { return; }
        showUIAnction(obj, cb, delayTime);
    }

    /// <summary>
    /// Requires an Image on child 0, used as the background mask, and a RectTransform on child 1
    /// holding the content.
    /// </summary>
    private void showUIAnction(GameObject obj, Action cb, float delayTime)
    {
        obj.transform.SetParent(this.UIContent, false);
        Image colorMask = obj.transform.GetChild(0).GetComponent<Image>();
        // The mask starts fully transparent and fades to 80% black over 0.4s after the same delay
        // as the scale tween, so both finish together.
        colorMask.color = new Color(0, 0, 0, 0);
        colorMask.DOColor(new Color(0, 0, 0, 0.8f), 0.4f).SetDelay(delayTime);
        UIShowingCount++;
        obj.SetActive(true);
        this.UIIsPlayAnction = true;
        //设置ui动画
        RectTransform uiContent = obj.transform.GetChild(1).GetComponent<RectTransform>();
        // Content grows from zero scale to full size; OutBack overshoots slightly before settling,
        // and cb runs only when this scale tween ends.
        uiContent.localScale = Vector3.zero;
        uiContent.DOScale(Vector3.one, 0.4f)
            .SetEase(Ease.OutBack)
            .OnComplete(() => { this.UIIsPlayAnction = false; if (cb != null) cb(); }).SetDelay(delayTime);
    }

    public void closeUI(string uiName, Action cb = null)
    {
        GameObject obj = App.BaseScene.getUIPrefab(uiName);
        closeUIAnction(obj, cb);
    }

    public void closeUI(GameObject obj, Action cb = null)
    {
        closeUIAnction(obj, cb);
    }

    private void closeUIAnction(GameObject obj, Action cb = null)
    {
        // The mask fades over 0.6s, but the panel is deactivated when the 0.4s scale tween ends,
        // so the last part of the fade is not seen.
        obj.transform.GetChild(0).GetComponent<Image>().DOColor(new Color(0, 0, 0, 0), 0.6f);
        this.UIIsPlayAnction = true;
        obj.transform.GetChild(1).GetComponent<RectTransform>().DOScale(Vector3.zero, 0.4f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                this.UIIsPlayAnction = false;
                obj.SetActive(false);
                // Hidden panels move under UIRecycle; the next show reparents them to UIContent.
                obj.transform.SetParent(this.UIRecycle, false);
                UIShowingCount--;
                // The floor keeps the count at 0 when a panel that was never counted gets closed,
                // for example when it is closed twice.
                if (UIShowingCount < 0) UIShowingCount = 0;
                if (cb != null) cb();
            });
    }


    public void showUI2(string uiName, Action cb = null, float delayTime = 0)
    {
        GameObject obj = App.BaseScene.getUIPrefab(uiName);
        if (obj.activeSelf) { return; }

        obj.transform.SetParent(this.UIContent, false);
        UIShowingCount++;
        obj.SetActive(true);
        this.UIIsPlayAnction = true;

        // The CanvasGroup is added on first use and reused afterwards; its alpha fades the panel
        // and all its children together.
        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }

        obj.GetComponent<CanvasGroup>().alpha = 0;
        // Fades in over 0.1s after delayTime; this style uses no scale tween and no mask.
        this.doTweenTool(0, 1f, 0.1f, (x) =>
           {
               obj.GetComponent<CanvasGroup>().alpha = x;
           }, delayTime,
           () =>
           {
               this.UIIsPlayAnction = false;
               cb?.Invoke();
           }, Ease.InSine);
    }


    public void closeUI2(GameObject obj, Action cb = null)
    {
        closeUI2Anction(obj, cb);
    }

    public void closeUI2(string uiName, Action cb = null)
    {
        GameObject obj = App.BaseScene.getUIPrefab(uiName);
        closeUI2Anction(obj, cb);
    }

    private void closeUI2Anction(GameObject obj, Action cb = null)
    {
        // No active check is made here, so closing an already hidden panel still lowers the count;
        // it is clamped at 0 with an error log.
        this.UIIsPlayAnction = true;

        if (obj.GetComponent<CanvasGroup>() == null)
        {
            obj.AddComponent<CanvasGroup>();
        }

        CanvasGroup cg = obj.GetComponent<CanvasGroup>();
        this.doTweenTool(1, 0, 0.1f, (x) =>
        {
            cg.alpha = x;
        }, 0, () =>
        {
            this.UIIsPlayAnction = false;
            obj.SetActive(false);
            this.UIShowingCount--;
            if (this.UIShowingCount < 0)
            {
                Debug.LogError("ui显示次数小于0？？？");
                this.UIShowingCount = 0;
            }
            obj.transform.SetParent(this.UIRecycle, false);
            if (cb != null) cb();
        }, Ease.InSine);
    }
}
