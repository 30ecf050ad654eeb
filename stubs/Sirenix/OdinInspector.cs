// Stand-in for Sirenix.OdinInspector: editor-only inspector attributes, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small = 0, Medium = 22, Large = 31, Gigantic = 62 }
    public enum InlineEditorModes { GUIOnly, GUIAndHeader, GUIAndPreview, SmallPreview, LargePreview, FullEditor }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class OdinAttribute : Attribute { }
    public sealed class ButtonAttribute : OdinAttribute
    {
        /// <summary>
        /// These constructors, like the others here, drop their arguments, so no name, size or
        /// group can be read back, unlike Odin's attributes, which keep them.
        /// </summary>
        public ButtonAttribute() { }
        public ButtonAttribute(string name) { }
        public ButtonAttribute(ButtonSizes size) { }
        public ButtonAttribute(string name, ButtonSizes buttonSize) { }
    }
    public sealed class BoxGroupAttribute : OdinAttribute
    {
        public BoxGroupAttribute(string group, bool showLabel = true, bool centerLabel = false, float order = 0) { }
    }
    public sealed class FoldoutGroupAttribute : OdinAttribute { public FoldoutGroupAttribute(string groupName, float order = 0) { } }
    public sealed class InlineEditorAttribute : OdinAttribute { public InlineEditorAttribute(InlineEditorModes mode = InlineEditorModes.GUIOnly) { } }
    public sealed class ValueDropdownAttribute : OdinAttribute { public ValueDropdownAttribute(string memberName) { } }
    public sealed class DisplayAsStringAttribute : OdinAttribute { }
    public sealed class ShowInInspectorAttribute : OdinAttribute { }
    public sealed class ReadOnlyAttribute : OdinAttribute { }
}
