/*
 * Holds one page of prize-record results: paging counters plus that page's rows in dataList.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 中奖记录分页
    /// </summary>
    public class PB
    {
        public int current;
        public int pageCount;
        public int rowCount;
        public int pageSize;
        public List<DataList> dataList;
    }
}
