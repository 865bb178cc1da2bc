/*
 * triggerObj forwards Unity trigger enter and exit messages to assignable callbacks. It passes the
 * other collider together with its own GameObject, so one handler can serve many objects.
 * triggerPosition moves its own transform to front's sibling index, then two seconds later to the
 * index just past front's.
 */
using System;
using UnityEngine;


namespace Solraro
{
    public class triggerObj : MonoBehaviour
    {
        public Action<Collider, GameObject> onTriggerEnter;
        public Action<Collider, GameObject> onTriggerExit;

        public void OnTriggerEnter(Collider other)
        {
            if (onTriggerEnter != null)
            {
                onTriggerEnter.Invoke(other, gameObject);
            }
            else
            {
                // An enter with no handler is logged as an error; an exit with no handler is
                // ignored.
                Debuger.LogError("没有绑定函数");
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (onTriggerExit != null)
            {
                onTriggerExit.Invoke(other, gameObject);
            }
        }
    }

    public class triggerPosition : MonoBehaviour
    {
        public GameObject front;

        public void OnTriggerPosition()
        {
            gameObject.transform.SetSiblingIndex(front.transform.GetSiblingIndex());
            // front's index is read again when the delay ends, so the second move follows any
            // change front made in the meantime.
            DelayDo(() => { gameObject.transform.SetSiblingIndex(front.transform.GetSiblingIndex() + 1); }, 2.0f);
        }


        /// <summary>
        /// Each call adds a new DelayPlayer component to this object.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var p = gameObject.AddComponent<DelayPlayer>();
            return p.DelayDo(action, v);
        }
    }
}
