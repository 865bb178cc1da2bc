/*
 * Runs a picture-matching mini-game on top of SolmeLiaCommonBase, with one round for each of up to
 * three picture sets (stage indices 0–2). In each round a target picture appears in a left cube
 * and four shuffled pictures appear in right cubes, and the player picks the match with the
 * pointer or with a keyboard or gamepad confirm key. StartGame plays a five-panel curtain opening.
 * GameCoroutine then brings in three Spine characters and, outside PK mode, a tutorial, before
 * RepeatGame sets up a round. A click locks input and flies the picked picture to the centre, and
 * DoAction compares the button's name with finalAnswer to branch into the right-answer or
 * wrong-answer sequence. A right answer advances the inherited gameIndex, and a wrong answer
 * replays the same round, while Update replays the spoken prompt after about 10 idle seconds.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;
using ETHotfix;
using UnityEngine.EventSystems;

namespace SolmeLia
{
    public class GamePrimaryT24L4 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Assigned in Start and null until then, so any caller reaching the game through it must
        /// run after Start.
        /// </summary>
        public static GamePrimaryT24L4 Instance = null;
        public GameObject shanping;
        public GameObject tiBan;
        public GameObject datu;
        public GameObject introduce;
        public GameObject mofang;
        public GameObject duicuo;
        /// <summary>
        /// Start adds OnBtnSelected and OnBtnDeSelected to these delegates; combining a handler
        /// into a null delegate field simply yields that handler.
        /// </summary>
        public SelectClickHandle selectClickHandle = null;
        public SelectClickHandle deSelectClickHandle = null;
        public GameObject finger;
        /// <summary>
        /// Answer buttons: RepeatGame renames the first four from the shuffled indices and
        /// registers OnBtnCicked on every entry, so at least four are required.
        /// </summary>
        public GameObject[] Buttons;
        public GameObject shushu;
        public GameObject hutao;
        public GameObject shexieguai;
        public GameObject timu;
        public GameObject stageOneGO;
        public GameObject stageTwoGO;
        public GameObject stageThreeGO;
        /// <summary>
        /// Curtain covering the scene at start: FadeMengBanAnim fades its own Image, and its
        /// children named "0" to "4" are the panels driven by MengKaiChangAnim.
        /// </summary>
        public GameObject mengban;
        /// <summary>
        /// Cached in Start; GameCoroutine checks it to skip the tutorial in PK mode, while the
        /// other methods read DataMgr directly.
        /// </summary>
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        private string[] stageOneKinds = new string[] { "food", "fruit", "shucai" };
        private string[] stageTwoKinds = new string[] { "gongju", "wenju", "chufang" };
        private string[] stageThreeKinds = new string[] { "feiqin", "twofeetAnim", "threefeetAnim" };
        /// <summary>
        /// Index (0–3) of the target picture stored as a string, set in RepeatGame and compared
        /// with the clicked button's name in DoAction.
        /// </summary>
        private string finalAnswer = string.Empty;
        /// <summary>
        /// Both flags are set back to true when a DOMyScale pulse completes.
        /// </summary>
        protected bool canAnim = true;
        protected bool doingAnim = true;
        private Tweener tXiNiu = null;
        private Tweener tXiongGuo = null;
        private Tweener t1 = null;
        /// <summary>
        /// Clip that Update replays as a prompt; it stays null until RepeatGame first plays
        /// "T24L4Introduce1".
        /// </summary>
        private string soundTempName = null;
        /// <summary>
        /// Seconds left before Update replays the prompt; RepeatGame resets it to 10, and DoAction
        /// pushes it far out once an answer is chosen.
        /// </summary>
        private float tipSoundTime = 10;
        /// <summary>
        /// Remembers whether the finger was visible when play paused, so that HideFinger can
        /// restore it on resume.
        /// </summary>
        private bool fingerState = false;

        /// <summary>
        /// Assigns the tick and cross shaders before base.Start runs, then hooks the selection
        /// delegates and loads the play info.
        /// </summary>
        protected override void Start()
        {
            currentMode = DataMgr.Instance.GamePlayMode;
            Transform transDui = this.duicuo.transform.Find("dui");
            Material dui = transDui.GetComponent<Image>().material;
            dui.shader = Shader.Find("UI/drawDui");
            Transform transCuUo = this.duicuo.transform.Find("cuo");
            Material cuo = transCuUo.GetComponent<Image>().material;
            cuo.shader = Shader.Find("UI/drawCuo");
            base.Start();
            Instance = this as GamePrimaryT24L4;
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }

        void OnBtnDeSelected(GameObject go)
        {

        }

        /// <summary>
        /// Takes the selected button's world position, then shifts 50 units right and 50 units down
        /// in local space, so the finger sits at the button's lower-right corner.
        /// </summary>
        void OnBtnSelected(GameObject go)
        {
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50f, -50f, 0f);
        }

        /// <summary>
        /// Grows each scale axis by 0.2 over 0.1 s, then returns to the captured scale over 0.1 s;
        /// for example (1,1,1) goes to (1.2,1.2,1.2) and back. When the sequence completes, canAnim
        /// and doingAnim become true.
        /// </summary>
        public virtual void DOMyScale(Transform trans)
        {
            Debug.Log("SelectBtn DOMyScale");
            Sequence seq = DOTween.Sequence();
            Vector3 temp = trans.localScale;
            Vector3 end = new Vector3(temp.x + 0.2f, temp.y + 0.2f, temp.z + 0.2f);
            Tweener t0 = trans.DOScale(end, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            Tweener t1 = trans.DOScale(temp, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            seq.OnComplete(() =>
            {
                doingAnim = true;
                canAnim = true;
            });
            seq.Append(t0).Append(t1);

        }

        /// <summary>
        /// A 0.001 s fade after a 4.2 s delay effectively hides the curtain backdrop at 4.2 s,
        /// which is the moment the panels from MengKaiChangAnim also disappear.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence seq = DOTween.Sequence();
            Tweener t0 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            seq.Append(t0);
        }

        /// <summary>
        /// Pause callback registered in StartGame. Passing true freezes game time and hides the
        /// finger, remembering whether it was shown; passing false restores time and shows the
        /// finger again only if it had been visible and is still hidden.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                fingerState = finger.activeSelf;
                if (fingerState)
                {
                    finger.SetActive(false);
                }
                // A timeScale of 0 stops scaled time, so WaitForSeconds in the running coroutines
                // and DOTween tweens on default settings hold until resume.
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
                if (fingerState && !finger.activeSelf)
                {
                    fingerState = false;
                    finger.SetActive(true);
                }
            }
        }
        /// <summary>
        /// Pause handling is registered before any timed animation starts. The 4.6 s delay before
        /// GameCoroutine leaves time for the 4.2 s curtain opening to finish.
        /// </summary>
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();

            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT24L4");
            // For every panel, the start delay plus the 2 s move plus the end delay totals 4.2 s
            // (panel 0: 0 + 2 + 2.2; panel 4: 1.6 + 2 + 0.6). The staggered panels therefore all
            // fade together, in step with FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0, 2f, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2f, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2f, 0.5f, 1.2f, 1.0f);
            MengKaiChangAnim(4, 1000, 0, 2f, 0.5f, 1.6f, 0.6f);
            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }

            // Lets Update begin accumulating timerCount for this play.
            readyCountTime = true;
            StartCoroutine(GameCoroutine(4.6f));
        }

        /// <summary>
        /// Waits delayTime plus 1 s, which is 5.6 s after StartGame, before the three characters
        /// move to local X 0. The coroutine takes no round number: it ends by starting RepeatGame
        /// with the inherited gameIndex field.
        /// </summary>
        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            yield return new WaitForSeconds(1);

            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4Run", true, 1f);
            shexieguai.transform.DOLocalMoveX(0, 2f);
            shexieguai.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", false);

            shushu.transform.DOLocalMoveX(0, 2f);
            shushu.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", false);

            hutao.transform.DOLocalMoveX(0, 2f);
            hutao.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "zou", false);

            // This wait matches the 2 s move, so the run clip stops as the characters arrive. Each
            // character then strikes a pose, and a looping idle is queued 1.5 s later.
            yield return new WaitForSeconds(2);
            SingletonMono<SoundMgr>.Instance.StopClip("T24L4Run");

            shushu.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pose", true);
            shushu.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4ShuShuPose");

            hutao.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pose", true);
            hutao.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4HuTaoPose");

            shexieguai.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pose", false);
            shexieguai.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4SheXieGuaiPose");

            yield return new WaitForSeconds(1.5f);

            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4EnterTitle");
            // Only non-PK play shows the title board and tutorial; in PK mode the round begins
            // right after the poses.
            if (currentMode != GamePlayModeEnum.Pk)
            {
                tiBan.transform.DOLocalMoveY(113, 2f);
                
                Debug.Log("currentMode: " + currentMode);
               
                yield return new WaitForSeconds(3);
                introduce.SetActive(true);
                Sequence seq = DOTween.Sequence();
                Tweener t1 = introduce.transform.Find("xuxian").GetComponent<Image>().DOFade(0, 0.8f);
                Tweener t2 = introduce.transform.Find("xuxian").GetComponent<Image>().DOFade(1, 0.8f);
                // SetLoops(-1) keeps the dashed line blinking indefinitely, fading out over 0.8 s
                // and back in over 0.8 s.
                seq.Append(t1).Append(t2).SetLoops(-1);
                introduce.transform.Find("jiantou/Left").gameObject.SetActive(true);
                introduce.transform.Find("jiantou/Left").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4Introduce0");
                yield return new WaitForSeconds(2f);
                introduce.transform.Find("jiantou/Right").gameObject.SetActive(true);
                introduce.transform.Find("jiantou/Right").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");

                yield return new WaitForSeconds(1.5f);

                Sequence seqScale = DOTween.Sequence();
                Tweener t1S = introduce.transform.Find("jiantou/Left").DOScale(0.8f, 0.8f);
                Tweener t2S = introduce.transform.Find("jiantou/Left").DOScale(1.0f, 0.8f);
                seqScale.Append(t1S).Append(t2S).SetLoops(-1);

                Sequence seqScale0 = DOTween.Sequence();
                Tweener t1S0 = introduce.transform.Find("jiantou/Right").DOScale(0.8f, 0.8f);
                Tweener t2S0 = introduce.transform.Find("jiantou/Right").DOScale(1.0f, 0.8f);
                seqScale0.Append(t1S0).Append(t2S0).SetLoops(-1);

                yield return new WaitForSeconds(4.5f);
                // Hiding the parent removes both pulsing arrows at once.
                introduce.transform.Find("jiantou").gameObject.SetActive(false);


                yield return new WaitForSeconds(1);
                // Five pairs of blocks appear 0.4 s apart, each pair with its entry animation and
                // a pop sound.
                introduce.transform.Find("fangkuai/Left/0").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Right/0").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Left/0").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                introduce.transform.Find("fangkuai/Right/0").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                yield return new WaitForSeconds(0.4f);
                introduce.transform.Find("fangkuai/Left/1").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Right/1").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Left/1").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                introduce.transform.Find("fangkuai/Right/1").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                yield return new WaitForSeconds(0.4f);
                introduce.transform.Find("fangkuai/Left/2").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Right/2").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Left/2").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                introduce.transform.Find("fangkuai/Right/2").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                yield return new WaitForSeconds(0.4f);
                introduce.transform.Find("fangkuai/Left/3").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Right/3").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Left/3").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                introduce.transform.Find("fangkuai/Right/3").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                yield return new WaitForSeconds(0.4f);
                introduce.transform.Find("fangkuai/Left/4").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Right/4").gameObject.SetActive(true);
                introduce.transform.Find("fangkuai/Left/4").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                introduce.transform.Find("fangkuai/Right/4").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
                
                yield return new WaitForSeconds(3.2f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4EnterTitle");
                // The board slides back up to Y 900 before the blocks are hidden and the first
                // round begins.
                tiBan.transform.DOLocalMoveY(900,1);

                yield return new WaitForSeconds(1f);
                introduce.transform.Find("fangkuai").gameObject.SetActive(false);
              
            }
            // Passing false means the round opens with the title sound.
            StartCoroutine(RepeatGame(gameIndex, false));
        }

        public override void DoWrongTip()
        {

        }

        public override void PlayTipVoice()
        {
        }

        /// <summary>
        /// Moves the panel child named whichOne to local Y end over startDuration with an elastic
        /// ease, after startDelay. It then appends a near-instant fade of that child's Image,
        /// delayed by endDelay. times sets the loop count of both tweens.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence seq = DOTween.Sequence();
            Tweener t0 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener t1 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            seq.Append(t0).Append(t1);
        }

        /// <summary>
        /// Sets up one round for the picture set at gameIndex: it resets layering and cubes, picks
        /// a random target, fills the four choices and opens input. wrongRepeat is true for a retry
        /// after a wrong answer, which skips the title sound.
        /// </summary>
        IEnumerator RepeatGame(int gameIndex,bool wrongRepeat)
        {   
            shanping.SetActive(false);
            // Restores the default overlap order, because DoWrongAnswerAnim may reorder these
            // siblings; in Unity UI, later siblings draw on top.
            shexieguai.transform.SetSiblingIndex(3);
            shushu.transform.SetSiblingIndex(4);
            hutao.transform.SetSiblingIndex(5);
            // All cubes are hidden first, so the SetActive(true) calls below re-enable them for
            // each round before their entry animations are set.
            if (mofang.transform.Find("Left/mofang").gameObject.activeSelf)
            {
                mofang.transform.Find("Left/mofang").gameObject.SetActive(false);
            }
            for (int i = 0; i < 4; i++)
            {
                    if (mofang.transform.Find("Right/" + i + "/mofang").gameObject.activeSelf)
                    {
                        mofang.transform.Find("Right/" + i + "/mofang").gameObject.SetActive(false);
                    }
                }


            datu.SetActive(false);
            tiBan.transform.DOLocalMoveY(113, 1f);
            if (!wrongRepeat)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4EnterTitle");
            }
            yield return new WaitForSeconds(1.2f);
            // Starts the prompt only if it is not already playing, and stores its name so Update
            // can replay it.
            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T24L4Introduce1"))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4Introduce1", false, 1f);
                soundTempName = "T24L4Introduce1";
            }

            mofang.SetActive(true);
            mofang.transform.Find("Left/mofang").gameObject.SetActive(true);
            for (int i = 0; i < 4; i++)
            {
                    if (!mofang.transform.Find("Right/" + i + "/mofang").gameObject.activeSelf)
                    {
                        mofang.transform.Find("Right/" + i + "/mofang").gameObject.SetActive(true);
                    }
                }


            // Integer Random.Range excludes the maximum, so the target index is 0 to 3.
            int tempAnswer = Random.Range(0, 4);
            finalAnswer = tempAnswer + string.Empty;
            GameObject goPic = null;

            // Only 0, 1 and 2 map to a picture set, and goPic is used immediately after, so
            // gameIndex must be in that range.
            switch (gameIndex)
            {
                case 0:
                    goPic = stageOneGO;
                    break;
                case 1:
                    goPic = stageTwoGO;
                    break;
                case 2:
                    goPic = stageThreeGO;
                    break;
            }

            // The left cube shows child tempAnswer of the chosen set; a target of 2, for example,
            // shows the set's third picture.
            mofang.transform.Find("Left/mofang/bone").GetComponent<Image>().sprite = goPic.transform.GetChild(tempAnswer).GetComponent<Image>().sprite;
            mofang.transform.Find("Left/mofang").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
            Debug.Log("finalAnswer: " + finalAnswer);
            // Slot i shows child randomPos[i] of the set, and both Buttons[i] and that slot's
            // picture are renamed to that index. A click is matched to its slot by name, and it
            // counts as correct only when that index equals finalAnswer.
            int[] randomPos = GetRandomRange(4, 0, 4);
            for (int i = 0; i < 4; i++)
            {
                Debug.Log("mofang: " + i + "  --> " + randomPos[i]);
                mofang.transform.Find("Right/" + i + "/mofang").GetChild(0).GetComponent<Image>().sprite = goPic.transform.GetChild(randomPos[i]).GetComponent<Image>().sprite;
                mofang.transform.Find("Right/"+ i + "/mofang").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                Buttons[i].transform.name = randomPos[i] + string.Empty;
                mofang.transform.Find("Right/" + i + "/mofang").GetChild(0).transform.name = randomPos[i] + string.Empty;
               
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4PopSound");
            // Re-enables the input that OnBtnCicked disabled.
            transform.GetComponent<CanvasGroup>().interactable = true;
            finger.SetActive(true);
           
            for (int j = 0; j < Buttons.Length; j++)
            {
                // Handlers are added each round; the right-answer path clears them with
                // RemoveAllEventHandle before the next round is set up.
                Buttons[j].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            Buttons[0].GetComponent<SelectBtn>().Select();
            // Restarts the 10 s countdown for replaying the prompt.
            tipSoundTime = 10f;
        }

        /// <summary>
        /// The first 3 s cover the picked picture flying in and flipping. After that the tick
        /// plays, and a random hero (who 0 is shushu, 1 is hutao) uses skill 1 or 2 on shexieguai.
        /// </summary>
        IEnumerator DoAnswerRightAnim()
        {
            yield return new WaitForSeconds(3f);
            if (gameIndex <= 2)
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlaySoundWin();
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            }
            duicuo.GetComponent<Animator>().Play("dui");
            yield return new WaitForSeconds(1f);

            int who = Random.Range(0, 2);
            // Random.Range(1, 3) yields 1 or 2, which becomes the suffix of the attack animation
            // name, e.g. "gongji2".
            int jineng = Random.Range(1, 3);
            if (who == 0)
            {
                if (jineng == 1)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4ShuShuJiGuang");
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4ShuShuZiDan");
                }
                shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji" + jineng, false);
                shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
            }
            else
            {
            
                if (jineng == 1)
                {

                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4HuTaoFeiBiao");
                    
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji" + jineng, false);
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
                }
                else
                {
                    
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4HuTaoFeiShen");
                    
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "gongji" + jineng, false);
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 2f);
                }
            }

            // The hit delay depends on the attack: skill 2 waits 0.8 s for shushu or 1.5 s for
            // hutao, and skill 1 waits 0.5 s, so the monster's hit reaction follows each attack.
            if (jineng == 2)
            {
                if (who == 0)
                {
                    yield return new WaitForSeconds(0.8f);
                }
                else
                {
                    yield return new WaitForSeconds(1.5f);
                }
            }
            else
            {
                yield return new WaitForSeconds(0.5f);
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4SheXieGuaiHeart");
            shexieguai.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
            shexieguai.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 0.7f);

            yield return new WaitForSeconds(3f);
            // Counts the right answer and clears the button handlers before the next round
            // registers new ones.
            currectCount++;
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            
            // For example, a right answer while gameIndex is 2 raises it to 3, which ends the
            // game, or in PK mode hands over, instead of starting another round.
            gameIndex++;
            if (gameIndex <= 2)
            {
                tiBan.transform.DOLocalMoveY(900, 1f);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4EnterTitle");
                yield return new WaitForSeconds(1f);
                // In PK mode every right answer hands over to DelayPKGame instead of starting the
                // next round here.
                if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {

                    StartCoroutine(DelayPKGame());
                }
                else
                {
                    StartCoroutine(RepeatGame(gameIndex,false));
                }

            }
            else if (gameIndex > 2)
            {
                if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                else
                {
                    yield return new WaitForSeconds(2f);
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Counts the error immediately. After the 3 s fly-in it shows the cross, has shexieguai
        /// attack with one of three skills, and replays the same round as a retry.
        /// </summary>
        IEnumerator DoWrongAnswerAnim()
        {
            errorCount++;

            yield return new WaitForSeconds(3f);
            SingletonMono<SoundMgr>.Instance.PlayError();
            SingletonMono<SoundMgr>.Instance.PlayEffectError();
            duicuo.GetComponent<Animator>().Play("cuo");

            yield return new WaitForSeconds(2f);
            // jineng (0–2) picks the skill name; 1, for example, gives "gongji_hutao". who (0 is
            // shushu, 1 is hutao) picks which hero reacts and is drawn separately from the skill.
            int jineng = Random.Range(0, 3);
            int who = Random.Range(0, 2);
            string[] names = new string[] { "shushu", "hutao", "duye" };

            string skillName = "gongji_" + names[jineng];
            // Sibling order decides the overlap. For shushu's skill the monster draws above shushu
            // but below hutao, and for hutao's skill it draws above both. The duye skill keeps the
            // order set by RepeatGame and adds its own sound.
            if (names[jineng] == "shushu")
            {
                shushu.transform.SetSiblingIndex(3);
                shexieguai.transform.SetSiblingIndex(4);
                hutao.transform.SetSiblingIndex(5);

            }
            else if (names[jineng] == "hutao")
            {
                shushu.transform.SetSiblingIndex(3);
                hutao.transform.SetSiblingIndex(4);
                shexieguai.transform.SetSiblingIndex(5);

            }
            else if (names[jineng] == "duye")
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L4DuYe");

            }
            shexieguai.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, skillName, false);
            shexieguai.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
            yield return new WaitForSeconds(0.5f);
            shanping.SetActive(true);
            // Restarts the first two DOTweenAnimation components on the flash object, so that
            // object needs at least two of them.
            DOTweenAnimation[] animsDo = shanping.GetComponents<DOTweenAnimation>();
            for (int i = 0;i < 2; i++)
            {
                animsDo[i].DORestart();
            }

            // The duye skill (index 2) triggers the "beigongji2" reaction; the other two skills
            // use "beigongji1".
            if (jineng == 2)
            {

                if (who == 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4ShuShuHeart");
                    shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji2", false);
                    shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4HuTaoHeart");
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji2", false);
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
                }
            }
            else
            {
              
                if (who == 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4ShuShuHeart");
                    shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji1", false);
                    shushu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L4HuTaoHeart");
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji1", false);
                    hutao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddAnimation(0, "daiji", true, 1.5f);
                }
            }
            yield return new WaitForSeconds(2f);
            // Retries the same gameIndex with wrongRepeat set to true. DelayQuitePKGame runs
            // alongside and, only in PK mode, ends the game as a loss 1.2 s later.
            StartCoroutine(RepeatGame(gameIndex,true));
            StartCoroutine(DelayQuitePKGame());
        }
        
        /// <summary>
        /// Waits 2 s, covering the 1 s fly-in started by OnBtnCicked plus a pause, and then flips
        /// the picture 180° around Y. It judges the answer by comparing the clicked button's name,
        /// a 0–3 index set in RepeatGame, with finalAnswer.
        /// </summary>
        IEnumerator DoAction(GameObject go)
        {
            yield return new WaitForSeconds(2f);
            datu.transform.DOLocalRotate(Vector3.up * 180, 1f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L4MoFangXuanZhuan");

            finger.SetActive(false);
            // 0x10000000 seconds (268,435,456) keeps Update from replaying the prompt while the
            // result plays; RepeatGame sets the countdown back to 10.
            tipSoundTime = 0x10000000;
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                Debug.Log("回答正确");
                // Only a right answer stops the prompt; after a wrong answer it keeps playing
                // while the round repeats.
                SingletonMono<SoundMgr>.Instance.StopClip(soundTempName);
                StartCoroutine(DoAnswerRightAnim());
            }
            else
            {
                Debug.Log("回答错误");
                StartCoroutine(DoWrongAnswerAnim());
            }
        }

        /// <summary>
        /// Locks input at once, so no second choice can be made until RepeatGame re-enables it. It
        /// then finds the slot whose picture carries the clicked name and animates a copy of that
        /// picture as datu.
        /// </summary>
        void OnBtnCicked(GameObject go)
        {
            transform.GetComponent<CanvasGroup>().interactable = false;
            Debug.Log(go.name);
            for (int i = 0; i < 4; i++)
            {
                string names = mofang.transform.Find("Right/" + i + "/mofang").GetChild(0).transform.name;
                if (names.Equals(go.name))
                {
                    mofang.transform.Find("Right/" + i + "/mofang").gameObject.SetActive(false);
                    // datu starts at the slot's position at half size, with its rotation reset to
                    // undo the previous flip. It then moves to (175, 0, 0) and grows to full scale
                    // over 1 s.
                    Vector3 pos = mofang.transform.Find("Right/" + i).localPosition;
                    datu.GetComponent<Image>().sprite = mofang.transform.Find("Right/" + i + "/mofang/" + go.name).GetComponent<Image>().sprite;
                    datu.transform.localPosition = pos;
                    datu.transform.localScale = Vector3.one * 0.5f;
                    datu.transform.DOLocalRotate(Vector3.zero, 0.0001f);
                    datu.SetActive(true);
                    datu.transform.DOLocalMove(Vector3.right * 175, 1f);
                    datu.transform.DOScale(Vector3.one, 1f);
                }
            }
            StartCoroutine(DoAction(go));
        }

        void Update()
        {
            // While paused, timers and confirm keys are skipped entirely.
            if (GetPause())
            {
                return;
            }
            // When the countdown reaches zero, the prompt is replayed if it is silent. Once the
            // clip reports as playing, the countdown resets to 10 s, so repeats come about 10 s
            // apart.
            tipSoundTime -= Time.deltaTime;
            if (tipSoundTime <= 0)
            {
                if (soundTempName != null)
                {
                    if (!SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName))
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip(soundTempName);
                    }
                    else
                    {
                        tipSoundTime = 10;
                    }
                }
            }

            
            //下面是答错过后还没有选择其它答案滴提示音
            if (isTips)
            {
                // Calls DoWrongTip every 10 s while isTips is set; DoWrongTip has no body in this
                // class.
                canWrongAnswerTip -= Time.deltaTime;
                if (canWrongAnswerTip <= 0)
                {
                    canWrongAnswerTip = 10f;
                    DoWrongTip();
                }
            }
            if (readyCountTime)
            {
                // Accumulates play time once StartGame has set readyCountTime.
                timerCount += Time.deltaTime;
            }
          
            // Space, Return, keypad Enter and gamepad button 0 click the currently selected
            // SelectBtn. This happens only while the CanvasGroup allows input, so these keys obey
            // the same lock as pointer clicks. Each press also restarts the wrong-answer tip
            // timer.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                GameObject go = EventSystem.current.currentSelectedGameObject;
                if (go != null)
                {
                    if (!GetComponent<CanvasGroup>().interactable)
                    {
                        return;
                    }
                    SelectBtn btn = go.GetComponent<SelectBtn>();
                    if (btn != null)
                    {
                        canWrongAnswerTip = 10f;
                        btn.OnClick();          
                    }
                }

            }

        }

        /// <summary>
        /// Started after every wrong answer. Only in PK mode does it, 1.2 s later, stop all clips
        /// and report a loss to PkQuestionMgr.
        /// </summary>
        private IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
    }
}
