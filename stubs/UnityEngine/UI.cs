// Stand-in for Unity's uGUI: UnityEngine.Canvas, CanvasGroup and RectTransformUtility, the pointer
// events of UnityEngine.EventSystems, and UnityEngine.UI (CanvasScaler, Graphic, Image, Text,
// VertexHelper, BaseMeshEffect, Selectable, Button, Toggle, ToggleGroup, Dropdown, ScrollRect).
// Nothing is drawn: graphics keep their state and build their mesh for the mesh effects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    // Marks the root of a UI tree; its children are laid out in its space (see Engine.UiToScreen).
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        // The point where the camera's ray through screenPoint meets the rect's plane; without a
        // camera the ray runs along +z from the screen point, as Unity does.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = cam != null ? cam.ScreenPointToRay(screenPoint) : new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float dist = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (dist < 0) return false;
            worldPoint = ray.GetPoint(dist);
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        // Empty in Unity too: the hooks subclasses extend.
        protected virtual void Start() { }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }
        public void AddVert(UIVertex v) { m_Verts.Add(v); }
        public void AddTriangle(int a, int b, int c) { m_Indices.Add(a); m_Indices.Add(b); m_Indices.Add(c); }
        // The triangle list: three vertices a triangle.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }
        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            foreach (UIVertex v in verts)
            {
                m_Indices.Add(m_Verts.Count);
                m_Verts.Add(v);
            }
        }
        internal void AddQuad(Vector2 min, Vector2 max, Color32 c)
        {
            int s = m_Verts.Count;
            foreach (Vector2 p in new[] { new Vector2(min.x, max.y), max, new Vector2(max.x, min.y), min })
                AddVert(new UIVertex { position = p, color = c });
            AddTriangle(s, s + 1, s + 2);
            AddTriangle(s + 2, s + 3, s);
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        public bool raycastTarget = true;
        readonly VertexHelper m_Mesh = new VertexHelper();

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        internal Rect LocalRect { get { return rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0); } }

        // Rebuilds the mesh (Unity does it at the next canvas update) and lets every mesh effect on
        // the object change it; only while active in the scene.
        public virtual void SetVerticesDirty()
        {
            if (!IsActive() || !gameObject.m_InScene) return;
            m_Mesh.Clear();
            OnPopulateMesh(m_Mesh);
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>()) effect.ModifyMesh(m_Mesh);
        }
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = LocalRect;
            vh.AddQuad(r.position, r.position + r.size, m_Color);
        }
        protected override void OnEnable() { SetVerticesDirty(); }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled = 3 }

        [SerializeField] Sprite m_Sprite;
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetVerticesDirty(); } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }

        // Sizes the rect to the sprite's pixel size (blank sprites are 100 x 100).
        public void SetNativeSize()
        {
            if (m_Sprite == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? "";
                if (m_Text == value) return;
                m_Text = value;
                SetVerticesDirty();
            }
        }

        // One quad a visible character, the characters spread evenly on one line across the rect.
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = LocalRect;
            float cell = r.width / Math.Max(1, m_Text.Length);
            for (int i = 0; i < m_Text.Length; i++)
                if (!char.IsWhiteSpace(m_Text[i]))
                    vh.AddQuad(new Vector2(r.xMin + i * cell, r.yMin), new Vector2(r.xMin + (i + 1) * cell, r.yMax), color);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
        protected override void OnEnable() { GetComponent<Graphic>()?.SetVerticesDirty(); }
        protected override void OnDisable() { GetComponent<Graphic>()?.SetVerticesDirty(); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) onClick.Invoke();
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        Toggle[] Toggles() { return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled).ToArray(); }
        public bool AnyTogglesOn() { return Toggles().Any(t => t.isOn); }
        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in Toggles()) if (t != on) t.isOn = false;
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        public ToggleGroup group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        // Setting it fires onValueChanged when it changes; in a group that does not allow all off,
        // the last toggle on stays on, and a toggle turned on turns the others off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (group != null && group.isActiveAndEnabled && IsActive()
                    && (m_IsOn || !group.AnyTogglesOn()))
                {
                    m_IsOn = true;
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && interactable) isOn = !isOn;
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [Serializable] public class OptionData { public string text; }

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();
        [SerializeField] int m_Value;
        GameObject m_List;

        // Clamped to the options, as Unity does; a change fires onValueChanged.
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                onValueChanged.Invoke(m_Value);
            }
        }

        // A click opens the list: a child "Dropdown List" holding a toggle "Item N: text" an option;
        // clicking an item selects it and closes the list.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !interactable || m_List != null) return;
            m_List = new GameObject("Dropdown List", typeof(RectTransform));
            m_List.transform.SetParent(transform, false);
            for (int i = 0; i < options.Count; i++)
            {
                var item = new GameObject("Item " + i + ": " + options[i].text, typeof(RectTransform), typeof(Toggle));
                item.transform.SetParent(m_List.transform, false);
                Toggle t = item.GetComponent<Toggle>();
                t.isOn = i == m_Value;
                int index = i;
                t.onValueChanged.AddListener(on =>
                {
                    value = index;
                    if (m_List != null) Destroy(m_List);
                    m_List = null;
                });
            }
        }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 m_PointerStart;
        Vector3 m_ContentStart;
        bool m_Dragging, m_HasPrev;
        Vector3 m_Prev;

        // Where the content is, 0 to 1 an axis, as (view min - content min) / (content size - view size).
        public Vector2 normalizedPosition
        {
            get
            {
                Rect view = transform is RectTransform rt ? rt.rect : new Rect(0, 0, 0, 0), c = content.rect;
                Vector3 p = content.localPosition;
                return new Vector2(Normalized(view.xMin - p.x - c.xMin, c.width - view.width),
                                   Normalized(view.yMin - p.y - c.yMin, c.height - view.height));
            }
        }
        static float Normalized(float offset, float range) { return range > 0 ? offset / range : offset > 0 ? 1 : 0; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            m_PointerStart = eventData.position;
            m_ContentStart = content.localPosition;
            m_Dragging = true;
        }

        // The content follows the pointer along the enabled axes (no elasticity or inertia).
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || !IsActive() || content == null) return;
            Transform space = content.parent;
            Vector3 from = Engine.ScreenToUi(transform, m_PointerStart), to = Engine.ScreenToUi(transform, eventData.position);
            Vector3 d = space == null ? to - from : space.InverseTransformPoint(to) - space.InverseTransformPoint(from);
            Vector3 p = m_ContentStart;
            if (horizontal) p.x += d.x;
            if (vertical) p.y += d.y;
            content.localPosition = p;
        }

        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        // onValueChanged fires in the LateUpdate of a frame in which the content moved, as in Unity.
        protected virtual void LateUpdate()
        {
            if (content == null) return;
            Vector3 p = content.localPosition;
            if (m_HasPrev && p != m_Prev) onValueChanged.Invoke(normalizedPosition);
            m_Prev = p;
            m_HasPrev = true;
        }
    }
}
