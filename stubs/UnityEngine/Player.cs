// A plain stand-in of the Unity engine for this project's player: the player itself. It runs the
// frame loop and a pointer that presses, releases and clicks objects found by name; it prints
// what the game logs, plays and opens, and keeps those lines for tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30;

        private static readonly List<string> s_output = new List<string>();
        private static string s_resourceFolder;
        private static string s_prefsFile;

        /// <summary>Every line printed since the last Reset; tests may read and clear it.</summary>
        public static List<string> Output
        {
            get { return s_output; }
        }

        /// <summary>The resource folder; by default Resources beside the running assembly.</summary>
        public static string ResourceFolder
        {
            get { return s_resourceFolder ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set
            {
                s_resourceFolder = value;
                Resources.Clear();
            }
        }

        /// <summary>The PlayerPrefs file (none when null); setting it loads what it holds.</summary>
        public static string PrefsFile
        {
            get { return s_prefsFile; }
            set
            {
                s_prefsFile = value;
                PlayerPrefs.LoadFile(value);
            }
        }

        /// <summary>
        /// The server on this machine that WWW asks in place of the requested host (none when
        /// null: the player is offline).
        /// </summary>
        public static string Server { get; set; }

        public static void Print(string tag, string text)
        {
            string line = "[" + tag + "] " + text;
            Console.WriteLine(line);
            s_output.Add(line);
        }

        /// <summary>Runs game code; an exception is printed (tag exception) and the player goes on.</summary>
        internal static bool Guard(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Print("exception", e.GetType().Name + ": " + e.Message + " " + where);
                return false;
            }
        }

        /// <summary>
        /// One frame of 1/30 s: Awake and Start, then Update, of the enabled behaviours on active
        /// objects in scene order; then the coroutines; then destroyed objects leave the scene.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = FrameTime * Time.timeScale;
            var behaviours = new List<MonoBehaviour>();
            foreach (var t in Scene.Walk(true))
            {
                behaviours.AddRange(t.m_gameObject.GetComponents<MonoBehaviour>());
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.CallAwake();
                    if (behaviour.enabled && !behaviour.m_started)
                    {
                        behaviour.m_started = true;
                        behaviour.CallMessage("Start");
                    }
                }
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour && behaviour.m_started && behaviour.isActiveAndEnabled)
                {
                    behaviour.CallMessage("Update");
                }
            }
            Coroutines.StepAll();
            Scene.FlushDestroyed();
            Input.s_down = false;
            Input.s_up = false;
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// The topmost active object of that name, or showing that text (so that copies of one
        /// button can be told apart by their labels): the last in drawing order.
        /// </summary>
        public static GameObject Find(string name)
        {
            GameObject found = null;
            foreach (var t in Scene.Walk(true))
            {
                var label = t.m_gameObject.GetComponent<Text>();
                if (t.name == name || (label != null && label.text == name))
                {
                    found = t.m_gameObject;
                }
            }
            return found;
        }

        private static GameObject FindShown(string name)
        {
            GameObject found = Find(name);
            if (found == null)
            {
                Print("player", "nothing shown is named " + name);
            }
            return found;
        }

        /// <summary>Where an object is on the screen: (0,0) local to a root is the screen's centre.</summary>
        public static Vector2 ScreenPosition(GameObject target)
        {
            Vector3 world = target.transform.position;
            return new Vector2(world.x + Screen.width / 2f, world.y + Screen.height / 2f);
        }

        /// <summary>
        /// Calls the handlers of the object, or of its nearest parent that has any, as the
        /// event system does.
        /// </summary>
        private static void Send<T>(GameObject target, Action<T> call)
        {
            for (Transform t = target ? target.transform : null; t != null; t = t.m_parent)
            {
                var handlers = new List<T>();
                foreach (T handler in t.m_gameObject.GetComponents<T>())
                {
                    var behaviour = handler as Behaviour;
                    if (behaviour == null || behaviour.isActiveAndEnabled)
                    {
                        handlers.Add(handler);
                    }
                }
                if (handlers.Count > 0)
                {
                    foreach (T handler in handlers)
                    {
                        Guard(() => call(handler));
                    }
                    return;
                }
            }
        }

        private static void Press(Vector2 position)
        {
            Input.mousePosition = position;
            Input.s_down = true;
            Input.s_held = true;
        }

        /// <summary>Presses on the target (its down handlers) and runs the frame.</summary>
        private static PointerEventData PressOn(GameObject target)
        {
            Vector2 position = ScreenPosition(target);
            var data = new PointerEventData { position = position, pressPosition = position, pointerEnter = target, pointerPress = target };
            Press(position);
            Send<IPointerDownHandler>(target, h => h.OnPointerDown(data));
            Frame();
            return data;
        }

        private static void Release(Vector2 position)
        {
            Input.mousePosition = position;
            Input.s_held = false;
            Input.s_up = true;
        }

        /// <summary>Presses, releases and clicks the topmost active object of that name.</summary>
        public static bool Click(string name)
        {
            GameObject target = FindShown(name);
            if (target == null)
            {
                return false;
            }
            PointerEventData data = PressOn(target);
            Release(data.position);
            Send<IPointerUpHandler>(target, h => h.OnPointerUp(data));
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(data));
            Frame();
            return true;
        }

        /// <summary>A swipe of 400 pixels across the screen's centre; left: the finger moves left.</summary>
        public static bool Swipe(string direction)
        {
            if (direction != "left" && direction != "right")
            {
                Print("player", "swipe left or right, not " + direction);
                return false;
            }
            float step = direction == "left" ? -100 : 100;
            var start = new Vector2(Screen.width / 2f - 2 * step, Screen.height / 2f);
            Press(start);
            Frame();
            for (int i = 1; i <= 4; i++)
            {
                Input.mousePosition = start + new Vector2(step * i, 0);
                Frame();
            }
            Release(Input.mousePosition);
            Frame();
            return true;
        }

        /// <summary>
        /// Presses FROM, moves over each of OVER in turn (leaving the one before: its exit handlers,
        /// then the next one's enter handlers) and releases over the last.
        /// </summary>
        public static bool Drag(string from, params string[] over)
        {
            GameObject source = FindShown(from);
            GameObject[] targets = Array.ConvertAll(over, FindShown);
            if (source == null || Array.IndexOf(targets, null) >= 0)
            {
                return false;
            }
            PointerEventData data = PressOn(source);
            foreach (GameObject target in targets)
            {
                Send<IPointerExitHandler>(data.pointerEnter, h => h.OnPointerExit(data));
                Input.mousePosition = data.position = ScreenPosition(target);
                data.pointerEnter = target;
                Send<IPointerEnterHandler>(target, h => h.OnPointerEnter(data));
                Frame();
            }
            Release(data.position);
            Send<IPointerUpHandler>(source, h => h.OnPointerUp(data));
            Frame();
            return true;
        }

        /// <summary>Sets the value of the topmost shown slider of that name.</summary>
        public static bool Slide(string name, float value)
        {
            GameObject target = FindShown(name);
            Slider slider = target ? target.GetComponent<Slider>() : null;
            if (slider == null)
            {
                if (target)
                {
                    Print("player", name + " is no slider");
                }
                return false;
            }
            Guard(() => slider.value = value);
            Frame();
            return true;
        }

        /// <summary>
        /// The active objects under Canvas, one a line, two spaces a level, with a Text's text in
        /// quotes, a RawImage's texture and the alpha when it is below 1.
        /// </summary>
        public static string Show()
        {
            var text = new StringBuilder();
            GameObject canvas = GameObject.Find("Canvas");
            if (canvas != null)
            {
                foreach (var child in canvas.transform.m_children)
                {
                    Show(child, 0, text);
                }
            }
            return text.ToString();
        }

        private static void Show(Transform t, int depth, StringBuilder text)
        {
            GameObject go = t.m_gameObject;
            if (!go.activeSelf)
            {
                return;
            }
            text.Append(' ', depth * 2).Append(go.name);
            var label = go.GetComponent<Text>();
            if (label != null)
            {
                text.Append(" \"").Append(label.text).Append('"');
            }
            var raw = go.GetComponent<RawImage>();
            if (raw != null && raw.texture != null)
            {
                text.Append(' ').Append(raw.texture.m_path ?? raw.texture.name);
            }
            float alpha = 1;
            foreach (var graphic in go.GetComponents<Graphic>())
            {
                alpha = Math.Min(alpha, graphic.color.a);
            }
            foreach (var group in go.GetComponents<CanvasGroup>())
            {
                alpha = Math.Min(alpha, group.alpha);
            }
            if (alpha < 1)
            {
                text.Append(" alpha=").Append(alpha.ToString("0.##", CultureInfo.InvariantCulture));
            }
            text.Append('\n');
            foreach (var child in t.m_children)
            {
                Show(child, depth + 1, text);
            }
        }

        /// <summary>
        /// For tests: empties the scene, coroutines, loaded resources, PlayerPrefs in memory, the
        /// output, input and time; PrefsFile and Server go back to none.
        /// </summary>
        public static void Reset()
        {
            Scene.Clear();
            Coroutines.Clear();
            Resources.Clear();
            s_prefsFile = null;
            Server = null;
            PlayerPrefs.s_values.Clear();
            s_output.Clear();
            Input.Reset();
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Random.InitState(0);
        }
    }
}
