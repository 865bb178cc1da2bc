/*
 * A 6×3 card panel. Child cards fill rows of six in hierarchy order. Each icon from the game's
 * questionIconOne is placed on two random cards, and one second later the grid flips column by
 * column, with one sound per column.
 */
using UnityEngine;//图片，文字
using System.Collections.Generic;

namespace GamePrimaryT18L2
{
    public class QuestionPanelOne : QuestionPanelBase
    {
        protected override void InitCardItemArray()
        {
            cardItemArray = new CardItem[6, 3];

            for (int i = 0; i < cardItemList.Count; i++)
            {
                // k is the column (0–5) and h is the row. Example: child 8 lands at [2,1]. Up to
                // 18 cards fit.
                int k = i % 6;
                int h = i / 6;

                cardItemArray[k, h] = cardItemList[i];
            }
        }

        protected override void InitCardData(Sprite[] icons)
        {
            // Whatever was passed in is replaced by the game's icon set for this panel.
            icons = GamePrimaryT18L2.Instance.questionIconOne;

            List<CardItem> list = new List<CardItem>(cardItemList);

            for (int i = 0; i < icons.Length; i++)
            {
                if (list.Count > 0)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int indx1 = Random.Range(0, list.Count);
                        list[indx1].SetIcon(icons[i], i);
                        list.RemoveAt(indx1);
                    }
                }
            }

            // The flip sequence starts one second after the icons are dealt.
            Delay(1, delegate
            {
                ShowCardOrder();
            });
        }

        public override float ShowCardOrder()
        {
            for (int i = 0; i < 6; i++)
            {
                // Column i flips at (i+1)*cardOverSpeed. With 0.5, column 0 flips at 0.5 s and
                // column 5 at 3.0 s; its sound plays at the same moment.
                Delay(i * cardOverSpeed + cardOverSpeed, delegate
                {
                    SoundMgr.Instance.PlayClip("T18L2CardOver");
                });

                for (int j = 0; j < 3; j++)
                {
                    CardItem c1 = cardItemArray[i, j];
                    c1.CardOver(true, cardOverSpeed, i * cardOverSpeed + cardOverSpeed);
                }
            }

            // Returns the column count plus cardOverSpeed, which is 6.5 with the default speed.
            return 6 + cardOverSpeed;
        }
    }
}
