namespace GameT23L3
{
    /// <summary>
    /// 动物编号，与 AnimalItem.data 对应：螃蟹 1、鱼 2、章鱼 3、蛇 4
    /// </summary>
    public enum AnimalEnum
    {
        PANGXIE = 1,
        YU = 2,
        ZHANGYU = 3,
        SHE = 4,
    }
}
