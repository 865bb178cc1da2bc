/*
 * Runs a find-the-target mini game over several rounds. After a title intro,
 * PoissonDiskResultHelper scatters one target and many decoys, and a copy of the target is zoomed
 * in a hint panel. The player then picks the target with the arrow keys plus Enter, or with a
 * mouse click. A correct pick chains through Invoke calls and tween callbacks: twinkle, fly-out
 * with a light road, shockwave, decoy blasts, then a win animation that reports a PK result or
 * starts the next round. The isGameStart and isFly flags gate the per-frame work, and every Invoke
 * names its method as a string, so renaming one silently breaks the chain.
 */
using DG.Tweening;
using UnityEngine;
using Spine.Unity;
using ETHotfix;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GamePrimaryT30L4 : GameBasePanel {

    public Transform title;
    //计时
    private float mShowStartTitleTime = 4.0F;
    public GameObject ox_spine;
    /// <summary>
    /// Round number used to index enemyIndex. Daily task rounds run 0, 1 and 2, while PK mode takes
    /// the round from the PK question manager.
    /// </summary>
    private int gameIndex;
    private GamePlayModeEnum currentMode;

    public GameObject plane;

    /// <summary>
    /// Decoy prefabs. target1 and target2 hold the matching target prefab at the same index, so all
    /// three arrays must line up.
    /// </summary>
    public GameObject[] enemy;
    public GameObject[] target1;
    public GameObject[] target2;
    public Transform enemyParent;

    public Transform cursor;
    /// <summary>
    /// Units per second that the arrow keys move the cursor.
    /// </summary>
    private float cursorSpeed = 400f;
    /// <summary>
    /// True only while the player may pick. It is cleared during the hint, the success sequence and
    /// the error pause.
    /// </summary>
    private bool isGameStart = false;

    /// <summary>
    /// Serves both as the hit radius around the target and as the margin the cursor keeps from the
    /// ±640 by ±360 edges.
    /// </summary>
    private float enterCursorDis = 80f;

    public Transform hintPanel;

    /// <summary>
    /// Permutation of decoy prefab indices. Its first three slots are shuffled so each daily round
    /// uses a different prefab.
    /// </summary>
    private int[] enemyIndex;
    private List<GameObject[]> targetList = new List<GameObject[]>();
    /// <summary>
    /// Element 0 is the target and the rest are decoys, because PoissonDiskResultHelper
    /// instantiates the target first.
    /// </summary>
    private List<GameObject> enemyList = new List<GameObject>();

    public Transform lightRoad;

    private bool isFly = false;
    /// <summary>
    /// With flyTime at 1 second, the target travels about 1500 units before it is hidden.
    /// </summary>
    private float flySpeed = 1500f;
    private float flyTime = 1f;
    private float curFlyTime;

    public SkeletonGraphic attackEffect;

    //提示计时
    private bool isShowHint = false;
    /// <summary>
    /// Seconds of play in the current round. Once it reaches hintTime (30), the target starts
    /// twinkling.
    /// </summary>
    private float curTime;
    private float hintTime = 30f;
    private Tween hintTween;

    #region 生成随机位置
    /// <summary>
    /// Set by PoissonDiskResultHelper.Generate to the target's random aim offset, and used for both
    /// axes of the light road position.
    /// </summary>
    public static float centerPos;
    #endregion

    private int randomTargetIndex;

    /// <summary>
    /// Holds the callback handed to the next zoom or twinkle tween. Each handler removes itself
    /// when it runs.
    /// </summary>
    private Callback aniComplete;
    private PoissonDiskResultHelper m_poissonhelper;
    private PkResultTypeEnum pkResult;

    /// <summary>
    /// Init must fill targetList and enemyIndex before ResetData reads them. The title is hidden
    /// after mShowStartTitleTime seconds, which starts the first round.
    /// </summary>
    protected override void Start () {
        base.Start ();
        Init ();
        GetGamePlayInfo ();
        Singleton<StartTitleMgr>.Instance.Init (StageTypeEnum.Primary, title, 30, 4);
        PlayTitleAnim ();
        Invoke ("PlayerLevelNameSound", 0.5f);
        SingletonMono<SoundMgr>.Instance.PlayClip (SoundEnum.gameBgm);
        Invoke ("HideStartTitle", mShowStartTitleTime);
    }

    private void Init () {
        targetList.Add (target1);
        targetList.Add (target2);

        m_poissonhelper = new PoissonDiskResultHelper ();
        m_poissonhelper.SetPrefabParent (enemyParent);
        // Sets the shaders for the correct and wrong marks that the ox animator shows.
        ox_spine.transform.Find ("dui").GetComponent<Image> ().material.shader = Shader.Find ("UI/drawDui");
        ox_spine.transform.Find ("cuo").GetComponent<Image> ().material.shader = Shader.Find ("UI/drawCuo");

        // Shuffled once per scene, so all daily rounds share one order.
        SetRandomEnemy ();
    }

    private void GetGamePlayInfo () {
        if (GamePlayModeEnum.Pk.Equals (SingletonMono<DataMgr>.Instance.GamePlayMode)) {
            Debuger.Log ("PK模式");
            currentMode = GamePlayModeEnum.Pk;
            // The manager's index is one-based, so its 1 maps to round 0.
            gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex () - 1;
        } else {
            Debuger.Log ("每日任务模式");
            currentMode = GamePlayModeEnum.DayTask;
            gameIndex = 0;
        }
    }

    private void PlayTitleAnim () {
        //显示
        title.localScale = Vector3.one;
        DOTweenAnimation[] anims = title.GetComponentsInChildren<DOTweenAnimation> ();
        for (int i = 0; i < anims.Length; i++) {
            anims[i].DOPlayForward ();
        }
    }

    private void PlayerLevelNameSound () {
        SingletonMono<SoundMgr>.Instance.PlayGameTitleSound (StageTypeEnum.Primary, 30, 4);
    }
    /// <summary>
    /// 首字表现
    /// </summary>
    void HideStartTitle () {
        title.GetComponent<RectTransform> ().localScale = Vector3.zero;
        GameStart ();
    }

    private void GameStart () {
        ResetData ();
        Invoke ("ShowAnswer", 1f);
    }

    private void ResetData () {
        isGameStart = false;

        curTime = 0;
        isShowHint = false;
        //生成
        m_poissonhelper.SetPrefab (enemy[enemyIndex[gameIndex]]);
        randomTargetIndex = Random.Range (0, 2);
        m_poissonhelper.SetTarget (targetList[randomTargetIndex][enemyIndex[gameIndex]]);
        enemyList = m_poissonhelper.Generate ();
        // Starts at 1 to skip the target. Each decoy's first child, which BlastCoroutine later
        // shows, and that child's children get the additive particle shader.
        for (int i = 1; i < enemyList.Count; i++) {
            enemyList[i].transform.GetChild (0).GetComponent<Renderer> ().material.shader = Shader.Find ("Mobile/Particles/Additive");
            for (int j = 0; j < enemyList[i].transform.GetChild (0).childCount; j++) {
                enemyList[i].transform.GetChild (0).GetChild (j).GetComponent<Renderer> ().material.shader = Shader.Find ("Mobile/Particles/Additive");
            }
        }
        plane.gameObject.SetActive (true);
    }

    private void SetRandomEnemy () {
        enemyIndex = null;
        // Starts as 0..n-1, and three swaps with random slots settle slots 0 to 2, which stay
        // distinct because swaps keep a permutation. It needs at least three prefabs. Example with
        // five prefabs and draws 4, 4, 0: 01234 becomes 41230, then 40231, then 20431, so the
        // rounds use prefabs 2, 0 and 4.
        enemyIndex = new int[enemy.Length];
        for (int i = 0; i < enemyIndex.Length; i++) {
            enemyIndex[i] = i;
        }
        int randomNumber = 0;
        for (int i = 0; i < 3; i++) {
            randomNumber = Random.Range (0, enemyIndex.Length);
            int temp = enemyIndex[i];
            enemyIndex[i] = enemyIndex[randomNumber];
            enemyIndex[randomNumber] = temp;
        }
    }

    private void ShowAnswer () {
        SingletonMono<SoundMgr>.Instance.PlayClip ("PrimaryIntroduceT30L4");
        // A fresh instance under hintPanel. HintAnimationComplete later destroys it as the panel's
        // first child.
        var go = Instantiate (targetList[randomTargetIndex][enemyIndex[gameIndex]], hintPanel);
        go.transform.localPosition = Vector3.zero;
        hintPanel.gameObject.SetActive (true);
        hintPanel.GetComponent<DOTweenAnimation> ().DORestart ();
        SingletonMono<SoundMgr>.Instance.PlayClip ("T30L4ShowAnswer");
        Invoke ("PlayHintZoomAni", 2f);
    }

    private void PlayHintZoomAni () {
        aniComplete = HintAnimationComplete;
        // Three zoom cycles to 1.2 times size and back, after which the player gets control.
        ZoomGameObject (hintPanel.GetChild (0).gameObject, 3, aniComplete);
    }

    private void HintAnimationComplete () {
        // Removing itself leaves aniComplete empty, so the later += in ShowCorretPlane chains only
        // PlayLightRaodAni.
        aniComplete -= HintAnimationComplete;
        Destroy (hintPanel.GetChild (0).gameObject);
        hintPanel.gameObject.SetActive (false);

        isGameStart = true;
        cursor.localPosition = Vector3.zero;
        cursor.gameObject.SetActive (true);
    }

    private void Update () {
        // Input, timers and hints run only while picking is allowed and the game is not paused.
        if (isGameStart && !GetPause()) {
            ConfirmButton ();
            TouchMode ();
            TimerCount ();
            ShowHint ();
        }
    }

    private void FixedUpdate () {
        if (isGameStart && !GetPause()) {
            // Uses Time.deltaTime, which inside FixedUpdate equals the fixed step.
            CursorMovement ();
        }
        // Runs independently of isGameStart, which is already false by the time the target flies.
        if (isFly && !GetPause()) {
            PlayOutScreen ();
        }
    }

    private void TouchMode () {
        if (Input.GetMouseButtonDown (0)) {
            // Mouse pixels are shifted to centre-origin coordinates for a 1280 by 720 screen, then
            // clamped 80 inside each edge. Example: a click at (10, 700) gives (-630, 340), which
            // is clamped to (-560, 280).
            cursor.localPosition = Input.mousePosition - new Vector3 (640f, 360f, 0);
            if (cursor.localPosition.x <= -640f + enterCursorDis) {
                cursor.localPosition = new Vector3 (-640f + enterCursorDis, cursor.localPosition.y, 0);
            } else if (cursor.localPosition.x >= 640f - enterCursorDis) {
                cursor.localPosition = new Vector3 (640f - enterCursorDis, cursor.localPosition.y, 0);
            }
            if (cursor.localPosition.y >= 360f - enterCursorDis) {
                cursor.localPosition = new Vector3 (cursor.localPosition.x, 360f - enterCursorDis, 0);
            } else if (cursor.localPosition.y <= -360f + enterCursorDis) {
                cursor.localPosition = new Vector3 (cursor.localPosition.x, -360f + enterCursorDis, 0);
            }
            CheckPlane ();
        }
    }

    private void ConfirmButton () {
        // Either the input manager's Enter or the keypad Enter picks at the current cursor
        // position.
        if (SingletonMono<InputMgr>.Instance.GetKeyDown (KeyCodeInput.Enter) || Input.GetKeyDown (KeyCode.KeypadEnter)) {
            CheckPlane ();
        }
    }

    private void CheckPlane () {
        // Adding enemyParent.localPosition moves the target's position out of enemyParent's frame
        // so it can be compared with the cursor. A distance of 80 or less counts as a hit.
        if (Vector2.Distance (cursor.localPosition, enemyList[0].transform.localPosition + enemyParent.localPosition) <= enterCursorDis) {
            ShowCorretPlane ();
        } else {
            ShowError ();
        }
    }

    private void ShowCorretPlane () {
        isGameStart = false;
        if (isShowHint) {
            // Kill(true) completes the hint twinkle, then the colour is set back to opaque.
            hintTween.Kill (true);
            hintTween = null;
            enemyList[0].GetComponent<SkeletonGraphic> ().color = new Color (1f, 1f, 1f, 1f);
        }
        // SetParent keeps world position by default, so the target stays where it is while leaving
        // enemyParent.
        enemyList[0].transform.SetParent (enemyParent.parent);
        aniComplete += PlayLightRaodAni;
        // Two twinkle cycles run before PlayLightRaodAni.
        TwinkleGameObject (enemyList[0], 2, aniComplete);
        SingletonMono<SoundMgr>.Instance.PlayClip ("T30L4Correct");

    }

    private void PlayLightRaodAni () {
        aniComplete -= PlayLightRaodAni;
        cursor.gameObject.SetActive (false);
        // Copies the target's z rotation, which matches the direction it is about to fly.
        lightRoad.localEulerAngles = new Vector3 (0, 0, enemyList[0].transform.localEulerAngles.z);
        lightRoad.transform.localPosition = new Vector3 (centerPos, centerPos, 0);
        lightRoad.gameObject.SetActive (true);

        SingletonMono<SoundMgr>.Instance.PlayClip ("T30L4Laser");
        curFlyTime = 0;
        isFly = true;
    }

    private void PlayOutScreen () {
        if (curFlyTime < flyTime) {
            // Moves along the target's up axis, which Generate pointed at the aim point.
            enemyList[0].transform.localPosition += enemyList[0].transform.up * Time.deltaTime * flySpeed;
            curFlyTime += Time.deltaTime;
        } else {
            isFly = false;
            // Hidden rather than destroyed. DestroyEnemy removes it later together with the
            // decoys.
            enemyList[0].gameObject.SetActive (false);
            AttackEffect ();
        }
    }

    private void AttackEffect () {
        lightRoad.gameObject.SetActive (false);
        attackEffect.gameObject.SetActive (true);
        attackEffect.AnimationState.SetAnimation (0, "chongjibo", false);
        Invoke ("EnemyBlast", 0.4f);
    }

    private void EnemyBlast () {

        float randomTime = 0f;
        for (int i = 1; i < enemyList.Count; i++) {
            // Each decoy waits its own random delay of 0 to 1 second, so all blasts start before
            // PlayWinAni fires at 2 seconds.
            randomTime = Random.Range (0, 1f);
            StartCoroutine (BlastCoroutine (randomTime, enemyList[i]));
        }
        SingletonMono<SoundMgr>.Instance.PlayClip ("T30L4EnemyBlast");
        Invoke ("PlayWinAni", 2);
    }

    private IEnumerator BlastCoroutine (float waitTime, GameObject go) {
        yield return new WaitForSeconds (waitTime);
        go.transform.GetChild (0).gameObject.SetActive (true);
        go.GetComponentInChildren<SkeletonGraphic> ().AnimationState.SetAnimation (0, "baozha", false);
    }

    private void PlayWinAni () {

        currectCount++;
        attackEffect.gameObject.SetActive (false);
        ox_spine.GetComponent<Animator> ().Play ("dui");

        SingletonMono<SoundMgr>.Instance.PlayClip (SoundEnum.effectCurrect);

        SingletonMono<SoundMgr>.Instance.PlayClip ("T30L4PassLevel");

        // Destroys the target and decoys and clears the list shared with the helper.
        DestroyEnemy ();
        if (currentMode == GamePlayModeEnum.Pk) {
            pkResult = PkResultTypeEnum.Win;
            Invoke ("PKResult", 2);
        } else {
            // Round 2 is the last daily round. Otherwise the next layout is generated after 2
            // seconds.
            if (gameIndex == 2) {
                Invoke ("GameOverSendScore", 2f);

            } else {
                gameIndex++;
                Invoke ("GameStart", 2f);
            }
        }
    }

    private void ShowError () {
        // Picking pauses here. In daily mode ContinueGame restores it after 1.5 seconds, while in
        // PK mode one miss reports a loss.
        isGameStart = false;

        ox_spine.GetComponent<Animator> ().Play ("cuo");
        SingletonMono<SoundMgr>.Instance.PlayClip (SoundEnum.soundError);
        SingletonMono<SoundMgr>.Instance.PlayClip (SoundEnum.effectError);

        errorCount++;
        if (currentMode == GamePlayModeEnum.Pk) {
            pkResult = PkResultTypeEnum.Lose;
            Invoke ("PKResult", 1.5f);
        } else {
            Invoke ("ContinueGame", 1.5f);
        }
    }

    private void ContinueGame () {
        // Only the flag is restored. The layout and the hint timer carry on.
        isGameStart = true;
    }

    private void DestroyEnemy () {
        for (int i = 0; i < enemyList.Count; i++) {
            Destroy (enemyList[i]);
        }
        enemyList.Clear ();
    }

    private void CursorMovement () {
        // Only one arrow key applies per step, in the order left, right, up, down, with the same
        // 80-unit edge margin as clicks.
        if (Input.GetKey (KeyCode.LeftArrow)) {
            cursor.localPosition += Vector3.left * Time.deltaTime * cursorSpeed;
            if (cursor.localPosition.x <= -640f + enterCursorDis) {
                cursor.localPosition = new Vector3 (-640f + enterCursorDis, cursor.localPosition.y, 0);
            }
        } else if (Input.GetKey (KeyCode.RightArrow)) {
            cursor.localPosition += Vector3.right * Time.deltaTime * cursorSpeed;
            if (cursor.localPosition.x >= 640f - enterCursorDis) {
                cursor.localPosition = new Vector3 (640f - enterCursorDis, cursor.localPosition.y, 0);
            }
        } else if (Input.GetKey (KeyCode.UpArrow)) {
            cursor.localPosition += Vector3.up * Time.deltaTime * cursorSpeed;
            if (cursor.localPosition.y >= 360f - enterCursorDis) {
                cursor.localPosition = new Vector3 (cursor.localPosition.x, 360f - enterCursorDis, 0);
            }
        } else if (Input.GetKey (KeyCode.DownArrow)) {
            cursor.localPosition += Vector3.down * Time.deltaTime * cursorSpeed;
            if (cursor.localPosition.y <= -360f + enterCursorDis) {
                cursor.localPosition = new Vector3 (cursor.localPosition.x, -360f + enterCursorDis, 0);
            }
        }
    }

    private void ShowHint () {
        // Counts only while isTips is set and the hint has not been shown, so the hint fires at
        // most once per round.
        if (isTips && !isShowHint) {
            curTime += Time.deltaTime;
            if (curTime >= hintTime) {
                isShowHint = true;
                SingletonMono<SoundMgr>.Instance.PlayClip (SoundEnum.soundTips);
                // No callback follows this twinkle. ShowCorretPlane stops it through hintTween.
                TwinkleGameObject (enemyList[0], -1, null);
            }
        }
    }

    #region pk模式接口
    private void PKResult () {
        SingletonMono<PkQuestionMgr>.Instance.NextGame (pkResult);
    }
    #endregion

    private void TimerCount () {
        timerCount += Time.deltaTime;
    }

    delegate void Callback ();

    //闪烁
    private void TwinkleGameObject (GameObject go, int twinkleCount, Callback callback) {
        SkeletonGraphic sg = go.GetComponent<SkeletonGraphic> ();
        if (sg != null) {
            // Fades alpha to 0.2 and back. twinkleCount times two yoyo loops gives twinkleCount
            // full cycles, and every call overwrites hintTween.
            hintTween = sg.DOColor (new Color (1, 1, 1, 0.2f), 0.5f).SetAutoKill (true).SetLoops (twinkleCount * 2, LoopType.Yoyo).Play ().OnComplete (delegate {
                if (callback != null) {
                    callback ();
                }
            });
        } else {
            // Without a SkeletonGraphic, no tween runs and the callback never fires.
            Debug.Log ("当前物体没有spine动画");
        }

    }

    //放大缩小
    private void ZoomGameObject (GameObject go, int zoomCount, Callback callback) {
        // Follows the same loop rule as the twinkle. The callback is called without a null check,
        // so callers must pass one.
        go.transform.DOScale (Vector3.one * 1.2f, 0.5f).SetAutoKill (true).SetLoops (zoomCount * 2, LoopType.Yoyo).Play ().OnComplete (delegate {
            callback ();
        });
    }
}
