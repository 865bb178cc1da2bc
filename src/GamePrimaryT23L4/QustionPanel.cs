/*
 * Builds and shows an arithmetic question as seven slots and displays the heart count.
 * ShowQuestion turns six values into sprites with InitShowSprite, opens the board with "kai", and
 * after 1 s reveals the slots one after another; HideQuestion hides them in the same staggered
 * way, closes the board with "guan" and returns the total time. getQuestionPos picks which slot
 * holds the answer, and SetAnswerOp fills that slot later.
 */
using ObteNor;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT23L4
{
    public class QustionPanel : MonoBehaviourEx
    {
        SkeletonGraphic qustionBg;
        /// <summary>
        /// Order follows GetComponentsInChildren under "aixin", which ShowHeart relies on when
        /// lighting indexes 2, 1 and 0.
        /// </summary>
        Image[] heart;
        /// <summary>
        /// Expected to hold seven slots in the order of InitShowSprite's array; slots 4 and 6 are
        /// the answer positions.
        /// </summary>
        QuestionOp[] questionOp;
        /// <summary>
        /// Null until getQuestionPos is called, so SetAnswerOp must come after it.
        /// </summary>
        QuestionOp answerOp;

        public Sprite[] number;
        public Sprite[] Operator;
        /// <summary>
        /// Stagger step in seconds between slot reveals and hides.
        /// </summary>
        float showTime = 0.2f;

        void Awake()
        {
            qustionBg = transform.Find("tiban_spine").GetComponent<SkeletonGraphic>();
            heart = transform.Find("aixin").GetComponentsInChildren<Image>();
            questionOp = transform.Find("timu").GetComponentsInChildren<QuestionOp>();
        }

        public void SetAnswerOp(int n)
        {
            answerOp.ShowNumber(number[n], 0f);
        }

        public QuestionOp getQuestionPos(int level)
        {
            // Level 0 asks for the value in slot 4 (num3); every other level asks for slot 6
            // (num4).
            if (level == 0)
            {
                answerOp = questionOp[4];
                return answerOp;
            }

            answerOp = questionOp[6];
            return answerOp;
        }

        /// <summary>
        /// Hearts light from index 2 down; for example 2 lights hearts 2 and 1. Values outside 0 to
        /// 3 leave all hidden.
        /// </summary>
        public void ShowHeart(int number)
        {
            foreach (var h in heart)
            {
                h.enabled = false;
            }

            switch (number)
            {
                case 0:
                    break;
                case 1:
                    heart[2].enabled = true;
                    break;
                case 2:
                    heart[2].enabled = true;
                    heart[1].enabled = true;
                    break;
                case 3:
                    heart[2].enabled = true;
                    heart[1].enabled = true;
                    heart[0].enabled = true;   
                    break;
            }
        }

        public void ShowQuestion(int num1, int op, int num2, int num3, int op2, int num4)
        {
            // The overridden value is the one sitting in the answer slot chosen by getQuestionPos,
            // index 21 into number, so number needs at least 22 sprites.
            if (GamePrimaryLevel.Instance.currentLevel == 0)
            {
                num3 = 21; //#  求减法时，没有“-”时，默认一个空格
            }
            else
            {
                num4 = 21; //#  求减法时，没有“-”时，默认一个空格
            }

            Sprite[] opIndex = InitShowSprite(num1, op, num2, num3, op2, num4);
            qustionBg.AnimationState.SetAnimation(0, "kai", false);
            //   question
            Delay(1f, () =>
            {
                if (GamePrimaryLevel.Instance.currentLevel == 0)
                {
                    // On level 0, slots 5 and 6 appear with no delay while slots 0 to 4 are
                    // staggered, so slot 4 appears 0.8 s after the board opens.
                    for (var i = 0; i < questionOp.Length; i++)
                    {
                        if (i > 4)
                        {
                            // opIndex has seven entries, so questionOp must not have more than
                            // seven slots.
                            questionOp[i].ShowNumber(opIndex[i], 0f);
                        }
                        else
                        {
                            questionOp[i].ShowNumber(opIndex[i], i * showTime);
                        }
                    }
                }
                else
                {
                    for (var i = 0; i < questionOp.Length; i++)
                    {
                        // Each slot is activated before its reveal, undoing a hide left by an
                        // earlier null sprite; slot 6 appears 1.2 s after the board opens.
                        questionOp[i].gameObject.SetActive(true);
                        questionOp[i].ShowNumber(opIndex[i], i * showTime);
                    }
                }
            });
        }

        public void ShowQuestion(int[] array)
        {
            ShowQuestion(array[0], array[1], array[2], array[3], array[4], array[5]);
        }

        public float HideQuestion()
        {
            for (var i = 0; i < questionOp.Length; i++)
            {
                // Only visible slots are hidden; slot i starts hiding i × 0.2 s later.
                if (questionOp[i].gameObject.activeSelf)
                {
                    questionOp[i].HideNumber(i * showTime);
                }
            }

            // With seven slots the board closes after 1.4 s, the value returned so the caller can
            // wait before the next question.
            Delay(questionOp.Length * showTime, () => { qustionBg.AnimationState.SetAnimation(0, "guan", false); });
            return questionOp.Length * showTime;
        }

        Sprite[] InitShowSprite(int num1, int op, int num2, int num3, int op2, int num4)
        {
            Sprite[] sprites = new Sprite[7];
            sprites[0] = number[num1];
            sprites[1] = Operator[op];
            sprites[2] = number[num2];
            // Slot 3 always shows Operator[0], whatever the other operators are.
            sprites[3] = Operator[0];

            sprites[4] = number[num3];
            // A num4 of 0 leaves slots 5 and 6 empty, so ShowNumber deactivates them. This only
            // happens on level 0; on other levels ShowQuestion has already set num4 to 21.
            if (num4 == 0)
            {
                sprites[5] = null;
                sprites[6] = null;
            }
            else
            {
                sprites[5] = Operator[op2];
                sprites[6] = number[num4];
            }

            return sprites;
        }

        void Update()
        {
        }
    }
}
