/*
 * Runs a three-round animal race quiz. Four top-row animals race off screen at staggered speeds, a
 * spoken prompt names a finishing place, and the player picks the matching animal from a bottom
 * row. Awake wires the bottom row's navigation and clicks to the top-row AnimalItems. Start shows
 * the title, and a chain of DelayDo callbacks then walks through NextGame, PlayGame, RandomTiMu
 * and ShowTiMu. A click is scored in OnItemClick, which calls OptionCorrect or OptionError. The
 * isTiMuStart flag is shared by Update, the click handler and the cursor code, and it gates input
 * while a question is open.
 */
using DG.Tweening;
using ETHotfix;
using System;
using System.Collections.Generic;
using GameT22L1;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GameT23L3
{
    public class AnimalMatchPanel : GameBasePanel
    {
        /// <summary>
        /// 动态添加的光标
        /// </summary>
        public GameObject cursor1;
        /// <summary>
        /// Panel whose Animator has "dui" and "cuo" states. Start also sets custom shaders on its
        /// child Images named "dui" and "cuo".
        /// </summary>
        public GameObject ox_spine;
        public GameObject title;
        public GameObject gameContent;


        // 是否开始答题
        private bool isTiMuStart = false;
        // 是否可以显示光标
        private bool isCursorCanShow = false;

        /// <summary>
		/// 海草GameObject
		/// </summary>
		private GameObject m_HaiCaoObj;

        /// <summary>
        /// 底部可选动物
        /// </summary>
        private GameObject m_SelectDongWu;

        /// <summary>
		/// 321 Go GameObject
		/// </summary>
		private GameObject m_321GoObj;

        private int m_CurrentTiMuId = -1;

        /// <summary>
        /// One-based round counter. NextGame plays rounds 1 to 3 and ends the game once it exceeds
        /// 3.
        /// </summary>
        private int subjectIndex = 1;

        // 上方动物列表
        private AnimalItem[] m_Animals = new AnimalItem[4];

        // 下方可选动物
        private GameObject[] m_SelectAnimals = new GameObject[4];
        /// <summary>
        /// Maps each bottom-row selectable object to the top-row AnimalItem of the same animal, so
        /// a click is judged against that racer's finishing order.
        /// </summary>
        private Dictionary<GameObject, AnimalItem> m_SelectAnimalDic = new Dictionary<GameObject, AnimalItem>();

        /// <summary>
        /// Finishing place the player must find, 1 to 4. ShowTiMu picks it, and OnItemClick
        /// compares it with AnimalItem.order.
        /// </summary>
        private int m_TargetOrder = 1;

        /// <summary>
        /// 赢之后的特效
        /// </summary>
        private GameObject m_winTeXiaoObj;


        /// <summary>
        /// Finds scene children by fixed paths, so renaming any of them in the prefab breaks this
        /// lookup at startup.
        /// </summary>
        void Awake()
        {
            m_HaiCaoObj = transform.Find("Game/haicao_spine").gameObject;
            m_SelectDongWu = transform.Find("Game/selectDongwu").gameObject;
            m_321GoObj = transform.Find("Game/321Go").gameObject;
            m_winTeXiaoObj = transform.Find("Game/huidazhengque_texiao").gameObject;

            GameObject pangxieObj = transform.Find("Game/dongwu/pangxie_spine").gameObject;
            // Each racer keeps its data id (1 to 4) and its starting anchored position. PlayGame
            // restores that position before every round.
            AnimalItem pangxieItem = new AnimalItem();
            pangxieItem.obj = pangxieObj;
            pangxieItem.data = 1;
            pangxieItem.origionPos = pangxieObj.transform.GetComponent<RectTransform>().anchoredPosition;
            this.m_Animals[0] = pangxieItem;

            GameObject yuObj = transform.Find("Game/dongwu/yu_spine").gameObject;
            AnimalItem yuItem = new AnimalItem();
            yuItem.obj = yuObj;
            yuItem.data = 2;
            yuItem.origionPos = yuObj.transform.GetComponent<RectTransform>().anchoredPosition;
            this.m_Animals[1] = yuItem;

            GameObject zhangyuObj = transform.Find("Game/dongwu/zhangyu_spine").gameObject;
            AnimalItem zhangyuItem = new AnimalItem();
            zhangyuItem.obj = zhangyuObj;
            zhangyuItem.data = 3;
            zhangyuItem.origionPos = zhangyuObj.transform.GetComponent<RectTransform>().anchoredPosition;
            this.m_Animals[2] = zhangyuItem;

            GameObject sheObj = transform.Find("Game/dongwu/she_spine").gameObject;
            AnimalItem sheItem = new AnimalItem();
            sheItem.obj = sheObj;
            sheItem.data = 4;
            sheItem.origionPos = sheObj.transform.GetComponent<RectTransform>().anchoredPosition;
            this.m_Animals[3] = sheItem;

            GameObject pangxieObj_sel = transform.Find("Game/selectDongwu/pangxie_spine").gameObject;
            GameObject yuObj_sel = transform.Find("Game/selectDongwu/yu_spine").gameObject;
            GameObject zhangyuObj_sel = transform.Find("Game/selectDongwu/zhangyu_spine").gameObject;
            GameObject sheObj_sel = transform.Find("Game/selectDongwu/she_spine").gameObject;

            // 选择相关
            pangxieObj_sel.AddNaviRight(yuObj_sel).AddUnSelected(OnItemUnSelected).AddSelected(OnItemSelected);
            // Links the bottom row left to right for directional navigation: crab, fish, octopus,
            // snake. The ends have only one neighbour.
            yuObj_sel.AddNaviRight(zhangyuObj_sel).AddNaviLeft(pangxieObj_sel).AddUnSelected(OnItemUnSelected).AddSelected(OnItemSelected);
            zhangyuObj_sel.AddNaviRight(sheObj_sel).AddNaviLeft(yuObj_sel).AddUnSelected(OnItemUnSelected).AddSelected(OnItemSelected);
            sheObj_sel.AddNaviLeft(zhangyuObj_sel).AddUnSelected(OnItemUnSelected).AddSelected(OnItemSelected);

            // 点击事件
            Singleton<UIEventManager>.Instance.AddOnClickHandler(pangxieObj_sel, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(yuObj_sel, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(zhangyuObj_sel, OnItemClick);
            Singleton<UIEventManager>.Instance.AddOnClickHandler(sheObj_sel, OnItemClick);


            // Cleared before filling because Dictionary.Add throws on a duplicate key.
            m_SelectAnimalDic.Clear();
            m_SelectAnimalDic.Add(pangxieObj_sel, pangxieItem);
            m_SelectAnimalDic.Add(yuObj_sel, yuItem);
            m_SelectAnimalDic.Add(zhangyuObj_sel, zhangyuItem);
            m_SelectAnimalDic.Add(sheObj_sel, sheItem);

            // Array order matters: OptionError and ShowTiMu make index 0 the default navigation
            // target.
            m_SelectAnimals[0] = pangxieObj_sel;
            m_SelectAnimals[1] = yuObj_sel;
            m_SelectAnimals[2] = zhangyuObj_sel;
            m_SelectAnimals[3] = sheObj_sel;
        }

        /// <summary>
        /// Swaps in shaders for the feedback images and the win particle effect, starts the looping
        /// background music, hides the cursor, and begins the intro sequence.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            this.ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            this.ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);

            this.m_winTeXiaoObj.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");

            // 光标
            this.cursor1.SetActive(false);

            ShowTitle();
        }

        /// <summary>
        /// While paused, the cursor is hidden each frame. Otherwise ShowCursorAt(null) re-shows it
        /// if allowed. UIEventManager input is pumped only while a question is open, so selections
        /// and clicks are ignored during the title, countdown and race.
        /// </summary>
        void Update()
        {
            if (this.GetPause())
            {
                this.HideCursor();
                return;
            }

            this.ShowCursorAt(null);

            if (this.isTiMuStart)
            {
                Singleton<UIEventManager>.Instance.OnUpdate();
            }

            // Accumulated only while not paused, because the paused branch returns early.
            timerCount += Time.deltaTime;
        }

        #region 输入事件响应
        /// <summary>
        /// Moving the selection plays a cue and snaps the cursor to the newly selected animal.
        /// </summary>
        private void OnItemSelected(GameObject obj)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_9");

            ShowCursorAt(obj);
        }

        private void OnItemUnSelected(GameObject obj)
        {
        }

        /// <summary>
        /// Objects not in m_SelectAnimalDic leave item null and skip scoring, but isTiMuStart is
        /// still cleared. The snake uses animation names prefixed "zheng_". Each branch plays the
        /// reaction once, clears the track, then queues the looping idle.
        /// </summary>
        private void OnItemClick(GameObject obj)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_9");

            AnimalItem item;
            m_SelectAnimalDic.TryGetValue(obj, out item);
            if (item != null)
            {
                if (item.order == m_TargetOrder)
                {
                    if (item.data == (int)AnimalEnum.SHE)
                    {
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_huidazhengque", false);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 0, 0);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "zheng_daiji", true, 0);
                    }
                    else
                    {
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 0, 0);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 0);
                    }
                    this.OptionCorrect(item);
                }
                else
                {
                    if (item.data == (int)AnimalEnum.SHE)
                    {
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zheng_huidacuowu", false);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 0, 0);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "zheng_daiji", true, 0);
                    }
                    else
                    {
                        obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 0, 0);
                        obj.GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 0);
                    }
                    this.OptionError(item);
                }
            }
            // Any click closes input. Only OptionError (non-PK) or the next ShowTiMu reopens it.
            this.isTiMuStart = false;
        }
        #endregion

        #region 答题逻辑
        // 选择正确，选项执行动画效果，走到下一题
        private void OptionCorrect(AnimalItem item)
        { 
            // Counts the hit and hides the cursor. In PK mode it reports a win to PkQuestionMgr
            // after 1.5, and otherwise moves to the next round after 3.
            currectCount++;
            this.HideCursor();

            this.DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("dui");

                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() =>
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }, 1.5f);
                }
                else
                {
                    DelayDo(() =>
                    {
                        NextGame();
                    }, 3);
                }

            }, 0);
        }

        // 选择错误，执行动画后，还会在当前页中继续选择
        private void OptionError(AnimalItem item)
        {
            // On a miss in normal mode, the same question stays open: after 1 the default
            // navigation goes back to the first bottom animal and input reopens. In PK mode a miss
            // reports a loss and ends the question.
            this.errorCount++;
            this.HideCursor();

            this.DelayDo(() =>
            {

                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("cuo");

                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))//pk结束
                {
                    DelayDo(() =>
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }, 1.5f);
                }
                else
                {
                    DelayDo(() =>
                    {
                        m_SelectAnimals[0].SetAsDefaultNavi();
                        isTiMuStart = true;
                    }, 1);
                }

            }, 0);
        }

        /// <summary>
        /// Intro chain with delay arguments 4, then 2, then 2. The title is hidden and the game
        /// content shown, the seaweed "kai" animation plays, and all racers go idle before the
        /// first round starts.
        /// </summary>
        private void ShowTitle()
        {
            this.title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT23L3");

            this.DelayDo(() =>
            {
                this.title.SetActive(false);

                this.gameContent.SetActive(true);

                this.DelayDo(() =>
                {
                    this.m_HaiCaoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kai", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_6");

                    this.DelayDo(() =>
                    {
                        for (int i = 0; i < m_Animals.Length; i++)
                        {
                            m_Animals[i].Idle();
                        }

                        this.NextGame();
                    }, 2);
                }, 2);

            }, 4);
        }

        /// <summary>
        /// Rounds above 3 end the game via GameOverSendScore. Round 1 first plays an introduction
        /// clip and waits 4 before starting. subjectIndex advances on every call that plays a
        /// round.
        /// </summary>
        private void NextGame()
        {
            if (subjectIndex > 3)
            {
                GameOverSendScore();
            }
            else
            {
                if(subjectIndex == 1)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_1");

                    DelayDo(() =>
                    {
                        this.PlayGame(subjectIndex);
                    }, 4);
                }
                else
                {
                    this.PlayGame(subjectIndex);
                }

                ++subjectIndex;
            }
        }

        /// <summary>
        /// Hides the choices, puts each racer back at its stored start and shows it, then plays the
        /// 321go countdown. After 4, then 0.5 more, timings are rolled and the race starts.
        /// </summary>
        private void PlayGame(int level)
        {
            this.m_SelectDongWu.SetActive(false);
            for (int i = 0; i < m_Animals.Length; i++)
            {
                this.m_Animals[i].obj.transform.GetComponent<RectTransform>().anchoredPosition = this.m_Animals[i].origionPos;
                this.m_Animals[i].Show();
            }

            // 321 go
            this.m_321GoObj.SetActive(true);
            this.m_321GoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "321go", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_7");

            this.DelayDo(() =>
            {
                this.m_321GoObj.SetActive(false);
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_8");

                this.DelayDo(() =>
                {
                    this.RandomTiMu(level);

                    // 动物开始跑
                    float maxSeconds = 0;
                    // The min and max durations drive three follow-ups: the race loop sound stops
                    // at maxSeconds, the stop cue and win effect fire at minSeconds, and the
                    // question appears at maxSeconds + 1.
                    float minSeconds = float.MaxValue;
                    for (int i = 0; i < m_Animals.Length; i++)
                    {
                        this.m_Animals[i].Run();
                        // Each racer tweens linearly to its current x plus the screen width plus
                        // 100, so every animal covers the same distance and a smaller seconds
                        // value means a faster animal.
                        float terminalX = m_Animals[i].obj.transform.GetComponent<RectTransform>().anchoredPosition.x + Screen.width + 100;
                        this.m_Animals[i].obj.transform.GetComponent<RectTransform>().DOAnchorPosX(terminalX, m_Animals[i].seconds).SetEase(Ease.Linear);
                        if (m_Animals[i].seconds > maxSeconds)
                        {
                            maxSeconds = m_Animals[i].seconds;
                        }
                        if (m_Animals[i].seconds < minSeconds)
                        {
                            minSeconds = m_Animals[i].seconds;
                        }
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_10", true);

                    this.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT23L3_10");
                    }, maxSeconds);

                    // 把每个动物响应缓动时，进行延迟操作，请预备停
                    this.DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_11");

                        m_winTeXiaoObj.SetActive(true);
                        DelayDo(() => {
                            m_winTeXiaoObj.SetActive(false);
                        }, 2f);

                    }, minSeconds);

                    // 到达点后显示提示
                    this.DelayDo(() =>
                    {
                        // 显示提示
                        this.ShowTiMu();

                    }, maxSeconds + 1);
                }, 0.5f);
            }, 4);
        }

        /// <summary>
        /// Picks the target place with the int overload of Random.Range, whose upper bound is
        /// exclusive, giving 1 to 4. It plays the matching prompt, then shows the choices and opens
        /// input.
        /// </summary>
        private void ShowTiMu()
        {
            // 显示提示
            this.m_TargetOrder = UnityEngine.Random.Range(1, 5);
            switch (this.m_TargetOrder)
            {
                case 1:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_2");
                    break;
                case 2:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_3");
                    break;
                case 3:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_4");
                    break;
                case 4:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_5");
                    break;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L3_9");
            this.m_SelectDongWu.SetActive(true);
            this.m_SelectAnimals[0].SetAsDefaultNavi();

            this.isTiMuStart = true;
        }
        #endregion

        #region 游戏核心逻辑
        /// <summary>
        /// Level sets the base time and step between racers. Example, level 1 with a base of 5.5:
        /// times are 5.5, 6.0, 6.5 and 7.0, so the first finisher arrives at 5.5 and the question
        /// appears at 8.0. A level outside 1 to 3 leaves every time at 0.
        /// </summary>
        private void RandomTiMu(int level)
        {
            float[] seconds = new float[4];

            switch (level)
            {
                case 1:
                    seconds[0] = UnityEngine.Random.Range(5.0f, 6.5f);
                    seconds[1] = seconds[0] + 0.5f;
                    seconds[2] = seconds[1] + 0.5f;
                    seconds[3] = seconds[2] + 0.5f;
                    break;
                case 2:
                    seconds[0] = UnityEngine.Random.Range(4.0f, 4.8f);
                    seconds[1] = seconds[0] + 0.4f;
                    seconds[2] = seconds[1] + 0.4f;
                    seconds[3] = seconds[2] + 0.4f;
                    break;
                case 3:
                    seconds[0] = UnityEngine.Random.Range(2.0f, 2.9f);
                    seconds[1] = seconds[0] + 0.2f;
                    seconds[2] = seconds[1] + 0.2f;
                    seconds[3] = seconds[2] + 0.2f;
                    break;
            }

            // 随机决定几个农场轻的位置和快慢
            int index = UnityEngine.Random.Range(0, m_Animals.Length);
            for (int i = 0; i < m_Animals.Length; i++)
            {
                int realIndex = (index + i) % m_Animals.Length;
                m_Animals[realIndex].seconds = seconds[i];
                m_Animals[realIndex].order = i + 1;
            }
        }

        /// <summary>
        /// With null, it only re-activates a hidden cursor when a question is open or a selection
        /// has allowed it. With an object, it moves to that object's world position, shifts 50
        /// local units right, and starts the cursor animation.
        /// </summary>
        private void ShowCursorAt(GameObject obj)
        {
            if (obj == null)
            {
                if ((this.isCursorCanShow || this.isTiMuStart) && !this.cursor1.activeSelf) 
                {
                    cursor1.SetActive(true);
                }
            }
            else
            {
                this.isCursorCanShow = true;
                this.cursor1.transform.position = obj.transform.position;
                this.cursor1.transform.localPosition = this.cursor1.transform.localPosition + new Vector3(50, 0, 0);
                this.cursor1.SetActive(true);
                this.cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
        }

        /// <summary>
        /// Clearing isCursorCanShow keeps Update's ShowCursorAt(null) from bringing the cursor back
        /// unless a question is open.
        /// </summary>
        private void HideCursor()
        {
            this.isCursorCanShow = false;
            this.cursor1.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Each call adds a fresh DelayPlayer component to this GameObject and returns the result
        /// of its DelayDo, so components accumulate over a session.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(Action action, float time)
        {
            Solraro.DelayPlayer dp = gameObject.AddComponent<Solraro.DelayPlayer>();

            return dp.DelayDo(action, time);
        }

        #region 销毁
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // DOTween.KillAll stops every active tween, including those started by objects outside
            // this panel.
            DOTween.KillAll();
            Solraro.OtherEx.Clear();

            for (int i = 0; i < m_Animals.Length; i++)
            {
                m_Animals[i] = null;
            }
            m_Animals = null;

            for (int i = 0; i < m_SelectAnimals.Length; i++)
            {
                m_SelectAnimals[i] = null;
            }
            m_SelectAnimals = null;

            m_SelectAnimalDic.Clear();
            m_SelectAnimalDic = null;

            isCursorCanShow = false;
        }
        #endregion
    }
}
