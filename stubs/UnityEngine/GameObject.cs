// Stand-in for the game engine's API (UnityEngine), not the real engine: GameObject.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeFlag = true;
        internal bool isAsset; // registered with Engine.RegisterPrefab: it and its children are out of the scene

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            components.Add(transform);
        }

        public Transform transform { get; }

        public T GetComponent<T>() where T : class => Find<T>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { go = this };
            components.Add(component);
            if (component is MonoBehaviour mb) Engine.Refresh(mb);
            return component;
        }

        // Old-engine semantics: the object's own flag; a parent's flag does not affect its children.
        public bool active
        {
            get => activeFlag;
            set
            {
                if (activeFlag == value) return;
                activeFlag = value;
                Refresh();
            }
        }

        // All flags are set first, then the messages go out parent before children.
        public void SetActiveRecursively(bool state)
        {
            var changed = new List<GameObject>();
            foreach (GameObject go in Tree())
            {
                if (go.activeFlag == state) continue;
                go.activeFlag = state;
                changed.Add(go);
            }
            foreach (GameObject go in changed) go.Refresh();
        }

        internal T Find<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        internal bool InScene
        {
            get
            {
                for (Transform t = transform; !(t is null); t = t.parentRaw)
                    if (t.go.isAsset) return false;
                return true;
            }
        }

        internal bool ActiveInScene => activeFlag && !destroyed && !dying && InScene;

        // This object and all its descendants, parents first.
        internal List<GameObject> Tree()
        {
            var list = new List<GameObject>();
            Collect(transform, list);
            return list;
        }

        static void Collect(Transform t, List<GameObject> list)
        {
            list.Add(t.go);
            foreach (Transform child in t.children) Collect(child, list);
        }

        // Brings the messages and coroutines of its MonoBehaviours in line with its state.
        internal void Refresh()
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                if (!ActiveInScene) Engine.StopRoutines(mb);
                Engine.Refresh(mb);
            }
        }

        internal void RefreshTree()
        {
            foreach (GameObject go in Tree()) go.Refresh();
        }
    }
}
