/*
 * Sound effect identifiers for game T16L1, numbered 0 to 7 in declaration order.
 */
namespace GameT16L1
{
    public enum Sound
    {
        T16L1BoxEnter,
        T16L1BoxExit,
        T16L1CardFly,
        T16L1CardOver,
        T16L1CursorMove,
        T16L1Noti,
        T16L1NpcLaugh,
        T16L1Partacle,
    }
}
