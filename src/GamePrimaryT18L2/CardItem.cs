/*
 * Drives one memory card: a back image and a face image under a Spine graphic, plus a number that
 * says which cards pair up. Cards start face down; CardOver tweens the rotation, and Update
 * switches the face on or off depending on the angle of the back. Clicks go to
 * GamePrimaryT18L2.Instance.CardOnClick, which sets isActive, and isActive scales the card and
 * moves the shared CardActive marker. UI selection enlarges the card and moves the Curser.
 * ShowNoti pulses the face while hiding the back, until HideNoti or the next click.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ObteNor;
using Spine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Image = UnityEngine.UI.Image;

namespace GamePrimaryT18L2
{
    public class CardItem: MonoBehaviourEx
        ,ISelectHandler, IDeselectHandler
    {
        private Image bgIcom;

        private Image faceIcon;

        private Spine.Unity.SkeletonGraphic spine;
        private int number;
        public int GetNumber => number;

        /// <summary>
        /// True while a flip is under way, and Update does nothing while it is false.
        /// </summary>
        private bool isCardOver;
        
        /// <summary>
        /// Starts true so that the CardOver(false, 0) call in InitShow takes the face-down branch.
        /// </summary>
        private bool _isFace = true;

        private Button button;


        private bool _isActive;
        /// <summary>
        /// Setting true enlarges the card and moves the CardActive marker onto it; setting false
        /// shrinks the card back and hides the marker. Both need CardActive.Instance to exist.
        /// </summary>
        public bool isActive
        {
            get=>_isActive;
            set
            {
                _isActive = value;
                if (value)
                {
                    SetScale(1.1f);
                    CardActive.Instance.Active(gameObject);
                }
                else
                {
                    SetScale(1f);
                    CardActive.Instance.DisActive();
                }
            }
        }

        private bool isNoti;
        

        /// <summary>
        /// Repeated calls are ignored while the hint is on.
        /// </summary>
        public void ShowNoti()
        {
            if (isNoti)
            {
                return;
            }

            isNoti = true;
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            bgIcom.enabled = false;
            StartCoroutine(ColorChange());
        }

        /// <summary>
        /// Only clears the flag. ColorChange sees it on its next tick and restores full alpha.
        /// </summary>
        public void HideNoti()
        {
            isNoti = false;
            bgIcom.enabled = true;
            
        }

        /// <summary>
        /// Every 0.02 s shifts the face's alpha by 0.06, down from 1 until it reaches 0.5 or below
        /// and then back up to 1, which takes about 0.18 s each way. isNoti is checked only between
        /// ticks, and on exit the alpha is reset to 1.
        /// </summary>
        IEnumerator ColorChange()
        {
            float f = 1;
            bool add = false;
            while (isNoti)
            {
                yield return new WaitForSeconds(0.02f);
                if (add)
                {
                    f += 0.06f;
                    if (f >= 1)
                    {
                        add = false;
                    }
                }
                else
                {
                    f -= 0.06f;
                    if (f <= 0.5)
                    {
                        add = true;
                    }
                }
                faceIcon.color= new Color(1,1,1,f);
            }

            faceIcon.color= new Color(1,1,1,1);
        }

        private void Awake()
        {
            // Children are found by name, so these paths must match the object's hierarchy.
            spine =transform.Find("1_spine").GetComponent<Spine.Unity.SkeletonGraphic>();
            
            bgIcom = transform.Find("beimian").GetComponent<Image>();
            faceIcon = transform.Find("1_spine/Image").GetComponent<Image>();
            InitShow();

            button = GetComponent<Button>();
            button.onClick.AddListener(OnClick);
        }

        /// <summary>
        /// Forwards to the game first, then clears any hint on this card.
        /// </summary>
        private void OnClick()
        {
            Debug.Log("onclick");
            SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            GamePrimaryT18L2.Instance.CardOnClick(this);
            HideNoti();
        }


        /// <summary>
        /// Hides the marker and disables the button so a matched card can't be clicked again, then
        /// plays the one-shot xiaoshi animation on track 0.
        /// </summary>
        public void PlayRight()
        {
            CardActive.Instance.DisActive();
            button.enabled = false;
            Spine.TrackEntry te = spine.AnimationState.SetAnimation(0, "xiaoshi", false);
            te.Complete += p =>
            {
            };
        }

        public void PlayError()
        {
            spine.AnimationState.SetAnimation(0, "huidacuowu", false);
        }

        /// <summary>
        /// Switches bone followers off before the rotation changes, then CardOver(false, 0) turns
        /// the card face down at once.
        /// </summary>
        private void InitShow()
        {
            bgIcom.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = false;
            faceIcon.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = false;
            
            CardOver(false,0);
        }

        /// <summary>
        /// index is the pairing key, and two cards match when their numbers are equal.
        /// </summary>
        public void SetIcon(Sprite icon,int index)
        {
            faceIcon.sprite = icon;
            number = index;
        }

        

        /// <summary>
        /// Runs when the face-up tween finishes: it clears the flip flag and turns the bone
        /// followers back on.
        /// </summary>
        private void CardOverEnd()
        {
            isCardOver = false;
            bgIcom.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = true;
            faceIcon.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled =true;
        }
        /// <summary>
        /// Handles two changes. Face down to face up is tweened over time, with Update showing the
        /// face once the back passes 90 degrees. Face up to face down snaps the back to 180 at once
        /// and hides the face. Asking for a state the card already has only logs. A positive
        /// delayTime repeats the call after that many seconds.
        /// </summary>
        public void CardOver(bool isFace,float time,float delayTime=0)
        {
            if (delayTime > 0)
            {
                StartCoroutine(CardOverCon(isFace,time,delayTime));
                return;
            }
            isCardOver = true;
            bgIcom.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = false;
            faceIcon.GetComponent<Spine.Unity.BoneFollowerGraphic>().enabled = false;
            if (_isFace==false&&isFace)
            {
                bgIcom.rectTransform.DORotate(new Vector3(0, 0, 0), time).SetEase(Ease.Linear);
                faceIcon.rectTransform.DORotate(new Vector3(0, 0, 0), time).SetEase(Ease.Linear).OnComplete(() => { 
                    CardOverEnd();
                });
            }
            else if(_isFace==true&&!isFace)
            {
                bgIcom.rectTransform.DORotate(new Vector3(0, 180, 0), 0).SetEase(Ease.Linear);
                faceIcon.rectTransform.DORotate(new Vector3(0, 180, 0), time).SetEase(Ease.Linear);
                isCardOver = false;
                _isFace = false;
                faceIcon.enabled = false;
            }
            else
            {
                Debug.Log("翻转失败");
            }
            
        }

        private IEnumerator CardOverCon(bool isFace,float time,float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            CardOver(isFace,time,0);
        }
        protected virtual void Update()
        {
            if(!isCardOver)
                return;
            // While flipping, the face is hidden when the back's y angle is above 90 and below
            // 270, and shown otherwise. On the way from 180 to 0, it is hidden at 120 and shown at
            // 60.
            if (bgIcom.rectTransform.rotation.eulerAngles.y > 90)
            {
                if (bgIcom.rectTransform.rotation.eulerAngles.y < 270)
                {
                    faceIcon.enabled = false;
                    return;
                }
            }

            if (bgIcom.rectTransform.rotation.eulerAngles.y <= 90 || bgIcom.rectTransform.rotation.eulerAngles.y >= 270)

            {
                faceIcon.enabled = true;
            }

        }

        public void SelectedActive()
        {
        }


        /// <summary>
        /// Fires on UI selection: enlarges the card, moves the Curser onto it and plays the select
        /// sound.
        /// </summary>
        public void OnSelect(BaseEventData eventData)
        {
            SetScale(1.1f);
            SingletonMono<Curser>.Instance.SetCurser(this.gameObject);
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
        }

        /// <summary>
        /// An active card keeps its enlarged scale after losing selection.
        /// </summary>
        public void OnDeselect(BaseEventData eventData)
        {
            if (!isActive)
            {
                SetScale(1f);
            }
        }

        /// <summary>
        /// The face image sits under the spine object, so it scales with it.
        /// </summary>
        public void SetScale(float scale)
        {
            bgIcom.transform.localScale=Vector3.one*scale;
            spine.transform.localScale=Vector3.one*scale;
        }
    }
}
