// Stand-in for Spine-Unity's SkeletonDataAsset: the asset that holds a skeleton's data. The
// exported skeleton JSON and atlases are not shipped, so the data is an empty SkeletonData named
// after the asset (its animations, bones and slots are made on first use). The Spine runtime is
// not available here.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public TextAsset skeletonJSON;
        public float scale = 0.01f;
        public float defaultMix;
        public string[] fromAnimation = new string[0];
        public string[] toAnimation = new string[0];
        public float[] duration = new float[0];

        [NonSerialized] SkeletonData skeletonData;
        [NonSerialized] AnimationStateData stateData;

        public bool IsLoaded { get { return skeletonData != null; } }

        /// <summary>Drops the loaded data; the next GetSkeletonData makes it again.</summary>
        public void Clear()
        {
            skeletonData = null;
            stateData = null;
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData != null) return skeletonData;
            skeletonData = new SkeletonData();
            string assetName = name ?? string.Empty;
            if (assetName.EndsWith("_SkeletonData", StringComparison.Ordinal)) assetName = assetName.Substring(0, assetName.Length - "_SkeletonData".Length);
            skeletonData.Name = assetName;
            stateData = new AnimationStateData(skeletonData);
            FillStateData();
            return skeletonData;
        }

        public void FillStateData()
        {
            if (stateData == null) return;
            stateData.DefaultMix = defaultMix;
            int n = Math.Min(fromAnimation == null ? 0 : fromAnimation.Length, Math.Min(toAnimation == null ? 0 : toAnimation.Length, duration == null ? 0 : duration.Length));
            for (int i = 0; i < n; i++)
            {
                if (string.IsNullOrEmpty(fromAnimation[i]) || string.IsNullOrEmpty(toAnimation[i])) continue;
                stateData.SetMix(fromAnimation[i], toAnimation[i], duration[i]);
            }
        }

        public AnimationStateData GetAnimationStateData()
        {
            if (stateData != null) return stateData;
            GetSkeletonData(false);
            return stateData;
        }

        /// <summary>A fresh asset not tied to any file, for components that have none set.</summary>
        internal static SkeletonDataAsset Placeholder(string name)
        {
            SkeletonDataAsset asset = CreateInstance<SkeletonDataAsset>();
            asset.name = name;
            return asset;
        }
    }
}
