/*
 * Drags a UI element with smoothing. The begin-drag and drag handlers record where the pointer
 * wants the element, and Update eases the element toward that point each frame while a drag is on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameSyvanex
{
    class UIDragMover : MonoBehaviour
    {
        public Graphic Body;
        public RectTransform CanvasRectangle;

        private bool dragging;
        private Vector2 targetPosition;
        private Vector2 offset;
        
        private bool isInterable = true;

        public bool IsInterable
        {
            get
            {
                return isInterable;
            }
            set
            {
                isInterable = value;
            }
        }

        public void Update()
        {
            // Turning interaction off cancels the current drag; a new drag has to begin before the
            // element follows again.
            if (!IsInterable)
            {
                dragging = false;
                return;
            }
            
            if (dragging)
            {
                // Moves half the remaining gap each frame, so the speed depends on frame rate:
                // from 0 toward 100 it goes 50, 75, 87.5. Ending the drag freezes the element
                // wherever it has reached.
                Body.rectTransform.anchoredPosition += (targetPosition - Body.rectTransform.anchoredPosition) * 0.5f;
            }
        }

        public void OnBeginDrag(BaseEventData baseEventData)
        {
            var eventData = baseEventData as PointerEventData;
            // Stores the grab offset in canvas space, so the element keeps its position relative
            // to the pointer instead of snapping its anchor to it.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(CanvasRectangle, eventData.position, eventData.pressEventCamera, out offset);

            offset = Body.rectTransform.anchoredPosition - offset;
            dragging = true;
        }

        public void OnDrag(BaseEventData baseEventData)
        {
            var eventData = baseEventData as PointerEventData;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(CanvasRectangle, eventData.position, eventData.pressEventCamera, out targetPosition);
            targetPosition += offset;
        }

        public void OnEndDrag(BaseEventData baseEventData)
        {
            dragging = false;
        }

        private void OnDestroy()
        {
            Body = null;
            CanvasRectangle = null;
            StopAllCoroutines();
        }
    }
}
