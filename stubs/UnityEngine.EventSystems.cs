// Stand-in for Unity's UnityEngine.EventSystems: the host's pointer on a UI element, its enter and
// exit messages and a press there, which the frame hands to its Button.
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem
    {
        public static readonly EventSystem current = new EventSystem();
        private GameObject pointerOver;

        public bool IsPointerOverGameObject()
        {
            return pointerOver != null && TakesRaycasts(pointerOver);
        }

        /// <summary>
        /// An element takes the pointer while it is active and no CanvasGroup above it blocks raycasts.
        /// </summary>
        private static bool TakesRaycasts(GameObject element)
        {
            for (Transform t = element.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<CanvasGroup>()?.blocksRaycasts == false) return false;
            }
            return element.activeInHierarchy && !element.destroyed;
        }

        /// <summary>
        /// Host's part: the pointer onto a UI element, or off the UI with null; false when the element
        /// takes no pointer.
        /// </summary>
        public bool MovePointer(GameObject element)
        {
            bool takes = element != null && TakesRaycasts(element);
            if (!takes) element = null;
            if (element == pointerOver) return takes;
            foreach (IPointerExitHandler handler in pointerOver?.components.OfType<IPointerExitHandler>().ToArray() ?? new IPointerExitHandler[0])
            {
                handler.OnPointerExit(new PointerEventData());
            }
            pointerOver = element;
            foreach (IPointerEnterHandler handler in element?.components.OfType<IPointerEnterHandler>().ToArray() ?? new IPointerEnterHandler[0])
            {
                handler.OnPointerEnter(new PointerEventData());
            }
            return takes;
        }

        /// <summary>
        /// Called by the frame before Update: a left press where the pointer is invokes the Button there.
        /// </summary>
        internal void Press()
        {
            if (Input.GetMouseButtonDown(0) && IsPointerOverGameObject()) pointerOver.GetComponent<Button>()?.onClick.Invoke();
        }
    }
}
