// Stand-in for the Unity engine's scene: objects, components, transforms, prefabs (Resources,
// Instantiate), sphere collisions and animation clips with events, and Engine, the frame loop that
// the host (the example or a test) calls in place of the player. Plain, but the math is real.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum Space
    {
        World, Self
    }

    public enum WrapMode
    {
        Once, Loop, PingPong
    }

    /// <summary>
    /// Base of everything in a scene or among the assets.
    /// </summary>
    public class Object
    {
        string objName = "";

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        /// <summary>
        /// Clones a prefab's hierarchy into the scene and awakens the clone; a component gives back
        /// its counterpart in the clone.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Component comp = original as Component;
            GameObject source = null != comp ? comp.gameObject : (GameObject)original;
            Dictionary<Component, Component> map = new Dictionary<Component, Component>();
            GameObject clone = cloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            Engine.wake(clone);
            return null != comp ? map[comp] : clone;
        }

        static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Component, Component> map)
        {
            GameObject go = new GameObject(source.name);
            go.active = source.active;
            go.transform.setParent(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Skip(1))
            {
                Component copy = c.clone();
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                cloneTree(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>
        /// Removes a GameObject and its children from the scene.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject go = obj as GameObject;
            if (null == go)
            {
                return;
            }
            go.transform.setParent(null);
            foreach (GameObject o in go.hierarchy())
            {
                o.destroyed = true;
                Engine.objects.Remove(o);
            }
        }

        /// <summary>
        /// Every component of type T on active objects in the scene.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy && !o.isAsset).SelectMany(o => o.components.OfType<T>()).ToArray();
        }
    }

    /// <summary>
    /// A node of the scene: a transform and components.
    /// </summary>
    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool asset;
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (null == transform.parent || transform.parent.gameObject.activeInHierarchy); }
        }
        internal bool isAsset { get { return transform.root.gameObject.asset; } }

        /// <summary>
        /// Neither OnEnable nor OnDisable is called here, unlike Unity, which calls them as the
        /// object turns on or off; here turning on only gives a first Awake.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
            {
                Engine.wake(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Engine.wake(this);
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the named method on every MonoBehaviour of this object, disabled ones included.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
            {
                MethodInfo m = mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (null != m)
                {
                    m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
        }

        internal IEnumerable<GameObject> hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
            {
                foreach (GameObject o in child.gameObject.hierarchy())
                {
                    yield return o;
                }
            }
        }
    }

    /// <summary>
    /// Something attached to a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : class
        {
            return gameObject.hierarchy().Where(o => includeInactive || o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>
        /// The copy that Instantiate puts into a clone; engine components copy all their state.
        /// </summary>
        internal virtual Component clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Position and rotation, local to the parent; scale is not kept.
    /// </summary>
    public class Transform : Component
    {
        Transform parentTrans;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>
        /// Setting the parent keeps the world position and rotation.
        /// </summary>
        public Transform parent
        {
            get { return parentTrans; }
            set
            {
                Vector3 pos = position;
                Quaternion rot = rotation;
                setParent(value);
                position = pos;
                rotation = rot;
            }
        }

        internal void setParent(Transform value)
        {
            if (null != parentTrans)
            {
                parentTrans.children.Remove(this);
            }
            parentTrans = value;
            if (null != value)
            {
                value.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return null == parentTrans ? localPosition : parentTrans.position + parentTrans.rotation * localPosition; }
            set { localPosition = null == parentTrans ? value : Quaternion.Inverse(parentTrans.rotation) * (value - parentTrans.position); }
        }

        public Quaternion rotation
        {
            get { return null == parentTrans ? localRotation : parentTrans.rotation * localRotation; }
            set { localRotation = null == parentTrans ? value : Quaternion.Inverse(parentTrans.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            set { localRotation = Quaternion.Euler(value); }
        }

        public Transform root { get { return null == parentTrans ? this : parentTrans.root; } }
        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Only a direct child's exact name matches, unlike Unity, which also takes a
        /// slash-separated path to reach deeper children.
        /// </summary>
        public Transform Find(string childName)
        {
            return children.FirstOrDefault(c => c.name == childName);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return Quaternion.Inverse(rotation) * (point - position);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * Quaternion.Euler(eulerAngles);
            }
            else
            {
                rotation = Quaternion.Euler(eulerAngles) * rotation;
            }
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void LookAt(Vector3 worldPosition)
        {
            rotation = Quaternion.LookRotation(worldPosition - position);
        }
    }

    /// <summary>
    /// A component that can be switched off.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// Base of the scripts; the engine calls Awake, Start, FixedUpdate, Update and OnCollisionEnter
    /// by name.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// A new instance with the public fields copied, as a prefab's serialized values are.
        /// </summary>
        internal override Component clone()
        {
            // Only public fields are copied, and by reference, unlike Unity, which also copies
            // private serialized fields, skips non-serialized ones, gives the clone its own lists
            // and arrays, and points references into the prefab at the clone's objects.
            Component copy = (Component)Activator.CreateInstance(GetType());
            foreach (FieldInfo f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                f.SetValue(copy, f.GetValue(this));
            }
            return copy;
        }

        internal void call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (null != m)
            {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            }
        }
    }

    /// <summary>
    /// Prefabs by path. A registered GameObject is an asset: never awakened or stepped.
    /// </summary>
    public static class Resources
    {
        internal static Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

        public static void Register(string path, GameObject prefab)
        {
            prefab.asset = true;
            assets[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            GameObject go;
            if (!assets.TryGetValue(path, out go))
            {
                return null;
            }
            return go as T ?? go.GetComponent<T>();
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        /// <summary>
        /// Nothing here moves a body by velocity or angularVelocity or applies gravity, unlike
        /// Unity, whose physics step does.
        /// </summary>
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;

        /// <summary>
        /// The Rigidbody on this object or the nearest parent.
        /// </summary>
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; null != t; t = t.parent)
                {
                    Rigidbody r = t.GetComponent<Rigidbody>();
                    if (null != r)
                    {
                        return r;
                    }
                }
                return null;
            }
        }
    }

    public class Collision
    {
        public Transform transform;
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode = WrapMode.Once;
        internal List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt)
        {
            events.Add(evt);
        }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
    }

    /// <summary>
    /// Plays one clip at a time; events call their function by SendMessage on this object.
    /// </summary>
    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();
        AnimationState playing;

        public void AddClip(AnimationClip clip, string newName)
        {
            AnimationState s = new AnimationState();
            s.name = newName;
            s.clip = clip;
            states.Add(s);
        }

        public AnimationState this[string stateName]
        {
            get { return states.FirstOrDefault(s => s.name == stateName); }
        }

        /// <summary>
        /// An unknown name throws NullReferenceException here, unlike Unity, whose Play returns
        /// false for it.
        /// </summary>
        public void Play(string stateName)
        {
            playing = this[stateName];
            playing.time = 0f;
        }

        public void Stop()
        {
            playing = null;
        }

        public bool IsPlaying(string stateName)
        {
            return null != playing && playing.name == stateName;
        }

        /// <summary>
        /// The copy always starts enabled, unlike Unity, which keeps the source's enabled flag.
        /// </summary>
        internal override Component clone()
        {
            Animation copy = new Animation();
            foreach (AnimationState s in states)
            {
                copy.AddClip(s.clip, s.name);
            }
            return copy;
        }

        internal void step(float delta)
        {
            AnimationState s = playing;
            if (null == s)
            {
                return;
            }
            float from = s.time;
            s.time += delta * s.speed;
            foreach (AnimationEvent e in s.clip.events.ToArray())
            {
                if (e.time > from && e.time <= s.time)
                {
                    gameObject.SendMessage(e.functionName);
                }
            }
            // An event may have started another clip.
            if (s == playing && s.time >= s.clip.length)
            {
                // PingPong falls to the else branch and stops like Once, unlike Unity, which plays
                // it back and forth.
                if (s.clip.wrapMode == WrapMode.Loop)
                {
                    s.time -= s.clip.length;
                }
                else
                {
                    playing = null;
                }
            }
        }
    }

    /// <summary>
    /// The host's side of the engine: Step runs one frame, Clear empties the scene for the next run.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();

        public static void Clear()
        {
            objects.Clear();
            Resources.assets.Clear();
            touching.Clear();
            Time.time = 0f;
            Random.seed = 0;
            Input.clear();
            PlayerPrefs.reload();
        }

        /// <summary>
        /// Awake for the components of an active object in the scene and of its children.
        /// </summary>
        internal static void wake(GameObject go)
        {
            if (!go.activeInHierarchy || go.isAsset)
            {
                return;
            }
            foreach (GameObject o in go.hierarchy().Where(o => o.activeInHierarchy).ToArray())
            {
                foreach (MonoBehaviour mb in o.components.OfType<MonoBehaviour>().Where(m => !m.awoken).ToArray())
                {
                    mb.awoken = true;
                    mb.call("Awake");
                }
            }
        }

        static List<T> live<T>() where T : Component
        {
            return objects.Where(o => o.activeInHierarchy && !o.isAsset).SelectMany(o => o.components.OfType<T>()).ToList();
        }

        static void each(string method, Func<MonoBehaviour, bool> when)
        {
            foreach (MonoBehaviour mb in live<MonoBehaviour>())
            {
                if (mb.gameObject.activeInHierarchy && mb.enabled && when(mb))
                {
                    mb.call(method);
                }
            }
        }

        /// <summary>
        /// One frame: Start, FixedUpdate, collisions, Update, animations.
        /// </summary>
        public static void Step()
        {
            Input.step();
            Time.time += Time.deltaTime;
            each("Start", mb =>
            {
                bool first = !mb.started;
                mb.started = true;
                return first;
            });
            // FixedUpdate runs exactly once per Step, unlike Unity, which runs it zero or more
            // times a frame to keep a fixed rate.
            each("FixedUpdate", mb => true);
            collide();
            each("Update", mb => true);
            foreach (Animation a in live<Animation>())
            {
                if (a.gameObject.activeInHierarchy && a.enabled)
                {
                    a.step(Time.deltaTime);
                }
            }
        }

        /// <summary>
        /// A pair of spheres, with a Rigidbody on at least one side, that starts to overlap gets
        /// OnCollisionEnter on both sides.
        /// </summary>
        static void collide()
        {
            List<SphereCollider> cols = live<SphereCollider>();
            HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
            List<(SphereCollider, SphereCollider)> entered = new List<(SphereCollider, SphereCollider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Rigidbody a = cols[i].attachedRigidbody;
                    Rigidbody b = cols[j].attachedRigidbody;
                    float r = cols[i].radius + cols[j].radius;
                    // isKinematic is not checked, so two kinematic bodies collide here, unlike
                    // Unity, which sends such a pair no collision message.
                    if ((null == a && null == b) || a == b || Vector3.SqrMagnitude(cols[i].transform.position - cols[j].transform.position) >= r * r)
                    {
                        continue;
                    }
                    now.Add((cols[i], cols[j]));
                    if (!touching.Contains((cols[i], cols[j])))
                    {
                        entered.Add((cols[i], cols[j]));
                    }
                }
            }
            touching = now;
            foreach ((SphereCollider a, SphereCollider b) in entered)
            {
                hit(a, b);
                hit(b, a);
            }
        }

        static void hit(SphereCollider self, SphereCollider other)
        {
            if (!self.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy)
            {
                return;
            }
            Rigidbody otherBody = other.attachedRigidbody;
            Collision info = new Collision();
            info.transform = null != otherBody ? otherBody.transform : other.transform;
            Rigidbody selfBody = self.attachedRigidbody;
            self.gameObject.SendMessage("OnCollisionEnter", info);
            if (null != selfBody && selfBody.gameObject != self.gameObject)
            {
                selfBody.gameObject.SendMessage("OnCollisionEnter", info);
            }
        }
    }
}
