/*
 * One answer piece, tagged with the CaveType it fits. Options places it under a button with Show
 * and returns it to its original parent with Hide. The game moves it to the cave and calls Right
 * or Error, whose return values say how long their animations need before the caller continues.
 * Noti and CancelNoti pulse its scale as a hint.
 */
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
namespace GamePrimaryT20L4
{
    public class Diamond : ObteNor.MonoBehaviourEx
    {
        public CaveType cave;
        public enum SpineNmae {
              daantishi,
              huidacuowu,
              ruchang
        }

        SkeletonGraphic spine;
        Transform parent;
        public Vector3 pos;

        Tweener tween;
        void Awake()
        {
            spine = GetComponent<SkeletonGraphic>();
            parent = transform.parent;
            // The original parent and world position are stored so the piece can be put back
            // later.
            pos = transform.position;
        }

        public void InitPos()
        {
            transform.position = pos;
        }

        public void Noti()
        {
            Debug.Log(cave);
            transform.localScale = Vector3.one;
            // Scale runs from 1 to 1.15 and back forever (-1 loops, yoyo) until CancelNoti kills
            // the tween and resets the scale.
            tween = transform.DOScale(new Vector3(1.15f, 1.15f, 1), 0.5f).SetLoops(-1,LoopType.Yoyo);
        }

        public void CancelNoti()
        {
            if (tween != null)
            {
                tween.Kill();
                transform.localScale = Vector3.one;
                tween = null;
            }            
        }


        void PlaySpine( SpineNmae name)
        {
            spine.AnimationState.SetAnimation(0, name.ToString(), false);
        }
        public float Error()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T20L4Doudong");
            PlaySpine(SpineNmae.huidacuowu);
            return 1f;
        }


        public float Right(Transform parent)
        {
            //移到洞里 播放正确动画
            PlaySpine(SpineNmae.daantishi);
            transform.SetParent(parent);
            // Reparenting into the cave takes the diamond out of its button, so later searches of
            // the buttons' children no longer find it.
            return 1.5f;
        }

        public void Hide()
        {
            transform.SetParent(parent);
            transform.localPosition = Vector3.zero;
        }

        //只有出现的动画
        public void Show(Transform parent,float delaytime)
        {
            Delay(delaytime, () =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T20L4RuChang");
                PlaySpine(SpineNmae.ruchang);
                transform.SetParent(parent);
                // Being the first sibling draws it behind the button's other children.
                transform.SetSiblingIndex(0);
                transform.localPosition = Vector3.zero;
            });
        }

        public void Rotate(bool isRotate)
        {
            if (isRotate)
            {
                // Gives 90, 180 or 270 degrees, never 0; with isRotate false the current rotation
                // is left as it is.
                var rotateAngleZ = Random.Range(1, 4) * 90;
                transform.DORotate(new Vector3(0,0, rotateAngleZ),0);
            }
        }
    }
}
