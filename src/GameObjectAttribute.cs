/*
 * Drives one moving shape and judges it when it touches a trigger. Each frame, Update moves the
 * shape right using the shared speed. Past world x 10.5 the shape returns to its local origin, and
 * IntObjBornPos_Alone places it again. On contact, its sprite name is compared with the shared
 * curImage. A match freezes it, flies it away, counts a correct answer and resets it after 0.4 s.
 * A mismatch counts an error, flashes the shape, plays shock animations and schedules a loss. All
 * shared state goes through DataManagerT9L5.instance, which must be set before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using UnityEngine;

public class GameObjectAttribute : MonoBehaviour
{
    /// <summary>
    /// 能否移动
    /// </summary>
    public bool canMove = true;

    public string nameObj;

    public int posIndex;

    private float speed = 0.01f;

    /// <summary>
    /// Set on a correct hit so Update stops moving this shape until ResetInitDelay clears it.
    /// </summary>
    private bool isCollidedObject;
    
    private DOTweenAnimation dOTweenAnimation;

    private UnityEngine.UI.Image image;

    // Start is called before the first frame update
    void Start()
    {
        //信号回调注册
        DataManagerT9L5.instance.gamePrimaryT9L5.InfoEvent += EventAction;
        nameObj = gameObject.name;

        dOTweenAnimation = GetComponent<DOTweenAnimation>();
        dOTweenAnimation.hasOnPlay = false;

        speed = DataManagerT9L5.instance.gamePrimaryT9L5.objMoveSpeed;

        image = GetComponent<UnityEngine.UI.Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Any one of these guards skips movement for the current frame only; nothing is reset
        // here.
        if(DataManagerT9L5.instance.gamePrimaryT9L5.gameIsOver)
            return;

        if(isCollidedObject)
            return;

        if(DataManagerT9L5.instance.gamePrimaryT9L5.gameIsPause)
            return;

        if(!canMove)
            return;

        MoveObject(DataManagerT9L5.instance.gamePrimaryT9L5.objMoveSpeed);
    }

    void MoveObject(float _speed)
    {
        // The test uses world x, but the reset uses local position, so the shape snaps back to its
        // parent's origin before it is placed again.
        if(gameObject.transform.position.x > 10.5f)
        {
            gameObject.transform.localPosition = Vector3.zero;

            DataManagerT9L5.instance.gamePrimaryT9L5.IntObjBornPos_Alone(this, posIndex);
        }

        // The step is 3 × deltaTime × speed; with speed 1 at 60 fps that is 0.05 units per frame,
        // or 3 units per second.
        transform.Translate(Vector3.right * 3.0f * Time.deltaTime * _speed);
    }

    private void OnTriggerEnter2D(Collider2D collidedObject)
    {
        if (DataManagerT9L5.instance.gamePrimaryT9L5.gameIsOver)
            return;

        // Shapes are matched by sprite name, not by Image or sprite reference.
        if (gameObject.GetComponent<UnityEngine.UI.Image>().sprite.name.Equals(DataManagerT9L5.instance.gamePrimaryT9L5.curImage.sprite.name))
        {
            isCollidedObject = true;

            // The position tween and the scale both take 0.4 s, the same as the wait in
            // ResetInitDelay, so the reset happens as the fly-away ends.
            DOTween.To(() => transform.position, r => transform.position = r, new Vector3(5.0f,5.0f,5.0f), 0.4f);
            iTween.ScaleTo(gameObject, new Vector3(0.4f, 0.4f, 0.4f), 0.4f);

            ResetInit();
            AnswerResultHandle(true);
            // Records which spawn slot held the correct shape.
            DataManagerT9L5.instance.gamePrimaryT9L5.victoryCollidedObjectPosIndex = posIndex;
        }
        else
        {
            // A wrong shape is not frozen and keeps moving unless the game is over.
            isCollidedObject = false;
            AnswerResultHandle(false);
        }
    }

    void AnswerResultHandle(bool _isRight)
    {
        // Both skeletons are hidden before either outcome; index 1 is shown again by AirCraftShock
        // on a wrong answer.
        DataManagerT9L5.instance.gamePrimaryT9L5.skeletonAnimations[4].gameObject.SetActive(false);
        DataManagerT9L5.instance.gamePrimaryT9L5.skeletonAnimations[1].gameObject.SetActive(false);

        if (_isRight)
        {
            Debuger.Log("碰到正确的形状");

            DataManagerT9L5.instance.gamePrimaryT9L5.CurrectCount++;

            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
        }
        else
        {
            Debuger.Log("碰到错误的形状");

            StartCoroutine(ShapesSplah());

            DataManagerT9L5.instance.gamePrimaryT9L5.ErrorCount++;

            SingletonMono<SoundMgr>.Instance.PlayEffectError();

            SingletonMono<SoundMgr>.Instance.PlayClip("T9L5Shock", false, 1f);

            // Both shock coroutines last 1.5 s, the same delay passed to PkDelayGameOver below.
            StartCoroutine(AirCraftShock(1.5f, "huidacuowu", "daiji",DataManagerT9L5.instance.gamePrimaryT9L5.skeletonAnimations[3], null));

            StartCoroutine(AirCraftShock(1.5f, "lose2", "lose2", DataManagerT9L5.instance.gamePrimaryT9L5.skeletonAnimations[1], DataManagerT9L5.instance.gamePrimaryT9L5.skeletonAnimations[1].gameObject));

            SingletonMono<PkQuestionMgr>.Instance.PkDelayGameOver(PkResultTypeEnum.Lose, 1.5f);
        }   
    }
    
    /// <summary>
    /// 答错图形的闪烁
    /// </summary>
    /// <returns></returns>
    IEnumerator ShapesSplah()
    {
        // Three off/on pairs at 0.1 s steps take 0.5 s in total and always end with the image
        // enabled.
        image.enabled = false;
        yield return new WaitForSeconds(0.1f);
        image.enabled = true;
        yield return new WaitForSeconds(0.1f);
        image.enabled = false;
        yield return new WaitForSeconds(0.1f);
        image.enabled = true;
        yield return new WaitForSeconds(0.1f);
        image.enabled = false;
        yield return new WaitForSeconds(0.1f);
        image.enabled = true;
    }

    /// <summary>
    /// 飞机震动
    /// </summary>
    /// <returns></returns>
    IEnumerator AirCraftShock(float _time, string _nameOne, string _nameTwo, Spine.Unity.SkeletonGraphic _skeletonGraphic, GameObject _obj)
    {
        // Deactivating and then reactivating makes the object go through activation again before
        // the first animation is set.
        if (null != _obj)
        {
            _obj.SetActive(false);
            _obj.SetActive(true);
        }

        // Both animations loop; after _time the second replaces the first on track 0, and a
        // non-null _obj is hidden at the end.
        _skeletonGraphic.AnimationState.SetAnimation(0, _nameOne, true);

        yield return new WaitForSeconds(_time);

        _skeletonGraphic.AnimationState.SetAnimation(0, _nameTwo, true);

        if (null != _obj)
        {
            _obj.SetActive(false);
        }
    }

    IEnumerator ResetInitDelay()
    {
        yield return new WaitForSeconds(0.4f);
        // Unlike the "ResetInit" event handler, this path also calls MoveObjClip and places the
        // shape at a new start position.
        DataManagerT9L5.instance.gamePrimaryT9L5.initObjCount = 0;
        isCollidedObject = false;
        iTween.ScaleTo(gameObject, Vector3.one, 0.1f);
        gameObject.transform.localPosition = Vector3.zero;
        DataManagerT9L5.instance.gamePrimaryT9L5.MoveObjClip();
        DataManagerT9L5.instance.gamePrimaryT9L5.IntObjBornPos_Alone(this, posIndex);
    }

    void ResetInit()
    {
        StartCoroutine(ResetInitDelay());
    }

    /// <summary>
    /// 事件响应
    /// </summary>
    /// <param name="_info"></param>
    public void EventAction(string _info)
    {
        // Only the first '#'-separated field is read; any message other than "ResetInit" is
        // ignored.
        string[] strs = _info.Split('#');

        switch (strs[0])
        {
            case "ResetInit":
                DataManagerT9L5.instance.gamePrimaryT9L5.initObjCount = 0;
                isCollidedObject = false;
                iTween.ScaleTo(gameObject, Vector3.one, 0.1f);
                gameObject.transform.localPosition = Vector3.zero;
                break;
        }
    }

    void OnDestroy()
    {
        // DataManagerT9L5 nulls its instance when it is destroyed, so unsubscribing is skipped if
        // it went first.
        if (null != DataManagerT9L5.instance)
        {
            //销毁注销
            DataManagerT9L5.instance.gamePrimaryT9L5.InfoEvent -= EventAction;
        }
    }
}
