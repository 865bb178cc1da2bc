/*
 * A singleton controller for the level's on-screen elements: backgrounds, title, countdown text,
 * hearts, number labels, radar, blink and alert. It mostly toggles GameObjects, restarts
 * DOTweenAnimation components or sets Spine animations. Start fills nums from the children of
 * numTrans, so ShowTargetNum depends on Start having run. Delayed work goes through
 * GameTool.DelaySeconds, and those callbacks test `null == this`, which Unity's overloaded
 * equality makes true once the component is destroyed. Planefly drives PlayAlert, MinuHp,
 * ShakeRadar and PlayBlink when the plane is hit.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GameT12L4
{
    public class GameUI : SingletonMono<GameUI>
    {
        public Transform[] bgTrans;
        public Transform[] bgs;
        public SkeletonGraphic[] bgSpines;
        public Transform title;
        public Text numTime;
        public SkeletonGraphic[] hps;
        public Transform numTrans;
        public Transform[] nums;
        public Transform radarTrans;
        public Transform blink;
       
        public SkeletonGraphic resultSpine;
        public Transform winTxt;

        public Transform leidian;
        public Transform[] numCountTxts;
        public Transform alert;
        /// <summary>
        /// One flag per countdown text. PlayTimeCountTxt sets a flag and InitPlayTimeCountTxtState
        /// clears them all. It indexes this list with numCountTxts indices, so numCountTxts may
        /// hold at most four entries.
        /// </summary>
        private List<bool> isNumPlaying = new List<bool>() { false , false  , false  , false  };

        private void Start()
        {
            // This replaces any inspector-assigned array with children named num1 to num14. Find
            // returns null for a missing child, and ShowTargetNum would then fail on that slot.
            nums = new Transform[14];
            for (int i = 0; i < 14; i++)
            {
                nums[i] = numTrans.Find("num" + (i + 1));
            }
        }

        public void PlayWinTxt()
        {
            winTxt.gameObject.SetActive(true);
            // GetComponents reads only winTxt itself, whereas ShowTitle collects tweens from its
            // children as well.
            DOTweenAnimation[] doTweenAnimations = winTxt.GetComponents<DOTweenAnimation>();
            foreach(DOTweenAnimation doTweenAnimation in doTweenAnimations)
            {
                doTweenAnimation.DORestart();
            }
        }

        public void PlayAlert(bool isPlay)
        {
            alert.gameObject.SetActive(isPlay);
        }

        public void ShowTitle(Action callBack)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT12L4");
            title.gameObject.SetActive(true);
            DOTweenAnimation[] doTweenAnimations = title.GetComponentsInChildren<DOTweenAnimation>();
            for (int i=0;i< doTweenAnimations.Length;i++)
            {
                doTweenAnimations[i].DORestart();
            }

            // After 5 seconds the intro clip plays, the title hides and callBack runs. If the
            // component has been destroyed first, none of this happens.
            SingletonMono<GameTool>.Instance.DelaySeconds(5.0f, delegate
            {
                if (null == this)
                {
                    return;
                }
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L4");
                if (null != title)
                {
                    title.gameObject.SetActive(false);
                }
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        public void PlayBlink()
        {
            // The blink is shown and hidden by scale rather than SetActive. Each call schedules
            // its own hide, so after repeated calls the earliest timer hides it.
            blink.transform.localScale = Vector3.one;
            SingletonMono<GameTool>.Instance.DelaySeconds(1.5f, delegate
            {
                if (null == this)
                {
                    return;
                }
                blink.transform.localScale = Vector3.zero;
            });
        }

        public void ShakeRadar()
        {
            // Shakes the radar for 2 seconds with strength 3, vibrato 10 and randomness 90. It
            // does not snap, and the shake fades out.
            radarTrans.DOShakePosition(2.0f, 3.0f, 10, 90, false, true);
        }

        public void InitPlayTimeCountTxtState()
        {
            for (int i = 0 ; i< isNumPlaying.Count;i++)
            {
                isNumPlaying[i] = false;
            }
        }

        /// <summary>
        /// num is 1-based. For example, num 2 shows and restarts numCountTxts[1] and hides the
        /// others. Repeating num 2 restarts nothing until the flags are reset. num 0 or less hides
        /// everything, and num above 4 changes nothing.
        /// </summary>
        public void PlayTimeCountTxt(int num)
        {
            if (num > 4)
            {
                return;
            }
            for (int i = 0; i < numCountTxts.Length;i++)
            {
                if (i == num-1)
                {
                    if (!isNumPlaying[i])
                    {
                        numCountTxts[i].gameObject.SetActive(true);
                        DOTweenAnimation[] doTweenAnimations = numCountTxts[i].GetComponents<DOTweenAnimation>();
                        for (int j = 0; j < doTweenAnimations.Length; j++)
                        {
                            doTweenAnimations[j].DORestart();
                        }
                        isNumPlaying[i] = true;
                    }
                }else
                {
                    numCountTxts[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// subjectIndex is 1-based. Subject 2 activates bgs[1] and bgSpines[1] and hides the rest,
        /// so an out-of-range index leaves all of them hidden. Null entries are skipped.
        /// </summary>
        public void ShowBg(int subjectIndex)
        {
            foreach (var item in bgTrans)
            {
                if (null != item)
                {
                    item.gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < bgs.Length; i++)
            {
                if (null != bgs[i])
                {
                    bgs[i].gameObject.SetActive(false);
                    if (i == subjectIndex -1)
                    {
                        bgs[i].gameObject.SetActive(true);
                    }
                }                
            }

            for (int i = 0; i < bgSpines.Length; i++)
            {
                if (null != bgSpines[i])
                {
                    bgSpines[i].gameObject.SetActive(false);
                    if (i == subjectIndex - 1)
                    {
                        bgSpines[i].gameObject.SetActive(true);
                        // Loops "animation" at 0.3 times normal speed on the chosen background.
                        bgSpines[i].AnimationState.SetAnimation(0, "animation", true);
                        bgSpines[i].AnimationState.TimeScale = 0.3f;
                    }
                }
            }

            // leidian is shown only for subject 3.
            if (subjectIndex == 3)
            {
                if (null != leidian)
                {
                    leidian.gameObject.SetActive(true);
                }
            }else
            {
                if (null != leidian)
                {
                    leidian.gameObject.SetActive(false);
                }
            }
        }

        public void ShowTargetNum(List<int> numList)
        {
            if (null == this)
            {
                return;
            }
            if(null == numList || null == nums)
            {
                return;
            }

            // Slot numbers are drawn from 1 to 14 without replacement, so each value gets a
            // different random slot. numList may hold at most 14 values.
            List<int> randomList = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 , 14 };
            List<int> indexList = new List<int>();
            for (int i = 0; i < numList.Count;i++)
            {
                int index = UnityEngine.Random.Range(0, randomList.Count);
                indexList.Add(randomList[index]);
                randomList.RemoveAt(index);
            }

            foreach (Transform item in nums)
            {
                item.gameObject.SetActive(false);
            }
            for (int i=0;i< numList.Count;i++)
            {
                // For example, numList {7, 3} with drawn slots {12, 5} shows "7" on nums[11] and
                // "3" on nums[4]. Every other slot stays hidden.
                nums[indexList[i] - 1].gameObject.SetActive(true);
                Text numTxt = nums[indexList[i]-1].GetComponentInChildren<Text>();
                numTxt.text = numList[i].ToString();
            }
        }

        public void InitHp()
        {
            if (hps == null)
                return;

            foreach (var item in hps)
            {
                // Plays "ruchang" once on every heart. Entries must be non-null.
                item.AnimationState.SetAnimation(0, "ruchang", false);
            }
        }

        /// <summary>
        /// crHp is the hit points before the loss, with values 1 to 3. crHp 3 fades hps[2] and
        /// plays "yali" on resultSpine. crHp 2 fades hps[1] and plays "shushu". crHp 1 fades hps[0]
        /// and leaves resultSpine unchanged.
        /// </summary>
        public void MinuHp(int crHp)
        {
            if (crHp < 1 || crHp > 3)
                return;

            // Nothing checks hps for null, unlike InitHp.
            SingletonMono<SoundMgr>.Instance.PlayClip("T12L4HeartFade");
            hps[crHp-1].AnimationState.SetAnimation(0, "xiaoshi",false);

            string spineName = "yali";
            if(crHp==3)
            {
                spineName = "yali";
            }else if(crHp==2)
            {
                spineName = "shushu";
            }
            if (crHp >=2 )
            resultSpine.AnimationState.SetAnimation(0 , spineName , false);

        }

        public void NumTimeCount(int time)
        {
            // Displays the raw integer, with no padding or formatting.
            numTime.text = time.ToString();
        }

        void OnDestroy()
        {
            // Releases the references and stops coroutines. Callbacks already scheduled through
            // GameTool still run, but they test `null == this` first.
            bgTrans = null;
            bgs = null;
            bgSpines = null;
            title = null;
            numTime = null;
            hps = null;
            numTrans = null;
            nums = null;
            radarTrans = null;
            blink = null;
            resultSpine = null;
            winTxt = null;
            leidian = null;
            numCountTxts = null;
            alert = null;
            StopAllCoroutines();
        }
    }
}
