/*
 * Identifiers for common UI and game sounds; effectSelect is 0.
 */
using UnityEngine;
public enum SoundEnum
{
    effectSelect,
    effectConfirm,
    soundTips,
    effectCurrect,
    soundCurrect,
    effectError,
    soundError,
    gameBgm,
}
