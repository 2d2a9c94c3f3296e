// Stand-in for the Unity engine: objects, game objects and components, as far as the game calls them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal bool isDestroyed;

        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool isANull = ReferenceEquals(a, null) || a.isDestroyed;
            bool isBNull = ReferenceEquals(b, null) || b.isDestroyed;
            return isANull || isBNull ? isANull && isBNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object obj)
        {
            return obj != null;
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // Copies a game object with its children and components into the scene.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be passed here; a component throws InvalidCastException,
            // unlike Unity, which copies the component's game object. The copy also keeps the
            // original name, without the (Clone) suffix Unity adds.
            return (T)(Object)((GameObject)(Object)original).Clone();
        }

        // Takes effect at the end of the current frame.
        public static void Destroy(Object obj)
        {
            pendingDestroys.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
                go.transform.SetParentLocal(null);
            }
            else if (obj is Component component && component.gameObject != null)
            {
                component.gameObject.components.Remove(component);
            }
            obj.isDestroyed = true;
        }

        internal static void ApplyDestroys()
        {
            Object[] objs = pendingDestroys.ToArray();
            pendingDestroys.Clear();
            foreach (Object obj in objs)
            {
                if (!obj.isDestroyed)
                {
                    DestroyImmediate(obj);
                }
            }
        }
    }

    public sealed class GameObject : Object
    {
        // Every object in the scene; assets loaded from bundles are not in it.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (!isAsset)
            {
                scene.Add(this);
            }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
            // object's behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            if (component is MonoBehaviour behaviour)
            {
                // Only Awake runs here; Unity would also call OnEnable on an enabled behaviour.
                Host.Call(behaviour, "Awake");
            }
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

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name) { layer = layer, activeSelf = activeSelf };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                if (!(component is Transform))
                {
                    copy.Attach(component.Clone());
                }
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.SetParentLocal(copy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component component in components)
            {
                component.isDestroyed = true;
            }
            isDestroyed = true;
            scene.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    // Awake, Start, Update, LateUpdate, OnApplicationPause and OnApplicationQuit are found by name, as in Unity.
    public class MonoBehaviour : Behaviour
    {
        internal bool isStarted;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeFieldAttribute : Attribute
    {
    }
}
