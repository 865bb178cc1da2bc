/*
 * Spine Unity component interfaces exposing the animation state, skeleton, skeleton data asset and
 * renderer. Also a mesh buffer struct and delegates for mesh generation and bone update callbacks.
 */
namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface IHasSkeletonComponent
    {
        ISkeletonComponent SkeletonComponent { get; }
    }

    public interface IHasSkeletonDataAsset
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }

    public interface IHasSkeletonRenderer
    {
        SkeletonRenderer SkeletonRenderer { get; }
    }

    public interface ISkeletonAnimation
    {
        /// <summary>
        /// Each handler receives the animated component itself through UpdateBonesDelegate.
        /// </summary>
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    /// <summary>
    /// Being a struct, it is copied when passed to MeshGeneratorDelegate. The arrays are
    /// references, though, so edits to their contents reach the shared buffers, while reassigning a
    /// field does not.
    /// </summary>
    public struct MeshGeneratorBuffers
    {
        public int vertexCount;
        public UnityEngine.Vector3[] vertexBuffer;
        public UnityEngine.Vector2[] uvBuffer;
        public UnityEngine.Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }

    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}
