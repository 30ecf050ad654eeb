// The player's typed commands: wait S, click Type.Method [args], screen, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using eV;

public static class Commands
{
    /// <summary>Runs one command line; false ends the session.</summary>
    public static bool Run(string line)
    {
        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "wait":
                EngineHost.Run(parts.Length > 1 ? float.Parse(parts[1], CultureInfo.InvariantCulture) : 1f);
                return true;
            case "click":
                if (parts.Length < 2) { Console.WriteLine("usage: click Type.Method [args]"); return true; }
                Click(parts[1], parts.Skip(2).ToArray());
                return true;
            case "screen":
                Screen();
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                return true;
        }
    }

    /// <summary>Calls a public method on the active component of that type, as a wired button.</summary>
    public static void Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) { Console.WriteLine("usage: click Type.Method [args]"); return; }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        Component comp = EngineHost.AllObjects(false).SelectMany(g => g.GetComponents<Component>())
            .FirstOrDefault(c => c.GetType().Name == typeName && (!(c is Behaviour b) || b.isActiveAndEnabled));
        if (comp == null) { Console.WriteLine("no active " + typeName); return; }
        MethodInfo m = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
        if (m == null) { Console.WriteLine("no method " + methodName + " with " + args.Length + " arguments on " + typeName); return; }
        object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        try { m.Invoke(comp, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
    }

    static object Convert(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints the menu stack, top first, and the texts shown on the top menu; with no
    /// menus yet, the loaded scenes and the texts shown.</summary>
    public static void Screen()
    {
        MenuRoot[] stack = MenuStack();
        if (stack.Length == 0)
        {
            for (int i = 0; i < SceneManager.sceneCount; i++) Console.WriteLine("scene: " + SceneManager.GetSceneAt(i).name);
            Texts(UnityEngine.Object.FindObjectsOfType<TMP_Text>());
            return;
        }
        Console.WriteLine("menus: " + string.Join(" > ", stack.Select(r => r.name)));
        Texts(stack[0].GetComponentsInChildren<TMP_Text>());
    }

    static void Texts(TMP_Text[] texts)
    {
        foreach (TMP_Text t in texts.Where(t => t.isActiveAndEnabled && t.text.Length > 0))
            Console.WriteLine("  " + t.name + ": " + t.text.Replace("\n", " | "));
    }

    /// <summary>The menu stack of MenuManager, top first.</summary>
    public static MenuRoot[] MenuStack()
    {
        MenuManager mm = UnityEngine.Object.FindObjectOfType<MenuManager>();
        if (mm == null) return new MenuRoot[0];
        var stack = (EvStack<MenuRoot>)typeof(MenuManager).GetField("mStack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mm);
        return Enumerable.Range(0, stack.Count()).Select(stack.GetAt).Reverse().ToArray();
    }
}
