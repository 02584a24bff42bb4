// Stand-in for the Unity engine: objects, components, transforms and the copying and finding of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// Unity overloads == so that a destroyed object compares equal to null. This stub has no such
    /// overload, so a destroyed object stays non-null.
    /// </summary>
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // The copy takes the original's world position here. Unity by default keeps the
            // original's local position relative to the new parent.
            return Instantiate(original, parent, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, null, position, rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Instantiate(original, parent, position, rotation);
        }

        static GameObject Instantiate(GameObject original, Transform parent, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, parent, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var pair in map)
            {
                if (pair.Value is Component component)
                {
                    Remap(component, map);
                }
            }
            if (copy.activeInHierarchy)
            {
                Engine.AwakeTree(copy);
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original);
            map[original] = copy;
            foreach (Component component in original.components)
            {
                // Every field is copied here, including private and unserialized ones. Unity's
                // Instantiate copies only serialized fields.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            copy.transform = (Transform)map[original.transform];
            copy.transform.children = new List<Transform>();
            copy.transform.parentTransform = parent;
            parent?.children.Add(copy.transform);
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        // References into the copied tree point at the copies, as in Unity; other references stay.
        static void Remap(Component component, Dictionary<Object, Object> map)
        {
            for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    if (value is Object target && map.TryGetValue(target, out Object copy))
                    {
                        field.SetValue(component, copy);
                    }
                    else if (value is Object[] array)
                    {
                        Array copies = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] != null && map.TryGetValue(array[i], out Object element))
                            {
                                copies.SetValue(element, i);
                            }
                        }
                        field.SetValue(component, copies);
                    }
                }
            }
        }

        /// <summary>Marks the object; it leaves at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            // A component passed in is left alone here, whereas Unity removes that component from
            // its object.
            if (obj is GameObject gameObject)
            {
                Engine.MarkDestroyed(gameObject);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.Find<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Find<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined is set.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; internal set; }
        public GameObject gameObject => this;

        /// <summary>A type list holding RectTransform gives the object a RectTransform, as UI objects have.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
            Engine.Register(this);
        }

        internal GameObject(GameObject original)
        {
            name = original.name;
            tag = original.tag;
            activeSelf = original.activeSelf;
            Engine.Register(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy)
            {
                Engine.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>The object, then its children depth first, skipping objects that are switched off.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeSelf)
            {
                return default;
            }
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null)
                {
                    break;
                }
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>World position; moving a parent moves no child.</summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string name)
        {
            // Only direct children are matched, by exact name. Unity also takes slash-separated
            // paths that step down through descendants.
            return children.FirstOrDefault(child => child.name == name);
        }

        public void Translate(Vector3 translation)
        {
            // The object moves in world space here. Unity's Translate by default moves along the
            // object's own axes, turned by its rotation.
            position += translation;
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
