/*
 * Runs a three-round timing mini-game in which a triangle slides back and forth between x = ±490
 * and the player presses Enter to stop it near the centre. Start maps each animation name to its
 * SkeletonGraphic and subscribes one completion handler. It shows the title and then calls
 * OpenDoor. Progress is driven by animation completions: the door animation leads to the NPC
 * entry, the entry leads to idle and the slider being enabled, and Enter triggers CheckRange,
 * which plays a graded answer animation. When that animation ends, a correct answer moves to the
 * next round and a wrong one replays the same round. Pk mode hands each result to PkQuestionMgr,
 * and otherwise the game reports the score after round 3.
 */
using DG.Tweening;
using ETHotfix;
using GameSyvanex;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using static UnityEngine.UI.GridLayoutGroup;

namespace GameT12L5
{
    public class GamePrimaryT12L5 : GameSyvanexBasePnl
    {
        /// <summary>
        /// Loops its "animation" while ShowTitle runs and is hidden in the ShowTitle callback.
        /// </summary>
        public SkeletonGraphic title_spine;
        public SkeletonGraphic npcSpine; //npc

        public DOTweenAnimation sliderDotween;

        /// <summary>
        /// There is one slider bar per round, and SetSlider shows only the bar for the current
        /// round.
        /// </summary>
        public Transform[] tiaos;
        public Transform triangle;
        public SkeletonGraphic cloudSpine;
        public Transform location;

        /// <summary>
        /// Copied from GetPause on every Update; it gates Enter input, the timer and triangle
        /// movement.
        /// </summary>
        bool isGamePause;

        /// <summary>
        /// Start pairs this array with renwuAnimationNames by index, so it must list the graphics
        /// in the same order and have at least as many entries.
        /// </summary>
        public SkeletonGraphic[] renwus;//人物动画
        public Transform renwusTrans; //人物容器

        /// <summary>
        /// Indexed by subjectIndex - 1; this array builds both animation keys such as
        /// "yali_ruchang" and sound names such as "T12L5yaliIn".
        /// </summary>
        private string[] npcNames = new string[] { "tumeimei", "xiongguo", "yali" };
        private Dictionary<string, SkeletonGraphic> renwuDic = new Dictionary<string, SkeletonGraphic>();

        /// <summary>
        /// Each string is both the key in renwuDic and the animation name played on that graphic.
        /// </summary>
        private string[] renwuAnimationNames = new string[] {
        "feiji_kaimen",
        "tumeimei_daiji","tumeimei_huidacuowu","tumeimei_huidazhengque1","tumeimei_huidazhengque2","tumeimei_ruchang",
        "xiongguo_daiji","xiongguo_huidacuowu","xiongguo_huidazhengque1","xiongguo_huidazhengque2","xiongguo_ruchang",
        "yali_daiji","yali_huidacuowu","yali_huidazhengque1","yali_huidazhengque2","yali_ruchang"
    };

        /// <summary>
        /// The per-round factor that MovingTriangle multiplies by Time.deltaTime; round 3 is the
        /// fastest at 14.
        /// </summary>
        private float[] speeds = new float[] { 7, 10, 14 };

        public Transform[] sliderBlinks;//滑块背光

        /// <summary>
        /// MovingTriangle moves the triangle only while this is true; SliderComeIn sets it and
        /// InitData clears it.
        /// </summary>
        private bool isStartMove = false;
        /// <summary>
        /// CheckRange sets this flag to freeze the triangle at the position where Enter was
        /// pressed.
        /// </summary>
        private bool isSelect = false;
        /// <summary>
        /// Allows a single Enter press per round, because KeyControl clears it before grading.
        /// </summary>
        private bool isKeyControl = false;

        /// <summary>
        /// Holds +1 when moving right and -1 when moving left; InitData resets it so each round
        /// starts by moving right from -490.
        /// </summary>
        private int orientation = 1;
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            // Dictionary.Add throws on a duplicate key, so every animation name must be unique.
            for (int i = 0; i < renwuAnimationNames.Length; i++)
            {
                renwuDic.Add(renwuAnimationNames[i], renwus[i]);
            }

