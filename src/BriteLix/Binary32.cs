/*
 * Overlays a float, its raw uint bits and a private int on the same four bytes, so writing any one
 * view changes the others. Values are compared by how many representable floats lie between them.
 * Index turns the private int into an ordered integer in which neighbouring floats differ by one
 * and both zeros map to 0. Equality and the ordering operators test the Index distance against one
 * static tolerance, and fall back to plain float comparison when either operand is infinite or
 * NaN. The bit-field properties read or rewrite a single IEEE 754 field in place and keep the
 * other fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace BriteLix {
    /// <summary>
    /// float と 32bit値 を同じメモリ上で扱い、Ulps 単位で比較する構造体。
    /// <para>+0.0 と -0.0 はビット単位では等価でなく、浮動小数点数としては等価です。</para>
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct Binary32 :  IEquatable<Binary32>, IComparable<Binary32> {
        /// <summary>
        /// Starting tolerance of 255 Index steps, held in mUlps and used by every comparison
        /// operator.
        /// </summary>
        public const int DEFAULT_MAX_ULPS_FLOAT = 0xFF;

        private const uint BIN32_BITMASK_SIGN             = 0x80000000;    // 最上位bit 符号
        private const uint BIN32_BITMASK_EXPONENT         = 0x7F800000;    // bit30-23 指数
        private const uint BIN32_BITMASK_SIGNIFICAND      = 0x007FFFFF;    // bit22-0  仮数

        /// <summary>
        /// Combined masks let each setter clear only its own field and keep the rest, for example
        /// sign plus exponent when the significand is replaced.
        /// </summary>
        private const uint BIN32_BITMASK_SIGN_EXPONENT    = 0xFF800000;
        private const uint BIN32_BITMASK_EXPONENT_SIGNIFICAND = 0x7FFFFFFF;


        private const uint BIN32_INF_NAN_EXPONENT         = 0x7F800000;    // 無限大/非数値用指数
        private const uint BIN32_SUBNORMAL_EXPONENT       = 0x00000000;

        private const int BIN32_EXPONENT_BIAS             = 127;
        private const int BIN32_MIN_EXPONENT              = -126;
        private const int BIN32_MAX_EXPONENT              = 127;
        /// <summary>
        /// Equals int.MinValue, the bit pattern of -0.0f. Index subtracts negative patterns from it
        /// so they mirror below zero.
        /// </summary>
        private const int BIN32_TWOS_COMPLEMENT           = unchecked((int)0x80000000);
        private const int BIN32_ULPS_LIMIT                = 0x00400000;
        private const int BIN32_INCR_LIMIT                = 0x00800000;

        /// <summary>
        /// All three fields start at offset 0, so a write through one is read back through the
        /// others.
        /// </summary>
        [FieldOffset(0)] public float AsFloat;
        [FieldOffset(0)] public uint AsUInt32;
        [FieldOffset(0)] private int mAsInt32;

        /// <summary>
        /// A struct constructor must assign every field, so the overlapping fields are cleared
        /// first. The parameter is written last, and its value is the one that remains.
        /// </summary>
        public Binary32(float aFloatVal) {
            mAsInt32 = 0;
            AsUInt32 = 0;
            AsFloat = aFloatVal;
        }

        public Binary32(uint aRawBitsVal) {
            mAsInt32 = 0;
            AsFloat = 0.0f;
            AsUInt32 = aRawBitsVal;
        }

        bool IEquatable<Binary32>.Equals(Binary32 aOther) { return (this == aOther); }

        /// <summary>
        /// Returns 0 for any pair within the tolerance, even when the floats differ.
        /// </summary>
        int IComparable<Binary32>.CompareTo(Binary32 aOther) { return (aOther == this)? 0 : ((aOther < this)? 1 : -1); }

        /// <summary>
        /// Shared by all instances and read by ==, != and the ordering operators. The property
        /// below rejects values outside the open range 0 to 0x400000.
        /// </summary>
        private static int mUlps = DEFAULT_MAX_ULPS_FLOAT;
        static private int ComparisonToleranceUlps {
            get { return mUlps; }
            set {
                if(value <= 0 || value >= BIN32_ULPS_LIMIT) {
                    throw new ArgumentOutOfRangeException("ComparisonToleranceUlps", value, string.Format("Must be between {0} and {1}, exclusively.", 0, BIN32_ULPS_LIMIT));
                }
                mUlps = value;
            }
        }

        public int Index {
            // Worked value: bits 0x80000001 (the smallest negative subnormal) give int.MinValue
            // minus (int.MinValue+1) = -1, and -0.0f gives 0, the same as +0.0f.
            get { return (mAsInt32 < 0)? (BIN32_TWOS_COMPLEMENT-mAsInt32) : mAsInt32; }
            set {
                // Inverse mapping: -1 is stored as int.MinValue+1, and int.MinValue itself is
                // stored unchanged as the -0.0f pattern.
                if(value >= 0 || value == BIN32_TWOS_COMPLEMENT) {
                    mAsInt32 = value;
                } else {
                    mAsInt32 = (BIN32_TWOS_COMPLEMENT - value);
                }
            }
        }

        public uint SignBit {
            get { return (AsUInt32 & BIN32_BITMASK_SIGN) >> 31; }
            set { AsUInt32 = (AsUInt32 & BIN32_BITMASK_EXPONENT_SIGNIFICAND) | ((value << 31) & BIN32_BITMASK_SIGN); }
        }

        public uint ExponentBits {
            get { return (AsUInt32 & BIN32_BITMASK_EXPONENT) >> 23; }
            set { AsUInt32 = (AsUInt32 & (BIN32_BITMASK_SIGN | BIN32_BITMASK_SIGNIFICAND)) | ((value << 23) & BIN32_BITMASK_EXPONENT); }
        }

        public uint SignificandBits {
            get { return (AsUInt32 & BIN32_BITMASK_SIGNIFICAND); }
            set { AsUInt32 = (AsUInt32 & (BIN32_BITMASK_SIGN_EXPONENT)) | (value & BIN32_BITMASK_SIGNIFICAND); }
        }

        public int Sign {
            get { return ((AsUInt32 & BIN32_BITMASK_SIGN) != 0)? -1 : 1; }
            set {
                // A positive value clears the sign bit, zero leaves it unchanged and a negative
                // value sets it.
                AsUInt32 = (value > 0)? 
                            ((AsUInt32 & BIN32_BITMASK_EXPONENT_SIGNIFICAND)) : 
                            ((value >= 0)?(AsUInt32):((AsUInt32 | BIN32_BITMASK_SIGN)));
            }
        }

        public int Exponent {
            // Unbiased exponent: 1.0f gives 0, zero and subnormals give -127, and infinity and NaN
            // give 128.
            get { return ((int)((AsUInt32 & BIN32_BITMASK_EXPONENT) >> 23) - BIN32_EXPONENT_BIAS); }
            // The clamp to -126..127 keeps the stored field within 1..254, so this setter never
            // produces a zero, subnormal, infinite or NaN pattern.
            set { AsUInt32 = (AsUInt32 & (BIN32_BITMASK_SIGN | BIN32_BITMASK_SIGNIFICAND)) | (uint)((Mathf.Clamp(value, BIN32_MIN_EXPONENT, BIN32_MAX_EXPONENT)+BIN32_EXPONENT_BIAS) << 23); }
        }

        public float Significand {
            // Keeps the significand under a biased exponent of 127, giving a value in [1, 2).
            // Example: 3.0f has significand bits 0x400000 and returns 1.5.
            get { return ((Binary32)((AsUInt32 & BIN32_BITMASK_SIGNIFICAND) | ((uint)BIN32_EXPONENT_BIAS << 23))).AsFloat; }
            set {
                AsUInt32 = (AsUInt32 & (BIN32_BITMASK_SIGN_EXPONENT)) | (((Binary32)value).AsUInt32 & BIN32_BITMASK_SIGNIFICAND );
            }
        }

        public bool IsSubnormal { get { return ((AsUInt32 & BIN32_BITMASK_EXPONENT) == BIN32_SUBNORMAL_EXPONENT) && ((AsUInt32 & BIN32_BITMASK_SIGNIFICAND) != 0); } }

        public bool IsInfinite { get { return ((AsUInt32 & BIN32_BITMASK_EXPONENT) == BIN32_INF_NAN_EXPONENT) && ((AsUInt32 & BIN32_BITMASK_SIGNIFICAND) == 0); } }

        public bool IsNan { get { return ((AsUInt32 & BIN32_BITMASK_EXPONENT) == BIN32_INF_NAN_EXPONENT) && ((AsUInt32 & BIN32_BITMASK_SIGNIFICAND) != 0); } }

        public override bool Equals(object aOther) {
            if(aOther == null) { return false; }
            if(aOther is Binary32) {
                return (this == (Binary32)aOther);
            } else if(aOther is float) {
                return (this == (Binary32)((float)aOther));
            }
            return false;
        }

        public override int GetHashCode() {
            // Values within the tolerance are equal, and neighbours chain across any grouping of
            // Index, so every value shares one hash.
            return 0;
        }

        public static implicit operator Binary32(float aVal) { return new Binary32(aVal); }
        public static implicit operator Binary32(uint aVal) { return new Binary32(aVal); }
        public static implicit operator float(Binary32 aVal) { return aVal.AsFloat; }
        public static implicit operator uint(Binary32 aVal) { return aVal.AsUInt32; }

        /// <summary>
        /// The long cast keeps the Index difference from overflowing when the operands have
        /// opposite signs. NaN never matches, and an infinity matches only the same infinity.
        /// </summary>
        public static bool operator ==(Binary32 aX, Binary32 aY) { return ((aX.AsUInt32 & Binary32.BIN32_BITMASK_EXPONENT) != Binary32.BIN32_INF_NAN_EXPONENT && (aY.AsUInt32 & Binary32.BIN32_BITMASK_EXPONENT) != Binary32.BIN32_INF_NAN_EXPONENT)? (Math.Abs((long)aX.Index - aY.Index) <= mUlps) : (aX.AsFloat == aY.AsFloat); }
        public static bool operator !=(Binary32 aX, Binary32 aY) { return ((aX.AsUInt32 & Binary32.BIN32_BITMASK_EXPONENT) != Binary32.BIN32_INF_NAN_EXPONENT && (aY.AsUInt32 & Binary32.BIN32_BITMASK_EXPONENT) != Binary32.BIN32_INF_NAN_EXPONENT)? (Math.Abs((long)aX.Index - aY.Index) > mUlps) : (aX.AsFloat != aY.AsFloat); }
        /// <summary>
        /// Strict ordering needs both a float ordering and a distance beyond the tolerance, while
        /// &lt;= and &gt;= also accept pairs within the tolerance.
        /// </summary>
        public static bool operator < (Binary32 aX, Binary32 aY) { return aX.AsFloat < aY.AsFloat && aX != aY; }
        public static bool operator > (Binary32 aX, Binary32 aY) { return aX.AsFloat > aY.AsFloat && aX != aY; }
        public static bool operator <=(Binary32 aX, Binary32 aY) { return aX.AsFloat <= aY.AsFloat || aX == aY; }
        public static bool operator >=(Binary32 aX, Binary32 aY) { return aX.AsFloat >= aY.AsFloat || aX == aY; }

        /// <summary>
        /// Steps one Index, and so one float, at a time. Example: -0.0f has Index 0, becomes 1, and
        /// yields the smallest positive subnormal.
        /// </summary>
        public static Binary32 operator ++(Binary32 aX) { aX.Index += 1; return aX; }
        public static Binary32 operator --(Binary32 aX) { aX.Index -= 1; return aX; }
    }
}
