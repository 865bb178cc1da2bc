/*
 * Scrolls a vertical stack of levels so the chosen one comes into view, then starts it. Init shows
 * the chosen level and hides the others. It then slides the container and, once the slide has had
 * time to finish, calls that level's Init.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DG.Tweening;

namespace GamePrimaryT18L4
{
    public class LevelCantain : ObteNor.MonoBehaviourEx
    {
        public List<LevelBase> levels;
        RectTransform rect;
        private float PosY = 1440f;//初始化时y轴的偏移量

        void Awake()
        {
            levels = transform.GetComponentsInChildren<LevelBase>(true).ToList();
            rect = transform as RectTransform;
        }


        public void MoveBG(int Index, Action moveBack)
        {
            // Target y is 1440 - 720 * Index: index 0 gives 1440, index 1 gives 720 and index 2
            // gives 0.
            rect.DOAnchorPosY(1440 - 720 * Index, 2.7f).SetEase(Ease.Linear);
           

            // The tween has not advanced yet, so this compares the start position with the target.
            // Going from 1440 to 720 is a drop of 720, above 360, so the lift sound and the dianti
            // animation play. An upward move gives a negative difference and stays silent.
            if (rect.anchoredPosition.y - (1440 - 720 * Index) > 360)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L4Up");
                NpcPlayer.Instance.PlaySpine(NpcPlayer.SpineName.dianti);
            } 

            // 2.8 s leaves a 0.1 s margin after the 2.7 s slide before the level is started.
            Delay(2.8f, () => {
                moveBack();
            });
        }


        //不带移动
        public void MoveBGImmediately(int Index)
        {
            rect.DOAnchorPosY(1440 - 720 * Index, 0).SetEase(Ease.Linear);
        }

        public LevelBase GetLevelBorad(int level)
        {
            return levels[level];
        }


        public void Init(int level)
        {
            for (int i = 0; i < levels.Count; i++)
            {
                if (level == i) levels[i].Show();
                else levels[i].Hide();
            }
            MoveBG(level, () => {
                levels[level].Init();
                });
        }
    }
}
