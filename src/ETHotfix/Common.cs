/*
 * Declares the class Common, which has no members.
 */
namespace ETHotfix
{
    public class Common
    {
    }
}
