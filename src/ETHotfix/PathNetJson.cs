/*
 * Plain data holder of nine string fields covering a channel, carrier, app version and several
 * asset paths.
 */
namespace ETHotfix
{
    public class PathNetJson   
    {
        public string dics;
        public string channel;
        public string carrier;
        public string apkVersion;
        public string assetPath;
        public string assetTestPath;
        public string assetTestApkPath;
        public string testPath;
        public string normalPath;
    }
}
