/*
 * Shows a number string as a centered row of sprite digits. setNum uses the children as digit
 * slots, cloning the "numOne" child when more slots are needed. It spaces the digits fontWidth
 * apart around the center and hides any unused children. When the row is wider than maxWidth, it
 * shrinks the x and z scale. Digit sprites load from Resources/number by character and are cached
 * in imgPool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ImgNumberTool : MonoBehaviour
{
    [Tooltip("最大宽度")]
    public float maxWidth = 1;
    [Tooltip("字的大小，这个不好确定")]
    public float fontWidth = 0.25f;
    Dictionary<string, Sprite> imgPool = new Dictionary<string, Sprite>();
    /// <summary>
    /// The scale used when the row fits; shrinking multiplies x and z of this value and keeps y.
    /// </summary>
    public Vector3 initScale = new Vector3(1, 1, 1);
    private string strNum;
    public string numbersd;
    GameObject numOne;
    public void setNum(string number)
    {
        // An unchanged string skips the whole layout pass.
        if (strNum == number) return;
        if (numOne == null)
            numOne = transform.Find("numOne").gameObject;
        strNum = number;
        var len = strNum.Length;
        for (int i = 0; i < len; i++)
        {
            if (i >= transform.childCount)
            {
                // A clone is appended as the last child, and since i equals the child count here,
                // GetChild(i) just below returns it.
                Instantiate(numOne, transform);
            }
            var temp = transform.GetChild(i);
            float x;
            // With fontWidth 0.25, four digits sit at -0.375, -0.125, 0.125 and 0.375. Three
            // digits sit at -0.25, 0 and 0.25.
            if (len % 2 == 0)
                x = (i - len / 2) * fontWidth + fontWidth / 2;
            else
                x = (i - len / 2) * fontWidth;
            temp.gameObject.SetActive(true);
            setImg(temp, strNum.Substring(i, 1));
            temp.localPosition = new Vector3(x, temp.localPosition.y, temp.localPosition.z);
        }
        for (int i = len; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        if (len * fontWidth > maxWidth)
        {
            // Six digits at 0.25 make a width of 1.5. With maxWidth 1, x and z are scaled by 1 /
            // 1.5, about 0.667.
            var temp = initScale * (maxWidth / (len * fontWidth));
            transform.localScale = new Vector3(temp.x, initScale.y, temp.z);
        }
        else
            transform.localScale = initScale;
    }

    void setImg(Transform numOne, string num)
    {
        if (!imgPool.ContainsKey(num))
        {
            // Every character, including signs or dots, needs a sprite of the same name. A missing
            // one is cached as null and shown as blank.
            imgPool[num] = Resources.Load<Sprite>("number/" + num);
        }
        numOne.GetComponent<SpriteRenderer>().sprite = imgPool[num];
    }
}
