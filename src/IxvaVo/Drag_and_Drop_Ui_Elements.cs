/*
 * Two event-system components for dragging UI. ExampleEventSystem moves its RectTransform with the
 * pointer and fades it while dragged. OnDropHandler snaps whatever was dropped on it to its own
 * anchored position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace IxvaVo
{
    public class ExampleEventSystem : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IBeginDragHandler, IEndDragHandler, IDragHandler {
        RectTransform rectTransform;
        [SerializeField] CanvasGroup canvasGroup;
        [SerializeField] Canvas canvas;

        void OnEnable()
        {
            // Replaces any inspector-assigned CanvasGroup with the one on this object; canvas must
            // still be set in the inspector.
            canvasGroup =  GetComponent<CanvasGroup>();
            rectTransform = GetComponent<RectTransform>();
        }
       
        public void OnBeginDrag(PointerEventData eventData)
        {
            print("OnBeginDrag");
            canvasGroup.alpha = 0.8f;
            // Turning off raycast blocking lets the pointer reach the target underneath, so that
            // target's OnDrop fires.
            canvasGroup.blocksRaycasts = false;
        }
        public void OnDrag(PointerEventData eventData)
        {
            print("OnDrag");
            // delta is in screen pixels, so dividing by the scale factor gives canvas units. For
            // example, 20 px at scale 2 moves 10 units.
            rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
        }

       
        public void OnEndDrag(PointerEventData eventData)
        {
            print("OnEndDrag");
            canvasGroup.alpha = 1f;
            canvasGroup.blocksRaycasts = true;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            print("OnPointerDown");
        }
    }

    public class OnDropHandler : MonoBehaviour, IDropHandler, IEventSystemHandler {
       


        public void OnDrop(PointerEventData eventData)
        {
            print("OnDrop");
            if (eventData.pointerDrag != null)
            {

                // Copying anchoredPosition lines the two up only when they share a parent and
                // anchors.
                eventData.pointerDrag.GetComponent<RectTransform>().anchoredPosition = GetComponent<RectTransform>().anchoredPosition;
                print(eventData.pointerDrag.name);
            }
        }
    }
}
