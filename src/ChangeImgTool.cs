/*
 * Sets a UI Image to one sprite from a list, chosen by index, and resizes the Image to that
 * sprite's native size. The Image component is fetched on the first call. A negative index leaves
 * it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChangeImgTool : MonoBehaviour
{
    public List<Sprite> arrSprite = new List<Sprite>();
    private Image com;

    public void changImg(int index)
    {
        if (com == null)
        {
            com = GetComponent<Image>();
        }
        if (index < 0)
        {
            return;
        }
        // An index at or past the list's end throws ArgumentOutOfRangeException.
        com.sprite = arrSprite[index];
        com.SetNativeSize();
    }
}
