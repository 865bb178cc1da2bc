// Stand-in for Spine-Unity's SkeletonGraphic: the UI (MaskableGraphic) component that owns a
// Skeleton and an AnimationState, updated each frame by deltaTime * timeScale, with the starting
// animation set in Awake. Nothing is drawn. A graphic without a SkeletonDataAsset gets an empty
// one named after its GameObject, since no skeleton data is shipped anyway. The Spine runtime is
// not available here.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    [RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
    [DisallowMultipleComponentAttribute]
    public class SkeletonGraphic : MaskableGraphic, ISkeletonComponent, IAnimationStateComponent, ISkeletonAnimation, IHasSkeletonDataAsset
    {
        public delegate void SkeletonRendererDelegate(SkeletonGraphic skeletonGraphic);

        public SkeletonDataAsset skeletonDataAsset;
        [SpineSkin(dataField: "skeletonDataAsset", defaultAsEmptyString: true)]
        public string initialSkinName;
        public bool initialFlipX, initialFlipY;
        [SpineAnimation(dataField: "skeletonDataAsset")]
        public string startingAnimation;
        public bool startingLoop;
        public float timeScale = 1f;
        public bool freeze;
        public bool unscaledTime;
        public bool allowMultipleCanvasRenderers = false;

        [NonSerialized] protected Skeleton skeleton;
        [NonSerialized] protected AnimationState state;
        [NonSerialized] SkeletonDataAsset fallbackAsset;
        [NonSerialized] readonly MeshGenerator meshGenerator = new MeshGenerator();

        [field: NonSerialized] public event UpdateBonesDelegate UpdateLocal;
        [field: NonSerialized] public event UpdateBonesDelegate UpdateWorld;
        [field: NonSerialized] public event UpdateBonesDelegate UpdateComplete;
        [field: NonSerialized] public event SkeletonRendererDelegate OnRebuild;
        [field: NonSerialized] public event MeshGeneratorDelegate OnPostProcessVertices;

        public SkeletonDataAsset SkeletonDataAsset { get { return skeletonDataAsset; } }

        public Skeleton Skeleton
        {
            get
            {
                Initialize(false);
                return skeleton;
            }
            set { skeleton = value; }
        }

        public SkeletonData SkeletonData { get { return skeleton == null ? null : skeleton.Data; } }

        public bool IsValid { get { return skeleton != null; } }

        public AnimationState AnimationState
        {
            get
            {
                Initialize(false);
                return state;
            }
        }

        public MeshGenerator MeshGenerator { get { return meshGenerator; } }

        /// <summary>The asset the skeleton is built from: the set one, or an empty stand-in.</summary>
        SkeletonDataAsset DataAsset
        {
            get
            {
                if (skeletonDataAsset != null) return skeletonDataAsset;
                if (fallbackAsset == null) fallbackAsset = SkeletonDataAsset.Placeholder(gameObject != null ? gameObject.name : GetType().Name);
                return fallbackAsset;
            }
        }

        public static SkeletonGraphic NewSkeletonGraphicGameObject(SkeletonDataAsset skeletonDataAsset, Transform parent, Material material)
        {
            GameObject go = new GameObject("New Spine GameObject", typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return AddSkeletonGraphicComponent(go, skeletonDataAsset, material);
        }

        public static SkeletonGraphic AddSkeletonGraphicComponent(GameObject gameObject, SkeletonDataAsset skeletonDataAsset, Material material)
        {
            SkeletonGraphic c = gameObject.AddComponent<SkeletonGraphic>();
            if (skeletonDataAsset != null)
            {
                c.material = material;
                c.skeletonDataAsset = skeletonDataAsset;
                c.Initialize(false);
            }
            return c;
        }

        protected override void Awake()
        {
            base.Awake();
            if (!IsValid) Initialize(false);
        }

        public virtual void Update()
        {
            if (freeze) return;
            Update(unscaledTime ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        /// <summary>Advances the skeleton and the animation state by deltaTime * timeScale and
        /// applies it.</summary>
        public virtual void Update(float deltaTime)
        {
            if (!IsValid) return;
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

        public void LateUpdate()
        {
            if (freeze) return;
            UpdateMesh();
        }

        /// <summary>Drops the skeleton and state; the next use of Skeleton or AnimationState
        /// builds them again.</summary>
        public void Clear()
        {
            skeleton = null;
            canvasRenderer.Clear();
        }

        public void TrimRenderers()
        {
        }

        /// <summary>Builds the skeleton and animation state from the data asset, applies the
        /// initial skin and sets the starting animation on track 0. Does nothing when already
        /// valid unless overwrite is set.</summary>
        public void Initialize(bool overwrite)
        {
            if (IsValid && !overwrite) return;
            SkeletonData skeletonData = DataAsset.GetSkeletonData(false);
            if (skeletonData == null) return;
            state = new AnimationState(DataAsset.GetAnimationStateData());
            skeleton = new Skeleton(skeletonData)
            {
                ScaleX = initialFlipX ? -1 : 1,
                ScaleY = initialFlipY ? -1 : 1,
            };
            if (!string.IsNullOrEmpty(initialSkinName)) skeleton.SetSkin(initialSkinName);
            if (!string.IsNullOrEmpty(startingAnimation))
            {
                Animation animationObject = skeletonData.FindAnimation(startingAnimation);
                if (animationObject != null) state.SetAnimation(0, animationObject, startingLoop);
            }
            if (OnRebuild != null) OnRebuild(this);
        }

        /// <summary>Nothing is drawn; the (empty) buffers are still handed to
        /// OnPostProcessVertices.</summary>
        public void UpdateMesh()
        {
            if (!IsValid) return;
            skeleton.SetColor(color);
            meshGenerator.Begin();
            if (OnPostProcessVertices != null) OnPostProcessVertices(meshGenerator.Buffers);
        }

        /// <summary>Without art there are no bounds to match; returns false as Spine does for an
        /// empty skeleton.</summary>
        public bool MatchRectTransformWithBounds()
        {
            return false;
        }
    }
}
