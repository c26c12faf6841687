// Stand-in for Unity's UnityEngine.Screen and for the event system's input dispatch: the Engine
// calls the start program and the tests send input with (click, touch, drag, keys), and the
// screen print of the `show` command.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3 }

    public static class Screen
    {
        static ScreenOrientation s_Orientation = ScreenOrientation.Portrait;
        public static int width { get; internal set; } = 852;
        public static int height { get; internal set; } = 1386;

        // Turning the screen to or from landscape swaps its width and height.
        public static ScreenOrientation orientation
        {
            get { return s_Orientation; }
            set
            {
                s_Orientation = value;
                if ((value == ScreenOrientation.LandscapeLeft) == (height > width))
                {
                    int w = width;
                    width = height;
                    height = w;
                }
            }
        }
    }

    public static partial class Engine
    {
        // Each touch's drag target and pointer, by finger id.
        static readonly Dictionary<int, KeyValuePair<GameObject, PointerEventData>> s_Drags = new Dictionary<int, KeyValuePair<GameObject, PointerEventData>>();

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        // Clicks the topmost active object of that name or path ("a/b/NAME": its last parents), or
        // with "NAME@N" the N-th in draw order (from 1): its nearest IPointerClickHandler (it or up
        // its parents) gets OnPointerClick at once, so a Button is pressed and a Toggle toggled.
        public static bool Click(string nameOrPath)
        {
            string name = nameOrPath;
            int nth = 0, at = nameOrPath.LastIndexOf('@');
            if (at > 0 && int.TryParse(nameOrPath.Substring(at + 1), out nth)) name = nameOrPath.Substring(0, at);
            string[] parts = name.Trim('/').Split('/');
            GameObject[] found = DrawOrder().Where(g => PathEndsWith(g.transform, parts)).ToArray();
            GameObject go = nth > 0 ? (nth <= found.Length ? found[nth - 1] : null) : found.LastOrDefault();
            if (go == null) return false;
            Vector2 p = Vector2.zero;
            Transform canvas = UiCanvas(go.transform);
            if (canvas != null && go.transform is RectTransform rt) p = UiToScreen(canvas, rt.TransformPoint(rt.rect.center));
            var e = new PointerEventData { position = p };
            for (Transform t = go.transform; t != null; t = t.m_Parent)
                if (SendUi<IPointerClickHandler>(t.gameObject, h => h.OnPointerClick(e))) break;
            return true;
        }

        // Touch down at a screen point (next frame): starts a touch that Input reports, with the
        // lowest free finger id (0 for the first), and sends OnBeginDrag to the drag handler of the
        // topmost UI object under the point. Move and release act on the touch with the given
        // finger id, by default the last one down.
        public static void TouchDown(float x, float y)
        {
            var p = new Vector2(x, y);
            InputQueue.Add(() =>
            {
                var e = new PointerEventData { position = p };
                GameObject target = DragTargetAt(p);
                s_Drags[Input.TouchDown(p)] = new KeyValuePair<GameObject, PointerEventData>(target, e);
                if (target != null) SendUi<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            });
        }

        public static void TouchMove(float x, float y, int finger = -1)
        {
            var p = new Vector2(x, y);
            InputQueue.Add(() =>
            {
                int i = finger < 0 ? Input.touchCount - 1 : Input.IndexOf(finger);
                if (i < 0) return;
                Input.TouchMove(i, p);
                if (!s_Drags.TryGetValue(Input.GetTouch(i).fingerId, out var drag)) return;
                drag.Value.position = p;
                if (drag.Key != null) SendUi<IDragHandler>(drag.Key, h => h.OnDrag(drag.Value));
            });
        }

        public static void TouchUp(int finger = -1)
        {
            InputQueue.Add(() =>
            {
                int i = finger < 0 ? Input.touchCount - 1 : Input.IndexOf(finger);
                if (i < 0) return;
                Input.TouchUp(i);
                if (!s_Drags.Remove(Input.GetTouch(i).fingerId, out var drag)) return;
                if (drag.Key != null) SendUi<IEndDragHandler>(drag.Key, h => h.OnEndDrag(drag.Value));
            });
        }

        public static void KeyPress(KeyCode key) { InputQueue.Add(() => Input.KeyDown(key)); }

        // The screen: each active UI object under a canvas in draw order, indented by depth, with
        // its text, fill amount, button, toggle or dropdown state (a CanvasGroup at alpha 0 hides
        // its children); then each active world object with a renderer or collider, with its position.
        public static string Show()
        {
            var ui = new StringBuilder();
            var world = new StringBuilder();
            foreach (GameObject root in Roots.ToArray()) ShowTree(root.transform, 0, -1, ui, world);
            if (world.Length > 0) ui.AppendLine("World:").Append(world);
            return ui.ToString();
        }

        static void ShowTree(Transform t, int depth, int uiDepth, StringBuilder ui, StringBuilder world)
        {
            GameObject g = t.gameObject;
            if (!g.m_ActiveSelf || g.m_Destroyed) return;
            if (uiDepth < 0 && g.GetComponent<Canvas>() != null) uiDepth = 0;
            if (uiDepth >= 0)
            {
                ui.Append(' ', uiDepth * 2).Append(g.name);
                Text text = g.GetComponent<Text>();
                if (text != null) ui.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                Image image = g.GetComponent<Image>();
                if (image != null && (image.fillAmount < 1 || image.type == Image.Type.Filled))
                    ui.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                Button button = g.GetComponent<Button>();
                if (button != null) ui.Append(button.interactable ? " [button]" : " [button, not interactable]");
                Toggle toggle = g.GetComponent<Toggle>();
                if (toggle != null) ui.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
                Dropdown dropdown = g.GetComponent<Dropdown>();
                if (dropdown != null) ui.Append(" [dropdown ").Append(dropdown.value).Append(']');
                CanvasGroup group = g.GetComponent<CanvasGroup>();
                bool hidden = group != null && group.alpha <= 0;
                ui.AppendLine(hidden ? " (alpha 0)" : "");
                if (hidden) return;
            }
            else if (g.GetComponent<Renderer>() != null || g.GetComponent<Collider>() != null)
            {
                Vector3 p = t.position;
                world.Append(' ', depth * 2).Append(g.name)
                     .AppendLine(string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z));
            }
            foreach (Transform c in t.m_Children.ToArray()) ShowTree(c, depth + 1, uiDepth < 0 ? -1 : uiDepth + 1, ui, world);
        }

        // Active objects of the scene in draw order: later roots and later siblings on top.
        static IEnumerable<GameObject> DrawOrder()
        {
            return Roots.ToArray().SelectMany(r => r.transform.Walk(false)).Where(g => !g.m_Destroyed);
        }

        static bool PathEndsWith(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.m_Parent)
                if (t == null || t.name != parts[i]) return false;
            return true;
        }

        // Sends an event to the live components of go that handle it; true if any did. As Unity's
        // event system does, an exception in a handler is logged.
        static bool SendUi<T>(GameObject go, Action<T> send)
        {
            if (go == null || !go.activeInHierarchy) return false;
            T[] handlers = go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
            foreach (T h in handlers)
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handlers.Length > 0;
        }

        // The topmost UI object whose rect holds the point (one with a raycast-target graphic or a
        // drag handler), then the nearest object up from it with an IBeginDragHandler.
        static GameObject DragTargetAt(Vector2 p)
        {
            GameObject hit = null;
            foreach (GameObject g in DrawOrder())
            {
                Transform canvas = UiCanvas(g.transform);
                if (canvas == null || !(g.transform is RectTransform rt)) continue;
                bool target = g.GetComponents<Graphic>().Any(x => x.raycastTarget && x.isActiveAndEnabled)
                              || g.GetComponents<IBeginDragHandler>().Any(x => !(x is Behaviour b) || b.isActiveAndEnabled);
                if (!target) continue;
                Rect r = rt.rect;
                Vector2 a = UiToScreen(canvas, rt.TransformPoint(new Vector3(r.xMin, r.yMin, 0)));
                Vector2 b2 = UiToScreen(canvas, rt.TransformPoint(new Vector3(r.xMax, r.yMax, 0)));
                if (p.x >= Math.Min(a.x, b2.x) && p.x <= Math.Max(a.x, b2.x) && p.y >= Math.Min(a.y, b2.y) && p.y <= Math.Max(a.y, b2.y))
                    hit = g;
            }
            for (Transform t = hit != null ? hit.transform : null; t != null; t = t.m_Parent)
                if (t.gameObject.GetComponents<IBeginDragHandler>().Any(x => !(x is Behaviour b) || b.isActiveAndEnabled)) return t.gameObject;
            return null;
        }

        // The outermost object with a Canvas above t (or t itself), or null when t is not UI.
        internal static Transform UiCanvas(Transform t)
        {
            Transform found = null;
            for (; t != null; t = t.m_Parent) if (t.gameObject.GetComponent<Canvas>() != null) found = t;
            return found;
        }

        // How canvas space maps to screen pixels. The root canvas' rect (its sizeDelta: the design
        // size) is centred on the screen and scaled as CanvasScaler's "scale with screen size" does
        // (the width and height ratios blended in log space by matchWidthOrHeight; scale 1 without a
        // CanvasScaler): pixel = (canvas-space point - rect centre) * scale + half the screen size.
        internal static float UiScale(Transform canvas)
        {
            CanvasScaler scaler = canvas.GetComponent<CanvasScaler>();
            if (scaler == null || !(canvas is RectTransform rt) || rt.rect.width <= 0 || rt.rect.height <= 0) return 1f;
            double w = Math.Log(Screen.width / rt.rect.width, 2), h = Math.Log(Screen.height / rt.rect.height, 2);
            return (float)Math.Pow(2, w + (h - w) * scaler.matchWidthOrHeight);
        }

        internal static Vector2 UiToScreen(Transform canvas, Vector3 world)
        {
            Vector3 local = canvas.InverseTransformPoint(world);
            Vector2 centre = canvas is RectTransform rt ? rt.rect.center : Vector2.zero;
            float s = UiScale(canvas);
            return new Vector2((local.x - centre.x) * s + Screen.width / 2f, (local.y - centre.y) * s + Screen.height / 2f);
        }

        // The world point on the canvas of t (its plane) under a screen point; the inverse of UiToScreen.
        internal static Vector3 ScreenToUi(Transform t, Vector2 screen)
        {
            Transform canvas = UiCanvas(t);
            if (canvas == null) return screen;
            Vector2 centre = canvas is RectTransform rt ? rt.rect.center : Vector2.zero;
            float s = UiScale(canvas);
            return canvas.TransformPoint(new Vector3((screen.x - Screen.width / 2f) / s + centre.x, (screen.y - Screen.height / 2f) / s + centre.y, 0));
        }
    }
}
