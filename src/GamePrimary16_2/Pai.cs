/*
 * One card that starts face-down: Init names it and leaves only the back visible, with only the
 * named Spine child active under the animal and silhouette groups. Play flips it by restarting the
 * back's tween and the silhouette Spine's tweens, PlaySureAnimation swaps the silhouette for the
 * animal and loops its success animation, and PlayTipsAnimation plays a one-shot hint on the
 * silhouette. Awake must run before Init, since Init uses the children it caches.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace GamePrimary16_2
{
    public class Pai : MonoBehaviour,ISelectHandler
    {
        private string paiName;
        private GameObject beimian;
        private GameObject dongwu;
        private GameObject jianying;
        private SkeletonGraphic dongwuSpine;
        private SkeletonGraphic jianyingSpine;
        private DOTweenAnimation beimianTween;
        private DOTweenAnimation jianyingTween;
        Animator animator;
        private RectTransform rectTransform;

        void Awake()
        {
            rectTransform = this.transform as RectTransform;

            this.beimian = this.transform.Find("beimian").gameObject;
            this.dongwu = this.transform.Find("dongwu").gameObject;
            this.jianying = this.transform.Find("jianying").gameObject;
            animator = GetComponent<Animator>();
            beimianTween = this.beimian.GetComponent<DOTweenAnimation>();
            jianyingTween = this.jianying.GetComponent<DOTweenAnimation>();

            // Each time the back's tween completes, its rotation is set back to zero.
            beimianTween.onComplete.AddListener(OnBeimianComplete);
        }

        public void OnBeimianComplete()
        {
            this.beimianTween.transform.localEulerAngles = new Vector3(0, 0, 0);
        }

        public void Init(string spineName)
        {
            this.paiName = spineName;
            this.beimian.transform.localEulerAngles = new Vector3(0, 0, 0);
            this.jianying.transform.localEulerAngles = new Vector3(0, 0, 0);
            this.beimian.SetActive(true);
            this.dongwu.SetActive(false);
            this.jianying.SetActive(false);
            // For "ma" these are "dongwu/ma_spine" and "jianying/ma_spine"; both children must
            // exist, since Find returns null otherwise and GetComponent then throws.
            string dwSpineName = string.Format("dongwu/{0}_spine", spineName);
            string jySpineName = string.Format("jianying/{0}_spine", spineName);
            this.dongwuSpine = this.transform.Find(dwSpineName).GetComponent<SkeletonGraphic>();
            this.jianyingSpine = this.transform.Find(jySpineName).GetComponent<SkeletonGraphic>();
            Transform dongwuTans = this.transform.Find("dongwu");
            Transform jianyingTrans = this.transform.Find("jianying");
            // An exact name match keeps only the current animal's Spine active in each group and
            // hides all others.
            foreach (Transform item in dongwuTans)
            {
                item.gameObject.SetActive(item.name.Equals("" + spineName + "_spine"));
            }
            foreach (Transform item in jianyingTrans)
            {
                item.gameObject.SetActive(item.name.Equals("" + spineName + "_spine"));
            }
            
        }

        public void Play()
        {
            SoundMgr.Instance.PlayClip("T16L2Fanpai",false);
            this.beimianTween.DORestart();
            this.jianyingSpine.DORestart();
        }

        /// <summary>
        /// The name passed to Init; GamePrimary16_2 compares it with the answer and PaiMgr.ShowTips
        /// with the hint target.
        /// </summary>
        public string Name
        {
            get { return this.paiName; }
        }

        public void PlaySureAnimation()
        {
            this.dongwu.SetActive(true);
            this.jianying.SetActive(false);
            // Loops until another SetAnimation replaces track 0.
            dongwuSpine.AnimationState.SetAnimation(0, "huidazhengque", true);
        }

        public void PlayTipsAnimation()
        {
            this.jianyingSpine.AnimationState.SetAnimation(0, "daantixing", false);
        }

        public void OnSelect(BaseEventData eventData)
        {
            SoundMgr.Instance.PlayEffectSelect();
        }
    }
}
