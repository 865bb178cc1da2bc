/*
 * Holds the sound names the PK screens pass to SoundMgr, which looks sounds up by these strings.
 * Each value is spelled exactly like its constant, so the strings must match the names SoundMgr
 * knows.
 */
namespace ETHotfix
{
    /// <summary>
    /// PK界面用到的声音名（SoundMgr 按名字播放）
    /// </summary>
    public static class SoundPath
    {
        public const string BGMNull = "BGMNull";
        public const string BGMPKHome = "BGMPKHome";
        public const string SoundPk = "SoundPk";
        public const string EffectPkIn = "EffectPkIn";
        public const string SoundPkWin = "SoundPkWin";
        public const string EffectPKWin = "EffectPKWin";
        public const string SoundPkLose = "SoundPkLose";
        public const string EffectPKLose = "EffectPKLose";
    }
}
