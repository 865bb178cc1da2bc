/*
 * A Button that moves the shared Hammer onto itself when it becomes selected; OnDisable hides the
 * hammer only when the hammer field holds a reference.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePrimary18L5
{
    public class NpcButton : Button
    {
        Hammer hammer;
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            var hammer = Hammer.Instance;
            // Uses the local variable, so the hammer field is left as it was.
            hammer.Show(transform.position);

        }

        public override void OnDeselect(BaseEventData eventData)
        {
            base.OnDeselect(eventData);
            hammer = null;
        }

        protected override void OnDisable()
        {

            base.OnDisable();
            if (hammer != null)
            {
                hammer.Hide();
            }
        }

    }
}
