/*
 * Scrolls the background to a level's screen and picks that level's question cave; PK mode always
 * uses the first screen.
 */
using DG.Tweening;
using UnityEngine;

namespace ValvaTo
{
    public class BgMove : ObteNor.MonoBehaviourEx
    {
        public GamePrimaryT20L4.QuestionPanel[] questions;
        public int moveDistance = -1280;

        public void Move(int level, System.Action callBack,bool isPk)
        {
            if (isPk)
            {
                level = 0;
            }
            // Target x is moveDistance * (level + 1): with -1280, level 0 gives -1280, level 1
            // gives -2560 and level 2 gives -3840, reached over 6 s.
            var pos = (transform as RectTransform).DOAnchorPosX(moveDistance * (level + 1), 6f);
            pos.OnComplete(() =>
            {
                callBack();
            });
        }

        public GamePrimaryT20L4.Cave ShowQuestion(int level,bool isPK)
        {
            if (isPK)
            {
                // PK uses panel 0 but still passes the real level, which sets how many caves can
                // be chosen.
                return questions[0].ShowQuestion(level);
            }
            else
            {
                return questions[level].ShowQuestion(level);
            }
        }
    }
}
