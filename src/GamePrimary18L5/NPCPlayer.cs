/*
 * Represents one character in the shuffle game, with its hammer target button, Spine animations
 * and movement tweens. Setting isRight decides the player's role for a round: the real one gets a
 * particle burst and its appear animation, and the others are hidden. Clicking the button swings
 * the shared hammer there and hands the player to GamePrimaryT18L5.OnClick for judging.
 * MoveToTarget has a straight version for splitting copies apart and an arcing version for swaps.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using ObteNor;

namespace GamePrimary18L5
{
    public class NPCPlayer : MonoBehaviourEx
    {
        NPCPanel npcPanel
        {
            get
            {
                // Found lazily from the parent the first time it is read, so the player must be a
                // child of an NPCPanel.
                if (_npcPnel == null)
                {
                    _npcPnel = transform.parent.GetComponent<NPCPanel>();
                }

                return _npcPnel;
            }
        }

        private SkeletonGraphic spine;

        //右边显示被打
        //右下显示冒星
        //右上显示大笑
        //钻出坑的是右上侧
        public enum SpineName
        {
            NPC,
            huidacuowu,
            huidazhengque,
            mianzhaoguan,
            mianzhaokai,
        }

        bool _isRight;
        public bool isRight
        {
            get
            {
                return _isRight;
            }
            set
            {
                _isRight = value;
                if (_isRight)
                {
                    SetRight();
                }
                else
                {
                    SetError();
                }
                // Clearing isHit here reopens the player to one scored click per round.
                isHit = false;
            }
        }
        //位置0-2
        public int index;

        public void OnSelect()
        {
            button.Select();
            Hammer.Instance.Show(button.transform.position);
        }

        NPCPanel _npcPnel;
        Button button;

        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            // Requires a child named "Button" with a Button component; its click is wired once in
            // Awake.
            button = transform.Find("Button").GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            Hammer.Instance.Hit(button.transform.position);
            GamePrimaryT18L5.Instance.OnClick(this);
        }

        public bool isHit;
        void SetRight()
        {
            // Needs a child named "Effect" as the spawn point for the shared particle object.
            ParticleObj.Instance.Show(transform.Find("Effect").transform.position);
            SpinePlay(SpineName.NPC);
        }

        void SetError()
        {
            gameObject.SetActive(false);
        }
        public void SpinePlay(SpineName name, float time)
        {
            // Always waits 0.5 s before starting the animation, whatever time is passed.
            Delay(0.5f, () =>
            {
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
            });

        }

        /// <summary>
        /// Returns the TrackEntry so callers can change it, as ShowOtherNpc does with timeScale.
        /// </summary>
        public Spine.TrackEntry SpinePlay(SpineName name)
        {
            return spine.AnimationState.SetAnimation(0, name.ToString(), false);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void MoveToTarget(Vector3 pos, bool isUP, float time = 0.5f)
        {
            // Example: isUP true with time 0.8 rises to pos.y + 3 in 0.4 s and then falls back to
            // pos.y in 0.4 s, while x moves linearly for the full 0.8 s.
            float dis = updis;
            if (!isUP)
            {
                dis = -updis;
            }
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L5ChangePos");
            transform.DOMoveX(pos.x, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                // Snaps to the exact target when the x tween ends, matching the position that the
                // y tweens also end at.
                this.transform.position = pos;
            });
            transform.DOMoveY(pos.y + dis, time / 2).SetEase(Ease.Linear).OnComplete(() =>
             {
                 transform.DOMoveY(pos.y, time / 2).SetEase(Ease.Linear);
             });
        }

        public void MoveToTarget(Vector3 pos, float time = 0.5f)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T18L5SelfCopy");
            transform.DOMove(pos, time).SetEase(Ease.Linear);
        }

        float updis = 3;
    }
}
