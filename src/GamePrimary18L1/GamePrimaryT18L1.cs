/*
 * Runs the level's round loop through a static Instance, set in Awake and cleared in OnDestroy.
 * OnStart keeps the player hidden until the title ends. FrushLevel then gets the numbers for the
 * current level from QuestionPanel, gives one to each enemy, and two seconds later GameStart sets
 * them walking and opens control. Enemy buttons (OnClick) or keys (CtrlPlayer) move the player
 * between rows or attack. GameSuccess and GameFail score the round and check JudgePK, then load
 * the next level, reload the same one, or end the game after the third level.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;
namespace GamePrimary18L1
{
    public class GamePrimaryT18L1 : GamePrimary
    {
        public GameObject Particle;

        public Transform[] PlayPos;

        /// <summary>
        /// Zero-based: it starts at GetSubjectIndex() - 1, and the game ends once it passes 2.
        /// </summary>
        private int currentLevel;

        public Enemy[] enemies;

        /// <summary>
        /// Read by Enemy and GameTrigger. FrushLevel clears it each round; this class never sets it
        /// to true.
        /// </summary>
        public bool isAnswerRight;

        public bool isFail;

        /// <summary>
        /// Incremented by Enemy.Dead and reset to zero by each Enemy.ShowNumber.
        /// </summary>
        public int DeadNumber;

        public static GamePrimaryT18L1 Instance;

        private bool isSuccess;

        protected override void OnStart()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            Debug.Log(NPCPlayer.Instance.gameObject);
            NPCPlayer.Instance.gameObject.SetActive(false);
            currentLevel = GetSubjectIndex() - 1;
            // After the title, the player is shown with its entrance animation, and the first
            // level loads two seconds later.
            ShowTitle(18, 1, () =>
            {
                NPCPlayer.Instance.gameObject.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L1Walk", false);
                NPCPlayer.Instance.PlaySpine(NPCPlayer.SpineName.ruchang);
                Delay(2f, FrushLevel);
            },5f);
        }

        public void OnClick(int index)
        {
            // Clicking the row the player is already on attacks. Clicking any other row moves the
            // player there.
            if (index == NPCPlayer.Instance.index)
            {
                Attack();
            }
            else
            {
                NPCPlayer.Instance.SetPos(index);
            }
        }

        void Attack()
        {
            NPCPlayer.Instance.Attack();
        }

        /// <summary>
        /// Both Enemy.Dead and GameTrigger can call this method. The isSuccess flag lets only the
        /// first call per round count; FrushLevel clears it.
        /// </summary>
        public void GameSuccess()
        {
            if (isSuccess)
            {
                return;
            }
            isSuccess = true;
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
            currectCount++;
            PlayOXSpine(0);
            Delay(2f, ()=>
            {
                // When JudgePK returns true, the level flow stops here.
                if (JudgePK(true))
                {
                    return;
                }
                currentLevel++;
                // Starting at 0, the third success raises currentLevel to 3, which is more than 2,
                // so the game ends.
                if (currentLevel > 2)
                {
                    GameOver();
                }
                else
                {
                    // The enemies stop walking before the panel hides and the next level loads one
                    // second later.
                    foreach (var item in enemies)
                    {
                        item.GameSuccess();
                    }
                    QuestionPanel.Instance.Hide();
                    Delay(1f, FrushLevel);
                }
            });
        }

        /// <summary>
        /// Setting isFail stops GameTrigger from calling this again in the same round. currentLevel
        /// is left unchanged, so FrushLevel reloads the same level three seconds later unless
        /// JudgePK ends the flow.
        /// </summary>
        public void GameFail()
        {
            CloseCtrl();
            isFail = true;
            foreach (var item in enemies)
            {
                item.GameFail();
            }
            QuestionPanel.Instance.Hide();
            SingletonMono<SoundMgr>.Instance.PlayError();
            errorCount++;
            PlayOXSpine(1);
            Delay(3f, () =>
            {
                if (JudgePK(false))
                {
                    return;
                }
                FrushLevel();
            });
        }

        private void FrushLevel()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT18L1_1", false);
            isSuccess = false;
            isFail = false;
            isAnswerRight = false;
            // The returned array must hold at least enemies.Length values, one per enemy in array
            // order.
            int[] ints = QuestionPanel.Instance.InitQuestion(currentLevel);

            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].ShowNumber(ints[i]);
            }
            Delay(2f, GameStart);
        }

        public void GameStart()
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                enemies[i].PlaySpine(Enemy.SpineName.daiji);
            }
            OpenCtrl();
        }

        private void GameOver()
        {
            CloseCtrl();
            NPCPlayer.Instance.PlaySpine(NPCPlayer.SpineName.pao);
            Delay(3f, SendScore);
        }

        private void Awake()
        {
            Instance = this;
        }
        public override void GameUpdate()
        {
            CtrlPlayer();
        }

        void CtrlPlayer()
        {
            // While DragMask is active, keyboard input is ignored.
            if (DragMask.activeSelf)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                NPCPlayer.Instance.Up();
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                NPCPlayer.Instance.Down();
            }
            else if ((Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.JoystickButton0)))
            {
                Attack();
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }
    }
}
