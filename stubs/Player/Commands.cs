// The player's typed commands: wait S, click Type.Method [args], tilt X Y Z, popup BUTTON, screen,
// quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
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
                EngineHost.Run(parts.Length > 1 ? Float(parts[1]) : 1f);
                return true;
            case "click":
                if (parts.Length < 2) { Console.WriteLine("usage: click Type.Method [args]"); return true; }
                Click(parts[1], parts.Skip(2).ToArray());
                return true;
            case "tilt":
                // The device's accelerometer reading (in g) from now on.
                if (parts.Length < 4) { Console.WriteLine("usage: tilt X Y Z"); return true; }
                Input.acceleration = new Vector3(Float(parts[1]), Float(parts[2]), Float(parts[3]));
                return true;
            case "popup":
                if (parts.Length < 2 || !Enum.TryParse(parts[1], true, out MNDialogResult answer)) { Console.WriteLine("usage: popup RATED|DECLINED|REMIND|CLOSED"); return true; }
                if (!MNRateUsPopup.Answer(answer)) Console.WriteLine("no popup shown");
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

    /// <summary>Calls a public method on the active component of that type, as a wired button:
    /// the top menu's first one (else the first anywhere), or with Type[N] the top menu's Nth,
    /// as `screen` numbers them. A pointer-event parameter (a tap) needs no argument.</summary>
    public static void Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot < 0) { Console.WriteLine("usage: click Type.Method [args]"); return; }
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        int index = -1, open = typeName.IndexOf('[');
        if (open > 0 && typeName.EndsWith("]") && int.TryParse(typeName.Substring(open + 1, typeName.Length - open - 2), out index))
            typeName = typeName.Substring(0, open);
        Component[] inMenu = OnTopMenu<Component>().Where(c => c.GetType().Name == typeName).ToArray();
        Component comp = index >= 0 ? inMenu.ElementAtOrDefault(index)
            : inMenu.FirstOrDefault() ?? EngineHost.AllObjects(false).SelectMany(g => g.GetComponents<Component>())
                .FirstOrDefault(c => c.GetType().Name == typeName && Active(c));
        if (comp == null) { Console.WriteLine("no active " + typeName + (index >= 0 ? "[" + index + "] on the top menu" : "")); return; }
        MethodInfo m = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Count(p => !IsTap(p)) == args.Length);
        if (m == null) { Console.WriteLine("no method " + methodName + " with " + args.Length + " arguments on " + typeName); return; }
        int next = 0;
        object[] values = m.GetParameters().Select(p => IsTap(p) ? new PointerEventData(EventSystem.current) : Convert(args[next++], p.ParameterType)).ToArray();
        try { m.Invoke(comp, values); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
    }

    static float Float(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static bool IsTap(ParameterInfo p) => typeof(BaseEventData).IsAssignableFrom(p.ParameterType);

    static bool Active(Component c) => !(c is Behaviour b) ? c.gameObject.activeInHierarchy : b.isActiveAndEnabled;

    static object Convert(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints the menu stack, top first, the texts shown on the top menu, and its
    /// buttons, toggles and sliders numbered for click; with no menus yet, the loaded scenes and the
    /// texts shown.</summary>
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
        Texts(OnTopMenu<Graphic>());
        foreach (var group in OnTopMenu<Component>().Where(s => s is Button || s is Toggle || s is Slider || s is EventTrigger).GroupBy(s => s.GetType().Name))
            foreach (var (s, i) in group.Select((s, i) => (s, i)))
                Console.WriteLine("  " + group.Key + "[" + i + "] " + Label(s));
    }

    static void Texts(IEnumerable<Graphic> texts)
    {
        foreach (Graphic g in texts.Where(g => g.isActiveAndEnabled))
        {
            string text = g is TMP_Text t ? t.text : g is Text ui ? ui.text : "";
            if (text.Length > 0) Console.WriteLine("  " + g.name + ": " + text.Replace("\n", " | "));
        }
    }

    /// <summary>A button's name, what it calls when wired (a press and release trigger: on which
    /// event), and the texts on it (or on the list item it belongs to).</summary>
    static string Label(Component c)
    {
        string calls = c is EventTrigger trigger ? string.Join(", ", trigger.triggers.Select(e => e.eventID + " " + Calls(e.callback)))
            : Calls(c is Button b ? b.onClick : c is Toggle t ? t.onValueChanged : ((Slider)c).onValueChanged);
        Selectable s = c.GetComponent<Selectable>();
        Transform owner = s.GetComponentsInChildren<TMP_Text>().Any() || s.transform.parent == null || !s.transform.parent.name.EndsWith("(Clone)") ? s.transform : s.transform.parent;
        string texts = string.Join(" | ", owner.GetComponentsInChildren<TMP_Text>().Where(t => t.text.Length > 0).Select(t => t.text.Replace("\n", " ")));
        return s.name + (s is Toggle tg && tg.isOn ? " (on)" : "") + (s is Slider sl ? " " + sl.value.ToString(CultureInfo.InvariantCulture) : "") + (s.IsInteractable() ? "" : " (disabled)")
            + (calls.Length > 0 ? " -> " + calls : "") + (texts.Length > 0 ? ": " + texts : "");
    }

    static string Calls(UnityEngine.Events.UnityEventBase e) => string.Join(", ", Enumerable.Range(0, e.GetPersistentEventCount())
        .Select(i => e.GetPersistentTarget(i).GetType().Name + "." + e.GetPersistentMethodName(i)));

    /// <summary>The active components of the type on the top menu, in hierarchy order.</summary>
    static T[] OnTopMenu<T>()
    {
        MenuRoot top = MenuManager.Instance != null ? MenuManager.Instance.Top() : null;
        return top == null ? new T[0] : top.GetComponentsInChildren<T>().Where(c => Active(c as Component)).ToArray();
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
