/*
 * Sequences a level's opening. Init records the unit and level and clears the previous round.
 * StartPlayIntroduceSound starts the voice. IntroduceUpdate, called by the game each frame, raises
 * IsStart once the voice has stopped playing. Init has to run first because it builds the sound
 * name that IntroduceUpdate checks.
 */
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 游戏开场介绍：标题隐藏后播放本关的介绍语音，语音播完把 IsStart 置为 true，
    /// 游戏在 Update 里看到 IsStart 就出题，并自己把它清回 false
    /// </summary>
    public class IntroduceMgr : SingletonMono<IntroduceMgr>
    {
        /// <summary>
        /// 一次性的开始信号，由游戏读取后清除
        /// </summary>
        public bool IsStart;

        private int unit = 1;
        private int level = 1;
        private StageTypeEnum stage = StageTypeEnum.Primary;
        private string introduceName = string.Empty;

        private bool isPlayingIntroduce;
        private float playIntroduceTimer;
        //语音开始播放后至少等待的时间，防止声音还没加载就判断为播完
        private const float minIntroduceTime = 0.5f;

        /// <summary>
        /// 进入游戏时调用，记下单元和关卡，清除上一局的状态
        /// </summary>
        public void Init(int unit, int level)
        {
            this.unit = unit;
            this.level = level;
            // The stage is always reset to Primary, whatever was played before.
            this.stage = StageTypeEnum.Primary;
            IsStart = false;
            isPlayingIntroduce = false;
            playIntroduceTimer = 0;
            // 例如 1单元3关：primaryintroducet1l3
            introduceName = "primaryintroducet" + unit + "l" + level;
        }

        /// <summary>
        /// 开场标题隐藏后调用，开始播放介绍语音
        /// </summary>
        public void StartPlayIntroduceSound()
        {
            Debug.Log("IntroduceMgr-StartPlayIntroduceSound:" + introduceName);
            SingletonMono<SoundMgr>.Instance.PlayIntroduceSound(stage, unit, level);
            isPlayingIntroduce = true;
            playIntroduceTimer = 0;
        }

        /// <summary>
        /// 游戏每帧调用（暂停时不调用，介绍等待也跟着暂停）：介绍语音播完后发出开始信号
        /// </summary>
        public void IntroduceUpdate()
        {
            if (!isPlayingIntroduce)
            {
                return;
            }
            playIntroduceTimer += Time.deltaTime;
            // For example, after 0.3 s it keeps waiting; from 0.5 s on it checks every frame
            // whether the clip is still playing.
            if (playIntroduceTimer < minIntroduceTime)
            {
                return;
            }
            // Completion is judged by name, so introduceName has to match the name under which
            // SoundMgr plays the clip.
            if (!SingletonMono<SoundMgr>.Instance.isPlaying(introduceName))
            {
                isPlayingIntroduce = false;
                playIntroduceTimer = 0;
                IsStart = true;
            }
        }
    }
}
