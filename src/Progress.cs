/*
 * Shows progress toward a maximum on a fill image and a caption, either at once or animated with a
 * DOTween tween. ScrollTo and ScrollToType2 both go through jumpScoreEffect. It tweens a local
 * float, passes each value to a refresh method, and on completion sets the exact final value and
 * runs the optional callback. The first style shows "value/max" and the second a whole percentage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour
{
    //进度条
    public Image progressImg;

    //下方进度显示文本
    public Text progressText;

    public void refresh(float value, float max)
    {
        progressImg.fillAmount = value / max;
        // The caption is capped at max and truncated to whole numbers. For example, value 120 with
        // max 100 shows "100/100", and 45.7 shows "45".
        progressText.text = (int)Mathf.Min(value, max) + "/" + (int)max;
    }
    /// <summary>
    /// 进度条X秒内滚动到某个地方
    /// 播放关卡的奖励
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    /// <param name="max"></param>
    /// <param name="time"></param>
    /// <param name="cb"></param>
    public void ScrollTo(float from, float to,float max, float time, float delayTime = 0, System.Action cb = null)
    {
        jumpScoreEffect(from, to, time,
            (x) =>
            {
                refresh(x,max);
            },
            () =>
            {
                refresh(to, max);
                if (cb != null)
                {
                    cb();
                }
            }, delayTime
            );
    }

    public void refreshType2(float value, float max)
    {
        progressImg.fillAmount = value / max;
        // The percentage is truncated: 45.6 of 100 gives 0.456 × 100, shown as "45%".
        progressText.text = (int)(value / max * 100) + "%";
    }

    public void ScrollToType2(float from, float to, float max, float time, float delayTime = 0, System.Action cb = null)
    {
        jumpScoreEffect(from, to, time,
            (x) =>
            {
                refreshType2(x, max);
            },
            () =>
            {
                refreshType2(to, max);
                if (cb != null)
                {
                    cb();
                }
            }, delayTime
            );
    }

    /// <summary>
    /// 通用文本滚动效果
    /// </summary>
    /// <param name="fromScor"></param>
    /// <param name="toScore"></param>
    /// <param name="time"></param>
    /// <param name="anction"></param>
    /// <param name="cb"></param>
    /// <param name="delayTime"></param>
    public void jumpScoreEffect(float fromScor, float toScore, float time, System.Action<float> anction, System.Action cb = null, float delayTime = 0)
    {
        // The tween's getter and setter both capture this local. OnUpdate reads it after each
        // step, so the callback sees every value between the two ends.
        float socreTiao = fromScor;
        Tween tween = DOTween.To(() => (socreTiao), (x) => socreTiao = x, toScore, time).SetDelay(delayTime);
        tween.OnUpdate(() =>
        {
            anction(socreTiao);
        })
         .OnComplete(() =>
         {
             if (cb != null)
             {
                 cb();
             }
         });
    }
}
