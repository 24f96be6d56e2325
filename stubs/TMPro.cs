// Stand-in for the TextMesh Pro package (TMPro): a UI text the host reads.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text { get; set; }
    }
}
