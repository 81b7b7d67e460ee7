// Stand-in for the Vexe inspector library: the behaviours, the inspector attributes (they only
// hold their arguments), the message bus and the dictionary helpers that the game's scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }

namespace Vexe
{
    // Imported by VELRALIX_OpenableContainer, which calls nothing from it; the namespace only has to exist.
    internal static class Placeholder { }
}

namespace Vexe.Runtime
{
    // Imported by VELRALIX_OpenableContainer, which calls nothing from it; the namespace only has to exist.
    internal static class Placeholder { }
}

namespace Vexe.Runtime.Helpers
{
    // Imported by several scripts that call nothing from it; the namespace only has to exist.
    internal static class Placeholder { }
}

namespace Vexe.Rendering
{
    // Imported by VELRALIX_Defaults, which calls nothing from it; the namespace only has to exist.
    internal static class Placeholder { }
}

namespace Vexe.Runtime.Validation.Attributes
{
    // Imported by VELRALIX_OpenableContainer, which calls nothing from it; the namespace only has to exist.
    internal static class Placeholder { }
}

namespace Vexe.Runtime.Extensions
{
    public static class DictionaryExtensions
    {
        public static List<KeyValuePair<TKey, TValue>> ToKVPList<TKey, TValue>(this IDictionary<TKey, TValue> dictionary)
        {
            return dictionary.ToList();
        }

        public static TValue GetValueAt<TKey, TValue>(this List<KeyValuePair<TKey, TValue>> list, int index)
        {
            return index >= 0 && index < list.Count ? list[index].Value : default(TValue);
        }
    }
}

namespace Vexe.Runtime.Types
{
    public class BaseBehaviour : MonoBehaviour
    {
        public virtual void Reset() { }
    }

    public class BetterBehaviour : BaseBehaviour { }

    public static class Message<T>
    {
        internal static readonly List<Action<T>> handlers = new List<Action<T>>();
        public static void Add(Action<T> handler) { handlers.Add(handler); }
        public static void Remove(Action<T> handler) { handlers.Remove(handler); }
    }

    public static class Message
    {
        public static void Post<T>(T message)
        {
            foreach (var handler in Message<T>.handlers.ToArray()) handler(message);
        }
    }

    [Flags]
    public enum Seq
    {
        None = 0, Advanced = 1, LineNumbers = 2, PerItemRemove = 4, Height = 8, Second = 16, Third = 32,
        Eighth = 64, Eleven = 128
    }
    public enum Dict { None, Expanded }
    public enum Sequence { None, Tenth, Eleventh }

    [AttributeUsage(AttributeTargets.All)] public class ShowAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class SerializeAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class DontSerializeAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class InlineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class ParagraphAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class BetterV2Attribute : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public class CommentAttribute : Attribute
    {
        public readonly string text;
        public readonly bool helpButton;
        public bool loadIcon;
        public CommentAttribute(string text, bool helpButton = false) { this.text = text; this.helpButton = helpButton; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class CategoryAttribute : Attribute
    {
        public readonly string name;
        public CategoryAttribute(string name) { this.name = name; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DefineCategoryAttribute : Attribute
    {
        public readonly string name;
        public readonly float order;
        public readonly string[] members;
        public DefineCategoryAttribute(string name, params string[] members) { this.name = name; this.members = members; }
        public DefineCategoryAttribute(string name, float order, params string[] members) { this.name = name; this.order = order; this.members = members; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class DisplayAttribute : Attribute
    {
        public readonly Seq seq;
        public readonly Dict dict;
        public readonly Sequence sequence;
        public readonly string label;
        public string FormatMethod;
        public DisplayAttribute() { }
        public DisplayAttribute(Seq seq) { this.seq = seq; }
        public DisplayAttribute(Dict dict) { this.dict = dict; }
        public DisplayAttribute(Sequence sequence) { this.sequence = sequence; }
        public DisplayAttribute(string label) { this.label = label; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class ButtonAttribute : Attribute
    {
        public readonly int id;
        public readonly string method, label;
        public ButtonAttribute(string method, string label = null) { this.method = method; this.label = label; }
        public ButtonAttribute(int id, string method, string label) { this.id = id; this.method = method; this.label = label; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class fSliderAttribute : Attribute
    {
        public readonly float left, right;
        public fSliderAttribute(float left, float right) { this.left = left; this.right = right; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class vSliderAttribute : Attribute
    {
        public readonly float left, right;
        public vSliderAttribute(float left, float right) { this.left = left; this.right = right; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PerItemAttribute : Attribute
    {
        public readonly string[] attributes;
        public PerItemAttribute(params string[] attributes) { this.attributes = attributes; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PerKeyAttribute : Attribute
    {
        public readonly string[] attributes;
        public PerKeyAttribute(params string[] attributes) { this.attributes = attributes; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class VisibleWhenAttribute : Attribute
    {
        public readonly string condition;
        public VisibleWhenAttribute(string condition) { this.condition = condition; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class OnChangedAttribute : Attribute
    {
        public string Call;
    }
}
