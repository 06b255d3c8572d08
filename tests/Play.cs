using System;
using System.Globalization;
using System.IO;
using System.Linq;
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

        // From the menu into a race on that track, with the current car.
        public Play Race(int track)
        {
            ToMenu().Run("click bPlay", "click bPl" + track, "click bNext");
            return this;
        }

        // Into the race on that track, past its start lights.
        public static Play Started(int track, params (string key, int value)[] prefs)
        {
            var play = new Play(prefs).Race(track);
            play.Run("wait 3.1");
            return play;
        }

        public static GameObject Car(string tag) => Engine.objects.Find(o => o.tag == tag);

        public static GameObject[] AiCars => Engine.objects.FindAll(o => o.tag == "AI").ToArray();

        public static CarInterAction PlayerCar => Car("Player").GetComponent<CarInterAction>();

        // Drives the player's car round track 1 as a player at the keys would: steers toward the next
        // corner of the route, turning toward the one after some 15 m before it, and brakes into sharp turns.
        public void Drive(float seconds)
        {
            Transform[] corners = GameObject.Find("PathP1").transform.Cast<Transform>().ToArray();
            int next = 1;
            for (float t = 0; t < seconds; t += 0.1f)
            {
                Transform car = Car("Player").transform;
                if (Vector3.Distance(car.position, corners[next].position) < 15)
                    next = (next + 1) % corners.Length;
                Vector3 local = Quaternion.Inverse(car.rotation) * (corners[next].position - car.position);
                float angle = Mathf.Atan2(local.x, local.z) * Mathf.Rad2Deg;
                bool brake = Mathf.Abs(angle) > 20 && PlayerCar.carController.CurrentSpeed > 50;
                Run("axis Horizontal " + Mathf.Clamp(angle / 30, -1, 1).ToString(CultureInfo.InvariantCulture), "axis Vertical " + (brake ? -1 : 1), "wait 0.1");
            }
        }

        public static float RouteLength => GameObject.Find("PathP1").GetComponent<UnityStandardAssets.Utility.WaypointCircuit>().Length;

        // Puts the player past the last lap of any track with the given number of AI cars ahead of it.
        public void Finish(int carsAhead, int raceCash)
        {
            PlayerCar.cash = raceCash;
            PlayerCar.carTracker.progressDistance = RouteLength * 9;
            for (int i = 0; i < carsAhead; i++)
                AiCars[i].GetComponent<CarInterAction>().carTracker.progressDistance = RouteLength * 9 + 1;
            Run("wait 0.02");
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
