/*
 * Turns a button press into a short shrink-and-restore scale tween and then dispatches it by the
 * pressed GameObject's name to the overridable myClick. It also has helpers that count a Text up
 * to a score and grey out a button. A press is dropped while an earlier press is still animating,
 * while the UI controller reports an animation, or while the game manager's interval is above 0.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;
using LitJson;

public class BaseUI:MonoBehaviour
{
    /// <summary>
    /// Set for the whole press tween and cleared only in its final callback, so taps during the 0.2
    /// s animation are ignored.
    /// </summary>
    bool uiBtnIsPrass = false;
    public void onClickNone(GameObject obj)
    {
        if (uiBtnIsPrass) {
            return;
        }
        if (App.UiControl.UIIsPlayAnction)
        {
            return;
        }
        if (App.GameManager.interval > 0) {
            return;
        }
        uiBtnIsPrass = true;
        float duTime = 0.02f;
        RectTransform tranTemp = obj.GetComponent<RectTransform>();
        Vector3 vv = tranTemp.localScale;
        Sequence seq = DOTween.Sequence();
        // Each half lasts 0.02 * 5 = 0.1 s: scale goes to 94% of the scale captured at press time,
        // then back to it.
        Tweener fps = tranTemp.DOScale(vv * 0.94f, duTime * 5).SetEase(Ease.Linear);
        Tweener fpsEnd = tranTemp.DOScale(vv, duTime * 5).SetEase(Ease.Linear);
        seq.Append(fps);
        seq.Append(fpsEnd);

        // The click handler and sound run only after both halves finish, so the handler sees the
        // button at its restored scale.
        seq.AppendCallback(() => {

            myClick(obj.name,obj);
            App.AudioManage.PlayEffect(EffectRes.butten);
            uiBtnIsPrass = false;
        });
    }

    public void ClickByName(string btnTag)
    {
        myClick(btnTag, null);
    }

    /// <summary>
    /// Subclasses override this to handle clicks; calls from ClickByName pass a null GameObject.
    /// </summary>
    protected virtual void myClick(string btnTag, GameObject obj) {

        Debug.Log("点击了" + btnTag+"未处理");
    }
    public void jumpScoreEffect(Text text, float fromScor, float toScore, float time, Action cb = null)
    {
        float socreTiao = fromScor;
        Tweener tween = DOTween.To(()=> socreTiao, x => socreTiao = x, toScore, time).OnUpdate(() => {
            // Rounds up on each update, so counting from 0 to 100 shows 1 almost at once and
            // reaches 100 exactly on the final update.
            text.text = Mathf.Ceil(socreTiao).ToString();

            }).OnComplete(()=> {
                cb?.Invoke();

        });


    }


    public void setState(Transform btn ,bool isGray)
    {
        btn.GetComponent<Button>().interactable = !isGray;
        Image[] allImg;
        allImg = btn.GetComponentsInChildren<Image>();
        for (int j = 0; j < allImg.Length; j++)
        {

            // Every Image under the button, including the button's own, gets the shared gray
            // material loaded from Resources, or a null material to restore the default.
            if (isGray)
            {
                allImg[j].material = Resources.Load<Material>("shader/gray");
            }
            else
            {
                allImg[j].material = null;
            }
        }
    }



}
