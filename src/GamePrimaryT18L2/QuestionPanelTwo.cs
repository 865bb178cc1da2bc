/*
 * A 7×4 card panel. Children fill rows of seven in the order they appear in the hierarchy. Icons
 * come from questionIconTwo, and each one goes onto two random cards. A second later the columns
 * flip in sequence with a sound each.
 */
using UnityEngine;//图片，文字
using System.Collections.Generic;

namespace GamePrimaryT18L2
{
    public class QuestionPanelTwo : QuestionPanelBase
    {
        protected override void InitCardItemArray()
        {
            cardItemArray = new CardItem[7, 4];

            for (int i = 0; i < cardItemList.Count; i++)
            {
                // k is the column (0–6) and h is the row. Example: child 15 lands at [1,2]. Up to
                // 28 cards fit.
                int k = i % 7;
                int h = i / 7;

                cardItemArray[k, h] = cardItemList[i];
            }
        }

        protected override void InitCardData(Sprite[] icons)
        {
            // The parameter is discarded in favour of the game's second icon set.
            icons = GamePrimaryT18L2.Instance.questionIconTwo;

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

            // Starts the column flips one second after the cards are dealt.
            Delay(1, delegate
            {
                ShowCardOrder();
            });
        }

        public override float ShowCardOrder()
        {
            for (int i = 0; i < 7; i++)
            {
                // Column i turns at (i+1)*cardOverSpeed. With 0.5 that covers 0.5 s through 3.5 s
                // for column 6.
                Delay(i * cardOverSpeed + cardOverSpeed, delegate
                {
                    SoundMgr.Instance.PlayClip("T18L2CardOver");
                });

                for (int j = 0; j < 4; j++)
                {
                    CardItem c1 = cardItemArray[i, j];
                    c1.CardOver(true, cardOverSpeed, i * cardOverSpeed + cardOverSpeed);
                }
            }

            // Returns seven plus cardOverSpeed, 7.5 at the default speed.
            return 7 + cardOverSpeed;
        }
    }
}
