/*
 * Represents one named asset as a node of a singly linked chain owned by an AssetABList, and loads
 * the chain's assets one after another. Each LoadAsset call asks the ResourcesMgr singleton for
 * this node's asset, either from an asset bundle or from Resources. Only in that load's completion
 * callback does it store the result and start the next node, so loads never overlap. The first
 * overload reports once, with the owning list, after the last node; the second reports every node
 * with a flag that is true for the last one.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    public class AssetAB<T> where T : UnityEngine.Object
    {
        /// <summary>
        /// Position of the asset name in the array the list was built from; the parameterless
        /// constructor leaves it at 0.
        /// </summary>
        private int resIndex;
        private string assetName;
        private T assetRes;
        private AssetAB<T> next;
        private AssetABList<T> assetList;

        public AssetAB()
        {
            assetName = null;
            next = null;
            assetList = null;
        }

        public AssetAB(string assetName, AssetABList<T> list)
        {
            AssetName = assetName;
            next = null;
            assetList = list;
        }

        public AssetAB(int resIndex, string assetName, AssetABList<T> list)
        {
            ResIndex = resIndex;
            AssetName = assetName;
            next = null;
            assetList = list;
        }

        public int ResIndex
        {
            get { return resIndex; }
            set { resIndex = value; }
        }

        public string AssetName
        {
            get { return assetName; }
            set { assetName = value; }
        }

        public T AssetRes
        {
            get { return assetRes; }
            set { assetRes = value; }
        }

        public AssetAB<T> Next
        {
            get { return next; }
            set { next = value; }
        }

        public AssetABList<T> AssetList
        {
            get { return assetList; }
            set { assetList = value; }
        }

        /// <summary>
        /// Callers pass this node itself as node: the list passes Head to Head, and each step
        /// passes next to next. This matters because the completion callback stores the result in
        /// this instance's AssetRes. Example with three nodes A→B→C: A loads, then B, then C, and
        /// only after C's load completes is downLoadAllCallBack invoked once with AssetList.
        /// </summary>
        public void LoadAsset(ResOrgTypeEnum resOrgTypeEnum, AssetAB<T> node, Action<AssetABList<T>> downLoadAllCallBack)
        {
            // A null node ends the chain at once and still reports completion.
            if (node == null)
            {
                if (downLoadAllCallBack != null)
                {
                    downLoadAllCallBack(AssetList);
                }
                return;
            }
            Debuger.Log("load:" + node.AssetName);

            Action<T, string> onLoaded = (res, resName) =>
            {
                AssetRes = res;
                if (node.next == null)
                {
                    if (downLoadAllCallBack != null)
                    {
                        downLoadAllCallBack(AssetList);
                    }
                    return;
                }
                node.next.LoadAsset(resOrgTypeEnum, node.next, downLoadAllCallBack);
            };

            switch (resOrgTypeEnum)
            {
                case ResOrgTypeEnum.AssetBundle:
                    SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<T>(node.AssetName, onLoaded, -1, false, null, AssetType.REMOTE);
                    break;
                case ResOrgTypeEnum.Resources:
                    SingletonMono<ResourcesMgr>.Instance.LoadResAsync<T>(node.AssetName, onLoaded);
                    break;
                // An unknown source type only logs; no load starts, so the chain stops here and
                // the completion callback is never invoked.
                default:
                    Debug.LogError("class AssetAB<T>-不存在ResOrgTypeEnum：" + resOrgTypeEnum.ToString());
                    break;
            }
        }

        /// <summary>
        /// Same one-at-a-time walk, but it reports after every node: the callback gets the node
        /// just loaded, with true for the last node and false otherwise.
        /// </summary>
        public void LoadAsset(ResOrgTypeEnum resOrgTypeEnum, AssetAB<T> node, Action<AssetAB<T>, bool> downLoadPieceCallBack)
        {
            if (node == null)
            {
                Debug.LogError("AssetAB-LoadAsset(AssetAB<T> node, Action<AssetAB<T>,bool> callBack)-node为null");
                return;
            }
            Debuger.Log("LoadAsset:" + node.AssetName);

            switch (resOrgTypeEnum)
            {
                case ResOrgTypeEnum.AssetBundle:
                    SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<T>(node.AssetName, (res, resName) =>
                    {
                        AssetRes = res;
                        if (downLoadPieceCallBack != null)
                        {
                            // On the last node the callback is told true and the walk ends here.
                            if (node.next == null)
                            {
                                downLoadPieceCallBack(node, true);
                                return;
                            }
                            Debug.Log("node name:" + node.AssetName);
                            downLoadPieceCallBack(node, false);
                        }
                        node.next.LoadAsset(resOrgTypeEnum, node.next, downLoadPieceCallBack);
                    }, -1, false, null, AssetType.REMOTE);
                    break;
                case ResOrgTypeEnum.Resources:
                    SingletonMono<ResourcesMgr>.Instance.LoadResAsync<T>(node.AssetName, (res, resName) =>
                    {
                        AssetRes = res;
                        if (downLoadPieceCallBack != null)
                        {
                            if (node.next == null)
                            {
                                downLoadPieceCallBack(node, true);
                                return;
                            }
                            downLoadPieceCallBack(node, false);
                        }
                        node.next.LoadAsset(resOrgTypeEnum, node.next, downLoadPieceCallBack);
                    });
                    break;
                default:
                    Debug.LogError("class AssetAB<T>-不存在ResOrgTypeEnum：" + resOrgTypeEnum.ToString());
                    break;
            }
        }
    }
}
