// Stand-in for TextMeshPro's TMP_Text, TextMeshProUGUI (UI text) and TextMeshPro (3D text):
// components holding their state (text with its rich-text tags as given, color and font
// material). Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string textValue = string.Empty;

        public virtual string text
        {
            get { return textValue; }
            set { textValue = value; }
        }

        // The material shared by the texts using the font.
        public virtual Material fontSharedMaterial { get; set; }

        // Setting it gives this text that material; getting it gives the material in use (no
        // per-text copy is made, as nothing is drawn).
        public virtual Material fontMaterial
        {
            get { return fontSharedMaterial; }
            set { fontSharedMaterial = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
