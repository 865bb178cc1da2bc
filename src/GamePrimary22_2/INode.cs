/*
 * Grid node contract with a settable type and index, a directional Move returning bool, and the
 * clockwise MoveDir enum it uses.
 */
namespace GamePrimary22_2
{
    public interface INode
    {
        int Type { get; set; }
        int Index { get; set; }

        bool Move(MoveDir dir);
        void SetContent(Content content);
        void Play();
        void SetAsFirstSibling();
    }

    public enum MoveDir
    {
        Up,
        Right,
        Down,
        Left,
        None,
    }
}
