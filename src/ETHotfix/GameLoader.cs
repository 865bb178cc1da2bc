/*
 * Prepares a primary-stage game for a unit and level in two phases. First it downloads the title
 * sound and the grade's preload sounds, reporting percent progress through
 * updateLoadingPecentageEvent. Then it starts the prefab download, and that download's progress is
 * reported under a fixed image-loading message. For unit 2 and level 3, the prefab is
 * "GamePrimaryT2L3" and the title sound is "GamePrimaryNameT2L3".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
	public class GameLoader
	{
		public Action<int, string> updateLoadingPecentageEvent;

		private int unit;

		private int level;


		public GameLoader(int unit, int level, Action<int, string> updateLoadingPecentageEvent)
		{
			this.unit = unit;
			this.level = level;
			this.updateLoadingPecentageEvent = updateLoadingPecentageEvent;
		}

		public IEnumerator DonwloadGameCrt(Action<GameObject, string> instantiateGameInstance)
		{

			int gameGrade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
			string gameName = string.Format("GamePrimaryT{0}L{1}",this.unit, this.level);
			string titleSoundName = string.Format("GamePrimaryNameT{0}L{1}",this.unit, this.level);
			string[] titleSoundNames = new string[] { titleSoundName };
			string[] preloadSoundNames = GameSoundPreloadJsonMgr.Instance.GetGameSoundPreloadNames(gameGrade);
			string[] soundNames = ArrayTool.CombineArray(titleSoundNames, preloadSoundNames);

			Debug.Log("开始下载声音");
			SoundComponent.SoundsLoadingInfo soundsLoadingInfo = SingletonMono<SoundComponent>.Instance.DownloadSounds(soundNames);	
			// The game download starts only after sound progress has reached 100.
			yield return WaitLoadingSoundsProgress(soundsLoadingInfo);
			Debug.Log("完成下载所有声音");

			Action<int, string> showLoadingPecentage = (progress, downloadInfo) =>
			{
				if (null != updateLoadingPecentageEvent)
				{
					// The download's own message is dropped and replaced with fixed text.
					updateLoadingPecentageEvent(progress, "正在加载课程图片…");
				}
			};

			Debug.LogFormat("开始下载游戏:" + gameName);
			// The download runs on DoCoroutine, so DonwloadGameCrt ends without waiting for it.
			SingletonMono<DoCoroutine>.Instance.StartCoroutine(
				SingletonMono<ResourcesMgr>.Instance.Download<GameObject>
				(gameName, instantiateGameInstance, showLoadingPecentage)
			);
		}



		private IEnumerator WaitLoadingSoundsProgress(SoundComponent.SoundsLoadingInfo soundsLoadingInfo)
		{
			int displayProgress = 0;
			int toProgress = 0;
			// A null loading info returns at once, with no progress reported.
			if (soundsLoadingInfo == null) yield break;
			while (soundsLoadingInfo.progress < 100)
			{
				toProgress = soundsLoadingInfo.progress;
				// The shown percentage climbs one point per frame toward the latest reported
				// value, so a jump from 0 to 40 takes 40 frames.
				while (displayProgress < toProgress)
				{
					displayProgress++;
					if (null != updateLoadingPecentageEvent)
					{
						updateLoadingPecentageEvent(displayProgress, "正在加载课程音效…");
					}
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForEndOfFrame();
			}
			if (null != updateLoadingPecentageEvent)
			{
				updateLoadingPecentageEvent(100, "完成加载课程音效");
			}
			yield return new WaitForSeconds(0.5f);
		}

	}
}
