/*
 * Holds a question's accepted answer strings, prompt audio and options. It counts correct picks
 * until every answer has been matched.
 */
using UnityEngine.UI;

namespace GameT23L5
{
    class Question
    {
        public string[] result;
        public string audioName;
        public OptionItem[] optionItems;
        private int correct = 0;

        public Question() { }

        /// <summary>
        /// A match increments the counter and marks the option checked. Example: with two answers,
        /// two matching picks make IsWin true.
        /// </summary>
        public bool IsCorrect(OptionItem option)
        {
            if(result != null)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    if (result[i] == option.data)
                    {
                        correct++;
                        option.hasCheck = true;
                        return true;
                    }
                }
            }
            return false;
        }

        public bool HasCheck(OptionItem option)
        {
            return option.hasCheck;
        }

        /// <summary>
        /// Requires result to be set, since its Length is read directly.
        /// </summary>
        public bool IsWin()
        {
            return this.correct >= result.Length;
        }

        public void Reset()
        {
            this.correct = 0;
        }
    }

    class OptionItem
    {
        public Image image;
        public string data;
        public bool hasCheck = false;

        public OptionItem() { }
    }
}
