/*
 * Contract for a named UI barrier that moves by a given speed and is bound to a Barriers manager.
 */
using UnityEngine;

namespace GamePrimary20_1
{
    public interface IBarrier
    {
        string Name { get; }
        GameObject GameObject { get; }
        RectTransform RectTransform { get; }

        void Move(float speed);
        void SetMgr(Barriers mgr);
    }
}
