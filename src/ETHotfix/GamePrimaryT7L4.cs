/*
 * Runs a three-round pick-the-right-answer game on a Unity UI panel. Each round slides in a
 * picture panel, reveals three Spine answer objects at shuffled slots, lets the player move a
 * highlight with the arrow keys and confirm with Enter, then plays a right or wrong outcome.
 * Control runs Start → ShowTitle → StartGame → StartGameZao/Zhong/Wan → InitCursor; Update then
 * reads input and calls OnChoiceGame*, which lead to OnAnsRight or OnAnsError and then NextGame,
 * which retries, advances gameLayer, reports to the PK manager or ends the game. gameLayer picks
 * the round everywhere, remapCursor ties answers to cursors, and all timing is set by DelayDo
 * delays.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using RotateMode = DG.Tweening.RotateMode;
using Spine;
using Spine.Unity;
using UnityEngine;
using ETModel;
using UnityEngine.Playables;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    public class GamePrimaryT7L4 : GameBasePanel
    {
        public GameObject BackgroundRoot;
        public GameObject popUI;
        public GameObject MorningPanel;
        public GameObject zhong;
        public GameObject NightPanel;
        public GameObject daankuang;
        public GameObject zaoDaan;
        public GameObject zhongDaan;
        public GameObject wanDaan;

        public GameObject ox_spine;
        public GameObject daduilizi_spine;

        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;

        public GameObject yaoZaoshang;
        public GameObject NoonMedicineEffect;
        public GameObject yaoWanshang;

        /// <summary>
        /// Background images. Start shows one at random and removes it from the list, and
        /// StartGameZhong and StartGameWan each draw and remove another, so a full non-PK run needs
        /// at least three entries; with an empty list Random.Range(0, 0) returns 0 and bgs[0]
        /// throws.
        /// </summary>
        public List<GameObject> bgs;

        /// <summary>
        /// Transition shader loaded in Start and put on the outgoing background in OnAnsRight,
        /// which drives it through its "open" and "startTime" float properties.
        /// </summary>
        private Shader s;
        /// <summary>
        /// Candidate local positions for the three answer objects; InitCursor rebuilds it each
        /// round and removes each slot as it is drawn, so no two answers share a slot.
        /// </summary>
        List<Vector3> positions = new List<Vector3>();
        /// <summary>
        /// Maps each answer object to the cursor object shown with it; InitCursor pairs cursor1
        /// with the topmost answer, and getResult reads the map in reverse to turn the current
        /// cursor back into an answer.
        /// </summary>
        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// The three answer objects sorted by world y, highest first, so index 0 is the top slot;
        /// OnAnsRight uses that index to pick where the reward effect starts.
        /// </summary>
        List<GameObject> toShowList;

        /// <summary>
        /// Current round, 1 to 3. It selects the round's start, hint and choice methods, and is
        /// also the key under which InitCursor registers navigation targets.
        /// </summary>
        private int gameLayer = 1;

        /// <summary>
        /// True while the hint timer is running; only ReTip sets it.
        /// </summary>
        bool tip;

        /// <summary>
        /// True once the hint has fired, which stops the timer until ReTip clears it.
        /// </summary>
        bool doTip;

        /// <summary>
        /// Seconds counted by Update while tip is set and doTip is not.
        /// </summary>
        float tipCurrentTime;


        /// <summary>
        /// Cursor currently shown; Update hides and restores it around pauses, and getResult uses
        /// it to find the selected answer.
        /// </summary>
        GameObject currentCursor;

        /// <summary>
        /// Gate for arrow and Enter handling in Update; set once the answers have appeared and
        /// cleared on Enter so each choice is confirmed only once.
        /// </summary>
        bool canChoice;

        /// <summary>
        /// Background currently on screen; OnAnsRight runs the transition on it before the next
        /// round draws a new one.
        /// </summary>
        GameObject lastBG;

        /// <summary>
        /// ReTip sets this to 10 and runs before tip is ever enabled, so the hint fires after 10
        /// seconds rather than 15.
        /// </summary>
        float tipMaxTime = 15;

        /// <summary>
        /// Name of the looping background clip of the current round; NextGame stops it before
        /// moving on.
        /// </summary>
        private string currentBG = string.Empty;

        /// <summary>
        /// Once set, Update adds each frame's time to timerCount.
        /// </summary>
        private bool isGameStart;

        /// <summary>
        /// Sets up the scene once: resets background materials, shows one random background, fixes
        /// the shaders on the Spine graphics, prepares navigation and PK state, then shows the
        /// title.
        /// </summary>
        protected override void Start()
        {
            // Kept for the background transition at the end of each correct round.
            s = Shader.Find("UI/duijiaoxian");

            // The index is drawn before the loop; the loop then puts every background material on
            // UI/Default and hides it, because the transition later switches a material's shader
            // to s.
            var random = UnityEngine.Random.Range(0, bgs.Count);
            for (int i = 0; i < bgs.Count; i++)
            {
                var r = bgs[i].GetComponent<Image>().material;
                r.shader = Shader.Find("UI/Default");
                bgs[i].SetActive(false);
            }

            // The chosen background becomes lastBG and leaves the list, so later rounds can only
            // draw a different one.
            lastBG = bgs[random];
            bgs[random].SetActive(true);
            bgs.RemoveAt(random);
            base.Start();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // Each Spine graphic's material is given the premultiplied-alpha SkeletonGraphic
            // shader; for the medicine effects the graphic is looked up on a child.
            ox_spine.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            zaoDaan.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            zhongDaan.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            wanDaan.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            yaoZaoshang.GetComponentInChildren<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            NoonMedicineEffect.GetComponentInChildren<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            yaoWanshang.GetComponentInChildren<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            // Must run before the first InitCursor, because AddCheckTarget reads inputLayerChecks
            // without a null check.
            InitLayerChecks();
            // Computed before ShowTitle because StartGame reads isPKModel, and IsPKMode also fills
            // pkRound as a side effect.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        /// <summary>
        /// Runs after every outcome (0.5 s after a wrong answer, 4 s after a right one). It first
        /// resets the hint, which also clears any answer animation, then picks retry, PK report,
        /// next round or game over.
        /// </summary>
        public void NextGame()
        {
            isGameStart = true;
            PauseTip();
            ReTip();
            // A wrong answer outside PK mode keeps the same round: RestartGame only re-enables
            // input, so the panel, answers and highlight stay as they were and the loop clip keeps
            // playing.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            if (currentBG != string.Empty)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(currentBG);
            }

            // In PK mode each panel plays a single round and the PK manager decides what follows;
            // a wrong answer sets PKResult to false, so there is no retry.
            if (isPKModel)
            {
                if (PKResult)
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
            }
            else
            {
                // Example: after a correct third round gameLayer becomes 4, which fails the test
                // below and sends the score instead of starting a round.
                gameLayer++;
                if (gameLayer <= 3)
                {
                    StartGame();
                }
                else
                {
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Shows the title popup and its clip, then starts round 1 after 4 seconds; in PK mode
        /// StartGame replaces gameLayer with pkRound anyway.
        /// </summary>
        public void ShowTitle()
        {
            popUI.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT7L4");
            DelayDo(() =>
            {
                gameLayer = 1;
                StartGame();
            }, 4f);
        }

        /// <summary>
        /// Stops the hint timer and resets the answer animations. Callers pair it with ReTip to
        /// restart the timer from zero.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            HideAllAnswer();
        }

        /// <summary>
        /// Restarts hint timing from zero with a 10-second threshold and lets Update count again.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            tipMaxTime = 10f;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Retry after a wrong answer: re-enables input and restarts the hint timer; the cursor and
        /// lastCheck are left where the player left them.
        /// </summary>
        public void RestartGame()
        {
            PauseTip();
            ReTip();
            SetCanChoice();
            PauseTip();
            ReTip();
        }

        /// <summary>
        /// Resets the shared UI (all three panels, answer objects, cursors, ReAnswer, popup) and
        /// then dispatches on gameLayer. In PK mode gameLayer is taken from pkRound; a value
        /// outside 1 to 3 starts nothing.
        /// </summary>
        public void StartGame()
        {
            isGameStart = true;
            MorningPanel.gameObject.SetActive(false);
            zhong.gameObject.SetActive(false);
            NightPanel.gameObject.SetActive(false);
            ReAnswer = false;
            popUI.SetActive(false);

            HideAllAnswer();
            HideAllCursor();
            HideAllAnswerObj();
            if (!isPKModel)
            {
                if (gameLayer == 1)
                {
                    PauseTip();
                    ReTip();
                    StartGameZao();
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    ReTip();
                    StartGameZhong();
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    ReTip();
                    StartGameWan();
                }
            }
            else
            {
                gameLayer = pkRound;
                if (gameLayer == 1)
                {
                    PauseTip();
                    ReTip();
                    StartGameZao();
                }
                else if (gameLayer == 2)
                {
                    PauseTip();
                    ReTip();
                    StartGameZhong();
                }
                else if (gameLayer == 3)
                {
                    PauseTip();
                    ReTip();
                    StartGameWan();
                }
            }
        }

        /// <summary>
        /// Fired by Update when the hint timer runs out: plays the hint sound and loops
        /// "daantixing" on the correct answer of the current round, wherever that answer sits.
        /// </summary>
        public void DoTipContent()
        {

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            if (gameLayer == 1)
            {
                ShowAnswerGameZao();
            }
            else if (gameLayer == 2)
            {
                ShowAnswerGameZhong();
            }
            else if (gameLayer == 3)
            {
                ShowAnswerGameWan();
            }
        }
        /// <summary>
        /// Lays out one round's answers and schedules their reveal. It shuffles the three slots,
        /// sorts the answers from top to bottom, pairs them with cursors, registers them for
        /// navigation, and queues the entrance timeline; input is enabled only at the end of it.
        /// </summary>
        private void InitCursor()
        {
            toShowList = new List<GameObject>();
            remapCursor = new Dictionary<GameObject, GameObject>();
            positions = new List<Vector3>();
            positions.Add(new Vector3(480, 217, 0));
            positions.Add(new Vector3(480, 0, 0));
            positions.Add(new Vector3(480, -217, 0));
            // Example: a = 1 puts zaoDaan at (480, 0, 0) and leaves [(480, 217), (480, -217)]; b =
            // 0 then puts zhongDaan at (480, 217, 0), and wanDaan takes the last slot (480, -217,
            // 0).
            var a = UnityEngine.Random.Range(0, positions.Count);
            zaoDaan.transform.localPosition = positions[a];
            positions.RemoveAt(a);
            var b = UnityEngine.Random.Range(0, positions.Count);
            zhongDaan.transform.localPosition = positions[b];
            positions.RemoveAt(b);
            wanDaan.transform.localPosition = positions[0];
            toShowList.Add(zaoDaan);
            toShowList.Add(wanDaan);
            toShowList.Add(zhongDaan);

            // Exchange sort by world y, largest first, so afterwards index 0 is the top slot and
            // index 2 the bottom one, whatever the shuffle was.
            for (int i = 0; i < toShowList.Count - 1; i++)
            {
                for (int k = i + 1; k < toShowList.Count; k++)
                {
                    if (toShowList[i].transform.position.y < toShowList[k].transform.position.y)
                    {
                        var temp = toShowList[i];
                        toShowList[i] = toShowList[k];
                        toShowList[k] = temp;
                    }
                }
            }

            remapCursor = new Dictionary<GameObject, GameObject>();
            for (int i = 0; i < toShowList.Count; i++)
            {
                // Each round registers the same three objects under its own gameLayer key;
                // AddCheckTarget ignores repeats within a key.
                AddCheckTarget(toShowList[i], gameLayer);
            }

            // The pairing follows the sorted order, so cursor1 always goes with the topmost answer
            // and cursor3 with the lowest.
            remapCursor[toShowList[0]] = cursor1;
            remapCursor[toShowList[1]] = cursor2;
            remapCursor[toShowList[2]] = cursor3;
            PauseTip();
            ReTip();
            // Timeline from this call: the answer frame and the intro clip come at 1 s, the
            // answers appear top to bottom at 1.5, 2 and 2.5 s, and the cursor and input come at
            // 3.5 s.
            DelayDo(() =>
            {
                daankuang.SetActive(true);
            }, 1f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");

                var te = toShowList[0].transform.localPosition;
                toShowList[0].SetActive(true);
                // The object is parked at float.MaxValue for 0.1 s while the "ruchang" entrance
                // animation starts, and is then put back at its slot te, which was captured before
                // the move.
                toShowList[0].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                DelayDo(() =>
                {
                    toShowList[0].transform.localPosition = te;
                }, 0.1f);
            }, 1.5f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");

                var te = toShowList[1].transform.localPosition;
                toShowList[1].SetActive(true);
                toShowList[1].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                DelayDo(() =>
                {
                    toShowList[1].transform.localPosition = te;
                }, 0.1f);
            }, 2f);
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");

                var te = toShowList[2].transform.localPosition;
                toShowList[2].SetActive(true);
                toShowList[2].transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                DelayDo(() =>
                {
                    toShowList[2].transform.localPosition = te;
                }, 0.1f);
            }, 2.5f);

            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L4");
            }, 1f);

            // Nested delays add up: ReTip runs at 2.5 s so hint timing starts then, and the inner
            // block enables input at 3.5 s.
            DelayDo(() =>
            {
                DelayDo(() =>
                {
                    SetCursor(cursor1);
                    // Sets lastCheck and currentLayer so arrow navigation starts from the top
                    // answer; since every round's list holds the same three objects, whichever key
                    // is found gives the same set.
                    SetDefaultInputObject(toShowList[0]);
                    SetCanChoice();
                    HightLightCurrentChoice(toShowList[0]);
                }, 1f);
                ReTip();
            }, 2.5f);
        }
        /// <summary>
        /// Round 1 uses the background already shown in Start, so unlike the other rounds it draws
        /// no new one.
        /// </summary>
        public void StartGameZao()
        {
            currentBG = "T7L4MoBG";
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4MoBG", true);
            

            // The panel starts 1200 units to the left and eases to the centre over 1 second.
            MorningPanel.transform.localPosition = new Vector3(-1200,0,0);
            MorningPanel.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            MorningPanel.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutCubic);
            HideAllAnswer();
            InitCursor();
        }

        /// <summary>
        /// Deactivates the answer objects; InitCursor shows them again one by one.
        /// </summary>
        public void HideAllAnswerObj()
        {
            zaoDaan.SetActive(false);
            zhongDaan.SetActive(false);
            wanDaan.SetActive(false);
        }

        /// <summary>
        /// Puts each answer's skeleton back in setup pose and clears its tracks, which stops hint
        /// or wrong-answer animations. The null check skips graphics whose skeleton is not built
        /// yet; only zaoDaan also has its skeleton time reset.
        /// </summary>
        public void HideAllAnswer()
        {
            var sp_zao = zaoDaan.GetComponent<SkeletonGraphic>();
            if (sp_zao.Skeleton != null)
            {
                sp_zao.Skeleton.Time = 0;
                sp_zao.Skeleton.SetToSetupPose();
                sp_zao.AnimationState.ClearTracks();
            }

            var sp_zhong = zhongDaan.GetComponent<SkeletonGraphic>();
            if (sp_zhong.Skeleton != null)
            {
                sp_zhong.Skeleton.SetToSetupPose();
                sp_zhong.AnimationState.ClearTracks();
            }

            var sp_wan = wanDaan.GetComponent<SkeletonGraphic>();
            if (sp_wan.Skeleton != null)
            {
                sp_wan.Skeleton.SetToSetupPose();
                sp_wan.AnimationState.ClearTracks();
            }
        }
        /// <summary>
        /// Clears the other answers first so that only the correct one loops the hint animation.
        /// </summary>
        public void ShowAnswerGameZao()
        {
            HideAllAnswer();
            zaoDaan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
        }

        public void ShowAnswerGameZhong()
        {
            HideAllAnswer();
            zhongDaan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
        }

        public void ShowAnswerGameWan()
        {
            HideAllAnswer();
            wanDaan.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
        }

        /// <summary>
        /// Resets all answers to scale 1, enlarges the chosen one to 1.2 and moves it to the end of
        /// its siblings so it is drawn over the others, then calls its sound method.
        /// </summary>
        public void HightLightCurrentChoice(GameObject g)
        {
            zaoDaan.transform.localScale = new Vector3(1, 1, 1);
            wanDaan.transform.localScale = new Vector3(1, 1, 1);
            zhongDaan.transform.localScale = new Vector3(1, 1, 1);
            g.transform.localScale = new Vector3(1.2f, 1.2f, 1);
            g.transform.SetAsLastSibling();
            if (g == zaoDaan)
            {
                PlaySoundZaoDaan();
            }
            else if (g == wanDaan)
            {
                PlaySoundWanDaan();
            }
            else if (g == zhongDaan)
            {
                PlaySoundZhongDaan();
            }
        }
        /// <summary>
        /// Shows only g, sets its Animator's "isPlay" flag and records it as currentCursor; g or a
        /// child of it must have an Animator.
        /// </summary>
        public void SetCursor(GameObject g)
        {
            HideAllCursor();
            g.SetActive(true);
            g.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentCursor = g;
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from showing or hiding a cursor around pauses.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            currentCursor = null;
        }

        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// The new background is activated right away, while the previous one, which OnAnsRight
        /// moved to the last sibling, finishes its transition on top and is deactivated 2 seconds
        /// later.
        /// </summary>
        public void StartGameZhong()
        {
            var random = UnityEngine.Random.Range(0, bgs.Count);
            lastBG = bgs[random];
            bgs[random].SetActive(true);
            bgs.RemoveAt(random);


            currentBG = "T7L4MiddBG";
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4MiddBG", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            zhong.transform.localPosition = new Vector3(-1200, 0, 0);

            zhong.SetActive(true);

            zhong.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutCubic);
            InitCursor();
        }

        public void StartGameWan()
        {
            var random = UnityEngine.Random.Range(0, bgs.Count);
            lastBG = bgs[random];
            bgs[random].SetActive(true);
            bgs.RemoveAt(random);


            currentBG = "T7L4NightBG";
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4NightBG", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter");
            NightPanel.transform.localPosition = new Vector3(-1200, 0, 0);
            NightPanel.SetActive(true);
            NightPanel.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutCubic);
            HideAllAnswer();
            InitCursor();
        }

        /// <summary>
        /// Each frame handles pause, the play timer, arrow and Enter input, and the hint countdown,
        /// in that order.
        /// </summary>
        public void Update()
        {

            // While paused the cursor is hidden and the rest of the frame is skipped, so
            // timerCount and the hint timer stop as well.
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }
                return;
            }
            else
            {
                // On resume the cursor is reshown and its "isPlay" flag set again.
                if (currentCursor != null && !currentCursor.activeSelf)
                {
                    currentCursor.SetActive(true);
                    currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
            }
            if (canChoice)
            {
                // Keys are summed, so Up and Down in the same frame cancel out and Up with Right
                // gives a diagonal that GetNextInputObject normalizes.
                Vector3 dir = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow)) dir += Vector3.up;
                if (Input.GetKeyDown(KeyCode.DownArrow)) dir += Vector3.down;
                if (Input.GetKeyDown(KeyCode.RightArrow)) dir += Vector3.right;
                if (Input.GetKeyDown(KeyCode.LeftArrow)) dir += Vector3.left;

                if (dir != Vector3.zero)
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    var g = GetNextInputObject(dir);
                    HightLightCurrentChoice(g);
                    // GetNextInputObject always returns one of the three registered answers, each
                    // of which is a key in remapCursor.
                    SetCursor(remapCursor[g]);
                }

                // Input is disabled before the round's check so further Enter presses are ignored
                // until RestartGame or the next round enables it again.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SetCannotChoice();
                    if (gameLayer == 1)
                    {
                        OnChoiceGameZao();
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGameZhong();
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGameWan();
                    }
                }
            }

            // Counts only while tip is set and the hint has not fired; the inherited isTips flag
            // must also be on, and the count resets only through PauseTip or ReTip.
            if (tip && !doTip)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips)
                {
                    if (tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }

        /// <summary>
        /// Reverse lookup from cursor to answer; returns null when no answer is paired with the
        /// cursor, for example when currentCursor is null.
        /// </summary>
        GameObject getResult(GameObject cursor)
        {
            foreach (var item in remapCursor.Keys)
            {
                if (remapCursor[item] == cursor)
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Round 1 accepts only zaoDaan, whatever slot it was shuffled into; a wrong pick plays
        /// "huidacuowu" on the chosen object, which NextGame clears 0.5 s later.
        /// </summary>
        public void OnChoiceGameZao()
        {
            if (getResult(currentCursor) == zaoDaan)
            {
                rightMedicine = getResult(currentCursor);
                OnAnsRight();
            }
            else
            {
                getResult(currentCursor).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnsError();
            }
        }

        /// <summary>
        /// Same check as round 1, with zhongDaan as the correct answer.
        /// </summary>
        public void OnChoiceGameZhong()
        {
            if (getResult(currentCursor) == zhongDaan)
            {
                rightMedicine = getResult(currentCursor);
                OnAnsRight();
            }
            else
            {
                getResult(currentCursor).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnsError();
            }
        }

        /// <summary>
        /// Same check as round 1, with wanDaan as the correct answer.
        /// </summary>
        public void OnChoiceGameWan()
        {
            if (getResult(currentCursor) == wanDaan)
            {
                rightMedicine = getResult(currentCursor);
                OnAnsRight();
            }
            else
            {
                getResult(currentCursor).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnsError();
            }
        }

        /// <summary>
        /// Correct answer that was picked; OnAnsRight finds its index in toShowList to choose where
        /// the effect starts.
        /// </summary>
        GameObject rightMedicine;

        /// <summary>
        /// Set by OnAnsError outside PK mode so that NextGame retries instead of advancing;
        /// StartGame and OnAnsRight clear it.
        /// </summary>
        bool ReAnswer = false;
        /// <summary>
        /// Win flag that NextGame reports to the PK manager.
        /// </summary>
        bool PKResult = false;

        /// <summary>
        /// Round number that the PK manager gives to this panel; StartGame uses it as gameLayer.
        /// </summary>
        private int pkRound;

        bool isPKModel;

        /// <summary>
        /// Success sequence: at once it counts the answer, hides the cursor and flies the round's
        /// effect from the chosen slot; at 2 s it plays the tick and the correct sound; at 2.7 and
        /// 3 s it clears answers and slides out the panel; at 4 s it runs the background transition
        /// and calls NextGame.
        /// </summary>
        public void OnAnsRight()
        {
            currectCount++;
            PauseTip();
            HideAllCursor();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4AllQuit");
            // i is the chosen answer's slot from the top (0) to the bottom (2), and it picks the
            // effect's starting local position.
            for (int i = 0; i < toShowList.Count; i++)
            {
                if (rightMedicine == toShowList[i])
                {
                    if (gameLayer == 1)
                    {
                        if (i == 0)
                        {
                            yaoZaoshang.transform.localPosition = new Vector3(473, 202, 0);
                            yaoZaoshang.SetActive(true);
                            yaoZaoshang.transform.DOLocalMove(new Vector3(0 , 47, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                // Adds 730 degrees about z over 1 s, looped 3 times, while scaling
                                // to 0 over 1 s; the object is deactivated at 3 s, one second
                                // after the spin starts.
                                yaoZaoshang.transform.DOBlendableLocalRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoZaoshang.transform.DOScale(new Vector3(0 ,0,0), 1);
                            },2f);
                            DelayDo(() =>
                            {
                                yaoZaoshang.SetActive(false);
                            },3f);
                        }
                        else if (i == 1)
                        {
                            yaoZaoshang.transform.localPosition = new Vector3(489, -19, 0);
                            yaoZaoshang.SetActive(true);
                            yaoZaoshang.transform.DOLocalMove(new Vector3(0, 47, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                yaoZaoshang.transform.DOBlendableLocalRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoZaoshang.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                yaoZaoshang.SetActive(false);
                            }, 3f);
                        }
                        else if (i == 2)
                        {
                            yaoZaoshang.transform.localPosition = new Vector3(489, -242, 0);
                            yaoZaoshang.SetActive(true);
                            yaoZaoshang.transform.DOLocalMove(new Vector3(0, 47, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                yaoZaoshang.transform.DOBlendableLocalRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoZaoshang.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                yaoZaoshang.SetActive(false);
                            }, 3f);
                        }

                    }
                    else if (gameLayer == 2)
                    {
                        if (i == 0)
                        {
                            NoonMedicineEffect.transform.localPosition = new Vector3(473, 202, 0);
                            NoonMedicineEffect.SetActive(true);
                            NoonMedicineEffect.transform.DOLocalMove(new Vector3(-3, -10, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                NoonMedicineEffect.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.SetActive(false);
                            }, 3f);
                        }
                        else if (i == 1)
                        {
                            NoonMedicineEffect.transform.localPosition = new Vector3(489, -19, 0);
                            NoonMedicineEffect.SetActive(true);
                            NoonMedicineEffect.transform.DOLocalMove(new Vector3(-3, -10, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                NoonMedicineEffect.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.SetActive(false);
                            }, 3f);
                        }
                        else if (i == 2)
                        {
                            NoonMedicineEffect.transform.localPosition = new Vector3(489, -242, 0);
                            NoonMedicineEffect.SetActive(true);
                            NoonMedicineEffect.transform.DOLocalMove(new Vector3(-3, -10, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                NoonMedicineEffect.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                NoonMedicineEffect.SetActive(false);
                            }, 3f);
                        }

                    }
                    else if (gameLayer == 3)
                    {
                        if (i == 0)
                        {
                            yaoWanshang.transform.localPosition = new Vector3(473, 202, 0);
                            yaoWanshang.SetActive(true);
                            yaoWanshang.transform.DOLocalMove(new Vector3(-253 , -40, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                yaoWanshang.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoWanshang.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                yaoWanshang.SetActive(false);
                            }, 3f);
                        }
                        else if (i == 1)
                        {
                            yaoWanshang.transform.localPosition = new Vector3(489, -19, 0);
                            yaoWanshang.SetActive(true);
                            yaoWanshang.transform.DOLocalMove(new Vector3(-253, -40, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                yaoWanshang.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoWanshang.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                yaoWanshang.SetActive(false);
                            }, 3f);
                        }
                        else if (i == 2)
                        {
                            yaoWanshang.transform.localPosition = new Vector3(473, -242, 0);
                            yaoWanshang.SetActive(true);
                            yaoWanshang.transform.DOLocalMove(new Vector3(-253, -40, 0), 2f).SetEase(Ease.OutQuint);
                            DelayDo(() =>
                            {
                                yaoWanshang.transform.DOBlendableRotateBy(Vector3.forward * 730, 1f, RotateMode.LocalAxisAdd)
                                    .SetEase(Ease.Linear).SetLoops(3);
                                yaoWanshang.transform.DOScale(new Vector3(0, 0, 0), 1);
                            }, 2f);
                            DelayDo(() =>
                            {
                                yaoWanshang.SetActive(false);
                            }, 3f);
                        }
                    }
                }
            }

            // From here, times are relative to 2 s after the answer.
            DelayDo(() =>
            {
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    ReAnswer = false;
                }
                PlaySoundCorrect();

                var tp = ox_spine.transform.localPosition;

                // Same off-screen trick as the answer entrance: hidden for 0.1 s while the "O"
                // animation starts, then restored to tp.
                ox_spine.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                ox_spine.SetActive(true);
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                DelayDo(() =>
                {
                    ox_spine.transform.localPosition = tp;
                }, 0.1f);

                // Example: a correct round 3 outside PK mode gives 4 <= 3, so the panel and
                // answers stay on screen and NextGame then sends the score.
                if (isPKModel ||
                gameLayer + 1 <= 3)
                {
                    DelayDo(() =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItemDisappear");
                        // Answers play "xiaoshi" and are hidden a second later only outside PK
                        // mode and before the last round.
                        if (gameLayer + 1 <= 3 && !isPKModel)
                        {
                            foreach (var toshow in toShowList)
                            {
                                toshow.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                DelayDo(() =>
                                {
                                    toshow.SetActive(false);
                                }, 1f);
                            }
                        }
                    }, 0.7f);

                    DelayDo(() =>
                    {
                        // Slides the current round's panel back to x = -1200 over 1 second.
                        var go = MorningPanel;
                        if (gameLayer == 1)
                        {
                            go = MorningPanel;
                        }
                        else if (gameLayer == 2)
                        {
                            go = zhong;
                        }
                        else
                        {
                            go = NightPanel;
                        }

                        go.transform.DOLocalMove(new Vector3(-1200, 0, 0), 1).SetEase(Ease.OutQuint);
                    }, 1f);
                }
                // Runs at 2 s here, 4 s after the answer, after the panel has started to leave.
                DelayDo(() =>
                {
                    lastBG.transform.SetAsLastSibling();
                    var oM = lastBG.GetComponent<Image>().material;
                    oM.shader = s;
                    oM.SetFloat("open", 1);
                    oM.SetFloat("startTime", Time.time);
                    // Captured because NextGame below starts the next round, which reassigns
                    // lastBG before this delayed deactivation runs.
                    var g = lastBG;
                    DelayDo(() =>
                    {
                        g.SetActive(false);
                    }, 2f);
                    zaoDaan.transform.localScale = new Vector3(1, 1, 1);
                    wanDaan.transform.localScale = new Vector3(1, 1, 1);
                    zhongDaan.transform.localScale = new Vector3(1, 1, 1);
                    ox_spine.SetActive(false);
                    NextGame();
                }, 2f);
            }, 2f);
        }

        /// <summary>
        /// Destroys targetObj and creates an empty GameObject that is destroyed after 1 second;
        /// Unity performs both destructions after the current frame, not at once.
        /// </summary>
        public void DestroyILBehavior(MonoBehaviour targetObj)
        {
            var a = new GameObject();
            MonoBehaviour.Destroy(a, 1f);
            MonoBehaviour.Destroy(targetObj);
        }
        /// <summary>
        /// Failure sequence: stops the hint, records the loss (PK) or the error and retry flag
        /// (otherwise), plays the cross animation, and calls NextGame after 0.5 s.
        /// </summary>
        public void OnAnsError()
        {
            PauseTip();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }
            PlaySoundIncorrect();

            var tp = ox_spine.transform.localPosition;
            ox_spine.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            ox_spine.SetActive(true);
            // The cross hides itself when its "X" animation completes, rather than after a fixed
            // delay.
            ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += delegate
            {
                ox_spine.SetActive(false);
            };
            DelayDo(() =>
           {
               ox_spine.transform.localPosition = tp;
           }, 0.1f);
            DelayDo(() =>
            {
                NextGame();
            }, 0.5f);
        }

        /// <summary>
        /// Called by HightLightCurrentChoice on every highlight change; with these bodies empty,
        /// moving the highlight plays only the select effect from Update.
        /// </summary>
        public void PlaySoundZaoDaan()
        {
        }
        public void PlaySoundZhongDaan()
        {
        }

        public void PlaySoundWanDaan()
        {
        }

        /// <summary>
        /// Logs and plays the same title clip that ShowTitle plays.
        /// </summary>
        public void PlaySoundTip()
        {
            Debug.Log("GamePrimaryNameT7L4");
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT7L4");
        }

        public void PlaySoundCorrect()
        {
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
        }

        public void PlaySoundIncorrect()
        {
            SingletonMono<SoundMgr>.Instance.PlayError();
        }

        /// <summary>
        /// Decides PK mode and, in PK, stores this panel's round in pkRound. While the local flag
        /// is false the mode comes from DataMgr; any mode not listed falls through to false.
        /// </summary>
        private bool IsPKMode()
        {
            var isPK = false;
            if (isPK)
            {
                pkRound = 3;
                return true;
            }

            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Remembers each object's first-seen local position, so later calls reuse that position
        /// instead of wherever the object has moved.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// Adds a new DelayPlayer to g on every call and hands it the remembered position together
        /// with the action.
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            var dp = g.AddComponent<DelayPlayer>();

            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject, but without a remembered position; also adds a new
        /// DelayPlayer to g on each call.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            var dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Adds a new DelayPlayer to this panel's object on each call. The delay counts from the
        /// moment of the call, so nested calls add up: 2 s and then 2 s inside it gives 4 s.
        /// </summary>
        private DelayPlayer DelayDo(Action action, float v)
        {
            var dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        /// <summary>
        /// 析构
        /// </summary>
        protected override void OnDestroy()
        {
            // DOTween.KillAll stops every tween in the application, not only this panel's.
            base.OnDestroy();
            DOTween.KillAll();
        }

        /// <summary>
        /// Navigation targets per layer key; InitCursor registers the three answers under the
        /// current gameLayer.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Object currently highlighted; GetNextInputObject measures its search from here and
        /// returns it when nothing qualifies.
        /// </summary>
        GameObject lastCheck;

        /// <summary>
        /// Half-angle of the search cone in degrees; cos 60° = 0.5, so a target must lie within 60°
        /// of the pressed direction.
        /// </summary>
        float angleOfCheck = 60f;

        /// <summary>
        /// Stays -1 until SetDefaultInputObject runs; GetNextInputObject would throw on that
        /// missing key, which is why input is enabled only after the default is set.
        /// </summary>
        int currentLayer = -1;

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Creates the layer's list on first use and ignores an object that is already in it.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            var obj = inputLayerChecks[layer];
            if (!obj.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Selects the first layer whose list holds g; if none does, lastCheck and currentLayer
        /// keep their old values.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
        }

        /// <summary>
        /// Picks the nearest object within the cone around the pressed direction. Example with
        /// answers stacked at top, middle and bottom: from the top, Down has dot 1 for both others
        /// and the nearer middle wins; from the middle, Right gives dot 0 for both, which is below
        /// 0.5, so nothing changes.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);

            var layerList = inputLayerChecks[currentLayer];

            float cosTheta = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistanceSqrt = float.MaxValue;

            GameObject result = null;

            foreach (GameObject g in layerList)
            {
                if (g != lastCheck)
                {
                    var target = g.transform.position - lastCheck.transform.position;
                    // The name stands, but the value is the unit direction to the candidate; only
                    // target.sqrMagnitude below measures distance.
                    var distance = Vector3.Normalize(target);
                    var dot = Vector3.Dot(distance, inputDirection);

                    if (dot > cosTheta)
                    {
                        var distanceSqrt = target.sqrMagnitude;
                        if (distanceSqrt < minDistanceSqrt)
                        {
                            minDistanceSqrt = distanceSqrt;
                            result = g;
                        }
                    }
                }
            }

            // With no candidate the highlight stays put, and Update still re-highlights it and
            // plays the select effect.
            if (result != null)
            {
                lastCheck = result;
            }
            return lastCheck;
        }

    }
}
