/*
 * Fits a canvas to the screen. Awake stores the screen size in static fields and compares its
 * aspect ratio with the 852×1386 design ratio. It sets the CanvasScaler to match height on wider
 * screens and width on narrower ones, then moves each listed UI node vertically through
 * SiPeiUiNode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShiPei1 : MonoBehaviour
{
	private void Awake()
	{
		ShiPei1.device_width = Screen.width;
		ShiPei1.device_height = Screen.height;
		float standardRatio = ShiPei1.standard_width / ShiPei1.standard_height;
		float deviceRatio = ShiPei1.device_width / ShiPei1.device_height;
		if (deviceRatio < standardRatio)
		{
			// A screen narrower than the design ratio sets adjustor above 0. For example,
			// 1080×2400 gives 0.45, which is below 0.615, so width is matched.
			this.adjustor = standardRatio / deviceRatio;
		}
		CanvasScaler scaler = base.transform.GetComponent<CanvasScaler>();
		if (this.adjustor == 0f)
		{
			scaler.matchWidthOrHeight = 1f;
		}
		else
		{
			scaler.matchWidthOrHeight = 0f;
		}
		this.arrSiPeinode.ForEach(delegate(GameObject one)
		{
			ShiPei1.SiPeiUiNode(one);
		});
	}

	public static void SiPeiUiNode(GameObject uiNode)
	{
		Vector3 localPosition = uiNode.GetComponent<RectTransform>().localPosition;
		// On screens taller than 1386 px, y shrinks by 3% for each full extra design height; for
		// example, 2772 px gives a factor of 0.97. Shorter screens, or a device_height still at 0,
		// give a factor of 1.
		localPosition.y *= 1f + ShiPei1.offsetRate * Mathf.Max(0f, ShiPei1.device_height / ShiPei1.standard_height - 1f);
		uiNode.GetComponent<RectTransform>().localPosition = localPosition;
	}

	private float adjustor;

	public List<GameObject> arrSiPeinode = new List<GameObject>();

	public static float standard_width = 852f;

	public static float standard_height = 1386f;

	public static float device_width = 0f;

	public static float device_height = 0f;

	public static float offsetRate = -0.03f;
}
