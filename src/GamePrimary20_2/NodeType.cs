/*
 * Node kinds: four directions in clockwise order, plus Kai and None.
 */
namespace GamePrimary20_2
{
    public enum NodeType
    {
        Up,
        Right,
        Down,
        Left,
        Kai,
        None,
    }
}
