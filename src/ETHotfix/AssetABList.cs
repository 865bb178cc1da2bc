/*
 * Builds a singly linked chain of AssetAB nodes from an array of asset names and starts sequential
 * loading from its head. Head and Rear are both kept so that appending takes constant time, while
 * length and indexed access walk the chain from Head.
 */
using System;

namespace ETHotfix
{
    public class AssetABList<T> where T : UnityEngine.Object
    {
        public AssetABList()
        {

        }

        public AssetABList(string[] assetArray)
        {
            CreateList(assetArray);
        }

        private AssetAB<T> Head { get; set; }

        private AssetAB<T> Rear { get; set; }

        /// <summary>
        /// Appends without clearing, so a second call adds more nodes after the existing ones and
        /// restarts ResIndex at 0.
        /// </summary>
        public void CreateList(string[] assetArray)
        {
            for (int i = 0; i < assetArray.Length; i++)
            {
                AssetAB<T> node = new AssetAB<T>(i, assetArray[i], this);
                if (Head == null)
                {
                    Head = node;
                    Rear = node;
                }
                else
                {
                    Rear.Next = node;
                    Rear = node;
                }
            }
        }

        public void Traverse(ResOrgTypeEnum resOrgTypeEnum, Action<AssetABList<T>> downLoadAllAssetCallBack)
        {
            // An empty list reports completion immediately with itself, whereas the per-node
            // overload below does nothing on an empty list.
            if (Head == null)
            {
                if (downLoadAllAssetCallBack != null)
                {
                    downLoadAllAssetCallBack(this);
                }
                return;
            }
            Head.LoadAsset(resOrgTypeEnum, Head, downLoadAllAssetCallBack);
        }

        public void Traverse(ResOrgTypeEnum resOrgTypeEnum, Action<AssetAB<T>, bool> downLoadPieceAssetCallBack)
        {
            if (Head != null)
            {
                Head.LoadAsset(resOrgTypeEnum, Head, downLoadPieceAssetCallBack);
            }
        }

        public AssetAB<T> GetData(int index)
        {
            AssetAB<T> node = Head;
            // Walks index links from Head; a negative index returns Head, and an index at or past
            // the length returns null.
            for (int i = 0; node != null && i < index; i++)
            {
                node = node.Next;
            }
            return node;
        }

        public int GetLength()
        {
            AssetAB<T> node = Head;
            int length = 0;
            while (node != null)
            {
                node = node.Next;
                length++;
            }
            return length;
        }

        public void Clear()
        {
            Head = null;
            Rear = null;
        }
    }
}
