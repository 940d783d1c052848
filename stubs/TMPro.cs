// Stand-in for TextMeshPro (TMPro): a text that shows on the console when it is set, and an input field.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
            Debug.Log("Text " + name + ": " + sourceText);
        }
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}
