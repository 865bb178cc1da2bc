/*
 * Plain data holder for a WeChat send request: ids, name, time, content, accuracy, rankings.
 */
using UnityEngine;

public class WeChatSendRequest
{
    public string openId;
    public string userId;
    public string name;
    public string usedTime;
    public string content;
    public string accuracy;
    public string rankings;
}
