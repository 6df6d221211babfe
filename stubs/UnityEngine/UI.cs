// Plain stand-in for the Unity engine's UI and for TextMeshPro, not the real ones: nothing is
// drawn, each element only holds the value that the scripts set or read.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color32 color;
        public override string ToString() => "Image " + color;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public override string ToString() => "Text \"" + text + "\"";
    }

    public class TMP_Dropdown : UnityEngine.Component
    {
        public int value;
        public override string ToString() => "Dropdown " + value;
    }

    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
