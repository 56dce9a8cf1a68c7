// Stand-in for the game engine (Unity 4 API): GameObject, Component, Behaviour, MonoBehaviour and
// Transform. Component lookups in children see active objects only, self first.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool kept;
        private readonly Transform ownTransform;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            Engine.objects.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (ownTransform.parentTransform == null || ownTransform.parentTransform.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Engine.Wake(this);
            }
            else if (was && !value)
            {
                Engine.Sleep(this);
            }
        }

        /// <summary>Adds the [RequireComponent] types first, inherited ones too.</summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.type) == null) AddComponent(r.type);
            }
            Component c = Engine.NewComponent(this, type);
            if (!Engine.building && activeInHierarchy) Engine.WakeComponent(c);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components)
            {
                if (c is T) found.Add((T)c);
            }
            foreach (Transform child in go.ownTransform.children)
            {
                Collect(child.gameObject, found);
            }
        }

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name)
        {
            // Only an exact name is matched here, unlike the engine, which also accepts a path
            // such as "Parent/Child" and follows it down the hierarchy.
            return Engine.objects.Find(go => go.name == name && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public Renderer renderer { get { return owner.renderer; } }
        public Animation animation { get { return owner.animation; } }
        public Collider collider { get { return owner.collider; } }
        public ParticleSystem particleSystem { get { return owner.particleSystem; } }
        public AudioSource audio { get { return owner.audio; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }

        internal bool awoken;

        /// <summary>The engine's own reaction to the component becoming enabled and active.</summary>
        internal virtual void OnEngineEnable()
        {
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool behaviourEnabled = true;
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get { return behaviourEnabled; }
            set
            {
                behaviourEnabled = value;
                if (!value)
                {
                    live = false;
                }
                else if (awoken && !Engine.building && owner.activeInHierarchy)
                {
                    Engine.Enable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Positions and scales only; there is no rotation.</summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;
        private Vector3 scale = Vector3.one;

        public Vector3 localPosition
        {
            get { return local; }
            set { local = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        internal Vector3 lossyScale
        {
            get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? local : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, local); }
            set
            {
                if (parentTransform == null)
                {
                    local = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale;
                Vector3 d = value - parentTransform.position;
                local = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                SetParent(value);
                position = p;
            }
        }

        internal void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public void Translate(Vector3 translation)
        {
            position += translation;
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }

        public Transform FindChild(string name)
        {
            // Only direct children with exactly this name are matched in this stub, while the
            // engine's lookup also takes a slash-separated path to a deeper descendant.
            return children.Find(c => c.name == name);
        }

        /// <summary>Over a snapshot, since scripts destroy children while iterating.</summary>
        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
