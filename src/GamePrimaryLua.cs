/*
 * Runs Lua scripts through xLua on Unity GameObjects. All scripts share one static LuaEnv: the
 * first InitLuaEnv call creates it, adds a file loader backed by Loader.instance and spawns a
 * persistent object whose LuaBehaviorGlobalTable runs the "Global" script and ticks the
 * environment. LuaBehavior and GamePrimaryLua each give their object its own table, which falls
 * back to the globals for lookups. That table is filled with object references, the script is run
 * inside it, and named Lua functions are pulled out as delegates that Unity lifecycle messages
 * call. GamePrimaryLua adds a title screen, then three stages or one PK round advanced by
 * NextGame, arrow and confirm input sent to Lua, and a hint timer. LuaComponent instead builds
 * instances from a Lua class table through its "new" function.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using XLua;
using System.Collections.Generic;
using Spine.Unity;
using ETHotfix;

/// <summary>
/// A panel that runs one Lua script through a game flow. It derives from GameBasePanel, not
/// LuaBehavior, so it repeats the table setup itself.
/// </summary>
[CSharpCallLua]
[LuaCallCSharp]
public class GamePrimaryLua : GameBasePanel
{
   
    [Header("LuaModule")]
    public LuaTable table;
    /// <summary>
    /// Name handed to Loader.instance.LoadLuaFile; if empty, Awake skips all Lua setup.
    /// </summary>
    public string luaFile;
    /// <summary>
    /// These delegates hold the script's same-named top-level functions and stay null when the
    /// script does not define them.
    /// </summary>
    public System.Action actionOnEnable;
    public System.Action actionAwake;
    public System.Action actionStart;
    public System.Action actionUpdate;
    public System.Action actionOnDestroy;
    public System.Action actionOnDisable;
    public Action<Collision> actionOnCollisionEnter;
    [SerializeField]
    public List<Rejection> unityObjects;
    [SerializeField]
    public List<Rejection2> dictionary;

    public System.Action actionOnInvoke;
    public Action<Collider> actionOnTriggerEnter;

    /// <summary>
    /// Receives the summed arrow-key direction from Update.
    /// </summary>
    public Action<Vector3> actionOnMove;
    public Action actionOnSubmit;
    public Action actionDoTip;
    /// <summary>
    /// Created in Awake, advanced in Update by Time.deltaTime and exposed to the script as
    /// delayPlayer; ShowTitle schedules the first NextGame on it.
    /// </summary>
    public STimeStateTracker SDelayPlayer;

    public string gamePrimaryNameString = "GamePrimaryNameT31L2";
    /// <summary>
    /// Seconds the hint timer must run before doTipContent is called.
    /// </summary>
    float tipMaxTime = 10;

    /// <summary>
    /// Creates the shared environment only once; later calls do nothing while LuaBehavior.luaEnv is
    /// set. The field is assigned before the global object is built, because
    /// LuaBehaviorGlobalTable.Init reads it.
    /// </summary>
    public void InitLuaEnv()
    {
        if (LuaBehavior.luaEnv == null)
        {
            LuaBehavior.luaEnv = new LuaEnv();
            LuaBehavior.luaEnv.AddBuildin("lpeg", XLua.LuaDLL.Lua.LoadLpeg);
            LuaBehavior.luaEnv.AddBuildin("pb", XLua.LuaDLL.Lua.LoadLuaProfobuf);
            // Used by require: returns the file's UTF-8 bytes, or null when Loader has no such
            // file so xLua reports it as not found by this loader.
            LuaBehavior.luaEnv.AddLoader((ref string filename) =>
            {
                string fileString = Loader.instance.LoadLuaFile(filename);
                if (fileString != null)
                {
                    return System.Text.Encoding.UTF8.GetBytes(fileString);
                }
                return null;
            });
            // Init must run right after AddComponent, because that component's Awake is empty and
            // does no setup of its own.
            var go = new GameObject();
            go.name = "[[LUA GlobalTable]]";
            LuaBehaviorGlobalTable luaBehaviorTable = go.AddComponent<LuaBehaviorGlobalTable>();
            luaBehaviorTable.Init();
        }
    }

    public void Awake()
    {
        // Created before the luaFile check, so Update and ShowTitle can use it even on a panel
        // without a script.
        SDelayPlayer = new STimeStateTracker();
        InitLuaEnv();
        if (string.IsNullOrEmpty(luaFile))
        {
            return;
        }
        // Lookups of names this table lacks fall through __index to the globals, while assignments
        // stay in this table, so scripts do not overwrite each other's top-level names. Disposing
        // meta drops only the C# handle; the table keeps its metatable.
        table = LuaBehavior.luaEnv.NewTable();
        var meta = LuaBehavior.luaEnv.NewTable();
        meta.Set("__index", LuaBehavior.luaEnv.Global);
        table.SetMetaTable(meta);
        meta.Dispose();
        table.Set("gameObject", gameObject);
        table.Set("transform", transform);
        // Lets the script and coroutineBind refer to their own table by name.
        table.Set("tableSelf", table);
        table.Set("delayPlayer", SDelayPlayer);

        foreach (var r in unityObjects)
        {
            table.Set(r.name, r.target);
        }
        foreach(var r in dictionary)
        {
            table.Set(r.key, r.value);
        }



        // Runs the script with the table as its environment. coroutineBind is prepended so its
        // helpers exist before the script body runs. The chunk name is used in error messages:
        // object "Panel" with file "game1" gives "object:Panel lua:game1".
        string strLuafile = Loader.instance.LoadLuaFile(luaFile);
        LuaBehavior.luaEnv.DoString(coroutineBind + strLuafile, "object:" + gameObject.name + " lua:" + (luaFile), table);
        // Fetched only after the script has run, since its top-level function definitions must
        // exist first.
        actionAwake = table.Get<System.Action>("awake");
        actionStart = table.Get<System.Action>("start");
        actionUpdate = table.Get<Action>("update");
        actionOnDestroy = table.Get<Action>("onDestroy");
        actionOnEnable = table.Get<Action>("onEnable");
        actionOnDisable = table.Get<Action>("onDisable");
        actionOnInvoke = table.Get<Action>("onInvoke");
        actionOnCollisionEnter = table.Get<Action<Collision>>("onCollisionEnter");
        actionOnTriggerEnter = table.Get<Action<Collider>>("onTriggerEnter");

        actionOnMove = table.Get<Action<Vector3>>("onMove");
        actionOnSubmit = table.Get<Action>("onSubmit");
        actionDoTip = table.Get<Action>("doTipContent");
        // Lua awake runs last, once every delegate has been fetched.
        if (actionAwake != null)
        {
            actionAwake();
        }

    }
    /// <summary>
    /// Rebuilds the table from another file without the inspector entries or delayPlayer, and does
    /// not call awake. start, onMove, onSubmit and doTipContent are not fetched, so those delegates
    /// keep their earlier values. Returns the new table to the caller.
    /// </summary>
    public LuaTable InitByLua(string luaFileName)
    {
        table = LuaBehavior.luaEnv.NewTable();
        var meta = LuaBehavior.luaEnv.NewTable();
        meta.Set("__index", LuaBehavior.luaEnv.Global);
        table.SetMetaTable(meta);
        meta.Dispose();
        table.Set("gameObject", gameObject);
        table.Set("transform", transform);
        table.Set("tableSelf", table);
        string strLuafile = Loader.instance.LoadLuaFile(luaFileName);
        LuaBehavior.luaEnv.DoString(coroutineBind + strLuafile, "object:" + gameObject.name + " lua:" + (luaFileName), table);
        actionUpdate = table.Get<Action>("update");
        actionOnDestroy = table.Get<Action>("onDestroy");
        actionOnEnable = table.Get<Action>("onEnable");
        actionOnDisable = table.Get<Action>("onDisable");
        actionOnInvoke = table.Get<Action>("onInvoke");
        actionOnCollisionEnter = table.Get<Action<Collision>>("onCollisionEnter");
        actionOnTriggerEnter = table.Get<Action<Collider>>("onTriggerEnter");
        return table;
    }



    public GameObject title;

    /// <summary>
    /// particleArea without MaskArea2 only logs an error and continues. ox_spine must have "dui"
    /// and "cuo" children with an Image, or the shader lines throw. IsPKMode runs before ShowTitle
    /// because it also sets pkRound, which NextGame reads.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        if (particleArea.GetComponent<MaskArea2>() == null)
        {
            Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
        }

        ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
        ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

        // Setting timeScale to 0 makes Time.deltaTime zero, which halts SDelayPlayer and the hint
        // timer, since both count with it.
        onpauseEvent = (bool ispause) => {
            if (ispause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        };
        RegisterGetPauseEvent(onpauseEvent);

        base.Start();
        isPKModel = IsPKMode();
        ShowTitle();
        if (actionStart != null)
        {
            actionStart();
        }
    }

    /// <summary>
    /// Shows the title and plays the music and the named clip. After a delay of 4 on SDelayPlayer
    /// it hides the title and calls NextGame, which opens stage 1 or the PK round.
    /// </summary>
    public void ShowTitle()
    {

        title.SetActive(true);
        if (SoundMgr.Instance != null)
            SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
        if (SoundMgr.Instance != null)
            SoundMgr.Instance.PlayClip(gamePrimaryNameString
                    , false);


        SDelayPlayer.DelayDo(delegate
        {
            title.SetActive(false);
            NextGame();
        }, 4);

    }

    public void PlaySoundDetal()
    {
        if (SoundMgr.Instance != null)
            SoundMgr.Instance.PlayClip(gamePrimaryNameString
                    , false);
    }
    /// <summary>
    /// Gates the arrow and confirm input in Update; submitting clears it and SetCanChoice sets it
    /// again.
    /// </summary>
    bool canChoice;

    public void SetCanChoice()
    {
        canChoice = true;
    }

    public void SetCannotChoice()
    {
        canChoice = false;
    }

    void StopTipContent()
    {
        Debug.Log("stop tip content");
    }

    /// <summary>
    /// 0 before the first stage; normal mode adds one per NextGame, PK mode sets it straight to the
    /// stage played.
    /// </summary>
    int gameLayer = 0;

    /// <summary>
    /// In PK mode, chooses whether NextGame reports Win or Lose after the round.
    /// </summary>
    bool PKResult = false;
    /// <summary>
    /// When true, NextGame restarts the current question instead of advancing.
    /// </summary>
    bool ReAnswer = false;
    private System.Action<bool> onpauseEvent;

    /// <summary>
    /// Replays the clip, clears ReAnswer, re-enables input and starts the hint count again from
    /// zero.
    /// </summary>
    public void RestartGame()
    {
        PlaySoundDetal();
        ReAnswer = false;
        SetCanChoice();
        PauseTip();
        ReTip();
    }

    /// <summary>
    /// tip means the hint timer is counting, doTip that the hint already fired for this question,
    /// and tipCurrentTime the seconds counted so far.
    /// </summary>
    private bool tip = false;
    private bool doTip = false;
    private float tipCurrentTime = 0;

    /// <summary>
    /// Stops the timer; calling ReTip after it starts a fresh count.
    /// </summary>
    public void PauseTip()
    {
        tip = false;
        doTip = false;
        tipCurrentTime = 0;
        StopTipContent();
    }

    public void ReTip()
    {
        tipCurrentTime = 0;
        doTip = false;
        tip = true;
    }
    bool playedPK = false;

    private bool isGameStart = false;
    /// <summary>
    /// In normal mode, calls one to three start stages 1 to 3 and the fourth sends the score. In PK
    /// mode only the first call starts a stage: pkRound 1 or 2 picks that stage and any other value
    /// picks stage 3, so pkRound 5 plays stage 3. Later calls report the result to PkQuestionMgr.
    /// </summary>
    public void NextGame()
    {
        isGameStart = true;
        // A running hint timer restarts from zero and may fire again.
        if (tip)
        {
            tipCurrentTime = 0;
            doTip = false;
        }

        if (ReAnswer)
        {
            RestartGame();
            return;
        }
       
        if (isPKModel) {

            if (!playedPK)
            {
                playedPK = true;
                if (pkRound == 1)
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 1;
                    StartGame1();
                }
                else if (pkRound == 2)
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 2;
                    StartGame2();
                }
                else
                {
                    PauseTip();
                    ReTip();
                    gameLayer = 3;
                    StartGame3();
                }
            }
            else if (PKResult) {
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);
            }
            else
            {
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }
            
        }
        else
        {
            gameLayer++;
            if (gameLayer == 1)
            {
                PauseTip();
                StartGame1();

            }

            else if (gameLayer == 2)
            {
                PauseTip();
                StartGame2();
            }

            else if (gameLayer == 3)
            {
                PauseTip();
                StartGame3();
            }

            else
            {
                GameOverSendScore();
            }
        }

    }

    public int pkRound = 1;
    public bool isPKModel = false;

    /// <summary>
    /// The script must define startGame1; the function is fetched on every call, so a redefinition
    /// is picked up.
    /// </summary>
    public void StartGame1()
    {
        var a = table.Get<System.Action>("startGame1");
        a();
    }

    public void StartGame2()
    {
        var a = table.Get<System.Action>("startGame2");
        a();
    }

    public void StartGame3()
    {
        var a = table.Get<System.Action>("startGame3");
        a();
    }


    /// <summary>
    /// Logs the name, then reads that field from this object's table.
    /// </summary>
    public LuaTable GetLuaTable(string tableName)
    {
        Debug.Log("try>" + tableName);
        return table.Get<LuaTable>(tableName);
    }

    public GameObject ox_spine;
    public GameObject particleArea;
    /// <summary>
    /// Hidden while the game is paused and shown again on resume with its Animator's isPlay set.
    /// </summary>
    private GameObject currentCursor;

    /// <summary>
    /// A pause returns before the delay timer, input, hint timer and Lua update, so none of them
    /// advance while paused. Otherwise they run in that order each frame.
    /// </summary>
    public virtual void Update()
    {
        if (GetPause())
        {
            if (currentCursor != null && currentCursor.activeSelf) {
                currentCursor.SetActive(false);
            }
            return;
        }
        else
        {
            if (currentCursor != null && !currentCursor.activeSelf) {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay",true);
            }
        }


        SDelayPlayer.Update(Time.deltaTime);
        if (canChoice)
        {
            // GetKeyDown is true only on the frame of the press. Up and Right together give
            // (1,1,0); Up and Down cancel to zero, so onMove is not called.
            Vector3 direction = Vector3.zero;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                direction += Vector3.up;
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                direction += Vector3.down;
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                direction += Vector3.right;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                direction += Vector3.left;
            }

            if (direction != Vector3.zero)
            {
                actionOnMove(direction);
            }


            // Confirm comes from InputMgr's Enter when that manager exists; Space is read only
            // when it does not.
            bool zAnserOption = false;
            if (InputMgr.Instance != null)
            {
                if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    zAnserOption = true;
                }
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                zAnserOption = true;
            }
            
            if (zAnserOption)
            {
                if (SoundMgr.Instance != null)
                {
                    SoundMgr.Instance.PlayEffectConfirm();
                }
                
                // Input is disabled before onSubmit, so further presses are ignored until
                // SetCanChoice is called again.
                SetCannotChoice();
                PauseTip();
                actionOnSubmit();
            }
        }

        // Counts only while the timer runs and has not fired, and fires once when isTips is on and
        // 10 seconds have passed. At 60 frames a second that is about 600 frames.
        if (tip && doTip == false)
        {
            tipCurrentTime += Time.deltaTime;
            if (isTips && tipCurrentTime >= tipMaxTime)
            {
                 doTip = true;
                actionDoTip();
            }
        }



        // The script's update runs after all built-in handling for the frame.
        if (actionUpdate != null)
        {
            actionUpdate();
        }
    }
    public virtual void OnEnable()
    {
        if (actionOnEnable != null)
        {
            actionOnEnable();
        }
    }
    public virtual void OnDisable()
    {

        if (actionOnDisable != null)
        {
            actionOnDisable();
        }
    }
    public virtual void OnCollisionEnter(Collision target)
    {
        if (actionOnCollisionEnter != null)
        {
            actionOnCollisionEnter(target);
        }
    }
    public virtual void OnTriggerEnter(Collider target)
    {
        if (actionOnTriggerEnter != null)
        {
            actionOnTriggerEnter(target);
        }
    }
    /// <summary>
    /// Kills every DOTween tween, not only this panel's. StopAllState keeps a pending title
    /// callback from running on the destroyed panel. Lua onDestroy runs before the delegates are
    /// cleared and the table disposed, so the script can still use its table.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        DG.Tweening.DOTween.KillAll();
        Solraro.OtherEx.Clear();

        UnRegisterGetPauseEvent();

        SDelayPlayer.StopAllState();

        if (actionOnDestroy != null)
        {
            actionOnDestroy();
        }
        actionOnEnable = null;
        actionAwake = null;

        actionStart = null;
        actionUpdate = null;

        actionOnDestroy = null;
        actionOnDisable = null;
        actionOnCollisionEnter = null;



        actionOnInvoke = null;
        actionOnTriggerEnter = null;
        if (table != null)
        {
            table.Dispose();
        }
    }

    /// <summary>
    /// Lua prefix for every script: it stores the object's LuaBehavior component as coroutine1 and
    /// wraps async_yield_return with async_to_sync into yield_return. The bare async_yield_return
    /// name resolves through the chunk's environment, which is this same table. Inside a Lua
    /// coroutine, yield_return(x) then waits until Unity has finished x.
    /// </summary>
    protected readonly string coroutineBind = @"
        util = require 'xlua.util'
        tableSelf.coroutine1 = gameObject:GetComponent(typeof(CS.LuaBehavior))
        tableSelf.async_yield_return = function(to_yield,callback)
                            tableSelf.coroutine1:YieldAndCallback(to_yield,callback)
                            end
        tableSelf.yield_return = util.async_to_sync(async_yield_return)
    ";

    /// <summary>
    /// Runs on this MonoBehaviour, so the wait stops if the object is disabled or destroyed, and
    /// the callback then never runs.
    /// </summary>
    public void YieldAndCallback(object to_yield, Action callback)
    {
        StartCoroutine(CoBody(to_yield, callback));
    }

    /// <summary>
    /// An IEnumerator is run as a nested coroutine and waited for. Any other object, such as a
    /// WaitForSeconds or null for one frame, is yielded as is. The callback resumes the Lua side.
    /// </summary>
    private IEnumerator CoBody(object to_yield, Action callback)
    {
        if (to_yield is IEnumerator)
        {
            yield return StartCoroutine((IEnumerator)to_yield);
        }
        else
        {
            yield return to_yield;
        }

        if (callback != null)
        {
            callback();
        }
    }


    void HideGameObjects(List<GameObject> gameObjects)
    {
        foreach (var item in gameObjects)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Each item must carry a SkeletonGraphic, or GetComponent returns null and the assignment
    /// throws.
    /// </summary>
    void SetDefaultShaders(List<GameObject> gameObjects) {
        foreach (var item in gameObjects)
        {
            item.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }
    }

    /// <summary>
    /// 是否Pk模式
    /// </summary>
    bool IsPKMode() {
        // No DataMgr means not PK. Pk mode also sets pkRound from PkQuestionMgr as a side effect.
        // Every other mode returns false.
        if (DataMgr.Instance == null) return false;
        switch (DataMgr.Instance.GamePlayMode) {
            case GamePlayModeEnum.Review:
            case GamePlayModeEnum.DayTask:
            case GamePlayModeEnum.DayTaskRestart:
                return false;
            case GamePlayModeEnum.Pk:
                pkRound = PkQuestionMgr.Instance.GetPkGameIndex();
                return true;
        }
        return false;
    }
}

/// <summary>
/// Generic component that runs one Lua script on its object and forwards Unity messages to it.
/// </summary>
[LuaCallCSharp]
public class LuaBehavior : MonoBehaviour
{
    [CSharpCallLua]
    public static LuaEnv luaEnv;
    [Header("LuaModule")]
    public LuaTable table;
    public string luaFile;
    public System.Action actionOnEnable;
    public System.Action actionAwake;
    public System.Action actionStart;
    public System.Action actionUpdate;
    public System.Action actionOnDestroy;
    public System.Action actionOnDisable;
    public Action<Collision> actionOnCollisionEnter;
    [SerializeField]
    public List<Rejection> unityObjects;
    [SerializeField]
    public List<Rejection2> dictionary;

    public System.Action actionOnInvoke;
    public Action<Collider> actionOnTriggerEnter;

    public void InitLuaEnv()
    {
        if (luaEnv == null)
        {
            luaEnv = new LuaEnv();
            luaEnv.AddBuildin("lpeg", XLua.LuaDLL.Lua.LoadLpeg);
            luaEnv.AddBuildin("pb", XLua.LuaDLL.Lua.LoadLuaProfobuf);
            luaEnv.AddLoader((ref string filename) =>
            {
                string fileString = Loader.instance.LoadLuaFile(filename);
                if (fileString != null)
                {
                    return System.Text.Encoding.UTF8.GetBytes(fileString);
                }
                return null;
            });
            var go = new GameObject();
            go.name = "[[LUA GlobalTable]]";
            LuaBehaviorGlobalTable luaBehaviorTable = go.AddComponent<LuaBehaviorGlobalTable>();
            luaBehaviorTable.Init();
        }
    }

    /// <summary>
    /// Same setup as GamePrimaryLua.Awake, without delayPlayer or the game delegates. It is virtual
    /// so subclasses can replace it.
    /// </summary>
    public virtual void Awake()
    {
        InitLuaEnv();
        if (string.IsNullOrEmpty(luaFile))
        {
            return;
        }
        table = luaEnv.NewTable();
        var meta = luaEnv.NewTable();
        meta.Set("__index", luaEnv.Global);
        table.SetMetaTable(meta);
        meta.Dispose();
        table.Set("gameObject", gameObject);
        table.Set("transform", transform);
        table.Set("tableSelf", table);

        foreach (var r in unityObjects)
        {
            table.Set(r.name, r.target);
        }
        foreach(var r in dictionary)
        {
            table.Set(r.key, r.value);
        }

        string firstLua = Loader.instance.LoadLuaFile(luaFile);

        luaEnv.DoString(coroutineBind + firstLua, "object:" + gameObject.name + " lua:" + (luaFile), table);
        actionAwake = table.Get<System.Action>("awake");
        actionStart = table.Get<System.Action>("start");
        actionUpdate = table.Get<Action>("update");
        actionOnDestroy = table.Get<Action>("onDestroy");
        actionOnEnable = table.Get<Action>("onEnable");
        actionOnDisable = table.Get<Action>("onDisable");
        actionOnInvoke = table.Get<Action>("onInvoke");
        actionOnCollisionEnter = table.Get<Action<Collision>>("onCollisionEnter");
        actionOnTriggerEnter = table.Get<Action<Collider>>("onTriggerEnter");

        if (actionAwake != null)
        {
            actionAwake();
        }
    }



    /// <summary>
    /// Unlike GamePrimaryLua's version, this also fetches start, so a call before Unity's Start
    /// still gets the script's start run.
    /// </summary>
    public LuaTable InitByLua(string luaFileName)
    {
        table = luaEnv.NewTable();
        var meta = luaEnv.NewTable();
        meta.Set("__index", luaEnv.Global);
        table.SetMetaTable(meta);
        meta.Dispose();
        table.Set("gameObject", gameObject);
        table.Set("transform", transform);
        table.Set("tableSelf", table);
        string strLuafile = Loader.instance.LoadLuaFile(luaFileName);
        luaEnv.DoString(coroutineBind + strLuafile, "object:" + gameObject.name + " lua:" + (luaFileName), table);
        actionUpdate = table.Get<Action>("update");
        actionOnDestroy = table.Get<Action>("onDestroy");
        actionOnEnable = table.Get<Action>("onEnable");
        actionOnDisable = table.Get<Action>("onDisable");
        actionOnInvoke = table.Get<Action>("onInvoke");
        actionOnCollisionEnter = table.Get<Action<Collision>>("onCollisionEnter");
        actionOnTriggerEnter = table.Get<Action<Collider>>("onTriggerEnter");
        actionStart = table.Get<Action>("start");
        return table;
    }

    /// <summary>
    /// Runs after Awake, calling whichever start function Awake or InitByLua fetched.
    /// </summary>
    public void Start() {
        if (actionStart != null)
        {
            actionStart();
        }
    }

        public LuaTable GetLuaTable(string tableName)
    {
        Debug.Log("try>" + tableName);
        return table.Get<LuaTable>(tableName);
    }

    float tickTime = 0;
    public virtual void Update()
    {
        if (actionUpdate != null)
        {
            actionUpdate();
        }
     
    }
    public virtual void OnEnable()
    {
        if (actionOnEnable != null)
        {
            actionOnEnable();
        } 
    }
    public virtual void OnDisable()
    {

        if (actionOnDisable != null)
        {
            actionOnDisable();
        }
    }
    public virtual void OnCollisionEnter(Collision target)
    {
        if (actionOnCollisionEnter != null)
        {
            actionOnCollisionEnter(target);
        }
    }
    public virtual void OnTriggerEnter(Collider target)
    {
        if (actionOnTriggerEnter != null)
        {
            actionOnTriggerEnter(target);
        }
    }
    /// <summary>
    /// Lua onDestroy runs first, while the table is still valid; after that the delegates are
    /// cleared and the table is released.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (actionOnDestroy != null)
        {
            actionOnDestroy();
        }
        actionOnEnable = null;
        actionAwake = null;
        actionStart = null;
        actionUpdate = null;
        
        actionOnDestroy = null;
        actionOnDisable = null;
        actionOnCollisionEnter = null;

        actionOnInvoke = null;
        actionOnTriggerEnter = null;
        if (table != null)
        {
            table.Dispose();
        }
    }

    /// <summary>
    /// Same prefix as GamePrimaryLua's; GetComponent returns the first LuaBehavior on the object,
    /// subclasses included.
    /// </summary>
    protected readonly string coroutineBind = @"
        util = require 'xlua.util'
        tableSelf.coroutine1 = gameObject:GetComponent(typeof(CS.LuaBehavior))
        tableSelf.async_yield_return = function(to_yield,callback)
                            tableSelf.coroutine1:YieldAndCallback(to_yield,callback)
                            end
        tableSelf.yield_return = util.async_to_sync(async_yield_return)
    ";

    public void YieldAndCallback(object to_yield, Action callback)
    {
        StartCoroutine(CoBody(to_yield, callback));
    }

    private IEnumerator CoBody(object to_yield, Action callback)
    {
        if (to_yield is IEnumerator)
        {
            yield return StartCoroutine((IEnumerator)to_yield);
        }
        else
        {
            yield return to_yield;
        }

        if (callback != null)
        {
            callback();
        }
    }
}

/// <summary>
/// Hosts the "Global" script in the environment's global table, which every per-object table falls
/// back to.
/// </summary>
public class LuaBehaviorGlobalTable: LuaBehavior
{
    /// <summary>
    /// File name handed to Loader.instance.LoadLuaFile.
    /// </summary>
    private static readonly string globalLuaFile = "Global";
    public static LuaTable GlobalLuaTable;
    float tickTime = 0;
    /// <summary>
    /// Empty so that AddComponent does no setup; InitLuaEnv calls Init instead.
    /// </summary>
    public override void Awake() { }

    /// <summary>
    /// Loader is set up first because both this DoString and the environment's loader depend on it.
    /// DontDestroyOnLoad keeps the object and its Tick alive across scene loads. The globals get
    /// the same names a per-object table gets, so coroutineBind works here; tableGlobal is readable
    /// from any script through __index.
    /// </summary>
    public void Init() 
    {
        if (Loader.instance == null)
        {
            Loader.Init();
        }
        DontDestroyOnLoad(this.gameObject);

        GlobalLuaTable = luaEnv.Global;
        GlobalLuaTable.Set("gameObject", gameObject);
        GlobalLuaTable.Set("transform", transform);
        GlobalLuaTable.Set("tableSelf", GlobalLuaTable);
        GlobalLuaTable.Set("tableGlobal", GlobalLuaTable);
        luaEnv.AddBuildin("rapidjson", XLua.LuaDLL.Lua.LoadRapidJson);
        luaEnv.DoString(coroutineBind + "\n" + Loader.instance.LoadLuaFile(globalLuaFile), globalLuaFile, GlobalLuaTable);
    }
    /// <summary>
    /// Calls xLua's periodic Tick once tickTime passes 3. At a deltaTime of 0.016 that is after 188
    /// frames, and the count then restarts from zero.
    /// </summary>
    public override void Update()
    {
        tickTime += Time.deltaTime;
        if (tickTime > 3)
        {
            tickTime = 0;
            luaEnv.Tick();
        }
    }
    /// <summary>
    /// Disposes the C# handle on the global table.
    /// </summary>
    public void OnDestroy() 
    {
        GlobalLuaTable.Dispose();
     }
}

/// <summary>
/// Attaches instances of a Lua class to a GameObject; it uses luaTable rather than the inherited
/// table.
/// </summary>
[LuaCallCSharp]
public class LuaComponent : LuaBehavior
{
    public LuaTable luaTable;
    LuaFunction luaStart;
    LuaFunction luaUpdate;
    LuaFunction luaOnDestroy;
    LuaFunction luaAwake;
    LuaFunction luaOnEnable;
    LuaFunction luaFixedUpdate;
    LuaFunction luaOnDisable;
    LuaFunction luaLateUpdate;
    

    /// <summary>
    /// Only ensures the environment exists; New does the rest.
    /// </summary>
    public override void Awake()
    {
        InitLuaEnv();
    }

    /// <summary>
    /// Calls tableClass.new with the class as its first argument. Unless exactly one value comes
    /// back it returns null without adding a component. AddComponent runs Awake and OnEnable at
    /// once, before luaTable is set, so Lua onEnable is skipped that first time. The instance then
    /// gets its fields and the coroutine helpers, and awake and start run immediately rather than
    /// at Unity's Start. Throws when the class has no "new" function.
    /// </summary>
    public static LuaTable New(GameObject go, LuaTable tableClass)
    {
        var newFunc = tableClass.Get<LuaFunction>("new");
        if (newFunc != null)
        {
            object[] ret = newFunc.Call(tableClass);
            if (ret.Length != 1)
            {
                return null;
            }
            LuaComponent component = go.AddComponent<LuaComponent>();
            component.luaTable = (LuaTable)ret[0];
            component.luaTable.Set("tableSelf", component.luaTable);
            component.luaTable.Set("gameObject", go);
            component.luaTable.Set("this", component);
            component.luaTable.Set("transform", go.transform);
            luaEnv.DoString(component.coroutineBind, "blend async", component.luaTable);
            component.initLuaFunction();
            component.CallAwake();
            component.CallStart();
            return component.luaTable;
        }
        throw new Exception("Lua function .ctor not found");
    }

    /// <summary>
    /// Matches a component by comparing the string forms of the two tables; returns null when no
    /// component on go matches.
    /// </summary>
    public static LuaTable Get(GameObject go, LuaTable table)
    {
        LuaComponent[] lua = go.GetComponents<LuaComponent>();
        string desc = table.ToString();
        for (int i = 0; i < lua.Length; i++)
        {
            if (string.Equals(desc,lua[i].luaTable.ToString())) {
                return lua[i].luaTable;
            }
        }
        return null;
    }

    /// <summary>
    /// Looks each function up once; a missing one stays null and its callback is skipped.
    /// </summary>
    void initLuaFunction()
    {
        luaOnDestroy = luaTable.Get<LuaFunction>("onDestroy");
        luaAwake = luaTable.Get<LuaFunction>("awake");
        luaStart = luaTable.Get<LuaFunction>("start");
        luaUpdate = luaTable.Get<LuaFunction>("update");
        luaOnEnable = luaTable.Get<LuaFunction>("onEnable");
        luaFixedUpdate = luaTable.Get<LuaFunction>("fixedUpdate");
        luaOnDisable = luaTable.Get<LuaFunction>("onDisable");
        luaLateUpdate = luaTable.Get<LuaFunction>("lateUpdate");
    }

    /// <summary>
    /// luaTable is passed first as self, so functions written with colon syntax see the instance;
    /// awake and start also get the GameObject.
    /// </summary>
    void CallAwake()
    {
        if (luaAwake != null)
        {
            luaAwake.Call(luaTable, gameObject);
        }
    }

    void CallStart()
    {
        if (luaStart != null)
        {
            luaStart.Call(luaTable, gameObject);
        }
    }

    /// <summary>
    /// Replaces LuaBehavior.Update, so the inherited delegates are not used here. Each callback in
    /// this class passes the instance as self.
    /// </summary>
    public override void Update()
    {
        if (luaUpdate != null)
        {
            luaUpdate.Call(luaTable);
        }
    }

    void FixedUpdate()
    {
        if (luaFixedUpdate != null)
        {
            luaFixedUpdate.Call(luaTable);
        }
    }

    void OnEnable()
    {
        if (luaOnEnable != null)
        {
            luaOnEnable.Call(luaTable);
        }
    }

    void OnDisable()
    {
        if (luaOnDisable != null)
        {
            luaOnDisable.Call(luaTable);
        }
    }

    void LateUpdate()
    {
        if (luaLateUpdate != null)
        {
            luaLateUpdate.Call(luaTable);
        }
    }

    void OnDestroy()
    {
        if (luaOnDestroy != null)
        {
            luaOnDestroy.Call(luaTable);
        }
    }
}
