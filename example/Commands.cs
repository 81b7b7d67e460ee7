// The typed commands of the example; the tests drive the scene through the same calls.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Splits the line on spaces and dispatches on the first word, passing the remaining words as
    /// string arguments. An empty or all-space line does nothing. A missing argument throws
    /// IndexOutOfRangeException from args. Extra words are ignored by every command except call.
    /// For example, "clickat 1.5 -2" becomes ClickAt((1.5, -2), 0).
    /// </summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps runs of spaces from producing empty arguments. No argument can
        // hold a space, because there is no quoting.
        var parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        var args = parts.Skip(1).ToArray();
        switch (parts[0])
        {
            case "wait": Host.RunSeconds(Float(args[0])); break;
            case "click": Click(args[0], 0); break;
            case "rightclick": Click(args[0], 1); break;
            case "clickat": ClickAt(new Vector2(Float(args[0]), Float(args[1])), 0); break;
            case "axis": Host.SetAxis("Horizontal", Float(args[0])); break;
            // The key press is followed by one frame so the scene can react before the next
            // command.
            case "key": Host.PressKey(args[0]); Host.Frame(); break;
            case "press": Press(args[0]); break;
            // Every word after the member name becomes an argument of the called method.
            case "call": Call(args[0], args[1], args.Skip(2).ToArray()); break;
            case "set": Set(args[0], args[1], args[2]); break;
            case "show": foreach (var l in Show()) Console.WriteLine(l); break;
            default: throw new ArgumentException("unknown command " + parts[0]);
        }
    }

    /// <summary>
    /// InvariantCulture makes "0.5" parse the same under any system locale. Text that is not a
    /// number throws FormatException.
    /// </summary>
    static float Float(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// GameObject.Find returns active objects only, so inactive objects and anything under an
    /// inactive parent cannot be targeted.
    /// </summary>
    static GameObject Find(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    public static void Click(string name, int button)
    {
        var go = Find(name);
        var collider = go.GetComponent<Collider2D>();
        // With a Collider2D the click lands on the centre of its bounds, even when that is offset
        // from the transform. Otherwise it lands on the transform position.
        ClickAt(collider != null ? (Vector2)collider.bounds.center : (Vector2)go.transform.position, button);
    }

    public static void ClickAt(Vector2 world, int button)
    {
        // Needs a camera tagged MainCamera, because the world point is turned into screen pixels
        // through Camera.main.
        Host.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Host.PressMouseButton(button);
        Host.Frame();
    }

    /// <summary>Clicks an active, interactable button as Unity's event system does.</summary>
    public static void Press(string name)
    {
        var button = Find(name).GetComponent<Button>();
        if (button == null || !button.isActiveAndEnabled || !button.interactable) throw new ArgumentException(name + " is no active button");
        // The onClick listeners run directly, so nothing checks whether another UI element covers
        // the button.
        button.onClick.Invoke();
        Host.Frame();
    }

    static MonoBehaviour Component(string name, string typeAndMember)
    {
        // The type name is the text before the last dot, so "Openable.Unlock" looks for
        // "Openable". It is compared with the short class name, without any namespace. If no
        // component matches, First throws InvalidOperationException; if several match, the first
        // is used.
        var type = typeAndMember.Substring(0, typeAndMember.LastIndexOf('.'));
        return Find(name).GetComponents<MonoBehaviour>().First(c => c.GetType().Name == type);
    }

    static object Convert(string value, Type type)
    {
        // Enum values are parsed by their member name. Other values go through ChangeType with the
        // invariant culture.
        return type.IsEnum ? Enum.Parse(type, value) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Calls a component's method as an inspector button or a scene event does.</summary>
    public static object Call(string name, string typeAndMethod, params string[] args)
    {
        var dot = typeAndMethod.LastIndexOf('.');
        var component = Component(name, typeAndMethod);
        // Keeps the overloads with this name and this many parameters. It orders them by how many
        // string parameters they take, so for the argument "3" an int overload is tried before a
        // string one.
        var methods = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == typeAndMethod.Substring(dot + 1) && m.GetParameters().Length == args.Length)
            .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string)));
        foreach (var method in methods)
        {
            var ps = method.GetParameters();
            var values = new object[args.Length];
            try
            {
                for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
            }
            catch (SystemException) { continue; }
            var result = method.Invoke(component, values);
            // An IEnumerator result is started as a coroutine on the same component, so its steps
            // run over later frames instead of being dropped.
            if (result is IEnumerator routine) component.StartCoroutine(routine);
            Host.Frame();
            return result;
        }
        throw new ArgumentException("no method " + typeAndMethod + " takes these arguments");
    }

    /// <summary>Sets a component's field as the inspector does.</summary>
    public static void Set(string name, string typeAndField, string value)
    {
        var component = Component(name, typeAndField);
        // GetField without binding flags finds only public fields.
        var field = component.GetType().GetField(typeAndField.Substring(typeAndField.LastIndexOf('.') + 1));
        field.SetValue(component, Convert(value, field.FieldType));
        Host.Frame();
    }

    public static string[] Show()
    {
        // Lists visible, non-empty texts as "name: text". FindObjectsOfType returns only active
        // objects and gives no particular order.
        return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.isActiveAndEnabled && t.text != "" && OnScreen(t))
            .Select(t => t.name + ": " + t.text).ToArray();
    }

    /// <summary>Drawn only when the nearest Canvas above is enabled and no CanvasGroup above is at alpha 0.</summary>
    static bool OnScreen(Text text)
    {
        // The walk begins at the text's own transform and goes up to the root. Only an alpha of
        // exactly 0 hides the text, so 0.01 still counts as shown.
        for (var t = text.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && group.alpha == 0) return false;
        }
        var canvas = text.GetComponentInParent<Canvas>();
        // A text with no Canvas above it counts as on screen.
        return canvas == null || canvas.enabled;
    }
}
