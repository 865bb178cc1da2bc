/*
 * Runs one level of a card-choice battle minigame: a scripted demonstration, then rounds where the
 * player picks one of four numbered cards for a rotating cube shown on a sliding board. Start
 * wires the buttons, shaders and Spine completion handlers, and the title callback starts the
 * demonstration. From there control moves through Spine animation-complete events, coroutines and
 * timed delays rather than a loop, with BossSpineComplete and NpcSpineComplete advancing each
 * stage. Answers move jnIndex up or down, and PlayJiNeng turns it into beam lengths and a particle
 * position, which can end the round in a loss. subjectIndex selects the cube set and card row, and
 * it rises on each correct answer until reaching 4 ends the game.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Spine;
using Spine.Unity;
using System;
using GameSyvanex;

namespace GameT24L5
{
    public class GamePrimaryT24L5 : GameSyvanexBasePnl
    {
        public GameObject OXAnimator;
        public Transform targetLt;
        public Transform orgLt;
        public Transform board;
        public Transform cubeTargetLt;
        public Transform cubeP;
        public Transform cubeTrans;

        /// <summary>
        /// Filled in Start from cubesArr1..3 and indexed by subjectIndex - 1, so subject 1 uses
        /// cubesArr1. Null slots are skipped wherever the lists are walked.
        /// </summary>
        public List<Transform[]> cubeArr;
        public Transform[] cubesArr1;
        public Transform[] cubesArr2;
        public Transform[] cubesArr3;

        public SkeletonGraphic[] cardArr;
        public Text[] card1TxtArr;

        /// <summary>
        /// Indexed [subjectIndex - 1, cubeArrIndex, column]. Columns 0-3 are the labels on the four
        /// cards, and column 4 is the 1-based button that is correct. For example, subject 2 with
        /// cube 1 reads {9,10,8,11,1}: the cards show 9, 10, 8 and 11, and button 1 is the answer.
        /// </summary>
        readonly int[,,] cardNumArr = new int[,,] {
        {{7,9,8,6,4},{8,7,10,9,2},{8,10,9,6,1},{7,9,10,6,2},{8,9,10,7,3 }},
        {{6,8,9,7,2},{9,10,8,11,1},{6,12,10,9,3},{10,8,9,11,4},{10,12,11,9,2 }},
        {{10,12,14,13,1},{10,11,15,16,2},{11,17,12,13,3},{12,15,14,18,2},{18,16,19,20,3}}
    };

        [Header("起始动画")]
        public SkeletonGraphic npc_spine;
        public SkeletonGraphic boss_spine;

        public Transform npc_jiguang;
        public Transform boss_jiguang;
        public Transform jiguang_particle;

        public Transform bomb_particle;
        /// <summary>
        /// Child particle systems of bomb_particle, collected in Start and replayed together by
        /// PlayNpcBomb.
        /// </summary>
        private ParticleSystem[] ps;


        /// <summary>
        /// One row per beam step, reached as jnIndex + 3, so steps -3..3 map to rows 0..6. The
        /// columns hold the npc beam X scale, the boss beam X scale and the particle's local X. In
        /// each row the two scales add up to about 1.22-1.25, so one beam grows as the other
        /// shrinks.
        /// </summary>
        float[,] jinengLocations = new float[,]
        {
        {0,1.249085f,-261.8f},
        {0.1317229f,1.104566f,-198.4f},
        {0.3236386f,0.9137301f,-105.3f},
        {0.56f,0.67f,9 },
        {0.8024238f,0.4229766f,132.5f},
        {1.048891f,0.1796929f,253.5f },
        {1.22f,0f,338.6f }
    };

        public Button[] btns;
        /// <summary>
        /// The 1-based correct button for the current cube, copied from column 4 of cardNumArr by
        /// SetCardNum.
        /// </summary>
        private int correctIndex;
        /// <summary>
        /// Wrong answers on the current cube. ShowGame resets it, and a value of 3 ends the round
        /// in PlayJiNeng.
        /// </summary>
        private int errorNum;

        public Transform[] cubeLts;
        public Transform[] cudeLearns;

        public Transform learnCube;

        /// <summary>
        /// The beam step. It is reset to 0 at each round start, goes up by one per correct answer
        /// and down by one per error, and is forced to 3 on the winning answer.
        /// </summary>
        private int jnIndex;

        public ParticleSystem MainParticle;
        public ParticleSystem Particle1;
        public ParticleSystem Particle2;
        public ParticleSystem Particle3;
        public ParticleSystem Particle4;
        public ParticleSystem Particle5;
        public ParticleSystem Particle6;
        public ParticleSystem Particle7;

        /// <summary>
        /// Shader names matched to ps by child order. A bomb_particle with more particle systems
        /// than entries would index past the end in Start.
        /// </summary>
        string[] psShaderName = new string[] {
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
        "Mobile/Particles/Additive",
    };


        #region 操作属性
        /// <summary>
        /// Gates the four answer buttons so that only the first click counts. The click handlers
        /// clear it, and ShowCardsCrt or PlayJiNeng's delayed action set it again.
        /// </summary>
        bool canChoice = false;

        /// <summary>
        /// The random cube picked from the current subject's list. It is also the row used in
        /// cardNumArr.
        /// </summary>
        int cubeArrIndex;
        #endregion



        /// <summary>
        /// True during the demonstration. While it holds, the boss "zou" completion leads to
        /// LearnShowCube instead of an attack, and Update does not count time.
        /// </summary>
        bool isLearning = true;
        /// <summary>
        /// Set by the first ShowGame. From then on, pausing hides and shows jiguang_particle.
        /// </summary>
        bool isGameStart = false;
        /// <summary>
        /// Lets the first PlayGame skip the boss walk, since the boss already walked in during the
        /// demonstration.
        /// </summary>
        bool isFirst = true;
        /// <summary>
        /// Set 1.2 s after PlayBossBomb starts its ending. Any later call returns at once.
        /// </summary>
        bool over;


        /// <summary>
        /// Shows the mark played on a correct answer. PlayAnimtorX plays the one for a wrong
        /// answer.
        /// </summary>
        private void PlayAnimtorO()
        {
            OXAnimator.SetActive(true);
            OXAnimator.GetComponent<Animator>().Play("dui");

        }
        private void PlayAnimtorX()
        {
            OXAnimator.SetActive(true);
            OXAnimator.GetComponent<Animator>().Play("cuo");
        }
        protected override void Start()
        {
            // Clears layers 9, 10 and 11 from the main camera's mask, so it does not draw them.
            // The unpause branch of GetPauseEvent repeats this.
            Camera.main.cullingMask &= ~(1 << 9);
            Camera.main.cullingMask &= ~(1 << 10);
            Camera.main.cullingMask &= ~(1 << 11);


            OXAnimator.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            OXAnimator.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            base.Start();

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);
            MainParticle.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle1.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle2.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle3.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle4.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle5.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle6.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
            Particle7.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");

            RegisterGetPauseEvent(GetPauseEvent);

            npc_spine.AnimationState.Complete += NpcSpineComplete;
            boss_spine.AnimationState.Complete += BossSpineComplete;

            // The board starts at the orgLt position. ShowBoard later slides it only along Y,
            // between orgLt and targetLt.
            board.localPosition = new Vector3(orgLt.localPosition.x, orgLt.localPosition.y);
            cubeArr = new List<Transform[]>()
            {
                cubesArr1,cubesArr2,cubesArr3
            };

            // Buttons pass 1-based indices to CheckAswr, to match column 4 of cardNumArr.
            btns[0].onClick.AddListener(OnBtn1Click);
            btns[1].onClick.AddListener(OnBtn2Click);
            btns[2].onClick.AddListener(OnBtn3Click);
            btns[3].onClick.AddListener(OnBtn4Click);

            // Cards start at zero scale and buttons start disabled. ShowCardsCrt reverses both
            // once the cards have entered.
            for (int i = 0; i < cardArr.Length; i++)
            {
                cardArr[i].transform.localScale = Vector3.zero;
            }

            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].interactable = false;
            }

            ps = bomb_particle.GetComponentsInChildren<ParticleSystem>();
            for (int i = 0; i < ps.Length; i++)
                ps[i].GetComponent<Renderer>().material.shader = Shader.Find(psShaderName[i]);

            // Gives every mesh in every cube the outline shader. A null slot in a cube array is
            // skipped.
            for (int i = 0; i < cubeArr.Count; i++)
            {
                for (int j = 0; j < cubeArr[i].Length; j++)
                {
                    if (cubeArr[i][j])
                    {
                        MeshRenderer[] meshArr = cubeArr[i][j].GetComponentsInChildren<MeshRenderer>();
                        for (int x = 0; x < meshArr.Length; x++)
                        {
                            meshArr[x].material.shader = Shader.Find("Unlit/cubesOutLine");
                        }
                    }
                }
            }

            finger.localScale = Vector3.zero;

            // The callback reads subjectIndex and starts the demonstration. The npc appears at
            // once and the boss 0.2 s later.
            ShowGameTitle(24, 5, () =>
            {
                Debuger.Log("游戏开始！");
                subjectIndex = GetSubjectIndex();
                PlayLearn();//播放小游戏的题目示范


                npc_spine.transform.localScale = Vector3.one;
                SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
                {
                    boss_spine.transform.localScale = Vector3.one;
                });
            }, 5f);
        }

        /// <summary>
        /// Pausing sets timeScale to 0 and hides the finger and cube parent. Resuming restores them
        /// and clears the camera layers again.
        /// </summary>
        private void GetPauseEvent(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0;
                finger.localScale = Vector3.zero;
                cubeP.localScale = Vector3.zero;

                if (isGameStart)
                    jiguang_particle.gameObject.SetActive(false);
            }
            else
            {
                Camera.main.cullingMask &= ~(1 << 9);
                Camera.main.cullingMask &= ~(1 << 10);
                Camera.main.cullingMask &= ~(1 << 11);

                Time.timeScale = 1;
                finger.localScale = Vector3.one;
                cubeP.localScale = Vector3.one;

                if (isGameStart)
                    jiguang_particle.gameObject.SetActive(true);
            }
        }

        private void PlayLearn()
        {
            LearnNpcBossInit();
        }
        /// <summary>
        /// The boss "zou" animation plays once. Its completion in BossSpineComplete calls
        /// LearnShowCube, because isLearning is still true.
        /// </summary>
        private void LearnNpcBossInit()
        {

            npc_spine.AnimationState.SetAnimation(0, "daiji", true);
            boss_spine.AnimationState.SetAnimation(0, "zou", false);//boss走动画
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5Walk", false, 1);
        }

        /// <summary>
        /// Slides the board in, and only once it arrives starts moving the demonstration cubes.
        /// </summary>
        private void LearnShowCube()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5BigOut", false, 1);
            board.DOLocalMoveY(targetLt.localPosition.y, 0.6f).OnComplete(() =>
            {
                StartCoroutine(LearnCube1());
            });



        }

        /// <summary>
        /// Moves learn cubes 0-3 to their slots, one every 0.6 s. Each 0.5 s tween finishes before
        /// the next one starts.
        /// </summary>
        IEnumerator LearnCube1()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L5_1", false, 1);
            for (int i = 0; i < 4; i++)
            {
                cudeLearns[i].DOMove(cubeLts[i].position, 0.5f);
                yield return new WaitForSeconds(0.6f);
            }

            // Waits 5.3 s before the second half, timed around the intro voice clip started above.
            SingletonMono<GameTool>.Instance.DelaySeconds(5.3f, () =>
            {
                StartCoroutine(LearnCude2());
            });


        }
        /// <summary>
        /// Moves learn cubes 4-7 into place, fades them to half alpha, then flashes cubes 0-3.
        /// </summary>
        IEnumerator LearnCude2()
        {
            for (int i = 4; i < 8; i++)
            {
                cudeLearns[i].DOMove(cubeLts[i].position, 0.5f);
                yield return new WaitForSeconds(0.6f);
            }

            for (int i = 4; i < 8; i++)
            {
                cudeLearns[i].GetComponent<MeshRenderer>().material.DOFade(0.5f, 1);
            }

            // Six 0.3 s steps alternate grey (even i) and white (odd i). Since i = 5 is odd, the
            // cubes end white.
            for (int i = 0; i <= 5; i++)
            {
                Debug.Log("while" + i);
                if (i % 2 == 0)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        cudeLearns[j].GetComponent<MeshRenderer>().material.DOColor(new Color(0.5f, 0.5f, 0.5f), 0.3f);
                    }
                }
                else
                {
                    for (int j = 0; j < 4; j++)
                    {
                        cudeLearns[j].GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1), 0.3f);
                    }
                }

                yield return new WaitForSeconds(0.3f);
            }


            // After 4 s the demonstration object is hidden, the board slides out and PlayGame
            // starts the first real round.
            SingletonMono<GameTool>.Instance.DelaySeconds(4f, () =>
            {
                learnCube.gameObject.SetActive(false);

                ShowBoard("out");

                PlayGame();
            });

        }

        void OnBtn1Click()
        {
            if (canChoice)
            {
                canChoice = false;
                CheckAswr(1);
            }
        }
        void OnBtn2Click()
        {
            if (canChoice)
            {
                canChoice = false;
                CheckAswr(2);
            }
        }
        void OnBtn3Click()
        {
            if (canChoice)
            {
                canChoice = false;
                CheckAswr(3);
            }
        }
        void OnBtn4Click()
        {
            if (canChoice)
            {
                canChoice = false;
                CheckAswr(4);
            }
        }



        /// <summary>
        /// Sets up one question. It resets errorNum, picks a random cube from the current subject's
        /// list and textures its meshes. It then slides the board in and deals the cards.
        /// </summary>
        void ShowGame()
        {
            errorNum = 0;

            isGameStart = true;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT24L5_2", false, 1);
            // subjectIndex must be 1-3 here, because it indexes cubeArr from 1.
            cubeArrIndex = UnityEngine.Random.Range(0, cubeArr[subjectIndex - 1].Length);
            cubeTrans = cubeArr[subjectIndex - 1][cubeArrIndex];
            MeshRenderer[] meshrender = cubeTrans.GetComponentsInChildren<MeshRenderer>();
            for (int i = 0; i < meshrender.Length; i++)
            {
                // Cycles textures se1..se4 across the meshes: mesh 5 gets se2, since 5 % 4 + 1 =
                // 2.
                int a = i % 4 + 1;
                meshrender[i].material.mainTexture = Resources.Load<Texture2D>("Texture/colors/se" + a);
            }

            ShowBoard("in");

            StartCoroutine(ShowCardsCrt(() =>
            {
                Debug.Log("显示答题卡完毕！");
            }));
        }

        void SetCardNum(int index)
        {
            // The card row matches the cube index, so each cube array must line up with the five
            // rows of its subject in cardNumArr.
            correctIndex = cardNumArr[subjectIndex - 1, index, 4];
            for (int i = 0; i < 4; i++)
            {
                card1TxtArr[i].text = cardNumArr[subjectIndex - 1, index, i].ToString();
            }
        }

        /// <summary>
        /// Deals the four cards 0.3 s apart, then enables the buttons.
        /// </summary>
        IEnumerator ShowCardsCrt(Action callBack)
        {
            SetCardNum(cubeArrIndex);

            for (int i = 0; i < 4; i++)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L5SmallIn", false, 1);

                cardArr[i].transform.localScale = Vector3.one;
                cardArr[i].AnimationState.SetAnimation(0, "ruchang", false);
                yield return new WaitForSeconds(0.3f);
            }
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].interactable = true;
            }

            btns[0].Select();
            // canChoice is set only when a callback is given, so a null callback leaves the
            // buttons unable to answer.
            if (callBack != null)
            {
                canChoice = true;
                callBack();
            }
        }

        /// <summary>
        /// Moves on to the next cube after a correct answer: board out, cards away, then ShowGame 1
        /// s after the last card leaves.
        /// </summary>
        void ChangeSubject()
        {
            ShowBoard("out");
            StartCoroutine(HideCardsCrt(() =>
            {
                SingletonMono<GameTool>.Instance.DelaySeconds(1, () =>
                {
                    ShowGame();
                });
            }));
        }

        /// <summary>
        /// Disables the buttons first so no answer lands mid-exit. Cards leave in reverse order 0.2
        /// s apart, and scale is set to one so each exit animation is visible.
        /// </summary>
        IEnumerator HideCardsCrt(Action callBack)
        {
            for (int i = 0; i < btns.Length; i++)
            {
                btns[i].interactable = false;
            }



            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5SmallOut", false, 1);
            for (int i = 3; i > -1; i--)
            {
                Debug.Log("xiaoshi!" + i);
                cardArr[i].transform.localScale = Vector3.one;
                cardArr[i].AnimationState.SetAnimation(0, "xiaoshi", false);
                yield return new WaitForSeconds(0.2f);
            }
            if (callBack != null)
                callBack();

        }

        /// <summary>
        /// The match ignores case. Strings other than in or out do nothing.
        /// </summary>
        void ShowBoard(string action)
        {
            if ("IN".Equals(action.ToUpper()))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L5BigIn", false, 1);
                board.DOLocalMoveY(targetLt.localPosition.y, 0.6f);

                // Scales the cube to 75 after 0.6 s, once the board has arrived. MoveCube and
                // CubeInit shrink it back to zero.
                if (cubeTrans)
                {
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.6f, () =>
                    {
                        cubeTrans.DOScale(75, 0.3f);
                    });
                }
            }
            else if ("OUT".Equals(action.ToUpper()))
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L5BigOut", false, 1);
                board.DOLocalMoveY(orgLt.localPosition.y, 0.6f);
            }
        }

        /// <summary>
        /// Drives the tug-of-war beams. It is called with jnIndex at round start, after each answer
        /// and on the winning answer.
        /// </summary>
        void PlayJiNeng(int index)
        {
            // Re-enables answering 1 s later, except at step 3, which is used for the winning
            // blow. Each call adds a new DelayPlayer component.
            DelayDo(() =>
            {
                if (index != 3)
                    canChoice = true;
            }, 1);

            npc_jiguang.gameObject.SetActive(true);
            boss_jiguang.gameObject.SetActive(true);

            // Steps below -3 clamp to row 0. Step 3 gives row 6, the upper end of the table.
            int arrIndex = index + 3;
            if (arrIndex < 0)
                arrIndex = 0;
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5continue", true, 0.5f);
            npc_jiguang.DOScaleX(jinengLocations[arrIndex, 0], 0.5f);
            boss_jiguang.DOScaleX(jinengLocations[arrIndex, 1], 0.5f).OnComplete(() =>
            {
                // On the first call of a round the particle is inactive. It is switched on and
                // snapped to its row position once the boss beam finishes.
                if (jiguang_particle && !jiguang_particle.gameObject.activeSelf)
                {
                    jiguang_particle.gameObject.SetActive(true);
                    jiguang_particle.DOLocalMoveX(jinengLocations[arrIndex, 2], 0.05f);
                }
            });
            // The check uses the particle's state when the call is made. So the loss test below
            // never runs on the call that first shows the particle.
            if (jiguang_particle && jiguang_particle.gameObject.activeSelf)
            {
                jiguang_particle.DOLocalMoveX(jinengLocations[arrIndex, 2], 0.5f).OnComplete(() =>
                {
                    // A loss comes from the third wrong answer on one cube or from reaching row 0.
                    // For example, from step 0, three errors give step -3, which is row 0. The
                    // round then resets through CubeInit, hides the board and cards, and calls
                    // PlayGame again after 1 s.
                    if (errorNum == 3 || arrIndex == 0)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                        SingletonMono<SoundMgr>.Instance.StopClip("T24L5continue");
                        npc_jiguang.gameObject.SetActive(false);
                        boss_jiguang.gameObject.SetActive(false);
                        jiguang_particle.gameObject.SetActive(false);
                        PlayNpcBomb();
                        CubeInit();

                        ShowBoard("out");
                        StartCoroutine(HideCardsCrt(null));

                        SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
                        {
                            PlayGame();
                        });
                    }
                });
            }
        }

        /// <summary>
        /// Zeroes the scale of every cube in all three lists, so none stays visible after a lost
        /// round.
        /// </summary>
        void CubeInit()
        {
            for (int i = 0; i < cubeArr.Count; i++)
            {
                for (int j = 0; j < cubeArr[i].Length; j++)
                {
                    if (cubeArr[i][j])
                    {
                        cubeArr[i][j].localScale = Vector3.zero;
                    }
                }
            }
        }


        /// <summary>
        /// Plays the npc's losing animation and every bomb particle system at once.
        /// </summary>
        void PlayNpcBomb()
        {
            PlayX();
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5NPCF", false, 1);
            npc_spine.AnimationState.SetAnimation(0, "shibai", false);
            bomb_particle.gameObject.SetActive(true);
            for (int i = 0; i < ps.Length; i++)
            {
                ps[i].Play();
            }
        }

        /// <summary>
        /// The winning ending. It stops the beam loop, hides the beams and reports the score 1.2 s
        /// later.
        /// </summary>
        void PlayBossBomb()
        {
            if (over)
            {
                return;
            }

            boss_spine.AnimationState.SetAnimation(0, "shibai", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5NPCW", false, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5BossF", false, 1);
            SingletonMono<GameTool>.Instance.DelaySeconds(1.2f, () =>
            {
                if (jiguang_particle)
                    jiguang_particle.gameObject.SetActive(false);
                SingletonMono<SoundMgr>.Instance.StopClip("T24L5continue");
                npc_jiguang.gameObject.SetActive(false);
                boss_jiguang.gameObject.SetActive(false);

                GameOverSendScore();
                over = true;
            });
        }
        /// <summary>
        /// When the npc's first attack animation ends, the round starts: a looping attack, the
        /// beams at step 0 and the first question.
        /// </summary>
        void NpcSpineComplete(TrackEntry trackEntry)
        {
            if ("gongji1".Equals(trackEntry.Animation.Name))
            {
                npc_spine.AnimationState.SetAnimation(0, "gongji2", true);
                jnIndex = 0;
                PlayJiNeng(jnIndex);
                ShowGame();
            }
        }


        /// <summary>
        /// "zou" ends either the boss's demonstration walk or its walk into a new round. isLearning
        /// decides which.
        /// </summary>
        void BossSpineComplete(TrackEntry trackEntry)
        {
            if ("gongji1".Equals(trackEntry.Animation.Name))
            {
                boss_spine.AnimationState.SetAnimation(0, "gongji2", true);
            }
            else if ("zou".Equals(trackEntry.Animation.Name))
            {
                if (isLearning)
                {
                    boss_spine.AnimationState.SetAnimation(0, "daiji", true);
                    LearnShowCube();
                }
                else//播放答题动画
                {
                    npc_spine.AnimationState.SetAnimation(0, "gongji1", false);
                    boss_spine.AnimationState.SetAnimation(0, "gongji1", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T24L5BossAttack", false, 1);
                }
            }
        }


        /// <summary>
        /// Starts a round. The first round goes straight to the attack animations, while later
        /// rounds first replay the boss walk, whose completion triggers the attack.
        /// </summary>
        void PlayGame()
        {
            isLearning = false;
            jnIndex = 0;
            if (isFirst)
            {
                npc_spine.AnimationState.SetAnimation(0, "gongji1", false);
                boss_spine.gameObject.SetActive(true);
                boss_spine.AnimationState.SetAnimation(0, "gongji1", false);
                isFirst = false;
            }
            else
            {
                npc_spine.AnimationState.SetAnimation(0, "daiji", true);
                boss_spine.gameObject.SetActive(true);
                boss_spine.AnimationState.SetAnimation(0, "zou", false);
                SingletonMono<SoundMgr>.Instance.PlayClip("T24L5Walk", false, 1);
            }
        }

        void ChangeScene()
        {

        }


        /// <summary>
        /// Shakes the boss, then moves it to world X 1 and back to 0. NpcShake does the same toward
        /// -1.
        /// </summary>
        void BossShake()
        {
            boss_spine.transform.DOShakePosition(0.3f, 20, 10, 90, false).OnComplete(() =>
            {
                boss_spine.transform.DOMoveX(1, 0.3f).OnComplete(() =>
                {
                    boss_spine.transform.DOMoveX(0, 0.3f);
                });
            });
        }

        void NpcShake()
        {
            npc_spine.transform.DOShakePosition(0.3f, 20, 10, 90, false).OnComplete(() =>
            {
                npc_spine.transform.DOMoveX(-1, 0.3f).OnComplete(() =>
                {
                    npc_spine.transform.DOMoveX(0, 0.3f);
                });
            });
        }

        /// <summary>
        /// Flies the answered cube to cubeTargetLt while shrinking it to zero over 0.6 s.
        /// </summary>
        void MoveCube()
        {
            if (cubeTrans)
            {
                cubeTrans.DOMove(cubeTargetLt.transform.position, 0.6f);
                cubeTrans.DOScale(0, 0.6f);
            }

        }
        /// <summary>
        /// index is the 1-based button number. A correct answer raises subjectIndex before Attack,
        /// and Attack reads it to detect the win.
        /// </summary>
        void CheckAswr(int index)
        {
            if (correctIndex == index)
            {
                Debug.Log("correct!");
                currectCount++;
                subjectIndex++;
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                PlayAnimtorO();
                Attack();
            }
            else
            {
                PlayAnimtorX();
                SingletonMono<SoundMgr>.Instance.PlayError();
                Debug.Log("error!");
                errorCount++;
                Injure();
            }
        }

        /// <summary>
        /// Raises the beam step and hits the boss. After 0.5 s the cube leaves, and the game then
        /// either ends or moves to the next subject.
        /// </summary>
        void Attack()
        {
            jnIndex++;
            // subjectIndex at 4 means the last subject was solved. The beam jumps to step 3, which
            // also keeps PlayJiNeng from re-enabling answers.
            if (subjectIndex >= 4)
            {
                jnIndex = 3;
            }
            npc_spine.AnimationState.SetAnimation(0, "gongji3", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T24L5NPCAttack", false, 0.5f);
            PlayJiNeng(jnIndex);
            BossShake();
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                MoveCube();
                if (subjectIndex >= 4)
                {
                    Debug.Log("结束！！！！");
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
                    {
                        PlayBossBomb();
                    });
                }
                else
                {
                    ChangeSubject();
                }
            });
        }

        /// <summary>
        /// Schedules action after v seconds through a DelayPlayer component added to this object,
        /// and returns what that component's DelayDo returns.
        /// </summary>
        DelayPlayer DelayDo(System.Action action, float v)
        {
            var dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }
        /// <summary>
        /// Lowers the beam step and shakes the npc.
        /// </summary>
        void Injure()
        {
            jnIndex--;
            PlayJiNeng(jnIndex);
            NpcShake();
            // Counted after PlayJiNeng has started, but its loss check runs in a tween callback
            // 0.5 s later, so it sees the new count.
            errorNum++;
        }




        void Update()
        {
            if (GetPause())
                return;
            // Spins the current cube 0.5 degrees about its local up axis each frame.
            if (cubeTrans)
                cubeTrans.Rotate(Vector3.up, 0.5f, Space.Self);

            // Play time is counted only after the demonstration ends.
            if (!isLearning)
            {
                timerCount += Time.deltaTime;

            }


            FingerPointer();
        }

        /// <summary>
        /// Stops this panel's coroutines and the shared GameTool ones, so pending delays do not run
        /// on a destroyed panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }

    }
}
