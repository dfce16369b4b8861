// Stand-in for the game engine's API (UnityEngine), not the real engine: components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public override string name
        {
            get => go?.name;
            set { if (!(go is null)) go.name = value; }
        }

        public T GetComponent<T>() => go is null ? default : go.Find<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb) Engine.Refresh(mb);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken; // Awake has been sent
        internal bool live;   // OnEnable has been sent and not yet matched by OnDisable

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartRoutine(this, routine, "Coroutine");
        }

        public void Invoke(string methodName, float time)
        {
            MethodInfo method = methodName == null ? null : Engine.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogWarning("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.StartRoutine(this, Engine.InvokeAfter(this, method, time), "Invoke(\"" + methodName + "\")");
        }
    }

    // Positions only: no rotation or scale.
    public sealed class Transform : Component
    {
        Vector3 local;
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parentRaw is null ? local : parentRaw.position + local;
            set => local = parentRaw is null ? value : value - parentRaw.position;
        }

        public Vector3 localEulerAngles { get; set; }

        // Keeps the world position. A destroyed parent counts as none.
        public Transform parent
        {
            get => parentRaw;
            set
            {
                if (value == null) value = null;
                if (ReferenceEquals(value, parentRaw)) return;
                Vector3 world = position;
                Attach(value);
                position = world;
                go?.RefreshTree(); // it may have moved into or out of an asset
            }
        }

        internal void Attach(Transform newParent)
        {
            if (!(parentRaw is null)) parentRaw.children.Remove(this);
            parentRaw = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    // No particles are simulated: the count and the playing flag are what a test can read.
    public class ParticleSystem : Component
    {
        public int particleCount { get; private set; }
        public bool isPlaying { get; private set; }

        public void Emit(int count) => particleCount += count;

        public void Play(bool withChildren) => isPlaying = true;
    }
}
