/*
 * Every three seconds this slides the "items" child 700 units left over a quarter second, then
 * shifts the three sprites one slot forward and snaps the container back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AdAni : MonoBehaviour
{
    public Image[] adItems;

    private float timer;
    private float duration = 3f;

    void Start()
    {

    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer > duration)
        {
            timer = 0f;
            Step();
        }
    }

    // 轮播到下一张
    void Step()
    {
        Vector3 originPos = transform.Find("items").localPosition;
        transform.Find("items").DOLocalMoveX(originPos.x - 700f, 0.25f).OnComplete(() =>
        {
            Sprite first = adItems[0].sprite;
            adItems[0].sprite = adItems[1].sprite;
            adItems[1].sprite = adItems[2].sprite;
            adItems[2].sprite = first;
            // The container snaps back only after the sprites have shifted, so the slot in view
            // now holds the image that had just slid in.
            transform.Find("items").localPosition = originPos;
        });
    }
}
