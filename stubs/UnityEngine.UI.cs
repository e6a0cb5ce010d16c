// Stand-in for UnityEngine.UI (Graphic, Text, Image, Slider, ScrollRect): own code written from the project's calls; the parts hold values, nothing is drawn.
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

    public class Image : Graphic
    {
        public float fillAmount = 1f;
    }

    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
