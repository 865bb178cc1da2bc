/*
 * Plain data holder for a WeChat send reply: a result code and text.
 */
using UnityEngine;

public class WeChatSendResponse
{
    public int code;
    public string text;
}
