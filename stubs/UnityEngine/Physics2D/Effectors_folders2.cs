// Stand-in for UnityEngine's 2D effectors (Effector2D, PointEffector2D): state only, no physics
// simulation; Unity is not available here.
namespace UnityEngine
{
    public class Effector2D : Behaviour
    {
        public bool useColliderMask { get; set; }
        public int colliderMask { get; set; } = -1;
    }

    public class PointEffector2D : Effector2D
    {
        public float forceMagnitude { get; set; }
        public float forceVariation { get; set; }
        public float distanceScale { get; set; } = 1f;
    }
}
