// Stand-in for TextMesh Pro (TMPro): text components that hold their text and style.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610, Justified = 520 }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }

    public class TMP_FontAsset : ScriptableObject { }
    public class TMP_SpriteAsset : ScriptableObject { }

    public class TMP_TextInfo
    {
        public int characterCount;
        public int wordCount;
        public int lineCount;
        public int pageCount = 1;
    }

    public class TMP_Text : MaskableGraphic
    {
        string mText = "";
        public virtual string text
        {
            get => mText;
            set { mText = value ?? ""; textInfo.characterCount = StripTags(mText).Length; textInfo.wordCount = StripTags(mText).Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length; }
        }
        public float fontSize { get; set; } = 36f;
        public bool enableAutoSizing { get; set; }
        public float fontSizeMin { get; set; }
        public float fontSizeMax { get; set; }
        public TMP_FontAsset font { get; set; }
        public Material fontSharedMaterial { get; set; }
        public Material fontMaterial { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; } = TextAlignmentOptions.TopLeft;
        public bool richText { get; set; } = true;
        public bool enableWordWrapping { get; set; } = true;
        public TextOverflowModes overflowMode { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public int maxVisibleWords { get; set; } = 99999;
        public int maxVisibleLines { get; set; } = 99999;
        public int pageToDisplay { get; set; } = 1;
        public float characterSpacing { get; set; }
        public float lineSpacing { get; set; }
        public Color faceColor { get; set; } = Color.white;
        public Color outlineColor { get; set; } = Color.black;
        public float outlineWidth { get; set; }
        public float alpha { get => color.a; set { Color c = color; c.a = value; color = c; } }
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();
        /// <summary>
        /// Half the font size per tag-stripped character, e.g. 10 characters at size 36 give 180,
        /// instead of measured glyph widths.
        /// </summary>
        public float preferredWidth => StripTags(mText).Length * fontSize * 0.5f;
        public float preferredHeight => fontSize;
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
        public Vector2 GetPreferredValues(string text, float width, float height) => new Vector2(StripTags(text).Length * fontSize * 0.5f, fontSize);
        /// <summary>
        /// Always false here; TextMesh Pro reports overflow from its layout.
        /// </summary>
        public bool isTextOverflowing => false;
        public void SetText(string value) => text = value;
        /// <summary>
        /// Only a literal {0} is replaced, with the float's default text; TextMesh Pro also reads
        /// decimal counts such as {0:2}.
        /// </summary>
        public void SetText(string format, float arg0) => text = format.Replace("{0}", arg0.ToString());
        public void ForceMeshUpdate() { }
        public void ForceMeshUpdate(bool ignoreActiveState) { }
        public string GetParsedText() => StripTags(mText);

        static string StripTags(string s) => System.Text.RegularExpressions.Regex.Replace(s ?? "", "<[^>]*>", "");
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { public Renderer renderer => GetComponent<Renderer>(); }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEngine.Events.UnityEvent<string> { }
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onValueChanged { get; set; } = new SubmitEvent();
    }
}
