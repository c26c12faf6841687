/*
 * A list item created by ScrollTool. init stores a reference to the owning list, and the refresh,
 * scale and close methods have empty bodies.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class skinChildOne : MonoBehaviour
{
	public void init(int index, ScrollTool scrollTool)
	{
		this.scrollTool = scrollTool;
	}

	public void refresh()
	{
	}

	public void refresh(int toIndex, int chooseIndex)
	{
	}

	public void refreshScale(float scale)
	{
	}

	public void close()
	{
	}

	private ScrollTool scrollTool;
}
