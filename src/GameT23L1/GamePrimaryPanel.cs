/*
 * Runs a three-round choice game. In each round a DaYu spine slides in with a random answer from 1
 * to 3, and its three XiaoYu spines, tagged options 1, 2 and 3, become selectable and clickable.
 * Awake maps every XiaoYu object to its item and group, and Start shows the title, which leads
 * into NextGame. NextGame calls PlayGame, which shows the DaYu and, 3 s later, the XiaoYu, then
 * opens input through isTiMuStart. A click closes input and goes to OptionCorrect or OptionError,
 * whose tweens and DelayDo timers either advance the round, report to PkQuestionMgr in Pk mode, or
 * reopen the same round.
 */
using System.Collections.Generic;
using DG.Tweening;
using GameT22L1;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GameT23L1
{
    public class GamePrimaryPanel : ETHotfix.GameBasePanel
    {
        public GameObject title;
        public GameObject gameContent;
        public GameObject cursor1;
        public GameObject ox_spine;
        public GameObject front;
        /// <summary>
        /// Index level-1 holds that round's DaYu graphic; Awake fills all three from
        /// Game/yu/yu1_spine to yu3_spine.
        /// </summary>
        SkeletonGraphic[] m_DaYuArr = new SkeletonGraphic[3];//大鱼组
        /// <summary>
        /// Keyed by each DaYu GameObject so ShowDaYu can go from m_DaYuArr[level-1] to its item.
        /// </summary>
        Dictionary<GameObject, DaYuItem> m_DaYuDic = new Dictionary<GameObject, DaYuItem>();
        /// <summary>
        /// Holds all nine clickable XiaoYu objects; OnItemClick uses it to turn a clicked object
        /// back into its option and owning DaYuItem.
        /// </summary>
        Dictionary<GameObject, XiaoYuItem> m_XiaoYuDic = new Dictionary<GameObject, XiaoYuItem>();
        int m_CurrentTiMuId = -1;
        /// <summary>
        /// True only while a round accepts input: set 3 s into PlayGame and on an error retry,
        /// cleared on every click; Update forwards UIEventManager.OnUpdate only while it is set.
        /// </summary>
        private bool isTiMuStart;
        /// <summary>
        /// Set when a selection moves the cursor, cleared by HideCursor; together with isTiMuStart
        /// it lets Update bring a hidden cursor back.
        /// </summary>
        private bool isCursorCanShow;
        /// <summary>
        /// 1-based round that the next NextGame call plays; values 1 to 3 start a round, 4 ends the
        /// game.
        /// </summary>
        private int subjectIndex = 1;
        /// <summary>
        /// Round being answered, set by ShowDaYu; its result is the option a click must match.
        /// </summary>
        DaYuItem m_CurrentDaYu;
        private GameObject m_DongObj;
        private GameObject xiongGuoObj;
        /// <summary>
        /// For n = 1..3, binds DaYu yu{n}_spine to items for XiaoYu yu{n}A, B and C_spine with
        /// options 1, 2 and 3. Each XiaoYu keeps its starting anchoredPosition so a wrong answer
        /// can send it back, and gets the shared click handler.
        /// </summary>
        void Awake()
        {
            m_DaYuDic.Clear();// 放大鱼
            m_XiaoYuDic.Clear();// 放小鱼
            for (int i = 0; i < m_DaYuArr.Length; i++)
            {
                m_DaYuArr[i] = transform.Find("Game/yu/yu" + (i + 1) + "_spine").GetComponent<SkeletonGraphic>();
                DaYuItem daYuItem = new DaYuItem()
                {
                    obj = m_DaYuArr[i].gameObject,
                    data = i + 1,
                };
                daYuItem.xiaoYuArr[0] = ( transform.Find("Game/BG/yu/yu" + (i + 1) + "A_spine").GetComponent<SkeletonGraphic>());
                XiaoYuItem xiaoYuItem = new XiaoYuItem()
                {
                    obj = daYuItem.xiaoYuArr[0].gameObject,
                    origionPos = daYuItem.xiaoYuArr[0].gameObject.transform.GetComponent<RectTransform>().anchoredPosition,
                    option = 1,
                    daYuItem = daYuItem,
                };
                m_XiaoYuDic.Add(daYuItem.xiaoYuArr[0].gameObject, xiaoYuItem);
                Singleton<GameT22L1.UIEventManager>.Instance.AddOnClickHandler(daYuItem.xiaoYuArr[0].gameObject, OnItemClick);
                daYuItem.xiaoYuArr[1] = ( transform.Find("Game/BG/yu/yu" + (i + 1) + "B_spine").GetComponent<SkeletonGraphic>());
                XiaoYuItem xiaoYuItem1 = new XiaoYuItem()
                {
                    obj = daYuItem.xiaoYuArr[1].gameObject,
                    origionPos = daYuItem.xiaoYuArr[1].gameObject.transform.GetComponent<RectTransform>().anchoredPosition,
                    option = 2,
                    daYuItem = daYuItem,
                };
                m_XiaoYuDic.Add(daYuItem.xiaoYuArr[1].gameObject, xiaoYuItem1);
                Singleton<GameT22L1.UIEventManager>.Instance.AddOnClickHandler(daYuItem.xiaoYuArr[1].gameObject, OnItemClick);
                daYuItem.xiaoYuArr[2] = ( transform.Find("Game/BG/yu/yu" + (i + 1) + "C_spine").GetComponent<SkeletonGraphic>());
                XiaoYuItem xiaoYuItem2 = new XiaoYuItem()
                {
                    obj = daYuItem.xiaoYuArr[2].gameObject,
                    origionPos = daYuItem.xiaoYuArr[2].gameObject.transform.GetComponent<RectTransform>().anchoredPosition,
                    option = 3,
                    daYuItem = daYuItem,
                };
                m_XiaoYuDic.Add(daYuItem.xiaoYuArr[2].gameObject, xiaoYuItem2);
                Singleton<GameT22L1.UIEventManager>.Instance.AddOnClickHandler(daYuItem.xiaoYuArr[2].gameObject, OnItemClick);
                // Navigation stays inside one group as A to B to C with no wrap-around: A has no
                // left neighbour and C no right one.
                daYuItem.xiaoYuArr[0].gameObject
                    .AddNaviRight(daYuItem.xiaoYuArr[1].gameObject)
                    .AddUnSelected(OnItemUnSelected)
                    .AddSelected(OnItemSelected);
                daYuItem.xiaoYuArr[1].gameObject
                    .AddNaviRight(daYuItem.xiaoYuArr[2].gameObject)
                    .AddNaviLeft(daYuItem.xiaoYuArr[0].gameObject)
                    .AddUnSelected(OnItemUnSelected)
                    .AddSelected(OnItemSelected);
                daYuItem.xiaoYuArr[2].gameObject
                    .AddNaviLeft(daYuItem.xiaoYuArr[1].gameObject)
                    .AddUnSelected(OnItemUnSelected)
                    .AddSelected(OnItemSelected);
                m_DaYuDic.Add(m_DaYuArr[i].gameObject, daYuItem);

            }
            m_DongObj = transform.Find("Game/BG/dong").gameObject;
            xiongGuoObj = transform.Find("Game/xiongguo_spine").gameObject;
        }

        protected override void Start()
        {
            base.Start();
            // Gives the dui and cuo images their own shaders before ox_spine's Animator plays the
            // matching state after an answer.
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            cursor1.SetActive(false);
            ShowTitle();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_1", true, 1f);
        }

        /// <summary>
        /// While paused the cursor is hidden and neither UIEventManager nor timerCount advances, so
        /// paused time is not counted.
        /// </summary>
        void Update()
        {

            if (GetPause())
            {
                HideCursor();
                return;
            }
            // With a null target this only re-activates a hidden cursor, and only if a selection
            // was made or a round is open; it does not move it.
            ShowCursorAt(null);
            if (isTiMuStart)
            {
                Singleton<GameT22L1.UIEventManager>.Instance.OnUpdate();
            }
            timerCount += Time.deltaTime;
        }
        private void OnItemSelected(GameObject obj)
        {
            ShowCursorAt(obj);
        }
        private void OnItemUnSelected(GameObject obj)
        {

        }
        /// <summary>
        /// Clicks on unknown objects or before any round leave the counts untouched. isTiMuStart is
        /// cleared in every case, so input stays closed until PlayGame or OptionError's retry
        /// reopens it.
        /// </summary>
        private void OnItemClick(GameObject obj)
        {
            XiaoYuItem xiaoYuItem;
            m_XiaoYuDic.TryGetValue(obj, out xiaoYuItem);
            if (xiaoYuItem != null && m_CurrentDaYu != null)
            {
                // Options 1, 2 and 3 belong to XiaoYu A, B and C, and result comes from ShowDaYu.
                if (xiaoYuItem.option == m_CurrentDaYu.result)
                {
                    OptionCorrect(xiaoYuItem);
                }
                else
                {
                    OptionError(xiaoYuItem);
                }
            }
            isTiMuStart = false;
        }
        /// <summary>
        /// Timeline from the click: from 0 to 1 s the chosen XiaoYu turns 180° and moves to (-250,
        /// 210), and from 1 to 2 s the DaYu turns. From 2 to 7 s both move Screen.width right while
        /// the other two move Screen.width left. At 6 s the dui result shows, then a Pk win is
        /// reported 1.5 s later, or NextGame runs 5 s later.
        /// </summary>
        void OptionCorrect(XiaoYuItem xiaoYuItem)
        {
            currectCount++;
            HideCursor();
            // Captured before the tweens so the nested callbacks keep this round's DaYu object.
            var daYuObj = m_CurrentDaYu.obj;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_4");//对号
            xiaoYuItem.obj.transform.DOLocalRotate(new Vector3(0, 180, 0), 1f, RotateMode.Fast);
            xiaoYuItem.obj.transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-250, 210), 1).OnComplete(() =>
            {
                daYuObj.transform.DOLocalRotate(new Vector3(0, 180, 0), 1f, RotateMode.Fast).OnComplete(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_5");//吃。要帮它扶出去
                    // Relative move: with anchored x 0 and Screen.width 1920 the DaYu ends at x
                    // 1920.
                    daYuObj.transform.GetComponent<RectTransform>().DOAnchorPosX(daYuObj.transform.GetComponent<RectTransform>().anchoredPosition.x + Screen.width, 5);
                    xiaoYuItem.obj.transform.GetComponent<RectTransform>().DOAnchorPosX(xiaoYuItem.obj.transform.GetComponent<RectTransform>().anchoredPosition.x + Screen.width, 5).OnComplete(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_6");//你好厉害
                        // The reaction animation follows the chosen option, so option 2 plays
                        // you2.
                        if (xiaoYuItem.option == 1)
                        {
                            xiongGuoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "you1", false);
                        }
                        else if (xiaoYuItem.option == 2)
                        {
                            xiongGuoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "you2", false);
                        }
                        else if (xiaoYuItem.option == 3)
                        {
                            xiongGuoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "you3", false);
                        }
                    });
                    // m_CurrentDaYu is read here 2 s after the click; it changes only in ShowDaYu,
                    // so it still names this round.
                    for (int i = 0; i < m_CurrentDaYu.xiaoYuArr.Length; i++)
                    {
                        if (xiaoYuItem.obj != m_CurrentDaYu.xiaoYuArr[i].gameObject)
                        {
                            m_CurrentDaYu.xiaoYuArr[i].gameObject.transform.GetComponent<RectTransform>().DOAnchorPosX(m_CurrentDaYu.xiaoYuArr[i].gameObject.transform.GetComponent<RectTransform>().anchoredPosition.x - Screen.width, 5);
                        }
                    }
                });
            });
            DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("dui");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                // In Pk mode the result goes to PkQuestionMgr and the local NextGame is skipped.
                if (ETHotfix.GamePlayModeEnum.Pk.Equals(SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() =>
                    {
                        SingletonMono<ETHotfix.PkQuestionMgr>.Instance.NextGame(ETHotfix.PkResultTypeEnum.Win);
                    }, 1.5f);
                    return;
                }
                DelayDo(() =>
                {
                    NextGame();
                }, 5);
            }, 6f);
        }
        /// <summary>
        /// The chosen XiaoYu makes the same 1 s turn and move, then turns back and returns to
        /// origionPos over 1 s. At 2 s the cuo result shows. In Pk mode a loss is reported 1.5 s
        /// later; otherwise, 1 s later, B becomes the default selection and the same round reopens
        /// with the same result.
        /// </summary>
        void OptionError(XiaoYuItem xiaoYuItem)
        {
            errorCount++;
            HideCursor();
            xiaoYuItem.obj.transform.DOLocalRotate(new Vector3(0, 180, 0), 1f, RotateMode.Fast);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_4");
            xiaoYuItem.obj.transform.GetComponent<RectTransform>().DOAnchorPos(new Vector2(-250, 210), 1).OnComplete(() =>
            {
                xiaoYuItem.obj.transform.DOLocalRotate(Vector3.zero, 1, RotateMode.Fast);
                xiaoYuItem.obj.transform.GetComponent<RectTransform>().DOAnchorPos(xiaoYuItem.origionPos, 1f);
            });
            DelayDo(() =>
            {
                ox_spine.SetActive(true);
                ox_spine.GetComponent<Animator>().Play("cuo");
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                if (ETHotfix.GamePlayModeEnum.Pk.Equals(SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode))
                {
                    DelayDo(() =>
                    {
                        SingletonMono<ETHotfix.PkQuestionMgr>.Instance.NextGame(ETHotfix.PkResultTypeEnum.Lose);
                    }, 1.5f);
                    return;
                }
                DelayDo(() =>
                {
                    m_CurrentDaYu.xiaoYuArr[1].gameObject.SetAsDefaultNavi();
                    isTiMuStart = true;
                }, 1f);
            }, 2f);
        }
        /// <summary>
        /// Transition before rounds 2 and 3: front shows under the UI/qipan shader and its Animator
        /// plays play; at 1.2 s its Image alpha is set to 0 and at 3 s it is deactivated.
        /// </summary>
        public void PlayEffect()
        {
            front.SetActive(true);
            Material material = front.GetComponent<Image>().material;
            material.shader = Shader.Find("UI/qipan");
            material.SetVector("_offset", new Vector4(-1090, -10000f, 0, 0));
            Image f = front.GetComponent<Image>();
            front.GetComponent<Animator>().Play("play");
            DelayDo(() =>
            {
                f.color = new Color(f.color.r, f.color.g, f.color.b, 0);
            }, 1.2f);
            DelayDo(() =>
            {
                front.SetActive(false);
            }, 3f);
        }
        /// <summary>
        /// The title shows for 4 s with its name clip, then the game content replaces it and round
        /// 1 starts through a 0-delay DelayDo.
        /// </summary>
        void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT23L1");
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                DelayDo(() =>
                {
                    NextGame();
                }, 0f);
            }, 4);
        }
        /// <summary>
        /// Each call plays round subjectIndex and then increments it, so the call from ShowTitle
        /// and two correct answers play rounds 1, 2 and 3, and the next call ends the game. Both
        /// branches schedule the same guide clip 3 s after PlayGame.
        /// </summary>
        void NextGame()
        {
            if (subjectIndex > 3)
            {
                GameOverSendScore();
                return;
            }
            if (subjectIndex == 1)
            {
                PlayGame(subjectIndex);
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1");//引导语音
                }, 3f);
            }
            else
            {
                PlayGame(subjectIndex);
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1");//引导语音
                }, 3f);
            }
            subjectIndex++;

        }
        /// <summary>
        /// m_DongObj jumps through a 0-duration tween to local x = -(level-1)*1280, giving 0, -1280
        /// and -2560 for levels 1 to 3. Its OnComplete restarts xiongGuo's looping daiji; for later
        /// levels the CanvasGroup hides it for DelayDo's default 1 s. The DaYu then enters, and
        /// after 3 s the XiaoYu appear and input opens.
        /// </summary>
        void PlayGame(int level)
        {
            if (level > 1)
            {
                PlayEffect();
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_2");//随游戏增加注意语音
            }
            m_DongObj.transform.DOLocalMoveX(-1 * (level - 1) * 1280, 0).OnComplete(() =>
            {
                if (level == 1)
                {
                    xiongGuoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                else
                {
                    xiongGuoObj.GetComponent<CanvasGroup>().alpha = 0;
                    xiongGuoObj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    DelayDo(() =>
                    {
                        xiongGuoObj.GetComponent<CanvasGroup>().alpha = 1;
                    });
                }
                ShowDaYu(level);
                DelayDo(() =>
                {
                    ShowXiaoYu(level);
                    isTiMuStart = true;
                }, 3f);
            });
        }

        /// <summary>
        /// Random.Range with int bounds excludes 4, so result is 1, 2 or 3 and picks the A, B or C
        /// idle animation. For example, level 2 with result 3 plays 2C_daiji. The DaYu starts at x
        /// = Screen.width*0.5+200 and slides to x 0 over 4 s.
        /// </summary>
        private void ShowDaYu(int level)
        {
            m_CurrentDaYu = m_DaYuDic[m_DaYuArr[level - 1].gameObject];
            m_DaYuArr[level - 1].gameObject.SetActive(true);
            int result = Random.Range(1, 4);
            m_CurrentDaYu.result = result;
            string animName = string.Empty;
            switch (result)
            {
                case 1:
                    animName = level + "A_daiji";
                    break;
                case 2:
                    animName = level + "B_daiji";
                    break;
                case 3:
                    animName = level + "C_daiji";
                    break;
            }
            m_DaYuArr[level - 1].AnimationState.SetAnimation(0, animName, true);//大鱼的动效
            (m_DaYuArr[level - 1].transform).GetComponent<RectTransform>().anchoredPosition = new Vector2(Screen.width * 0.5f + 200, 0);
            (m_DaYuArr[level - 1].transform).GetComponent<RectTransform>().DOAnchorPosX(0, 4);
        }

        /// <summary>
        /// data equals level for the group ShowDaYu chose, so in level 1 the first XiaoYu plays
        /// 1A_ruchang once and then loops 1A_daiji, queued with no delay.
        /// </summary>
        private void ShowXiaoYu(int level)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L1_3");
            for (int i = 0; i < m_CurrentDaYu.xiaoYuArr.Length; i++)
            {
                m_CurrentDaYu.xiaoYuArr[i].gameObject.SetActive(true);
                switch (i)
                {
                    case 0:
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.SetAnimation(0, m_CurrentDaYu.data + "A_ruchang", false);
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.AddAnimation(0, m_CurrentDaYu.data + "A_daiji", true, 0f);
                        break;
                    case 1:
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.SetAnimation(0, m_CurrentDaYu.data + "B_ruchang", false);
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.AddAnimation(0, m_CurrentDaYu.data + "B_daiji", true, 0f);
                        break;
                    case 2:
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.SetAnimation(0, m_CurrentDaYu.data + "C_ruchang", false);
                        m_CurrentDaYu.xiaoYuArr[i].AnimationState.AddAnimation(0, m_CurrentDaYu.data + "C_daiji", true, 0f);
                        break;
                }
            }
            // B, the middle option, is the starting selection, so left and right each reach one
            // neighbour.
            m_CurrentDaYu.xiaoYuArr[1].gameObject.SetAsDefaultNavi();
        }

        /// <summary>
        /// Returns all nine XiaoYu to their positions from Awake and clears their rotation, undoing
        /// the answer tweens' moves and 180° turns.
        /// </summary>
        private void ResetXiaoYu()
        {
            foreach (var item in m_XiaoYuDic)
            {
                item.Value.obj.transform.GetComponent<RectTransform>().anchoredPosition = item.Value.origionPos;
                item.Value.obj.transform.localEulerAngles = Vector3.zero;
            }
        }
        /// <summary>
        /// The cursor is placed at the target's world position, then shifted 50 units right in
        /// local space so it sits beside the item.
        /// </summary>
        void ShowCursorAt(GameObject obj)
        {
            if (obj == null)
            {
                if (isCursorCanShow || isTiMuStart)
                {
                    if (!cursor1.activeSelf)
                    {
                        cursor1.SetActive(true);
                    }
                }
            }
            else
            {
                isCursorCanShow = true;
                cursor1.transform.position = obj.transform.position;
                cursor1.transform.localPosition += new Vector3(50, 0, 0);
                cursor1.SetActive(true);
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
        }
        /// <summary>
        /// Clearing the flag stops Update's ShowCursorAt(null) from re-showing the cursor until a
        /// new selection is made or a round opens.
        /// </summary>
        void HideCursor()
        {
            isCursorCanShow = false;
            cursor1.SetActive(false);
        }

        /// <summary>
        /// Each call adds a new DelayPlayer component to this panel and returns its DelayDo result;
        /// v defaults to 1 s, so calls without a delay wait 1 s.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(System.Action action, float v = 1f)
        {
            Solraro.DelayPlayer delayPlayer = this.gameObject.AddComponent<Solraro.DelayPlayer>();
            return delayPlayer.DelayDo(action, v);

        }
        /// <summary>
        /// DOTween.KillAll(false) kills every running tween, not only this panel's, without
        /// completing them, so their OnComplete callbacks do not run after teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DOTween.KillAll(false);
            Solraro.OtherEx.Clear();
            for (int i = 0; i < m_DaYuArr.Length; i++)
            {
                m_DaYuArr[i] = null;
            }
            m_DaYuArr = null;
            m_DaYuDic.Clear();
            m_DaYuDic = null;
            m_XiaoYuDic.Clear();
            m_XiaoYuDic = null;
            isCursorCanShow = false;
        }

    }
}
