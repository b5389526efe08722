// Stand-in for the Unity engine (not Unity itself): the scene objects, components and coroutines
// that the project's scripts call, behaving as the engine does where those scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextId;
        private int m_id = ++s_nextId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return m_id;
        }

        public static implicit operator bool(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        internal Object Copy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_id = ++s_nextId;
            return copy;
        }

        /// <summary>
        /// Copies a GameObject with its children and components; references inside the copy that
        /// pointed into the original point into the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Unity also clones a Component by copying its GameObject and returning the matching
            // component, but this stub casts the original to GameObject and throws for anything
            // else; the copy also keeps the original name, where Unity appends "(Clone)".
            GameObject copy = ((GameObject)(Object)original).CopyTree(map, null);
            foreach (Object item in map.Values)
            {
                if (item is Component)
                {
                    Remap(item, map);
                }
            }
            if (copy.activeInHierarchy)
            {
                copy.Enable();
            }
            return (T)(Object)copy;
        }

        private static void Remap(Object item, Dictionary<Object, Object> map)
        {
            for (Type type = item.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(item);
                    if (value is Object reference && map.TryGetValue(reference, out Object mapped))
                    {
                        field.SetValue(item, mapped);
                    }
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy[i] != null && map.TryGetValue(copy[i], out mapped)) copy[i] = mapped;
                        }
                        field.SetValue(item, copy);
                    }
                }
            }
        }

        /// <summary>
        /// Stops the behaviours of a GameObject and detaches it and its children from the scene.
        /// </summary>
        public static void DestroyImmediate(Object obj)
        {
            // Unity's DestroyImmediate also sends OnDestroy and, for a Component, removes it from
            // its GameObject; this stub does neither, so a destroyed component stays in the list
            // and GetComponent still returns it.
            if (obj is GameObject gameObject)
            {
                if (gameObject.activeInHierarchy)
                {
                    gameObject.Disable();
                }
                gameObject.transform.parent = null;
                gameObject.MarkDestroyed();
            }
            obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> Scene = new List<GameObject>();

        private List<Component> m_components = new List<Component>();
        private bool m_active = true;
        public int layer;

        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Scene.Add(this);
        }

        internal bool activeInHierarchy
        {
            get { return m_active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<Component> Components
        {
            get { return m_components.ToArray(); }
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            m_active = value;
            if (!wasActive && activeInHierarchy) Enable();
            if (wasActive && !activeInHierarchy) DisableSelf();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            m_components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Enable();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in m_components)
            {
                if (component is T found) return found;
            }
            return null;
        }

        /// <summary>
        /// Unity's GetComponentInChildren skips inactive GameObjects unless includeInactive is
        /// passed; this stub searches inactive ones too.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
            {
                if (found != null) break;
                found = child.gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        internal void Enable()
        {
            foreach (Component component in Components)
            {
                (component as MonoBehaviour)?.Enable();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.m_active) child.gameObject.Enable();
            }
        }

        internal void Disable()
        {
            if (m_active) DisableSelf();
        }

        private void DisableSelf()
        {
            foreach (Component component in Components)
            {
                (component as MonoBehaviour)?.Disable();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Disable();
            }
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            Scene.Remove(this);
            foreach (Component component in m_components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.MarkDestroyed();
            }
        }

        internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = (GameObject)Copy();
            map[this] = copy;
            copy.m_components = new List<Component>();
            foreach (Component component in m_components)
            {
                var componentCopy = (Component)component.Copy();
                componentCopy.gameObject = copy;
                componentCopy.Reset();
                copy.m_components.Add(componentCopy);
                map[component] = componentCopy;
            }
            copy.transform = (Transform)map[transform];
            copy.transform.SetParentLocal(parent);
            foreach (Transform child in transform.children)
            {
                child.gameObject.CopyTree(map, copy.transform);
            }
            Scene.Add(copy);
            return copy;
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

        internal virtual void Reset()
        {
        }
    }

    public class Transform : Component
    {
        private Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                // The world position and rotation stay, as with Unity's default.
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                // Unity's parent setter also adjusts localScale to keep the world scale; this stub
                // leaves localScale unchanged.
                SetParentLocal(value);
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found?.children.Find(child => child.name == part);
            }
            return found;
        }

        internal void SetParentLocal(Transform value)
        {
            m_parent?.children.Remove(this);
            m_parent = value;
            m_parent?.children.Add(this);
        }

        internal override void Reset()
        {
            m_parent = null;
            children = new List<Transform>();
        }

        private Vector3 TransformPoint(Vector3 point)
        {
            Vector3 scaled = new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
            return position + rotation * scaled;
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator Routine;
        internal double WakeTime;
        internal int WakeFrame;
        internal bool Done;

        internal Coroutine(IEnumerator routine)
        {
            Routine = routine;
        }
    }

    public sealed class WaitForSecondsRealtime
    {
        internal readonly float Seconds;

        public WaitForSecondsRealtime(float time)
        {
            Seconds = time;
        }
    }

    public class MonoBehaviour : Component
    {
        private List<Coroutine> m_coroutines = new List<Coroutine>();
        private bool m_awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            m_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            coroutine.Done = true;
            m_coroutines.Remove(coroutine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                StopCoroutine(coroutine);
            }
        }

        /// <summary>
        /// Runs the coroutine up to its next yield; a WaitForSecondsRealtime waits for its time,
        /// anything else yielded waits one frame.
        /// </summary>
        private void Step(Coroutine coroutine)
        {
            if (!coroutine.Routine.MoveNext())
            {
                coroutine.Done = true;
                m_coroutines.Remove(coroutine);
                return;
            }
            // Unity runs a yielded IEnumerator as a nested coroutine and waits for a yielded
            // Coroutine to finish; this stub treats both as a one-frame wait.
            var wait = coroutine.Routine.Current as WaitForSecondsRealtime;
            // WaitForSecondsRealtime counts Time.Now, which only Host.RunFrame advances, rather
            // than the wall clock as in Unity.
            coroutine.WakeTime = wait == null ? 0 : Time.Now + wait.Seconds;
            coroutine.WakeFrame = Time.frameCount + 1;
        }

        internal void RunDueCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                if (!coroutine.Done && Time.frameCount >= coroutine.WakeFrame && Time.Now >= coroutine.WakeTime - 1e-6)
                {
                    Step(coroutine);
                }
            }
        }

        internal void Call(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (info != null)
                {
                    info.Invoke(this, null);
                    return;
                }
            }
        }

        internal void Enable()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        internal void Disable()
        {
            Call("OnDisable");
            StopAllCoroutines();
        }

        internal override void Reset()
        {
            m_coroutines = new List<Coroutine>();
            m_awoken = false;
            started = false;
        }
    }
}
