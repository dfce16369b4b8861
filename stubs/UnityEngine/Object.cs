// Stand-in for the game engine's API (UnityEngine), not the real engine: Object, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        internal bool destroyed; // destroyed objects compare equal to null
        internal bool dying;     // being destroyed: no longer active, messages still reach it

        internal Object() { }

        public virtual string name { get => _name; set => _name = value; }

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null);

        /// <summary>
        /// The rotation argument is ignored, unlike Unity, which gives the copy that rotation; the
        /// position becomes the root copy's local position.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Cloner.Instantiate(original, position);

        // Carried out at the end of the frame (of the next frame when called between frames).
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, double.NegativeInfinity);

        public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, Engine.clock + t);

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !(obj is null) && !obj.destroyed;

        public override bool Equals(object other)
        {
            if (other is Object o) return this == o;
            return other is null && destroyed;
        }

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        internal Object ShallowClone() => (Object)MemberwiseClone();
    }

    // Instantiate: copies a GameObject hierarchy the way the engine's serialisation does.
    internal static class Cloner
    {
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo memberwiseClone =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (source is null && original is Component component) source = component.gameObject;
            if (source is null)
                throw new ArgumentException("Only a GameObject or a Component can be instantiated.");

            // original object -> its copy (engine objects, arrays, lists and serializable objects)
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var gameObjects = new List<GameObject>();
            var components = new List<Component>();
            GameObject root = Build(source, null, map, gameObjects, components);
            root.name = source.name + "(Clone)";
            root.transform.localPosition = position ?? source.transform.position;

            foreach (Component c in components) FixFields(c, map);
            foreach (GameObject go in gameObjects) go.Refresh();
            return (Object)map[original];
        }

        static GameObject Build(GameObject source, Transform parent, Dictionary<object, object> map,
                                List<GameObject> gameObjects, List<Component> components)
        {
            var go = new GameObject(source.name);
            go.activeFlag = source.activeFlag;
            go.transform.Attach(parent);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            map[source] = go;
            map[source.transform] = go.transform;
            gameObjects.Add(go);

            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // Every field is copied, private and unserialized ones included, whereas Unity's
                // Instantiate carries over only serialized fields and leaves the rest at their
                // initial values.
                var copy = (Component)c.ShallowClone();
                copy.go = go;
                copy.destroyed = false;
                copy.dying = false;
                if (copy is MonoBehaviour mb) mb.awoken = mb.live = false;
                go.components.Add(copy);
                map[c] = copy;
                components.Add(copy);
            }
            foreach (Transform child in source.transform.children.ToArray())
                Build(child.gameObject, go.transform, map, gameObjects, components);
            return go;
        }

        // Fixes every field declared in the object's non-engine types.
        static void FixFields(object obj, Dictionary<object, object> map)
        {
            for (Type t = obj.GetType(); t != null && t != typeof(object) && !Engine.IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AllInstance))
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string)) continue;
                    object value = f.GetValue(obj);
                    object fixedValue = Fix(value, map);
                    if (!ReferenceEquals(value, fixedValue)) f.SetValue(obj, fixedValue);
                }
            }
        }

        static object Fix(object value, Dictionary<object, object> map)
        {
            if (value is null || value is string || value.GetType().IsValueType) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Object) return value; // outside the cloned hierarchy: kept

            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                if (array.Rank == 1 && !type.GetElementType().IsValueType)
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Fix(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var source = (IList)value;
                var copy = (IList)Activator.CreateInstance(type, source.Count);
                map[value] = copy;
                foreach (object element in source) copy.Add(Fix(element, map));
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = memberwiseClone.Invoke(value, null);
                map[value] = copy;
                FixFields(copy, map);
                return copy;
            }
            return value;
        }

        // The game's own [Serializable] classes; framework types (which carry the flag too) are shared.
        static bool IsSerializableClass(Type type)
        {
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            if (typeof(Delegate).IsAssignableFrom(type)) return false;
            string ns = type.Namespace ?? "";
            return !(ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft."));
        }
    }
}
