/*
 * Moves one spawned cloud down the screen and shows a number on it. GameMgr calls InitObj after
 * instantiating the prefab. One frame later the coroutine picks the speed, the number, the start
 * slot and whether the white or black child is shown, then sets isActive. Update moves the cloud
 * each unpaused frame and hands it to GameMgr.RemoveCloud once it falls to local y -520. Entering
 * the collider named plane plays the chuanguo Spine animation, and leaving it hooks a handler that
 * switches to daiji.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace GameT12L4
{
    public class Cloud : MonoBehaviour
    {
        public int type = 0;//0 白 1 灰
        /// <summary>
        /// Per-round speeds, read at index subjectIndex - 1 and only when at least three are set.
        /// </summary>
        public float[] speeds;
        public bool isActive = false;//云是否可移动 可触发 逻辑判断等
        private int subjectIndex = 1;//关卡
        private int num = 1; //识别生成的目标数字
        private float speed = 1.5f;//云层速度
        private int locationIndex = 1; //进行计分的云层位置 
        /// <summary>
        /// Start slots; locationIndex N uses entry N - 1.
        /// </summary>
        public Transform[] locations;
        /// <summary>
        /// One root per round, indexed by subjectIndex - 1; each needs children named whiteCloud
        /// and blackCloud.
        /// </summary>
        public Transform[] CloudRoots;
        public Text numTxt;
        private SkeletonGraphic currentCloudSpine;


        // Start is called before the first frame update
        void Start()
        {

        }

        public void InitObj(int type, int subjectIndex, int locationIndex)
        {
            StartCoroutine(InitObjCrt(type, subjectIndex, locationIndex));
        }

        public IEnumerator InitObjCrt(int type, int subjectIndex, int locationIndex)
        {
            // Setup runs one frame after InitObj, and Update moves the cloud only once isActive is
            // set at the end.
            yield return null;
            this.type = type;
            this.subjectIndex = subjectIndex;
            if (speeds != null && speeds.Length >= 3)
            {
                speed = speeds[subjectIndex - 1];
            }
            else
            {
                // The fallback adds 0.2 per round: round 1 gives 1 and round 3 gives 1.4.
                speed = 1 + 0.2f * (subjectIndex - 1);
            }
            this.locationIndex = locationIndex;

            // A type 1 cloud shows one of GameMgr's current target numbers.
            if (type == 1)//黑云
            {
                //数字
                numTxt.color = new Color(1, 0, 0);
                int nums = Random.Range(0, GameMgr.Instance.targetNumList.Count);
                num = GameMgr.Instance.targetNumList[nums];
            }
            else
            {
                //数字
                numTxt.color = new Color(0.3019608f, 0, 1);
                // Other clouds draw from 1 to 9 with every target removed, so they never show a
                // target: with targets 2, 5 and 7 the pool is 1, 3, 4, 6, 8 and 9.
                List<int> list = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
                for (int i = 0; i < GameMgr.Instance.targetNumList.Count; i++)
                {
                    if (list.Contains(GameMgr.Instance.targetNumList[i])) {
                        list.Remove(GameMgr.Instance.targetNumList[i]);
                    }
                }
                int nums = Random.Range(0, list.Count);
                num = list[nums];
            }
            //位置
            transform.position = locations[locationIndex - 1].position;
            CloudRoots[subjectIndex - 1].gameObject.SetActive(true);
            //云图
            if (type == 0)//白云
            {
                // Only the child that matches the type is enabled, and its SkeletonGraphic is kept
                // for the trigger handlers.
                CloudRoots[subjectIndex - 1].Find("whiteCloud").gameObject.SetActive(true);
                CloudRoots[subjectIndex - 1].Find("blackCloud").gameObject.SetActive(false);
                currentCloudSpine = CloudRoots[subjectIndex - 1].Find("whiteCloud").GetComponent<SkeletonGraphic>();
            }
            else//灰云
            {
                CloudRoots[subjectIndex - 1].Find("whiteCloud").gameObject.SetActive(false);
                CloudRoots[subjectIndex - 1].Find("blackCloud").gameObject.SetActive(true);
                currentCloudSpine = CloudRoots[subjectIndex - 1].Find("blackCloud").GetComponent<SkeletonGraphic>();
            }
            numTxt.text = num.ToString();
            isActive = true;
        }

        private void OnSpineComlete(Spine.TrackEntry entry)
        {
            // Only the end of chuanguo switches to daiji; other completed animations are ignored.
            if ("chuanguo".Equals(entry.Animation.Name))
            {
                currentCloudSpine.AnimationState.SetAnimation(0, "daiji", false);
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if(null!= currentCloudSpine)
            {
                currentCloudSpine.AnimationState.Complete += OnSpineComlete;
            }
        }

        private void Moving()
        {
            if (!isActive)
            {
                return;
            }
            // Moves along the cloud's own negative up axis at 1.5 * speed units per second, so
            // speed 1.2 gives 1.8.
            transform.Translate(Vector3.up * 1.5f * Time.deltaTime * speed * -1);
        }

        // Update is called once per frame
        void Update()
        {
            if (GameMgr.Instance.gamePnl.GetPause())
            {
                return;
            }
            if (!isActive)
            {
                return;
            }
            Moving();
            //缓存超出屏幕的云层
            if (transform.localPosition.y <= -520)
            {
                // RemoveCloud destroys the object only if GameMgr still lists it.
                GameMgr.Instance.RemoveCloud(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (GameMgr.Instance.gamePnl.GetPause())
            {
                return;
            }
            // The match is on the GameObject name, so the player's object must be named plane.
            if ("plane".Equals(collision.name))
            {
                //判断区域进行碰撞终于(或终止)动画
                currentCloudSpine.AnimationState.SetAnimation(0, "chuanguo", false);
            }
        }
        private void OnDestroy()
        {
            locations = null;
            CloudRoots = null;
            numTxt = null;
            currentCloudSpine = null;
            base.StopAllCoroutines();
        }
    }
}
