// Stand-in for TrueSync's collider components (TSCollider, TSBoxCollider, TSSphereCollider, TSCollider2D) and TSBounds/TSBBox, as data only.
using UnityEngine;

namespace TrueSync
{
    public interface ICollider
    {
    }

    public abstract class TSCollider : MonoBehaviour, ICollider
    {
        public bool isTrigger;
        public TSVector Center;

        protected abstract TSVector HalfSize { get; }

        // World-space box around the collider.
        public TSBBox bounds
        {
            get
            {
                // The box uses only the transform's position plus Center and ignores rotation and
                // scale, whereas TrueSync's colliders take their bounds from the physics body's
                // shape.
                TSVector c = transform.position.ToTSVector() + Center;
                return new TSBBox(c - HalfSize, c + HalfSize);
            }
        }
    }

    public class TSBoxCollider : TSCollider
    {
        public TSVector size = TSVector.one;

        protected override TSVector HalfSize
        {
            get { return size * FP.Half; }
        }
    }

    public class TSSphereCollider : TSCollider
    {
        public FP radius = FP.Half;

        protected override TSVector HalfSize
        {
            get { return new TSVector(radius, radius, radius); }
        }
    }

    public abstract class TSCollider2D : MonoBehaviour, ICollider
    {
    }

    public struct TSBBox
    {
        public TSVector min;
        public TSVector max;

        public TSBBox(TSVector pMin, TSVector pMax)
        {
            min = pMin;
            max = pMax;
        }

        public TSVector size
        {
            get { return max - min; }
        }
    }

    // Axis-aligned box from a center and a size.
    public struct TSBounds
    {
        public TSVector Center;
        public TSVector Extents;

        public TSBounds(TSVector pCenter, TSVector pSize)
        {
            Center = pCenter;
            Extents = pSize * FP.Half;
        }

        public TSVector Min
        {
            get { return Center - Extents; }
        }

        public TSVector Max
        {
            get { return Center + Extents; }
        }
    }
}
