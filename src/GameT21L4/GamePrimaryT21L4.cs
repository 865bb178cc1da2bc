/*
 * Runs a spatial-recognition game in three rounds. The player moves a circle cursor with the arrow
 * keys over a large subject picture and presses Enter to test whether the cursor is near one of
 * that subject's items. Start finds the boundary markers and reads the hit radius, then after the
 * title it calls PlayGame, which slides the current subject in and plays the intro animation on
 * its answer markers. Check records each distinct hit in submitList. When every answer has been
 * found, the round either reports a win in PK mode or slides out and moves to the next subject,
 * and the score is sent after the third. Update drives input every frame unless the game is
 * paused.
 */
using DG.Tweening;
using ETHotfix;
using GameSyvanex;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameT21L4
{
    /// <summary>
    /// 小学算法-T21-L4-空间识别
    /// </summary>
    public class GamePrimaryT21L4 : GameSyvanexBasePnl
    {
        public SkeletonGraphic Background;
        private bool isTouch;
        public Transform circle;
        private Transform left;
        private Transform right;
        private Transform up;
        private Transform down;

        private List<Transform[]> sbj_item_list;
        public Transform[] sbj1_items;
        public Transform[] sbj2_items;
        public Transform[] sbj3_items;
        public Transform[] SubjectObjects;

        public List<Transform[]> sbjAswList;
        public Transform[] Subject1Answers;
        public Transform[] Subject2Answers;
        public Transform[] Subject3Answers;

        public Transform dtTarget;
        public Transform dtOrg;

        private enum Drection
        {
            target,
            org
        }

        /// <summary>
        /// Overwritten in Start by the cursor's "radius" child offset, so this default only applies
        /// before Start runs.
        /// </summary>
        float radius = 64f;
        float moveSpeed = 10f;
        /// <summary>
        /// Indices of items already hit in the current subject, so a repeated hit on the same item
        /// is not counted twice.
        /// </summary>
        private List<int> submitList = new List<int>();

        /// <summary>
        /// An arrow key must be held longer than maxHodingTime (0.5s) before the cursor starts
        /// moving continuously each frame.
        /// </summary>
        private float currentHodingTime;
        float maxHodingTime = 0.5f;
        /// <summary>
        /// Direction pressed in the previous frame, used to tell whether the same key is still
        /// held.
        /// </summary>
        Vector3 lastDir = Vector3.zero;

        protected override void Start()
        {
            base.Start();

            Background.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            // These markers bound the cursor in OnMoveGameAll and Touch; GameObject.Find returns
            // null if a name is absent, and .transform then throws.
            left = GameObject.Find("left").transform;
            right = GameObject.Find("right").transform;
            up = GameObject.Find("up").transform;
            down = GameObject.Find("down").transform;

            // Check compares this radius with the distance between circle.localPosition and
            // item.localPosition, so the values are treated as sharing one coordinate space.
            radius = circle.Find("radius").localPosition.x;
            // Both lists are indexed by subjectIndex - 1, so subjectIndex runs 1 to 3, and entry i
            // of an item array pairs with entry i of the matching answer array.
            sbj_item_list = new List<Transform[]> { sbj1_items, sbj2_items, sbj3_items };
            sbjAswList = new List<Transform[]> { Subject1Answers, Subject2Answers, Subject3Answers };

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.gameBgm);

            ShowGameTitle(21, 4, () =>
            {
                Debuger.Log("游戏开始！");
                subjectIndex = GetSubjectIndex();
                PlayGame();
            }, 5f);
        }

        void PlayGame()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT21L4");

            // Cleared so hits from the previous subject do not count toward this one.
            submitList.Clear();
            SubjectObjects[subjectIndex - 1].gameObject.SetActive(true);
            // Resets the subject to the dtOrg position before the slide, so every round starts
            // from the same place.
            SubjectObjects[subjectIndex - 1].localPosition = dtOrg.localPosition;

            MoveSbj(Drection.target);
            // The 1.2s delay matches the tween length in MoveSbj, so the answers and cursor appear
            // only after the subject has arrived.
            SingletonMono<GameTool>.Instance.DelaySeconds(1.2f, () =>
            {
                SetAswItems(true);
                SetCircle(true);
            });
        }

        private void MoveSbj(Drection drection)
        {
            // Only the two enum values assign a target; the default branch would leave it null for
            // the tween below.
            Transform target = null;

            switch (drection)
            {
                case Drection.target:
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L4BigIn");
                    target = dtTarget;
                    break;
                case Drection.org:
                    SingletonMono<SoundMgr>.Instance.PlayClip("T21L4BigOut");
                    target = dtOrg;
                    break;
                default:
                    break;
            }

            // Only Y is tweened, so the subject keeps its current X throughout the slide.
            SubjectObjects[subjectIndex - 1].DOLocalMoveY(target.localPosition.y, 1.2f);
        }

        /// <summary>
        /// Activates every answer marker, even when hiding, and plays "ruchang" (show) or "xiaoshi"
        /// (hide) once on track 0; nothing here deactivates them.
        /// </summary>
        private void SetAswItems(bool isShow)
        {
            string animName = "ruchang";

            if (!isShow)
            {
                animName = "xiaoshi";

                SingletonMono<SoundMgr>.Instance.PlayClip("T21L4SmallOut");
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T21L4SmallIn");
            }

            for (int i = 0; i < sbjAswList[subjectIndex - 1].Length; i++)
            {
                var item = sbjAswList[subjectIndex - 1][i];
                item.gameObject.SetActive(true);
                item.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, animName, false);
            }
        }

        /// <summary>
        /// Hit-tests the cursor against the current subject's items in array order and stops at the
        /// first one inside the radius, so overlapping items favour the lower index. For example,
        /// with radius 64 and item 1 at distance 40, index is 1; if no item is closer than 64,
        /// index stays -1 and the error branch runs.
        /// </summary>
        private void Check()
        {
            float minDis = 0;
            int index = -1;
            var sbj_items = sbj_item_list[subjectIndex - 1];
            for (int i = 0; i < sbj_items.Length; i++)
            {
                var item = sbj_items[i];
                minDis = Vector3.Distance(circle.localPosition, item.localPosition);
                if (minDis < radius)
                {
                    Debug.Log(item.name + " distance:" + minDis);
                    index = i;
                    break;
                }
            }

            if (index >= 0)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectCurrect);

                var aswSbj = sbjAswList[subjectIndex - 1][index];
                aswSbj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                // A repeated hit on the same item still plays the correct sound and animation but
                // adds nothing to submitList.
                if (!submitList.Contains(index))
                {
                    submitList.Add(index);
                    // Completion compares against the answer count, so with 3 answers the third
                    // distinct hit finishes the subject.
                    if (submitList.Count >= sbjAswList[subjectIndex - 1].Length)
                    {
                        // Hiding the cursor makes MoveControl return early, which blocks further
                        // moves and Enter presses until the next round shows it again.
                        SetCircle(false);

                        currectCount++;
                        Debug.Log(string.Format("第{0}题完成！", subjectIndex));
                        SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                        PlayO();

                        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                        {
                            SingletonMono<GameTool>.Instance.DelaySeconds(2f, () =>
                            {
                                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                            });
                        }
                        else
                        {
                            // Sequence after completion: wait 3s, slide the subject out while the
                            // answers play their exit animation, then advance 1s later.
                            SingletonMono<GameTool>.Instance.DelaySeconds(3f, () =>
                            {
                                MoveSbj(Drection.org);
                                SetAswItems(false);

                                SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
                                {
                                    subjectIndex++;
                                    // Subjects are numbered 1 to 3, so after the third the game
                                    // ends and sends the score instead of starting another round.
                                    if (subjectIndex > 3)
                                    {
                                        Debug.Log("游戏结束！");
                                        GameOverSendScore();
                                    }
                                    else
                                    {
                                        PlayGame();
                                    }
                                });
                            });
                        }
                    }
                }
            }
            else
            {
                // A miss only counts an error and plays feedback; outside PK mode the same subject
                // stays open for more tries.
                errorCount++;
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectError);
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                PlayX();

                if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    SingletonMono<GameTool>.Instance.DelaySeconds(2f, () =>
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    });
                }
            }
        }

        private void SetCircle(bool isShow)
        {
            circle.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 方向移动
        /// </summary>
        /// <param name="dir"></param>
        public void OnMoveGameAll(Vector3 dir, float delta = 1)
        {
            // After normalizing, only exact axis-aligned unit vectors match the checks below, so
            // diagonal or zero input moves nothing. A delta of exactly 1 acts as a marker and is
            // replaced with the frame time.
            dir = Vector3.Normalize(dir);
            if (delta == 1f)
            {
                delta = Time.deltaTime;
            }

            bool isMove = false;
            if (dir == Vector3.right)
            {
                // The bound is checked before moving, so the cursor can pass a marker by up to one
                // step. Touch clamps it back only when isTouch is set.
                if (circle.position.x < right.position.x)
                {
                    isMove = true;
                }
            }
            if (dir == Vector3.left)
            {
                if (circle.position.x > left.position.x)
                {
                    isMove = true;
                }
            }
            if (dir == Vector3.up)
            {
                if (circle.position.y < up.position.y)
                {
                    isMove = true;
                }
            }
            if (dir == Vector3.down)
            {
                if (circle.position.y > down.position.y)
                {
                    isMove = true;
                }
            }

            if (isMove)
            {
                // Transform.Translate moves in local space by default. With moveSpeed 10 and a tap
                // delta of 0.042, one step is 0.42 units along dir.
                circle.Translate(moveSpeed * dir * delta);
            }
        }

        private void MoveControl()
        {
            if (!circle.gameObject.activeSelf)
            {
                return;
            }

            //KeyDown
            Vector3 dir = Vector3.zero;
            // The else-if chain takes only one key per frame, with priority Up, Down, Right, Left,
            // so a diagonal cannot be formed.
            if (Input.GetKey(KeyCode.UpArrow))
            {
                dir += Vector3.up;
            }
            else if (Input.GetKey(KeyCode.DownArrow))
            {
                dir += Vector3.down;
            }
            else if (Input.GetKey(KeyCode.RightArrow))
            {
                dir += Vector3.right;
            }
            else if (Input.GetKey(KeyCode.LeftArrow))
            {
                dir += Vector3.left;
            }

            //KeyUp
            Vector3 dirUp = Vector3.zero;
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                dirUp += Vector3.up;
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                dirUp += Vector3.down;
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                dirUp += Vector3.right;
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                dirUp += Vector3.left;
            }

            // Releasing a key gives one fixed nudge (delta 0.042) and resets the hold timer, so a
            // short tap still moves the cursor.
            if (dirUp != Vector3.zero)
            {
                if (!SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T15L2GuangbiaoYidong", true);
                }
                currentHodingTime = 0f;
                OnMoveGameAll(dirUp, 0.042f);
            }
            else
            {
                // On the first frame of a press lastDir is still zero, so the timer resets.
                // Continuous movement starts only after the same key has stayed down for more than
                // 0.5s of consecutive frames.
                if (dir != Vector3.zero && dir == lastDir)
                {
                    currentHodingTime += Time.deltaTime;
                    if (currentHodingTime > maxHodingTime)
                    {
                        if (!SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T15L2GuangbiaoYidong", true);
                        }
                        OnMoveGameAll(dir);
                    }
                }
                else
                {
                    // No key held, or a key change, stops the looping move sound and restarts the
                    // hold timer.
                    currentHodingTime = 0f;
                    if (SingletonMono<SoundMgr>.Instance.isPlaying("T15L2GuangbiaoYidong"))
                    {
                        SingletonMono<SoundMgr>.Instance.StopClip("T15L2GuangbiaoYidong");
                    }
                }
            }
            // Stored after both branches so the next frame can compare against this frame's held
            // direction.
            lastDir = dir;

            // Enter plays the cursor's confirm animation and then hit-tests its current position.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                circle.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "queding", false);
                Check();
            }
        }

        private void Update()
        {
            if (GetPause())
            {
                return;
            }

            // timerCount accumulates only while the game is not paused.
            timerCount += Time.deltaTime;

            MoveControl();

            Touch();
        }

        /// <summary>
        /// When isTouch is true, clamps the cursor's world position to the box formed by the four
        /// markers on each axis independently.
        /// </summary>
        private void Touch()
        {
            if (isTouch)
            {
                if (circle.position.x > right.position.x)
                {
                    circle.position = new Vector3(right.position.x, circle.position.y, circle.position.z);
                }
                if (circle.position.x < left.position.x)
                {
                    circle.position = new Vector3(left.position.x, circle.position.y, circle.position.z);
                }
                if (circle.position.y > up.position.y)
                {
                    circle.position = new Vector3(circle.position.x, up.position.y, circle.position.z);
                }
                if (circle.position.y < down.position.y)
                {
                    circle.position = new Vector3(circle.position.x, down.position.y, circle.position.z);
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Stops coroutines on this panel and asks the shared GameTool to stop its own, so work
            // started by this game does not keep running after the panel is destroyed.
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }
}
