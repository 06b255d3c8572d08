// The host's scenes, which the Unity editor would hold: built in code with only what the game's
// scripts find in them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

namespace Player
{
    static class Scenes
    {
        internal static Action Get(string name)
        {
            switch (name)
            {
                case "Splash": return Splash;
                case "MainMenu": return MainMenu;
                case "World": return World;
                default: return null;
            }
        }

        static GameObject Child(string name, GameObject parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        static GameObject MainCamera()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            return camera;
        }

        // The intro: the car's animation plays the intro sounds and blurs the camera, then loads the menu.
        static void Splash()
        {
            MainCamera().AddComponent<MotionBlur>().enabled = false;
            var car = new GameObject("SplashCar");
            var control = car.AddComponent<SplashCarControl>();
            control.sound1 = (AudioClip)Resources.Load("Sounds/Intro1");
            control.sound2 = (AudioClip)Resources.Load("Sounds/Intro2");
            control.sound3 = (AudioClip)Resources.Load("Sounds/Intro3");
            car.AddComponent<Animator>().events = new[] { "0.5:PlaySound:1", "2:PlaySound:2", "3:PlaySound:3", "4:PlaySound:4", "5:PlaySound:5", "6:StartGame" };
        }

        static void MainMenu()
        {
            var menu = new GameObject("MainMenu");
            var control = menu.AddComponent<MainMenuControl>();
            control.Content = Child("Content", menu).transform;
            var buttons = new (string, UnityAction)[] {
                ("bPlay", control.PlayGame), ("bHelp", control.HelpGame), ("bAbout", control.AboutGame), ("bScore", control.ScoreGame),
                ("bMoreGames", control.MoreGames), ("bY8", control.goY8), ("bQuit", control.QuitGame) };
            foreach (var (name, action) in buttons)
                Child(name, menu).AddComponent<Button>().onClick.AddListener(action);
        }

        // The five tracks: each a route that starts at its start grid (LocationSet) and runs 160 m
        // ahead, 60 m to the right and back, over a ground under the grid and the route; then the
        // race's SceneControl.
        static void World()
        {
            MainCamera().AddComponent<CamControl>();
            for (int track = 1; track <= 5; track++)
            {
                var path = new GameObject("PathP" + track);
                path.AddComponent<WaypointCircuit>();
                CarSet[] grid = new LocationSet(track).carSet;
                Quaternion heading = Quaternion.Euler(grid[0].CarRotation);
                Vector3 start = grid[0].CarPosition, ahead = heading * new Vector3(0, 0, 160), right = heading * new Vector3(60, 0, 0);
                Vector3 min = start, max = start;
                foreach (Vector3 point in new[] { start, start + ahead, start + ahead + right, start + right })
                {
                    Child("Waypoint", path).transform.position = point;
                    Fit(point, ref min, ref max);
                }
                foreach (CarSet car in grid)
                    Fit(car.CarPosition, ref min, ref max);
                // The ground's top is where a car on the grid rests.
                var ground = new GameObject("GroundP" + track) { tag = "Terrain" };
                ground.transform.position = new Vector3((min.x + max.x) / 2, start.y - 1.25f, (min.z + max.z) / 2);
                ground.AddComponent<BoxCollider>().size = new Vector3(max.x - min.x + 100, 1, max.z - min.z + 100);
            }
            var control = new GameObject("SceneControl").AddComponent<SceneControl>();
            control.startSignal = (GameObject)Resources.Load("Fx/StartSignal");
        }

        static void Fit(Vector3 point, ref Vector3 min, ref Vector3 max)
        {
            min = new Vector3(Math.Min(min.x, point.x), 0, Math.Min(min.z, point.z));
            max = new Vector3(Math.Max(max.x, point.x), 0, Math.Max(max.z, point.z));
        }
    }
}
