/*
 * Wanders an enemy inside its own vertical lane, whose bounds come from the GamePrimaryT30L2
 * fields and the index. After three unpaused seconds standing still, it picks a random point in
 * the lane and walks there at a fixed step per frame. A Player-tagged trigger contact retargets it
 * to the mirror image of its position through the lane centre.
 */
using UnityEngine;

public class EnemyCtrl : MonoBehaviour
{

    private int index;

    //停止时间
    private float stopTime = 3f;
    //当前时间
    private float curTime;
    //移动速度
    private float moveSpeed = 2f;

    //目标坐标
    private Vector3 desTarget;
    //方向
    private Vector3 direction;
    private Vector3 centraPos;
    //是否可以移动
    private bool isMove;
    private bool isDeath;

    private GamePrimaryT30L2 game;

    public int Index
    {
        get
        {
            return index;
        }

        set
        {
            index = value;
        }
    }

    public bool IsDeath
    {
        set
        {
            isDeath = value;
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    private void Start()
    {
        game = transform.root.GetComponentInChildren<GamePrimaryT30L2>();
        // Midpoint of the lane's x bounds and of the y range, using integer division so an odd sum
        // truncates; lane bounds -200 and 200 give x 0.
        centraPos = new Vector3((game.enemyPosX + index * game.enemyXPadding + game.enemyPosX + (index + 1) * game.enemyXPadding) / 2, (game.enemyYMin + game.enemyYMax) / 2, 0);
    }

    void Update()
    {
        CheckStopTime();
        EnemyMoveMent();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // Only steers an enemy that is already moving, because a stopped one picks a fresh
            // random target before it moves again.
            SetNegativeDirectionTarget();
        }
    }

    /// <summary>
    /// 检测停留状态
    /// </summary>
    private void CheckStopTime()
    {
        if (!isMove && !game.GetPause() && !isDeath)
        {
            curTime += Time.deltaTime;
            if (curTime >= stopTime)
            {
                isMove = true;
                curTime = 0;
                SetDesTarget();
            }
        }
    }

    /// <summary>
    /// 设置目的地址
    /// </summary>
    private void SetDesTarget()
    {
        // The integer Random.Range excludes its upper bound, so x lies from the lane's left edge
        // up to one less than its right edge.
        int targetX = UnityEngine.Random.Range(game.enemyPosX + index * game.enemyXPadding, game.enemyPosX + (index + 1) * game.enemyXPadding);
        int targetY = UnityEngine.Random.Range(game.enemyYMin, game.enemyYMax);
        desTarget = new Vector3(targetX, targetY, 0);
    }

    /// <summary>
    /// 设置逃跑目的地址
    /// </summary>
    private void SetNegativeDirectionTarget()
    {
        // Reflects the position through the centre: with centre (0,0) and position (50,-30), the
        // target becomes (-50,30).
        desTarget = centraPos - (transform.localPosition - centraPos);
    }

    /// <summary>
    /// 机器人移动
    /// </summary>
    private void EnemyMoveMent()
    {
        if (isMove && !isDeath && game.isGameStart)
        {
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, desTarget, moveSpeed);
            if (Vector3.Distance(transform.localPosition, desTarget) <= 1)
            {
                transform.localPosition = desTarget;
                isMove = false;
            }
        }
    }


    public void OpenShield()
    {
        transform.GetChild(2).gameObject.SetActive(true);
        Invoke("HideShield", 0.2f);
    }

    private void HideShield()
    {
        transform.GetChild(2).gameObject.SetActive(false);
    }
}
