/*
 * Lists the account binding kinds, with None as the zero default.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

namespace ETHotfix
{
    public enum BindType
    {
        None,
        WX,
        Apple,
        XiaoMi,
    }
}
