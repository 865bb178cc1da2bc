/*
 * One memory node: a press or the sequence show lights its "Image" child briefly, and a press also
 * reports the node's index, taken from its GameObject name, through OnClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimary22_5
{
    public class Node : MonoBehaviour, ISelectHandler
    {
        public System.Action<int> OnClick;
        GameObject child;
        Button button;

        void Awake()
        {
            child = transform.Find("Image").gameObject;
            button = GetComponent<Button>();
            button.onClick.AddListener(OnSubmit);
        }

        public void OnSubmit()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectConfirm);
            child.SetActive(true);
            if (OnClick != null)
            {
                // Node names must be "1", "2" and so on in hierarchy order. A node named "3"
                // reports index 2, which must equal its place in Content's nodes array.
                OnClick(int.Parse(name) - 1);
            }
            // Cancelling first restarts the 0.3 s timer on rapid presses, so an earlier timer
            // cannot turn the image off too soon.
            CancelInvoke();
            Invoke("OnDelaySlake", 0.3f);
        }

        public void OnSelect(BaseEventData eventData)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.effectSelect);
        }

        void OnDelaySlake()
        {
            child.SetActive(false);
        }

        public void ShowPassword()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT22L5_tips", false, 1.0f);
            child.SetActive(true);
            Invoke("OnDelaySlake", 1.0f);
        }
    }
}
