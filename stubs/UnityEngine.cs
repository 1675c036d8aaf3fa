// Stand-in for the Unity engine: only what the plug-in calls, plus FindObjectOfType and SendMessage
// for the host. It keeps a list of instantiated objects and copies components; it renders nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        private static readonly List<GameObject> scene = new List<GameObject>();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            clone.components.Clear();
            foreach (Component component in original.components)
            {
                // MemberwiseClone copies each component shallowly, so any field that points to
                // another component still points into the original. Unity remaps such references
                // to the clone. Rotation is also ignored here.
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            clone.transform.position = position;
            scene.Add(clone);
            return clone;
        }

        /// <summary>
        /// Only objects made by Instantiate are searched, and the last match wins. Unity searches
        /// every active loaded object.
        /// </summary>
        public static T FindObjectOfType<T>() => scene.Select(o => o.GetComponent<T>()).LastOrDefault(c => c != null);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component { public Vector3 position; public Transform parent; }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Calls the named method, public or not, on each component that has it.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
            {
                // A component without the method is skipped silently. Unity's default SendMessage
                // logs an error when nothing receives the message.
                component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            }
        }
    }

    public record struct Vector3(float x, float y, float z) { public static Vector3 zero => default; }

    public struct Quaternion { public static Quaternion identity => default; }

    public static class Time { public static float fixedDeltaTime => 0.02f; }

    public class AudioClip : Object { }

    // The placeholder bundle is text, one line per asset: "<asset name>: <component type>, ...".
    public class AssetBundle : Object
    {
        private string[] lines;

        public static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle { lines = File.ReadAllLines(path) } : null;

        public T LoadAsset<T>(string name) where T : Object, new()
        {
            string line = lines.FirstOrDefault(l => l.Split(':')[0] == name);
            if (line == null) return null;
            GameObject prefab = new GameObject(name);
            foreach (string type in line.Split(':')[1].Split(',')) prefab.AddComponent(typeof(AssetBundle).Assembly.GetType(type.Trim(), true));
            T asset = new T { name = name };
            typeof(T).GetFields().First(field => field.FieldType == typeof(GameObject)).SetValue(asset, prefab);
            return asset;
        }
    }
}

namespace UnityEngine.Audio { public class AudioMixerGroup : Object { } }
