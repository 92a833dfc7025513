// Stand-ins for Unity UI's Text (UnityEngine.UI) and TextMesh Pro's labels (TMPro): each keeps
// the text it is given; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text;
        public void SetText(string value) => text = value;
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}
