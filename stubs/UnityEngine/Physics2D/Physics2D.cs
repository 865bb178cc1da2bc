// Stand-in for Unity's 2D physics (Collider2D and its shapes, Rigidbody2D, Collision2D,
// ContactPoint2D, RaycastHit2D, Physics2D): colliders and bodies hold their settings; bodies move only
// when told (position, MovePosition); queries test points and rays against the axis-aligned bounds of
// the enabled colliders in the scene. There is no simulation, so no collision or trigger messages are
// sent. Unity is not available here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every constructed collider joins one shared static list; Physics2D queries walk it, drop
    /// destroyed entries, keep enabled colliders on active non-asset objects that pass the layer
    /// mask and trigger setting, and test each against a box built from the shape's half extents,
    /// scaled per axis by the transform's lossy scale and centered on the transformed offset.
    /// </summary>
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Collider2D : Behaviour
    {
        static readonly List<Collider2D> all = new List<Collider2D>();

        public Collider2D()
        {
            all.Add(this);
        }

        /// <summary>Enabled colliders on active scene objects.</summary>
        internal static IEnumerable<Collider2D> Live()
        {
            all.RemoveAll(c => c == null);
            foreach (Collider2D c in all.ToArray())
            {
                if (c.gameObject != null && !c.gameObject.isAsset && c.isActiveAndEnabled) yield return c;
            }
        }

        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public bool usedByEffector { get; set; }
        public bool usedByComposite { get; set; }
        public float density { get; set; } = 1f;
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public Rigidbody2D attachedRigidbody
        {
            get { return gameObject == null ? null : gameObject.GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// Always 1 here, unlike Unity, where a polygon collider can use many shapes.
        /// </summary>
        public int shapeCount
        {
            get { return 1; }
        }

        /// <summary>Half extents of the shape in its own space, before the transform's scale.</summary>
        internal virtual Vector2 LocalExtents
        {
            get { return new Vector2(0.5f, 0.5f); }
        }

        /// <summary>
        /// The box ignores the transform's rotation and scales each axis on its own, unlike Unity,
        /// whose bounds enclose the rotated shape; a circle of radius 0.5 scaled (2, 1) gives a 2
        /// by 1 box here, while Unity keeps the circle round.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 scale = t.lossyScale;
                Vector3 center = t.TransformPoint(new Vector3(offset.x, offset.y, 0f));
                Vector2 e = LocalExtents;
                Vector3 size = new Vector3(Mathf.Abs(e.x * 2f * scale.x), Mathf.Abs(e.y * 2f * scale.y), 0f);
                return new Bounds(new Vector3(center.x, center.y, 0f), size);
            }
        }

        /// <summary>
        /// Tests the bounding box, so a point in a circle's box corner counts as inside, unlike
        /// Unity, which tests the actual shape; OverlapPoint, the Physics2D point overlaps and ray
        /// casts all inherit this.
        /// </summary>
        internal bool Contains(Vector2 point)
        {
            Bounds b = bounds;
            return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
        }

        public bool OverlapPoint(Vector2 point)
        {
            return Contains(point);
        }

        /// <summary>
        /// Clamps to the bounding box rather than to the shape itself as in Unity; OverlapCircleAll
        /// builds on this.
        /// </summary>
        public Vector2 ClosestPoint(Vector2 position)
        {
            Bounds b = bounds;
            return new Vector2(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y));
        }

        /// <summary>
        /// Overlap of bounds right now, unlike Unity, which answers from contacts found in the last
        /// simulation step.
        /// </summary>
        public bool IsTouching(Collider2D collider)
        {
            return collider != null && collider != this && Physics2D.BoundsOverlap(bounds, collider.bounds);
        }

        public bool IsTouchingLayers()
        {
            return IsTouchingLayers(Physics2D.AllLayers);
        }

        public bool IsTouchingLayers(int layerMask)
        {
            foreach (Collider2D c in Live())
            {
                if (c != this && (layerMask & (1 << c.gameObject.layer)) != 0 && IsTouching(c)) return true;
            }
            return false;
        }

        public RaycastHit2D Raycast(Vector2 direction, float distance)
        {
            return Physics2D.Raycast(bounds.center, direction, distance);
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        public bool autoTiling { get; set; }

        internal override Vector2 LocalExtents
        {
            get { return size * 0.5f + new Vector2(edgeRadius, edgeRadius); }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override Vector2 LocalExtents
        {
            get { return new Vector2(radius, radius); }
        }
    }

    public sealed class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(0.5f, 1f);
        public CapsuleDirection2D direction { get; set; }

        internal override Vector2 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public bool autoTiling { get; set; }

        public Vector2[] points
        {
            get { return (Vector2[])paths[0].Clone(); }
            set { paths[0] = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int pathCount
        {
            get { return paths.Count; }
            set
            {
                while (paths.Count < value) paths.Add(new Vector2[0]);
                if (value >= 1 && paths.Count > value) paths.RemoveRange(value, paths.Count - value);
            }
        }

        public int GetTotalPointCount()
        {
            int n = 0;
            foreach (Vector2[] p in paths) n += p.Length;
            return n;
        }

        public Vector2[] GetPath(int index)
        {
            return (Vector2[])paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index >= paths.Count) pathCount = index + 1;
            paths[index] = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        /// <summary>
        /// Takes the largest absolute coordinate per axis, so the box stays centered on the offset:
        /// points spanning x from 0 to 2 give extent 2 and a box from -2 to 2, unlike Unity, whose
        /// bounds fit the points.
        /// </summary>
        internal override Vector2 LocalExtents
        {
            get
            {
                float x = 0f, y = 0f;
                foreach (Vector2[] path in paths)
                {
                    foreach (Vector2 p in path)
                    {
                        x = Mathf.Max(x, Mathf.Abs(p.x));
                        y = Mathf.Max(y, Mathf.Abs(p.y));
                    }
                }
                return new Vector2(x, y);
            }
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] pts = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public float edgeRadius { get; set; }

        public Vector2[] points
        {
            get { return (Vector2[])pts.Clone(); }
            set { pts = value == null ? new Vector2[0] : (Vector2[])value.Clone(); }
        }

        public int pointCount
        {
            get { return pts.Length; }
        }

        public int edgeCount
        {
            get { return Math.Max(0, pts.Length - 1); }
        }

        /// <summary>
        /// As with polygons, the box is symmetric around the offset instead of fitted to the points
        /// as in Unity.
        /// </summary>
        internal override Vector2 LocalExtents
        {
            get
            {
                float x = 0f, y = 0f;
                foreach (Vector2 p in pts)
                {
                    x = Mathf.Max(x, Mathf.Abs(p.x));
                    y = Mathf.Max(y, Mathf.Abs(p.y));
                }
                return new Vector2(x + edgeRadius, y + edgeRadius);
            }
        }
    }

    public enum EffectorSelection2D { Rigidbody = 0, Collider = 1 }
    public enum EffectorForceMode2D { Constant = 0, InverseLinear = 1, InverseSquared = 2 }

    /// <summary>Effectors only keep their settings; without simulation they push nothing.</summary>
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
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public EffectorSelection2D forceSource { get; set; } = EffectorSelection2D.Collider;
        public EffectorSelection2D forceTarget { get; set; } = EffectorSelection2D.Rigidbody;
        public EffectorForceMode2D forceMode { get; set; } = EffectorForceMode2D.InverseLinear;
    }

    public class AreaEffector2D : Effector2D
    {
        public float forceAngle { get; set; }
        public bool useGlobalAngle { get; set; }
        public float forceMagnitude { get; set; }
        public float forceVariation { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; }
        public EffectorSelection2D forceTarget { get; set; } = EffectorSelection2D.Rigidbody;
    }

    public sealed class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        bool sleeping;

        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public float inertia { get; set; }
        public bool simulated { get; set; } = true;
        public bool useAutoMass { get; set; }
        public bool useFullKinematicContacts { get; set; }
        public Vector2 centerOfMass { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }

        public RigidbodyType2D bodyType
        {
            get { return type; }
            set { type = value; }
        }

        public bool isKinematic
        {
            get { return type == RigidbodyType2D.Kinematic; }
            set { type = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public bool freezeRotation
        {
            get { return (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; }
            set { constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        }

        public Vector2 worldCenterOfMass
        {
            get { return position + centerOfMass; }
        }

        public Vector2 position
        {
            get
            {
                Vector3 p = transform.position;
                return new Vector2(p.x, p.y);
            }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        /// <summary>
        /// Sets the transform at once, unlike Unity, which moves the body during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            this.position = position;
        }

        public void MoveRotation(float angle)
        {
            rotation = angle;
        }

        public void MoveRotation(Quaternion rotation)
        {
            this.rotation = rotation.eulerAngles.z;
        }

        /// <summary>Force changes velocity at once (impulse over mass, force over mass times one fixed step).</summary>
        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (type != RigidbodyType2D.Dynamic || mass <= 0f) return;
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force)
        {
            Vector3 f = transform.rotation * new Vector3(relativeForce.x, relativeForce.y, 0f);
            AddForce(new Vector2(f.x, f.y), mode);
        }

        /// <summary>
        /// The position is ignored, so no torque arises, unlike Unity, where a force off the center
        /// of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (type != RigidbodyType2D.Dynamic || mass <= 0f) return;
            // Divides by mass, unlike Unity, which divides torque by the body's inertia.
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * Mathf.Rad2Deg;
        }

        public bool IsSleeping() { return sleeping; }
        public bool IsAwake() { return !sleeping; }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }

        public bool IsTouching(Collider2D collider)
        {
            foreach (Collider2D own in GetComponentsInChildren<Collider2D>())
            {
                if (own.IsTouching(collider)) return true;
            }
            return false;
        }

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            foreach (Collider2D own in GetComponentsInChildren<Collider2D>())
            {
                if (own.IsTouchingLayers(layerMask)) return true;
            }
            return false;
        }

        public Vector2 GetPoint(Vector2 point)
        {
            Vector3 p = transform.InverseTransformPoint(new Vector3(point.x, point.y, 0f));
            return new Vector2(p.x, p.y);
        }

        public Vector2 GetRelativePoint(Vector2 relativePoint)
        {
            Vector3 p = transform.TransformPoint(new Vector3(relativePoint.x, relativePoint.y, 0f));
            return new Vector2(p.x, p.y);
        }
    }

    public struct ContactPoint2D
    {
        internal Vector2 pointValue;
        internal Vector2 normalValue;
        internal Collider2D colliderValue;
        internal Collider2D otherColliderValue;

        public Vector2 point { get { return pointValue; } }
        public Vector2 normal { get { return normalValue; } }
        public Collider2D collider { get { return colliderValue; } }
        public Collider2D otherCollider { get { return otherColliderValue; } }
        public Rigidbody2D rigidbody { get { return colliderValue == null ? null : colliderValue.attachedRigidbody; } }
        public Rigidbody2D otherRigidbody { get { return otherColliderValue == null ? null : otherColliderValue.attachedRigidbody; } }
        /// <summary>
        /// These values are fixed here, unlike Unity, which fills them from the solver.
        /// </summary>
        public float separation { get { return 0f; } }
        public float normalImpulse { get { return 0f; } }
        public float tangentImpulse { get { return 0f; } }
        public Vector2 relativeVelocity { get { return Vector2.zero; } }
        public bool enabled { get { return true; } }
    }

    public class Collision2D
    {
        internal ContactPoint2D[] contactList = new ContactPoint2D[0];

        public Collision2D()
        {
        }

        /// <summary>A contact between two colliders, for a host or test that reports one by hand.</summary>
        public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 normal)
        {
            this.collider = collider;
            this.otherCollider = otherCollider;
            contactList = new[] { new ContactPoint2D { pointValue = point, normalValue = normal, colliderValue = collider, otherColliderValue = otherCollider } };
        }

        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
        public Vector2 relativeVelocity { get; internal set; }
        public bool enabled { get { return true; } }

        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
        public Rigidbody2D otherRigidbody { get { return otherCollider == null ? null : otherCollider.attachedRigidbody; } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
        public ContactPoint2D[] contacts { get { return (ContactPoint2D[])contactList.Clone(); } }
        public int contactCount { get { return contactList.Length; } }

        public ContactPoint2D GetContact(int index)
        {
            return contactList[index];
        }

        public int GetContacts(ContactPoint2D[] contacts)
        {
            int n = Math.Min(contacts.Length, contactList.Length);
            Array.Copy(contactList, contacts, n);
            return n;
        }
    }

    public struct RaycastHit2D
    {
        internal Collider2D hitCollider;

        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public Vector2 centroid { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get { return hitCollider; } }
        public Rigidbody2D rigidbody { get { return hitCollider == null ? null : hitCollider.attachedRigidbody; } }
        public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.hitCollider != null;
        }
    }

    public struct ContactFilter2D
    {
        public bool useTriggers { get; set; }
        public bool useLayerMask { get; set; }
        public LayerMask layerMask { get; set; }

        public void SetLayerMask(LayerMask mask)
        {
            layerMask = mask;
            useLayerMask = true;
        }

        public ContactFilter2D NoFilter()
        {
            useTriggers = true;
            useLayerMask = false;
            return this;
        }
    }

    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        static readonly HashSet<long> ignoredLayerPairs = new HashSet<long>();

        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;
        public static bool autoSyncTransforms { get; set; }
        public static int velocityIterations { get; set; } = 8;
        public static int positionIterations { get; set; } = 3;

        internal static bool BoundsOverlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        static IEnumerable<Collider2D> Candidates(int layerMask)
        {
            foreach (Collider2D c in Collider2D.Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && !queriesHitTriggers) continue;
                yield return c;
            }
        }

        /// <summary>Ray against the colliders' bounds (slab test); hits sorted by distance.</summary>
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            bool still = direction.sqrMagnitude < 1e-12f;
            Vector2 dir = still ? Vector2.zero : direction.normalized;
            foreach (Collider2D c in Candidates(layerMask))
            {
                Bounds b = c.bounds;
                if (still || c.Contains(origin))
                {
                    if (!c.Contains(origin) || (!still && !queriesStartInColliders)) continue;
                    hits.Add(new RaycastHit2D { hitCollider = c, point = origin, normal = -dir, distance = 0f, fraction = 0f, centroid = origin });
                    continue;
                }
                float tmin = 0f, tmax = float.PositiveInfinity;
                Vector2 normal = Vector2.zero;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y;
                    float d = axis == 0 ? dir.x : dir.y;
                    float lo = axis == 0 ? b.min.x : b.min.y;
                    float hi = axis == 0 ? b.max.x : b.max.y;
                    if (Mathf.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) miss = true;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    Vector2 n = axis == 0 ? new Vector2(-Mathf.Sign(d), 0f) : new Vector2(0f, -Mathf.Sign(d));
                    if (t1 > t2)
                    {
                        float tmp = t1;
                        t1 = t2;
                        t2 = tmp;
                    }
                    if (t1 > tmin)
                    {
                        tmin = t1;
                        normal = n;
                    }
                    tmax = Mathf.Min(tmax, t2);
                    if (tmin > tmax) miss = true;
                }
                if (miss || tmin > distance) continue;
                Vector2 p = origin + dir * tmin;
                hits.Add(new RaycastHit2D { hitCollider = c, point = p, normal = normal, distance = tmin, fraction = float.IsInfinity(distance) ? 0f : tmin / Mathf.Max(distance, 1e-6f), centroid = p });
            }
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            return Raycast(origin, direction, distance, DefaultRaycastLayers);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        /// <summary>
        /// The depth range is ignored here and in the next overload, unlike Unity, which skips
        /// colliders whose Z lies outside it.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth)
        {
            return Raycast(origin, direction, distance, layerMask);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            return Raycast(origin, direction, distance, layerMask);
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask).ToArray();
        }

        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask);
            int n = Math.Min(results.Length, hits.Count);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, (end - start).magnitude, layerMask);
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(start, end - start, (end - start).magnitude, layerMask);
        }

        public static RaycastHit2D GetRayIntersection(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), distance, layerMask);
        }

        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return RaycastAll(new Vector2(ray.origin.x, ray.origin.y), new Vector2(ray.direction.x, ray.direction.y), distance, layerMask);
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.Contains(point)) return c;
            }
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (c.Contains(point)) list.Add(c);
            }
            return list.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if ((c.ClosestPoint(point) - point).sqrMagnitude <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Collider2D[] all = OverlapBoxAll(point, size, angle, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// The angle is ignored, so the box stays axis-aligned, unlike Unity, which rotates it.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = DefaultRaycastLayers)
        {
            Bounds box = new Bounds(new Vector3(point.x, point.y, 0f), new Vector3(size.x, size.y, 0f));
            List<Collider2D> list = new List<Collider2D>();
            foreach (Collider2D c in Candidates(layerMask))
            {
                if (BoundsOverlap(box, c.bounds)) list.Add(c);
            }
            return list.ToArray();
        }

        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask = DefaultRaycastLayers)
        {
            Vector2 center = (pointA + pointB) * 0.5f;
            Vector2 size = new Vector2(Mathf.Abs(pointA.x - pointB.x), Mathf.Abs(pointA.y - pointB.y));
            return OverlapBox(center, size, 0f, layerMask);
        }

        public static bool IsTouching(Collider2D collider1, Collider2D collider2)
        {
            return collider1 != null && collider1.IsTouching(collider2);
        }

        /// <summary>
        /// Does nothing, and GetIgnoreCollision always gives false, unlike Unity, which records the
        /// pair.
        /// </summary>
        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
        }

        public static bool GetIgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            return false;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            long key = Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2);
            if (ignore) ignoredLayerPairs.Add(key);
            else ignoredLayerPairs.Remove(key);
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignoredLayerPairs.Contains(Math.Min(layer1, layer2) * 64L + Math.Max(layer1, layer2));
        }

        /// <summary>
        /// Steps nothing and gives false, unlike Unity, which runs a step and reports that it did.
        /// </summary>
        public static bool Simulate(float step)
        {
            return false;
        }

        public static void SyncTransforms()
        {
        }
    }
}
