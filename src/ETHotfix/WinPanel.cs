/*
 * Drives the end-of-game result screen. When entered, it reports the grade for the current play
 * mode, then shows a level result with a graded animation and an automatic timeout. After level 5
 * or higher in the daily task modes, it moves on to a unit report that reveals five category
 * scores one after another. The progress field marks the two stages: 1 for the level result and 2
 * for the unit report. Each stage can be advanced by the confirm button or by its timeout
 * coroutine, and isLevelPress and isUnitPress let a button press cancel the pending timeout. When
 * a pushed panel returns, OnResume finishes the current stage.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Spine.Unity;
using System;

namespace ETHotfix
{
        public class WinPanel : BasePanel
        {
                //分値的文本
                public Text coinPrize;
                //關卡獎勵的文本
                public Text coinLvPrize;
                //光效Transform
                public Transform effect;
                //關卡类型文本
                public Text lvlScType;
                //3顆星
                public Transform[] stars;
                //勝利的龍骨
                public SkeletonGraphic win_board;
                //炸彈的龍骨
                public SkeletonGraphic level_bomb;
                //确认按钮
                public Button btn_confirm;
                //手指
                public Transform finger;
                //炸彈數組
                List<SkeletonGraphic> starBombs = new List<SkeletonGraphic>();
                //星星數組
                List<Animator> starAnims = new List<Animator>();
                //flag按關卡按鍵
                bool isLevelPress = false;
                //flag按單元按鍵
                bool isUnitPress = false;
                //star數量
                int starCount = 0;
                //奖励数组
                string[] prizes = null;

                //单元文本
                public Transform scoreBoard = null;
                //木捕的spin
                public SkeletonGraphic mubu = null;
                //类型分值icon
                public Transform scoreIcon = null;
                //五类分值icon  观 判 记 数 思
                public Transform[] scoreTypeIcons = null;
                //报告分值的文本
                public Text baoGaoScoreTxt;
                //单元文本
                public Text unitTxt = null;
                //5个类型的文本
                public Text[] scoreTypeTxts = null;
                /// <summary>
                /// One marker per score level. ShowScoreIcon shows only the entry at index level
                /// minus 1.
                /// </summary>
                public Transform[] scoreLvls = null;

                /// <summary>
                /// Its DOTweenAnimation is restarted for each category reveal.
                /// </summary>
                public Transform scoreLvlP = null;
                /// <summary>
                /// A particle group that is re-enabled and replayed with each category reveal.
                /// </summary>
                public Transform particles = null;
                /// <summary>
                /// Loops an idle animation and switches to a one-shot animation on each category
                /// reveal, returning to the idle loop when that finishes.
                /// </summary>
                public SkeletonGraphic xg = null;

                /// <summary>
                /// The unit's five category scores in scType order. ShowWinUnitNew fills it and
                /// ShowScoreIcon reads it.
                /// </summary>
                private List<int> unitScores;

                /// <summary>
                /// Win board animations indexed by score level minus 1, ordered from score level 1
                /// to 5.
                /// </summary>
                string[] levelNames = { "jiayouo_D", "jiayouo_C", "nizhenbang_B", "nizhenbang_A", "nizhenbang_S" };

                //當前遊玩的unit level
                int playUnit = 1;
                /// <summary>
                /// The unit and level of the game just played, set by GetUnitLevelData from the
                /// current play mode. Both start at 1.
                /// </summary>
                int playLevel = 1;

                //該關玩游戏的獲取的分數
                int score = 80;

                //该关平均分数
                int averageScore = 80;

                //1 关卡lvl  2 单元结束
                int progress = 1;

                /// <summary>
                /// Sets the category order shared by the unitScores, scoreTypeTxts and
                /// scoreTypeIcons indexes. Each name is also the suffix of that category's sound
                /// clip.
                /// </summary>
                ScoreTypeEnum[] scType = { ScoreTypeEnum.Observe, ScoreTypeEnum.Judge, ScoreTypeEnum.Memory, ScoreTypeEnum.Math, ScoreTypeEnum.Logic };


                protected override void Start()
                {
                        base.Start();

                        // Swaps every child particle renderer to a mobile additive shader before
                        // the effect is shown.
                        ParticleSystem[] effects = effect.GetComponentsInChildren<ParticleSystem>();
                        foreach (ParticleSystem effect in effects)
                        {
                                effect.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                        }
                        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

                        //初始化炸弹数组
                        for (int i = 0; i < 3; i++)
                        {
                                // Assumes stars has at least three entries, each with
                                // star_bomb_spine and star_anim children. ShowStarUI indexes these
                                // lists by star.
                                starBombs.Add(stars[i].Find("star_bomb_spine").GetComponent<SkeletonGraphic>());
                        }
                        //初始化星星数组
                        for (int i = 0; i < 3; i++)
                        {
                                starAnims.Add(stars[i].Find("star_anim").GetComponent<Animator>());
                        }
                        //单元级别的按键事件
                        btn_confirm.onClick.AddListener(OnBtnClick);
                }

                /// <summary>
                /// Confirm handler for both stages. In stage 1 the first press ends the level
                /// screen or shows the level prize. In stage 2 the first press shows the unit gift
                /// or closes to the NPC talk screen.
                /// </summary>
                void OnBtnClick()
                {                
                        //如果是关卡判定
                        if (progress <= 1)
                        {
                                //只處理关卡判定的unitLvl勵獎品
                                if (!isLevelPress)
                                {
                                        int grade = GradeTool.ToGradeFromUnitAndLevel(playUnit, playLevel);
                                        int prizeId = LevelPrizeJsonMgr.Instance.GetPrizeId(grade);                                        
                                        // Uses the same no-prize test as WinLevelWaiting: no prize
                                        // id, a prize already held as a medal or achievement, or a
                                        // Review or Home session skips the award.
                                        if (prizeId < 0 || SingletonMono<DataMgr>.Instance.Player.medalList.Contains(prizeId)
                                                || SingletonMono<DataMgr>.Instance.Player.achievementList.Contains(prizeId)
                                                || SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Review
                                                || SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Home)
                                        {//獎品已經得到或者没有獎品
                                                LevelUIEnd();
                                                // Setting the flag stops WinLevelWaiting from acting
                                                // when its delay ends, and makes later presses in
                                                // this stage do nothing.
                                                isLevelPress = true;
                                        }
                                        else
                                        {
                                                //獎品出來了
                                                ShowPrizeAward(prizeId);
                                                isLevelPress = true;
                                        }
                                }
                        }
                        else
                        {
                                if (isUnitPress)
                                {
                                        return;
                                }
        
                                // Set before any other work, so WinUnitWaiting finds it after its
                                // delay and ends without acting.
                                isUnitPress = true;
        
                                Debuger.Log("isUnitPress:" + isUnitPress);
        
                                prizes = UnitTaskJsonMgr.Instance.GetUnitPrize(playUnit);
                                if (prizes == null || prizes.Length == 0)
                                {
                                        Debuger.Log("没有奖励##########");
                                        // A unit without a prize list goes straight to the NPC
                                        // talk screen.
                                        StartCoroutine(OverWinPanel());
                                        return;
                                }
                                // The unit's prize is the last entry of its prize list, parsed as
                                // an integer; 51 is the starting value.
                                int lastPrizeId = 51;
                                try
                                {
                                        lastPrizeId = Convert.ToInt32(prizes[prizes.Length - 1]);
                                }
                                catch (Exception)
                                {
                                        lastPrizeId = 51;
                                        throw;
                                }
                                // A gift the player already owns skips the award panel and closes
                                // to the NPC talk screen.
                                if (SingletonMono<DataMgr>.Instance.Player.giftList.Contains(lastPrizeId))
                                {
                                        Debuger.Log("已经获取过礼物##########");
                                        StartCoroutine(OverWinPanel());
                                        return;
                                }
                                Debuger.Log("奖励礼物的id:" + lastPrizeId);
                                ShowGiftAward(lastPrizeId);
                        }
                }

                //显示關卡完成界面
                void ShowWinLevelUI(int score)
                {
                        lvlScType.text = GameScoreTypeJsonMgr.Instance.GetContentByUnitLvl(playUnit, playLevel);

                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectFinishLevel");
                        string animName;
                        // For example, if ToScoreLevelByScore returns 4, scLvl is 3 and
                        // levelNames[3] plays. A result of 0 or less is clamped to the first name.
                        // Only five names exist, so only score levels up to 5 have an animation.
                        int scLvl = ScoreTool.ToScoreLevelByScore(score) - 1;//分数等级转化为星的等级
                        if (scLvl < 0)
                        {
                                scLvl = 0;
                        }
                        animName = levelNames[scLvl];
                        win_board.AnimationState.SetAnimation(0, animName, false);
                        level_bomb.AnimationState.SetAnimation(0, "baozha", false);
                        // Starts the 10 second timeout that ends the level screen if the player
                        // does not press confirm.
                        StartCoroutine(WinLevelWaiting());
                }

                //等待關卡完成
                IEnumerator WinLevelWaiting()
                {
                        // The prize is decided before the wait, using the same test as the stage 1
                        // branch of OnBtnClick.
                        int prizeId = LevelPrizeJsonMgr.Instance.GetPrizeId(GradeTool.ToGradeFromUnitAndLevel(playUnit, playLevel));
                        if (prizeId < 0 || SingletonMono<DataMgr>.Instance.Player.medalList.Contains(prizeId)
                                || SingletonMono<DataMgr>.Instance.Player.achievementList.Contains(prizeId)
                                || SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Review
                                || SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Home)
                        {                                
                                yield return new WaitForSeconds(10f);
                                // Progress 2 means the unit report is already showing, so the
                                // level ending is not run a second time.
                                if (!isLevelPress && progress != 2)
                                {//按了确认就不call了
                                        LevelUIEnd();
                                }
                        }
                        else
                        {
                                yield return new WaitForSeconds(10f);
                                if (!isLevelPress)
                                {
                                        // If closing the award panel resumes this panel, OnResume
                                        // then runs LevelUIEnd, because progress is still 1.
                                        ShowPrizeAward(prizeId);
                                }
                        }
                }

                //显示獎品头像
                void ShowPrizeAward(int prizeId)
                {
                        // The prize's type from PrizeJsonMgr is passed to the Award panel along
                        // with the id and the "+1" label.
                        string type = PrizeJsonMgr.Instance.GetTypeById(prizeId.ToString());
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Award, false, type, prizeId, "+1");
                }

                //显示結束界面 
                void LevelUIEnd()
                {
                        // Chooses where to go after the level screen based on the play mode; any
                        // mode not listed does nothing.
                        switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                        {
                                case GamePlayModeEnum.Home:
                                case GamePlayModeEnum.Review:
                                        // Home and Review close the game and then two panels on
                                        // the stack.
                                        SingletonMono<UIManager>.Instance.PopGame();
                                        SingletonMono<UIManager>.Instance.PopPanel();
                                        SingletonMono<UIManager>.Instance.PopPanel();
                                        break;
                                case GamePlayModeEnum.DayTask:
                                case GamePlayModeEnum.DayTaskRestart:
                                        // Level 5 or higher ends the unit: the daily task is first
                                        // marked finished through DataMgr, and the unit report
                                        // opens only in that callback. Lower levels close the game
                                        // and open the NPC talk screen.
                                        if (playLevel >= 5)
                                        {  //更新服务器
                                                SingletonMono<DataMgr>.Instance.SetFinishDayTask(() =>
                                                {
                                                        ShowWinUnitUI();
                                                });
                                        }
                                        else
                                        {
                                                SingletonMono<UIManager>.Instance.PopGame();
                                                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NpcTalk, true);
                                        }
                                        break;
                                // Challenge mode follows the same split but opens the unit report
                                // directly, without SetFinishDayTask.
                                case GamePlayModeEnum.DayTaskClg:
                                        if (playLevel >= 5)
                                        {
                                                ShowWinUnitUI();
                                        }
                                        else
                                        {
                                                SingletonMono<UIManager>.Instance.PopGame();
                                                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NpcTalk, true);
                                        }
                                        break;
                                default:
                                        break;
                        }
                }

                //显示单元完成界面
                void ShowWinUnitUI()
                {
                        // Entering stage 2 changes what OnBtnClick, WinLevelWaiting and OnResume
                        // do.
                        progress = 2;
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectFinishUnit");
                        win_board.AnimationState.SetAnimation(0, "dafen", false);
                        // starCount comes from CalculateScore, which runs in OnEnter.
                        ShowStarUI(starCount);
                        // Its 17 second delay runs alongside the category reveals, which take five
                        // times 3 seconds once the curtain has opened.
                        StartCoroutine(WinUnitWaiting());
                        ShowWinUnitNew();
                }

                //显示新的单元结束界面
                void ShowWinUnitNew()
                {
                        effect.gameObject.SetActive(false);
                        scoreBoard.gameObject.SetActive(true);
               
                        // For unit 3 this reads 第3单元.
                        unitTxt.text = "第" + playUnit + "单元";
                        baoGaoScoreTxt.text = string.Empty;

                        //这是报告里的类型顺序 观察力 判断力 记忆力 数学 逻辑力
                        int observe = SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(playUnit)[ScoreTypeEnum.Observe];
                        int judge = SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(playUnit)[ScoreTypeEnum.Judge];
                        int memory = SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(playUnit)[ScoreTypeEnum.Memory];
                        int math = SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(playUnit)[ScoreTypeEnum.Math];
                        int logic = SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(playUnit)[ScoreTypeEnum.Logic];
                        // The scores are read in report order, so unitScores[i] belongs to
                        // scType[i].
                        unitScores = new List<int>() { observe, judge, memory, math, logic };

                        mubu.gameObject.SetActive(true);
                        mubu.AnimationState.SetAnimation(0, "mubulakai", false);
                        // The handler fires for any completed entry on this animation state. Only
                        // the end of the curtain opening switches to the idle loop and starts the
                        // reveal chain at index 0.
                        mubu.AnimationState.Complete += (entry) =>
                        {
                                if ("mubulakai".Equals(entry.Animation.Name))
                                {
                                        mubu.AnimationState.SetAnimation(0, "daiji", true);
                                        StartCoroutine(ShowScoreIcon(0));
                                }
                        };
                        xg.AnimationState.SetAnimation(0, "daiji", true);
                        // Returns xg to its idle loop after each one-shot reveal animation that
                        // ShowScoreIcon starts.
                        xg.AnimationState.Complete += (entry) =>
                        {
                                if ("bianbianbian".Equals(entry.Animation.Name))
                                {
                                        xg.AnimationState.SetAnimation(0, "daiji", true);
                                }
                        };                        
                }

                //1点1点的往上加
                IEnumerator ShowScoreIcon(int index)
                {
                        // Shows one category per call and restarts itself for the next index after
                        // 3 seconds. Indexes 0 to 4 therefore run in sequence, about 15 seconds in
                        // all.
                        particles.gameObject.SetActive(false);
                        scoreLvlP.GetComponent<DOTweenAnimation>().DORestart();
                        int score = unitScores[index];
                        baoGaoScoreTxt.text = string.Empty;
                        baoGaoScoreTxt.text = score.ToString();

                        xg.AnimationState.SetAnimation(0, "bianbianbian", false);
                        // The clip name is GameType plus the enum name, for example
                        // GameTypeObserve for index 0.
                        SingletonMono<SoundMgr>.Instance.PlayClip("GameType" + scType[index].ToString());

                        // Only the marker at index lvl minus 1 is shown. For example, a score
                        // level of 3 shows scoreLvls[2] and hides the rest, while a level of 0
                        // hides all of them.
                        int lvl = ScoreTool.ToScoreLevelByScore(score);                        
                        for (int i = 0; i < scoreLvls.Length; i++)
                        {
                                if (i == lvl - 1)
                                {
                                        scoreLvls[i].gameObject.SetActive(true);
                                        scoreLvls[i].GetComponent<DOTweenAnimation>().DORestart();                                        
                                }
                                else
                                {
                                        scoreLvls[i].gameObject.SetActive(false);
                                }
                        }                        

                        for (int i = 0; i < scoreTypeTxts.Length; i++)
                        {
                                if (i == index)
                                {
                                        scoreTypeTxts[i].gameObject.SetActive(true);
                                        // The text for category i comes from GameScoreTypeJsonMgr
                                        // and is wrapped in asterisks.
                                        scoreTypeTxts[i].text = "* " + GameScoreTypeJsonMgr.Instance.GetContentByUnitType(playUnit, scType[i]) + " *";
                                }
                                else
                                {
                                        scoreTypeTxts[i].gameObject.SetActive(false);
                                }
                        }

                        scoreIcon.GetComponent<DOTweenAnimation>().DORestart();
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectWinScoreType");

                        // The second sound plays half a second after the category sound.
                        SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
                        {
                                SingletonMono<SoundMgr>.Instance.PlayClip("EffectWinScoeLvl");
                        });

                        for (int i = 0; i < scoreTypeIcons.Length; i++)
                        {
                                if (i == index)
                                {
					                scoreTypeIcons[i].gameObject.SetActive(true);
                                        particles.gameObject.SetActive(true);

                                        // These particles get the same shader swap as the effect
                                        // in Start before they replay.
                                        ParticleSystem[] pss = particles.GetComponentsInChildren<ParticleSystem>();
                                        foreach (ParticleSystem ps in pss)
                                        {
                                                ps.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Additive");
                                        }
                                        for (int j = 0; j < pss.Length; j++)
                                        {
                                                pss[j].Play();
                                        }
                                }
                                else
                                {
                                        scoreTypeIcons[i].gameObject.SetActive(false);
                                }
                        }

                        yield return new WaitForSeconds(3f);
                        index++;
                        // The chain stops after index 4, the last of the five categories.
                        if (index <= 4)
                        {
                                Debug.Log("show " + index);
                                StartCoroutine(ShowScoreIcon(index));
                        }
                        else
                        {
                                Debug.Log("^^^^^^^^^^^^^^^^^^ end ^^^^^^^^^^^^^^^^^");
                        }
                }

                /// <summary>
                /// 等待单元结束
                /// </summary>
                /// <returns></returns>
                IEnumerator WinUnitWaiting()
                {
                        // A confirm press during this wait sets isUnitPress, so the coroutine ends
                        // without acting.
                        yield return new WaitForSeconds(17f);

                        if (isUnitPress)
                        {
                                yield break;
                        }

                        prizes = UnitTaskJsonMgr.Instance.GetUnitPrize(playUnit);
                        if (prizes == null || prizes.Length == 0)
                        {
                                StartCoroutine(OverWinPanel());
                                yield break;
                        }

                        // As in the button path, the prize is the last list entry; here a parse
                        // failure falls back to 51.
                        int prizeId = 51;
                        try
                        {
                                prizeId = Convert.ToInt32(prizes[prizes.Length - 1]);
                        }
                        catch (Exception)
                        {
                                prizeId = 51;
                        }
                        string type = PrizeJsonMgr.Instance.GetTypeById(prizeId.ToString());

                        // Unlike the button path, this path also requires the prize type to be
                        // gift. Any other type, or a gift the player already owns, closes to the
                        // NPC talk screen.
                        if (!"gift".Equals(type) || SingletonMono<DataMgr>.Instance.Player.giftList.Contains(prizeId))
                        {
                                StartCoroutine(OverWinPanel());
                        }
                        else
                        {
                                Debug.Log("WinUnitWaiting()");
                                Debug.Log("奖励礼物的id:" + prizeId);
                                ShowGiftAward(prizeId);
                        }
                }

                //显示獎品头像
                void ShowGiftAward(int giftId)
                {
                        Debuger.Log("ShowGiftAward():" + giftId);
                        // Ids below 51 are ignored, so 51 is the smallest id that opens the Award
                        // panel.
                        if (giftId < 51)
                        {
                                return;
                        }
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Award, false, "gift", giftId, "+1");
                }


                //单元奖励金币
                int GetCoinUnitPrize(int unit)
                {
                        // Starts from 100 coins and adds 50 if any of levels 0 to 4 reaches score
                        // level 5 or more. It adds another 200 if all five do, and 100 more if
                        // LearnTime for the unit is 15 or less. For example, two top levels and 20
                        // days give 150; five top levels and 10 days give 450.
                        int coin = 100;
                        int lessonCount = 0;
                        for (int i = 0; i < 5; i++)
                        {
                                int score = ScoreDataMgr.GetScoreUnitLevel(unit, i);
                                int scLvl = ScoreTool.ToScoreLevelByScore(score);
                                if (scLvl >= 5)
                                {
                                        lessonCount++;
                                }
                        }
                        if (lessonCount >= 1)
                        {
                                coin += 50;
                        }
                        if (lessonCount >= 5)
                        {
                                coin += 200;
                        }
                        int days = SingletonMono<ScoreDataMgr>.Instance.LearnTime(unit);
                        if (days <= 15)
                        {
                                coin += 100;
                        }
                        return coin;
                }

                //显示分值单元奖励
                void ShowCoinUnitPrizeUI(int coin)
                {
                        // Shows the unit coin text and hides the level coin text.
                        coinPrize.gameObject.SetActive(true);
                        coinLvPrize.gameObject.SetActive(false);
                        coinPrize.text = "+" + coin;
                }

                /// <summary>
                /// 显示星星0 ~ 3颗
                /// </summary>
                /// <param name="count"></param>
                void ShowStarUI(int count)
                {
                        // A count outside 0 to 3 leaves the stars untouched; a count of 0 passes
                        // the check but changes nothing.
                        if (count < 0 || count > 3)
                        {
                                return;
                        }

                        // Only the first count stars are scaled, animated and exploded; the rest
                        // keep their current state.
                        for (int i = 0; i < count; i++)
                        {
                                stars[i].localScale = 0.9f * Vector3.one;
                        }
                        for (int i = 0; i < count; i++)
                        {
                                starAnims[i].SetBool("isPlay", true);
                        }
                        for (int i = 0; i < count; i++)
                        {
                                starBombs[i].AnimationState.SetAnimation(0, "baozha", false);
                        }
                }

                /// <summary>
		/// 计算星星与关卡分值
                /// </summary>
                void CalculateScore()
                {
                        // This score can be replaced later in OnEnter by a value passed in as a
                        // parameter.
                        score = ScoreDataMgr.GetScoreUnitLevel(playUnit, playLevel);//报告显示关卡得分
                        Debug.Log("calc score:" +score);
                        averageScore = ScoreDataMgr.GetScoreUnitAvg(playUnit);//报告显示关卡平均分

                        // Stars come from the unit average, not from this level's score. An
                        // average of 91 or more gives 3 stars, 70 to 90 gives 2, 30 to 69 gives 1,
                        // and below 30 gives 0; for example, an average of 85 gives 2 stars.
                        if (averageScore >= 91)
                        {
                                starCount = 3;
                        }
                        else if (averageScore >= 70)
                        {
                                starCount = 2;
                        }
                        else if (averageScore >= 30)
                        {
                                starCount = 1;
                        }
                        else
                        {
                                starCount = 0;
                        }
                }

                /// <summary>
		/// 得到单元 关卡的数据
                /// </summary>
                void GetUnitLevelData()
                {
                        // Each play mode keeps its unit and level in a different place. An
                        // unlisted mode keeps the previous values.
                        switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                        {
                                case GamePlayModeEnum.Home:
                                case GamePlayModeEnum.Review:
                                        playUnit = SingletonMono<DataMgr>.Instance.reviewUnit;
                                        playLevel = SingletonMono<DataMgr>.Instance.reviewLevel;
                                        break;
                                case GamePlayModeEnum.DayTask:
                                        playUnit = Singleton<GradeDataMgr>.Instance.Unit;
                                        playLevel = Singleton<GradeDataMgr>.Instance.Level;
                                        break;
                                case GamePlayModeEnum.DayTaskRestart:
                                        playUnit = Singleton<GradeDataMgr>.Instance.CurrentReviewUnit;
                                        playLevel = Singleton<GradeDataMgr>.Instance.CurrentReviewLevel;
                                        break;
                                case GamePlayModeEnum.DayTaskClg:
                                        playUnit = Singleton<GradeDataMgr>.Instance.ClgUnit;
                                        playLevel = Singleton<GradeDataMgr>.Instance.ClgLevel;
                                        break;
                                default:
                                        break;
                        }
			            Debug.Log("played Unit:"+ playUnit);
                        Debug.Log("played Level:" + playLevel);
                }

                /// <summary>
                /// 关闭游戏界面打开NpcTalk界面
                /// </summary>
                /// <returns></returns>
                IEnumerator OverWinPanel()
                {
                        // Waits one frame before switching panels.
                        yield return null;
                        Debuger.Log("OverWinPanel()");
                        // Marks the NPC talk as the unit-end conversation before that panel is
                        // pushed.
                        SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitEndNpc;
                        SingletonMono<UIManager>.Instance.PopGame();
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NpcTalk, true);
                }

                /// <summary>
                /// 天天学习模式更新服务器数据
                /// </summary>
                void UpdateData(Action callBack)
                {
                        // The three daily task modes pass callBack to their own grade call on
                        // GradeDataMgr; any other mode runs callBack immediately.
                        switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                        {
                                case GamePlayModeEnum.DayTask:
                                        Singleton<GradeDataMgr>.Instance.AddGrade(callBack);
                                        break;
                                case GamePlayModeEnum.DayTaskRestart:
                                        Singleton<GradeDataMgr>.Instance.AddReviewGrade(callBack);
                                        break;
                                case GamePlayModeEnum.DayTaskClg:
                                        Singleton<GradeDataMgr>.Instance.AddClgGrade(callBack);
                                        break;
                                default:
                                        callBack?.Invoke();
                                        break;
                        }
                }

                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                        canvasGroup.alpha = 1;                        
                        // Resets the time scale to 1 so that the scaled WaitForSeconds timeouts in
                        // this panel advance.
                        Time.timeScale = 1;
                        SingletonMono<SoundMgr>.Instance.StopAllClip();

                        // isEnable is set only half a second after entering.
                        SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
                        {
                                this.isEnable = true;
                        });

                        UpdateData(() =>
                        {
                                // All of the screen setup runs inside UpdateData's callback, so
                                // nothing is shown until the grade call has invoked it.
                                isLevelPress = false;
                                isUnitPress = false;
                                progress = 1;

                                btn_confirm.Select();//当前选中的按钮
                                Debuger.Log("btn_confirm.Select()");

                                GetUnitLevelData();
                                //获取星星和ag
                                CalculateScore();
                                
                                // A score passed as the first parameter replaces the stored level
                                // score, while starCount still uses the stored unit average.
                                if (prams != null && prams.Length > 0)
                                {
                                       score = Convert.ToInt32(prams[0]);
                                }
                                Debug.Log("score:" + score);
                                // The shown score is also added to the player's coins.
                                SingletonMono<DataMgr>.Instance.AddCoin(score);//加钻
                                if (ChannelEnum.gzzjsm.Equals(SingletonMono<GlobalConfig>.Instance.channel))
                                {
                                        // For the gzzjsm channel, the score divided by 10 and
                                        // truncated is sent to PkOver; for example, 87 becomes 8.
                                        Singleton<PkDataMgr>.Instance.PkOver((int)(score / 10f), true);
                                }

                                coinLvPrize.text = score.ToString();
                                ShowWinLevelUI(score);
                        });
                }

                public override void OnPause()
                {
                        base.OnPause();
                }

                public override void OnResume()
                {
                        base.OnResume();
                        // Continues when a pushed panel returns: stage 1 runs the level ending,
                        // and stage 2 closes to the NPC talk screen.
                        if (progress == 1)
                        {
                                LevelUIEnd();
                        }
                        else if (progress == 2)
                        {
                                StartCoroutine(OverWinPanel());
                        }
                }

                public override void OnExit()
                {
                        base.OnExit();
                        // Hides the panel and stops both result sounds.
                        canvasGroup.alpha = 0;
                        SingletonMono<SoundMgr>.Instance.StopClip("EffectFinishLevel");
                        SingletonMono<SoundMgr>.Instance.StopClip("EffectFinishUnit");
                }

                void Update()
                {
                        // Skips all key handling while the panel is not interactable.
                        if(!canvasGroup.interactable)
                        {
                                return;
                        }

                        // Reselects the confirm button every frame, so key input goes to it.
                        if (!"btn_confirm".Equals(Singleton<UITool>.Instance.GetCurrentSelectedBtnName()))
                        {
                                btn_confirm.Select();
                        }

                        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
                        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
                }

                #region 销毁方法
                private void OnDestroy()
                {
                        //按键
                        coinPrize = null;
                        coinLvPrize = null;
                        starBombs = null;
                        starAnims = null;
                        stars = null;
                        win_board = null;
                        level_bomb = null;
                        btn_confirm = null;
                        finger = null;

                        levelNames = null;
                        //管理物体
                        SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
                        // Stopping this panel's coroutines also ends any pending timeout and the
                        // reveal chain.
                        StopAllCoroutines();
                }
                #endregion
        }
}
