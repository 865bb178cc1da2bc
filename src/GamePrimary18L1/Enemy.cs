/*
 * Drives one numbered enemy of the level. Awake finds its number image and four effect objects and
 * hides the effects. Each round, ShowNumber puts the enemy back at its start position with a new
 * number, and PlaySpine(daiji) sets it walking left in each physics step until a hit or a success
 * stops it. Dead and AnswerError take isGun, which picks the jiguang effects over the chuizi ones.
 * A death counts only while the enemy is still right of the player. The third counted death,
 * tracked in the game singleton's shared DeadNumber, asks the game to succeed.
 */
using UnityEngine;
using UnityEngine.UI;
using ObteNor;
namespace GamePrimary18L1
{
    public class Enemy : MonoBehaviourEx
    {
        Spine.Unity.SkeletonGraphic spine;

        public int index;

        private int number;

        /// <summary>
        /// Read-only view of the value last passed to ShowNumber.
        /// </summary>
        public int answerNumber { get { return number; } }

        Image shuzi;

        public GameObject jiguang_cuowu_texiao;

        public GameObject jiguang_zhengque_texiao;

        public GameObject chuizi_cuowu_texiao;

        public GameObject chuizi_zhengque_texiao;

        private float offsetY = -50f;

        private Vector3 OrgPos;

        private bool isMove;

        /// <summary>
        /// ShowNumber restores this speed each round. moveSpeed starts equal to it and grows with
        /// wrong hits. Move multiplies it by fixedDeltaTime, so it is in world units per second.
        /// </summary>
        private float orgMoveSpeed = 2f;

        private float moveSpeed = 2f;

        /// <summary>
        /// `new` hides the inherited collider member so this field can reuse the name.
        /// </summary>
        new Collider2D collider;

        private  AudioSource audio;

        /// <summary>
        /// PlaySpine passes name.ToString() to Spine, so these names must match the animation names
        /// in the skeleton exactly.
        /// </summary>
        public enum SpineName
        {
            daiji,
            huidacuowu,
            huidazhengque,
        }


        /// <summary>
        /// The children are found by fixed paths, so a renamed or missing child makes these lookups
        /// throw. Every effect starts inactive so that PlayEffect can show it briefly.
        /// </summary>
        private void Awake()
        {
            spine = GetComponent<Spine.Unity.SkeletonGraphic>();

            audio = GetComponent<AudioSource>();
            shuzi = transform.Find("shuzi").GetComponent<Image>();
            jiguang_cuowu_texiao =  transform.Find("texiao/jiguang_cuowu_texiao").gameObject;
            jiguang_zhengque_texiao = transform.Find("texiao/jiguang_zhengque_texiao").gameObject;
            chuizi_cuowu_texiao = transform.Find("texiao/chuizi_cuowu_texiao").gameObject;
            chuizi_zhengque_texiao = transform.Find("texiao/chuizi_zhengque_texiao").gameObject;
            jiguang_cuowu_texiao.SetActive(false);
            jiguang_zhengque_texiao.SetActive(false);
            chuizi_cuowu_texiao.SetActive(false);
            chuizi_zhengque_texiao.SetActive(false);
            collider = GetComponent<Collider2D>();
        }

        private void Start()
        {
            // Only on mobile does the UI button route clicks to the game. Elsewhere, input comes
            // from the keyboard handling in the game class.
            if (SingletonMono<GlobalConfig>.Instance.isMobilePlatform)
            {
                GetComponent<Button>().onClick.AddListener(OnClick);
            }
            // Captured once here, so ShowNumber can return the enemy to this point every round.
            OrgPos = this.transform.position;
            isMove = false;
        }

        public void GameFail()
        {
        }

        public void GameSuccess()
        {
            isMove = false;
        }


        private void OnClick()
        {
            // Passes this enemy's row index. The game then either attacks or moves the player to
            // this row.
            GamePrimaryT18L1.Instance.OnClick(index);
        }

        /// <summary>
        /// Called for every enemy by the game's FrushLevel. number must be a valid index into
        /// enemyNumbers. Resetting the shared DeadNumber here clears the death count before the new
        /// round starts.
        /// </summary>
        public void ShowNumber(int number)
        {
            isMove = false;
            this.number = number;
            shuzi.enabled = true;
            shuzi.sprite = QuestionPanel.Instance.enemyNumbers[number];
            shuzi.SetNativeSize();
            moveSpeed = orgMoveSpeed;
            this.transform.position = OrgPos;
            collider.enabled = true;
            GamePrimaryT18L1.Instance.DeadNumber = 0;
        }

