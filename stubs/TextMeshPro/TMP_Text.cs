// Stand-in for TextMeshPro (TMPro): a text component that keeps its text and colour in fields.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;

        public void SetText(string value) => text = value;
    }
}
