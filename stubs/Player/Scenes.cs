// The host's scenes, which the Unity editor would hold: built in code with only what the game's
// scripts find in them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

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
    }
}
