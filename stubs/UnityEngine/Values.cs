// Stand-in for the Unity engine (not Unity's code): values, time, saved settings, sound and the
// application. Art and sound are blank placeholders that have only a name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A colour by its red, green and blue parts, 0 to 1.
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;

        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public static Color white { get; } = new Color(1, 1, 1);
        public static Color black { get; } = new Color(0, 0, 0);
        public static Color red { get; } = new Color(1, 0, 0);
        public static Color green { get; } = new Color(0, 1, 0);
        public static Color cyan { get; } = new Color(0, 1, 1);

        public override string ToString()
        {
            return "RGB(" + r + ", " + g + ", " + b + ")";
        }
    }

    /// <summary>
    /// A point on the screen.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    /// <summary>
    /// A point or a rotation in space.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 forward { get; } = new Vector3(0, 0, 1);

        public static Vector3 operator *(Vector3 vector, float factor)
        {
            return new Vector3(vector.x * factor, vector.y * factor, vector.z * factor);
        }

        public static implicit operator Vector3(Vector2 vector)
        {
            return new Vector3(vector.x, vector.y, 0);
        }
    }

    /// <summary>
    /// A blank placeholder for a picture, known by its name.
    /// </summary>
    public class Sprite : Object
    {
    }

    /// <summary>
    /// A blank placeholder for a sound, known by its name.
    /// </summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Marks a private field that the scene sets.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>
    /// What a coroutine yields to sleep for some seconds.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly long milliseconds;

        public WaitForSeconds(float seconds)
        {
            milliseconds = (long)Math.Round(seconds * 1000);
        }
    }

    /// <summary>
    /// The game's clock, moved only by SceneManager.Wait.
    /// </summary>
    public static class Time
    {
        internal static long milliseconds;

        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// Random numbers.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>
    /// Saved whole numbers, kept as "key=value" lines in a file of the current folder.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            File.WriteAllLines(FileName, values.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static Dictionary<string, int> Read()
        {
            if (!File.Exists(FileName))
            {
                return new Dictionary<string, int>();
            }
            return File.ReadAllLines(FileName).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]));
        }
    }

    /// <summary>
    /// Plays sounds; the stand-in for the sound device writes a line naming each clip it hears.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;

        public void PlayOneShot(AudioClip clip)
        {
            if (volume > 0)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }

    /// <summary>
    /// The running application: its version, the browser and quitting.
    /// </summary>
    public static class Application
    {
        public static string version { get; set; }

        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("[open url] " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[quit]");
            quitting?.Invoke();
        }
    }
}
