// The host that plays the Unity engine's part: it loads the intro scene and runs the frame loop of
// the stand-in engine (stubs/UnityEngine).
using UnityEngine;

namespace Player
{
    public static class Host
    {
        public static void Main()
        {
            Start();
        }

        // Starts the game afresh, as a new run of the program does.
        public static void Start()
        {
            Engine.Reset();
            Application.LoadLevel("Splash");
            Engine.EndFrame();
        }

        // Runs frames for that much game time.
        public static void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.Round(seconds / Engine.FrameTime) && !Engine.quit; i++)
                Engine.Frame();
        }
    }
}
