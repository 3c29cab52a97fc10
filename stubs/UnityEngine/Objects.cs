// Stand-in of the Unity engine, not Unity itself: objects, components and transforms, plain.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>Copies the object with its children and components; references inside the copy
        /// point at the copy's own parts.</summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, copies);
            foreach(Component component in copies.Values.OfType<Component>())
            {
                for(var type = component.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach(var field in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        if(value is Object part && copies.TryGetValue(part, out Object partCopy))
                        {
                            field.SetValue(component, partCopy);
                        }
                        else if(value is Object[] parts)
                        {
                            var array = (Object[])parts.Clone();
                            for(int i = 0; i < array.Length; i++)
                            {
                                if(array[i] is not null && copies.TryGetValue(array[i], out Object elementCopy))
                                {
                                    array[i] = elementCopy;
                                }
                            }
                            field.SetValue(component, array);
                        }
                    }
                }
            }
            copy.name = original.name + "(Clone)";
            PlayerLoop.Wake(copy);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.activeSelf = original.activeSelf;
            copy.transform.position = original.transform.position;
            copy.transform.SetParent(parent);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach(Component component in original.components.Where(c => c is not Transform))
            {
                // MemberwiseClone copies every field, private and non-serialized ones too, whereas
                // Unity's Instantiate copies serialized fields only and leaves the rest at their
                // initial values.
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                if(clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                }
                copy.components.Add(clone);
                copies[component] = clone;
            }
            foreach(Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>Destroys the object at the end of the frame, or that many seconds later; null is allowed.</summary>
        public static void Destroy(Object obj, float delay = 0.0f)
        {
            if(obj is not null)
            {
                PlayerLoop.Destroy(obj, delay);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return GameObject.all.Where(o => o.IsLive).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        // The loaded scene's objects, prefabs included, in the order they were made.
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        // Stand-in only: a template outside the scene, as a prefab asset is.
        public bool isPrefab;
        public readonly Transform transform;
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            all.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsLive
        {
            get { return !destroyed && activeInHierarchy && !transform.root.gameObject.isPrefab; }
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only, whereas Unity's Find also accepts a path such as
            // "Parent/Child".
            return all.FirstOrDefault(o => o.name == name && o.IsLive);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            // Only Awake can follow here, whereas Unity also sends OnEnable or OnDisable when an
            // object turns on or off.
            PlayerLoop.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            PlayerLoop.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            if(activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach(Transform child in transform.children)
                {
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>());
                }
            }
            return found.ToArray();
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // The message reaches the object's behaviours even when the object is inactive,
            // whereas Unity sends messages to active objects only.
            if(!PlayerLoop.Send(this, methodName, value))
            {
                Debug.Log("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.CompareTag(tag);
        }

        public void SendMessage(string methodName, object value = null)
        {
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component
    {
        Vector3 worldPosition;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Transform root
        {
            get { return parent is null ? this : parent.root; }
        }

        // The world position; setting it moves the children along.
        public Vector3 position
        {
            get { return worldPosition; }
            set { Move(value - worldPosition); }
        }

        void Move(Vector3 delta)
        {
            worldPosition = worldPosition + delta;
            foreach(Transform child in children)
            {
                child.Move(delta);
            }
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field, so changing it sends no OnEnable or OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.Invoke(this, methodName, time);
        }
    }
}
