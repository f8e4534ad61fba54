// Stand-in for TextMeshPro, not the package: only the members that the scripts in src/ call.
using System.Linq;
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        string text = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
            Engine.Print(gameObject.name, "text \"" + text + "\"");
        }

        public void ForceMeshUpdate()
        {
        }

        /// <summary>
        /// Width 0.1 a character of the longest line, height 0.2 a line.
        /// </summary>
        public Vector2 GetRenderedValues(bool onlyVisibleCharacters)
        {
            var lines = text.Split('\n');
            return new Vector2(0.1f * lines.Max(line => line.Length), 0.2f * lines.Length);
        }
    }
}
