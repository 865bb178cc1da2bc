/*
 * Runs a keyboard-driven wiring round game in three rounds of three, four and five pins. Each
 * round, RandomXianPosition links each pin (dingzi) to a distinct random numbered terminal
 * (bianhao) in xianValueMap. The whole wires are then replaced by broken ones, and GameProgress
 * makes the wire of xianList[currentProgress - 1] glow and stores its terminal as currentGoal.
 * Update moves the selection with the arrow keys through the inputLayerChecks helpers, and Enter
 * sends the choice to OnChoiceGame. OnAnswerCorrect then advances currentProgress or calls
 * NextGame, while OnAnswerError sets ReAnswer so NextGame replays the same round. In PK mode
 * NextGame plays the single round chosen by pkRound, and on its second call reports win or lose to
 * PkQuestionMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Solraro;
using DG.Tweening;

namespace ETHotfix
{
    public class GamePrimaryT9L3 : GameBasePanel
    {

        /// <summary>
        /// Skeleton data assets handed out by rank in RandomXianPosition: the highest assigned
        /// terminal gets asset1, the next asset2, and so on. They are cast with "as
        /// SkeletonDataAsset", so a field holding another ScriptableObject type assigns null.
        /// </summary>
        public ScriptableObject asset1;
        public ScriptableObject asset2;
        public ScriptableObject asset3;
        public ScriptableObject asset4;
        public ScriptableObject asset5;
        /// <summary>
        /// 标题列表
        /// </summary>
        public GameObject title;

        /// <summary>
        /// 游戏内容列表
        /// </summary>
        public GameObject gameContent;

        /// <summary>
        /// One cursor per terminal, bianhao1 to bianhao5 in order. HightLightTarget shows the one
        /// for the selected terminal and hides the other four.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        public GameObject cursor4;
        public GameObject cursor5;

        /// <summary>
        /// Result mark: plays "O" after the last correct wire of a round and "X" after any wrong
        /// answer, then deactivates itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// 标题
        /// </summary>
        public GameObject biaoti1;
        public GameObject biaoti2;
        public GameObject biaoti3;
        public GameObject biaoti4;

        /// <summary>
        /// 危险
        /// </summary>
        public GameObject chengweixian;
        /// <summary>
        /// Each …weixian object is the broken ("danger") form of a coloured wire and each …xian
        /// object the whole wire. Pins dingzi1 to dingzi5 map to hong, cheng, huang, lv and lan in
        /// that order through getWeixianByDingzi and getXianByDingzi.
        /// </summary>
        public GameObject hongweixian;       
        public GameObject huangweixian;
        public GameObject lanweixian;
        public GameObject lvweixian;
        public GameObject chengxian;
        public GameObject hongxian;
        public GameObject huangxian;
        public GameObject lvxian;
        public GameObject lanxian;
        /// <summary>
        /// Lamp Spine object: plays deng_shansuo and is then frozen by setting its TimeScale to 0.
        /// It is swapped for lvdeng when the last wire of a round connects.
        /// </summary>
        public GameObject deng;

        /// <summary>
        /// Particle objects used only in the wrong-answer sequence of OnChoiceGame. Start gives
        /// them the Mobile/Particles/Alpha Blended shader and hides them.
        /// </summary>
        public GameObject sparksLight;
        public GameObject smokeLight;
        public GameObject huohuaLight;

        /// <summary>
        /// The five pins; a round uses three, four or all five of them, listed in xianList.
        /// </summary>
        public GameObject dingzi1;
        public GameObject dingzi2;
        public GameObject dingzi3;
        public GameObject dingzi4;
        public GameObject dingzi5;
        /// <summary>
        /// The five terminals the player chooses among; each round links a subset of them to pins
        /// through xianValueMap.
        /// </summary>
        public GameObject bianhao1;
        public GameObject bianhao2;
        public GameObject bianhao3;
        public GameObject bianhao4;
        public GameObject bianhao5;

        /// <summary>
        /// Glow images, one per wire colour. GameProgress shows the one matching the current pin
        /// and tweens its material alpha.
        /// </summary>
        public GameObject chengguang;
        public GameObject hongguang;
        public GameObject huangguang;
        public GameObject languang;
        public GameObject lvguang;
        /// <summary>
        /// lvdeng replaces deng after a round's last wire connects. front is a full-screen image
        /// that PlayEffect fills with a screenshot.
        /// </summary>
        public GameObject lvdeng;
        public GameObject front;

        /// <summary>
        /// Lightning particle objects. Start sets them to Particles/Additive and hides them; of
        /// these fields, only dengLightning is switched on again in the code shown, while
        /// OnChoiceGame looks up "Lightning" children by name.
        /// </summary>
        public GameObject dingziLightning;
        public GameObject dingzi1Lighting;
        public GameObject dingzi2Lightning;
        public GameObject dingzi3Lightning;
        public GameObject dingzi4Lightning;
        public GameObject dingzi5Lightning;
        public GameObject bianhao1Lighning;
        public GameObject bianhao2Lighning;
        public GameObject bianhao3Lighning;
        public GameObject bianhao4Lighning;
        public GameObject bianhao5Lightning;
        public GameObject dengLightning;

        /// <summary>
        /// Callback read by caputureScreen once the frame ends. Each CaputureScreen call overwrites
        /// it, so two captures started in the same frame both deliver to the later callback.
        /// </summary>
        System.Action<Texture2D> onComplete;
        public GameObject lightningBase;

        private System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// Seconds of idle time before Update calls DoTipContent. This only happens while tip is
        /// on, doTip is still false and the base flag isTips is set.
        /// </summary>
        private float tipMaxTime = 15f;

        /// <summary>
        /// 播放详解
        /// </summary>
        public void PlaySoundDetal()
        {
            // Started in each round's setup once the pins are in place. OnAnswerCorrect and
            // OnAnswerError stop the same clip by name.
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT9L3");
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        /// <summary>
        /// 停止播放详解
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT9L3");
        }

        public void PlayEffect()
        {
            // PK rounds skip the screenshot transition completely.
            if (isPKModel)
            {
                return;
            }
            front.SetActive(true);
            Material front_material = front.GetComponent<Image>().material;
            // Switches front to the UI/Byc2 shader and passes the current Time.time as startTime,
            // so the shader can measure its effect from this moment.
            front_material.shader = Shader.Find("UI/Byc2");
            front_material.SetFloat("startTime", Time.time);
            // The capture happens at the end of this frame, so the callback runs later and shows a
            // still of the scene under the now-active front image.
            CaputureScreen((tex) =>
            {
                Image image = front.GetComponent<Image>();
                // Full alpha makes the frozen screenshot cover the live scene. At 0.95 it goes
                // transparent, and at 2 the sprite is dropped, front is hidden and unused assets
                // are unloaded.
                image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
                image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(tex.width / 2, tex.height / 2));
                DelayDo(() =>
                {
                    image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
                }, 0.95f);
                DelayDo(() =>
                {
                    image.sprite = null;
                    front.SetActive(false);
                    tex = null;
                    Resources.UnloadUnusedAssets();
                    System.GC.Collect();
                }, 2f);
            }
            );
        }

        /// <summary>
        /// Stores the callback in the onComplete field and starts the coroutine that reads the
        /// screen and invokes it.
        /// </summary>
        public void CaputureScreen(System.Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        IEnumerator caputureScreen()
        {
            // ReadPixels copies from the current render target, so waiting until end of frame
            // means the copy holds the fully rendered frame.
            yield return new WaitForEndOfFrame();
            // Full-screen RGB24 texture without mipmaps; it has no alpha channel, so the
            // screenshot is opaque.
            Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0);
            // Apply uploads the pixels that ReadPixels wrote, so a sprite built on the texture
            // shows them.
            texture.Apply();
            onComplete(texture);
            // Drops only this coroutine's local reference after a delay of 3. The sprite built in
            // PlayEffect keeps its own reference until it is cleared.
            DelayDo(() =>
            {
                texture = null;
            }, 3f);
        }

        /// <summary>
        /// Walks up the hierarchy from the parent, not from this object, until it reaches a
        /// transform with a Canvas, and returns that Canvas.
        /// </summary>
        public Canvas getCanvas()
        {
            Transform t = gameObject.transform.parent;
            while (true)
            {
                if (t.GetComponent<Canvas>() != null)
                {
                    break;
                }
                t = t.transform.parent;
            }
            return t.GetComponent<Canvas>();
        }

        public void SetLightningShader(List<GameObject> gs)
        {
            foreach (GameObject g in gs)
            {
                // Renderer.material instantiates a per-object material on access, so only this
                // object's copy gets the additive shader. The object is then hidden until an
                // effect turns it on.
                g.GetComponent<Renderer>().material.shader = Shader.Find("Particles/Additive");
                g.SetActive(false);
            }
        }

        protected override void Start()
        {
            // Prepares the lightning objects first so none of them is visible in the opening
            // frames.
            SetLightningShader(new List<GameObject> { dingziLightning, dingzi1Lighting, dingzi2Lightning, dingzi3Lightning, dingzi4Lightning, dingzi5Lightning, bianhao1Lighning, bianhao2Lighning, bianhao3Lighning, bianhao4Lighning, bianhao5Lightning, dengLightning });
            RectTransform t = front.GetComponent<RectTransform>();
            // Sizes front to the whole screen in canvas units. For example, a 1920x1080 screen at
            // scaleFactor 2 gives 960x540 units, which the canvas scales back to the full
            // 1920x1080 pixels.
            t.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
            base.Start();
            // The title images are forced back to the plain UI/Default shader.
            biaoti1.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            biaoti2.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            biaoti3.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            biaoti4.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            // Hides every wire, glow, pin, terminal and effect so nothing shows before the title
            // sequence ends.
            HideGameObjects(new List<GameObject> { chengweixian, hongweixian, huangweixian, lanweixian, lvweixian, chengxian, hongxian, huangxian, lvxian, lanxian, sparksLight, smokeLight, huohuaLight, dingzi1, dingzi2, dingzi3, dingzi4, dingzi5, bianhao1, bianhao2, bianhao3, bianhao4, bianhao5, chengguang, hongguang, huangguang, languang, lvguang, lvdeng, front });
            SetDefaultParticleShader(smokeLight);
            SetDefaultParticleShader(sparksLight);
            SetDefaultParticleShader(huohuaLight);
            smokeLight.SetActive(false);
            sparksLight.SetActive(false);
            huohuaLight.SetActive(false);
            // Resets the lamp and every wire Spine object to its setup pose with no running
            // tracks, so the first round starts from a clean state.
            SetDefaultSpineAnimation(deng);
            SetDefaultSpineAnimation(chengweixian);
            SetDefaultSpineAnimation(hongweixian);
            SetDefaultSpineAnimation(huangweixian);
            SetDefaultSpineAnimation(lanweixian);
            SetDefaultSpineAnimation(lvweixian);
            SetDefaultSpineAnimation(chengxian);
            SetDefaultSpineAnimation(hongxian);
            SetDefaultSpineAnimation(huangxian);
            SetDefaultSpineAnimation(lvxian);
            SetDefaultSpineAnimation(lanxian);
            // Creates the selection dictionary now because NextGame can run before any round fills
            // it.
            InitLayerChecks();
            // Must run before ShowTitle. It sets isPKModel and pkRound, which NextGame reads about
            // 4 later.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void HideGameObjects(List<GameObject> objs)
        {
            foreach (GameObject obj in objs)
            {
                obj.SetActive(false);
            }
        }

        private void SetDefaultParticleShader(GameObject g)
        {
            g.GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Particles/Alpha Blended");
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// 显示标题动画
        /// </summary>
        public void ShowTitle()
        {
            // Shows the title with background music and the game-name clip. After 4 it switches to
            // the game content and starts the first round through NextGame.
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT9L3");
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        /// <summary>
        /// 初始化游戏状态
        /// </summary>
        public void InitAllGameStates()
        {

        }

        /// <summary>
        /// 切换游戏
        /// </summary>
        public void NextGame()
        {
            // Turns on the per-frame timerCount accumulation in Update.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // Hides the objects of the previous round; front is left out because PlayEffect hides
            // it on its own schedule.
            HideGameObjects(new List<GameObject> { chengweixian, hongweixian, huangweixian, lanweixian, lvweixian, chengxian, hongxian, huangxian, lvxian, lanxian, sparksLight, smokeLight, huohuaLight, dingzi1, dingzi2, dingzi3, dingzi4, dingzi5, bianhao1, bianhao2, bianhao3, bianhao4, bianhao5, chengguang, hongguang, huangguang, languang, lvguang, lvdeng });
            // If the tip timer was running, its counters are reset before the round starts.
            if (tip)
            {
                tipCurrentTime = 0f;
                doTip = false;
            }
            // ReAnswer is only set by a wrong answer outside PK mode; it replays the same
            // gameLayer instead of advancing.
            if (ReAnswer)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel)
                {
                    // playedPK lets a PK session play exactly one round. The next NextGame call,
                    // made after that round's answer, goes to the else branch and reports the
                    // result.
                    if (!playedPK)
                    {
                        playedPK=true;
                        // pkRound 1 plays layer 1 and 2 plays layer 2. Any other value, including
                        // the default 0, plays layer 3.
                        if (pkRound == 1)
                        {
                            // PauseTip stops any running tip and zeroes its timer, and ReTip turns
                            // counting back on from zero. Every round start uses this pair.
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
                    else 
                    {
                        if (PKResult)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
                else
                {
                    // gameLayer starts at 0, so the first call gives 1. After layer 3 it becomes
                    // 4, and the game sends its score.
                    gameLayer++;
                    if (gameLayer == 1)
                    {
                        PauseTip();
                        ReTip();
                        StartGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        PauseTip();
                        ReTip();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        PauseTip();
                        ReTip();
                        StartGame3();
                    }
                    else
                    {
                        GameOverSendScore();
                    }
                }              
            }
           
        }

        /// <summary>
        /// Rebuilds the current layer without changing gameLayer. StartGameN draws a fresh random
        /// pin-to-terminal assignment. For a gameLayer outside 1 to 3, it only hides objects and
        /// clears ReAnswer.
        /// </summary>
        public void RestartGame()
        {
            HideGameObjects(new List<GameObject> { chengweixian, hongweixian, huangweixian, lanweixian, lvweixian, chengxian, hongxian, huangxian, lvxian, lanxian, sparksLight, smokeLight, huohuaLight, dingzi1, dingzi2, dingzi3, dingzi4, dingzi5, bianhao1, bianhao2, bianhao3, bianhao4, bianhao5, chengguang, hongguang, huangguang, languang, lvguang, lvdeng });
            ReAnswer = false;
            if (gameLayer == 1)
            {
                PauseTip();
                ReTip();
                StartGame1();
            }
            else if (gameLayer == 2)
            {
                PauseTip();
                ReTip();
                StartGame2();
            }
            else if (gameLayer == 3)
            {
                PauseTip();
                ReTip();
                StartGame3();
            }
        }

        public void HightLightTarget(GameObject defaultTarget)
        {
            // Plays the select sound, shows only the cursor of the given terminal, starts its
            // "isPlay" animation and remembers it in currentCursor. Update uses currentCursor to
            // hide and restore the cursor during pauses.
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            Debug.Log(defaultTarget.name);
            if(defaultTarget==bianhao1)
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor5.SetActive(false);
                cursor1.SetActive(true);
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;
            }
            else if (defaultTarget == bianhao2)
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor5.SetActive(false);
                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }
            else if (defaultTarget == bianhao3)
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor4.SetActive(false);
                cursor5.SetActive(false);
                cursor3.SetActive(true);
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor3;
            }
            else if (defaultTarget == bianhao4)
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor5.SetActive(false);
                cursor4.SetActive(true);
                cursor4.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor4;
            }
            if (defaultTarget == bianhao5)
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor5.SetActive(true);
                cursor5.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor5;
            }
            // Stored even when the object is none of the five terminals; in that case no cursor
            // changes.
            currentChoiceTarget = defaultTarget;
        }

        /// <summary>
        /// 获取最高的可显示的物体
        /// </summary>
        /// <returns></returns>
        public GameObject GetHighestToShowObj()
        {
            // Returns the entry with the largest localPosition.y; on a tie the earlier entry wins.
            // An empty toShowList throws at index 0.
            GameObject high = toShowList[0];
            foreach (var item in toShowList)
            {
                if (item.transform.localPosition.y > high.transform.localPosition.y)
                {
                    high = item;
                }
            }
            return high;
        }

        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // Restarts the tip timer. For layers 1 to 3, a fresh round selects the highest
            // terminal, while a continuing round keeps currentChoiceTarget. Then input is enabled.
            ReTip();
            if (gameLayer == 1)
            {
                if (!continueGame)
                {
                    // SetDefaultInputObject sets lastCheck and currentLayer, which arrow-key
                    // navigation measures from, and HightLightTarget puts the cursor on the same
                    // object.
                    SetDefaultInputObject(GetHighestToShowObj());
                    HightLightTarget(GetHighestToShowObj());
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 2)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(GetHighestToShowObj());
                    HightLightTarget(GetHighestToShowObj());
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 3)
            {
                if (!continueGame)
                {
                    SetDefaultInputObject(GetHighestToShowObj());
                    HightLightTarget(GetHighestToShowObj());
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles the given objects among their own positions. It records every position, draws
        /// the objects into toShowList in random order and puts the i-th drawn object at the i-th
        /// recorded position; the caller's list ends empty.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> poss = new List<Vector3>();
            foreach (var item in gameObjects)
            {
                poss.Add(item.transform.position);
            }
            toShowList = new List<GameObject>();
            // j is decremented and incremented each step, so it stays 0 and the loop runs while i
            // > 0, once per object. The random index range shrinks with the list.
            for (int i = gameObjects.Count, j = 0; j < i; i--, j--, j++)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }
            for (int i = 0; i < poss.Count; i++)
            {
                // For example, with A, B and C at p0, p1 and p2, a draw order of C, A, B moves C
                // to p0, A to p1 and B to p2.
                toShowList[i].transform.position = poss[i];
            }
        }

        private void RandomXianPosition()
        {
            // Recursive: each call with count > 0 takes count down by one, gives pin
            // xianList[count] a random terminal still in bianhaoMap and removes that terminal, so
            // no two pins share one. Pins are filled from last to first, and bianhaoMap must hold
            // at least count entries.
            if (count > 0)
            {
                count--;
                int index = UnityEngine.Random.Range(0, bianhaoMap.Count);
                // For example, round 1 starts with count 3, so dingzi5, dingzi3 and dingzi1 each
                // get one of the five terminals, and two terminals stay unused.
                xianValueMap[xianList[count]] = bianhaoMap[index];
                bianhaoMap.RemoveAt(index);
                RandomXianPosition();
            }
            else
            {
                // Once every pin has a terminal, the assigned terminals are ordered by world y,
                // highest first. This uses pairwise swaps over the list.
                List<GameObject> positions = new List<GameObject>();
                foreach (var item in xianValueMap.Values)
                {
                    positions.Add(item);
                }
                for (int i = 0; i < positions.Count; i++)
                {
                    for (int j = i + 1; j < positions.Count; j++)
                    {
                        if (positions[i].transform.position.y < positions[j].transform.position.y)
                        {
                            GameObject g = positions[i];
                            positions[i] = positions[j];
                            positions[j] = g;
                        }
                    }
                }
                for (int i = 0; i < positions.Count; i++)
                {
                    GameObject g = positions[i];
                    // Rank a is 1-based. The highest terminal gets asset1 and so on, and rank 5 or
                    // more gets asset5. For example, terminals at y 300, 100 and 200 are ranked
                    // 300, 200, 100 and get asset1, asset2 and asset3.
                    int a = i + 1;
                    if (a == 1)
                    {
                        g.GetComponent<SkeletonGraphic>().skeletonDataAsset = asset1 as SkeletonDataAsset;
                    }
                    else if (a == 2)
                    {
                        g.GetComponent<SkeletonGraphic>().skeletonDataAsset = asset2 as SkeletonDataAsset;
                    }
                    else if (a == 3)
                    {
                        g.GetComponent<SkeletonGraphic>().skeletonDataAsset = asset3 as SkeletonDataAsset;
                    }
                    else if (a == 4)
                    {
                        g.GetComponent<SkeletonGraphic>().skeletonDataAsset = asset4 as SkeletonDataAsset;
                    }
                    else
                    {
                        g.GetComponent<SkeletonGraphic>().skeletonDataAsset = asset5 as SkeletonDataAsset;
                    }
                }
            }
        }

        private GameObject getWeixianByDingzi(GameObject dingzi)
        {
            // Any object other than dingzi1 to dingzi4, including null, falls through to
            // lanweixian.
            if (dingzi == dingzi1)
            {
                return hongweixian;
            }
            else if (dingzi == dingzi2)
            {
                return chengweixian;
            }
            else if (dingzi == dingzi3)
            {
                return huangweixian;
            }
            else if (dingzi == dingzi4)
            {
                return lvweixian;
            }
            else
            {

                return lanweixian;
            }
        }

        private GameObject getXianByDingzi(GameObject dingzi)
        {
            // Same pin-to-colour order as getWeixianByDingzi, but returns the whole wire. Anything
            // other than dingzi1 to dingzi4 gives lanxian.
            if (dingzi == dingzi1)
            {
                return hongxian;
            }
            else if (dingzi == dingzi2)
            {
                return chengxian;
            }
            else if (dingzi == dingzi3)
            {
                return huangxian;
            }
            else if (dingzi == dingzi4)
            {
                return lvxian;
            }
            else
            {

                return lanxian;
            }
        }

        private string getGoalsStringID(GameObject g)
        {
            // Gives the digit "1" to "5" for bianhao1 to bianhao5; any other object adds no digit.
            string v = string.Empty;
            if (g == bianhao1)
            {
                v += "1";
            }

            else if (g == bianhao2)
            {
                v += "2";
            }

            else if (g == bianhao3)
            {
                v += "3";
            }

            else if (g == bianhao4)
            {
                v += "4";
            }

            else if (g == bianhao5)
            {
                v += "5";
            }
            return v;
        }

        private string getXiansHalfAnimation(GameObject dingzi)
        {
            // Gives only the colour part of a wire animation name. The wrong-answer path appends
            // the chosen terminal's digit, so dingzi3 with a wrong pick of bianhao2 plays
            // "huangxian2".
            string v = string.Empty;
            if (dingzi == dingzi1)
            {
                v += "hongxian";
            }
            else if (dingzi == dingzi2)
            {
                v += "chengxian";
            }
            else if (dingzi == dingzi3)
            {
                v += "huangxian";
            }
            else if (dingzi == dingzi4)
            {
                v += "lvxian";
            }
            else if (dingzi == dingzi5)
            {
                v += "lanxian";
            }

            return v;
        }


        private string getXiansAnimation(GameObject dingzi)
        {
            // Builds the animation name of the pin's correct wire from its colour and its assigned
            // terminal's digit. For example, dingzi1 linked to bianhao4 gives "hongxian4".
            string v = string.Empty;
            if (dingzi == dingzi1)
            {
                v += "hongxian";
            }
            else if (dingzi == dingzi2)
            {
                v += "chengxian";
            }
            else if (dingzi == dingzi3)
            {
                v += "huangxian";
            }
            else if (dingzi == dingzi4)
            {
                v += "lvxian";
            }
            else if (dingzi == dingzi5)
            {
                v += "lanxian";
            }
            // Throws KeyNotFoundException for a pin that is not part of the current round's
            // xianValueMap.
            GameObject bianhao = xianValueMap[dingzi];

            if (bianhao == bianhao1)
            {
                v += "1";
            }

            else if (bianhao == bianhao2)
            {
                v += "2";
            }

            else if (bianhao == bianhao3)
            {
                v += "3";
            }

            else if (bianhao == bianhao4)
            {
                v += "4";
            }

            else if (bianhao == bianhao5)
            {
                v += "5";
            }
            return v;
        }

        public void StartGame1()
        {
            // Unfreezes the lamp, since the previous round or error sequence left its TimeScale at
            // 0.
            deng.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
            // The terminal pool is rebuilt each round, because RandomXianPosition removes entries
            // from it.
            bianhaoMap = new List<GameObject>();
            bianhaoMap.Add(bianhao1);
            bianhaoMap.Add(bianhao2);
            bianhaoMap.Add(bianhao3);
            bianhaoMap.Add(bianhao4);
            bianhaoMap.Add(bianhao5);
            // Round 1 uses pins 1, 3 and 5, in this order. currentProgress walks this order, so
            // dingzi1's wire is the first goal.
            xianList = new List<GameObject>();
            xianList.Add(dingzi1);
            xianList.Add(dingzi3);
            xianList.Add(dingzi5);
            // Keys are added with null values so RandomXianPosition only has to overwrite them.
            xianValueMap = new Dictionary<GameObject, GameObject>();
            xianValueMap.Add(dingzi1, null);
            xianValueMap.Add(dingzi3, null);
            xianValueMap.Add(dingzi5, null);
            // count must equal the number of pins. currentProgress 1 points at the first pin in
            // xianList.
            count = 3;
            currentCount = 1;
            currentProgress = 1;
            // Must run before the loop below, which reads the terminals it assigns.
            RandomXianPosition();
            // Clears the previous round's selectable targets so only this round's terminals can be
            // navigated.
            InitLayerChecks();
            toShowList = new List<GameObject>();

            // Every linked terminal becomes selectable in layer 1 and a candidate for the
            // highest-first starting selection.
            foreach (var item in xianValueMap.Values)
            {
                AddCheckTarget(item, 1);
                toShowList.Add(item);
            }

            // Staggered entrance at 0, 0.5 and 1: each pin and its terminal play "ruchang", and
            // 0.2 later the full wire between them animates with the connect sound.
            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi1, () =>
                {
                    dingzi1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                // Looked up inside the delayed action, after RandomXianPosition has filled the
                // map, so the terminal shown is the one linked to this pin.
                GameObject bianhao = xianValueMap[dingzi1];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(hongxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi1);
                        hongxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi3, () =>
                {
                    dingzi3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi3];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(huangxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi3);
                        huangxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi5, () =>
                {
                    dingzi5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                GameObject bianhao = xianValueMap[dingzi5];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(lanxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi5);
                        lanxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 1f);

            // At 1.5 the lamp starts flickering and the intro clip plays. The wires break 6 later,
            // and input opens 2 after that, 9.5 in total by the sum of the nested delays.
            DelayDo(() =>
            {
                deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                PlaySoundDetal();
                DelayDo(() =>
                {
                    //闪烁之后设置timescale为0
                    DelayDo(() =>
                    {
                        // Restarts the flicker and freezes it at TimeScale 0, leaving the lamp on
                        // its first flicker frame.
                        deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                        deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                    }, 0.3f);
                    //设置危险
                    for (int i = 0; i < xianList.Count; i++)
                    {
                        // Declared inside the loop body, so each delayed closure captures its own
                        // pin's wire pair, not the last one.
                        GameObject xian = getXianByDingzi(xianList[i]);
                        GameObject weixian = getWeixianByDingzi(xianList[i]);
                        DelayDo(() =>
                        {

                            // Each whole wire is reset and hidden, and its broken version enters
                            // 0.2 * i after the first, at 0, 0.2 and 0.4.
                            SetDefaultSpineAnimation(xian);
                            xian.SetActive(false);
                            DoAndDelayShowGameObject(weixian, () =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuDuanKai");
                                // a is declared before it is assigned so the handler can refer to
                                // itself. When the "ruchang" entry completes, the broken wire
                                // switches once to "weixiandoudong".
                                Spine.AnimationState.TrackEntryDelegate a = null;
                                a = (v) =>
                                {
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "weixiandoudong", false);
                                };
                                weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += a;
                            });
                        }, 0.2f * i);
                    }
                    DelayDo(() =>
                    {
                        // Starts the glow on the first pin's wire and sets currentGoal before
                        // input is enabled.
                        GameProgress();
                        AfterGameInit(1, false);
                    }, 2);
                }, 6);
            }, 1.5f);
        }

        public void StartGame2()
        {
            // Same sequence as StartGame1 with four pins (1, 3, 4, 5). Entrances run at 0, 0.5, 1
            // and 1.5, and the lamp also starts at 1.5.
            deng.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
            bianhaoMap = new List<GameObject>();
            bianhaoMap.Add(bianhao1);
            bianhaoMap.Add(bianhao2);
            bianhaoMap.Add(bianhao3);
            bianhaoMap.Add(bianhao4);
            bianhaoMap.Add(bianhao5);
            xianList = new List<GameObject>();
            xianList.Add(dingzi1);
            xianList.Add(dingzi3);
            xianList.Add(dingzi4);
            xianList.Add(dingzi5);
            xianValueMap = new Dictionary<GameObject, GameObject>();
            xianValueMap.Add(dingzi1, null);
            xianValueMap.Add(dingzi3, null);
            xianValueMap.Add(dingzi4, null);
            xianValueMap.Add(dingzi5, null);

            // Four pins, so four terminals are drawn, and the last wire is reached at
            // currentProgress 4.
            count = 4;
            currentCount = 1;
            currentProgress = 1;
            RandomXianPosition();
            InitLayerChecks();
            toShowList = new List<GameObject>();

            foreach (var item in xianValueMap.Values)
            {
                AddCheckTarget(item, 1);
                toShowList.Add(item);
            }

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi1, () =>
                {
                    dingzi1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi1];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(hongxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi1);
                        hongxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi3, () =>
                {
                    dingzi3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi3];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(huangxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi3);
                        huangxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi4, () =>
                {
                    dingzi4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                GameObject bianhao = xianValueMap[dingzi4];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(lvxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi4);
                        lvxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 1f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi5, () =>
                {
                    dingzi5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                GameObject bianhao = xianValueMap[dingzi5];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(lanxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi5);
                        lanxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 1.5f);

            DelayDo(() =>
            {
                deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                PlaySoundDetal();
                // One more second than round 1 before the wires break, to cover the extra pin's
                // entrance.
                DelayDo(() =>
                {
                    //闪烁之后设置timescale为0
                    DelayDo(() =>
                    {
                        deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                        deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                    }, 0.3f);
                    //设置危险
                    for (int i = 0; i < xianList.Count; i++)
                    {
                        GameObject xian = getXianByDingzi(xianList[i]);
                        GameObject weixian = getWeixianByDingzi(xianList[i]);
                        DelayDo(() =>
                        {

                            SetDefaultSpineAnimation(xian);
                            xian.SetActive(false);
                            DoAndDelayShowGameObject(weixian, () =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuDuanKai");
                                Spine.AnimationState.TrackEntryDelegate a = null;
                                a = (v) =>
                                {
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "weixiandoudong", false);
                                };
                                weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += a;
                            });
                        }, 0.2f * i);
                    }
                    DelayDo(() =>
                    {
                        GameProgress();
                        AfterGameInit(2, false);
                    }, 2);
                }, 7);
            }, 1.5f);
        }

        public void StartGame3()
        {
            // Same sequence with all five pins. Entrances run at 0, 0.5, 1, 1.5 and 2; the lamp
            // starts at 2, and the wires break 8 later.
            deng.SetActive(true);
            deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 1f;
            bianhaoMap = new List<GameObject>();
            bianhaoMap.Add(bianhao1);
            bianhaoMap.Add(bianhao2);
            bianhaoMap.Add(bianhao3);
            bianhaoMap.Add(bianhao4);
            bianhaoMap.Add(bianhao5);
            xianList = new List<GameObject>();
            xianList.Add(dingzi1);
            xianList.Add(dingzi2);
            xianList.Add(dingzi3);
            xianList.Add(dingzi4);
            xianList.Add(dingzi5);
            xianValueMap = new Dictionary<GameObject, GameObject>();
            xianValueMap.Add(dingzi1, null);
            xianValueMap.Add(dingzi2, null);
            xianValueMap.Add(dingzi3, null);
            xianValueMap.Add(dingzi4, null);
            xianValueMap.Add(dingzi5, null);
            // All five terminals get drawn, so bianhaoMap ends empty and every asset from asset1
            // to asset5 is assigned.
            count = 5;
            currentCount = 1;
            currentProgress = 1;
            RandomXianPosition();
            InitLayerChecks();
            toShowList = new List<GameObject>();

            foreach (var item in xianValueMap.Values)
            {
                AddCheckTarget(item, 1);
                toShowList.Add(item);
            }

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi1, () =>
                {
                    dingzi1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi1];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(hongxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi1);
                        hongxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi2, () =>
                {
                    dingzi2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi2];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(chengxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi2);
                        chengxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 0.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi3, () =>
                {
                    dingzi3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });

                GameObject bianhao = xianValueMap[dingzi3];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(huangxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi3);
                        huangxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 1f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi4, () =>
                {
                    dingzi4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                GameObject bianhao = xianValueMap[dingzi4];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(lvxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi4);
                        lvxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 1.5f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(dingzi5, () =>
                {
                    dingzi5.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                GameObject bianhao = xianValueMap[dingzi5];
                DoAndDelayShowGameObject(bianhao, () =>
                {
                    bianhao.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
                DelayDo(() =>
                {
                    DoAndDelayShowGameObject(lanxian, () =>
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                        string jieduan = getXiansAnimation(dingzi5);
                        lanxian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                    });
                }, 0.2f);
            }, 2f);

            DelayDo(() =>
            {
                deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                PlaySoundDetal();
                DelayDo(() =>
                {
                    //闪烁之后设置timescale为0
                    DelayDo(() =>
                    {
                        deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                        deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                    }, 0.3f);
                    //设置危险
                    for (int i = 0; i < xianList.Count; i++)
                    {
                        GameObject xian = getXianByDingzi(xianList[i]);
                        GameObject weixian = getWeixianByDingzi(xianList[i]);
                        DelayDo(() =>
                        {

                            SetDefaultSpineAnimation(xian);
                            xian.SetActive(false);
                            DoAndDelayShowGameObject(weixian, () =>
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuDuanKai");
                                Spine.AnimationState.TrackEntryDelegate a = null;
                                a = (v) =>
                                {
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                                    weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "weixiandoudong", false);
                                };
                                weixian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false).Complete += a;
                            });
                        }, 0.2f * i);
                    }
                    DelayDo(() =>
                    {
                        GameProgress();
                        // As in the other rounds, the highest terminal becomes the first
                        // selection, since each layer branch of AfterGameInit does the same.
                        AfterGameInit(2, false);
                    }, 2);
                }, 8);
            }, 2f);
        }

        private void GameProgress()
        {
            // Stops the previous glow loop and hides its image before the next wire's glow starts.
            if (tweener != null)
            {
                tweener.Kill();
            }
            if (lastTweenGuang != null)
            {
                lastTweenGuang.SetActive(false);
            }
            // Only while pins remain. Once currentProgress is past xianList.Count, nothing glows
            // and currentGoal keeps its last value.
            if (currentProgress <= xianList.Count)
            {
                GameObject dingzi = xianList[currentProgress - 1];
                GameObject weixian = getWeixianByDingzi(dingzi);
                Debug.Log("设置当前危线发光");
                // The correct answer is the terminal linked to the current pin. For example, in
                // round 2 with currentProgress 3, xianList[2] is dingzi4, whose terminal becomes
                // the goal and whose lvguang glows.
                currentGoal = xianValueMap[dingzi];
                if (weixian == hongweixian)
                {
                    lastTweenGuang = hongguang;
                }
                else if (weixian == chengweixian)
                {
                    lastTweenGuang = chengguang;
                }
                else if (weixian == huangweixian)
                {
                    lastTweenGuang = huangguang;
                }
                else if (weixian == lvweixian)
                {
                    lastTweenGuang = lvguang;
                }
                else
                {
                    lastTweenGuang = languang;
                }
                // Kept in a field so the tween's OnUpdate writes into the material of the glow
                // that is active now.
                material = lastTweenGuang.GetComponent<Image>().material;
                lastTweenGuang.SetActive(true);
                float myValue = 0f;
                // Tweens a local value from 0 to 1 over 0.5, linearly and forever as a yoyo, and
                // copies it into the material's alpha each update. The glow keeps pulsing until
                // the next GameProgress call or OnDestroy.
                tweener = DOTween.To(() => myValue, x => myValue = x, 1, 0.5f).OnUpdate(() =>
                {
                    material.color = new Color(material.color.r, material.color.g, material.color.b, myValue);
                }).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
            }
        }

        /// <summary>
        /// Current round: 0 before the first round, 1 to 3 while playing, and 4 after the last
        /// round in normal mode.
        /// </summary>
        private int gameLayer;

        /// <summary>
        /// Terminals not yet given to a pin during RandomXianPosition.
        /// </summary>
        private List<GameObject> bianhaoMap;
        /// <summary>
        /// Current round's pin-to-terminal links; its values are also the selectable terminals.
        /// </summary>
        private Dictionary<GameObject, GameObject> xianValueMap;
        /// <summary>
        /// The round's pins in answer order; xianList[currentProgress - 1] is the pin whose wire
        /// must be matched.
        /// </summary>
        private List<GameObject> xianList;
        /// <summary>
        /// Terminal the player must pick, compared by reference in OnChoiceGame.
        /// </summary>
        private GameObject currentGoal;

        /// <summary>
        /// Assignments still to make in RandomXianPosition; set to the pin count at round start and
        /// 0 afterwards.
        /// </summary>
        private int count = 3;
        /// <summary>
        /// Set to 1 at each round start and increased by each correct answer.
        /// </summary>
        private int currentCount = 1;
        /// <summary>
        /// 1-based position in xianList; a round is complete when it equals xianList.Count at the
        /// time of a correct answer.
        /// </summary>
        private int currentProgress = 1;

        /// <summary>
        /// Glow tween that runs until killed, and the glow image it drives; both are replaced in
        /// GameProgress.
        /// </summary>
        private Tweener tweener;
        private GameObject lastTweenGuang;
        private Material material;
        private Tweener lvDengTween;

        //可否选择
        private bool canChoice;

        Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Written only in PK mode: true on a correct answer, false on a wrong one. NextGame reads
        /// it to report the result.
        /// </summary>
        bool PKResult = false;
        /// <summary>
        /// Set by a wrong answer outside PK mode; NextGame then replays the same layer and
        /// RestartGame clears the flag.
        /// </summary>
        bool ReAnswer = false;
        /// <summary>
        /// tip enables idle counting, and doTip records that the tip already fired for this idle
        /// period. tipCurrentTime is the counted idle time.
        /// </summary>
        bool tip = false;
        bool doTip = false;//是否播放topic
        float tipCurrentTime;//提示持续时间
        /// <summary>
        /// True once the single PK round has started; after that, NextGame reports the result
        /// instead of starting another round.
        /// </summary>
        bool playedPK=false;
        /// <summary>
        /// True from the first NextGame call on, after which Update adds frame time to the base
        /// timerCount.
        /// </summary>
        bool isGameStart = false;

        /// <summary>
        /// 要显示gameObject的值
        /// </summary>
        List<GameObject> toShowList;

        /// <summary>
        /// 当前可选目标的物体
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// 光标
        /// </summary>
        private GameObject currentCursor;

        private void Update()
        {
            // While paused, the cursor is hidden every frame and the method returns early, so no
            // input, play time or tip time is counted.
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(false);
                    }
                }
                return;
            }
            else
            {
                // On resume, the remembered cursor is shown again and its animation restarted,
                // because deactivation reset it.
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }
            if (isGameStart)
            {
                timerCount += Time.deltaTime;
            }
            //判断玩家操作  上下键选择 空格回车完成选择操作
            if (canChoice)
            {
                // Arrow presses from one frame are summed. Up plus right gives a diagonal,
                // normalized later, and opposite keys cancel to zero, so nothing moves.
                Vector3 keyInput = Vector3.zero;

                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    keyInput += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    keyInput += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    keyInput += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    keyInput += Vector3.left;
                }

                if (keyInput != Vector3.zero)
                {
                    // Returns the current selection unchanged when no terminal lies in the pressed
                    // direction, so the cursor stays put.
                    GameObject nextObject = GetNextInputObject(keyInput);
                    currentChoiceTarget = nextObject;
                    HightLightTarget(nextObject);
                }

                // On Enter the confirm sound plays and input closes at once, so a second press
                // cannot submit twice. The tip stops, and the choice is judged only while
                // gameLayer is 1, 2 or 3.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame(currentChoiceTarget);
                    }
                    if (gameLayer == 2)
                    {
                        OnChoiceGame(currentChoiceTarget);
                    }
                    if (gameLayer == 3)
                    {
                        OnChoiceGame(currentChoiceTarget);
                    }
                }
            }

            // Idle time counts up only until the tip fires. After that doTip blocks both counting
            // and further calls until ReTip or PauseTip resets it.
            if (tip)
            {
                if (!doTip)
                {
                    tipCurrentTime += Time.deltaTime;
                    if (isTips) 
                    {
                        if (tipCurrentTime >= tipMaxTime)
                        {
                            doTip = true;
                            DoTipContent();
                        }
                    }                   
                }
            }
        }

        /// <summary>
        /// Turns the tip off, resets its timer and ends any tip content that is showing.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts idle counting from zero without touching tip content already shown.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        public void OnChoiceGame(GameObject currentChoiceTarget)
        {
            // Closes input again because this can be called directly, not only from Update.
            SetCannotChoice();
            // Compares by reference with the goal set by GameProgress. The loop finds the one pin
            // linked to that terminal, since RandomXianPosition gives each terminal to only one
            // pin.
            if (currentGoal == currentChoiceTarget)
            {
                foreach (var item in xianValueMap.Keys)
                {
                    if (xianValueMap[item] == currentGoal)
                    {
                        GameObject xian = getXianByDingzi(item);
                        GameObject weixian = getWeixianByDingzi(item);
                        // Replaces the broken wire with the whole wire's connect animation for
                        // that pin.
                        weixian.SetActive(false);
                        string jieduan = getXiansAnimation(item);
                        DoAndDelayShowGameObject(xian, () =>
                         {
                             //最后一根
                             if (
                                 ((gameLayer == 1) && (currentProgress < 3)) ||
                                 ((gameLayer == 2) && (currentProgress < 4)) ||
                                 ((gameLayer == 3) && (currentProgress < 5)))
                             {

                             }
                             else
                             {
                                 // Only after the round's last wire, when currentProgress has
                                 // reached 3, 4 or 5 for layers 1, 2 or 3: 0.5 later the lamp is
                                 // swapped for lvdeng.
                                 DelayDo(() =>
                                 {
                                     deng.SetActive(false);
                                     lvdeng.SetActive(true);
                                 }, 0.5f);
                             }
                             SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                             xian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false);
                         });
                    }
                }
                // Scheduled with zero delay, so scoring starts while the wire animation plays.
                DelayDo(() =>
                {
                    OnAnswerCorrect();
                }, 0);
            }
            else
            {
                // Needs both the chosen terminal and the current pin to have a child named
                // "Lightning". Both flash for 2 while the alarm plays at volume 0.5.
                GameObject lighting1 = currentChoiceTarget.transform.Find("Lightning").gameObject;
                lighting1.SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L3Jingbao", false, 0.5f);
                // The pin checked is the one being asked for, not the pin linked to the chosen
                // terminal.
                GameObject dingzi = xianList[currentProgress - 1];
                GameObject lighting2 = dingzi.transform.Find("Lightning").gameObject;
                lighting2.SetActive(true);
                DelayDo(() =>
                {
                    lighting1.SetActive(false);
                    lighting2.SetActive(false);
                }, 2);
                GameObject xian = getXianByDingzi(dingzi);
                GameObject weixian = getWeixianByDingzi(dingzi);
                weixian.SetActive(false);
                // Plays this pin's wire leading to the wrongly chosen terminal. For example,
                // dingzi4 with bianhao2 picked plays "lvxian2".
                string jieduan = getXiansHalfAnimation(dingzi);
                jieduan += getGoalsStringID(currentChoiceTarget);


                DoAndDelayShowGameObject(xian, () =>
                {
                    // After the wrong wire finishes, sparks appear and the lamp flickers. 0.5
                    // later the lamp freezes and sparks, smoke and lamp lightning appear, and 0.5
                    // after that the effects clear and OnAnswerError runs.
                    Spine.AnimationState.TrackEntryDelegate a = null;
                    a = (v) =>
                    {
                        xian.GetComponent<SkeletonGraphic>().AnimationState.Complete -= a;
                        huohuaLight.SetActive(true);
                        //闪烁吊灯
                        deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianHuoHua");
                        DelayDo(() =>
                        {
                            //闪烁之后设置timescale为0
                            deng.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "deng_shansuo", true);
                            deng.GetComponent<SkeletonGraphic>().AnimationState.TimeScale = 0;
                            sparksLight.SetActive(true);
                            smokeLight.SetActive(true);
                            dengLightning.SetActive(true);
                            //关灯
                            DelayDo(() =>
                            {
                                dengLightning.SetActive(false);
                            }, 2);
                            SingletonMono<SoundMgr>.Instance.PlayClip("T9L3Boom");
                            DelayDo(() =>
                            {
                                sparksLight.SetActive(false);
                                smokeLight.SetActive(false);
                                huohuaLight.SetActive(false);
                                //关闭冒烟燃爆什么的
                                OnAnswerError();
                            }, 0.5f);
                        }, 0.5f);
                    };
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L3DianLuLianJie");
                    xian.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, jieduan, false).Complete += a;
                });
            }
        }

        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {

        }

        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {

        }

        public void HideAllCursor()
        {
            // Clearing currentCursor also stops Update from showing any cursor again after a
            // pause.
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            cursor4.SetActive(false);
            cursor5.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// 回答正确
        /// </summary>
        public void OnAnswerCorrect()
        {
            // Stops the intro clip. In PK mode this marks a win; otherwise it clears the replay
            // flag.
            currentCount++;
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                ReAnswer = false;
            }
            float pkTime = 0.5f;
            // True while pins remain in the round, for example currentProgress 2 of 3 in layer 1.
            // Then only the correct sound plays; after the last pin the "O" mark plays as well.
            if (
                    ((gameLayer == 1) && (currentProgress < 3)) ||
                    ((gameLayer == 2) && (currentProgress < 4)) ||
                    ((gameLayer == 3) && (currentProgress < 5)))
            {
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                }, pkTime);
            }
            else
            {
                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += (v) =>
                        {
                            ox_spine.SetActive(false);
                        };
                    });
                }, pkTime);
            }
            float time = 1.5f;
            // Runs at 2, after the sound at 0.5.
            DelayDo(() =>
            {
                if (
                    ((gameLayer == 1) && (currentProgress < 3)) ||
                    ((gameLayer == 2) && (currentProgress < 4)) ||
                    ((gameLayer == 3) && (currentProgress < 5)))
                {
                    // Moves the selection to the remaining terminal nearest the one just answered,
                    // then removes the answered terminal so it cannot be chosen again. At least
                    // one terminal remains, because this branch runs only while pins remain.
                    GameObject dingzi = GetNearestCheckTarget(currentChoiceTarget);
                    RemoveCheckTarget(currentChoiceTarget);
                    SetDefaultInputObject(dingzi);
                    HightLightTarget(dingzi);
                    // Advances to the next pin in xianList; GameProgress then moves the glow and
                    // the goal to it, and AfterGameInit reopens input.
                    currentProgress++;
                    GameProgress();
                    AfterGameInit(gameLayer, true);
                }
                else
                {
                    // In normal mode with another layer to go, the screenshot transition starts at
                    // 0.7 and the next round at 1. Otherwise NextGame at 1 either sends the score
                    // (gameLayer reaches 4) or reports a PK win.
                    if (
                        (gameLayer + 1 <= 3)&&!isPKModel                       
                    )
                    {
                        HideAllCursor();
                        float t2 = 1f;
                        DelayDo(() =>
                        {                           
                            SingletonMono<SoundMgr>.Instance.PlayClip("T9L3gd");
                            PlayEffect();
                        }, 0.7f);
                        DelayDo(() =>
                        {                          
                            NextGame();
                        }, t2);
                    }
                    else
                    {
                        HideAllCursor();
                        float t2 = 1f;
                        DelayDo(() =>                       
                        {
                            NextGame();
                        }, t2);
                    }
                }
            }, pkTime + time);
        }


        /// <summary>
        /// 回答错误
        /// </summary>
        public void OnAnswerError()
        {
            // Hides the cursor and stops the intro. Outside PK mode it counts the error and flags
            // the layer for replay with a fresh random assignment.
            HideAllCursor();
            StopSoundDetal();
            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += (v) =>
                {
                    ox_spine.SetActive(false);
                };
            });
            float time = 1f;
            // The transition starts at 0.8; PlayEffect itself does nothing in PK mode.
            DelayDo(() => { PlayEffect(); }, (time - 0.2f));
            if (isPKModel)
            {
                // PK mode waits 2 instead of 1 before NextGame, which then reports the loss.
                time++;
            }
            DelayDo(() =>
            {
                NextGame();
            }, time);

        }

        private void DoTipContent()
        {
            Debug.Log("do tip content");
        }

        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }


        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        private void SetDefaultSpineAnimation(GameObject g)
        {
            Spine.Unity.SkeletonGraphic sg = g.GetComponent<SkeletonGraphic>();
            // A SkeletonGraphic whose Skeleton is not built yet is left alone. Otherwise it
            // returns to setup pose and all animation tracks are cleared, so the next "ruchang"
            // starts from rest.
            if (sg.Skeleton != null)
            {
                sg.Skeleton.SetToSetupPose();
                sg.AnimationState.ClearTracks();
            }
        }

        bool isPKModel;
        int pkRound = 0;
        private bool IsPKMode()
        {
            // Only Pk mode returns true and reads the PK round index; every other mode leaves
            // pkRound at 0.
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Review:
                case GamePlayModeEnum.DayTask:
                case GamePlayModeEnum.DayTaskRestart:
                    return false;
                case GamePlayModeEnum.Pk:
                    pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// First recorded localPosition of each object passed to DoAndDelayShowGameObject. Later
        /// calls for the same object reuse that first position.
        /// </summary>
        Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// 先挪位置，再慢慢延迟放回来
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Created on first use, so later calls share one dictionary for the panel's lifetime.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // Adds a new DelayPlayer component to g on every call and passes the first recorded
            // position along with the action.
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 延迟执行
        /// </summary>
        /// <param name="action"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Adds a new DelayPlayer component to this panel's GameObject on each call and returns
            // it.
            DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // DOTween.KillAll stops every active tween, which ends the looping glow tween that
            // would otherwise keep writing to the glow material.
            DOTween.KillAll();
        }


        /// <summary>
        /// Selectable objects grouped by layer number; the rounds put all their terminals in layer
        /// 1.
        /// </summary>
        Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// Currently selected object; arrow-key moves and nearest-target searches measure from its
        /// position.
        /// </summary>
        GameObject lastCheck;

        /// <summary>
        /// Layer currently navigated; -1 until SetDefaultInputObject finds its object.
        /// GetNextInputObject and GetNearestCheckTarget throw KeyNotFoundException before that.
        /// </summary>
        int currentLayer = -1;

        /// <summary>
        /// Half-angle of the cone, in degrees, in which an arrow press looks for the next object.
        /// </summary>
        float angleOfCheck = 60;

        /// <summary>
        /// 初始化输入层
        /// </summary>
        private void InitLayerChecks()
        {
            // Discards all layers; each round calls it before registering its terminals.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 向层级中添加输入目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer list on first use and ignores an object already in that layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> list = inputLayerChecks[layer];
            if (!list.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除检测目标
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it and stops there.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 获取最近的点击目标
        /// </summary>
        /// <param name="gameObject"></param>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Measures from lastCheck, skipping lastCheck itself. Comparing squared distances
            // gives the same order as true distances without a square root. Returns null when
            // lastCheck is the only object in the layer.
            List<GameObject> list = inputLayerChecks[currentLayer];
            float min = float.MaxValue;
            GameObject go = null;
            foreach (GameObject g in list)
            {
                if (g != lastCheck)
                {
                    Vector3 dir = g.transform.position - lastCheck.transform.position;
                    float dis = Vector3.SqrMagnitude(dir);
                    if (dis < min)
                    {
                        min = dis;
                        go = g;
                    }
                }
            }
            return go;
        }

        /// <summary>
        /// 设置默认的输入对象
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // Selects g in the first layer that contains it. If no layer contains g, lastCheck and
            // currentLayer keep their earlier values.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
        }

        /// <summary>
        /// 获取下一个键盘输入对象
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // cos 60° is 0.5, so an object qualifies when the direction to it is within 60° of the
            // pressed direction, and the nearest qualifying object wins. From lastCheck at (0,0)
            // with Up pressed, an object at (1,1) has cos about 0.71 and qualifies, while one at
            // (2,0.5) has about 0.24 and does not.
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> list = inputLayerChecks[currentLayer];
            float minCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDis = float.MaxValue;
            GameObject go = null;
            foreach (GameObject g in list)
            {
                Debug.Log(g.name);
                if (g != lastCheck)
                {
                    Vector3 dir = g.transform.position - lastCheck.transform.position;
                    Vector3 normalizedDir = Vector3.Normalize(dir);
                    float cos = Vector3.Dot(normalizedDir, inputDirection);
                    if (cos > minCos)
                    {
                        float dis = Vector3.SqrMagnitude(dir);
                        if (dis < minDis)
                        {
                            minDis = dis;
                            go = g;
                        }
                    }
                }
            }
            // With no qualifying object, lastCheck is returned unchanged.
            if (go != null)
            {
                lastCheck = go;
            }
            return lastCheck;
        }
    }
}
