/*
 * Keeps the player's three prop counts (strength, tips, protect) in the shared DataMgr player
 * record and keeps them in step with the server. Each prop follows the same path: an Add or Use
 * method sends a PropAdd or PropUse request through WebMgr. Only when the reply carries code 0
 * does the callback read the current count, apply the change, clamp it at zero and write it back
 * through the property. Each property setter raises its update event so listeners see the new
 * count. Using a strength or protect prop also adds the given brain change to the PK brain score.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// 道具数据
    /// </summary>
    public class PropDataMgr : SingletonMono<PropDataMgr>
    {
        #region 力量道具

        /// <summary>
        /// 力量提示更新事件
        /// </summary>
        public event Action<int> UpdateToolStrengthEvent;

        /// <summary>
        /// 力量道具
        /// </summary>
        public int ToolStrength
        {
            get
            {
                return SingletonMono<DataMgr>.Instance.Player.toolStrengthen;
            }
            set
            {
                // A negative value is stored as 0 and the event receives the clamped value, so
                // setting -3 stores and reports 0.
                int tmpValue = value;
                if(tmpValue < 0)
                {
                    tmpValue = 0;
                }
                SingletonMono<DataMgr>.Instance.Player.toolStrengthen = tmpValue;
                // The null check lets the setter run with no subscribers. Listeners are called
                // synchronously on every set, even when the value has not changed.
                if (UpdateToolStrengthEvent != null)
                {
                    UpdateToolStrengthEvent(tmpValue);
                }
            }
        }

        /// <summary>
        /// 增加力量提示
        /// </summary>
        public void AddToolStrenghthen(int addNum)
        {
            // The request carries the signed addNum, and the local count stays untouched until the
            // server reply arrives.
            WebMgr.PropAdd(new PropAddRequest()
            {
                userid = ID.usrId,
                propCode = "strenghthen",
                num = addNum,
            }, (PropAddResponse response) =>
            {
                // Any nonzero code drops the change, so the local count keeps its old value.
                if (response.code == 0)
                {
                    int newValue = ToolStrength;
                    newValue += addNum;
                    // A negative addNum larger than the count ends at 0: 2 + (-5) gives -3, which
                    // is clamped to 0 before the setter also clamps.
                    if (newValue < 0)
                    {
                        newValue = 0;
                    }
                    ToolStrength = newValue;
                }
            });
        }

        /// <summary>
        /// 使用力量提示
        /// </summary>
        public void UseToolStrenghthen(int brainChange, int addNum, Action callBack = null)
        {
            // The current count is not checked locally before the request, so the server reply
            // alone decides whether the use goes through.
            WebMgr.PropUse(new PropUseRequest()
            {
                userid = ID.usrId,
                propCode = "strenghthen",
                brainChange = brainChange,
                num = addNum,
            }, (PropUseResponse response) =>
            {
                if (response.code == 0)
                {
                    int newValue = ToolStrength;
                    newValue -= addNum;
                    if (newValue < 0)
                    {
                        newValue = 0;
                    }
                    ToolStrength = newValue;

                    // The brain score is changed through PkDataMgr, whose setter clamps at 0, so a
                    // score of 4 with brainChange -10 ends at 0.
                    int brainScore = Singleton<PkDataMgr>.Instance.GetBrainScore();
                    brainScore += brainChange;
                    Singleton<PkDataMgr>.Instance.SetBrainScore(brainScore);

                    // callBack runs only on success, after both the prop count and the brain score
                    // are updated.
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }
        #endregion 力量道具

        #region 指点道具

        /// <summary>
        /// 答案提示更新事件
        /// </summary>
        public event Action<int> UpdateToolTipsEvent;

        /// <summary>
        /// 答案道具
        /// </summary>
        public int ToolTips
        {
            get
            {
                return SingletonMono<DataMgr>.Instance.Player.toolTips;
            }
            set
            {
                int tmpValue = value;
                // Unlike the strength setter, this one stores the value as given, so the Add and
                // Use methods clamp before assigning.
                SingletonMono<DataMgr>.Instance.Player.toolTips = tmpValue;
                if (UpdateToolTipsEvent != null)
                {
                    UpdateToolTipsEvent(tmpValue);
                }
            }
        }

        /// <summary>
        /// 增加答案提示
        /// </summary>
        public void AddToolTips(int useNum)
        {
            WebMgr.PropAdd(new PropAddRequest()
            {
                userid = ID.usrId,
                propCode = "tips",
                num = useNum,
            }, (PropAddResponse response) =>
            {
                if (response.code == 0)
                {
                    int toolTips = ToolTips;
                    toolTips += useNum;
                    if (toolTips < 0)
                    {
                        toolTips = 0;
                    }
                    ToolTips = toolTips;
                }
            });
        }

        /// <summary>
        /// 使用答案提示
        /// </summary>
        public void UseToolTips(int useNum, Action callBack = null)
        {
            // The use is refused before any request or callback when the player holds no tips or
            // the game is not in PK mode.
            if(ToolTips < 1 || SingletonMono<DataMgr>.Instance.GamePlayMode != GamePlayModeEnum.Pk)
            {
                return;
            }
            // brainChange is sent as 0, and the success path never touches the brain score, so
            // tips do not move it.
            WebMgr.PropUse(new PropUseRequest()
            {
                userid = ID.usrId,
                propCode = "tips",
                brainChange = 0,
                num = useNum,
            }, (PropUseResponse response) =>
            {
                if (response.code == 0)
                {
                    int toolTips = ToolTips;
                    toolTips -= useNum;
                    if (toolTips < 0)
                    {
                        toolTips = 0;
                    }
                    ToolTips = toolTips;

                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }
        #endregion 指点道具

        #region 保护道具

        /// <summary>
        /// 保护提示更新事件
        /// </summary>
        public event Action<int> UpdateToolProtectEvent;

        /// <summary>
        /// 保护道具
        /// </summary>
        public int ToolProtect
        {
            get
            {
                return SingletonMono<DataMgr>.Instance.Player.toolProtect;
            }
            set
            {
                int tmpValue = value;
                // The value is stored as given, and clamping is left to AddToolProtect and
                // UseToolProtect.
                SingletonMono<DataMgr>.Instance.Player.toolProtect = tmpValue;
                if (UpdateToolProtectEvent != null)
                {
                    UpdateToolProtectEvent(tmpValue);
                }
            }
        }

        /// <summary>
        /// 增加保护提示
        /// </summary>
        public void AddToolProtect(int addNum)
        {
            WebMgr.PropAdd(new PropAddRequest()
            {
                userid = ID.usrId,
                propCode = "protect",
                num = addNum,
            }, (PropAddResponse response) =>
            {
                if (response.code == 0)
                {
                    // This follows the same success path as AddToolTips: add, clamp at 0, then
                    // assign so the update event fires.
                    int toolProtect = this.ToolProtect;
                    toolProtect += addNum;
                    if (toolProtect < 0)
                    {
                        toolProtect = 0;
                    }
                    ToolProtect = toolProtect;
                }
            });
        }

        /// <summary>
        /// 使用保护提示
        /// </summary>
        public void UseToolProtect(int brainChange, int useNum, Action callBack = null)
        {
            WebMgr.PropUse(new PropUseRequest()
            {
                userid = ID.usrId,
                propCode = "protect",
                brainChange = brainChange,
                num = useNum,
            }, (PropUseResponse response) =>
            {
                if (response.code == 0)
                {
                    int toolProtect = ToolProtect;
                    toolProtect -= useNum;
                    if (toolProtect < 0)
                    {
                        toolProtect = 0;
                    }
                    ToolProtect = toolProtect;

                    // This read-modify-write goes through PkDataMgr and runs only after the
                    // protect count has been lowered and stored.
                    int brainScore = Singleton<PkDataMgr>.Instance.GetBrainScore();
                    brainScore += brainChange;
                    Singleton<PkDataMgr>.Instance.SetBrainScore(brainScore);

                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }
        #endregion 保护道具
    }
}
