// Stand-in of the Unity engine, not Unity itself: the frame loop and the life cycle of behaviours.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: runs the frames that the engine would run; the example drives it.
    /// </summary>
    public static class PlayerLoop
    {
        internal static bool loading;
        static float time;
        static readonly List<(MonoBehaviour behaviour, string methodName, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();

        /// <summary>One frame: physics step, Start of new behaviours, Update, LateUpdate, due
        /// Invokes, destroys.</summary>
        public static void RunFrame()
        {
            time += Time.deltaTime;
            Input.NextFrame();
            Physics2D.Step();
            foreach(MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start", null);
            }
            foreach(string methodName in new[] { "Update", "LateUpdate" })
            {
                foreach(MonoBehaviour behaviour in Behaviours().Where(b => b.started))
                {
                    if(behaviour.gameObject.IsLive && behaviour.enabled)
                    {
                        Send(behaviour, methodName, null);
                    }
                }
            }
            foreach(var invoke in invokes.Where(i => i.due <= time + 0.0001f).ToList())
            {
                invokes.Remove(invoke);
                if(invoke.behaviour != null)
                {
                    Send(invoke.behaviour, invoke.methodName, null);
                }
            }
            foreach(var destroy in destroys.Where(d => d.due <= time + 0.0001f).ToList())
            {
                destroys.Remove(destroy);
                DestroyNow(destroy.target);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return GameObject.all.Where(o => o.IsLive).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        /// <summary>Calls Awake once on each behaviour of a live object in this tree.</summary>
        internal static void Wake(GameObject root)
        {
            if(loading || !root.IsLive)
            {
                return;
            }
            foreach(MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake", null);
            }
        }

        internal static bool Send(GameObject target, string methodName, object value)
        {
            bool received = false;
            foreach(MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                received |= Send(behaviour, methodName, value);
            }
            return received;
        }

        // Message methods are found by name, public or not.
        static bool Send(MonoBehaviour behaviour, string methodName, object value)
        {
            for(var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (value == null ? 0 : 1));
                if(method != null)
                {
                    try
                    {
                        method.Invoke(behaviour, value == null ? null : new[] { value });
                    }
                    catch(TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return true;
                }
            }
            return false;
        }

        internal static void Invoke(MonoBehaviour behaviour, string methodName, float delay)
        {
            invokes.Add((behaviour, methodName, time + delay));
        }

        internal static void Destroy(Object target, float delay)
        {
            destroys.Add((target, time + delay));
        }

        static void DestroyNow(Object target)
        {
            if(target is GameObject gameObject)
            {
                gameObject.transform.SetParent(null);
                Remove(gameObject);
            }
            else if(target is Component component)
            {
                // Destroying a single behaviour sends it no OnDestroy here, unlike Unity.
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        static void Remove(GameObject gameObject)
        {
            // No OnDestroy is sent to behaviours removed here, whether by Destroy or by loading a
            // scene, whereas Unity calls OnDestroy in both cases.
            gameObject.destroyed = true;
            GameObject.all.Remove(gameObject);
            foreach(Component component in gameObject.components)
            {
                component.destroyed = true;
            }
            foreach(Transform child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
        }

        /// <summary>Removes every object of the loaded scene, for SceneManager.LoadScene.</summary>
        internal static void Unload()
        {
            foreach(GameObject gameObject in GameObject.all.ToList())
            {
                Remove(gameObject);
            }
            invokes.Clear();
            destroys.Clear();
            Physics2D.Clear();
        }
    }
}
