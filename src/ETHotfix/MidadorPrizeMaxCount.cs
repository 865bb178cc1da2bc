/*
 * JSON shape for prize limits: parallel lists of prize names and maximum counts.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class MidadorPrizeMaxCount
    {
        //奖品
        public List<string> prizekeys;
        //最大值
        public List<int> maxCountValues;
    }
}
