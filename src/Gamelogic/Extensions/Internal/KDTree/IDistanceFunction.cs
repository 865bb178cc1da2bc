/*
 * A pluggable 2D distance metric for the KD tree, measuring point to point and point to an
 * axis-aligned rectangle given by min and max.
 */
using UnityEngine;

namespace Gamelogic.Extensions.Internal.KDTree
{
    public interface IDistanceFunction
    {
        float Distance(Vector2 p1, Vector2 p2);
        float DistanceToRectangle(Vector2 point, Vector2 min, Vector2 max);
    }
}
