/*
 * Downloads a chain of sound assets one at a time through SoundComponent. Each download starts
 * from the completion callback of the one before it, and the caller's callback runs once the chain
 * ends.
 */
using UnityEngine;
using ETHotfix;
using System;

namespace ETHotfix {
    public class SoundAsset
    {
        private string assetName;
        public string AssetName { get => assetName; set => assetName = value; }

        private SoundAsset next;
        public SoundAsset Next { get => next; set => next = value; }

        public SoundAsset() {
            assetName = null;
            next = null;
        }

        public SoundAsset(string assetName) {
            AssetName = assetName;
            next = null;
        }

        public SoundAsset(string assetName, SoundAsset next) {
            AssetName = assetName;
            Next = next;
        }

        /// <summary>
        /// Works on node rather than this. A null node runs callBack at once; otherwise the
        /// recursion moves node by node, and callBack runs after the last node's download
        /// completes.
        /// </summary>
        public void LoadAsset(SoundAsset node,Action callBack) {
            if (node == null) {
                if (callBack != null) {
                    callBack();
                }
                return;
            }
            SingletonMono<SoundComponent>.Instance.DownLoadSoundAsset(node.AssetName, () => {
                if (node.next == null) {
                    if (callBack != null) {
                        callBack();
                    }
                    return;
                }
                node.next.LoadAsset(node.next,callBack);
            });
        }
    }
}
