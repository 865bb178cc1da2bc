/*
 * Logical input keys: four directions, Enter, Esc and Home; Left is 0.
 */
using UnityEngine;
public enum KeyCodeInput
{
    Left,
    Right,
    Up,
    Down,
    Enter,
    Esc,
    Home,
}
