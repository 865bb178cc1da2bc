/*
 * Shows a small multiplication quiz as a gate. Create picks two factors, shows the question, and
 * puts four digit buttons on screen, always including the answer's digits. Each press appends a
 * digit. The right two-digit answer hides the gate, and a wrong second digit starts a new question
 * and shows the error object. The close button only calls closeAction and does not hide the gate
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Lock : MonoBehaviour
{
    public Button closeBtn;
    public Button exchangeBtn;
    public Text tiMuLabel;//题目
    public Text resultLabel;//输入的值
    public GameObject errObj;

    /// <summary>
    /// At least four buttons are needed, each with a child named "Text" whose label is the digit it
    /// enters.
    /// </summary>
    public Button[] numArr;

    //存储答案
    private int result;
    //保存用户输入的ans
    private int ans = 0;
    public System.Action closeAction;//点击关闭按钮的回调方法
    private void Awake()
    {
        closeBtn.onClick.AddListener(()=> {
            if(closeAction!=null) closeAction();
        });
        exchangeBtn.onClick.AddListener(() => {
            Create();
        });
        for (int i = 0; i < numArr.Length; i++)
        {
            // The button is copied into a local variable so each listener captures its own button
            // rather than the shared loop variable.
            var btn = numArr[i];
            btn.onClick.AddListener(() => {
                onNumClick(btn);
            });
        }
    }
    public void Create()
    {
        errObj.SetActive(false);
        createTiMu();
        gameObject.SetActive(true);
    }

    private void createTiMu()
    {
        ans = 0;
        resultLabel.text = string.Empty;
        // The factors run 2..6 and 11..16, because the upper bounds are exclusive. The product
        // therefore falls between 22 and 96 and always has two digits.
        int num1 = Random.Range(2,7);
        int num2 = Random.Range(11, 17);
        tiMuLabel.text = num1 + " X " + num2 + " = ";
        result = num1 * num2;
        int gw = result/10;
        int sw = result%10;
        List<int> list = new List<int>(4);
        // When both digits match, as in 2 X 11 = 22, that digit appears once and must be pressed
        // twice, so three different distractors are added.
        if (gw == sw)
        {
            list.Add(gw);
            for (int i = 0; i < 3; i++)
            {
                // Each distractor is the previous digit plus 1 to 3, wrapping mod 10 and stepping
                // on until it is unused. For 4 X 13 = 52 the list starts [5,2] and might become
                // [5,2,4,7].
                int tempNum = (list[i] + Random.Range(1, 4)) % 10;
                while (list.Contains(tempNum))
                {
                    tempNum = (tempNum + Random.Range(1, 4)) % 10;
                }
                list.Add(tempNum);
            }
        }
        else
        {
            list.Add(gw);
            list.Add(sw);
            for (int i = 0; i < 2; i++)
            {
                int tempNum = (list[i+1] + Random.Range(1, 4)) % 10;
                while (list.Contains(tempNum))
                {
                    tempNum = (tempNum + Random.Range(1, 4)) % 10;
                }
                list.Add(tempNum);
            }
        }

        // One of the first two slots is swapped with one of the last two, so the answer digits do
        // not always sit in the first buttons.
        int indexA = Random.Range(0, 2);
        int indexB = Random.Range(2, 4);
        var value = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = value;
        for (int i = 0; i < 4; i++)
        {
            numArr[i].transform.Find("Text").GetComponent<Text>().text = list[i].ToString();
        }
    }

    private void onNumClick(Button btn)
    {
        errObj.SetActive(false);
        var str = btn.transform.Find("Text").GetComponent<Text>().text;
        resultLabel.text = resultLabel.text + str;
        int num = int.Parse(str);
        ans = ans * 10 + num;
        // The answer is at least 22, so one digit can never match. A mismatch is judged only after
        // the second digit.
        if (result == ans)
        {
            Hide();
        }else if (resultLabel.text.Length > 1)
        {
            // Create hides errObj, so it has to be shown again after the call.
            Create();
            errObj.SetActive(true);
        }
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

}
