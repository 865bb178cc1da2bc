/*
 * Builds the one-line arithmetic questions and shows them as sprite digits, then hands back three
 * answer options. The panel starts 5 units above its scene position; Show and Hide tween it
 * between that spot and the placed position. InitQuestion picks a generator by level. Each
 * generator sets the three digit images and the operator, and stores the value to find in answer.
 * It then resets the display so a question mark covers the result until ShowAnswerNumber reveals
 * it. The option arrays always hold three distinct values, one of them the answer.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteNor;
using UnityEngine.UI;
using DG.Tweening;

namespace GamePrimary18L1
{
    public class QuestionPanel : MonoBehaviourEx
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy.
        /// </summary>
        public static QuestionPanel Instance;
        //题目
        public Sprite[] numbers;
        public Sprite[] enemyNumbers;
        public Sprite add;
        public Sprite reduce;
        /// <summary>
        /// Looked up by child path in Awake, so these children must exist under the panel or Awake
        /// throws.
        /// </summary>
        Image number1;
        Image number2;
        Image operation;
        Image number3;
        Image questionMark;

        /// <summary>
        /// Written by each question generator; compared against enemy numbers in Attack and by
        /// Answer.
        /// </summary>
        private int answer;
        public int answerNumber
        {//x的正确数字
            get
            {
                return answer;
            }
        }


        Vector3 orgPos;
        Vector3 hidePos;
        void Awake()
        {
            Instance = this;
            number1 = transform.Find("timu/shuzi1").GetComponent<Image>();
            number2 = transform.Find("timu/shuzi2").GetComponent<Image>();
            operation = transform.Find("timu/jiajian").GetComponent<Image>();
            number3 = transform.Find("timu/shuzi3").GetComponent<Image>();
            questionMark = transform.Find("timu/wenhao").GetComponent<Image>();
        }

        private void OnDestroy()
        {
            Instance = null;
        }


        // Start is called before the first frame update
        void Start()
        {
            orgPos = transform.position;
            // The hidden spot is 5 world units straight above the placed position. Start moves the
            // panel there at once, so it begins off view until Show is called.
            hidePos = new Vector3(orgPos.x, orgPos.y + 5, orgPos.z);
            transform.position = hidePos;
        }

        public void Hide()
        {
            transform.DOMove(hidePos, 0.5f);
        }

        public void Show()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L1TitleMove");
            transform.DOMove(orgPos, 0.5f);
        }

        public bool Answer(int number)
        {
            // A match also reveals the result digit; a miss changes nothing on screen.
            if (answer == number)
            {
                ShowAnswerNumber();
                return true;
            }
            return false;
        }

        public void ShowAnswerNumber()
        {
            // Swaps the question mark for the result digit. SetNativeSize does the reverse when a
            // new question is built.
            questionMark.enabled = false;
            number3.enabled = true;
        }

        void Init()
        {
            // Random.Range with ints excludes the upper bound, so these are 1–10.
            int number1 = Random.Range(1, 11);
            int number2 = Random.Range(1, 11);



            int number3 = number1 + number2;
            if (Random.value > 0.5f)
            {
                this.number1.sprite = this.numbers[number1];
                this.number2.sprite = this.numbers[number2];
                this.number3.sprite = this.numbers[number3];
                answer = number3;
                this.operation.sprite = add;
            }
            else
            {
                this.number1.sprite = this.numbers[number3];
                this.number2.sprite = this.numbers[number1];
                this.number3.sprite = this.numbers[number2];
                answer = number2;
                this.operation.sprite = reduce;
            }
        }

        void SetNativeSize()
        {
            questionMark.enabled = true;
            number3.enabled = false;
            // Resizes each image to its newly assigned sprite, since digit sprites can differ in
            // size.
            number1.SetNativeSize();
            number2.SetNativeSize();
            operation.SetNativeSize();
            number3.SetNativeSize();
        }

        // Update is called once per frame
        void Update()
        {

        }
        public int[] InitQuestion(int level)
        {
            // The panel slides in before the level is checked, so it is shown even for an unknown
            // level that returns null.
            Show();
            switch (level)
            {
                case 0:
                    return InitQuestionOne();
                case 1:
                    return InitQuestionTwo();
                case 2:
                    return InitQuestionThree();
                default:
                    Debug.LogError("没有该等级" + level);
                    break;
            }
            return null;


        }

        public int[] InitQuestionOne()
        {
            // Answer is 2–9 and sub is 1 to answer−1, so both addends are at least 1. Example:
            // answer 7, sub 3 gives the question 3 + 4 = 7.
            int answer = Random.Range(2, 10);
            int sub = Random.Range(1, answer);
            int subCom = answer - sub;
            number1.sprite = this.numbers[sub];
            number2.sprite = this.numbers[subCom];
            number3.sprite = this.numbers[answer];
            this.answer = answer;
            operation.sprite = add;
            SetNativeSize();
            int[] numbers;
            bool isExist = false;
            //变成随机的时候把答案区间加入随机选项
            numbers = GetRandom(2, 10).ToArray();
            for (int i = 0; i < 3; i++)
            {
                if (numbers[i] == answer)
                {
                    isExist = true;
                }
            }
            if (isExist)
            {
                //如果已经存在正确答案则直接返回数组
                return numbers;
            }
            else
            {
                int index = Random.Range(0, 3);
                numbers[index] = answer;
                return numbers;
            }
        }

        /// <summary>
        /// 获取不同的随机数
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        List<int> GetRandom(int min, int max)
        {
            List<int> list = new List<int>();
            // Repeats until three different values are drawn, so the range min to max−1 must hold
            // at least three values or the loop never ends.
            while (list.Count < 3)
            {
                int random = Random.Range(min, max);
                if (!list.Contains(random))
                {
                    list.Add(random);
                }
            }
            return list;
        }

        public int[] InitQuestionTwo()
        {
            // The minuend is 2–9 and the subtrahend 1 to big−1, so the answer is 1–8. Example: 9 −
            // 4 shows 9, 4 and hides 5.
            int big = Random.Range(2, 10);
            int sub = Random.Range(1, big);
            int answer = big - sub;
            number1.sprite = this.numbers[big];
            number2.sprite = this.numbers[sub];
            number3.sprite = this.numbers[answer];
            this.answer = answer;
            operation.sprite = reduce;
            SetNativeSize();
            //判断正确答案在其中三个选项里是否重复，如果重复则直接返回，不重复则把正确答案插入数组
            int[] numbers;
            bool isExist = false;
            // The options come from 2–9, so an answer of 1 can never already be present and is
            // always written into a random slot.
            numbers = GetRandom(2, 10).ToArray();
            for (int i = 0; i < 3; i++)
            {
                if (numbers[i] == answer)
                {
                    isExist = true;
                }
            }
            if (isExist)
            {
                //如果已经存在正确答案则直接返回数组
                return numbers;
            }
            else
            {
                int index = Random.Range(0, 3);
                numbers[index] = answer;
                return numbers;
            }
        }

        public int[] InitQuestionThree()
        {
            // Example: number1 = 3 gives number2 from Random.Range(7, 9), so 7 or 8, and a sum of
            // 10 or 11. In general the sum is always 10–17, which is inside the 10–18 option range
            // below.
            int number1 = Random.Range(2, 10);
            int number2 = Random.Range(10 - number1, 9);
            int number3 = number1 + number2;
            // Random order of the two addends; the sum and answer are the same either way.
            if (Random.value > 0.5f)
            {
                this.number1.sprite = this.numbers[number1];
                this.number2.sprite = this.numbers[number2];
            }
            else
            {
                this.number1.sprite = this.numbers[number2];
                this.number2.sprite = this.numbers[number1];
            }
            this.number3.sprite = this.numbers[number3];
            this.answer = number3;
            this.operation.sprite = add;
            this.SetNativeSize();
            int[] numbers;
            bool isExist = false;
            numbers = GetRandom(10, 19).ToArray();
            for (int i = 0; i < 3; i++)
            {
                if (numbers[i] == number3)
                {
                    isExist = true;
                }
            }
            if (isExist)
            {
                //如果已经存在正确答案则直接返回数组
                return numbers;
            }
            else
            {
                int index = Random.Range(0, 3);
                numbers[index] = number3;
                return numbers;
            }

        }
    }


}
