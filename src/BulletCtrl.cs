/*
 * Flies a pooled projectile to its assigned local target while shrinking it, then settles the hit.
 * On arrival, if nothing on layer 8 overlaps it, it goes straight back to the pool and questioning
 * reopens. Otherwise it waits for a trigger contact: a Player-tagged collider passes that object's
 * EnemyCtrl index to CheckResult, anything else reopens questioning, and the bullet is pooled
 * either way.
 */
using UnityEngine;
using DG.Tweening;

public class BulletCtrl : MonoBehaviour
{
    private Vector3 target;

    private float moveSpeed = 12f;

    private bool isMoveOver;
    private bool isTrigger;

    private Vector3 startScal = new Vector3(20, 2, 20);

    private DG.Tweening.Tweener bulletTween;
    private CircleCollider2D colliders;
    private GamePrimaryT30L2 game;

    public Vector3 Target
    {
        set
        {
            target = value;
        }
    }

    private void OnEnable()
    {
        isMoveOver = false;
        isTrigger = false;
        transform.localScale = startScal;
        // Each enable restarts from scale (20,2,20) and tweens linearly to (10,1,10) over one
        // second.
        bulletTween = transform.DOScale(startScal / 2, 1).SetEase(Ease.Linear);
        bulletTween.SetAutoKill(true);
        bulletTween.Play();
    }

    private void Start()
    {
        game = transform.root.GetComponentInChildren<GamePrimaryT30L2>();
        colliders = GetComponent<CircleCollider2D>();
    }

    void FixedUpdate()
    {
        if (!isMoveOver && transform.localPosition != target)
        {
            // MoveTowards advances a fixed 12 units per physics step, not scaled by time, and the
            // Vector2 conversion sets z to 0 while moving.
            transform.localPosition = Vector2.MoveTowards(transform.localPosition, target, moveSpeed);
            if (Vector2.Distance(transform.localPosition, target) <= 3f)
            {
                transform.localPosition = target;
                isMoveOver = true;
                isTrigger = true;
                if (!colliders.IsTouchingLayers(1 << 8))
                {
                    game.SavePoolObject(gameObject);
                    game.isStartQuestion = true;
                }
            }
        }
    }


    private void OnTriggerStay2D(Collider2D collision)
    {
        if (isMoveOver && isTrigger)
        {
            if (collision.tag == "Player")
            {
                isTrigger = false;
                game.CheckResult(collision.GetComponent<EnemyCtrl>().Index);
            }
            else
            {
                game.isStartQuestion = true;
            }
            game.SavePoolObject(gameObject);
        }
    }

    private void OnDisable()
    {
        bulletTween.Kill(true);
    }
}
