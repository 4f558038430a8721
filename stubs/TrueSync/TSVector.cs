// Stand-in for TrueSync's TSVector and TSVector2 (FP vectors) and the Unity conversions.
// ToVector is an instance method so that callers without `using TrueSync` (EscapeExit) reach it.
using System;
using UnityEngine;

namespace TrueSync
{
    [Serializable]
    public struct TSVector : IEquatable<TSVector>
    {
        public FP x, y, z;

        public TSVector(FP pX, FP pY, FP pZ) { x = pX; y = pY; z = pZ; }

        public static readonly TSVector zero = new TSVector(0, 0, 0), one = new TSVector(1, 1, 1);
        public static readonly TSVector up = new TSVector(0, 1, 0), down = new TSVector(0, -1, 0);
        public static readonly TSVector right = new TSVector(1, 0, 0);
        public static readonly TSVector forward = new TSVector(0, 0, 1);
        public static readonly TSVector InternalZero = zero;

        public FP sqrMagnitude { get { return x * x + y * y + z * z; } }
        public FP magnitude { get { return FP.Sqrt(sqrMagnitude); } }
        public TSVector normalized { get { TSVector v = this; v.Normalize(); return v; } }

        public void Normalize()
        {
            FP m = magnitude;
            if (m != 0)
                this = new TSVector(x / m, y / m, z / m);
        }

        public static FP Dot(TSVector a, TSVector b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static TSVector Cross(TSVector a, TSVector b) { return new TSVector(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        public static FP Distance(TSVector a, TSVector b) { return (a - b).magnitude; }

        // Unsigned angle in degrees, 0 when either vector is zero.
        public static FP Angle(TSVector a, TSVector b)
        {
            FP m = a.magnitude * b.magnitude;
            return m == 0 ? FP.Zero : TSMath.Acos(Dot(a, b) / m) * FP.Rad2Deg;
        }

        public static TSVector operator +(TSVector a, TSVector b) { return new TSVector(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static TSVector operator -(TSVector a, TSVector b) { return new TSVector(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static TSVector operator *(TSVector a, FP s) { return new TSVector(a.x * s, a.y * s, a.z * s); }
        public static bool operator ==(TSVector a, TSVector b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
        public static bool operator !=(TSVector a, TSVector b) { return !(a == b); }

        public bool Equals(TSVector pOther) { return this == pOther; }
        public override bool Equals(object pObj) { return pObj is TSVector v && this == v; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }

        public Vector3 ToVector() { return new Vector3(x.AsFloat(), y.AsFloat(), z.AsFloat()); }
    }

    [Serializable]
    public struct TSVector2
    {
        public FP x, y;

        public TSVector2(FP pX, FP pY) { x = pX; y = pY; }

        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public static class TrueSyncExtensions
    {
        public static TSVector ToTSVector(this Vector3 v) { return new TSVector(v.x, v.y, v.z); }
        public static TSQuaternion ToTSQuaternion(this Quaternion q) { return new TSQuaternion(q.x, q.y, q.z, q.w); }
    }
}
