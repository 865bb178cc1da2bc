/*
 * Game panel that starts and drives the cloud game. Start plays the BGM, registers
 * GameOverSendScore with GameMgr and gives GameMgr this panel. A frame later it shows the title,
 * and when that finishes it starts round 1, or the Pk round index in Pk mode. Update adds to
 * timerCount and calls GameMgr's spawn and countdown on each unpaused frame, while GameMgr calls
 * AddCurrect and AddError to record results.
 */
using ETHotfix;
using GameT12L4;
using UnityEngine;

namespace SolmeLia
{
    public class GamePrimaryT12L4 : GameBasePanel

    {
        protected override void Start()
        {
            base.Start();
            //背景音效
            SoundMgr.Instance.PlayGameBGM();
           
            SingletonMono<GameMgr>.Instance.RegisterSenfScoreEvent(GameOverSendScore);
            SingletonMono<GameMgr>.Instance.SetGamePnl(this);
            SingletonMono<GameTool>.Instance.DelayFrame(() =>
            {
                SingletonMono<GameUI>.Instance.ShowTitle(() =>
                {
                    // The title callback can run after this panel is destroyed, and Unity's null
                    // check then skips starting the game.
                    if (null == this)
                    {
                        return;
                    }

                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<GameMgr>.Instance.subjectIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();

                    }
                    else
                    {
                        SingletonMono<GameMgr>.Instance.subjectIndex = 1;
                    }
                    SingletonMono<GameMgr>.Instance.StartGame(SingletonMono<GameMgr>.Instance.subjectIndex);

                   
                });
            });
        }
        public void AddCurrect()
        {
            currectCount++;
            Debuger.Log("currectCount:" + currectCount);
        }
        public void AddError()
        {
            errorCount++;
            Debuger.Log("errorCount:" + errorCount);
        }
        // Update is called once per frame
        void Update()
        {
            if (GetPause())
            {
                return;
            }
            timerCount += Time.deltaTime;
            SingletonMono<GameMgr>.Instance.CreatingClouds();
            SingletonMono<GameMgr>.Instance.TimeCounting();


        }
    }
}
