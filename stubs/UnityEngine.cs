// Stand-in for the Unity engine, which cannot run here: only the members this project calls.
// A component's Awake runs once, when its GameObject is first active, as in the engine.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        private List<Component> components = new List<Component>();

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                foreach (var component in components.ToArray()) component.Wake();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (activeSelf) component.Wake();
            return component;
        }
    }

    public class Component : Object
    {
        private bool awake;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        internal void Wake()
        {
            if (awake) return;
            awake = true;
            GetType().GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        /// <summary>
        /// In this stub, parent is a plain field, so setting it links nothing. In Unity, setting
        /// parent moves the transform in the hierarchy.
        /// </summary>
        public Transform parent;
    }

    public record struct Vector2(float x, float y);

    /// <summary>
    /// In this stub, == on a Vector3 compares exactly. Unity's Vector3 == treats nearly equal
    /// vectors as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color green { get { return new Color(0, 1, 0, 1); } }
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        // The upper bound is excluded, as with the engine's int Range.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // No prefabs exist here. Load("UI/<name>") unpacks the panel as its prefab would: a GameObject
    // carrying the component of that name, each public GameObject, widget, tween and [Serializable]
    // group given a fresh object, and the icon list two placeholder icons. Any other path gives a
    // blank GameObject, a placeholder panel.
    public static class Resources
    {
        /// <summary>
        /// Unity's Load gives null for a path with no asset and returns the prefab, which must then
        /// be instantiated. This stub always returns a new active GameObject.
        /// </summary>
        public static Object Load(string path)
        {
            var panel = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            var type = Type.GetType(panel.name);
            if (path.StartsWith("UI/") && type != null && type.IsSubclassOf(typeof(Component)))
            {
                Fill(panel.AddComponent(type));
            }
            return panel;
        }

        private static void Fill(object target)
        {
            foreach (var field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var type = field.FieldType;
                if (type == typeof(GameObject))
                {
                    field.SetValue(target, new GameObject(field.Name));
                }
                else if (type == typeof(Transform))
                {
                    field.SetValue(target, new GameObject(field.Name).transform);
                }
                else if (type.IsSubclassOf(typeof(Component)))
                {
                    field.SetValue(target, new GameObject(field.Name).AddComponent(type));
                }
                else if (type.Assembly == typeof(Resources).Assembly && type.IsDefined(typeof(SerializableAttribute), false))
                {
                    var group = Activator.CreateInstance(type);
                    Fill(group);
                    field.SetValue(target, group);
                }
            }

            var iconShow = target as OpenEggShowIcon;
            if (iconShow != null)
            {
                iconShow.iconNames = new List<IconMessages>
                {
                    new IconMessages { iconName = "egg_icon_0", size = new Vector2(128, 128) },
                    new IconMessages { iconName = "egg_icon_1", size = new Vector2(160, 120) },
                };
            }
        }
    }
}
