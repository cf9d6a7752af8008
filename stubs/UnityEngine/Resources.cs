// A plain stand-in of the Unity engine for this project's player: assets (text, textures, audio
// clips and layouts) loaded from a resource folder, audio sources, asset bundles and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using UnityEngine.UI;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        internal string m_path;
    }

    public class Texture2D : Texture
    {
    }



    public class AudioClip : Object
    {
    }

    /// <summary>No sound device: keeps its state and prints the clip's name when it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        private bool m_playing;

        /// <summary>
        /// isPlaying stays true until Stop, even after a clip that does not loop would have ended;
        /// in Unity it turns false once such a clip finishes.
        /// </summary>
        public bool isPlaying { get { return m_playing; } }

        public void Play()
        {
            m_playing = true;
            if (clip != null)
            {
                Player.Print("audio", "play " + clip.name + (loop ? " (loop)" : ""));
            }
        }

        public void Stop()
        {
            if (m_playing && clip != null)
            {
                Player.Print("audio", "stop " + clip.name);
            }
            m_playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1);
        }

        /// <summary>
        /// volumeScale is ignored here; Unity plays the one-shot at the source's volume multiplied
        /// by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                Player.Print("audio", "play " + clip.name);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        private readonly int m_doneFrame = Time.frameCount + 1;
        /// <summary>
        /// Every operation here counts as done on the frame after it was made, whatever it loads;
        /// in Unity isDone turns true only when the load has really finished.
        /// </summary>
        public virtual bool isDone { get { return Time.frameCount >= m_doneFrame; } }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        /// <summary>
        /// Before isDone this gives null; in Unity, reading asset early waits for the load to
        /// finish and then gives the asset.
        /// </summary>
        public Object asset { get { return isDone ? m_asset : null; } }
    }

    public class CustomYieldInstruction : System.Collections.IEnumerator
    {
        /// <summary>
        /// Unity declares keepWaiting abstract; here it is virtual and false, so a plain instance
        /// never makes a coroutine wait.
        /// </summary>
        public virtual bool keepWaiting { get { return false; } }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        internal static Object Load(string path, Type type)
        {
            Object asset;
            if (!s_cache.TryGetValue(path, out asset) || asset == null)
            {
                asset = LoadFile(Player.ResourceFolder, path);
                s_cache[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The file is read at once, during this call, where Unity loads in the background;
            // only the asset's handover is held back a frame.
            return new ResourceRequest { m_asset = Load(path, typeof(Object)) };
        }

        /// <summary>Forgets a loaded asset, so the next load reads its file anew.</summary>
        public static void UnloadAsset(Object asset)
        {
            foreach (string path in new List<string>(s_cache.Keys))
            {
                if (ReferenceEquals(s_cache[path], asset))
                {
                    s_cache.Remove(path);
                }
            }
        }

        internal static void Clear()
        {
            s_cache.Clear();
        }

        /// <summary>
        /// PATH.json or PATH.txt is a TextAsset, PATH.png a Texture2D, PATH.wav an AudioClip and
        /// PATH.prefab a layout (a template object outside the scene); none gives null.
        /// </summary>
        internal static Object LoadFile(string folder, string path)
        {
            string file = Path.Combine(folder, path);
            string name = Path.GetFileName(path);
            foreach (string ext in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + ext))
                {
                    return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
                }
            }
            if (File.Exists(file + ".png"))
            {
                return new Texture2D { name = name, m_path = path };
            }
            if (File.Exists(file + ".wav"))
            {
                return new AudioClip { name = name };
            }
            if (File.Exists(file + ".manifest"))
            {
                return new AssetBundleManifest { name = name };
            }
            if (File.Exists(file + ".prefab"))
            {
                return Layout.Parse(path, File.ReadAllLines(file + ".prefab"));
            }
            return null;
        }
    }

    /// <summary>
    /// The plain layout text: the root's name on the first line, then one object a line, two
    /// spaces of indent a level below the root: "Name : Component ... flags", where the flags
    /// are inactive, alpha=0 and pos=X,Y.
    /// </summary>
    internal static class Layout
    {
        public static GameObject Parse(string path, string[] lines)
        {
            var stack = new List<GameObject>();
            foreach (string raw in lines)
            {
                if (raw.Trim().Length == 0)
                {
                    continue;
                }
                string line = raw.TrimEnd();
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                line = line.TrimStart(' ');
                int split = line.IndexOf(" : ", StringComparison.Ordinal);
                var go = new GameObject(split < 0 ? line : line.Substring(0, split), true);
                if (split >= 0)
                {
                    foreach (string word in line.Substring(split + 3).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        Apply(go, word, path);
                    }
                }
                if (stack.Count == 0)
                {
                    stack.Add(go);
                    continue;
                }
                depth = Math.Max(1, Math.Min(depth, stack.Count));
                stack.RemoveRange(depth, stack.Count - depth);
                go.transform.SetParent(stack[depth - 1].transform, false);
                stack.Add(go);
            }
            return stack.Count > 0 ? stack[0] : null;
        }

        private static void Apply(GameObject go, string word, string path)
        {
            switch (word)
            {
                case "Image": go.AddComponent<Image>(); return;
                case "RawImage": go.AddComponent<RawImage>(); return;
                case "Text": go.AddComponent<Text>(); return;
                case "Button": go.AddComponent<Button>(); return;
                case "Slider": go.AddComponent<Slider>(); return;
                case "CanvasGroup": go.AddComponent<CanvasGroup>(); return;
                case "inactive": go.m_active = false; return;
            }
            if (word.StartsWith("alpha="))
            {
                float alpha = float.Parse(word.Substring(6), System.Globalization.CultureInfo.InvariantCulture);
                foreach (var graphic in go.GetComponents<Graphic>())
                {
                    Color c = graphic.color;
                    c.a = alpha;
                    graphic.color = c;
                }
                foreach (var group in go.GetComponents<CanvasGroup>())
                {
                    group.alpha = alpha;
                }
                return;
            }
            if (word.StartsWith("pos="))
            {
                string[] xy = word.Substring(4).Split(',');
                go.transform.localPosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0);
                return;
            }
            Player.Print("player", "layout " + path + ": unknown word " + word + " on " + go.name);
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;
        /// <summary>
        /// As with ResourceRequest, this gives null before isDone, where Unity waits for the load
        /// and then gives the asset.
        /// </summary>
        public Object asset { get { return isDone ? m_asset : null; } }
    }

    /// <summary>A bundle is a folder laid out as the resource folder.</summary>
    public class AssetBundle : Object
    {
        private string m_folder;

        public static AssetBundle LoadFromFile(string path)
        {
            return Directory.Exists(path) ? new AssetBundle { m_folder = path, name = Path.GetFileName(path) } : null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            Object asset = Resources.LoadFile(m_folder, name);
            return new AssetBundleRequest { m_asset = type.IsInstanceOfType(asset) ? asset : null };
        }
    }

    public class AssetBundleManifest : Object
    {
    }

    /// <summary>
    /// A GET, finished before the frame that made it ends. This player has no network beyond the
    /// machine itself: the request goes to Player.Server with the requested path and query, and
    /// only a loopback address is asked; any other fails, printed, with empty text.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private string m_text = "";

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (Player.Server != null)
                {
                    uri = new Uri(new Uri(Player.Server), uri.PathAndQuery);
                }
                if (!uri.IsLoopback)
                {
                    throw new HttpRequestException("no network to " + uri.Host);
                }
                m_text = s_client.GetStringAsync(uri).Result;
            }
            catch (Exception e)
            {
                Player.Print("www", url + ": " + e.GetBaseException().Message);
            }
        }

        public string text { get { return m_text; } }

        /// <summary>The request is over when it is made; nothing is left to release.</summary>
        public void Dispose()
        {
        }
    }
}
