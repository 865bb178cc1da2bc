/*
 * Holds a single version string in one public field.
 */
namespace ETHotfix
{
    public class AssetVersion
    {
        public string version;
    }
}
