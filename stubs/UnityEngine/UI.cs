// Stand-in for Unity's uGUI (UnityEngine.UI): Graphic, Text, Selectable, Toggle, written from the calls
// in src/ (a text's string and colour, a toggle's state).
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Toggle : Selectable
    {
        public bool isOn = true;
    }
}
