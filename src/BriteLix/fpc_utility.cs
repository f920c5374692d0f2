using UnityEngine;
using System;
using System.Text;

namespace BriteLix {
    // 参照：
    //   https://en.wikipedia.org/wiki/Floating_point
    //   http://docs.unity3d.com/ScriptReference/Mathf.Approximately.html
    public static class FpComp {
        /// <summary>
        /// Default tolerance of 255 ULPs for float comparisons.
        /// </summary>
        public const int DEFAULT_MAX_ULPS_FLOAT = 0xFF;
        /// <summary>
        /// Default tolerance of 0x3FFFF ULPs for double comparisons.
        /// </summary>
        public const long DEFAULT_MAX_ULPS_DOUBLE = 0x3FFFF;

        private const int BIN32_BITMASK_SIGN                = unchecked((int)0x80000000);    // 最上位bit 符号
        private const int BIN32_BITMASK_EXPONENT            = unchecked((int)0x7F800000);    // bit30-23 指数
        private const int BIN32_BITMASK_SIGNIFICAND         = unchecked((int)0x007FFFFF);    // bit22-0  仮数
        private const int BIN32_BITMASK_SIGN_EXPONENT       = unchecked((int)0xFF800000);
        private const int BIN32_BITMASK_EXPONENT_SIGNIFICAND= unchecked((int)0x7FFFFFFF);
        private const int BIN32_INF_NAN_EXPONENT            = unchecked((int)0x7F800000);    // 無限大/非数値用指数
        /// <summary>
        /// Upper bound, exclusive, on the ULP tolerance, half of 0x800000.
        /// </summary>
        private const int BIN32_ULPS_LIMIT                  = 0x00400000;    
        private const int BIN32_INCR_LIMIT                  = 0x00800000;

        private const long BIN64_BITMASK_SIGN               = unchecked((long)0x8000000000000000);    // 最上位bit 符号
        private const long BIN64_BITMASK_EXPONENT           = unchecked((long)0x7FF0000000000000);    // bit62-52 指数
        private const long BIN64_BITMASK_SIGNIFICAND        = unchecked((long)0x000FFFFFFFFFFFFF);    // bit51-0  仮数
        private const long BIN64_BITMASK_SIGN_EXPONENT      = unchecked((long)0xFFF0000000000000);
        private const long BIN64_BITMASK_EXPONENT_SIGNIFICAND=unchecked((long)0x7FFFFFFFFFFFFFFF);
        private const long BIN64_INF_NAN_EXPONENT           = unchecked((long)0x7FF0000000000000);    // 無限大/非数値用指数
        /// <summary>
        /// Upper bound, exclusive, on the double ULP tolerance.
        /// </summary>
        private const long BIN64_ULPS_LIMIT                 = 0x0008000000000000;
        private const long BIN64_INCR_LIMIT                 = 0x0010000000000000;

        /// <summary>
        ///  <c>Mathf.Approximately(a, b)</c> 代替
        ///  <para>既定のUlps閾値 <see cref="DEFAULT_MAX_ULPS_FLOAT"/> で比較します。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns>aX と aY の値が等価であれば true、それ以外は false を返します。</returns>
        public static bool EQ(float aX, float aY) {
            // Uses 255 ULPs, so values close to zero count as equal only within 255 steps of the
            // smallest representable values.
            return EQ(aX, aY, DEFAULT_MAX_ULPS_FLOAT);
        }

