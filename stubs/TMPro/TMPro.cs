// Stand-in for TextMesh Pro (TMPro): TMP_Text and TextMeshProUGUI keep their text (nothing is drawn),
// TMP_FontAsset is a plain asset, TMP_InputValidator the base of the game's input validators.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }

        public TMP_FontAsset font { set { } }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_FontAsset : ScriptableObject
    {
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
