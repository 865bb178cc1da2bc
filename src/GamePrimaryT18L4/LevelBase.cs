/*
 * Holds one level of cards in three alternative layouts, the children named A, B and C. Show
 * activates one layout at random and collects its cards. Init then scrambles and enables those
 * cards and, after one second, opens input and selects the first card. Hide disables the card
 * buttons, and JudgeRight reports whether every card is back at its right index. Show must come
 * before Init, Hide or JudgeRight, or there are no cards to work on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePrimaryT18L4
{
    public class LevelBase : ObteNor.MonoBehaviourEx
    {
        List<Transform> Mode;
        List<CardItem> cards;
        void Awake()
        {
            Mode = new List<Transform>();
            Mode.Add(transform.Find("A"));
            Mode.Add(transform.Find("B"));
            Mode.Add(transform.Find("C"));
            // Runs after Mode is filled, so subclasses can use the three layouts in OnAwake.
            OnAwake();
        }

        public virtual void OnAwake()
        {
        }

        public void Show()
        {
            var index = Random.Range(0, Mode.Count);
            for (int i = 0; i < Mode.Count; i++)
            {
                if (index == i)
                {
                    Mode[i].gameObject.SetActive(true);
                    // Includes inactive cards, so cards under disabled children of the chosen
                    // layout are still counted.
                    this.cards = Mode[i].GetComponentsInChildren<CardItem>(true).ToList();
                }

                else
                    Mode[i].gameObject.SetActive(false);
            }
        }

        public void Init()
        {
            if (cards != null)
            {
                foreach (var card in cards)
                {
                    card.Init(this);
                }
                // Waits one second, past the 0.5 s scramble tween, before opening control and
                // moving focus to the first card.
                Delay(1.0f, () =>
                {
                    Debug.Log(cards[0].enabled);
                    GamePrimaryT18L4.Instance.OpenCtrl();
                    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(cards[0].gameObject);
                });
            }                       
        }

        public void Hide()
        {
            if (cards != null)
            {
                foreach (var card in cards)
                {
                    card.ButtonFalse();
                }
            }            
        }

        public bool JudgeRight()
        {
            // With an empty card list the loop never runs and the level counts as solved.
            foreach (var card in cards)
            {
                if (!card.IsRight()) return false;
            }
            return true;
        }
    }

    public class LevelOne : LevelBase
    {

    }
    public class LevelTwo : LevelBase
    {

    }


    public class LevelThree : LevelBase
    {

    }
}
