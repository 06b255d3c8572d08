// Stand-in for the Unity engine: sound, camera, light, renderer and particle parts as plain data, and
// the Animator, whose clip is a list of timed events that call methods on its object's scripts.
using System;
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // A one-shot plays for its clip's length, a loop until it is stopped.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public void Play()
        {
            playing = clip;
            startTime = Time.time;
        }

        public void Stop() => playing = false;

        public bool isPlaying => playing && (loop || Time.time - startTime < clip.length);
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.All<Camera>().Find(c => c.enabled && c.tag == "MainCamera");
    }

    public class Light : Behaviour { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class AnimationEvent
    {
        public int intParameter;
    }

    public class Animator : Behaviour
    {
        // "time:Method" or "time:Method:int" entries, read from the prefab.
        public string[] events = new string[0];
        [NonSerialized] float time;

        // Starts the clip again.
        public void Play(int layer) => time = 0;

        internal void Tick(float deltaTime)
        {
            foreach (string entry in events)
            {
                string[] parts = entry.Split(':');
                float at = float.Parse(parts[0], CultureInfo.InvariantCulture);
                if (at < time || at >= time + deltaTime)
                    continue;
                var e = new AnimationEvent { intParameter = parts.Length > 2 ? int.Parse(parts[2]) : 0 };
                Engine.SendToObject(gameObject, parts[1], e);
            }
            time += deltaTime;
        }
    }
}
