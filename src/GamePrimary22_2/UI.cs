/*
 * A popup with undo and replay buttons. Each button acts once per opening: it disables itself,
 * calls the game, then closes the popup 0.1 s later. OnEnable re-enables both buttons and selects
 * undo for keyboard or gamepad use. Update moves the Finger to whichever button is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GamePrimary22_2
{
    public class UI : MonoBehaviour
    {
        public Button ButtonPreStep;
        public Button ButtonReplay;

        public RectTransform Finger;
        // Start is called before the first frame update
        void Start()
        {
            ButtonPreStep.onClick.AddListener(() =>
            {
                // A button disabled by an earlier press ignores further clicks until the popup is
                // reopened.
                if (!ButtonPreStep.enabled)
                {
                    return;
                }
                GamePrimary22_2.Instance.OnReturnPreviousStep();
                ButtonPreStep.enabled = false;
                Invoke("DelayClose", 0.1f);
            });
            ButtonReplay.onClick.AddListener(() => {
                if (!ButtonReplay.enabled)
                {
                    return;
                }
                GamePrimary22_2.Instance.OnResetGame();
                ButtonReplay.enabled = false;
                Invoke("DelayClose", 0.1f);
            });
        }

        private void OnEnable()
        {
            // Selecting a button on open gives Submit input a target and places the Finger on it.
            EventSystem.current.SetSelectedGameObject(ButtonPreStep.gameObject);
            ButtonPreStep.enabled = true;
            ButtonReplay.enabled = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (EventSystem.current.currentSelectedGameObject != null)
            {
                Finger.anchoredPosition = EventSystem.current.currentSelectedGameObject.GetComponent<RectTransform>().anchoredPosition;
            }
        }

        public void DelayClose()
        {
            // LateUpdate calls this on every Escape press, so the check makes it do nothing while
            // the popup is hidden. Clearing isActive lets the confirm keys open the popup again.
            if (gameObject.activeSelf)
            {
                ButtonReplay.enabled = false;
                ButtonPreStep.enabled = false;
                GamePrimary22_2.Instance.isActive = false;
                gameObject.SetActive(false);
            }
        }
    }
}
