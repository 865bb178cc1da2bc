/*
 * Moves the player figure along a random grid path and plays out a right or wrong answer.
 * AnswerRight and AnswerError build a path from column pos in row 1 to column tar in row 5, then
 * start MoveToTarget. MoveToTarget tweens one cell per call and, through MoveBack, calls itself
 * again 0.3 s after each step ends. At each step, obstacles may appear in the new row on cells the
 * path does not use. On a wrong answer, one randomly chosen step spawns an obstacle on the
 * player's own cell and goes to Fail. Reaching the end goes to Sccess, which scores, moves the
 * background and advances the level.
 */
using DG.Tweening;
using ObteNor;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimaryT18L3
{
    public class Player : MonoBehaviourEx
    {
        Spine.Unity.SkeletonGraphic player;
        public Vector2Int position;
        public Vector2Int target;
        List<Vector2Int> path = new List<Vector2Int>();
        /// <summary>
        /// The pool of cells that may show obstacles: the grid of columns 0 to 3 and rows 2 to 4,
        /// minus the cells on the current path.
        /// </summary>
        List<Vector2Int> obstacles = new List<Vector2Int>();
        /// <summary>
        /// Index of the next path cell to move to. SetPosAndTarget resets it to zero.
        /// </summary>
        private int moveIndex;
        private bool isAnswerRight;
        private float moveSpeed = 10f;
        /// <summary>
        /// The path step at which a wrong answer fails. -1 never matches, so a right answer runs
        /// the whole path.
        /// </summary>
        private int bosIndex;
        /// <summary>
        /// While true, MoveBack chains the next step. Sccess and Fail clear it to stop the chain.
        /// </summary>
        private bool isPlay;
        public enum SpineName
        {
            beijizhong,
            daiji, pao, you, zuo
        }

        private void Awake()
        {
            player = GetComponent<Spine.Unity.SkeletonGraphic>();
        }

        private void OnDestroy()
        {
            player = null;
        }

        public void AnswerRight(int pos, int tar)
        {
            isAnswerRight = true;
            SetPosAndTarget(pos, tar);
            bosIndex = -1;
            isPlay = true;
            MoveToTarget();
        }

        public void AnswerError(int pos, int tar)
        {
            isAnswerRight = false;
            SetPosAndTarget(pos, tar);
            // The upper bound is exclusive and one less than the count, so with a 5-cell path the
            // fail step is 0 to 3 and never the final target cell.
            bosIndex = UnityEngine.Random.Range(0, path.Count - 1);
            isPlay = true;
            MoveToTarget();
        }

        private void Sccess()
        {
            Debug.Log("回答正确");
            GamePrimaryT18L3.Instance.AnswerRight();
            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
            GamePrimaryT18L3.Instance.PlayOXSpine(0);
            GamePrimaryT18L3.Instance.ShowQuestionIndexNumber();
            PlayNPCSpine(SpineName.daiji);
            isPlay = false;
            // Effects are cleared two seconds later, and the background moves one second after
            // that.
            Delay(2f, () =>
            {
                ObstacleMgr.Instance.DestoryEffect();
                Delay(1f,MoveBG);
            });
        }

        /// <summary>
        /// Tweens the player over 1.332 s to the row-1 marker of the column where the path ended,
        /// using a positive x scale, while the background animates. The level then advances.
        /// </summary>
        private void MoveBG()
        {
            BGCtrl.Instance.PlayAnimation();
            var v = path[path.Count - 1];
            GameObject obj = ObstacleMgr.Instance.GetPosObj(v.x, 1);
            Vector3 targetScle = new Vector3(Mathf.Abs(obj.transform.localScale.x), obj.transform.localScale.y, obj.transform.localScale.z);
            float t = 1.332f;
            transform.DOMove(obj.transform.position, t).SetEase(Ease.Linear);
            transform.DOScale(targetScle, t).SetEase(Ease.Linear).OnComplete(MovoToOrgBack);   
        }
        private void MovoToOrgBack()
        {
            // A true JudgePK stops the flow. Otherwise the next round is selected from the column
            // the player ended in, but only while currentLevel is at most 3.
            if (GamePrimaryT18L3.Instance.JudgePK(true)) return;
            GamePrimaryT18L3.Instance.currentLevel++;
            GamePrimaryT18L3.Instance.RefreshLevel();
            if (GamePrimaryT18L3.Instance.currentLevel <= 3)
            {
                Delay(3f, () =>
                {
                    GamePrimaryT18L3.Instance.Selected(target.x);
                });
            }
          
        }

        /// <summary>
        /// beijizhong does not return to idle. The error feedback follows after two seconds, and
        /// Selected(0) after two more, unless JudgePK ends the flow. Clearing isPlay makes the
        /// pending MoveBack stop the chain.
        /// </summary>
        private void Fail()
        {
            Debug.Log("回答错误");
            GamePrimaryT18L3.Instance.AnswerError();
            PlayNPCSpine(SpineName.beijizhong);
            Delay(2f, () => { 
                SingletonMono<SoundMgr>.Instance.PlayError();
                GamePrimaryT18L3.Instance.PlayOXSpine(1);
                ObstacleMgr.Instance.DestoryEffect();
                Delay(2f, () =>
                {
                    if(GamePrimaryT18L3.Instance.JudgePK(false))
                    {
                        return;
                    }
                    GamePrimaryT18L3.Instance.Selected(0);
                });
               
            });
            isPlay = false;
        }

        void MoveBack()
        {
            if (!isPlay) return;
            Delay(0.3f, MoveToTarget);
        }

        /// <summary>
        /// Tween time is distance / moveSpeed; for example, 20 units at speed 10 takes 2 s. The
        /// facing animation compares this cell with the previous one: a lower column plays zuo, a
        /// higher one plays you, and the same column plays pao. The first step keeps the current
        /// animation.
        /// </summary>
        public void MoveToTarget()
        {
            if (moveIndex < path.Count)
            {
                var target = path[moveIndex];
                GameObject obj = GetMoveTarget(target);
                float distance = Vector3.Distance(obj.transform.position, transform.position);
                float t = distance / moveSpeed;
                if (moveIndex > 0)
                {
                    var targetPos = path[moveIndex - 1];
                    if (targetPos.x > target.x)
                    {
                        PlayNPCSpine(SpineName.zuo);
                    }
                    else if (targetPos.x < target.x)
                    {
                        PlayNPCSpine(SpineName.you);
                    }
                    else
                    {
                        PlayNPCSpine(SpineName.pao);
                    }
                }

                // On the fail step, the obstacle and Fail fire, but the player still tweens into
                // the cell. MoveBack then ends the chain.
                if (bosIndex == moveIndex)
                {
                    ObstacleMgr.Instance.PlayObstacle(path[moveIndex]);
                    Fail();
                }

                // Obstacles may appear on the free cells of the row being entered.
                PlayObstacle(target);
                transform.DOMove(obj.transform.position, t).SetEase(Ease.Linear);
                Vector3 targetScle = new Vector3(Mathf.Abs(obj.transform.localScale.x), obj.transform.localScale.y, obj.transform.localScale.z);
                transform.DOScale(targetScle, t).SetEase(Ease.Linear).OnComplete(MoveBack);
                // Parenting to the row container puts the player in the same layer as that row's
                // obstacles. The last step uses row 5, so anqiParent needs at least six entries
                // and ObstanclePos at least 24.
                transform.SetParent(ObstacleMgr.Instance.anqiParent[target.y]);
                moveIndex++;
            }
            else
            {
                Sccess();
            }
        }

        GameObject GetMoveTarget(Vector2Int target)
        {
            int x = target.x;
            int y = target.y;
            GameObject obj = ObstacleMgr.Instance.GetPosObj(x, y);
            return obj;
        }

        /// <summary>
        /// The obstacle pool is refilled before the path is built, because path building removes
        /// its cells from the pool.
        /// </summary>
        void SetPosAndTarget(int pos, int tar)
        {
            path.Clear();
            ClaerObstacle();
            moveIndex = 0;
            position = new Vector2Int(pos, 1);
            target = new Vector2Int(tar, 5);
            GenneratePath(position, target);
        }


        /// <summary>
        /// Starts one row above pos and records each cell, removing it from the obstacle pool. In
        /// the row just below the target, it steps sideways until the column matches, so the path
        /// always ends in the target column. Elsewhere, when off-column, it steps sideways with
        /// chance 0.3 + |dx|/5 (0.5 for dx = 1, 0.9 for dx = 3) and otherwise moves up. Example:
        /// pos 0 to tar 2 might give (0,2), (1,2), (1,3), (1,4), (2,4), (2,5).
        /// </summary>
        private void GenneratePath(Vector2Int pos, Vector2Int target)
        {
            Vector2Int v = new Vector2Int(pos.x, pos.y + 1);
            while (v.y != target.y)
            {
                path.Add(new Vector2Int(v.x, v.y));
                RemoveObstacle(v);
                if (v.y == target.y - 1 && v.x != target.x)
                {
                    if (v.x > target.x)
                    {
                        v.x--;
                    }
                    else
                    {
                        v.x++;
                    }
                }
                else
                {
                    if (v.x != target.x)
                    {
                        if (UnityEngine.Random.value < 0.3f + Mathf.Abs(target.x - v.x) / 5f)
                        {
                            if (v.x > target.x)
                            {
                                v.x--;
                            }
                            else
                            {
                                v.x++;
                            }
                        }
                        else
                        {
                            v.y++;
                        }
                    }
                    else
                    {
                        v.y++;
                    }
                }
            }
            path.Add(new Vector2Int(target.x, target.y));
        }

        /// <summary>
        /// If no cell matches, p stays (-1, -1), which is not in the pool, so nothing is removed.
        /// </summary>
        void RemoveObstacle(Vector2Int v)
        {
            Vector2Int p = new Vector2Int(-1, -1);
            foreach (var item in obstacles)
            {
                if (v.x == item.x && v.y == item.y)
                {
                    p = item;
                    break;
                }
            }
            if (obstacles.Contains(p))
            {
                obstacles.Remove(p);
            }
        }

        /// <summary>
        /// Fills the pool with 4 columns times 3 rows, 12 cells, each added once.
        /// </summary>
        private void ClaerObstacle()
        {
            obstacles.Clear();
            for (int x = 0; x <= 3; x++)
            {
                for (int y = 2; y <= 4; y++)
                {
                    obstacles.Add(new Vector2Int(x, y));
                }
            }
        }


        /// <summary>
        /// Each free cell in the row gets a 70% chance. Rows 1 and 5 are never in the pool, so
        /// nothing appears there.
        /// </summary>
        private void PlayObstacle(Vector2Int v)
        {
            foreach (var item in obstacles)
            {
                if (v.y == item.y)
                {
                    if (UnityEngine.Random.value < 0.7f)
                    {
                        ObstacleMgr.Instance.PlayObstacle(item);
                    }
                }
            }
        }

        /// <summary>
        /// daiji and pao loop. you, zuo and beijizhong play once: the first two with the jump clip
        /// and beijizhong with the dead clip. you and zuo then return to daiji, while beijizhong
        /// holds its last frame. The enum names must match the Spine animation names.
        /// </summary>
        public void PlayNPCSpine(SpineName name)
        {

            if (name == SpineName.daiji)
            {
                player.AnimationState.SetAnimation(0, name.ToString(), true);
            }
            else if (name == SpineName.pao)
            {
                player.AnimationState.SetAnimation(0, name.ToString(), true);
            }
            else
            {
                if (name == SpineName.you || name == SpineName.zuo)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T18L3PlayerJump", false);
                }
                else if(name == SpineName.beijizhong)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T18L3PlayerDead", false);
                }
                player.AnimationState.SetAnimation(0, name.ToString(), false).Complete += (p) =>
                {
                    if (name != SpineName.beijizhong)
                    {
                        PlayNPCSpine(SpineName.daiji);
                    }
                };
            }
        }
    }
}
