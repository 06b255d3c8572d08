// The host that plays the Unity engine's part: it loads the intro scene, runs the frame loop of the
// stand-in engine (stubs/UnityEngine) and hands in the player's typed commands, one a line:
//   click NAME | type NAME TEXT | key C | mouse | axis NAME VALUE | wait SECONDS | show | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Host
    {
        public static void Main()
        {
            Start();
            string line;
            while (!Engine.quit && (line = Console.ReadLine()) != null)
                Run(line);
        }

        // Starts the game afresh, as a new run of the program does.
        public static void Start()
        {
            Engine.scenes = Scenes.Get;
            Engine.Reset();
            Application.LoadLevel("Splash");
            Engine.EndFrame();
        }

        // Runs one command; false once the game has quit.
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (words.FirstOrDefault())
            {
                case "click":
                    Click(words[1]);
                    break;
                case "type":
                    Find<InputField>(words[1]).text = words.Length > 2 ? words[2] : "";
                    break;
                case "key":
                    Input(new UnityEngine.Event { type = EventType.KeyDown, character = words[1][0] });
                    break;
                case "mouse":
                    Input(new UnityEngine.Event { type = EventType.MouseDown, button = 0 });
                    break;
                case "axis":
                    UnityEngine.Input.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    Show();
                    break;
                case "quit":
                    Engine.quit = true;
                    break;
                default:
                    Console.WriteLine("commands: click NAME, type NAME TEXT, key C, mouse, axis NAME VALUE, wait SECONDS, show, quit");
                    break;
            }
            return !Engine.quit;
        }

        // Runs frames for that much game time.
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.Round(seconds / Engine.FrameTime) && !Engine.quit; i++)
                Engine.Frame();
        }

        static void Input(UnityEngine.Event e)
        {
            Engine.Gui(e);
            Engine.Frame();
        }

        static void Click(string path)
        {
            Button button = Find<Button>(path);
            if (button == null)
                Console.WriteLine("no button " + path);
            else if (!button.interactable)
                Console.WriteLine(path + " can't be pressed now");
            else
            {
                button.onClick.Invoke();
                Engine.Frame();
            }
        }

        // The active component on the object of that name, or of that path "A/B" up its parents.
        static T Find<T>(string path) where T : Component
        {
            string[] names = path.Split('/');
            return Engine.All<T>().FirstOrDefault(c =>
            {
                Transform t = c.transform;
                for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                    if (t == null || t.name != names[i])
                        return false;
                return true;
            });
        }

        static void Show()
        {
            Console.WriteLine("scene " + Engine.scene);
            foreach (var text in Engine.All<Text>())
                Console.WriteLine(text.name + ": " + text.text.Replace("\n", "\\n"));
            foreach (var button in Engine.All<Button>())
                Console.WriteLine(button.name + (button.interactable ? " [on]" : " [off]"));
            foreach (var field in Engine.All<InputField>())
                Console.WriteLine(field.name + ": [" + field.text + "]");
            foreach (var source in Engine.All<AudioSource>())
                if (source.isPlaying)
                    Console.WriteLine("sound " + source.clip.name);
            Console.WriteLine("fullscreen " + Screen.fullScreen + ", pause " + (Time.timeScale == 0) + ", sound paused " + AudioListener.pause);
            foreach (var go in Engine.objects)
                if (go.tag == "Player" || go.tag == "AI")
                {
                    Vector3 p = go.transform.position;
                    Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "car {0} {1} at {2:F1}, {3:F1}, {4:F1}", go.name, go.tag, p.x, p.y, p.z));
                }
        }
    }
}
