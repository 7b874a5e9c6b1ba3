// Stand-in for the Unity engine: game objects, their components and behaviours. Only what the
// game's scripts and the example call; PlayerLoop runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Marks a live game object for removal at the end of the step; others are left alone.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null && PlayerLoop.live.Contains(go) && !PlayerLoop.doomed.Contains(go))
            {
                PlayerLoop.doomed.Add(go);
            }
        }

        /// <summary>
        /// Copies a prefab into a new live object: its tag, scale and each component field by field.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject prefab = (GameObject)original ?? throw new ArgumentException("Instantiate: the original is null");
            GameObject copy = new GameObject(prefab.name + "(Clone)");
            copy.tag = prefab.tag;
            copy.transform.position = position;
            copy.transform.localScale = prefab.transform.localScale;
            foreach (Component c in prefab.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in PlayerLoop.live)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.FindAll(type.IsInstanceOfType));
            }
            Object[] result = (Object[])Array.CreateInstance(type, found.Count);
            ((ICollection)found).CopyTo(result, 0);
            return result;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// A new object is live at once; Resources.Add turns it into a prefab.
        /// </summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            PlayerLoop.live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponent<T>();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
    }

    /// <summary>
    /// Its callbacks (Start, FixedUpdate, Update, OnDestroy, collisions) are found by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the parameterless method of that name to its first yield; PlayerLoop resumes it.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, PlayerLoop.callbackFlags, null, Type.EmptyTypes, null);
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, body = (IEnumerator)m.Invoke(this, null) });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.routines.Add(new PlayerLoop.Routine { owner = this, method = methodName, due = PlayerLoop.frame + PlayerLoop.Frames(time), rate = PlayerLoop.Frames(repeatRate) });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.routines.RemoveAll(r => r.owner == this && r.method == methodName);
        }
    }
}
