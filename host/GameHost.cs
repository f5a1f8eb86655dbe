using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Game.Common.Net;
using Game.StartSplash;
using GameServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game in this process: the server stand-in on a loopback port, the boot scene, frames, taps and typing.
    /// </summary>
    public class GameHost : IDisposable
    {
        public Server Server { get; private set; }

        public string DataDir { get; private set; }

        /// <summary>
        /// Starts the server and the game and runs frames until the title is up.
        /// A null dataDir is a fresh folder (a first run).
        /// </summary>
        public static GameHost Boot(string dataDir = null)
        {
            GameHost host = new GameHost();
            host.DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(host.DataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", host.DataDir);

            host.Server = new Server(Path.Combine(host.DataDir, "server"));
            host.Server.Clock = Game.Util.DateTimeUtil.GetCurrentLocalTimeStamp;
            host.Server.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", host.Server.Url);
            ServiceConfig.COMMON_SERVER_IP_ADDRESS = host.Server.Url;
            ServiceConfig.BUSINESS_SERVER_STRING = host.Server.Url + "/{0}";
            ServiceConfig.RESOURCES_FILE_DIR = host.Server.Url + "/resources/";

            Engine.Reset();
            Scenes.Install();
            Scenes.BuildBoot();
            host.WaitFor(TitleUp, 30f);
            return host;
        }

        /// <summary>
        /// The title is up once its start button takes taps (the white cover has let them through).
        /// </summary>
        public static bool TitleUp()
        {
            GameObject start = FindActive("StartBumper/startButton", false);
            return start != null && CanTap(start);
        }

        public void Wait(float seconds)
        {
            Engine.Run(seconds);
        }

        /// <summary>
        /// Runs frames until the condition holds or the time is up; true if it holds.
        /// </summary>
        public bool WaitFor(Func<bool> condition, float seconds = 30f)
        {
            for (int i = 0; i < seconds / Engine.FrameTime && !condition(); i++)
            {
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>
        /// Taps the object (or, if it takes no taps, its first part that does), as a finger would:
        /// a part lying over it takes the tap instead.
        /// </summary>
        public bool Tap(string nameOrPath)
        {
            GameObject go = FindActive(nameOrPath, true);
            if (go != null && !PointerInput.IsTappable(go))
            {
                go = ActiveObjects(go.transform).Find(PointerInput.IsTappable);
            }
            if (go == null || !PointerInput.IsTappable(go))
            {
                return false;
            }
            PointerInput.Tap(Cover(go) ?? go);
            Engine.Frame();
            return true;
        }

        /// <summary>
        /// Holds a finger on the object for the seconds given (a long press), then lifts it.
        /// </summary>
        public bool Press(string nameOrPath, float seconds = 1f)
        {
            GameObject go = FindActive(nameOrPath, true);
            if (go == null || !PointerInput.IsTappable(go))
            {
                return false;
            }
            PointerInput.Press(Cover(go) ?? go, () => Wait(seconds));
            Engine.Frame();
            return true;
        }

        public bool Type(string nameOrPath, string text)
        {
            GameObject go = FindActive(nameOrPath, false);
            if (go == null || Script<InputField>(go) == null && Script<Slider>(go) == null)
            {
                return false;
            }
            PointerInput.Type(go, text);
            Engine.Frame();
            return true;
        }

        public GameObject Find(string nameOrPath)
        {
            return FindActive(nameOrPath, false);
        }

        // The last (topmost) active object whose path (numbered as Paths numbers it) is this name or path or ends
        // with it; a tappable one first.
        private static GameObject FindActive(string nameOrPath, bool tappable)
        {
            GameObject found = null;
            foreach ((GameObject go, string path) in Paths())
            {
                if (path == nameOrPath || path.EndsWith("/" + nameOrPath))
                {
                    if (found == null || !tappable || PointerInput.IsTappable(go) || !PointerInput.IsTappable(found))
                    {
                        found = go;
                    }
                }
            }
            return found;
        }

        // The script on the last (topmost) active object that carries one.
        public T FindScript<T>() where T : Component
        {
            T found = null;
            foreach (GameObject go in ActiveObjects(null))
            {
                found = Script<T>(go) ?? found;
            }
            return found;
        }

        /// <summary>
        /// The active UI: each object that shows a text, takes typing, takes a tap or plays a sound, by its path.
        /// </summary>
        public string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach ((GameObject go, string path) in Paths())
            {
                Text text = Script<Text>(go);
                InputField input = Script<InputField>(go);
                bool tappable = CanTap(go);
                AudioSource[] sounds = Array.FindAll(go.GetComponents<AudioSource>(), s => s.isPlaying);
                if ((text == null || text.text == "") && input == null && !tappable && sounds.Length == 0)
                {
                    continue;
                }
                sb.Append(path);
                if (text != null && text.text != "")
                {
                    sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                }
                if (input != null)
                {
                    sb.Append("  [input \"").Append(input.text).Append("\"]");
                }
                if (tappable)
                {
                    sb.Append("  [tap]");
                }
                foreach (AudioSource sound in sounds)
                {
                    sb.Append("  [sound \"").Append(sound.clip == null ? "" : sound.clip.name).Append("\" volume ")
                        .Append(sound.volume.ToString(CultureInfo.InvariantCulture)).Append(sound.loop ? " loop]" : "]");
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        public void Dispose()
        {
            Engine.Reset();
            Server.Dispose();
        }

        private static bool CanTap(GameObject go)
        {
            return PointerInput.IsTappable(go) && Cover(go) == null;
        }

        // The shown part that lies over this one (Scenes.Covers) and takes its taps, if any.
        private static GameObject Cover(GameObject go)
        {
            string path = PathOf(go);
            foreach (string[] cover in Scenes.Covers)
            {
                if (!path.EndsWith("/" + cover[1]))
                {
                    continue;
                }
                string coverPath = path.Substring(0, path.Length - cover[1].Length) + cover[0];
                foreach (GameObject other in ActiveObjects(null))
                {
                    if (PathOf(other) == coverPath && CatchesTaps(other))
                    {
                        return other;
                    }
                }
            }
            return null;
        }

        private static bool CatchesTaps(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup group = Script<CanvasGroup>(t.gameObject);
                if (group != null && group.enabled && !group.blocksRaycasts)
                {
                    return false;
                }
            }
            return true;
        }

        // The active objects in the scene (or under one object), depth first.
        private static List<GameObject> ActiveObjects(Transform under)
        {
            List<GameObject> list = new List<GameObject>();
            if (under != null)
            {
                Collect(under, list);
                return list;
            }
            foreach (GameObject root in Engine.Roots())
            {
                Collect(root.transform, list);
            }
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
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

        // The component the object has (GetComponent on a blank object would add one).
        private static T Script<T>(GameObject go) where T : Component
        {
            T[] found = go.GetComponents<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // The active objects by their paths, depth first; the second and later objects of one path carry their
        // number ("A/B#2"), and so do the paths of their parts ("A/B#2/C").
        private static List<(GameObject, string)> Paths()
        {
            List<(GameObject, string)> list = new List<(GameObject, string)>();
            Dictionary<Transform, string> paths = new Dictionary<Transform, string>();
            Dictionary<string, int> counts = new Dictionary<string, int>();
            foreach (GameObject go in ActiveObjects(null))
            {
                Transform parent = go.transform.parent;
                string path = parent == null ? go.name : paths[parent] + "/" + go.name;
                int count;
                counts.TryGetValue(path, out count);
                counts[path] = ++count;
                paths[go.transform] = path = count > 1 ? path + "#" + count : path;
                list.Add((go, path));
            }
            return list;
        }

        private static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }
    }
}
