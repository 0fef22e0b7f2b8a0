// Stand-in for Unity's UnityEngine.UI: Button and Image.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// The button's target graphic: the Image on its object.
        /// </summary>
        public Image image => GetComponent<Image>();
    }
}
