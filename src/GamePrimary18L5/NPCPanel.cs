/*
 * Runs the shuffle for one round. Start records each player's placed position as its slot, then
 * hides the panel. IntGame stacks every player on the correct slot and shows only the real one,
 * and after 3 s ShowOtherNpc moves the copies out to their slots. A level-dependent number of
 * timed pair swaps follows, each swap trading current positions. StartSelect then reopens controls
 * and puts the hammer on whichever player ended at the middle slot.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteNor;
namespace GamePrimary18L5
{
    public class NPCPanel : MonoBehaviourEx
    {
        public List<NPCPlayer> players;

        /// <summary>
        /// Slot positions captured once in Start, in the same order as players; ResetPos, InitPos,
        /// StartSelect and GetPos all index into it.
        /// </summary>
        List<Vector3> npcPos;

        // Start is called before the first frame update
        void Start()
        {
            npcPos = new List<Vector3>();
            foreach (var item in players)
            {
                Vector3 pos = new Vector3(item.transform.position.x, item.transform.position.y, item.transform.position.z);
                npcPos.Add(pos);
            }
            // The panel hides itself after recording positions and waits for
            // GamePrimaryT18L5.FrushLevel to activate it.
            gameObject.SetActive(false);

        }

        public void IntGame(int rightIndex)
        {
            ResetPos();
            // Every player is placed on the correct slot's position, so the copies later appear to
            // split off from the real one.
            InitPos();
            for (int i = 0; i < players.Count; i++)
            {

                // Setting isRight also shows or hides the player and clears isHit, so this loop
                // resets each player for the round.
                if (i == rightIndex)
                {
                    players[i].isRight = true;
                }
                else
                {
                    players[i].isRight = false;
                }
            }
            Delay(1, () =>
             {
                 SingletonMono<SoundMgr>.Instance.PlayClip("T18L5Appear");
             });
            Delay(3, ShowOtherNpc);
        }

        void ShowOtherNpc()
        {
            for (int i = 0; i < players.Count; i++)
            {
                if (i != GamePrimaryT18L5.Instance.getRightIndex)
                {
                    players[i].SetActive(true);
                    players[i].MoveToTarget(npcPos[i]);
                    // The copies snap to the closed-face pose at 10x speed, while the real one
                    // plays the same animation normally after half a second.
                    players[i].SpinePlay(NPCPlayer.SpineName.mianzhaoguan).timeScale = 10;
                }
                else
                {
                    players[i].SpinePlay(NPCPlayer.SpineName.mianzhaoguan, 0.5f);
                }
            }

            Delay(1, () =>
           {
               SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT18L5");
           });

            // Swap count grows with level. Example: at level 1 there are 6 swaps starting at 1.3,
            // 2.7, … 8.3 s, and selection is scheduled at 6 × 1.4 + 0.5 = 8.9 s, with controls
            // opening 1 s later.
            int frime = 5 + GamePrimaryT18L5.Instance.getLevel;
            for (int i = 0; i < frime; i++)
            {
                Delay(i * 1.4f + 1.3f, () =>
                {
                    ExchangePos(GamePrimaryT18L5.Instance.getLevel);
                });
            }
            Delay(frime * 1.4f + 0.5f, () =>
              {
                  StartSelect();
              });
        }

        void StartSelect()
        {
            Delay(1, () =>
              {
                  GamePrimaryT18L5.Instance.OpenCtrl();
                  for (int i = 0; i < players.Count; i++)
                  {
                      // Positions are compared with a 0.1 tolerance because tweens end near but
                      // not always exactly on the slot. The break selects at most one player.
                      float distance = Vector3.Distance(players[i].transform.position, npcPos[1]);
                      if (distance < 0.1f)
                      {
                          players[i].OnSelect();
                          break;
                      }
                  }

              });



        }

        void ResetPos()
        {

            for (int i = 0; i < players.Count; i++)
            {
                players[i].transform.position = npcPos[i];
            }
        }

        void InitPos()
        {
            for (int i = 0; i < players.Count; i++)
            {
                players[i].transform.position = npcPos[GamePrimaryT18L5.Instance.getRightIndex];
            }
        }

        public Vector3 GetPos(int index)
        {
            return npcPos[index];
        }



        public void ExchangePos(int level)
        {
            // Level 0 draws two distinct players from 0–2 for one swap. Later levels draw four
            // distinct players from 0–3 for two disjoint swaps, so that panel needs at least four
            // players.
            List<int> random;
            float time = 0.8f;
            if (level == 0)
            {
                random = GetDifferentRandom(2, 0, 2);
            }
            else
            {
                if (level == 1)
                {
                    // Level 1 uses slower 1.1 s swaps; levels 0 and 2 use 0.8 s.
                    time = 1.1f;
                }
                random = GetDifferentRandom(4, 0, 3);
            }
            {
                int i = random[0];
                int j = random[1];
                NPCPlayer a = players[i];
                NPCPlayer b = players[j];
                // Positions are read before either tween starts, so the two players trade exact
                // places. Opposite isUp values send one over and one under.
                Vector3 apos = a.transform.position;
                Vector3 bpos = b.transform.position;
                bool isUp = Random.value > 0.5f;
                a.MoveToTarget(bpos, isUp, time);
                b.MoveToTarget(apos, !isUp, time);
            }
            if (level != 0)
            {
                int i = random[2];
                int j = random[3];
                NPCPlayer a = players[i];
                NPCPlayer b = players[j];
                Vector3 apos = a.transform.position;
                Vector3 bpos = b.transform.position;
                bool isUp = Random.value > 0.5f;
                a.MoveToTarget(bpos, isUp, time);
                b.MoveToTarget(apos, !isUp, time);
            }
        }

        /// <summary>
        /// 获取随机数
        /// </summary>
        /// <param name="number">获取随机数的数量</param>
        /// <param name="min">随机数的最小值（包含）</param>
        /// <param name="max">随机数的最大值（包含</param>
        /// <returns></returns>
        public List<int> GetDifferentRandom(int number, int min, int max)
        {
            List<int> list = new List<int>();
            List<int> result = new List<int>();

            // Builds the inclusive candidate list min..max and removes each pick, so results never
            // repeat. number must not exceed max − min + 1.
            for (int i = min; i <= max; i++)
            {
                list.Add(i);
            }


            for (int i = 0; i < number; i++)
            {

                int random = Random.Range(0, list.Count);
                result.Add(list[random]);
                list.RemoveAt(random);
            }
            return result;
        }
    }
}