        /// <summary>
        ///  <c>Mathf.Approximately(a, b)</c> 代替
        ///  <para>指定した Ulps 閾値で比較します。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns>aX と aY の値が等価であれば true、それ以外は false を返します。</returns>
        public static bool EQ(float aX, float aY, int aUlps) {
            // numeric limits
            if(aUlps <= 0 || aUlps >= BIN32_ULPS_LIMIT) {
                // Rejects a tolerance of zero or below, or one at or over the limit, before any
                // bits are read.
                throw new ArgumentOutOfRangeException("aUlps", aUlps, string.Format("Must be between {0} and {1}, exclusively.", 0, BIN32_ULPS_LIMIT));
            }

            // Reads the raw bits as a signed int, so negative floats have a negative pattern.
            int aX_ = BitConverter.ToInt32(BitConverter.GetBytes(aX), 0);
            int aY_ = BitConverter.ToInt32(BitConverter.GetBytes(aY), 0);

            // Only finite values go through the ULP path; infinity and NaN both have the exponent
            // all ones.
            if(((aX_ & BIN32_BITMASK_EXPONENT) != BIN32_INF_NAN_EXPONENT) 
            && ((aY_ & BIN32_BITMASK_EXPONENT) != BIN32_INF_NAN_EXPONENT)) {
                // 負数を順序付きの整数表現へ
                if(aX_< 0) { aX_ = BIN32_BITMASK_SIGN - aX_; }
                // Maps sign-magnitude to a monotonic integer line: -0.0 becomes 0 like +0.0, and
                // -1 ULP becomes -1.
                if(aY_< 0) { aY_ = BIN32_BITMASK_SIGN - aY_; }
                // Example: 1.0f and the next float up differ by 1, so they are equal within the
                // default of 255.
                return Math.Abs((long)aX_ - aY_) <= aUlps;

            } else {
                // NaN,Infinity は通常の比較で行う
                return (aX == aY); // NaN は比較不能
            }
        }

        /// <summary>
        ///  <c>Mathf.Approximately(a, b)</c> 代替
        ///  <para>既定のUlps閾値 <see cref="DEFAULT_MAX_ULPS_DOUBLE"/> で比較します。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns>aX と aY の値が等価であれば true、それ以外は false を返します。</returns>
        public static bool EQ(double aX, double aY) {
            // Uses the 0x3FFFF default, which is wider in ULPs to suit the 52-bit significand.
            return EQ(aX, aY, DEFAULT_MAX_ULPS_DOUBLE);
        }
        
