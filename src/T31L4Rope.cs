/*
 * Swings the rope about z and extends or retracts its body by changing its height. MoveRight stops
 * the swing and starts extending. The claw's collision calls GetItem, which switches to retracting
 * and queues a reward. On full retraction Update runs that reward or instance.DontGetDiamonds,
 * sets both Spine animations to "daiji" and resumes swinging. Nothing moves while
 * instance.isGameStart is false.
 */
using System;
using ETHotfix;
using Spine.Unity;
using UnityEngine;

public class T31L4Rope : MonoBehaviour
{
    /// <summary>
    /// +1 or -1, multiplying rotateSpeed to set the swing sense.
    /// </summary>
    private int direct = 1;
    public bool isRotate;
    public RectTransform body;
    public T31L4Zhuazi hand;
    public GamePrimaryT31L4 instance;
    public GameObject kuanggong;
    /// <summary>
    /// 0 when idle, 1 while extending, -1 while retracting.
    /// </summary>
    private int moveState;
    public float rotateSpeed = 60f;
    /// <summary>
    /// Queued by GetItem and run once after retraction; cleared whenever the game is not started.
    /// </summary>
    private Action getItemAction;
    private float maxLength = 600;
    public float moveSpeed = 200;

    /// <summary>
    /// Restores the start pose: no swing, angle 0, height 75, nothing queued and the claw free to
    /// grab again.
    /// </summary>
    public void Reset()
    {
        getItemAction = null;
        direct = 1;
        moveState = 0;
        hand.getItem = false;
        isRotate = false;
        transform.eulerAngles = new Vector3(0, 0, 0);
        body.sizeDelta = new Vector2(body.sizeDelta.x, 75);
    }

    /// <summary>
    /// Resumes from the current angle and direction, whereas RestartRotate resets both.
    /// </summary>
    public void RewindRotate()
    {
        isRotate = true;
        kuanggong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
    }


    /// <summary>
    /// Clearing the claw's flag before extending lets it catch an object on this cast.
    /// </summary>
    public void MoveRight()
    {
        hand.getItem = false;
        Pause();
        moveState = 1;
        hand.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kai", false);
        kuanggong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zhuan", true);
    }

    public void Pause()
    {
        isRotate = false;
    }


    public void RestartRotate()
    {
        direct = 1;
        isRotate = true;
        transform.eulerAngles = new Vector3(0, 0, 0);
    }

    private void Update()
    {
        if (!instance.isGameStart)
        {
            getItemAction = null;
            return;
        }

        if (isRotate)
        {
            transform.Rotate((Vector3.forward * direct) * rotateSpeed * Time.deltaTime);
            // eulerAngles.z reads back in 0..360, so -10 degrees reads 350. Direction flips past
            // 55 on the positive side and below 305 (-55) on the negative side, and the 90 bound
            // separates the two sides. At 60 degrees per second, 0 to 55 takes about 0.92 s.
            var v = transform.eulerAngles.z;
            if (direct == 1)
            {
                if (v > 55 && v < 90)
                {
                    direct = -1;
                }
            }
            else
            {
                if (v < 305 && v > 90)
                {
                    direct = 1;
                }
            }
        }

        if (moveState != 0)
        {
            var v = body.sizeDelta;
            if (moveState == 1)
            {
                // At the default 200 units per second, growing from 75 to 600 takes about 2.6
                // seconds.
                if (v.y < maxLength)
                {
                    body.sizeDelta = new Vector2(body.sizeDelta.x, body.sizeDelta.y + moveSpeed * Time.deltaTime);
                }
                else
                {
                    moveState = -1;
                }
            }
            else
            {
                if (v.y > 50)
                {
                    body.sizeDelta = new Vector2(body.sizeDelta.x, body.sizeDelta.y - moveSpeed * Time.deltaTime);
                }
                else
                {
                    // A grab queued by GetItem is rewarded; a return with nothing queued is
                    // reported as a miss.
                    if (getItemAction != null)
                    {
                        getItemAction();
                        getItemAction = null;
                    }
                    else
                    {
                        instance.DontGetDiamonds();
                    }

                    hand.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    kuanggong.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    moveState = 0;
                    isRotate = true;
                }
            }
        }
    }

    /// <summary>
    /// Starts retracting immediately, even mid-extension, and defers GetDiamonds for g until the
    /// body is back.
    /// </summary>
    public void GetItem(GameObject g)
    {
        moveState = -1;
        getItemAction = () => { instance.GetDiamonds(g); };
    }
}
