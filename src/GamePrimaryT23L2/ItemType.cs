/*
 * Internal item kinds for this namespace; Non (0) is the default.
 */
namespace GamePrimaryT23L2
{
    internal enum ItemType
    {
        Non,
        key,
        button,
    }
}
