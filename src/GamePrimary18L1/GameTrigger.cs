/*
 * Settles the round when a 2D collider enters this trigger: it reports a success if the game's
 * isAnswerRight is set, otherwise a failure, and the game's isFail flag keeps the failure to one
 * call per round.
 */
using UnityEngine;
namespace GamePrimary18L1
{
    public class GameTrigger : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (GamePrimaryT18L1.Instance.isAnswerRight)
            {
                GamePrimaryT18L1.Instance.GameSuccess();
            }
            else
            {
                if (!GamePrimaryT18L1.Instance.isFail)
                {
                    GamePrimaryT18L1.Instance.GameFail();
                }
            }

        }
    }
}
