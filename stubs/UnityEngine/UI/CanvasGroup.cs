// Stand-in for Unity's UnityEngine.CanvasGroup: holds alpha, interactable and raycast state;
// nothing is drawn. Unity is not available here.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        float alphaValue = 1f;

        public float alpha
        {
            get { return alphaValue; }
            set { alphaValue = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
