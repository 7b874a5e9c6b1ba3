// Stand-in for the Unity engine's player loop: one fixed step of 0.02 s runs Start, FixedUpdate,
// the circle physics, Update, due coroutines and invokes, then destroys and the scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal const BindingFlags callbackFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<GameObject> live = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static int frame;
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>
        /// A coroutine (body) or a repeating invoke (method), due at a step.
        /// </summary>
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public int due, rate;
        }

        public static void Step()
        {
            Input.NextStep();
            foreach (MonoBehaviour b in Behaviours())
            {
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            SendAll("FixedUpdate");
            Physics();
            SendAll("Update");
            foreach (Routine r in routines.ToArray())
            {
                if (r.due > frame || !routines.Remove(r)) continue;
                if (r.body != null)
                {
                    Resume(r);
                }
                else
                {
                    r.due += r.rate;
                    routines.Add(r);
                    Send(r.owner, r.method);
                }
            }
            frame++;
            DestroyDoomed();
            SceneManager.LoadPending();
        }

        internal static int Frames(float seconds)
        {
            return Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
        }

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = frame + (wait == null ? 1 : Frames(wait.seconds));
            routines.Add(r);
        }

        internal static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                GameObject go = doomed[0];
                doomed.RemoveAt(0);
                live.Remove(go);
                routines.RemoveAll(r => r.owner.gameObject == go);
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    Send(b, "OnDestroy");
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return live.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendAll(string method)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started) Send(b, method);
            }
        }

        static void Send(GameObject go, string method, object arg)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (b.started) Send(b, method, arg);
            }
        }

        /// <summary>
        /// Calls the method of that name if the behaviour has one; an exception is logged, as Unity does.
        /// </summary>
        static void Send(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, callbackFlags);
            try
            {
                m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        /// <summary>
        /// Each object with a Collider2D is a circle of radius localScale.x / 2. Pairs without any
        /// behaviour are skipped: nothing would hear of them.
        /// </summary>
        static void Physics()
        {
            // Contacts here need no Rigidbody2D, while Unity sends contact messages only when one
            // of the pair has a Rigidbody2D.
            List<GameObject> bodies = live.FindAll(go => go.GetComponent<Collider2D>() != null);
            bool[] scripted = bodies.Select(go => go.GetComponent<MonoBehaviour>() != null).ToArray();
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < bodies.Count; i++)
            {
                for (int j = i + 1; j < bodies.Count; j++)
                {
                    if (!scripted[i] && !scripted[j]) continue;
                    GameObject a = bodies[i], b = bodies[j];
                    float dx = a.transform.position.x - b.transform.position.x;
                    float dy = a.transform.position.y - b.transform.position.y;
                    float reach = (a.transform.localScale.x + b.transform.localScale.x) / 2;
                    if (dx * dx + dy * dy >= reach * reach) continue;
                    now.Add((a, b));
                    bool began = !touching.Contains((a, b));
                    Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
                    // Triggers get only an enter message and collisions get no exit message,
                    // unlike Unity, which also sends OnTriggerStay2D and the Exit2D messages.
                    if (ca.isTrigger || cb.isTrigger)
                    {
                        if (!began) continue;
                        Send(a, "OnTriggerEnter2D", cb);
                        Send(b, "OnTriggerEnter2D", ca);
                    }
                    else
                    {
                        string method = began ? "OnCollisionEnter2D" : "OnCollisionStay2D";
                        Send(a, method, new Collision2D { gameObject = b });
                        Send(b, method, new Collision2D { gameObject = a });
                    }
                }
            }
            touching = now;
        }
    }
}
