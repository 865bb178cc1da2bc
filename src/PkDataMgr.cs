/*
 * Keeps the PK brain score, win and match counts and winning streak in the shared player record,
 * and syncs changes with the server through WebMgr. PkOver and GetWinningStreakWeb change local
 * values only after a reply with code 0. AddWinningStreakWeb instead writes the streak locally
 * before sending. For one channel, the streak and win-count reads return 1.
 */
using ETHotfix;
using System;

/// <summary>
/// PK模式数据管理类
/// </summary>
public class PkDataMgr : Singleton<PkDataMgr>
{
    /// <summary>
    /// 获取脑瘫分缓存
    /// </summary>
    /// <returns></returns>
    public int GetBrainScore()
    {
        return SingletonMono<DataMgr>.Instance.Player.brainScore;
    }

    /// <summary>
    /// 设置脑瘫分（本地）
    /// </summary>
    /// <param name="value"></param>
    public void SetBrainScore(int value)
    {
        // A negative value is stored as 0.
        if (value < 0)
            value = 0;
        SingletonMono<DataMgr>.Instance.Player.brainScore = value;
    }

    public void PkOver(int changeScore, bool isWin, Action callBack = null)
    {
        // The server gets type 0 for a win and 1 for a loss, plus the size of the change. Locally
        // the change is signed, so a loss of 10 from a score of 5 gives -5, which is stored as 0.
        int type = (isWin ? 0 : 1);
        int scoreAdd = changeScore * (isWin ? 1 : -1);
        WebMgr.PkOver(new StagePKRequest()
        {
            userid = ID.usrId,
            brainChange = Math.Abs(changeScore),
            type = type
        }, (StagePKResponse response) =>
        {
            if (response.code == 0)
            {
                int prevScore = GetBrainScore();
                prevScore += scoreAdd;
                SetBrainScore(prevScore);

                // The win count rises only on a win, while the match count rises on every accepted
                // result.
                if (isWin)
                {
                    SingletonMono<DataMgr>.Instance.Player.pkWinCount++;
                }
                SingletonMono<DataMgr>.Instance.Player.pkCount++;

                if (callBack != null)
                {
                    callBack();
                }

            }
        });
    }

    /// <summary>
    /// 获取连胜(web)
    /// </summary>
    /// <param name="callBack"></param>
    public void GetWinningStreakWeb(Action callBack = null)
    {
        WebMgr.WinningStreakGet(new GetWinningStreakRequest()
        {
            userid = ID.usrId
        }, (GetWinningStreakResponse response) =>
        {
            if (response.code == 0)
            {
                SingletonMono<DataMgr>.Instance.Player.winningStreak = response.winningStreak;
                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    public int GetWinningStreakCache()
    {
        // For channel gzzjsm, both this method and GetPKWinCount return 1 whatever value is
        // stored.
        if (ChannelEnum.gzzjsm.Equals(SingletonMono<GlobalConfig>.Instance.channel))
        {
            return 1;
        }
        return SingletonMono<DataMgr>.Instance.Player.winningStreak;
    }

    public int GetPKWinCount()
    {
        if (ChannelEnum.gzzjsm.Equals(SingletonMono<GlobalConfig>.Instance.channel))
        {
            return 1;
        }
        return SingletonMono<DataMgr>.Instance.Player.pkWinCount;
    }

    /// <summary>
    /// 添加连胜(本地)
    /// </summary>
    /// <param name="addValue">负数表示清除连胜</param>
    private int AddWinningStreakCache(int addValue)
    {
        // Adds to the value from GetWinningStreakCache and then reads it back through the same
        // method, so the channel override applies to the result too.
        int winningStreakPrev = GetWinningStreakCache();
        winningStreakPrev += addValue;
        SingletonMono<DataMgr>.Instance.Player.winningStreak = winningStreakPrev;
        return GetWinningStreakCache();
    }

    /// <summary>
    /// 添加连胜(web)
    /// </summary>
    /// <param name="changeValue">负数表示清除连胜</param>
    public void AddWinningStreakWeb(int changeValue, Action callBack = null)
    {
        //保证正负统一
        if (changeValue > 0)
        {
            // The streak keeps one sign. A positive change after a losing run resets to 0 first,
            // so -2 then +1 gives 1. A zero or negative change after a winning run also resets
            // first, so 3 then -1 gives -1.
            if (GetWinningStreakCache() < 0)
            {
                ResetWinningStreak();
            }
        }
        else
        {
            if (GetWinningStreakCache() > 0)
            {
                ResetWinningStreak();
            }
        }

        // The new streak is stored locally before the request is sent. A failed reply leaves the
        // local value in place and skips callBack.
        int winningStreak = AddWinningStreakCache(changeValue);
        WebMgr.WinningStreakSet(new SetWinningStreakRequest()
        {
            userid = ID.usrId,
            winningStreak = winningStreak
        }, (SetWinningStreakResponse response) =>
        {
            if (response.code == 0)
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        });
    }

    private void ResetWinningStreak()
    {
        SingletonMono<DataMgr>.Instance.Player.winningStreak = 0;
    }
}
