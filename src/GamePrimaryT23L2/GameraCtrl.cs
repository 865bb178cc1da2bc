/*
 * Makes the camera follow the player's local position inside a fixed rectangle, restarting a
 * one-second DOTween move whenever the target is more than 0.1 units away.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;

namespace GamePrimaryT23L2
{
    //相机控制
    public class GameraCtrl : MonoBehaviour
    {
        public NpcPlayer npc;
        private int minX = -1200, maxX = 1200, maxY = 600, minY = -600;
        private float moveStep = 1f;
        private float moveDis = 10f;

        // Update is called once per frame
        void Update()
        {
            Move(this.npc.transform.localPosition);
        }

        public void Init()
        {
            // Each stage starts with the camera at the left bound.
            this.transform.localPosition = new Vector3(this.minX, 0, this.transform.localPosition.z);
        }

        private void Move(Vector2 target)
        {
            // Clamps the target to x in [-1200, 1200] and y in [-600, 600]; for example, a target
            // x of -2100 becomes -1200.
            if (target.x < this.minX)
            {
                target.x = minX;
            }
            else if (target.x > this.maxX)
            {
                target.x = maxX;
            }

            if (target.y < this.minY)
            {
                target.y = minY;
            }
            else if (target.y > this.maxY)
            {
                target.y = maxY;
            }
            if (Mathf.Abs(target.x - this.transform.localPosition.x) > 0.1f || Mathf.Abs(target.y - this.transform.localPosition.y) > 0.1f)
            {
                // Killing the running tween before starting a new one each frame keeps the camera
                // easing toward the latest target instead of stacking moves.
                this.transform.DOKill();
                this.transform.DOLocalMove(new Vector3(target.x, target.y, this.transform.localPosition.z), this.moveStep);
            }
        }
    }
}
