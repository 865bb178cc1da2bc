/*
 * Runs a ten-sector prize wheel bought with coins. A click deducts 50 coins, Lotto draws a prize
 * index, and GetTartgetAngle turns it into an angle two or three full turns ahead, which Roll
 * eases the wheel towards every frame. When the wheel stops, GetLotto reads the prize type for
 * that index from the lottery JSON and pushes the Award panel with a key, an amount and display
 * text. isStart blocks new spins until the current one ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
    public class LotteryPanel : BasePanel
    {

        public Transform finger;

        public Button startBtn;

        public Transform turnTable;

        /// <summary>
        /// Set by a paid click and cleared by Roll when the wheel stops; it also gates Roll itself.
        /// </summary>
        private bool isStart = false;

        /// <summary>
        /// Eased angle in degrees, reset to 0 after every spin so the next spin eases up from zero.
        /// </summary>
        private float currentAngle = 0;
        //获奖索引
        private int selectIndex;    

        /// <summary>
        /// Holds the last drawn target; Roll ignores it while isStart is false.
        /// </summary>
        int targetAngle = 360;

        const int cost = 50;

        public Transform effect;

        /// <summary>
        /// Member names must match the type strings in the lottery JSON, because GetLotto parses
        /// them by name.
        /// </summary>
        enum LottoType
        {
            none = 0,
            pho = 1,
            coin = 2,
            tool = 3
        }

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            startBtn.onClick.AddListener(OnStartBtnClick);

            ParticleSystem[] psArray = effect.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in psArray)
            {
                // Every child particle renderer is switched to the mobile additive shader.
                ps.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            }
        }

        void OnStartBtnClick()
        {
            if (isStart) return;

            // Coins are checked and spent before the draw, so a refused click costs nothing.
            if (DataMgr.Instance.Coin < cost)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "金币不足，请通过完成学习任务或者智力PK，获取金币");
                return;
            }
            DataMgr.Instance.AddCoin(-cost);
            isStart = true;
            //目标角度
            targetAngle = GetTartgetAngle(this.Lotto());
            SingletonMono<SoundMgr>.Instance.PlayClip("EffectLottoTable", true);
        }

        void GetLotto(int index)
        {
            string lottoType = BaseJson<LottoJsonMgr, Lotto>.Instance.GetType(index);
            // Enum.Parse throws for any type string that is not one of the four names.
            LottoType type = (LottoType)System.Enum.Parse(typeof(LottoType), lottoType);
            string key = null;
            int value = 0;
            string valueNum = null;
            switch (type)
            {
                case LottoType.pho:
                    List<int> payHeadIdList = BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetPayHeadIdList();
                    // Random.Range with ints excludes the upper bound, so any list index can be
                    // picked; the list must not be empty.
                    int headIndex=UnityEngine.Random.Range(0, payHeadIdList.Count);
                    int headId = payHeadIdList[headIndex];
                    Debuger.Log("获得头像奖励：" +headId);
                    key = "head";
                    value = headId;
                    valueNum = "+"+ BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadNameById(headId);
                    break;
                case LottoType.coin:
                    int coinNum = 0;
                    try
                    {
                        coinNum = System.Convert.ToInt32(BaseJson<LottoJsonMgr, Lotto>.Instance.GetOperation(index));
                    }
                    catch (System.Exception)
                    {

                        throw;
                    }
                    Debuger.Log("获得金币奖励：" + coinNum);
                    key = "coin";
                    value = coinNum;
                    valueNum = "+" + coinNum;
                    break;
                case LottoType.tool:
                    // An operation matching none of the three names leaves key null while value
                    // stays 1.
                    if (BaseJson<LottoJsonMgr, Lotto>.Instance.GetOperation(index) == "strengthen")
                    {
                        Debuger.Log("获得道具脑力加倍奖励");
                        key = "strenghthen";
                    }
                    else if (BaseJson<LottoJsonMgr, Lotto>.Instance.GetOperation(index) == "tips")
                    {
                        Debuger.Log("获得道具提示奖励");
                        key = "tips";
                    }
                    else if (BaseJson<LottoJsonMgr, Lotto>.Instance.GetOperation(index) == "protect")
                    {
                        Debuger.Log("获得道具免扣脑力奖励");
                        key = "protect";
                    }
                    value = 1;
                    valueNum = "+1";
                    break;
                case LottoType.none:
                    Debuger.Log("谢谢惠顾！");
                    key = "none";
                    // The value -1 and empty text mark the no-prize case for the Award panel.
                    value = -1;
                    valueNum = string.Empty;
                    break;
                default:
                    break;
            }
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Award, false, key, value, valueNum);
        }

        int Lotto()
        {
            int result = 0;
            // Draws 0 to 99; the first index whose GetRateSum exceeds the draw wins, so for sums
            // 30, 70, 100 a draw of 45 picks index 1. If no sum exceeds the draw, index 0 is used.
            int num = UnityEngine.Random.Range(0, 100);
            for (int i = 0; i < BaseJson<LottoJsonMgr, Lotto>.Instance.GetCount(); i++)
            {
                if (num < BaseJson<LottoJsonMgr, Lotto>.Instance.GetRateSum(i))
                {
                    result = i;
                    break;
                }
            }
            selectIndex = result;
            return result;
        }

        int GetTartgetAngle(int index)
        {
            // Each index owns a 36-degree sector: index 3 spans 108 to 143, and adding 720 or 1080
            // (num is 2 or 3) gives, for example, 720 + 120 = 840.
            int min = index * 36;
            int max = (index + 1) * 36;
            int num = UnityEngine.Random.Range(2,4);
            int result = 360 * num + UnityEngine.Random.Range(min, max);
            return result;
        }

        void Roll(float target)
        {
            if (!isStart)
            {
                return;
            }
            // Moves a deltaTime fraction of the remaining gap each frame, so the wheel slows as it
            // nears the target.
            currentAngle = Mathf.Lerp(currentAngle, target, Time.deltaTime);
            // Within one degree the wheel snaps to target mod 360, so 840 is shown as -120; it
            // then stops the sound and hands out the prize.
            if (Mathf.Abs(currentAngle-target)<1)
            {
                turnTable.transform.localEulerAngles = new Vector3(0, 0, -1 * (target % 360));
                currentAngle = 0;
                isStart = false;
                SingletonMono<SoundMgr>.Instance.StopClip("EffectLottoTable");
                GetLotto(selectIndex);
            }
            else
            {
                turnTable.transform.localEulerAngles = new Vector3(0, 0, -1 * currentAngle % 360);
            }
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            startBtn.Select();
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayClip("SoundLotto", false, 1);
            WebMgr.AddAccessLog(LogPnlName.draw_column, "column");//摇奖机
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            startBtn.Select();
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        void Update()
        {
            if (!canvasGroup.interactable) return;

            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            // Roll runs every frame but does nothing unless a spin is active.
            Roll(targetAngle);
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
    }
}
