/*
 * Ten cave identifiers; cave1 has the value 0 and cave10 has the value 9.
 */
namespace GamePrimaryT20L4
{
    public enum CaveType
    {
        cave1,
        cave2,
        cave3,
        cave4,
        cave5,
        cave6,
        cave7,
        cave8,
        cave9,
        cave10,
    }
}
