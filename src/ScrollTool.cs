/*
 * Turns ScrollRect into a one-axis list that fills its content with count copies of a prefab and
 * can move the content to a target at a set speed. Init measures half the viewport along the
 * scroll axis as halfContent. That value is the reference for centring, snapping and scaling the
 * children. A move is requested through ScrollByOffset or _ScrollByOffset, which store a target, a
 * speed and a time limit. Update then steps the content toward the target each frame. When the
 * user is not dragging, OnValueChanged snaps to the child nearest the middle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public sealed class ScrollTool : ScrollRect
{
	public void Init()
	{
		if (base.vertical && base.horizontal)
		{
			// Both axes at once are rejected, because halfContent and all the movement work on a
			// single axis.
			throw new SystemException("only vertical or horizontal!");
		}
		if (base.horizontal)
		{
			this.halfContent = base.GetComponent<RectTransform>().rect.width / 2f;
		}
		else
		{
			this.halfContent = base.GetComponent<RectTransform>().rect.height / 2f;
		}
		this.AddChild();
	}

	public void AddChild()
	{
		GameObject prefab = Resources.Load<GameObject>("Prefab/ElectionChild");
		// count is 21; each child is told its index and given a reference to this list.
		for (int i = 0; i < this.count; i++)
		{
			GameObject child = UnityEngine.Object.Instantiate<GameObject>(prefab);
			child.transform.SetParent(base.content, false);
			skinChildOne one = child.GetComponent<skinChildOne>();
			this.arrSkinChildOne.Add(one);
			one.init(i, this);
		}
	}

	public void RefreshChild(int toIndex, int chooseIndex)
	{
		this.arrSkinChildOne.ForEach(delegate(skinChildOne one)
		{
			one.refresh(toIndex, chooseIndex);
		});
	}

	public void ScrollToIndex(int index, float num)
	{
		if (base.horizontal)
		{
			// The offset puts the child's position at the middle of the viewport, and is clamped
			// at 0 near the start. For example, with halfContent 300, a child at x 500 gives an
			// offset of 200, while a child at x 100 gives 0.
			this.ScrollByOffset(Mathf.Max(0f, base.content.GetChild(index).localPosition.x - this.halfContent), num);
			return;
		}
		Transform child = base.content.GetChild(index);
		// The y value is negated because children further down the content have more negative y.
		this.ScrollByOffset(Mathf.Max(0f, -child.localPosition.y), num);
	}

	private void Update()
	{
		if (this.m_Moving)
		{
			// Only the component of m_Velocity0 for the active axis is used as the per-second
			// speed.
			float step = ((!base.vertical) ? this.m_Velocity0.x : this.m_Velocity0.y) * Time.deltaTime;
			base.content.localPosition = Vector3.MoveTowards(base.content.localPosition, this.m_MoveTargetPosition, step);
			if (Vector3.Distance(base.content.localPosition, this.m_MoveTargetPosition) < 0.001f)
			{
				this.m_Moving = false;
			}
			// The time limit ends the move even if the target has not been reached.
			this.m_MoveTime -= Time.deltaTime;
			if (this.m_MoveTime <= 0f)
			{
				this.m_Moving = false;
			}
		}
	}

	public void ScrollByOffset(float offset, float time)
	{
		Transform transform = base.content.transform;
		if (base.vertical)
		{
			if (time < 0.001f)
			{
				base.content.localPosition = new Vector3(transform.localPosition.x, offset, transform.localPosition.z);
				return;
			}
			float distance = offset - transform.localPosition.y;
			if (Mathf.Abs(distance) < 0.001f)
			{
				this.m_Moving = false;
				return;
			}
			// The speed is chosen so the move takes the given time. For example, content at x -50
			// moving to offset 200 leaves 200 + (-50) = 150 units; over 0.5 s that is 300 units
			// per second.
			float speed = Mathf.Abs(distance / time);
			this.m_Moving = true;
			this.m_Velocity0.y = speed;
			this.m_MoveTargetPosition = new Vector3(transform.localPosition.x, offset, transform.localPosition.z);
			this.m_MoveTime = time;
		}
		else
		{
			if (time < 0.001f)
			{
				base.content.localPosition = new Vector3(-offset, transform.localPosition.y, transform.localPosition.z);
				return;
			}
			float distance = offset + transform.localPosition.x;
			if (Mathf.Abs(distance) < 0.001f)
			{
				this.m_Moving = false;
				return;
			}
			float speed = Mathf.Abs(distance / time);
			this.m_Moving = true;
			this.m_Velocity0.x = speed;
			this.m_MoveTargetPosition = new Vector3(-offset, transform.localPosition.y, transform.localPosition.z);
			this.m_MoveTime = time;
		}
	}

	public void _ScrollByOffset(float offset, float time = 999f)
	{
		Transform transform = base.content.transform;
		if (base.vertical)
		{
			if (time < 0.001f)
			{
				base.content.localPosition = new Vector3(transform.localPosition.x, offset, transform.localPosition.z);
				return;
			}
			if (Mathf.Abs(offset - transform.localPosition.y) < 0.001f)
			{
				this.m_Moving = false;
				return;
			}
			// Here the speed is fixed at 150 units per second, and time only acts as an upper
			// limit on the move.
			int speed = 150;
			this.m_Moving = true;
			this.m_Velocity0.y = speed;
			this.m_MoveTargetPosition = new Vector3(transform.localPosition.x, offset, transform.localPosition.z);
			this.m_MoveTime = time;
		}
		else
		{
			if (time < 0.001f)
			{
				base.content.localPosition = new Vector3(-offset, transform.localPosition.y, transform.localPosition.z);
				return;
			}
			if (Mathf.Abs(offset + transform.localPosition.x) < 0.001f)
			{
				this.m_Moving = false;
				return;
			}
			int speed = 150;
			this.m_Moving = true;
			this.m_Velocity0.x = speed;
			this.m_MoveTargetPosition = new Vector3(-offset, transform.localPosition.y, transform.localPosition.z);
			this.m_MoveTime = time;
		}
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		base.OnEndDrag(eventData);
		this.isDraging = false;
	}

	public override void OnDrag(PointerEventData eventData)
	{
		base.OnDrag(eventData);
		this.isDraging = true;
	}

	public void OnValueChanged()
	{
		// While a drag is in progress, snapping is skipped so it does not pull against the user's
		// finger.
		if (this.isDraging)
		{
			return;
		}
		this.ScrollToCurrent();
	}

	public void ScrollToCurrent()
	{
		float contentX = base.content.localPosition.x;
		float minDistance = 9999f;
		int index = 0;
		for (int i = 0; i < base.content.childCount; i++)
		{
			// This is the child's distance from the viewport middle: child x plus content x, minus
			// halfContent. Only x is read, so this works along the horizontal axis.
			float distance = Mathf.Abs(base.content.GetChild(i).localPosition.x - this.halfContent + contentX);
			if (distance < minDistance)
			{
				minDistance = distance;
				index = i;
			}
		}
		this._ScrollByOffset(Mathf.Max(0f, base.content.GetChild(index).localPosition.x - this.halfContent), 999f);
	}

	public float GetScale(Transform child, float min = 0.33f)
	{
		float contentX = base.content.localPosition.x;
		float distance = Mathf.Abs(child.localPosition.x - this.halfContent + contentX);
		// Scale is 1 at the middle and falls off in a straight line. For example, with halfContent
		// 300, a distance of 150 gives 0.5, and a distance of 250 gives 0.167, which is raised to
		// the floor of 0.33.
		float scale = 1f - distance / this.halfContent;
		return Mathf.Max(min, scale);
	}

	private Vector2 m_Velocity0 = Vector2.zero;

	private Vector3 m_MoveTargetPosition = Vector3.zero;

	private bool m_Moving;

	private float m_MoveTime;

	private List<skinChildOne> arrSkinChildOne = new List<skinChildOne>();

	private int count = 21;

	public bool isDraging;

	private float halfContent;

	private int toIndex;
}