        /// <summary>
        /// The same effect object is reused: it is shown now and deactivated one second later.
        /// </summary>
        private void PlayEffect(GameObject particle)
        {
            particle.gameObject.SetActive(true);
            Delay(1f, () =>
            {
                particle.SetActive(false);
            });
        }

        public void Dead(bool isGun)
        {
            // Only an enemy still right of the player counts. Once it has walked past, a hit does
            // nothing.
            if (transform.position.x > NPCPlayer.Instance.transform.position.x)
            {
                if (!GamePrimaryT18L1.Instance.isAnswerRight)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundCurrect);
                }
                PlaySpine(SpineName.huidazhengque);
                if (isGun)
                {
                    PlayEffect(jiguang_zhengque_texiao);
                }
                else
                {
                    PlayEffect(chuizi_zhengque_texiao);
                }
                // Hiding the number and disabling the collider take this enemy out of play until
                // the next ShowNumber.
                shuzi.enabled = false;
                collider.enabled = false;
                GamePrimaryT18L1.Instance.DeadNumber++;
                // With three enemies, the third death reaches 3 and calls GameSuccess. GameSuccess
                // ignores repeat calls through its isSuccess guard.
                if (GamePrimaryT18L1.Instance.DeadNumber >= 3)
                {
                    GamePrimaryT18L1.Instance.GameSuccess();
                }
            }
        }

        public void AnswerError(bool isGun)
        {
            // While the game's isAnswerRight is set, a hit reported as an error is treated as a
            // death instead.
            if (GamePrimaryT18L1.Instance.isAnswerRight)
            {
                Dead(isGun);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(SoundEnum.soundError);
                PlaySpine(SpineName.huidacuowu);
                if (isGun)
                {
                    PlayEffect(jiguang_cuowu_texiao);
                }
                else
                {
                    PlayEffect(chuizi_cuowu_texiao);
                }

                // Each wrong hit speeds the enemy up, for example 2 to 3 to 4, until ShowNumber
                // restores orgMoveSpeed.
                moveSpeed += 1;
            }
        }

        /// <summary>
        /// Moving in the fixed step, scaled by fixedDeltaTime, keeps the speed independent of frame
        /// rate.
        /// </summary>
        private void FixedUpdate()
        {
            Move();
        }

        void Move()
        {
            if (isMove && !GamePrimaryT18L1.Instance.isPauseGame)
            {
                transform.Translate(Vector3.left * moveSpeed * Time.fixedDeltaTime, Space.World);
            }
        }

        private void Update()
        {
            // The walking sound is audible only while the anchored x lies strictly between -133
            // and 1450. For example, x = 1500 or x = -200 mutes it.
            var x = transform.GetComponent<RectTransform>().anchoredPosition.x;

            if (x < 1450f && x > -133f)
            {
                audio.volume = 1f;
            }
            else
            {
                audio.volume = 0;
            }
        }


        /// <summary>
        /// daiji loops and starts both the movement and the walking audio. huidazhengque stops
        /// both, plays the hit clip and holds on its last frame. Any other name, in practice
        /// huidacuowu, plays once and its Complete handler switches back to daiji, so the enemy
        /// resumes walking.
        /// </summary>
        public void PlaySpine(SpineName name)
        {
            if (name == SpineName.daiji)
            {
                isMove = true;
                audio.Play();


                spine.AnimationState.SetAnimation(0, name.ToString(), true);

            }
            else if (name == SpineName.huidazhengque)
            {
                isMove = false;
                audio.Stop();
                SingletonMono<SoundMgr>.Instance.PlayClip("T18L1EnemyHit", false);
                
                spine.AnimationState.SetAnimation(0, name.ToString(), false);
            }
            else
            {
                isMove = false;
                audio.Stop();
                spine.AnimationState.SetAnimation(0, name.ToString(), false).Complete += (p) =>
                {
                    PlaySpine(SpineName.daiji);
                };
            }
        }
    }
}
