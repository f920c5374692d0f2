/*
 * Wraps a 64-bit IEEE 754 double in an explicit-layout struct whose double, unsigned and signed
 * fields all sit on the same eight bytes, so its bit fields can be read and written directly.
 * Properties split the value into sign, biased exponent and significand through fixed masks. Index
 * turns the sign-magnitude bit pattern into an integer that rises with the double's value.
 * Equality and the ordering operators use Index: finite values within a static ULP tolerance
 * shared by all instances count as equal, while infinities and NaNs fall back to plain double
 * comparison.
 */
using System;
using UnityEngine;

namespace BriteLix
{
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
    public struct Binary64 : 
        System.IEquatable<Binary64>, 
        System.IComparable<Binary64>
    {
        public Binary64(double aDoubleVal)
        {
            // Every field must be assigned before the constructor returns, and the fields overlap,
            // so the last write wins; AsDouble has to come after the zeroing writes or its bits
            // would be wiped.
            mAsInt64 = 0L; AsUInt64 = 0x0uL;
            AsDouble = aDoubleVal;
        }

        public Binary64(ulong aRawBitsVal)
        {
            // The zeroing writes come first so that the raw bits written last are the ones the
            // struct keeps.
            mAsInt64 = 0; AsDouble = 0.0;
            AsUInt64 = aRawBitsVal;
        }
        
        #region (Details) Bit masks

        /// <summary>
        /// IEEE 754 layout: the sign is bit 63, the biased exponent is bits 52 to 62, and the
        /// significand is the low 52 bits.
        /// </summary>
        private const ulong BIN64_BITMASK_SIGN = 0x8000000000000000uL;
        private const ulong BIN64_BITMASK_EXPONENT = 0x7ff0000000000000uL;
        private const ulong BIN64_BITMASK_SIGNIFICAND = 0xfffffffffffffuL;
        private const ulong BIN64_BITMASK_SIGN_EXPONENT = 0xfff0000000000000uL;
        private const ulong BIN64_BITMASK_EXPONENT_SIGNIFICAND = 0x7fffffffffffffffuL;

        /// <summary>
        /// An exponent field with every bit set marks infinity or NaN, and an all-zero field marks
        /// zero or a subnormal.
        /// </summary>
        private const ulong BIN64_INF_NAN_EXPONENT = 0x7ff0000000000000uL;
        private const ulong BIN64_SUBNORMAL_EXPONENT = 0x0uL;

        private const long BIN64_EXPONENT_BIAS = 1023L;
        private const long BIN64_MIN_EXPONENT = -1022L;
        private const long BIN64_MAX_EXPONENT = 1023L;

        private const long BIN64_TWOS_COMPLEMENT = -9223372036854775808L;
        private const long BIN64_ULPS_LIMIT = 2251799813685248L;
        private const long BIN64_INCR_LIMIT = 4503599627370496L;
        
        public const long DEFAULT_MAX_ULPS_DOUBLE = 262143;
        #endregion
        
        #region Data

        // Both signed and unsigned 64-bit integral types share the same LayoutKind.Explicit struct layout
        // as IEEE 754 double-precision floating-point value. As such, there is a significant benefit to
        // using structural accessors to manipulate IEEE bit fields.
        // Under no circumstances are signed integers intended to be directly used (or converted) to
        // floating-point values; see Index property for that.

        [System.Runtime.InteropServices.FieldOffset(0)]
        public double AsDouble;

        [System.Runtime.InteropServices.FieldOffset(0)]
        public ulong AsUInt64;
        
        [System.Runtime.InteropServices.FieldOffset(0)]
        private long mAsInt64;

        /// <summary>
        /// Static, so a tolerance change affects every comparison made through == and != on any
        /// instance.
        /// </summary>
        private static long mUlps = DEFAULT_MAX_ULPS_DOUBLE;

        #endregion

        #region (Details) Implementation - interface implementations
        
        bool System.IEquatable<Binary64>.Equals(Binary64 aOther)
        {
            return this == aOther;
        }
        
        int System.IComparable<Binary64>.CompareTo(Binary64 aOther)
        {
            // Values within the tolerance compare as 0, so CompareTo is not a strict total order.
            return (aOther == this) ? 0 : ((aOther < this) ? 1 : -1);
        }
        
        #endregion
        
        #region Accessors

        private static long ComparisonToleranceUlps
        {
            get { return mUlps; }
            set
            {
                // Zero and negative tolerances are rejected, and so is any value at or above
                // BIN64_ULPS_LIMIT.
                if (value <= default(long) || value >= BIN64_ULPS_LIMIT)
                {
                    throw new ArgumentOutOfRangeException
                    (
                        "ComparisonToleranceUlps", value,
                        string.Format("Must be between {0} and {1}, exclusively.",
                            default(long), BIN64_ULPS_LIMIT)
                    );
                }

                mUlps = value;
            }
        }

        public long Index
        {
            get
            {
                // For a negative bit pattern, subtracting it from long.MinValue mirrors it below
                // zero. -0.0 maps to 0, the same as +0.0, and the smallest negative subnormal maps
                // to -1, so adjacent doubles differ by exactly 1.
                return (mAsInt64 >= 0L) ? mAsInt64 : BIN64_TWOS_COMPLEMENT - mAsInt64;
            }
            set
            {
                // This inverts the getter: -1 becomes long.MinValue + 1, the smallest negative
                // subnormal. long.MinValue itself is stored unchanged, which is the bit pattern of
                // -0.0.
                mAsInt64 = (value >= 0L || value == BIN64_TWOS_COMPLEMENT)
                    ? (value) : (BIN64_TWOS_COMPLEMENT - value);
            }
        }

        public ulong SignBit
        {
            set
            {
                // Only the lowest bit of value survives the shift to bit 63, so setting 3 acts
                // like setting 1.
                AsUInt64 = (AsUInt64 & BIN64_BITMASK_EXPONENT_SIGNIFICAND)
                           | ((value << 63) & BIN64_BITMASK_SIGN);
            }
            get { return (AsUInt64 & BIN64_BITMASK_SIGN) >> 63; }
        }

        public ulong ExponentBits
        {
            set
            {
                // Only the low 11 bits of value are kept. The getter returns the raw biased field,
                // from 0 to 2047.
                AsUInt64 = (AsUInt64 & (BIN64_BITMASK_SIGN | BIN64_BITMASK_SIGNIFICAND))
                           | ((value << 52) & BIN64_BITMASK_EXPONENT);
            }
            get { return (AsUInt64 & BIN64_BITMASK_EXPONENT) >> 52; }
        }

        public ulong SignificandBits
        {
            set
            {
                AsUInt64 = (AsUInt64 & BIN64_BITMASK_SIGN_EXPONENT)
                           | (value & BIN64_BITMASK_SIGNIFICAND);
            }
            get { return (AsUInt64 & BIN64_BITMASK_SIGNIFICAND); }
        }

        public long Sign
        {
            set
            {
                // Any positive value clears the sign bit and any negative value sets it. Zero
                // leaves the bits unchanged.
                AsUInt64 = (value > default(long))
                    ? (AsUInt64 & BIN64_BITMASK_EXPONENT_SIGNIFICAND)
                    : ((value < default(long)
                        ? (AsUInt64 | BIN64_BITMASK_SIGN)
                        : (AsUInt64)));
            }
            // Returns 1 for +0.0 and -1 for -0.0, since only the sign bit is read.
            get { return ((AsUInt64 & BIN64_BITMASK_SIGN) != 0uL) ? -1 : 1; }
        }

        public long Exponent
        {
            set
            {
                // The value is clamped to -1022 through 1023 and then biased. For example, 5
                // becomes 1028. The result never writes the zero/subnormal or infinity/NaN
                // exponent.
                AsUInt64 = (AsUInt64 & (BIN64_BITMASK_SIGN | BIN64_BITMASK_SIGNIFICAND))
                           | (((ulong)
                               ((Mathf.Clamp((float)value, BIN64_MIN_EXPONENT, BIN64_MAX_EXPONENT)) +
                                (float)BIN64_EXPONENT_BIAS)) << 52);
            }
            get
            {
                // Zeros and subnormals read as -1023, and infinities and NaNs read as 1024.
                return (long)((AsUInt64 & BIN64_BITMASK_EXPONENT) >> 52) -
                       BIN64_EXPONENT_BIAS;
            }
        }

        public double Significand
        {
            set
            {
                // Keeps the sign and exponent and replaces the significand bits with those of value.
                AsUInt64 = (AsUInt64 & BIN64_BITMASK_SIGN_EXPONENT) | (((Binary64)value).AsUInt64 & BIN64_BITMASK_SIGNIFICAND);
            }
            get
            {
                // The exponent is forced to the biased value of 2^0 and the sign to positive,
                // which gives 1.f in [1, 2). For example, 6.0 = 1.5 * 2^2 yields 1.5. Subnormals
                // also yield 1.f here, not 0.f.
                return
                    ((Binary64)(BIN64_BITMASK_SIGNIFICAND & AsUInt64 | 0x3ff0000000000000uL))
                    .AsDouble;
            }
        }

        public bool IsSubnormal
        {
            get
            {
                // Zero is excluded because its significand is zero.
                return (AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_SUBNORMAL_EXPONENT &&
                       (AsUInt64 & BIN64_BITMASK_SIGNIFICAND) != 0x0uL;
            }
        }

        public bool IsInfinite
        {
            get
            {
                return (AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT &&
                       (AsUInt64 & BIN64_BITMASK_SIGNIFICAND) == BIN64_SUBNORMAL_EXPONENT;
            }
        }

        public bool IsNan
        {
            get
            {
                return (AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT &&
                       (AsUInt64 & BIN64_BITMASK_SIGNIFICAND) != 0x0uL;
            }
        }

        #endregion
        
        #region Interface implementation - object (not guaranteed performance)

        public override bool Equals(object aOther)
        {
            // Boxed doubles are converted and compared with the tolerance. Any other boxed type,
            // such as a float, gives false.
            return aOther == null ? false
                : (aOther is Binary64 ? (this == (Binary64) aOther)
                    :
                    (aOther is double && (this == (Binary64) (double) aOther)));
        }
        
        public override int GetHashCode()
        {
            // Values within the tolerance are equal, and neighbours chain across any grouping of
            // Index, so every value shares one hash.
            return 0;
        }

        #endregion
        
        #region Interface implementation - operators

        public static implicit operator Binary64(double aVal)
        {
            return new Binary64(aVal);
        }
        
        public static implicit operator Binary64(ulong aVal)
        {
            return new Binary64(aVal);
        }

        public static implicit operator double(Binary64 aVal)
        {
            return aVal.AsDouble;
        }
        
        public static implicit operator ulong(Binary64 aVal)
        {
            return aVal.AsUInt64;
        }
        
        public static bool operator ==(Binary64 aX, Binary64 aY)
        {
            // If either side is infinity or NaN, plain double equality decides, so NaN never
            // equals NaN. Otherwise, for example, 1.0 and the next larger double differ by one
            // Index step and are equal under the default tolerance.
            return ((aX.AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT ||
                    (aY.AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT) ?
                   (aX.AsDouble == aY.AsDouble) :
                   (Mathf.Abs((float)(aX.Index - aY.Index)) <= (float)mUlps);
        }

        public static bool operator !=(Binary64 aX, Binary64 aY)
        {
            return ((aX.AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT ||
                    (aY.AsUInt64 & BIN64_INF_NAN_EXPONENT) == BIN64_INF_NAN_EXPONENT) ?
                   !(aX.AsDouble == aY.AsDouble) :
                   (Mathf.Abs((float)(aX.Index - aY.Index)) > (float)mUlps);
        }

        public static bool operator <(Binary64 aX, Binary64 aY)
        {
            // Both tests must hold, so values within the tolerance are neither less nor greater.
            // NaN fails the double test.
            return aX.AsDouble < aY.AsDouble && aX != aY;
        }

        public static bool operator >(Binary64 aX, Binary64 aY)
        {
            return aX.AsDouble > aY.AsDouble && aX != aY;
        }

        public static bool operator <=(Binary64 aX, Binary64 aY)
        {
            // A value slightly above the other still counts as <= when it lies within the
            // tolerance.
            return aX.AsDouble <= aY.AsDouble || aX == aY;
        }

        public static bool operator >=(Binary64 aX, Binary64 aY)
        {
            return aX.AsDouble >= aY.AsDouble || aX == aY;
        }

        public static Binary64 operator ++(Binary64 aX)
        {
            // aX is a copy, so one Index step gives the adjacent representable double. For
            // example, from ±0.0 it gives the smallest positive subnormal.
            aX.Index += 1L;
            return aX;
        }

        public static Binary64 operator --(Binary64 aX)
        {
            // Stepping down from ±0.0 reaches Index -1, which is the smallest negative subnormal.
            aX.Index -= 1L;
            return aX;
        }

        #endregion
    } 
}
