/*
 * Cursor with a static instance set in Awake and cleared in OnDestroy; RoadCard.OnSelect reparents
 * it under the selected card and moves it there. Show and Hide toggle its GameObject.
 */
using ObteNor;
using UnityEngine;
using UnityEngine.UI;

namespace GamePrimaryT22L4
{
    public class Sursor : MonoBehaviourEx
    {
        public static Sursor Instance = null;



        private void Awake()
        {
            Instance = this;
        }
        private void OnDestroy()
        {
            Instance = null;
        }


        public void Show()
        {
            gameObject.SetActive(true);
        }



        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetPos(Vector3 Pos)
        {
            transform.position = Pos;
        }

    }
}
