// Stand-in for the rest of the Unity engine that the scripts call, with its Ads and Analytics
// services: plain values and the host's input. No physics, rendering or sound is simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public static class Time
    {
        public static float deltaTime, unscaledTime, timeScale = 1;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next() / (double)(int.MaxValue - 1));

        // The maximum left out.
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // The host sets the touches, and the key that went down for one frame.
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static KeyCode keyDown;

        public static int touchCount => touches.Length;

        public static bool GetKeyDown(KeyCode key) => key == keyDown;
    }

    public static class Screen
    {
        public static int width;
    }

    // Kept in a file in the program's own folder, so they survive a restart.
    public static class PlayerPrefs
    {
        private static readonly string path = Path.Combine(AppContext.BaseDirectory, "prefs.txt");

        private static Dictionary<string, int> Read() => !File.Exists(path) ? new Dictionary<string, int>()
            : File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));

        public static int GetInt(string key) => Read().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll()
        {
            File.Delete(path);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Makes no sound: it plays until the clip's length has passed in unscaled time.
    public class AudioSource : Component
    {
        private float playedAt = float.NegativeInfinity;
        public AudioClip clip;
        public bool mute;

        public bool isPlaying => Time.unscaledTime - playedAt < clip.length;

        public void Play()
        {
            playedAt = Time.unscaledTime;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public class Collider2D : Component
    {
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
    }

    public class HingeJoint2D : Component
    {
        public JointMotor2D motor;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public Color color = new Color { a = 1 };
    }
}

namespace UnityEngine.Advertisements
{
    // There is no ad service here: an ad is always ready, and showing one only says so.
    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static void Show()
        {
            Console.WriteLine("Ad shown");
        }
    }
}

namespace UnityEngine.Analytics
{
    // There is no analytics service here: an event is printed.
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
