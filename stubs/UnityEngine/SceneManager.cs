// Stand-in for the Unity engine (not Unity's code): scene loading and the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Builds scenes with the builders that the player registers and runs their frames; a requested
    /// load takes effect once the running handler or frame is over.
    /// </summary>
    public static class SceneManager
    {
        private const long FrameMilliseconds = 100;

        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        private static string requestedScene;

        public static string sceneName { get; private set; }

        public static List<GameObject> objects { get; } = new List<GameObject>();

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            requestedScene = sceneName;
        }

        /// <summary>
        /// Ends the running handler or frame: a requested scene replaces the loaded one, then Awake
        /// and Start run on each of its scripts.
        /// </summary>
        public static void FinishFrame()
        {
            while (requestedScene != null)
            {
                sceneName = requestedScene;
                requestedScene = null;
                objects.Clear();
                builders[sceneName]();
                SendMessage("Awake");
                SendMessage("Start");
            }
        }

        /// <summary>
        /// Lets the seconds pass in frames of at most 0.1 s, each with Update and the coroutines due.
        /// </summary>
        public static void Wait(double seconds)
        {
            long end = Time.milliseconds + (long)Math.Round(seconds * 1000);
            while (Time.milliseconds < end)
            {
                long step = Math.Min(FrameMilliseconds, end - Time.milliseconds);
                Time.milliseconds += step;
                Time.deltaTime = step / 1000f;
                SendMessage("Update");
                foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
                {
                    behaviour.ResumeDueCoroutines();
                }
                FinishFrame();
            }
        }

        private static void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.SendMessage(methodName);
            }
        }
    }
}
