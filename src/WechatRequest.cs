/*
 * Plain data holder for a WeChat request: user id, scene id and channel.
 */
using UnityEngine;

public class WechatRequest
{
    public string userId;
    public int sceneId;
    public string channel;
}
