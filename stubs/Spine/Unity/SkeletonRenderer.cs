// Stand-in for Spine-Unity's SkeletonRenderer and SkeletonAnimation: the MeshRenderer-side
// components that own a Skeleton (and, for SkeletonAnimation, an AnimationState updated each
// frame). Nothing is drawn. A component without a SkeletonDataAsset gets an empty one named after
// its GameObject, since no skeleton data is shipped anyway. The Spine runtime is not available
// here.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour, ISkeletonComponent, IHasSkeletonDataAsset
    {
        public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);
        public delegate void InstructionDelegate(object instruction);

        [field: NonSerialized] public event SkeletonRendererDelegate OnRebuild;
        [field: NonSerialized] public event MeshGeneratorDelegate OnPostProcessVertices;

        public SkeletonDataAsset skeletonDataAsset;
        [SpineSkin(defaultAsEmptyString: true)]
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        public float zSpacing;
        public bool useClipping = true;
        public bool immutableTriangles = false;
        public bool pmaVertexColors = true;
        public bool clearStateOnDisable = false;
        public bool tintBlack = false;
        public bool singleSubmesh = false;
        public bool addNormals = false;
        public bool calculateTangents = false;

        [NonSerialized] public bool valid;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] SkeletonDataAsset fallbackAsset;
        [NonSerialized] readonly MeshGenerator meshGenerator = new MeshGenerator();

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
        }

        public MeshGenerator MeshGenerator { get { return meshGenerator; } }

        /// <summary>The asset the skeleton is built from: the set one, or an empty stand-in.</summary>
        internal SkeletonDataAsset DataAsset
        {
            get
            {
                if (skeletonDataAsset != null) return skeletonDataAsset;
                // Spine-Unity's SkeletonRenderer logs an error and stays invalid when no
                // SkeletonDataAsset is set; this stub instead makes a placeholder asset named
                // after the GameObject, so Initialize goes on and marks the component valid.
                if (fallbackAsset == null) fallbackAsset = SkeletonDataAsset.Placeholder(gameObject != null ? gameObject.name : GetType().Name);
                return fallbackAsset;
            }
        }

        public virtual void Awake()
        {
            Initialize(false);
        }

        void OnDisable()
        {
            if (clearStateOnDisable && valid) ClearState();
        }

        public virtual void ClearState()
        {
            if (skeleton != null) skeleton.SetToSetupPose();
        }

        /// <summary>Builds the skeleton from the data asset; does nothing when already valid
        /// unless overwrite is set.</summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            skeleton = null;
            SkeletonData skeletonData = DataAsset.GetSkeletonData(false);
            if (skeletonData == null) return;
            valid = true;
            skeleton = new Skeleton(skeletonData)
            {
                ScaleX = initialFlipX ? -1 : 1,
                ScaleY = initialFlipY ? -1 : 1,
            };
            if (!string.IsNullOrEmpty(initialSkinName) && !string.Equals(initialSkinName, "default", StringComparison.Ordinal))
            {
                skeleton.SetSkin(initialSkinName);
            }
            if (OnRebuild != null) OnRebuild(this);
        }

        /// <summary>
        /// Spine-Unity builds the mesh here and hands it to the MeshFilter; this stub builds
        /// nothing and only passes the cleared buffers to OnPostProcessVertices.
        /// </summary>
        public virtual void LateUpdate()
        {
            if (!valid) return;
            meshGenerator.Begin();
            if (OnPostProcessVertices != null) OnPostProcessVertices(meshGenerator.Buffers);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer, ISkeletonAnimation, IAnimationStateComponent
    {
        [NonSerialized] public AnimationState state;

        [field: NonSerialized] public event UpdateBonesDelegate UpdateLocal;
        [field: NonSerialized] public event UpdateBonesDelegate UpdateWorld;
        [field: NonSerialized] public event UpdateBonesDelegate UpdateComplete;

        [SerializeField]
        [SpineAnimation]
        private string _animationName;

        public bool loop;
        public float timeScale = 1f;

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        /// <summary>The name of the animation on track 0; setting it plays that animation with
        /// the loop setting (an empty name clears the track).</summary>
        public string AnimationName
        {
            get
            {
                if (!valid) return _animationName;
                TrackEntry entry = state.GetCurrent(0);
                return entry == null ? null : entry.Animation.Name;
            }
            set
            {
                if (_animationName == value) return;
                _animationName = value;
                if (!valid) return;
                if (string.IsNullOrEmpty(value)) state.ClearTrack(0);
                else state.SetAnimation(0, value, loop);
            }
        }

        public static SkeletonAnimation AddToGameObject(GameObject gameObject, SkeletonDataAsset skeletonDataAsset)
        {
            SkeletonAnimation c = gameObject.AddComponent<SkeletonAnimation>();
            if (skeletonDataAsset != null)
            {
                c.skeletonDataAsset = skeletonDataAsset;
                c.Initialize(false);
            }
            return c;
        }

        public static SkeletonAnimation NewSkeletonAnimationGameObject(SkeletonDataAsset skeletonDataAsset)
        {
            return AddToGameObject(new GameObject("New Spine GameObject"), skeletonDataAsset);
        }

        public override void ClearState()
        {
            base.ClearState();
            if (state != null) state.ClearTracks();
        }

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            if (!valid) return;
            state = new AnimationState(DataAsset.GetAnimationStateData());
            if (!string.IsNullOrEmpty(_animationName))
            {
                Animation animationObject = DataAsset.GetSkeletonData(false).FindAnimation(_animationName);
                if (animationObject != null) state.SetAnimation(0, animationObject, loop);
            }
        }

        void Update()
        {
            Update(Time.deltaTime);
        }

        /// <summary>Advances the skeleton and the animation state by deltaTime * timeScale and
        /// applies it.</summary>
        public void Update(float deltaTime)
        {
            if (!valid) return;
            deltaTime *= timeScale;
            skeleton.Update(deltaTime);
            state.Update(deltaTime);
            state.Apply(skeleton);
            if (UpdateLocal != null) UpdateLocal(this);
            skeleton.UpdateWorldTransform();
            if (UpdateWorld != null)
            {
                UpdateWorld(this);
                skeleton.UpdateWorldTransform();
            }
            if (UpdateComplete != null) UpdateComplete(this);
        }
    }
}
