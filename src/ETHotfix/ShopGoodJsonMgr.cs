/*
 * Declares the shop goods entry and a manager that loads the "ShopGood" remote list in Start,
 * after the base Start runs.
 */
using ETHotfix;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix {
    /*商城商品配置更新类*/
    public class ShopGood
    {
        public string id;
        public string goodName;
        public string textContext;
        //商品类型
        public string type;

        public string gold;

        //返回哪个换购类型   普通 0，稀有 1，
        public string foreign;
    }

    public class ShopGoodJsonMgr : BaseJsonRemote<ShopGoodJsonMgr,ShopGood>
    {
        /// <summary>
        /// Returns the manager's own list reference, so changes made by the caller are visible to
        /// the manager.
        /// </summary>
        public List<ShopGood> GetShopGoodList()
        {
            return JsonList;
        }
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote("ShopGood");
        }
    }
}
