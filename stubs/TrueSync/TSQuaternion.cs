// Stand-in for TrueSync's TSQuaternion: an FP rotation with Unity's conventions
// (LookRotation's right = Cross(up, forward)).
using System;
using UnityEngine;

namespace TrueSync
{
    [Serializable]
    public struct TSQuaternion
    {
        public FP x, y, z, w;

        public TSQuaternion(FP pX, FP pY, FP pZ, FP pW) { x = pX; y = pY; z = pZ; w = pW; }

        public static readonly TSQuaternion identity = new TSQuaternion(0, 0, 0, 1);

        // The rotation whose z axis points along pForward, with y as near pUp as possible.
        public static TSQuaternion LookRotation(TSVector pForward) { return LookRotation(pForward, TSVector.up); }

        public static TSQuaternion LookRotation(TSVector pForward, TSVector pUp)
        {
            TSVector f = pForward.normalized;
            if (f == TSVector.zero)
                return identity;
            TSVector r = TSVector.Cross(pUp, f).normalized;
            if (r == TSVector.zero)
                r = TSVector.Cross(FP.Abs(f.x) < FP.Half ? TSVector.right : TSVector.forward, f).normalized;
            TSVector u = TSVector.Cross(f, r);
            // Rotation matrix with columns r, u, f, turned into a quaternion.
            FP trace = r.x + u.y + f.z, s;
            if (trace > 0)
            {
                s = FP.Sqrt(trace + 1) * 2;
                return new TSQuaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
            }
            if (r.x > u.y && r.x > f.z)
            {
                s = FP.Sqrt(1 + r.x - u.y - f.z) * 2;
                return new TSQuaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
            }
            if (u.y > f.z)
            {
                s = FP.Sqrt(1 + u.y - r.x - f.z) * 2;
                return new TSQuaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
            }
            s = FP.Sqrt(1 + f.z - r.x - u.y) * 2;
            return new TSQuaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
        }

        public static TSVector operator *(TSQuaternion q, TSVector v)
        {
            TSVector u = new TSVector(q.x, q.y, q.z), t = TSVector.Cross(u, v) * 2;
            return v + t * q.w + TSVector.Cross(u, t);
        }

        public override string ToString() { return "(" + x + ", " + y + ", " + z + ", " + w + ")"; }

        public Quaternion ToQuaternion() { return new Quaternion(x.AsFloat(), y.AsFloat(), z.AsFloat(), w.AsFloat()); }
    }
}
