/*
 * A torpedo that moves leftward each frame at constant speed along row PosY, starting from a
 * random x. Init sets speed from the level and takes back its TorpedoItem child, recentering it
 * and re-enabling its collider; ShowNumber passes a sprite to that item, and MoveToEnd tweens x to
 * endPos.
 */
using System;
using DG.Tweening;
using ObteNor;
using UnityEngine;
using Random = UnityEngine.Random;

namespace GamePrimaryT23L4
{
    public class Torpedo : MonoBehaviourEx
    {
        public float PosY;

        RectTransform rect;

        float startMaxPosX = 810;
        float startMinPosX = 1000;
        float endPos = -820;
        /// <summary>
        /// Found among the children in Awake; the item may later sit under another parent until
        /// Init takes it back.
        /// </summary>
        [NonSerialized] public TorpedoItem torpedoItem;
        bool isMove = false;
        float moveSpeed = 80;

        void Awake()
        {
            rect = GetComponent<RectTransform>();
            torpedoItem = GetComponentInChildren<TorpedoItem>();
        }

        public void Init(int level)
        {
            // Speed falls by 10 per level: level 0 gives 80 units per second, level 2 gives 60.
            moveSpeed = 80 - level * 10;
            // The spawn x is drawn by Random.Range from the two bounds 1000 and 810.
            rect.anchoredPosition = new Vector2(Random.Range(startMinPosX, startMaxPosX), PosY);
            isMove = true;
            // Re-parenting and zeroing the anchored position puts the item back in the torpedo's
            // centre so it follows it again.
            torpedoItem.transform.SetParent(transform);
            torpedoItem.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
            torpedoItem.SetCollider(true);
        }

        public void ShowNumber(Sprite sprite)
        {
            torpedoItem.ShowNumber(sprite);
        }

        void Update()
        {
            Move();
        }

        public void Move()
        {
            if (isMove)
            {
                // Scaling by Time.deltaTime keeps the speed in units per second whatever the frame
                // rate.
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x - moveSpeed * Time.deltaTime,
                    rect.anchoredPosition.y);
            }
        }

        public void MoveToEnd()
        {
            // Tweens x to -820 in 0.5 s.
            rect.DOAnchorPosX(endPos, 0.5f).SetEase(Ease.Linear);
        }
    }
}
