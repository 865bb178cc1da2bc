/*
 * Drives a question board: four option images, four check-mark animations, entry and exit, and
 * hints. Set duiGouObj and the option objects before assigning Question, because that setter
 * resets the question and immediately fills the options. Clicked objects are mapped to option
 * slots 0 to 3 by identity.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

namespace GameT23L5
{
    class QuestionBoard
    {
        public GameObject obj;
        public GameObject option1Obj;
        public GameObject option2Obj;
        public GameObject option3Obj;
        public GameObject option4Obj;

        private GameObject _duiGouObj;
        private GameObject duiGou1Obj;
        private GameObject duiGou2Obj;
        private GameObject duiGou3Obj;
        private GameObject duiGou4Obj;

        /// <summary>
        /// Write-only. It caches the four child check marks "1_spine" to "4_spine" that ShowOptions
        /// hides and ShowDuiGou reveals.
        /// </summary>
        public GameObject duiGouObj
        {
            set
            {
                _duiGouObj = value;
                duiGou1Obj = _duiGouObj.transform.Find("1_spine").gameObject;
                duiGou2Obj = _duiGouObj.transform.Find("2_spine").gameObject;
                duiGou3Obj = _duiGouObj.transform.Find("3_spine").gameObject;
                duiGou4Obj = _duiGouObj.transform.Find("4_spine").gameObject;
            }
        }

        private Question _tiMu;
        public Question Question
        {
            get { return _tiMu; }
            set
            {
                _tiMu = value;
                _tiMu.Reset();
                ShowOptions();
            }
        }

        public QuestionBoard() { }

        public void Show()
        {
            this.obj.SetActive(true);
        }

        public void Enter()
        {
            this.obj.SetActive(true);
            this.obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
        }

        public void Close()
        {
            Debug.Log("[TiBan Close]");
            // Slides the board to local Y 800 over 1, then hides it and returns it to the origin,
            // ready for the next Enter.
            obj.transform.DOLocalMoveY(800, 1).OnComplete(() => {
                this.obj.SetActive(false);
                this.obj.transform.localPosition = new Vector3(0, 0, 0);
            });      
        }

        /// <summary>
        /// Highlights the first option that is unchecked and is also an answer, with the looping
        /// animation "daantixing" followed by its 1-based slot. Example: the first qualifying
        /// option in slot 2 plays "daantixing3". Nothing is highlighted if none qualifies.
        /// </summary>
        public void Remind()
        {
            Debug.Log("[Remind]");

            SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundTips);
            for (int i = 0; i < _tiMu.optionItems.Length; i++)
            {
                if (!_tiMu.optionItems[i].hasCheck)
                {
                    bool isAnswer = false;
                    for (int j = 0; j < _tiMu.result.Length; j++)
                    {
                        if (_tiMu.result[j] == _tiMu.optionItems[i].data)
                        {
                            isAnswer = true;
                            break;
                        }
                    }
                    if (isAnswer)
                    {
                        Debug.Log("[Remind] ok");
                        this.obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing" + (i + 1), true);
                        break;
                    }
                }
            }
        }

        public void PlaySound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(_tiMu.audioName);
        }

        private void ShowOptions()
        {
            this.duiGou1Obj.SetActive(false);
            this.duiGou2Obj.SetActive(false);
            this.duiGou3Obj.SetActive(false);
            this.duiGou4Obj.SetActive(false);

            // Swaps a random option with its mirror position. With four options, 0 swaps with 3, 1
            // swaps with 2, and so on. Slots 0 to 3 are then used directly, so exactly four
            // options are expected.
            int random = UnityEngine.Random.Range(0, this._tiMu.optionItems.Length);

            OptionItem last = this._tiMu.optionItems[random];
            this._tiMu.optionItems[random] = this._tiMu.optionItems[this._tiMu.optionItems.Length - 1 - random];
            this._tiMu.optionItems[this._tiMu.optionItems.Length - 1 - random] = last;

            this._tiMu.optionItems[0].hasCheck = false;
            this._tiMu.optionItems[1].hasCheck = false;
            this._tiMu.optionItems[2].hasCheck = false;
            this._tiMu.optionItems[3].hasCheck = false;

            this.option1Obj.GetComponent<Image>().sprite = this._tiMu.optionItems[0].image.sprite;
            this.option2Obj.GetComponent<Image>().sprite = this._tiMu.optionItems[1].image.sprite;
            this.option3Obj.GetComponent<Image>().sprite = this._tiMu.optionItems[2].image.sprite;
            this.option4Obj.GetComponent<Image>().sprite = this._tiMu.optionItems[3].image.sprite;
        }

        /// <summary>
        /// Shows the check mark for whichever of the four option objects was passed. An unknown
        /// object does nothing.
        /// </summary>
        public void ShowDuiGou(GameObject obj)
        {
            if (this.option1Obj == obj)
            {
                this.duiGou1Obj.SetActive(true);
                this.duiGou1Obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            else if (this.option2Obj == obj)
            {
                this.duiGou2Obj.SetActive(true);
                this.duiGou2Obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            else if (this.option3Obj == obj)
            {
                this.duiGou3Obj.SetActive(true);
                this.duiGou3Obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            else if (this.option4Obj == obj)
            {
                this.duiGou4Obj.SetActive(true);
                this.duiGou4Obj.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
        }

        /// <summary>
        /// Maps the clicked object to its option slot. An object that is not an option returns
        /// false.
        /// </summary>
        public bool HasCheck(GameObject obj)
        {
            if (option1Obj == obj)
            {
                return this._tiMu.HasCheck(this._tiMu.optionItems[0]);
            }
            else if (option2Obj == obj)
            {
                return this._tiMu.HasCheck(this._tiMu.optionItems[1]);
            }
            else if (option3Obj == obj)
            {
                return this._tiMu.HasCheck(this._tiMu.optionItems[2]);
            }
            else if (option4Obj == obj)
            {
                return this._tiMu.HasCheck(this._tiMu.optionItems[3]);
            }
            return false;
        }

        /// <summary>
        /// Delegates to Question.IsCorrect, which also marks the option checked and counts it on a
        /// match.
        /// </summary>
        public bool IsCorrect(GameObject obj)
        {
            if (option1Obj == obj)
            {
                return this._tiMu.IsCorrect(this._tiMu.optionItems[0]);
            }
            else if (option2Obj == obj)
            {
                return this._tiMu.IsCorrect(this._tiMu.optionItems[1]);
            }
            else if (option3Obj == obj)
            {
                return this._tiMu.IsCorrect(this._tiMu.optionItems[2]);
            }
            else if (option4Obj == obj)
            {
                return this._tiMu.IsCorrect(this._tiMu.optionItems[3]);
            }
            return false;
        }

        public bool IsWin()
        {
            return this._tiMu.IsWin();
        }
    }
}
