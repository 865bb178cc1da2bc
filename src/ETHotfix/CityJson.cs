/*
 * Maps city codes to city names, using a JSON list that BaseJson loads from PathUtility.mCityJson.
 */
using System.Linq;
using UnityEngine;

namespace ETHotfix
{
    //城市Json文件
    public class CityJson
    {
        /// <summary>
        /// 城市代码
        /// </summary>
        public string code;

        /// <summary>
        /// 城市名字
        /// </summary>
        public string name;

    }

    public class CityJsonMgr : BaseJson<CityJsonMgr, CityJson>
    {
        public CityJsonMgr():base(PathUtility.mCityJson)
        {

        }

        /// <summary>
        /// 获取城市名
        /// </summary>
        /// <returns>The city name.</returns>
        /// <param name="cityCode">城市代码</param>
        public string GetCityName(string cityCode)
        {
           // Only the first four characters are matched, so "110105" looks for "1101"; a code
           // shorter than four characters throws here.
           string cityCodeTemp= cityCode.Substring(0,4);

            Debug.Log("cityCodeTemp " + cityCodeTemp);

            if(null!=JsonList && JsonList.Count>0)
            {
                foreach(CityJson each in  JsonList)
                {
                    // The first entry whose code contains the prefix anywhere wins.
                    if(each.code.Contains(cityCodeTemp))
                    {
                        return each.name;
                    }
                }
            }

            // When there is no match or no list, the input code is returned unchanged.
            return cityCode;
        }
    }
}
