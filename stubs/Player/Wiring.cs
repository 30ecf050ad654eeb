// The player's stand-in for what a scene file sets on its components: object references that
// are still empty after the layout are filled as the scene's objects would fill them: a
// component the game has one of points at that one; a text, image, button or other piece gets
// a child object of its own; art and sound get blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Wiring
{
    static readonly Assembly gGame = typeof(GameLogic).Assembly;
    static readonly Dictionary<Type, Dictionary<MethodInfo, Action<Component>>> gLayouts = new Dictionary<Type, Dictionary<MethodInfo, Action<Component>>>();
    static readonly HashSet<(Type, string)> gEmpty = new HashSet<(Type, string)>();

    /// <summary>Registers what a scene sets up for every component of the type (and its
    /// subtypes) before its references are filled: children it looks up, values it needs.
    /// A type may have layouts from several places; registering the same one again replaces it.</summary>
    public static void ClearLayouts() => gLayouts.Clear();

    public static void Layout<T>(Action<T> layout) where T : Component
    {
        if (!gLayouts.TryGetValue(typeof(T), out var layouts)) gLayouts[typeof(T)] = layouts = new Dictionary<MethodInfo, Action<Component>>();
        layouts[layout.Method] = c => layout((T)c);
    }

    /// <summary>Names fields of T that the game sets at run time (owners, targets): a scene or
    /// prefab leaves them empty, so Wire does too.</summary>
    public static void Empty<T>(params string[] fields) where T : Component
    {
        foreach (string f in fields) gEmpty.Add((typeof(T), f));
    }

    /// <summary>Wires every component under the root, and what it creates, recursively.</summary>
    public static void WireTree(GameObject root)
    {
        var done = new HashSet<Component>();
        bool more = true;
        while (more)
        {
            more = false;
            foreach (Component c in root.GetComponentsInChildren<Component>(true))
                if (done.Add(c)) { Wire(c); more = true; }
        }
    }

    /// <summary>Fills the empty references of one component.</summary>
    public static void Wire(Component c)
    {
        for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            if (gLayouts.TryGetValue(t, out var layouts)) foreach (Action<Component> layout in layouts.Values) layout(c);
        for (Type t = c.GetType(); t != null && t.Assembly == gGame; t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || gEmpty.Contains((t, f.Name))) continue;
                object v = f.GetValue(c);
                if (v is Object o ? o : v != null) continue;
                object filled = Fill(c, f.Name, f.FieldType);
                if (filled != null) f.SetValue(c, filled);
            }
    }

    static object Fill(Component owner, string fieldName, Type type)
    {
        if (Placeholder(type)) return Blank(type, fieldName);
        string name = fieldName.StartsWith("m") && fieldName.Length > 1 && char.IsUpper(fieldName[1]) ? fieldName.Substring(1) : fieldName;
        if (type == typeof(GameObject))
            return fieldName.EndsWith("Prefab") ? Prefab(name) : Child(owner.transform, name);
        if (type == typeof(Transform)) return Child(owner.transform, name).transform;
        if (type == typeof(RectTransform)) return Child(owner.transform, name, typeof(RectTransform)).transform;
        if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) return null;
        Component own = owner.GetComponent(type);
        if (own != null) return own;
        if (type.Assembly == gGame || type == typeof(Camera))
        {
            // Each menu's pieces are its own (a field gets its own child), and no menu's piece
            // stands for the scene's one instance.
            Object existing = Menu(owner.transform) != null ? null : owner.transform.root.GetComponentsInChildren(type, true).FirstOrDefault();
            if (existing == null && !EngineHost.IsPrefab(owner.gameObject))
                existing = Object.FindObjectsOfType(type).Concat(EngineHost.AllObjects(true).SelectMany(g => g.GetComponents(type)))
                    .FirstOrDefault(o => Menu(((Component)o).transform) == null);
            if (existing != null) return existing;
        }
        if (fieldName.EndsWith("Prefab")) return Prefab(name, type).GetComponent(type);
        return Child(owner.transform, name).AddComponent(type);
    }

    /// <summary>A prefab with the components, laid out and wired as the scene's own objects.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        GameObject go = EngineHost.NewPrefab(name);
        foreach (Type t in components) go.AddComponent(t);
        WireTree(go);
        return go;
    }

    public static GameObject Child(Transform parent, string name, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        return go;
    }

    static Transform Menu(Transform t) => t.GetComponentsInParent<eV.MenuRoot>(true).FirstOrDefault()?.transform;

    static bool Placeholder(Type t) =>
        typeof(Sprite).IsAssignableFrom(t) || typeof(Texture).IsAssignableFrom(t) || t == typeof(AudioClip) || t == typeof(Material)
        || t == typeof(Mesh) || t == typeof(AnimationClip) || t == typeof(UnityEngine.Audio.AudioMixer) || t == typeof(UnityEngine.Audio.AudioMixerGroup)
        || t == typeof(TMPro.TMP_FontAsset) || t == typeof(Shader);

    static Object Blank(Type t, string name)
    {
        Object o = t == typeof(Shader) ? Shader.Find(name)
            : t == typeof(Texture2D) || t == typeof(Texture) ? new Texture2D(4, 4)
            : t == typeof(Material) ? new Material(Shader.Find("Standard"))
            : (Object)Activator.CreateInstance(t, true);
        o.name = name;
        return o;
    }
}
