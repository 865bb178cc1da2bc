/*
 * Defines one question with three answer options, each driven by Spine animations on track 0 of
 * its SkeletonGraphic. TiMuItem owns the three options and the Question, and CurrentOption maps a
 * clicked GameObject back to its option. Show plays each option's "ruchang" and then queues the
 * looping idle. ShowCorrect starts the "daantixing" loop on the option whose position matches the
 * answer. That state blocks idle and silent calls until Disappear clears it.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameT22L1
{
    class Question
    {
        public int id;
        /// <summary>
        /// Answer position from 1 to 3, matched against item1Obj to item3Obj in ShowCorrect.
        /// </summary>
        public int result;
        public string audioName;
    }
    class TiMuOptionItem
    {
        private bool isTiXing;
        private Spine.AnimationState _animationState;
        public GameObject obj;
        public TiMuItem tiMuItem;
        public int data;
        public string audioName;
        public TiMuOptionItem(GameObject _obj)
        {
            obj = _obj;
        }
        /// <summary>
        /// Fetched on first use, so obj must carry a SkeletonGraphic by then.
        /// </summary>
        private Spine.AnimationState animationState
        {
            get {
                if (_animationState == null)
                {
                    _animationState = obj.GetComponent<SkeletonGraphic>().AnimationState;
                }
                return _animationState;
            }
        }
        /// <summary>
        /// With isAdd, "daiji" is queued to start after the current animation; otherwise it
        /// replaces it at once. Nothing happens while the "daantixing" loop is active, so the hint
        /// is not overwritten.
        /// </summary>
        public void PlayIdle(bool isAdd)
        {
            if (isTiXing)
            {
                return;
            }
            if (isAdd)
            {
                animationState.AddAnimation(0, "daiji", true, 0);
            }
            else
            {
                animationState.SetAnimation(0, "daiji", true);
            }
        }
        public void TiXing()
        {
            isTiXing = true;
            animationState.SetAnimation(0, "daantixing", true);
        }

        public void Silent()
        {
            if (isTiXing)
            {
                return;
            }
            // Empties track 0 with a zero mix duration, stopping the option's animation at once.
            animationState.SetEmptyAnimation(0,0);
        }
        /// <summary>
        /// Clears the hint flag first, so later PlayIdle and Silent calls take effect again.
        /// </summary>
        public void Disappear()
        {
            isTiXing = false;
            animationState.SetAnimation(0, "xiaoshi", false);
        }
        public void RuChange(bool isAdd)
        {
            if (isAdd)
            {
                animationState.AddAnimation(0, "ruchang", false, 0);
            }
            else
            {
                animationState.SetAnimation(0, "ruchang", false);
            }
        }
    }

    class TiMuItem
    {
        public GameObject obj;
        public TiMuOptionItem item1Obj;
        public TiMuOptionItem item2Obj;
        public TiMuOptionItem item3Obj;
        public Question data;
        /// <summary>
        /// Only ShowCorrect sets this, and nothing in the class clears it, so a repeated call is
        /// ignored.
        /// </summary>
        bool hasShowCorrect = false;

        public void Show()
        {
            obj.SetActive(true);
            item1Obj.RuChange(false);
            item2Obj.RuChange(false);
            item3Obj.RuChange(false);
            // Queued after the "ruchang" set just above, so idle starts when the entry animation
            // ends.
            item1Obj.PlayIdle(true);
            item2Obj.PlayIdle(true);
            item3Obj.PlayIdle(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L1_54", false, 1f);
        }
        public void PlaySound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(data.audioName, false, 1f);
        }
        public void StopSound()
        {
            SingletonMono<SoundMgr>.Instance.StopClip(data.audioName);
        }
        public void Hide()
        {
            obj.SetActive(false);
        }
        public void ShowCorrect()
        {
            if (hasShowCorrect)
            {
                return;
            }
            hasShowCorrect = true;
            // A result outside 1 to 3 highlights nothing.
            if (data.result == 1)
            {
                item1Obj.TiXing();
            }
            if (data.result == 2)
            {
                item2Obj.TiXing();
            }
            if (data.result == 3)
            {
                item3Obj.TiXing();
            }
        }
        /// <summary>
        /// Matches by GameObject reference and returns null for any object that is not one of the
        /// three options.
        /// </summary>
        public TiMuOptionItem CurrentOption(GameObject obj)
        {
            if (item1Obj.obj == obj)
            {
                return item1Obj;
            }
            if (item2Obj.obj == obj)
            {
                return item2Obj;
            }
            if (item3Obj.obj == obj)
            {
                return item3Obj;
            }
            return null;
        }
    }
}
