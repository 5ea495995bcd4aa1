// Stand-in for the Unity engine, written from the scripts' calls: TextMesh Pro's UI text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = string.Empty;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
