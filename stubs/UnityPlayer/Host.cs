// Stand-in for the Unity player's screen and touch input: boots the game (the Launch object), steps
// its frames, and turns typed commands into the pointer events Unity's EventSystem would send;
// `show` prints the active objects in place of the rendered screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Host
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Frames run at real-time speed (the start command); tests leave it off.</summary>
        public static bool realTime;
        public static bool quit;

        public static void Boot()
        {
            new GameObject("Launch").AddComponent<Launch>();
        }

        public static void Frame()
        {
            Engine.Step(FrameTime);
        }

        public static void Run(float seconds, bool paced)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            Stopwatch clock = Stopwatch.StartNew();
            for (int i = 0; i < frames; i++)
            {
                Frame();
                if (paced)
                {
                    double wait = (i + 1) * (double)FrameTime - clock.Elapsed.TotalSeconds;
                    if (wait > 0)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(wait));
                    }
                }
            }
        }

        /// <summary>Runs one typed command and returns its result (the game's log goes to Engine.output).</summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? string.Empty : line.Substring(sp + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "wait": return Wait(rest);
                    case "click": return Click(rest);
                    case "type": return Type(rest);
                    case "drag": return Drag(rest);
                    case "tap": return Tap(rest);
                    case "show": return Show(rest);
                    case "quit": quit = true; return "bye";
                    default: return "unknown command '" + cmd + "' (wait SECONDS, click PATH, type PATH TEXT, drag PATH X Y, tap PATH, show [PATH], quit)";
                }
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
        }

        static string Wait(string arg)
        {
            float s;
            if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out s) || s < 0)
            {
                return "usage: wait SECONDS";
            }
            Run(s, realTime);
            return "waited " + Num(s) + " s";
        }

        static string Click(string path)
        {
            string note;
            string error;
            GameObject g = Pick(path, o => o.GetComponent<Button>() != null, "button", out note, out error);
            if (g == null)
            {
                return error;
            }
            Button b = g.GetComponent<Button>();
            if (!b.enabled || !b.IsInteractable())
            {
                return "refused: " + PathOf(g.transform) + " is not interactable";
            }
            string blocked = Blocked(g);
            if (blocked != null)
            {
                return blocked;
            }
            PointerEventData ev = Pointer(g.transform.position);
            // The click goes straight to g's own handlers, with no pointer down or up. Unity's
            // input module sends OnPointerClick only after down and up on the same object. It
            // sends it to the nearest object in g's hierarchy, g or an ancestor, that handles it.
            Send<IPointerClickHandler>(g, h => h.OnPointerClick(ev));
            return "clicked " + PathOf(g.transform) + note;
        }

        static string Tap(string path)
        {
            string note;
            string error;
            GameObject g = Pick(path, o => Has<IPointerClickHandler>(o), "object with a click handler", out note, out error);
            if (g == null)
            {
                return error;
            }
            string blocked = Blocked(g);
            if (blocked != null)
            {
                return blocked;
            }
            PointerEventData ev = Pointer(g.transform.position);
            Send<IPointerClickHandler>(g, h => h.OnPointerClick(ev));
            return "tapped " + PathOf(g.transform) + note;
        }

        static string Type(string rest)
        {
            int sp = rest.IndexOf(' ');
            if (sp < 0)
            {
                return "usage: type PATH TEXT";
            }
            string note;
            string error;
            GameObject g = Pick(rest.Substring(0, sp), o => o.GetComponent<InputField>() != null, "input field", out note, out error);
            if (g == null)
            {
                return error;
            }
            string blocked = Blocked(g);
            if (blocked != null)
            {
                return blocked;
            }
            InputField field = g.GetComponent<InputField>();
            field.text = rest.Substring(sp + 1);
            // Here the whole text is set at once and onEndEdit fires immediately. In Unity the
            // field is edited character by character, raising onValueChanged, and onEndEdit fires
            // only when editing ends.
            Guard(() => field.onEndEdit.Invoke(field.text));
            return "typed \"" + field.text + "\" into " + PathOf(g.transform) + note;
        }

        static string Drag(string rest)
        {
            string[] parts = rest.Split(' ');
            float x, y;
            if (parts.Length < 3
                || !float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
            {
                return "usage: drag PATH X Y";
            }
            string path = string.Join(" ", parts, 0, parts.Length - 2);
            string note;
            string error;
            GameObject g = Pick(path, o => Has<IBeginDragHandler>(o) || Has<IDragHandler>(o) || Has<IEndDragHandler>(o), "draggable object", out note, out error);
            if (g == null)
            {
                return error;
            }
            string blocked = Blocked(g);
            if (blocked != null)
            {
                return blocked;
            }
            Vector2 start = g.transform.position;
            Vector2 end = new Vector2(x, y);
            PointerEventData ev = Pointer(start);
            // OnBeginDrag is sent here at the start point before any movement. Unity sends
            // OnInitializePotentialDrag first, and OnBeginDrag only once the pointer passes the
            // EventSystem's drag threshold.
            Send<IBeginDragHandler>(g, h => h.OnBeginDrag(ev));
            Run(FrameTime, realTime);
            const int steps = 10;
            // Ten steps carry the pointer to the end, since i/steps is capped at 1. Fifteen more
            // OnDrag calls then repeat the end point, whereas Unity sends OnDrag only on frames
            // where the pointer moves.
            for (int i = 1; i <= steps + 15; i++)
            {
                Vector2 p = Vector2.Lerp(start, end, Mathf.Min(1f, i / (float)steps));
                ev.position = p;
                Engine.mousePosition = p;
                Send<IDragHandler>(g, h => h.OnDrag(ev));
                Run(FrameTime, realTime);
            }
            Send<IEndDragHandler>(g, h => h.OnEndDrag(ev));
            return "dragged " + PathOf(g.transform) + " from " + Pos(start) + " to " + Pos(end) + note;
        }

        static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            List<Transform> layers = Layers();
            List<string> names = new List<string>();
            foreach (Transform l in layers)
            {
                if (l.GetComponent<PanelLogic>() != null)
                {
                    names.Add(l.name + (InputOff(l) ? " (input off)" : string.Empty));
                }
            }
            sb.Append("panels, bottom to top: ").Append(names.Count == 0 ? "none" : string.Join(", ", names.ToArray()));
            List<Transform> tops = new List<Transform>();
            if (path.Length == 0)
            {
                foreach (GameObject root in Engine.sceneRoots.ToArray())
                {
                    tops.Add(root.transform);
                }
            }
            else
            {
                string[] parts = path.Split('/');
                foreach (GameObject g in AllActive())
                {
                    if (Matches(g.transform, parts))
                    {
                        tops.Add(g.transform);
                    }
                }
                if (tops.Count == 0)
                {
                    return "nothing active matches " + path;
                }
            }
            foreach (Transform t in tops)
            {
                if (t.gameObject.activeInHierarchy)
                {
                    Print(t, 0, sb, path.Length > 0, path.Length > 0);
                }
            }
            return sb.ToString();
        }

        /// <summary>Prints t and its active children: texts, buttons, sliders, inputs and sprites with
        /// their screen points; branches with nothing to show, and off-screen ones unless `all`, are left out.</summary>
        static bool Print(Transform t, int depth, StringBuilder sb, bool force, bool all)
        {
            StringBuilder line = new StringBuilder();
            bool shown = Describe(t, line) && (all || OnScreen(t.position));
            List<Transform> inlined = new List<Transform>();
            if (t.GetComponent<Button>() != null)
            {
                for (int i = 0; i < t.childCount; i++)
                {
                    Transform c = t.GetChild(i);
                    Text label = c.GetComponent<Text>();
                    if (label != null && c.childCount == 0 && c.gameObject.activeSelf && c.GetComponent<Image>() == null)
                    {
                        line.Append(" \"").Append(Clean(label.text)).Append('"');
                        inlined.Add(c);
                    }
                }
            }
            StringBuilder children = new StringBuilder();
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf && !inlined.Contains(c))
                {
                    shown |= Print(c, depth + 1, children, false, all);
                }
            }
            if (!shown && !force && t.GetComponent<PanelLogic>() == null)
            {
                return false;
            }
            sb.Append('\n').Append(' ', depth * 2).Append(t.name).Append(line);
            if (line.Length > 0)
            {
                sb.Append(" @").Append(Pos(t.position)).Append(OnScreen(t.position) ? string.Empty : " off-screen");
            }
            sb.Append(children);
            return true;
        }

        static bool Describe(Transform t, StringBuilder line)
        {
            bool any = false;
            Button b = t.GetComponent<Button>();
            if (b != null)
            {
                line.Append(b.enabled && b.IsInteractable() ? " [button]" : " [button off]");
                any = true;
            }
            Text text = t.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0)
            {
                line.Append(" \"").Append(Clean(text.text)).Append('"');
                any = true;
            }
            Slider slider = t.GetComponent<Slider>();
            if (slider != null)
            {
                line.Append(" slider=").Append(Num(slider.value));
                any = true;
            }
            InputField input = t.GetComponent<InputField>();
            if (input != null)
            {
                line.Append(" input=\"").Append(Clean(input.text)).Append('"');
                any = true;
            }
            Image image = t.GetComponent<Image>();
            if (image != null && image.enabled && image.sprite != null)
            {
                line.Append(" image=").Append(image.sprite.name.Length > 0 ? image.sprite.name : "(made at run time)");
                any = true;
            }
            if (t.GetComponent<PanelLogic>() != null && InputOff(t))
            {
                line.Append(" (input off)");
            }
            return any;
        }

        static string Clean(string s)
        {
            return Regex.Replace(s ?? string.Empty, "</?color[^>]*>", string.Empty).Replace("\n", "\\n");
        }

        static string Num(float v)
        {
            return Math.Round(v, 2).ToString(CultureInfo.InvariantCulture);
        }

        static string Pos(Vector3 p)
        {
            return "(" + Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y) + ")";
        }

        static PointerEventData Pointer(Vector2 at)
        {
            Engine.mousePosition = at;
            PointerEventData ev = new PointerEventData(EventSystem.current);
            ev.button = PointerEventData.InputButton.Left;
            ev.position = at;
            return ev;
        }

        static bool Has<T>(GameObject g) where T : class
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                if (c is T)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Like Unity's ExecuteEvents: every enabled component of g that handles T.</summary>
        static void Send<T>(GameObject g, Action<T> call) where T : class
        {
            foreach (Component c in g.GetComponents<Component>())
            {
                T h = c as T;
                Behaviour be = c as Behaviour;
                if (h != null && (be == null || be.enabled))
                {
                    Guard(() => call(h));
                }
            }
        }

        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        static List<GameObject> AllActive()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in Engine.sceneRoots.ToArray())
            {
                Collect(root.transform, list);
            }
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Collect(t.GetChild(i), list);
            }
        }

        static string Bare(string n)
        {
            return n.EndsWith("(Clone)") ? n.Substring(0, n.Length - 7) : n;
        }

        /// <summary>The last part names t itself; the earlier ones name ancestors of it, in order
        /// (not necessarily adjacent).</summary>
        static bool Matches(Transform t, string[] parts)
        {
            if (!Named(t, parts[parts.Length - 1]))
            {
                return false;
            }
            int i = parts.Length - 2;
            for (t = t.parent; t != null && i >= 0; t = t.parent)
            {
                if (Named(t, parts[i]))
                {
                    i--;
                }
            }
            return i < 0;
        }

        static bool Named(Transform t, string name)
        {
            return t.name == name || Bare(t.name) == name;
        }

        static string PathOf(Transform t)
        {
            string p = t.name;
            for (t = t.parent; t != null; t = t.parent)
            {
                p = t.name + "/" + p;
            }
            return p;
        }

        /// <summary>The object's layer: its ancestor right under the UI canvas (a panel), or its scene root.</summary>
        static Transform LayerOf(Transform t)
        {
            Transform canvas = UICanvas.instance != null ? UICanvas.instance.transform : null;
            while (t.parent != null && t.parent != canvas)
            {
                t = t.parent;
            }
            return t;
        }

        /// <summary>Draw order of a layer: canvas layers above other roots, then Canvas.sortingOrder,
        /// then sibling order.</summary>
        static long Order(Transform layer)
        {
            bool underCanvas = layer.parent != null;
            Canvas canvas = layer.GetComponent<Canvas>();
            long sorting = canvas != null && canvas.overrideSorting ? canvas.sortingOrder : 0;
            return ((underCanvas ? 1L : 0L) << 50) + ((sorting + 1000000L) << 20) + layer.GetSiblingIndex();
        }

        static List<Transform> Layers()
        {
            List<Transform> layers = new List<Transform>();
            if (UICanvas.instance != null)
            {
                Transform canvas = UICanvas.instance.transform;
                for (int i = 0; i < canvas.childCount; i++)
                {
                    if (canvas.GetChild(i).gameObject.activeSelf)
                    {
                        layers.Add(canvas.GetChild(i));
                    }
                }
            }
            layers.Sort((a, b) => Order(a).CompareTo(Order(b)));
            return layers;
        }

        static bool InputOff(Transform t)
        {
            GraphicRaycaster gr = t.GetComponent<GraphicRaycaster>();
            return gr != null && !gr.enabled;
        }

        static bool OnScreen(Vector3 p)
        {
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        /// <summary>Finds the active object whose path ends with PATH (a trailing #N picks the Nth) on
        /// the topmost layer; on-screen matches are preferred.</summary>
        static GameObject Pick(string path, Func<GameObject, bool> accept, string what, out string note, out string error)
        {
            note = string.Empty;
            error = null;
            int nth = 0;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth))
            {
                path = path.Substring(0, hash);
            }
            if (path.Length == 0)
            {
                error = "no PATH given";
                return null;
            }
            string[] parts = path.Split('/');
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject g in AllActive())
            {
                if (g.activeInHierarchy && Matches(g.transform, parts) && accept(g))
                {
                    found.Add(g);
                }
            }
            if (found.Count == 0)
            {
                error = "no active " + what + " matches " + path;
                return null;
            }
            long top = long.MinValue;
            foreach (GameObject g in found)
            {
                top = Math.Max(top, Order(LayerOf(g.transform)));
            }
            found.RemoveAll(g => Order(LayerOf(g.transform)) != top);
            List<GameObject> visible = found.FindAll(g => OnScreen(g.transform.position));
            if (visible.Count > 0)
            {
                found = visible;
            }
            if (nth > found.Count || nth < 0)
            {
                error = "only " + found.Count + " " + what + "(s) match " + path;
                return null;
            }
            if (nth == 0 && found.Count > 1)
            {
                note = " (first of " + found.Count + " matches; add #N to pick another)";
            }
            return found[Math.Max(0, nth - 1)];
        }

        /// <summary>Why the pointer cannot reach g: it is off-screen, its panel's raycaster is off, or a
        /// graphic of a layer drawn above covers its screen point. Null when it can.</summary>
        static string Blocked(GameObject g)
        {
            if (!OnScreen(g.transform.position))
            {
                return "refused: " + PathOf(g.transform) + " is off-screen at " + Pos(g.transform.position);
            }
            for (Transform t = g.transform; t != null; t = t.parent)
            {
                GraphicRaycaster gr = t.GetComponent<GraphicRaycaster>();
                if (gr != null)
                {
                    // Unity unregisters a disabled raycaster, so the pointer would reach graphics
                    // of other raycasters below instead; here the action is refused.
                    if (!gr.enabled)
                    {
                        return "refused: " + LayerOf(g.transform).name + " takes no input now (its GraphicRaycaster is off)";
                    }
                    break;
                }
            }
            Vector3 p = g.transform.position;
            long own = Order(LayerOf(g.transform));
            foreach (Transform layer in Layers())
            {
                // Only layers drawn above g's own can cover it here. Unity's raycast takes the
                // frontmost graphic at the point, so an overlapping graphic in the same panel
                // would take the pointer too.
                if (Order(layer) > own && !InputOff(layer) && Covers(layer, p))
                {
                    return "refused: " + PathOf(g.transform) + " is covered by " + layer.name;
                }
            }
            return null;
        }

        static bool Covers(Transform t, Vector3 p)
        {
            if (!t.gameObject.activeSelf)
            {
                return false;
            }
            Graphic graphic = t.GetComponent<Graphic>();
            RectTransform rt = t as RectTransform;
            if (graphic != null && graphic.enabled && graphic.raycastTarget && rt != null)
            {
                Vector3 s = t.lossyScale;
                // This hit box is centred on the position and unrotated, so a pivot off the centre
                // or a rotation is not honoured. Unity's GraphicRaycaster tests the actual rect
                // corners, and an Image can also reject transparent pixels through
                // alphaHitTestMinimumThreshold.
                float hw = Mathf.Abs(rt.sizeDelta.x * s.x) / 2, hh = Mathf.Abs(rt.sizeDelta.y * s.y) / 2;
                Vector3 c = t.position;
                if (p.x >= c.x - hw && p.x <= c.x + hw && p.y >= c.y - hh && p.y <= c.y + hh)
                {
                    return true;
                }
            }
            for (int i = 0; i < t.childCount; i++)
            {
                if (Covers(t.GetChild(i), p))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
