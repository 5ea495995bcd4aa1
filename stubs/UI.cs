// Stand-in for the Unity engine, written from the scripts' calls: the UI components.
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Color color;
    }

    /// <summary>
    /// What is typed passes the content type and the character limit, then shows in the text
    /// component.
    /// </summary>
    public class InputField : Component
    {
        public enum ContentType
        {
            Standard,
            Alphanumeric
        }

        public ContentType contentType;
        public int characterLimit;
        public Text textComponent;

        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set
            {
                string t = contentType == ContentType.Alphanumeric ? new string(value.Where(char.IsAsciiLetterOrDigit).ToArray()) : value;
                _text = characterLimit > 0 && t.Length > characterLimit ? t.Substring(0, characterLimit) : t;
                textComponent.text = _text;
            }
        }
    }
}
