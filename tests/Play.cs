using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does, with PlayerPrefs in a file of the test's own, and drives it
    /// with the host's typed commands.
    /// </summary>
    public class Play
    {
        readonly StringWriter output = new StringWriter();

        public Play(params (string key, int value)[] prefs)
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
            foreach (var (key, value) in prefs)
                PlayerPrefs.SetInt(key, value);
            Console.SetOut(output);
            Player.Host.Start();
        }

        // Runs the commands and returns what the game printed meanwhile.
        public string Run(params string[] commands)
        {
            int from = output.ToString().Length;
            foreach (string command in commands)
                Player.Host.Run(command);
            return output.ToString().Substring(from);
        }

        // A new run of the program on the same PlayerPrefs.
        public void Restart() => Player.Host.Start();

        public Play ToMenu()
        {
            Run("wait 6.5");
            return this;
        }

        public static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

        // A button by name, or by the path "A/B" from a uniquely named object.
        public static bool Pressable(string path)
        {
            string[] names = path.Split('/');
            Transform t = GameObject.Find(names[0]).transform;
            for (int i = 1; i < names.Length; i++)
                t = t.Find(names[i]);
            return t.GetComponent<Button>().interactable;
        }
    }
}
