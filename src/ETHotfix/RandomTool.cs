/*
 * Picks distinct random elements with a partial Fisher–Yates shuffle on a copy of the input.
 */
namespace ETHotfix
{
    /// <summary>
    /// 随机工具
    /// </summary>
    public class RandomTool
    {
        /// <summary>
        /// 从数组里不重复地随机取 count 个元素（顺序随机），原数组不变。
        /// 数组为空或不够 count 个时返回 null
        /// </summary>
        public static T[] GetRandomRange<T>(T[] array, int count)
        {
            // A count of 0 returns an empty array, even for an empty input.
            if (array == null || count < 0 || count > array.Length)
            {
                return null;
            }
            T[] pool = (T[])array.Clone();
            T[] result = new T[count];
            for (int i = 0; i < count; i++)
            {
                //从还没取过的部分里随机取一个，和当前位置交换
                int j = UnityEngine.Random.Range(i, pool.Length);
                // Range's int upper bound is exclusive, so j lies in i..Length-1; with [a,b,c,d]
                // and count 2, slot 0 draws from all four and slot 1 from the remaining three.
                T tmp = pool[i];
                pool[i] = pool[j];
                pool[j] = tmp;
                result[i] = pool[i];
            }
            return result;
        }
    }
}
