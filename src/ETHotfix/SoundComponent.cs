/*
 * Plays, stops, pauses and mutes sounds by name, keeping one AudioSource per clip on its own child
 * of the SoundPool object, stored in a dictionary keyed by the lowercase clip name. Clips come
 * from Resources under "audios/" or from asset bundles on the server. PlayClip caches local clips
 * while LoadClip only returns them, and DownLoadSoundAsset and DownloadSounds fetch bundles that
 * DownLoadOver and LoadAudioBundle turn into cached AudioSources. Single-clip lookups lowercase
 * the name first. UnloadSoundAsset trims the cache once it reaches MAXCAPACITY, and DownloadSounds
 * reports group progress through a SoundsLoadingInfo.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace ETHotfix
{
    /// <summary>
    /// 声音脚本
    /// </summary>
    public class SoundComponent : SingletonMono<SoundComponent>
    {
        /// <summary>
        /// Created in Awake; methods other than StopAllClip and MuteClip(bool) read it without a
        /// null check, so they need Awake to have run.
        /// </summary>
        private Dictionary<string, AudioSource> audio_dic;
        /// <summary>
        /// Created on first use in LoadSoundAssetResServer; AddAudioBundle assumes it already
        /// exists.
        /// </summary>
        private Dictionary<string, AssetBundle> bundle_dic;


        /// <summary>
        /// Parent of every cached AudioSource object; found by name in Awake, so a GameObject
        /// called SoundPool must exist in the scene before the first clip is cached.
        /// </summary>
        private GameObject soundPool;

        private const string audioPath = "audios/";
        private const string assetAudio = "Assets/Prefabs/";
        private const string dataAssetRes = "Assets/Bundles/audio/";
        const int MAXCAPACITY = 45;//音频缓存最大数量，超出会动态释放，防止内存溢出

        protected override void Awake()
        {
            base.Awake();

            if (soundPool == null)
            {
                soundPool = GameObject.Find("SoundPool");
            }
            if (audio_dic == null)
                audio_dic = new Dictionary<string, AudioSource>();
        }

        /// <summary>
        /// 加载声音
        /// </summary>
        /// <param name="audioClipName"></param>
        public void LoadClip(string audioClipName, Action<AudioClip> onLoad)
        {
            // An empty name returns without calling onLoad.
            if (string.IsNullOrEmpty(audioClipName))
            {
                return;
            }

            string lowerName = audioClipName.ToLower();

            // An uncached clip is read from Resources but not added to audio_dic, so each call for
            // it loads again; onLoad runs only if the load succeeds.
            if (!audio_dic.ContainsKey(lowerName))
            {
                StartCoroutine(LoadSoundAssetRes2(lowerName, onLoad));
            }
            else
            {
                // A cached entry calls onLoad directly, which must then be non-null; a null entry
                // calls nothing.
                if (audio_dic[lowerName] != null)
                {
                    onLoad(audio_dic[lowerName].clip);
                }
            }
        }

        /// <summary>
        /// 是否包含Clip
        /// </summary>
        /// <param name="clipName"></param>
        /// <returns></returns>
        public bool ContainClip(string clipName)
        {
            // Case-insensitive; clipName must not be null.
            return audio_dic.ContainsKey(clipName.ToLower());
        }

        /// <summary>
        /// 播放声音
        /// </summary>
        /// <param name="audioClipName"></param>
        public void PlayClip(string audioClipName, Action callback = null, bool loop = false, float volume = 1f)
        {
            if (string.IsNullOrEmpty(audioClipName))
            {
                return;
            }

            string lowerName = audioClipName.ToLower();

            // Uncached: load, cache and play, with callback after playback starts, and a failed
            // load skips callback. Cached: the same source is reconfigured and Play restarts it
            // from the beginning.
            if (!audio_dic.ContainsKey(lowerName))
            {
                StartCoroutine(LoadSoundAssetRes(lowerName, callback, loop, volume));
            }
            else
            {
                if (null != audio_dic[lowerName])
                {
                    audio_dic[lowerName].volume = volume;
                    audio_dic[lowerName].loop = loop;
                    audio_dic[lowerName].Play();
                    if (callback != null)
                    {
                        callback();
                    }
                }
            }
        }

        /// <summary>
        /// 停止播放声音
        /// </summary>
        /// <param name="audioClipName"></param>
        public void StopClip(string audioClipName)
        {
            if (string.IsNullOrEmpty(audioClipName))
            {
                return;
            }

            string lowerName = audioClipName.ToLower();

            if (!audio_dic.ContainsKey(lowerName))
            {
                return;
            }
            else
            {
                if (audio_dic[lowerName] == null)
                {
                    return;
                }
                else
                {
                    // A paused source reports isPlaying as false, so it is left paused.
                    if (audio_dic[lowerName].isPlaying)
                    {
                        audio_dic[lowerName].Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Stops every cached source except those named in exps, a fixed set of effect and award
        /// sounds, and every background track listed by SoundMgr.
        /// </summary>
        public void StopAllClip(params string[] exps)
        {
            if (this.audio_dic == null || this.audio_dic.Count == 0)
            {
                return;
            }
            // Dictionary keys are lowercase and exps are compared as given, so callers must pass
            // lowercase names; the built-in names are lowered here.
            List<string> expList = new List<string>(exps);
            if (!expList.Contains("effectconfirm"))
            {
                expList.Add("effectconfirm");
            }
            if (!expList.Contains("SoundAwardCoin".ToLower()))
            {
                expList.Add("SoundAwardCoin".ToLower());
            }
            if (!expList.Contains("SoundAwardAche".ToLower()))
            {
                expList.Add("SoundAwardAche".ToLower());
            }
            if (!expList.Contains("SoundAwardGift".ToLower()))
            {
                expList.Add("SoundAwardGift".ToLower());
            }
            if (!expList.Contains("SoundAwardHead".ToLower()))
            {
                expList.Add("SoundAwardHead".ToLower());
            }
            if (!expList.Contains("SoundAwardMedal".ToLower()))
            {
                expList.Add("SoundAwardMedal".ToLower());
            }
            if (!expList.Contains("SoundAwardProp".ToLower()))
            {
                expList.Add("SoundAwardProp".ToLower());
            }
            // Background names are lowered before comparison, so music keeps playing whatever
            // casing SoundMgr returns.
            string[] bgmNameArray = SingletonMono<SoundMgr>.Instance.GetBgms();
            for(int i=0;i< bgmNameArray.Length; i++)
            {
                if (!expList.Contains(bgmNameArray[i].ToLower()))
                {
                    expList.Add(bgmNameArray[i].ToLower());
                }
            }
            // Example: with keys "bgm1", "click" and "effectconfirm", and "bgm1" among the
            // SoundMgr names, only "click" is stopped, and only if it is playing.
            foreach (KeyValuePair<string, AudioSource> kvp in this.audio_dic)
            {
                if (expList != null && expList.Count > 0 && expList.Contains(kvp.Key))
                {
                    continue;
                }
                if (kvp.Value.isPlaying)
                {
                    kvp.Value.Stop();
                }
            }
        }

        /// <summary>
        /// 暂停播放声音
        /// </summary>
        /// <param name="audioClipName"></param>
        public void PauseClip(string audioClipName)
        {
            // Unlike PlayClip there is no empty check; a null name throws.
            string lowerName = audioClipName.ToLower();

            if (!audio_dic.ContainsKey(lowerName))
            {
                return;
            }
            else
            {
                if (audio_dic[lowerName] != null)
                {
                    audio_dic[lowerName].Pause();
                }
            }
        }

        /// <summary>
        /// 是否正在播放
        /// </summary>
        /// <returns></returns>
        public bool IsPlaying(string audioClipName)
        {
            // Unknown names report false; a known name reads its source directly.
            string lowerName = audioClipName.ToLower();

            if (!audio_dic.ContainsKey(lowerName))
            {
                return false;
            }
            else
            {
                return audio_dic[lowerName].isPlaying;
            }
        }

        /// <summary>
        /// 静音
        /// </summary>
        /// <param name="audioClipName"></param>
        public void MuteClip(string audioClipName, bool isMute)
        {
            // Affects only a cached clip; an unknown name is ignored.
            string lowerName = audioClipName.ToLower();

            if (!audio_dic.ContainsKey(lowerName))
            {
                return;
            }
            else
            {
                if (audio_dic[lowerName] != null)
                {
                    audio_dic[lowerName].mute = isMute;
                }
            }
        }

        /// <summary>
        /// 静音
        /// </summary>
        /// <param name="isMute"></param>
        public void MuteClip(bool isMute)
        {
            if (audio_dic == null)
            {
                return;
            }
            if (audio_dic.Count == 0)
            {
                return;
            }

            // Mutes only sources cached so far; clips added later start unmuted.
            foreach (KeyValuePair<string, AudioSource> kvp in audio_dic)
            {
                if (kvp.Value != null)
                {
                    kvp.Value.mute = isMute;
                }
            }
        }

        #region LoadSound
        /// <summary>
        /// 将声音加载并加入字典
        /// </summary>
        /// <param name="resPath"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        private IEnumerator LoadSoundAssetRes(string resPath, Action callback, bool loop = false, float volume = 1f)
        {
            // The Resources path uses the lowercase name, so "Click" loads "audios/click"; a null
            // request from a failed start is covered by the check below.
            ResourceRequest rq = ResourcesMgr.LoadAsync<AudioClip>(audioPath + resPath);
            yield return rq;
            if (rq != null && rq.isDone && rq.asset != null)
            {
                AudioClip clip = rq.asset as AudioClip;
                rq = null;
                if (clip != null)
                {
                    GameObject g = new GameObject("audioClip:" + clip.name);
                    g.transform.SetParent(soundPool.transform);
                    AudioSource audio = g.AddComponent<AudioSource>();
                    audio.clip = clip;

                    // The key comes from the clip's own name, lowercased. A new key caches and
                    // plays this source, an existing source is reused with the new clip, and a
                    // null entry is replaced by this source.
                    if (!audio_dic.ContainsKey(clip.name.ToLower()))
                    {
                        Debug.Log(string.Format("Add PlayClip Dictonary - {0}", clip.name.ToLower()));
                        audio_dic.Add(clip.name.ToLower(), audio);

                        audio.volume = volume;
                        audio.loop = loop;
                        audio.Play();
                    }
                    else
                    {
                        if (audio_dic[clip.name.ToLower()] != null)
                        {
                            audio_dic[clip.name.ToLower()].clip = clip;
                            audio_dic[clip.name.ToLower()].volume = volume;
                            audio_dic[clip.name.ToLower()].loop = loop;
                            audio_dic[clip.name.ToLower()].Play();
                        }
                        else
                        {
                            audio_dic[clip.name.ToLower()] = audio;

                            audio.volume = volume;
                            audio.Play();
                        }
                    }
                    // callback runs only after a clip loaded; a failed or empty request ends
                    // silently.
                    if (callback != null)
                    {
                        callback();
                    }
                }
            }
        }
        /// <summary>
        /// Loads and returns a clip without caching it or creating a source; callBack is skipped
        /// when the load fails.
        /// </summary>
        private IEnumerator LoadSoundAssetRes2(string resPath, Action<AudioClip> callBack)
        {
            ResourceRequest rq = ResourcesMgr.LoadAsync<AudioClip>(audioPath + resPath);
            yield return rq;
            if (rq != null && rq.isDone && rq.asset != null)
            {
                AudioClip clip = rq.asset as AudioClip;
                rq = null;
                if (callBack != null)
                {
                    callBack(clip);
                }
            }
        }
        #endregion

        #region Download Assets
        /// <summary>
        /// Runs the batch as a coroutine on this component.
        /// </summary>
        public void DownLoadSoundAssets(Action callBack, params string[] audiosArray)
        {
            StartCoroutine(DownLoadSoundAssetsCrt(callBack, audiosArray));
        }
        public IEnumerator DownLoadSoundAssetsCrt(Action callBack, params string[] audiosArray)
        {
            // Trims the cache first, then lets one frame pass so the Destroy calls from the trim,
            // which Unity defers, have taken effect before new bundles load.
            UnloadSoundAsset();

            yield return null;

            // Hands the names and callBack to SoundAssetList, which traverses them.
            SoundAssetList sl = new SoundAssetList(audiosArray);
            sl.Traverse(callBack);
        }
        public void DownLoadSoundAsset(string audioClipName, Action callBack)
        {
            // Offline, nothing loads and callBack never runs; the NoNet panel opens and network
            // checks stop.
            if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            {
                Debuger.Log("no net");
                Debug.Log("no net");
                SingletonMono<NetCheck>.Instance.StopCheck();
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
            }
            else
            {
                // An empty name, like an already cached clip, counts as done at once, so callBack
                // still runs.
                if (string.IsNullOrEmpty(audioClipName))
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                    return;
                }

                string lowerName = audioClipName.ToLower();

                if (!audio_dic.ContainsKey(lowerName))
                {
                    // The cache check uses the lowercase name, but the download keeps the caller's
                    // casing, which becomes part of the bundle URL.
                    StartCoroutine(LoadSoundAssetResServer(audioClipName, callBack));
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }
        }
        IEnumerator LoadSoundAssetResServer(string bundleName, Action callBack)
        {
            // Checked again because the clip may have been cached after the coroutine was started,
            // for example by an earlier download of the same name or before a retry.
            if (audio_dic.ContainsKey(bundleName.ToLower()))
            {
                if (callBack != null)
                {
                    callBack();
                }
                yield break;
            }
            if (bundle_dic == null)
                bundle_dic = new Dictionary<string, AssetBundle>();
            // A bundle already held in bundle_dic is read without a download, and its file data is
            // unloaded after the clip is taken.
            if (bundle_dic.ContainsKey(bundleName))
            {
                AudioClip audioClip = bundle_dic[bundleName].mainAsset as AudioClip;
                LoadAudioBundle(audioClip, callBack);
                bundle_dic[bundleName].Unload(false);
                yield break;
            }
            // Example: "Click" requests assetbundleServer followed by "Click.ab".
            string url = PathUtility.assetbundleServer + bundleName + ".ab";
            Debug.Log("开始下载声音：" + bundleName);
            using (DownloadItem<AudioClip> dd = new DownloadItem<AudioClip>(url, 0, 0, 0, 3, bundleName, callBack))   // 传入回调方法，在资源加载完成后调用回调
            {
                dd.LoadCompletedEvent += DownLoadOver;

                dd.Start(false);


                // Same stall rule as the resource manager: ticks advance 200 per 0.02-second wait,
                // so if progress is still under 0.001 after the 11th wait, the coroutine restarts
                // itself and checks the cache first.
                long currentTicks = DateTime.Now.Ticks;
                long tempCurrentTicks = DateTime.Now.Ticks;
                while (!dd.CheckIsDone())
                {
                    yield return new WaitForSeconds(0.02f);
                    tempCurrentTicks += 200;
                    if ((tempCurrentTicks - currentTicks > 2000) && dd.www.progress < 0.001f)
                    {
                        Debug.Log("重新下载" + bundleName);
                        //尝试用remote方式下载
                        StartCoroutine(LoadSoundAssetResServer(bundleName, callBack));
                        yield break;//结束当前下载
                    }
                }
                dd._FireLoadCompleted();

            }
        }
        /// <summary>
        /// Completion handler for sound bundles. On success the main asset is cached as an
        /// AudioSource through LoadAudioBundle, which then calls the item's action1; on failure
        /// only a log line is written and no callback runs.
        /// </summary>
        void DownLoadOver<T>(DownloadItem<T> item, Action<AssetBundle> callBack = null) where T : UnityEngine.Object
        {
            // Detaches itself so the handler does not stay on the item.
            item.LoadCompletedEvent -= DownLoadOver;
            if (item.www.assetBundle == null)
            {
                Debug.Log("下载声音失败：" + item.url);
            }
            else
            {
                Debug.Log("下载声音成功：" + item);

                AudioClip audioClip = item.www.assetBundle.mainAsset as AudioClip;

                Debug.Log("完成声音下载：" + audioClip.name);

                LoadAudioBundle(audioClip, item.action1);

                // Unload(false) drops the bundle file but keeps the extracted clip used by the new
                // AudioSource.
                item.www.assetBundle.Unload(false);
            }
        }
        /// <summary>
        /// Adds only when absent, so the first bundle stored under a name is kept.
        /// </summary>
        void AddAudioBundle(string bundleName, AssetBundle bundle)
        {
            if (!this.bundle_dic.ContainsKey(bundleName))
            {
                this.bundle_dic.Add(bundleName, bundle);
            }
        }
        /// <summary>
        /// Requests the clip's sample data; only if it is Loaded right after this call is the clip
        /// cached and callBack run, so a clip still loading does neither. A name already cached
        /// keeps its source and still calls callBack.
        /// </summary>
        void LoadAudioBundle(AudioClip audioClip, Action callBack)
        {
            audioClip.LoadAudioData();
            if (audioClip.loadState == AudioDataLoadState.Loaded && audioClip != null)
            {
                if (!audio_dic.ContainsKey(audioClip.name.ToLower()))
                {
                    GameObject g = new GameObject("audioClip:" + audioClip.name);
                    g.transform.SetParent(soundPool.transform);
                    AudioSource audio = g.AddComponent<AudioSource>();
                    audio.clip = audioClip;
                    // Keeps the source silent until a Play call.
                    audio.playOnAwake = false;
                    audio_dic.Add(audioClip.name.ToLower(), audio);
                }
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        /// <summary>
        /// Eviction happens only at MAXCAPACITY or more, and then removes every clip that is not
        /// playing, not just the surplus: with 50 cached and 3 playing, 47 are destroyed. Unused
        /// assets are released on every call.
        /// </summary>
        public void UnloadSoundAsset()
        {
            if (audio_dic.Count >= MAXCAPACITY)
            {
                // Keys are copied because entries cannot be removed from a dictionary while it is
                // being enumerated.
                List<string> keys = new List<string>(audio_dic.Keys);

                for (int i = 0; i < keys.Count; i++)
                {
                    if (IsPlaying(keys[i]))
                    {
                        continue;
                    }
                    else
                    {
                        GameObject g = audio_dic[keys[i]].gameObject;
                        audio_dic.Remove(keys[i]);
                        GameObject.Destroy(g);
                    }
                }
            }

            Resources.UnloadUnusedAssets();
        }
        #endregion

        public void ResStopAllCoroutine()
        {
            // Cancels every sound load and download coroutine running on this component.
            StopAllCoroutines();
        }

        /// <summary>
        /// 下载一组声音，返回的进度（0..100）随每个声音下载完成而增加
        /// </summary>
        public SoundsLoadingInfo DownloadSounds(string[] soundNames)
        {
            // A null array counts as zero sounds, which reports 100 at once.
            SoundsLoadingInfo info = new SoundsLoadingInfo(soundNames == null ? 0 : soundNames.Length);
            if (soundNames != null)
            {
                for (int i = 0; i < soundNames.Length; i++)
                {
                    // AddLoaded runs only when a name is empty, already cached or finishes
                    // successfully; a name skipped offline or whose download fails never calls it,
                    // so progress then stays below 100.
                    DownLoadSoundAsset(soundNames[i], info.AddLoaded);
                }
            }
            return info;
        }

        /// <summary>
        /// 一组声音的下载进度
        /// </summary>
        public class SoundsLoadingInfo
        {
            public int total;
            public int loaded;
            /// <summary>
            /// 0..100，没有要下载的声音时为100
            /// </summary>
            public int progress;

            public SoundsLoadingInfo(int total)
            {
                this.total = total;
                progress = total <= 0 ? 100 : 0;
            }

            public void AddLoaded()
            {
                loaded++;
                // Integer division rounds down: with 3 sounds, progress goes 33, 66, 100; Min caps
                // it at 100 if AddLoaded runs more often than total.
                progress = total <= 0 ? 100 : Mathf.Min(100, loaded * 100 / total);
            }
        }
    }
}
