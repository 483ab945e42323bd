// Stand-in of the engine's objects, game objects and components: only what the game's scripts and
// the console host call, with none of the engine's scene, rendering or life-cycle machinery.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Set by Destroy; the host skips such objects.</summary>
        public bool isDestroyed { get; private set; }

        /// <summary>Set by DontDestroyOnLoad; the host keeps such objects across scene loads.</summary>
        public bool isKeptOnLoad { get; private set; }

        /// <summary>
        /// Copies the original's GameObject and its components, points the references between them
        /// at the copies, puts the copy under parent and returns the copy of the original's type.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = (GameObject)source.MemberwiseClone();
            copy.components = new List<Component>();
            var copies = new Dictionary<Object, Object> { [source] = copy };
            foreach (Component component in source.components)
            {
                Component componentCopy = (Component)component.MemberwiseClone();
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Component componentCopy in copy.components)
            {
                for (System.Type type = componentCopy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(componentCopy) is Object value && copies.TryGetValue(value, out Object mapped))
                        {
                            field.SetValue(componentCopy, mapped);
                        }
                    }
                }
            }
            copy.transform.parent = parent;
            return (T)copies[original];
        }

        public static void Destroy(Object obj)
        {
            obj.isDestroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            target.isKeptOnLoad = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public bool activeSelf { get; private set; } = true;

        public Transform transform => GetComponent<Transform>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>Calls the method of that name, private ones too, on each behaviour that has it.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component is MonoBehaviour
                    ? component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)
                    : null;
                method?.Invoke(component, null);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
