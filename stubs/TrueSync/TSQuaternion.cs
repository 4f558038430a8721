// Stand-in for TrueSync's TSQuaternion: an FP rotation with Unity's conventions
// (degrees, Euler order z then x then y, LookRotation's right = Cross(up, forward)).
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

        public static FP Dot(TSQuaternion a, TSQuaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

        public static TSQuaternion AngleAxis(FP pDegrees, TSVector pAxis)
        {
            TSVector n = pAxis.normalized;
            FP h = pDegrees * FP.Deg2Rad / 2, s = TSMath.Sin(h);
            return new TSQuaternion(n.x * s, n.y * s, n.z * s, TSMath.Cos(h));
        }

        public static TSQuaternion Euler(FP pX, FP pY, FP pZ)
        {
            return AngleAxis(pY, TSVector.up) * AngleAxis(pX, TSVector.right) * AngleAxis(pZ, TSVector.forward);
        }

        // Degrees in [0, 360), the inverse of Euler.
        public TSVector eulerAngles
        {
            get
            {
                FP ex = TSMath.Asin(2 * (w * x - y * z));
                FP ey = TSMath.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
                FP ez = TSMath.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
                return new TSVector(Wrap360(ex * FP.Rad2Deg), Wrap360(ey * FP.Rad2Deg), Wrap360(ez * FP.Rad2Deg));
            }
        }

        static FP Wrap360(FP a) { return a < 0 ? a + 360 : a; }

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

        public static TSQuaternion Inverse(TSQuaternion q)
        {
            FP n = Dot(q, q);
            return new TSQuaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        public TSQuaternion normalized
        {
            get
            {
                FP m = FP.Sqrt(Dot(this, this));
                return m == 0 ? identity : new TSQuaternion(x / m, y / m, z / m, w / m);
            }
        }

        // Angle in degrees between two rotations.
        public static FP Angle(TSQuaternion a, TSQuaternion b)
        {
            return TSMath.Acos(FP.Min(FP.Abs(Dot(a, b)), 1)) * 2 * FP.Rad2Deg;
        }

        public static TSQuaternion Lerp(TSQuaternion a, TSQuaternion b, FP t)
        {
            t = FP.Clamp(t, 0, 1);
            if (Dot(a, b) < 0)
                b = new TSQuaternion(-b.x, -b.y, -b.z, -b.w);
            FP u = 1 - t;
            return new TSQuaternion(a.x * u + b.x * t, a.y * u + b.y * t, a.z * u + b.z * t, a.w * u + b.w * t).normalized;
        }

        public static TSQuaternion Slerp(TSQuaternion a, TSQuaternion b, FP t)
        {
            t = FP.Clamp(t, 0, 1);
            FP d = Dot(a, b);
            if (d < 0)
            {
                b = new TSQuaternion(-b.x, -b.y, -b.z, -b.w);
                d = -d;
            }
            if (d > FP.One - FP.EN3)
                return Lerp(a, b, t);
            FP theta = TSMath.Acos(d), sin = TSMath.Sin(theta);
            FP sa = TSMath.Sin((1 - t) * theta) / sin, sb = TSMath.Sin(t * theta) / sin;
            return new TSQuaternion(a.x * sa + b.x * sb, a.y * sa + b.y * sb, a.z * sa + b.z * sb, a.w * sa + b.w * sb);
        }

        public static TSQuaternion RotateTowards(TSQuaternion pFrom, TSQuaternion pTo, FP pMaxDegrees)
        {
            FP angle = Angle(pFrom, pTo);
            return angle == 0 ? pTo : Slerp(pFrom, pTo, FP.Min(1, pMaxDegrees / angle));
        }

        public static TSQuaternion operator *(TSQuaternion a, TSQuaternion b)
        {
            return new TSQuaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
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
