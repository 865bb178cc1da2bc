/*
 * Runs a three-stage underwater level. It shows the title, activates the scene for the current
 * stage, resets the bars, end trigger, player and camera, then opens control after two seconds.
 * While control is open, FixedUpdate drains oxygen and moves the player on each physics step.
 * GameSucess advances the stage, while OxygenOver and EnegyOver both lead to GameFaile, which
 * replays the same stage. NpcPlayer and UICtrl call back through the static Instance.
 */
using System.Collections.Generic;
using ObteNor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using ETHotfix;

namespace GamePrimaryT23L2
{
    //关卡入口
    public class GamePrimaryT23L2 : GamePrimary
    {
        public static GamePrimaryT23L2 Instance;
        /// <summary>
        /// Zero-based stage index. It selects the active entry in levelScene and the values in
        /// Init, and reaching 3 ends the game.
        /// </summary>
        private int currentLevel;
        public UICtrl uiCtrl;
        //游戏物体
        public GameObject game2d;
        public NpcPlayer player;
        public GameraCtrl cameraCtrl;
        public EndCtrl endCtrl;
        public BoxCollider2D start;
        public List<GameObject> levelScene;

        private void Awake()
        {
            Instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // OnStart detaches game2d from this object, so destroying this object would not take
            // it along; it is destroyed here explicitly.
            Destroy(game2d);
            Instance = null;
        }

        protected override void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            SingletonMono<SoundMgr>.Instance.PlayClip("T23L2HaiDiPaoPao", true, 0.6f);
            currentLevel = GetSubjectIndex() - 1;
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                // In Pk mode the stage scene is shown before the title, so the right stage is
                // visible behind it; FrushLevel sets it again afterwards.
                InitScene();
            }
            game2d.transform.SetParent(null);
            ShowTitle(23, 2, () => 
            {
                FrushLevel();
                this.isStartPause = true;
            }, 5f);
        }

        private void FrushLevel()
        {
            this.start.enabled = false;
            InitScene();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT23L2", false, 1f);
            Init();
        }

        private void InitScene()
        {
            for (int i = 0; i < this.levelScene.Count; i++)
            {
                if (i == this.currentLevel)
                {
                    this.levelScene[i].SetActive(true);
                }
                else
                {
                    this.levelScene[i].SetActive(false);
                }
            }
        }

        private void Init()
        {
            int playerHp = 60;
            int oxygenNumber = 50;
            // Stages 0, 1 and 2 give 60, 50 and 40, and any other index keeps 60. This value goes
            // to UICtrl.Init as its oxygen drain time, so later stages empty the oxygen bar
            // faster: 40 seconds instead of 60. oxygenNumber goes in as the damage scale.
            switch (this.currentLevel)
            {
                case 0:
                    playerHp = 60;
                    break;
                case 1:
                    playerHp = 50;
                    break;
                case 2:
                    playerHp = 40;
                    break;
            }
            //UI回调
            uiCtrl.Init(playerHp, oxygenNumber);
            endCtrl.Init();
            //玩家回调
            player.Init();
            //相机回调
            cameraCtrl.Init();
            //开始游戏
            Delay(2f, OpenCtrl);
        }

        /// <summary>
        /// 没氧气
        /// </summary>
        public void OxygenOver()
        {
            GameFaile();
        }

        /// <summary>
        /// 死亡
        /// </summary>
        public void EnegyOver()
        {
            GameFaile();
        }

        /// <summary>
        /// 游戏胜利
        /// </summary>
        public void GameSucess()
        {
            Debug.Log("通过成功");
            CloseCtrl();
            currectCount++;
            // The stage is advanced before the delays, so the later check and FrushLevel already
            // use the next stage.
            currentLevel++;
            Delay(1f, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                PlayOXSpine(0);
                Delay(2f, () =>
                {
                    // When JudgePK returns true nothing more runs here. Otherwise stage 3 finishes
                    // the game and earlier stages load the next one.
                    if (!JudgePK(false))
                    {
                        if (currentLevel >= 3)
                        {
                            Success();
                        }
                        else
                        {
                            FrushLevel();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// 游戏完成
        /// </summary>
        private void Success()
        {
            SendScore();
        }

        /// <summary>
        /// 游戏结束++
        /// </summary>
        private void GameFaile()
        {
            // Unlike GameSucess, this leaves currentLevel unchanged, so FrushLevel replays the
            // same stage after the death animation and four seconds of feedback.
            CloseCtrl();
            player.Die();
            Delay(2f, () => 
            {
                errorCount++;
                SingletonMono<SoundMgr>.Instance.PlayError();
                PlayOXSpine(1);
                Delay(2f, () =>
                {
                    if (!JudgePK(false))
                    {
                        FrushLevel();
                    }
                });
            });
        }

        public override void OpenCtrl()
        {
            base.OpenCtrl();
            start.enabled = true;
        }

        public override void GameUpdate()
        {
        }

        private void FixedUpdate()
        {
            // Oxygen neither drains nor does the player move while DragMask is active.
            if (DragMask.gameObject.activeSelf)
            {
                return;
            }
            uiCtrl.UpdateRecudeOxygen();
            player.Move();
        }
    }
}
