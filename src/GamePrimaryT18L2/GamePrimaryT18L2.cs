/*
 * Runs a three-level pair-matching game over card panels. OnStart shows the title and then the
 * level chosen from GetSubjectIndex. ShowLevel shows that panel, hides the others and copies the
 * panel's cards into currentCards. Card clicks arrive in CardOnClick, which keeps one active card
 * at a time. A second card with the same number removes both cards and moves control to the
 * nearest remaining card, while a different number plays error feedback and clears the selection.
 * After 10 s with a card active, GameUpdate hints at its partner. When currentCards runs out the
 * level is solved, and JudgeNextLevel moves on or sends the score.
 */
using System;
using System.Collections.Generic;
using ObteNor;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace GamePrimaryT18L2
{
	public class GamePrimaryT18L2 : GamePrimary
	{
		public Sprite[] questionIconOne;
		public Sprite[] questionIconTwo;
		public Sprite[] questionIconThree;
 
		private CardItem _currentActive;

		/// <summary>
		/// Deactivates any previous card before activating the new one. Setting null also stops the
		/// hint countdown and clears any running hint.
		/// </summary>
		private CardItem currentActive
		{
			get { return _currentActive;}
			set
			{
				var current = _currentActive;
				if (current != null)
				{
					current.isActive = false;

				}
				_currentActive = value;
				if (value != null)
				{
					value.isActive = true;
				}
				else
				{
                    CanNoti(false);
                    
					if (_notiCardItem != null)
					{
						_notiCardItem.HideNoti();
						_notiCardItem = null;
					}
				}
				
			}
		}

		/// <summary>
		/// The card currently pulsing as a hint, kept so it can be cleared when the selection ends.
		/// </summary>
		private CardItem _notiCardItem;
        
        public List<QuestionPanelBase> levels;

        private int currentlevel;

        private List<CardItem> currentCards;

        /// <summary>
        /// Counts down from 10 s in GameUpdate while isNoti is set.
        /// </summary>
        private float notiTimer;
        private bool isNoti;
        /// <summary>
        /// Enabling and disabling both reset the countdown to 10 s.
        /// </summary>
        private void CanNoti(bool noti)
        {
	        notiTimer = 10;
	        isNoti = noti;
        }
        
        public void CardOnClick(CardItem card)
        {
            if (currentActive == null)
            {
                // First pick: activate the card and start the 10 s hint countdown.
                currentActive = card;
                CanNoti(true);
            }
            else if(currentActive == card)
            {
                // Clicking the active card again deselects it. The setter shrinks it to scale 1,
                // and it is set back to 1.1 right after.
                currentActive = null;
                card.SetScale(1.1f);
            }
            else if(currentActive.GetNumber == card.GetNumber)
            {
                NPCPlayer.Instance.PlaySpine(NPCPlayer.SpineName.huidazhengque);
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                // Play returns the laser's travel time, used below as the delay before the cards
                // vanish.
                float time = SingletonMono<LaserLine>.Instance.Play(currentActive.gameObject, card.gameObject);
                // Input stays closed during the animation and is reopened on the chosen next card,
                // or by ShowLevel for the next level.
                CloseCtrl();
                // GetSelected skips both matched cards itself and returns the card nearest to
                // card, or null when none are left.
                CardItem select = GetSelected(card, currentActive);
                currentCards.Remove(card);
                currentCards.Remove(currentActive);
                // currentActive is read after the delay, so it must still be the first card, and
                // input is closed in the meantime.
                Delay(time, () => { 
                    currentActive.PlayRight();
                    card.PlayRight();
                    currentActive = null;
                    if(select!=null)
                    {
                        // The next card is selected 0.7 s after the match animations start.
                        Delay(0.7f, () =>
                        {
                            OpenCtrl(select.GetComponent<Button>());
                        });
                    }

                    else
                    {
                        // No card is left, so the level is solved.
                        currectCount++;
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();
                        PlayOXSpine(0);
                        // When JudgePK returns true, the flow stops here and no next level is
                        // shown.
                        if (JudgePK(true))
                        {
                            return;
                        }
                        
                        Delay(2, () =>
                        {
                            JudgeNextLevel();
                        });
                    }
                });
            }
            else
            {
                // Different numbers: both cards play the error animation and the selection is
                // cleared, which also cancels the hint.
                NPCPlayer.Instance.PlaySpine(NPCPlayer.SpineName.huidacuowu);
                SingletonMono<SoundMgr>.Instance.PlayError();
                currentActive.PlayError();
                card.PlayError();
                currentActive = null;
            }
        }

        /// <summary>
        /// Levels are indexed 0 to 2, and moving past 2 ends the game and sends the score.
        /// </summary>
        private void JudgeNextLevel()
        {
	        currentlevel++;
	        if (currentlevel > 2)
	        {
		        Debug.Log("游戏结束");
		        SendScore();
	        }
	        else
	        {
		        ShowLevel();
	        }
        }

        

        /// <summary>
        /// Scans currentCards for the card closest to item1 by world distance, skipping item1 and
        /// item2. With others 1 and 3 units away it returns the first, and it returns null when no
        /// other card remains.
        /// </summary>
        public CardItem GetSelected(CardItem item1, CardItem item2)
        {
	        CardItem result = null;
	        float distance = Single.MaxValue;
	        foreach (var item in currentCards)
	        {
		        if (item != item1 && item != item2)
		        {
			        float temp = Vector3.Distance(item1.transform.position, item.transform.position);
			        if (temp < distance)
			        {
				        result = item;
				        distance = temp;
			        }
		        }
	        }

	        return result;
        }

        private void Awake()
        {
	        Instance = this;
        }
        
        protected override void OnDestroy()
        {
	        base.OnDestroy();
	        Instance = null;
        }
        protected override void OnStart()
        {
			SingletonMono<SoundMgr>.Instance.PlayGameBGM();

			// GetSubjectIndex is treated as 1-based, so a value of 1 starts at level 0.
			currentlevel = GetSubjectIndex() - 1;
	        ShowTitle(18, 2, () =>
	        {
		        NPCPlayer.Instance.Show(1);
		        ShowLevel();
	        },5f);
        }

        private void ShowLevel()
        {
	        NPCPlayer.Instance.PlaySpine(NPCPlayer.SpineName.shuohua);
	        Delay(1.2f, () =>
	        {
		        SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT18L2");
	        });
	        for (int i = 0; i < levels.Count; i++)
	        {
		        if (i == currentlevel)
		        {
			        levels[i].Init();
			        levels[i].Show(1f);
			        // Copied, so removing matched cards leaves the panel's own list intact.
			        currentCards = new List<CardItem>(levels[i].cardItemList);
			        // Control opens on the first card after 5 s plus the level index, so 7 s on
			        // level 2. The level must have at least one card.
			        Delay(5+currentlevel, () =>
			        {
				        OpenCtrl(currentCards[0].GetComponent<Button>());
			        });
		        }
		        else
		        {
			        levels[i].Hide(0);
			        levels[i].gameObject.SetActive(false);
		        }
	        }
            
        }

        public static GamePrimaryT18L2 Instance;

        public override void GameUpdate()
        {
	        if (isNoti)
	        {
		        notiTimer -= Time.deltaTime;
		        // When the countdown ends, the first non-active card with the active card's number
		        // starts pulsing. currentActive is set here because the countdown starts only with
		        // a selection, and clearing the selection stops it.
		        if (notiTimer <= 0)
		        {
			        CanNoti(false);
			        int index = currentActive.GetNumber;
			        foreach (var item in currentCards)
			        {
				        if (item.GetNumber == index && !item.isActive)
				        {
					        _notiCardItem = item;
					        item.ShowNoti();
					        break;
				        }
			        }
		        }
	        }
        }
        
        public override void CloseCtrl()
        {
	        base.CloseCtrl();
	        // The cursor is hidden only if a Curser exists.
	        if (SingletonMono<Curser>.Instance != null)
	        {
		        SingletonMono<Curser>.Instance.HideCurser();	        
	        }
        }

        public void OpenCtrl(Button selected)
        {
	        base.OpenCtrl();
	        SingletonMono<Curser>.Instance.ShowCurser();
	        // Selecting the button fires CardItem.OnSelect, which moves the cursor onto that card.
	        selected.Select();
        }
        private bool isCardActive;
    }



}
