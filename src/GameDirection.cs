/// <summary>
/// 方向编号，与 GamePrimaryT17L4 的输入编号一致：右 1、上 2、左 3、下 4
/// </summary>
public enum GameDirection
{
    Right = 1,
    Up = 2,
    Left = 3,
    Down = 4,
}
