// Stand-in for TrueSync's FP, TSMath and TSRandom: a Q32.32 fixed-point number in a long,
// its math functions and a seeded deterministic random generator.
// Sin/Cos/Acos compute through double and convert back (deterministic on one machine);
// + - * / Sqrt Round stay in integer arithmetic.
using System;

namespace TrueSync
{
    [Serializable]
    public struct FP : IEquatable<FP>, IComparable<FP>
    {
        const int Shift = 32;
        const long OneRaw = 1L << Shift;

        public long _serializedValue;

        public static FP FromRaw(long pRaw) { FP r; r._serializedValue = pRaw; return r; }

        public static readonly FP Zero = 0, Half = FromRaw(OneRaw / 2), MaxValue = FromRaw(long.MaxValue), MinValue = FromRaw(long.MinValue);
        public static readonly FP Deg2Rad = Math.PI / 180, Rad2Deg = 180 / Math.PI;

        public static implicit operator FP(int pValue) { return FromRaw((long)pValue << Shift); }
        public static implicit operator FP(float pValue) { return (double)pValue; }
        public static implicit operator FP(double pValue) { return FromRaw((long)Math.Round(pValue * OneRaw)); }
        public static explicit operator int(FP pValue) { return (int)(pValue._serializedValue / OneRaw); }
        public static explicit operator float(FP pValue) { return (float)(double)pValue; }
        public static explicit operator double(FP pValue) { return (double)pValue._serializedValue / OneRaw; }

        public float AsFloat() { return (float)this; }
        public int AsInt() { return (int)this; }
        public double AsDouble() { return (double)this; }

        public static FP operator +(FP a, FP b) { return FromRaw(a._serializedValue + b._serializedValue); }
        public static FP operator -(FP a, FP b) { return FromRaw(a._serializedValue - b._serializedValue); }
        public static FP operator -(FP a) { return FromRaw(-a._serializedValue); }
        public static FP operator *(FP a, FP b) { return FromRaw((long)(((Int128)a._serializedValue * b._serializedValue) >> Shift)); }

        // Division by zero gives the largest value of the dividend's sign (0 for 0/0), as floats give infinity.
        public static FP operator /(FP a, FP b)
        {
            if (b._serializedValue == 0)
                return a._serializedValue == 0 ? Zero : a._serializedValue > 0 ? MaxValue : MinValue;
            return FromRaw((long)(((Int128)a._serializedValue << Shift) / b._serializedValue));
        }

        public static bool operator ==(FP a, FP b) { return a._serializedValue == b._serializedValue; }
        public static bool operator !=(FP a, FP b) { return a._serializedValue != b._serializedValue; }
        public static bool operator <(FP a, FP b) { return a._serializedValue < b._serializedValue; }
        public static bool operator >(FP a, FP b) { return a._serializedValue > b._serializedValue; }
        public static bool operator <=(FP a, FP b) { return a._serializedValue <= b._serializedValue; }
        public static bool operator >=(FP a, FP b) { return a._serializedValue >= b._serializedValue; }

        public bool Equals(FP pOther) { return _serializedValue == pOther._serializedValue; }
        public override bool Equals(object pObj) { return pObj is FP f && Equals(f); }
        public override int GetHashCode() { return _serializedValue.GetHashCode(); }
        public int CompareTo(FP pOther) { return _serializedValue.CompareTo(pOther._serializedValue); }
        public override string ToString() { return AsFloat().ToString(); }

        // Halves round to the even neighbour, as Math.Round and Mathf.Round do.
        public static FP Round(FP a)
        {
            long i = a._serializedValue >> Shift, f = a._serializedValue & (OneRaw - 1);
            if (f > OneRaw / 2 || (f == OneRaw / 2 && (i & 1) != 0))
                i++;
            return FromRaw(i << Shift);
        }

        public static FP Abs(FP a) { return a._serializedValue < 0 ? -a : a; }

        // Integer square root of raw * 2^32, bit by bit.
        public static FP Sqrt(FP a)
        {
            if (a._serializedValue < 0)
                throw new ArgumentOutOfRangeException(nameof(a), "Sqrt of a negative FP");
            UInt128 n = (UInt128)(ulong)a._serializedValue << Shift, r = 0, bit = (UInt128)1 << 126;
            while (bit > n)
                bit >>= 2;
            for (; bit != 0; bit >>= 2)
            {
                if (n >= r + bit)
                {
                    n -= r + bit;
                    r = (r >> 1) + bit;
                }
                else
                    r >>= 1;
            }
            return FromRaw((long)r);
        }
    }

    /// <summary>
    /// Only Deg2Rad, Sin, Cos and Acos exist here, whereas TrueSync's TSMath also offers Sqrt, Abs,
    /// Min, Max, Clamp and more.
    /// </summary>
    public static class TSMath
    {
        public static readonly FP Deg2Rad = FP.Deg2Rad;

        public static FP Sin(FP a) { return Math.Sin(a.AsDouble()); }
        public static FP Cos(FP a) { return Math.Cos(a.AsDouble()); }
        public static FP Acos(FP a) { return Math.Acos(Math.Clamp(a.AsDouble(), -1, 1)); }
    }

    // xorshift64* generator; TSRandom.Init() reseeds the shared instance with a fixed seed so a match replays.
    public class TSRandom
    {
        const ulong DefaultSeed = 0x9E3779B97F4A7C15UL;

        public static TSRandom instance = New(0);

        ulong _state;

        public static TSRandom New(int pSeed) { return new TSRandom { _state = DefaultSeed ^ (uint)pSeed }; }
        public static void Init() { instance = New(0); }

        public ulong Next()
        {
            _state ^= _state >> 12;
            _state ^= _state << 25;
            _state ^= _state >> 27;
            return _state * 0x2545F4914F6CDD1DUL;
        }

        // In [0, 1): the top 32 bits become the fraction.
        public FP NextFP() { return FP.FromRaw((long)(Next() >> 32)); }

        public static FP Range(FP pMin, FP pMax) { return pMin + (pMax - pMin) * instance.NextFP(); }
    }
}
