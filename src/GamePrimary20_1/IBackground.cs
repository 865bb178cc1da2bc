/*
 * Contract for a level background UI element, initialized with a level number and speed, with
 * play, stop, reset, switch and Inspector-run controls.
 */
using UnityEngine;

namespace GamePrimary20_1
{
    public interface IBackground
    {
        GameObject GameObject { get; }
        RectTransform RectTransform { get; }

        void Init(int currentLevel, float speed);
        void Play();
        void Stop();
        void Reset();
        void Switch(bool isFront, Vector2 target);
        void InspectorRun();
    }
}