            //注册一个 spine 的完成事件
            foreach (var item in renwuDic.Values)
            {
                // One handler serves every graphic; OnDestroy removes it through
                // SpineCompletedUnregister.
                item.AnimationState.Complete += OnNpcSpineComplete;
                item.gameObject.SetActive(false);
            }
            renwusTrans.localScale = Vector3.one;

            title_spine.AnimationState.SetAnimation(0, "animation", true);
            title_spine.AnimationState.TimeScale = 0.8f;

            SingletonMono<SoundMgr>.Instance.PlayClip("T12L5FlyIn", false);
   

            ShowTitle(12, 5, () =>
            {
                title_spine.AnimationState.ClearTrack(0);
                title_spine.gameObject.SetActive(false);

                Debuger.Log("开始！");

                // In Pk mode the index comes from PkQuestionMgr, and the whole game is a single
                // round before NextGame is called.
                subjectIndex = GetSubjectIndex();
                InitData();
                OpenDoor();
            });
        }

        /// <summary>
        /// Each branch is chosen by which animation just finished, so the order of rounds depends
        /// entirely on these completion events.
        /// </summary>
        private void OnNpcSpineComplete(TrackEntry entry)
        {
            if ("feiji_kaimen".Equals(entry.animation.name))
            {
                PlayNpcSpine(npcNames[subjectIndex - 1] + "_ruchang", false);
                PlaySound(subjectIndex, "In");
                DoShake(true,6f);
            }
            else if ((npcNames[subjectIndex - 1] + "_ruchang").Equals(entry.animation.name))
            {
                PlayNpcSpine(npcNames[subjectIndex - 1] + "_daiji", true);
                SliderComeIn(subjectIndex);
                DoShake(true,6f);
            }
            else if ((npcNames[subjectIndex - 1] + "_huidazhengque1").Equals(entry.animation.name) || (npcNames[subjectIndex - 1] + "_huidazhengque2").Equals(entry.animation.name))
            {
                //正确
                PlayOXSpine(0);
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                SingletonMono<SoundMgr>.Instance.StopClip("T12L4Thunder");
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L5Success", false);
                InitData();
                subjectIndex++;
                if (subjectIndex <= 3)
                {          
                    SingletonMono<GameTool>.Instance.DelaySeconds(2.4f, () =>
                    {
                        // The delayed callbacks can outlive the panel, and Unity's overloaded ==
                        // treats a destroyed component as null.
                        if (null == this)
                        {
                            return;
                        }
                        PlayBlink();
                    });
                }

                SingletonMono<GameTool>.Instance.DelaySeconds(3, () =>
                {
                    if (null == this)
                    {
                        return;
                    }
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        //pk模式 直接下一关；
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        // For example, after a correct answer in round 3, subjectIndex becomes 4,
                        // so the score is sent 3 + 2 = 5 seconds after the animation ended.
                        if (subjectIndex > 3)
                        {
                            //关卡完成
                            SingletonMono<GameTool>.Instance.DelaySeconds(2, () =>
                            {
                                if (null == this)
                                {
                                    return;
                                }
                                GameOverSendScore();
                            });
                            return;
                        }

                        //开门
                        OpenDoor();
                    }
                });

            }
            else if ((npcNames[subjectIndex - 1] + "_huidacuowu").Equals(entry.animation.name))
            {
                //错误
                PlayOXSpine(1);
                InitData();
                SingletonMono<SoundMgr>.Instance.PlayEffectError();
                SingletonMono<SoundMgr>.Instance.PlayClip("T12L5Failure", false);
                SingletonMono<SoundMgr>.Instance.StopClip("T12L4Thunder");

                SingletonMono<GameTool>.Instance.DelaySeconds(2.2f, () =>
                {
                    if (null == this)
                    {
                        return;
                    }
                    PlayBlink();
                });

                SingletonMono<GameTool>.Instance.DelaySeconds(3, () =>
                {
                    if (null == this)
                    {
                        return;
                    }
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        //pk模式 直接下一关；
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                    else
                    {
                        OpenDoor();
                    }
                });
            }
        }

        /// <summary>
        /// Passes duration, strength, vibrato 10, randomness 90, no snapping and fade-out; the
        /// strength is 4 when shaking and 0.1 otherwise.
        /// </summary>
        private void DoShake(bool isShake, float time = 0.1f)
        {
            if (isShake)
            {
                renwusTrans.DOShakePosition(time, 4, 10, 90, false, true);
            }
            else
            {
                renwusTrans.DOShakePosition(time, 0.1f, 10, 90, false, true);
            }
        }

        /// <summary>
        /// Clears every track and shows only the graphic whose key matches; a name that is not in
        /// renwuDic throws KeyNotFoundException.
        /// </summary>
        private void PlayNpcSpine(string npcAnimtionName, bool isNpcLoop)
        {
            foreach (var item in renwuDic)
            {
                item.Value.AnimationState.ClearTracks();
                if (npcAnimtionName.Equals(item.Key))
                {
                    item.Value.gameObject.SetActive(true);
                }
                else
                {
                    item.Value.gameObject.SetActive(false);
                }
            }

            renwuDic[npcAnimtionName].AnimationState.ClearTracks();
            renwuDic[npcAnimtionName].AnimationState.SetAnimation(0, npcAnimtionName, isNpcLoop);
            renwuDic[npcAnimtionName].AnimationState.TimeScale = 1;


        }

        /// <summary>
        /// Update calls this every frame, so the animations freeze while paused and go back to
        /// speed 1 on every frame that is not paused.
        /// </summary>
        private void PauseNpcSpine(bool isPause)
        {
            foreach (var item in renwuDic)
            {
                item.Value.AnimationState.TimeScale = isPause ? 0 : 1;
            }
        }

        /// <summary>
        /// For example, subjectIndex 2 with "Laug" plays "T12L5xiongguoLaug".
        /// </summary>
        private void PlaySound(int subjectIndex, string motionName)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L5" + npcNames[subjectIndex - 1] + motionName);
        }

        /// <summary>
        /// A type of 1 plays "shufei", and any other value plays "hengfei".
        /// </summary>
        private void PlayCloudSpine(int type, bool isLoop)
        {
            cloudSpine.gameObject.SetActive(true);
            var animationName = "hengfei";
            if (type == 1)
            {
                animationName = "shufei";
            }

            cloudSpine.AnimationState.SetAnimation(0, animationName, isLoop);
        }

        private void InitData()
        {
            isStartMove = false;
            isSelect = false;
            orientation = 1;
            isKeyControl = false;
        }

        /// <summary>
        /// 打开炸弹门
        /// </summary>
        private void OpenDoor()
        {
            //循环
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L4Thunder", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L5Door", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L5PlaneIdle", true);

            sliderDotween.gameObject.SetActive(true);
            sliderDotween.DORestart();

            SetSlider(subjectIndex);
            SingletonMono<GameTool>.Instance.DelaySeconds(1, () =>
            {
                if (null == this)
                {
                    return;
                }
                PlaySliderBlink(subjectIndex);

                SingletonMono<GameTool>.Instance.DelaySeconds(1.5f, () =>
                {
                    if (null == this)
                    {
                        return;
                    }
                    PlaySliderBlink(-1);
                });
            });


            DoShake(true,6f);

            SingletonMono<SoundMgr>.Instance.PlayClip("T12L5In", false);

            //语音介绍
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L5", false);
            triangle.DOLocalMoveX(-490, 0.2f);
            PlayCloudSpine(0, true);
            PlayNpcSpine("feiji_kaimen", false);


        }


        /// <summary>
        /// A value of -1 hides every blink; otherwise only the entry at subjectIndex - 1 is shown.
        /// </summary>
        private void PlaySliderBlink(int subjectIndex)
        {
            if (null == this)
            {
                return;
            }
            if (subjectIndex == -1)
            {
                for (int i = 0; i < sliderBlinks.Length; i++)
                {
                    sliderBlinks[i].gameObject.SetActive(false);
                }
                return;
            }

            for (int i = 0; i < sliderBlinks.Length; i++)
            {
                if (i == subjectIndex - 1)
                {
                    sliderBlinks[i].gameObject.SetActive(true);
                }
                else
                {
                    sliderBlinks[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Movement and Enter input are enabled one second after the NPC settles into idle.
        /// </summary>
        private void SliderComeIn(int subjectIndex)
        {
            SingletonMono<GameTool>.Instance.DelaySeconds(1, () =>
            {
                if (null == this)
                {
                    return;
                }
                //滑动
                isStartMove = true;
                //按键控制
                isKeyControl = true;

            });
        }

        private void SetSlider(int subjectIndex)
        {
            for (int i = 0; i < tiaos.Length; i++)
            {
                if (i == subjectIndex - 1)
                {
                    tiaos[i].gameObject.SetActive(true);
                }
                else
                {
                    tiaos[i].gameObject.SetActive(false);
                }
            }
        }


        /// <summary>
        /// Moves the triangle each frame by speed × deltaTime × orientation and reverses direction
        /// only once it has passed ±490, so it can overshoot by one frame's step.
        /// </summary>
        private void MovingTriangle(bool isPause)
        {
            if (!isStartMove || isPause) { return; }
            triangle.Translate(Vector3.right * Time.deltaTime * speeds[subjectIndex - 1] * orientation);

            if (orientation > 0)
            {
                if (triangle.localPosition.x > 490)
                {
                    orientation *= -1;
                }
            }
            else
            {
                if (triangle.localPosition.x < -490)
                {
                    orientation *= -1;
                }
            }
        }

        /// <summary>
        /// 检查距离
        /// </summary>
        /// <param name="currentX"></param>
        private void CheckRange(int subjectIndex, float currentX)
        {
            isSelect = true;
            int range1 = 70;
            int range2 = 140;
            if (subjectIndex == 1)
            {
                range1 = 71;
                range2 = 142;
            }
            else if (subjectIndex == 2)
            {
                range1 = 55;
                range2 = 113;
            }
            else
            {
                range1 = 40;
                range2 = 80;
            }

            if (Mathf.Abs(currentX) < range1)
            {
                Debuger.Log("正确1");

                PlayNpcSpine(npcNames[subjectIndex - 1] + "_huidazhengque1", false);
                PlaySound(subjectIndex, "Laug");
                PlayCloudSpine(1, false);
                DoShake(true,1);
                currectCount++;
            }
            else if (Mathf.Abs(currentX) < range2)
            {
                Debuger.Log("正确2");
                PlayNpcSpine(npcNames[subjectIndex - 1] + "_huidazhengque2", false);
                PlaySound(subjectIndex, "Cry");
                PlayCloudSpine(1, false);
                DoShake(true,1);
                currectCount++;

            }
            else
            {
                Debuger.Log("错误");
                PlayNpcSpine(npcNames[subjectIndex - 1] + "_huidacuowu", false);
                PlaySound(subjectIndex, "Down");
                DoShake(true,5f);
                errorCount++;
            }

            // Stops the slider sound for this round once grading is done.
            SingletonMono<SoundMgr>.Instance.StopClip("T12L5Slider" + subjectIndex);

        }

        /// <summary>
        /// Ignores Enter while paused; because isKeyControl is cleared before CheckRange, a round
        /// is graded only once.
        /// </summary>
        void KeyControl()
        {
            if (isGamePause) { return; }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                if (!isKeyControl)
                {
                    return;
                }
                Debuger.Log("enter key");
                isKeyControl = false;
                //碰撞检测
                CheckRange(subjectIndex, triangle.localPosition.x);
            }
        }


        /// <summary>
        /// Reads the pause state first, so input, the timer, the animations and movement all act on
        /// the same value within a frame.
        /// </summary>
        void Update()
        {
            isGamePause = GetPause();
            KeyControl();

            if (!isGamePause)
            {
                timerCount += Time.deltaTime;
            }

            PauseNpcSpine(isGamePause);

            // The triangle stops when the game is paused or once an answer has been selected.
            MovingTriangle(isGamePause || isSelect);

        }


        /// <summary>
        /// 解注册spine动画完成事件
        /// </summary>
        public void SpineCompletedUnregister()
        {
            foreach (var item in renwuDic.Values)
            {
                item.AnimationState.Complete -= OnNpcSpineComplete;
            }
        }


        /// <summary>
        /// Calls the base cleanup first, then removes the completion handler and drops references,
        /// including fields inherited from GameSyvanexBasePnl.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("12-5销毁");
            SpineCompletedUnregister();
            StopAllCoroutines();
            title_spine = null;
            npcSpine = null;
            sliderDotween = null;
            tiaos = null;
            triangle = null;
            cloudSpine = null;
            location = null;
            npcNames = null;
            renwuDic = null;
            sliderBlinks = null;
            title = null;
            oxSpine = null;
            blink = null;

        }



    }
}
