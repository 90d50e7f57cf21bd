// A stand-in for Unity: objects, components, the hierarchy and script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Copies the whole hierarchy of the original. Fields that point inside it point at the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(root, map);
            copy.name = root.name + "(Clone)";
            foreach(var pair in map.Where(p => p.Key is Component))
            {
                foreach(var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    var value = f.GetValue(pair.Key);
                    f.SetValue(pair.Value, value is Object o && map.ContainsKey(o) ? map[o] : value);
                }
            }
            copy.transform.position = root.transform.position;
            Host.Wake(copy);
            return (T)map[original];
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach(var c in original.components.Skip(1))
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach(var child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
        }

        /// <summary>
        /// Destruction is immediate here and sends no OnDisable or OnDestroy; Unity delays it to
        /// the end of the current frame and sends both.
        /// </summary>
        public static void Destroy(Object o)
        {
            if(o is GameObject g)
            {
                foreach(var child in g.transform.children.ToList())
                {
                    Destroy(child.gameObject);
                }
                g.transform.parent?.children.Remove(g.transform);
                g.components.ForEach(c => c.destroyed = true);
                Host.objects.Remove(g);
            }
            else if(o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
            Host.coroutines.RemoveAll(r => r.owner.destroyed);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Host.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Deactivating sends no OnDisable, unlike Unity; it only stops the coroutines of scripts
        /// that are no longer active.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if(!was)
            {
                Host.Wake(this);
            }
            else if(!activeInHierarchy)
            {
                Host.coroutines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            }
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            foreach(var required in typeof(T).GetCustomAttributes<RequireComponent>(true))
            {
                if(!components.Any(required.type.IsInstanceOfType))
                {
                    Attach((Component)Activator.CreateInstance(required.type));
                }
            }
            var c = (T)Attach(Activator.CreateInstance<T>());
            if(activeInHierarchy)
            {
                Host.Wake(c);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Below(gameObject).OfType<T>().ToArray();
        }

        static IEnumerable<Component> Below(GameObject g)
        {
            return g.activeInHierarchy ? g.components.Concat(g.transform.children.SelectMany(t => Below(t.gameObject))) : Enumerable.Empty<Component>();
        }
    }

    /// <summary>
    /// There is no rotation: position, lossyScale and Translate use only positions and scales.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition);
            set
            {
                var scale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                var offset = parentTransform == null ? value : value - parentTransform.position;
                localPosition = new Vector3(offset.x / scale.x, offset.y / scale.y, offset.z / scale.z);
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
            }
        }

        public void Translate(Vector3 v)
        {
            position += v;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// This returns nothing and starts even on an inactive object, where Unity returns a
        /// Coroutine and refuses with an error.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var c = new Host.Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            Host.Step(c);
        }

        /// <summary>
        /// Calls the message method of the script's class, if it has one, public or private.
        /// </summary>
        internal void Send(string message)
        {
            for(var t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if(m != null)
                {
                    m.CreateDelegate<Action>(this)();
                    return;
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
