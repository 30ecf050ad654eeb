// Stand-in for Unity's Instantiate: clones a hierarchy and its components' serialized fields,
// re-pointing references to objects inside the clone at their copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>A stand-in value that clones itself with references re-pointed (UnityEvent).</summary>
    internal interface IEngineCloneable
    {
        object CloneWith(Func<object, object> remap);
    }

    internal static class Cloner
    {
        static readonly Assembly gStubs = typeof(Cloner).Assembly;

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.mDestroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (EngineHost.Building())
            {
                clone = CloneObjects(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
                clone.mScene = EngineHost.SceneForNewObject();
                Transform t = clone.transform;
                if (parent != null)
                {
                    t.SetParent(parent, worldPositionStays && position == null);
                    if (!worldPositionStays && position == null)
                    {
                        t.localPosition = source.transform.localPosition;
                        t.localRotation = source.transform.localRotation;
                        t.localScale = source.transform.localScale;
                    }
                }
                if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
            }
            EngineHost.Reconcile(clone);
            return (Object)map[original];
        }

        static GameObject CloneObjects(GameObject source, Dictionary<object, object> map)
        {
            Type[] types = source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes;
            var go = new GameObject(source.name, types);
            go.tag = source.tag;
            go.layer = source.layer;
            go.mActiveSelf = source.mActiveSelf;
            map[source] = go;
            Transform st = source.transform, tt = go.transform;
            tt.localPosition = st.localPosition; tt.localRotation = st.localRotation; tt.localScale = st.localScale;
            if (st is RectTransform sr && tt is RectTransform tr)
            {
                tr.anchoredPosition = sr.anchoredPosition; tr.sizeDelta = sr.sizeDelta; tr.anchorMin = sr.anchorMin;
                tr.anchorMax = sr.anchorMax; tr.pivot = sr.pivot; tr.offsetMin = sr.offsetMin; tr.offsetMax = sr.offsetMax;
            }
            map[st] = tt;
            foreach (Component c in source.mComponents.Skip(1).Where(c => !c.mDestroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                ApplyDefaults(copy);
                copy.Attach(go);
                go.mComponents.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
                map[c] = copy;
            }
            foreach (Transform child in st.mChildren)
            {
                GameObject cc = CloneObjects(child.gameObject, map);
                cc.transform.mParent = tt;
                tt.mChildren.Add(cc.transform);
            }
            return go;
        }

        /// <summary>Unity's serializer never leaves a serialized field null: strings are empty,
        /// arrays and lists empty, serializable classes and events constructed. A new component
        /// gets these defaults, as in Unity; object references stay null.</summary>
        internal static void ApplyDefaults(object o, int depth = 0)
        {
            for (Type t = o.GetType(); t != null && !EngineType(t) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType.Assembly == gStubs || !Serialized(f) || f.GetValue(o) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(o, "");
                    else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
                    else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && depth < 7
                             && (typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute), false))
                             && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        object v = Activator.CreateInstance(ft);
                        f.SetValue(o, v);
                        ApplyDefaults(v, depth + 1);
                    }
                }
        }

        // The engine's own bookkeeping lives in these types; their fields are never copied.
        static bool EngineType(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && !EngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, Remap(f.GetValue(from), map, 0));
        }

        // Unity copies public and [SerializeField] fields; a stand-in's own state is all copied.
        static bool Serialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (f.DeclaringType.Assembly == gStubs) return true;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
            Type ft = f.FieldType;
            return !typeof(Delegate).IsAssignableFrom(ft) && !(ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object c) ? c : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is IEngineCloneable ec) return ec.CloneWith(x => Remap(x, map, depth + 1));
            if (depth > 10) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) list.Add(Remap(item, map, depth + 1));
                return list;
            }
            // An object of a class without [Serializable], or of a core library type, is handed to
            // the clone as the same shared instance; Unity does not serialize such values, so it
            // does not carry them over to a clone.
            if (t.Assembly == gStubs || t.Assembly == typeof(object).Assembly || !t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType) return v;
            return Copy(v, map, depth + 1);
        }

        static object Copy(object v, Dictionary<object, object> map, int depth)
        {
            Type t = v.GetType();
            object copy = t.IsValueType ? v : RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(Object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Remap(f.GetValue(v), map, depth));
            return copy;
        }
    }
}
