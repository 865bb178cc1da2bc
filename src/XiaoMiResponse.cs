/*
 * Plain holder for a head image, a nickname and a long uid.
 */
using UnityEngine;

public class XiaoMiResponse
{
    public string headImg;
    public string nickName;
    public long uid;
}
