// Stand-in for TextMesh Pro: the UI text component the project writes its labels to, holding the text it is given.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        string textValue = "";

        public string text { get { return textValue; } set { textValue = value ?? ""; } }
    }
}
