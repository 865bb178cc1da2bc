/*
 * Event message kinds; ShowText is the only member and the default.
 */
using UnityEngine;

public enum EventMsgType
{
    ShowText,
}
