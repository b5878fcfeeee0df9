// The console host that plays the part of the Unity player: it loads the scenes, runs the frames
// and hands the player's typed commands (taps, presses, keys) to the scripts.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Player
{
    public class Host
    {
        public bool Running { get; private set; } = true;

        /// <summary>A fresh engine with the BootScene loaded.</summary>
        public static Host Start(int seed, string prefsPath, string language)
        {
            Engine.Reset(seed);
            PlayerPrefs.FilePath = prefsPath;
            Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
            Scenes.Register();
            Engine.LoadSceneNow("BootScene");
            return new Host();
        }

        public static int Main(string[] args)
        {
            int seed = 1;
            string prefs = "PlayerPrefs.txt", language = "English";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
                else if (args[i] == "--prefs") prefs = args[i + 1];
                else if (args[i] == "--language") language = args[i + 1];
            }
            Host host = Start(seed, prefs, language);
            string line;
            while (host.Running && (line = Console.ReadLine()) != null) host.Run(line);
            return 0;
        }

        public void Frames(int n)
        {
            for (int i = 0; i < n && Running; i++)
            {
                Engine.Frame();
                if (Engine.QuitRequested) Running = false;
            }
        }

        /// <summary>Runs one typed command; '#' starts a comment.</summary>
        public void Run(string line)
        {
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || !Running) return;
            Console.WriteLine("> " + string.Join(" ", w));
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); break;
                // Converts at a fixed 60 frames a second, so 1.5 becomes 90 frames. A Unity
                // player's frame rate varies.
                case "seconds": Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60)); break;
                case "call": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
                // Both OnPress messages go out in one step with no frame between, and no OnClick
                // follows. NGUI sends press-down and press-up as a touch begins and ends, then a
                // click after the release.
                case "press": Send(w[1], "OnPress", true); Send(w[1], "OnPress", false); break;
                // OnClick is sent with no OnPress before it, unlike NGUI, where a click follows a
                // press and release.
                case "click": Send(w[1], "OnClick", null); break;
                case "key": Input.PressKey(w[1]); Frames(1); break;
                case "tap": Input.PressMouse(); Frames(1); break;
                case "swipe":
                    // The finger comes in from above the screen, moves over the point and lifts.
                    float x = float.Parse(w[1], CultureInfo.InvariantCulture), y = float.Parse(w[2], CultureInfo.InvariantCulture);
                    Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(x, y + 10) });
                    Frames(1);
                    Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = new Vector2(x, y) });
                    Frames(1);
                    Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(x, y) });
                    Frames(1);
                    break;
                case "pause": Engine.SendPause(true); break;
                case "resume": Engine.SendPause(false); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                case "prefs":
                    foreach (var p in PlayerPrefs.All.Where(p => !p.Key.EndsWith("#hash"))) Console.WriteLine(p.Key + " = " + p.Value);
                    break;
                case "quit": Running = false; break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
            if (Engine.QuitRequested) Running = false;
        }

        /// <summary>The first active object with that name, or whose path ends in that path.</summary>
        public static GameObject Find(string path)
        {
            return Engine.ActiveComponents<Transform>().FirstOrDefault(t => ("/" + PathOf(t)).EndsWith("/" + path))?.gameObject;
        }

        static void Send(string objectName, string method, object arg)
        {
            GameObject go = Find(objectName);
            if (go == null) { Console.WriteLine("no active object " + objectName); return; }
            if (!Engine.Call(go, method, arg)) Console.WriteLine(objectName + " has no " + method);
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The screen: every active label with text (under the object), its path and text.</summary>
        public static void Show(string under)
        {
            foreach (UILabel label in Engine.ActiveComponents<UILabel>())
            {
                if (label.text.Length == 0) continue;
                string path = PathOf(label.transform);
                if (under != null && !("/" + path + "/").Contains("/" + under + "/")) continue;
                Console.WriteLine(path + ": " + label.text.Replace("\n", " | "));
            }
        }
    }
}
