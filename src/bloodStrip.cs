/*
 * Health bar that sets hpImg's fill to current over max hp, at double size when isBig.
 */
using UnityEngine;
using UnityEngine.UI;
public class bloodStrip : Base
{

    private float maxHp;
    public Image hpImg;
    public void InitHp(float hp, bool isBig)
    {
        if (isBig)
        {
            hpImg.transform.localScale = 2 * Vector3.one;
        }
        else
        {
            hpImg.transform.localScale = Vector3.one;
        }
        maxHp = hp;
        hpImg.fillAmount = 1;

    }
    public void SetHp(float hp)
    {
        if (hp < 0)
        {
            return;
        }
        // Example: max 10 and hp 4 give a fill of 0.4.
        hpImg.fillAmount = hp / maxHp;
    }
}
