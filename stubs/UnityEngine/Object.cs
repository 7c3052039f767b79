// Stand-in for the Unity engine (not Unity's code): the objects and components of the loaded scene.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Anything with a name that a scene holds, and the search over the loaded scene.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return SceneManager.objects.Where(item => item.activeSelf).SelectMany(item => item.components).OfType<T>().ToArray();
        }
    }

    /// <summary>
    /// An object of the loaded scene: its transform, its components and whether it is active.
    /// </summary>
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            SceneManager.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name)
        {
            return SceneManager.objects.FirstOrDefault(item => item.activeSelf && item.name == name);
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Position, rotation and children of a GameObject.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Vector3 eulerAngles { get; private set; }

        public void SetParent(Transform parent)
        {
            parent.children.Add(this);
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles = new Vector3(eulerAngles.x + eulers.x, eulerAngles.y + eulers.y, eulerAngles.z + eulers.z);
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>
    /// A script: receives Awake, Start and Update by name and runs its coroutines.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        private readonly List<(IEnumerator routine, long due)> coroutines = new List<(IEnumerator routine, long due)>();

        public void StartCoroutine(IEnumerator routine)
        {
            Resume(routine);
        }

        internal void SendMessage(string methodName)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }

        internal void ResumeDueCoroutines()
        {
            foreach ((IEnumerator routine, long due) coroutine in coroutines.Where(item => item.due <= Time.milliseconds).ToList())
            {
                coroutines.Remove(coroutine);
                Resume(coroutine.routine);
            }
        }

        private void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add((routine, Time.milliseconds + ((WaitForSeconds)routine.Current).milliseconds));
            }
        }
    }
}
