/*
 * Builds a singly linked list of SoundAsset nodes from an array of names and starts their chained
 * download from the head node.
 */
using UnityEngine;
using ETHotfix;
using System;

namespace ETHotfix {
    public class SoundAssetList
    {
        private SoundAsset head;
        private SoundAsset Head { get => head; set => head = value; }
        private SoundAsset rear;
        private SoundAsset Rear { get => rear; set => rear = value; }

        public SoundAssetList() {

        }

        public SoundAssetList(string[] soundNameArray) {
            CreateList(soundNameArray);
        }

        /// <summary>
        /// Appends to any nodes already present rather than replacing them, and keeps rear as the
        /// tail so each append needs no walk. An empty array adds nothing.
        /// </summary>
        public void CreateList(string[] soundNameArray) {
            for(int i = 0; i < soundNameArray.Length; ++i) {
                SoundAsset node = new SoundAsset(soundNameArray[i]);
                if (head == null) {
                    head = node;
                    rear = node;
                } else {
                    rear.Next = node;
                    rear = node;
                }
            }
        }

        public void Traverse(Action callBack) {
            head.LoadAsset(head, callBack);
        }

        public void Clear() {
            head = null;
            rear = null;
        }
    }
}
