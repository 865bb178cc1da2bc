/*
 * Converts between a zero-based overall index and one-based page and in-page positions; for
 * non-negative indexes the conversions are inverses of each other.
 */
namespace ETHotfix
{
    /// <summary>
    /// 分页工具：页码和页内序号从1开始，总索引从0开始。
    /// 例如每页4项时，索引5在第2页第2项
    /// </summary>
    public static class PageTool
    {
        /// <summary>
        /// 第几页（从1开始）
        /// </summary>
        public static int ToPage(int index, int pageSize)
        {
            // With pageSize 4, index 5 gives 5/4+1 = 2 and ToPageIndex gives 5%4+1 = 2; pageSize 0
            // throws DivideByZeroException.
            return index / pageSize + 1;
        }

        /// <summary>
        /// 页内第几项（从1开始）
        /// </summary>
        public static int ToPageIndex(int index, int pageSize)
        {
            return index % pageSize + 1;
        }

        /// <summary>
        /// 页码和页内序号转成总索引（从0开始）
        /// </summary>
        public static int PageConvertToIndex(int pageSize, int page, int pageIndex)
        {
            // Reverses the two methods above: page 2, item 2, pageSize 4 gives 1*4+2-1 = 5.
            return (page - 1) * pageSize + pageIndex - 1;
        }
    }
}
