/*
 * Runs a three-level number quiz with torpedoes. Each round builds a six-number question, labels
 * the torpedoes with three candidate values including the correct one, and opens control after 2.3
 * seconds. The player moves or fires by click or key; a hit on the correct torpedo goes to
 * AnswerRight and a wrong one to AnswerError. Three right answers finish a level and three levels
 * finish the game, while PlayerDie restarts the current level. A timer highlights the correct
 * torpedo every 11 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteNor;
using ETHotfix;
using DG.Tweening;

namespace GamePrimaryT23L4
{
    public class GamePrimaryLevel : GamePrimary
    {
        public static GamePrimaryLevel Instance;
        /// <summary>
        /// Zero-based level index. It picks the question rules and the question position, and
        /// reaching 3 ends the game.
        /// </summary>
        public int currentLevel;
        private int answerIndex;
        public QustionPanel qustionPanel;
        /// <summary>
        /// Reset to 3 only by FrushNewLevel; ReduceHeart lowers it.
        /// </summary>
        private int heart;
        private int rightNum;
        public Transform[] PlayPos;
        public NpcPlayer player;
        [System.NonSerialized]
        public TorpedoItem rightTorpedo;

        /// <summary>
        /// Filled once in Awake in hierarchy order. Slot i receives candidate i, so the order of
        /// the children decides which torpedo shows which value.
        /// </summary>
        private Torpedo[] torpedos;

        [System.NonSerialized]
        public QuestionOp questionOp;

        private float notiTimer;
        private bool startNoti;
        private float notiTime = 11f;

        public void SetNoti(bool noti = false)
        {
            this.startNoti = noti;
        }

        private void InitNoti()
        {
            this.startNoti = true;
            this.notiTimer = 0f;
            this.notiTime = 11f;
        }

        /// <summary>
        /// Runs every frame from GameUpdate, even while control is closed; TorMoveOver and
        /// SetNoti(false) stop it.
        /// </summary>
        private void UpdateNoti()
        {
            if (startNoti)
            {
                notiTimer += Time.deltaTime;
                if (notiTimer >= notiTime)
                {
                    InitNoti();
                    Debug.Log("提示");
                    this.rightTorpedo.Noti();
                }
            }
        }

        private void Awake()
        {
            Instance = this;

            torpedos = base.transform.Find("Game/yulei").GetComponentsInChildren<Torpedo>();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SingletonMono<SoundMgr>.Instance.StopClip("T23L4BgMusic");
            Instance = null;
        }

        protected override void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            currentLevel = GetSubjectIndex() - 1;
            ShowTitle(23, 4, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T23L4BgMusic", true, 1f);
                FrushNewLevel();
                this.isStartPause = true;
            }, 5f);
        }

        /// <summary>
        /// Starts a level from its first question, resetting answerIndex, the player and the
        /// hearts. FrushLevel, by contrast, only poses the next question.
        /// </summary>
        private void FrushNewLevel()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L4", false, 1f);
            this.answerIndex = 0;
            Init();
            player.Init();
            IintTorpedo();
            this.heart = 3;
            this.qustionPanel.ShowHeart(heart);
            InitNoti();
        }

        private void FrushLevel()
        {
            Init();
            IintTorpedo();
            InitNoti();
        }

        private void IintTorpedo()
        {
            foreach (var item in torpedos)
            {
                item.Init(this.currentLevel);
            }
        }

        /// <summary>
        /// The order matters: GetAnswer sets rightNum, which InitTorpedos needs to pick
        /// rightTorpedo.
        /// </summary>
        private void Init()
        {
            this.questionOp = this.qustionPanel.getQuestionPos(this.currentLevel);
            int[] question = GetQuestion(this.currentLevel);
            int[] result = GetAnswer(question, this.currentLevel);
            InitTorpedos(result);
            this.qustionPanel.ShowQuestion(question);
            Delay(2.3f, () =>
            {
                OpenCtrl();
            });
        }

        /// <summary>
        /// Returns the count after the decrement; there is no lower bound here.
        /// </summary>
        public int ReduceHeart()
        {
            heart--;
            this.qustionPanel.ShowHeart(heart);
            return heart;
        }

        public void AnswerRight(TorpedoItem item)
        {
            // Colliders go off at once so no second torpedo counts. At 0.9 s the correct torpedo
            // flies into the question slot, at 1.5 s the answer is shown, and at 3 s the question
            // hides and either the player leaves on the third answer or control reopens.
            CloseCtrl();
            answerIndex++;
            foreach (var tor in torpedos)
            {
                tor.torpedoItem.SetCollider(false);
            }
            Delay(0.9f, () =>
            {
                item.transform.SetParent(questionOp.transform);
                item.GetComponent<RectTransform>().DOAnchorPos(new Vector3(0, 0, 0), 0.6f);
                foreach (var tor in torpedos)
                {
                    tor.MoveToEnd();
                }
            });
            Delay(1.5f, () => 
            {
                item.gameObject.SetActive(false);
                this.qustionPanel.SetAnswerOp(rightNum);
                PlayOX(0);
            });
            Delay(3f, () => 
            {
                float time = this.qustionPanel.HideQuestion();
                if (answerIndex >= 3)
                {
                    player.MoveEnd(time);
                }
                else
                {
                    OpenCtrl();
                }
                // Waits for the hide animation plus one second, then goes to the next level, the
                // end of the game, or the next question.
                Delay(time+1f, () =>
                {
                    if (answerIndex >= 3)
                    {
                        currentLevel++;

                        if (JudgePK(true))
                        {
                            return;
                        }

                        if (currentLevel >= 3)
                        {
                            GameSuccess();
                        }
                        else
                        {
                            FrushNewLevel();
                        }
                    }
                    else
                    {
                        FrushLevel();
                    }
                    
                });
            });
        }

        public void AnswerError(TorpedoItem item)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
            errorCount++;
            // The wrong torpedo is attached to the player and slides onto it; the heart count is
            // not changed here.
            item.transform.SetParent(player.transform);
            item.GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 0), 0.5f).SetEase(Ease.Linear);
        }

        public void TorMoveOver()
        {
            // Stops the hint, clears the question and torpedoes, and after the hide time plus 0.5
            // s poses the next question, leaving answerIndex and hearts unchanged.
            startNoti = false;
            float time = this.qustionPanel.HideQuestion();
            foreach (var item in torpedos)
            {
                item.torpedoItem.SetCollider(false);
                item.MoveToEnd();
            }
            Delay(time + 0.5f, () => 
            {
                FrushLevel();
            });
        }

        public void PlayerDie()
        {
            CloseCtrl();
            this.qustionPanel.HideQuestion();
            foreach (var item in torpedos)
            {
                item.torpedoItem.SetCollider(false);
                item.MoveToEnd();
            }
            // After four seconds of error feedback, the same level restarts from its first
            // question with full hearts, unless JudgePK ends it.
            Delay(2f, () => 
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                PlayOXSpine(1);
                Delay(2f,()=> 
                {
                    if (JudgePK(false))
                    {
                        return;
                    }
                    FrushNewLevel();
                });
            });
        }

        public void OnClick(int index)
        {
            // Clicking the position the player already holds fires and restarts the hint timer.
            // Any other position moves the player there if movement is allowed.
            if (index == player.index)
            {
                InitNoti();
                this.player.Attack();
            }
            else
            {
                if (player.isCanMove)
                {
                    player.SetPos(index);
                }
            }
        }

        //游戏胜利
        private void GameSuccess()
        {
            SendScore();
        }

        /// <summary>
        /// 获取题目
        /// </summary>
        /// <returns></returns>
        private int[] GetQuestion(int level)
        {
            // Six slots. Slots 1 and 4 get fixed values, and the others are drawn so the numbers
            // add up; integer Random.Range excludes its upper bound.
            int[] result = new int[6];
            switch (level)
            {
                case 0:
                    // Level 0: result[3] is 5 to 15, and result[0] plus result[2] equals it. For
                    // example, result[3] = 9 and a draw of 4 give result[0] = 5 and result[2] = 4.
                    result[3] = UnityEngine.Random.Range(5, 16);
                    result[4] = 1;
                    result[5] = 0;
                    result[0] = result[3] - UnityEngine.Random.Range(1, result[3] - 1);
                    result[1] = 1;
                    result[2] = result[3] - result[0];
                    break;
                case 1:
                    // Level 1: both pairs sum to value (8 to 16), and each drawn part is 1 to 9.
                    // For example, value 12 with result[5] = 4 gives result[3] = 8, and result[0]
                    // = 3 gives result[2] = 9. The loop ensures neither left number equals either
                    // right number.
                    int value = UnityEngine.Random.Range(8, 17);
                    result[5] = UnityEngine.Random.Range(1, value > 10 ? 10 : value);
                    result[4] = 1;
                    result[3] = value - result[5];
                    do
                    {
                        result[0] = UnityEngine.Random.Range(1, value > 10 ? 10 : value);
                        result[1] = 1;
                        result[2] = value - result[0];
                    } while (result[0] == result[3] || result[0] == result[5]);
                    break;
                case 2:
                    // Level 2: result[0] + result[2] + result[5] equals result[3]. For example, 3
                    // and 11 leave 8, split as 5 and 3. The +2 keeps value at least 2, so Range(1,
                    // value) is never empty.
                    result[5] = UnityEngine.Random.Range(1, 10);
                    result[3] = UnityEngine.Random.Range(result[5] + 2, 21);
                    result[4] = 2;
                    value = result[3] - result[5];
                    result[0] = UnityEngine.Random.Range(1, value);
                    result[1] = 1;
                    result[2] = value - result[0];
                    break;
            }
            return result;
        }

        /// <summary>
        /// 获取答案
        /// </summary>
        /// <returns></returns>
        private int[] GetAnswer(int[] answer, int level)
        {
            int[] result;
            int ran;
            bool con = false;
            // The correct value is result[3] for level 0 and result[5] otherwise. If MathUtil's
            // three candidates lack it, one random slot is overwritten with it.
            if (level == 0)
            {
                ran = answer[3];
                List<int> valute = MathUtil.GetDifferentRandom(3, 5, 15);
                for (int i = 0; i < valute.Count; i++)
                {
                    if (valute[i] == ran)
                    {
                        con = true;
                    }
                }
                if (!con)
                {
                    int index = Random.Range(0, valute.Count);
                    valute[index] = ran;
                }
                result = valute.ToArray();
            }
            else
            {
                ran = answer[5];
                List<int> valute = MathUtil.GetDifferentRandom(3, 1, 9);
                for (int i = 0; i < valute.Count; i++)
                {
                    if (valute[i] == ran)
                    {
                        con = true;
                    }
                }
                if (!con)
                {
                    int index = Random.Range(0, valute.Count);
                    valute[index] = ran;
                }
                result = valute.ToArray();
            }
            this.rightNum = ran;
            return result;
        }

        private void InitTorpedos(int[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                // The torpedo holding rightNum becomes rightTorpedo, the last match if there are
                // several. Each label is the qustionPanel.number entry indexed by the value
                // itself.
                if (array[i] == rightNum)
                {
                    this.rightTorpedo = torpedos[i].torpedoItem;
                }
                torpedos[i].ShowNumber(qustionPanel.number[array[i]]);
            }
        }

        public override void GameUpdate()
        {
            UpdateNoti();
            // The hint timer always runs, but movement and the Enter shot work only while DragMask
            // is inactive. Enter only zeroes the timer, whereas a click shot calls InitNoti.
            if (!DragMask.activeSelf)
            {
                this.player.Move();
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    Debug.Log("Enter sure ......");
                    notiTimer = 0f;
                    this.player.Attack();
                }
            }
        }

        private void LateUpdate()
        {
        }
    }
}