        /// <summary>
        ///  <c>Mathf.Approximately(a, b)</c> 代替
        ///  <para>指定した Ulps 閾値で比較します。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns>aX と aY の値が等価であれば true、それ以外は false を返します。</returns>
        public static bool EQ(double aX, double aY, long aUlps) {
            // numeric limits
            if(aUlps <= 0 || aUlps >= BIN64_ULPS_LIMIT) {
                // Same range check as the float overload, with the 64-bit limit.
                throw new ArgumentOutOfRangeException("aUlps", aUlps, string.Format("Must be between {0} and {1}, exclusively.", 0, BIN64_ULPS_LIMIT));
            }

            // Raw IEEE 754 bits as a signed long; the sign bit makes negative values negative.
            long aX_ = BitConverter.ToInt64(BitConverter.GetBytes(aX), 0);
            long aY_ = BitConverter.ToInt64(BitConverter.GetBytes(aY), 0);

            if(((aX_ & BIN64_BITMASK_EXPONENT) != BIN64_INF_NAN_EXPONENT) 
            && ((aY_ & BIN64_BITMASK_EXPONENT) != BIN64_INF_NAN_EXPONENT)) {
                // 負数を順序付きの整数表現へ
                if(aX_ < 0) { aX_ = BIN64_BITMASK_SIGN - aX_; }
                // Same reordering as the float overload so that -0.0 and +0.0 both map to 0.
                if(aY_ < 0) { aY_ = BIN64_BITMASK_SIGN - aY_; }
                // The difference is taken as a decimal, which holds it even for values of opposite sign.
                return Math.Abs((decimal)aX_ - aY_) <= aUlps;
            } else {
                // NaN,Infinity は通常の比較で行う
                return (aX == aY);
            }
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA > floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より大きな値であればtrue、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX > aY && EQ(aX, aY) == false</c></returns>
        public static bool GT(float aX, float aY) {
            // Both tests must pass: values within tolerance are never greater, even when the raw
            // compare says they are.
            return (aX > aY) && (!EQ(aX, aY));
        }
        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA > floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より大きな値であればtrue、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX > aY && EQ(aX, aY) == false</c></returns>
        public static bool GT(float aX, float aY, Int32 aUlps) {
            // aUlps goes through the range check in EQ, which may throw.
            return (aX > aY) && (!EQ(aX, aY, aUlps));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA > floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より大きな値であればtrue、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX > aY && EQ(aX, aY) == false</c></returns>
        public static bool GT(double aX, double aY) {
            return (aX > aY) && (!EQ(aX, aY));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA > floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より大きな値であればtrue、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX > aY && EQ(aX, aY) == false</c></returns>
        public static bool GT(double aX, double aY, Int64 aUlps) {
            return (aX > aY) && (!EQ(aX, aY, aUlps));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA < floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より小さな値であればtrue、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX < aY && EQ(aX, aY) == false</c></returns>
        public static bool LT(float aX, float aY) {
            // Values within tolerance are never less.
            return (aX < aY) && (!EQ(aX, aY));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA < floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より小さな値であればtrue、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX < aY && EQ(aX, aY) == false</c></returns>
        public static bool LT(float aX, float aY, Int32 aUlps) {
            return (aX < aY) && (!EQ(aX, aY, aUlps));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA < floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より小さな値であればtrue、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX < aY && EQ(aX, aY) == false</c></returns>
        public static bool LT(double aX, double aY) {
            return (aX < aY) && (!EQ(aX, aY));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) == false && (floatA < floatB)</c> 代替
        /// ULPS比較で 等価でないことが確定的であり、aX が aY より小さな値であればtrue、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX < aY && EQ(aX, aY) == false</c></returns>
        public static bool LT(double aX, double aY, Int64 aUlps) {
            return (aX < aY) && (!EQ(aX, aY, aUlps));
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA >= floatB)</c> 代替
        /// aX が aY 以上、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX >= aY || EQ(aX, aY)</c></returns>
        public static bool GTE(float aX, float aY) {
            // Values within tolerance count as equal, so this holds even when aX is a little below
            // aY.
            return (aX >= aY) || EQ(aX, aY);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA >= floatB)</c> 代替
        /// aX が aY 以上、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX >= aY || EQ(aX, aY)</c></returns>
        public static bool GTE(float aX, float aY, Int32 aUlps) {
            return (aX >= aY) || EQ(aX, aY, aUlps);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA >= floatB)</c> 代替
        /// aX が aY 以上、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX >= aY || EQ(aX, aY)</c></returns>
        public static bool GTE(double aX, double aY) {
            return (aX >= aY) || EQ(aX, aY);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA >= floatB)</c> 代替
        /// aX が aY 以上、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX >= aY || EQ(aX, aY)</c></returns>
        public static bool GTE(double aX, double aY, Int64 aUlps) {
            return (aX >= aY) || EQ(aX, aY, aUlps);
        }

// ~ ==========================================================================
        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA <= floatB)</c> 代替
        /// aX が aY 以下、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX <= aY || EQ(aX, aY)</c></returns>
        public static bool LTE(float aX, float aY) {
            // Values within tolerance count as equal, so this holds even when aX is a little above
            // aY.
            return (aX <= aY) || EQ(aX, aY);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA <= floatB)</c> 代替
        /// aX が aY 以下、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX <= aY || EQ(aX, aY)</c></returns>
        public static bool LTE(float aX, float aY, Int32 aUlps) {
            return (aX <= aY) || EQ(aX, aY, aUlps);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA <= floatB)</c> 代替
        /// aX が aY 以下、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <returns><c>aX <= aY || EQ(aX, aY)</c></returns>
        public static bool LTE(double aX, double aY) {
            return (aX <= aY) || EQ(aX, aY);
        }

        /// <summary>
        /// <c>FloatComparer.AreEqual(lhs, rhs) || (floatA <= floatB)</c> 代替
        /// aX が aY 以下、もしくは ULPS比較で EQ(aX, aY) が等価であれば true、それ以外は false を返します。
        /// <para>指定した <c>ulps</c> 比較閾値で値比較を行います。</para>
        /// </summary>
        /// <param name="aX">比較母数</param>
        /// <param name="aY">比較要素</param>
        /// <param name="aUlps"> <see href="https://en.wikipedia.org/wiki/Unit_in_the_last_place">Unit in the last place</see>閾値</param>
        /// <returns><c>aX <= aY || EQ(aX, aY)</c></returns>
        public static bool LTE(double aX, double aY, Int64 aUlps) {
            return (aX <= aY) || EQ(aX, aY, aUlps);
        }

// ~ ==========================================================================
        /// <summary>
        /// <c>BitConverter.ToUInt32(BitConverter.GetBytes(float), 0)</c>
        /// </summary>
        /// <see-also><a href="https://msdn.microsoft.com/library/system.bitconverter.touint32.aspx">BitConverterクラスの使用例 (C#)</a></see-also>
        /// <param name="aX">対象とする32bit型</param>
        /// <returns>IEEE754 binary32 のビット列を 8桁で表した hex文字列</returns>
        public static string HexBits(this float aX) {
            // Eight hex digits of the raw bits, sign first; for example 1.0f gives 3F800000.
            return string.Format("{0:X8}", BitConverter.ToUInt32(BitConverter.GetBytes(aX), 0));
        }

        /// <summary>
        ///  <c>BitConverter.ToUInt32(BitConverter.GetBytes(float), 0)</c>
        /// </summary>
        /// <see-also><a href="https://msdn.microsoft.com/library/system.bitconverter.touint32.aspx">BitConverterクラスの使用例 (C#)</a></see-also>
        /// <param name="aX">対象とする32bit型</param>
        /// <returns>IEEE754 binary32 (1: 8: 23) の 符号 指数 仮数 を空白で区切った binary文字列</returns>
        public static string BinBits(this float aX) {
            // Output format is 1 sign bit, 8 exponent bits and 23 significand bits, split by
            // spaces, 34 characters in all.
            uint aX_ = (BitConverter.ToUInt32(BitConverter.GetBytes(aX), 0));
            StringBuilder stb = new StringBuilder(string.Empty, 34);
            UInt32 pos = unchecked((UInt32)0x80000000);

            // Bit 31, the sign, comes first, followed by the exponent bits from 30 down to 23.
            stb.Append(((aX_ & pos) != pos)? "0" : "1");
            stb.Append(" ");
            // Exponent bits from 30 down to 23.
            for(int jj=30; jj>=23; --jj) {
                pos = ((UInt32)1 << jj);
                stb.Append(((aX_ & pos) != pos)? "0" : "1");
            }
            stb.Append(" ");
            // Significand bits from 22 down to 0.
            for(int jj=22; jj>=0; --jj) {
                pos = ((UInt32)1 << jj);
                stb.Append(((aX_ & pos) != pos)? "0" : "1");
            }

            return stb.ToString();
        }
        /// <summary>
        /// uint の 32bit を binary文字列にします。
        /// </summary>
        /// <param name="aX">対象とする32bit型</param>
        /// <returns>最上位bitから並べた 32桁の binary文字列</returns>
        public static string BinBits(this uint aX) {
            // Capacity 32 fits exactly one character for each bit, most significant bit first.
            StringBuilder stb = new StringBuilder(string.Empty, 32);
            UInt32 pos = unchecked((UInt32)0x80000000);

            for(int jj=31; jj>=0; --jj) {
                pos = ((UInt32)1 << jj);
                stb.Append(((aX & pos) != pos)? "0" : "1");
            }

            return stb.ToString();
        }

        /// <summary>
        /// <c>BitConverter.ToUInt64(BitConverter.GetBytes(double), 0)</c>
        /// </summary>
        /// <see-also><a href="https://msdn.microsoft.com/library/system.bitconverter.touint32.aspx">BitConverterクラスの使用例 (C#)</a></see-also>
        /// <param name="aX">対象とする64bit型</param>
        /// <returns>IEEE754 binary64 のビット列を 16桁で表した hex文字列</returns>
        public static string HexBits(this double aX) {
            // Sixteen hex digits of the raw double bits.
            return string.Format("{0:X16}", BitConverter.ToUInt64(BitConverter.GetBytes(aX), 0));
        }

        /// <summary>
        /// <c>BitConverter.ToUInt64(BitConverter.GetBytes(double), 0)</c>
        /// </summary>
        /// <see-also><a href="https://msdn.microsoft.com/library/system.bitconverter.touint32.aspx">BitConverterクラスの使用例 (C#)</a></see-also>
        /// <param name="aX">対象とする64bit型</param>
        /// <returns>IEEE754 binary64 (1: 11: 52) の 符号 指数 仮数 を空白で区切った binary文字列</returns>
        public static string BinBits(this double aX) {
            // Output format is 1 sign bit, 11 exponent bits and 52 significand bits, split by
            // spaces, 66 characters.
            ulong aX_ = (BitConverter.ToUInt64(BitConverter.GetBytes(aX), 0));
            StringBuilder stb = new StringBuilder(string.Empty, 66);
            UInt64 pos = unchecked((UInt64)0x8000000000000000);

            stb.Append(((aX_ & pos) != pos)? "0" : "1");
            stb.Append(" ");
            for(int jj=62; jj>=52; --jj) {
                pos = ((UInt64)1 << jj);
                stb.Append(((aX_ & pos) != pos)? "0" : "1");
            }
            stb.Append(" ");
            for(int jj=51; jj>=0; --jj) {
                pos = ((UInt64)1 << jj);
                stb.Append(((aX_ & pos) != pos)? "0" : "1");
            }
            
            return stb.ToString();
        }

        /// <summary>
        /// ulong の 64bit を binary文字列にします。
        /// </summary>
        /// <param name="aX">対象とする64bit型</param>
        /// <returns>最上位bitから並べた 64桁の binary文字列</returns>
        public static string BinBits(this ulong aX) {
            StringBuilder stb = new StringBuilder(string.Empty, 64);
            UInt64 pos = unchecked((UInt64)0x8000000000000000);

            for(int jj=63; jj>=0; --jj) {
                pos = ((UInt64)1 << jj);
                stb.Append(((aX & pos) != pos)? "0" : "1");
            }

            return stb.ToString();
        }

        /// <summary>
        /// float のビット列を uint として取り出します。
        /// <para>リトルエンディアンでない環境ではバイト列を反転してから変換します。</para>
        /// </summary>
        /// <param name="i_Value">Value.</param>
        public static uint ToBinUInt32(this float i_Value)
        {
                // GetBytes gives the platform's byte order; on a big-endian host the bytes are
                // reversed before ToUInt32.
                byte[] bytes  = BitConverter.GetBytes(i_Value);
                if (!BitConverter.IsLittleEndian){ 
                    Array.Reverse(bytes); 
                }
                return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// uint のビット列を float として取り出します。
        /// <para>リトルエンディアンでない環境ではバイト列を反転してから変換します。</para>
        /// </summary>
        /// <param name="i_Value">Value.</param>
        public static float ToBinSingle(this uint i_Value)
        {
                // Mirror of ToBinUInt32, with the bytes handled the same way.
                byte[] bytes  = BitConverter.GetBytes(i_Value);
                if (!BitConverter.IsLittleEndian){ 
                    Array.Reverse(bytes); 
                }
                return BitConverter.ToSingle(bytes, 0);
        }
// ~ ==========================================================================
    }



    /// <summary>
    /// Random helpers built on System.Random.
    /// </summary>
    public static class SystemRandomExtension {
        // [0, 1) の一様乱数
        public static float NextFloat(this System.Random aPrng) {
            // Exponent bits 0x3F800000 with 23 random significand bits give a float in [1, 2),
            // with every step equally likely.
            Binary32 bin = new Binary32((uint)((aPrng.Next() & 0x007FFFFF) | 0x3F800000));
            // Subtracting 1 moves the range to [0, 1) in steps of 2^-23.
            return bin.AsFloat - 1.0f;
        }
    }

}
