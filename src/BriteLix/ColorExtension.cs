/*
 * Extension and ref helpers that convert a UnityEngine Color between RGB and HSL or YDbDr, format
 * it as hex text or a [#RRGGBB] tag, and compare it channel by channel. Each HSL or YDbDr setter
 * reads the components it keeps from the current colour, then rebuilds r, g and b through setHsl
 * or setYDbDr, leaving alpha alone. Hue is in degrees and is NaN for greys, and setHsl turns a NaN
 * hue back into a grey. Setters take the Color by ref because it is a struct and changes to a copy
 * would be lost.
 */
using UnityEngine;

namespace BriteLix {
    // Color属性のExtension集
    // 特に指定されてない限り0～1.0までで値は動く
    // 参照：
    //   http://www.rapidtables.com/convert/color/
    public static class ColorExtension {
        /// <summary>
        /// The Y row sums to 1 and the other two rows sum to about 0. A grey with r=g=b=v therefore
        /// gives Y=v and Db, Dr near 0.
        /// </summary>
        private static float[,] RGB2YDbDr = new float[,] { // RGB->YDbDr 係数行列 ITU-R BT.601-7
            {  0.299f,    0.587f,    0.114f },
            {     -0.45f,    -0.8833333f,    1.3333334f },
            {    -1.3333334f,    1.1163334f,    0.217f },
        };
        /// <summary>
        /// Used only by setYDbDr to go back from Y, Db, Dr to RGB, one row per output channel.
        /// </summary>
        private static float[,] YDbDr2RGB = new float[,] { // YDbDr->RGB 係数行列 ITU-R BT.601-7
            {  1.0f,       6.963756e-05f,    -0.5257735f },
            {  1.0f,      -0.12908721f,       0.26781693f },
            {  1.0f,       0.6645032f,       -1.9839761e-05f },
        };

        // Color->Hex
        // 0xFFFFFFFF 形式なので .Tag()で代用可能、あちらは[#]ブロック内に書き込める
        public static string ToHex(this Color aCol) {
            // Channels are scaled by 255 and rounded but not clamped. Example: (1, 0.5, 0, 1)
            // gives 255, 128, 0, 255, written as 0xFF8000FF.
            return string.Format("0x{0:X2}{1:X2}{2:X2}{3:X2}", 
                Mathf.RoundToInt(255f*aCol.r),
                Mathf.RoundToInt(255f*aCol.g),
                Mathf.RoundToInt(255f*aCol.b),
                Mathf.RoundToInt(255f*aCol.a)    );
        }

        // Color->HslStr
        public static string ToHslStr(this Color aCol) {
            // Hue prints as NaN for greys, because getH returns NaN when all three channels are
            // equal.
            return string.Format("[H:{0:f4}][S:{1:f4}][L:{2:f4}][A:{3:f4}]",
                getH(aCol),
                getS(aCol),
                getL(aCol),
                aCol.a    );
        }

        public static string Tag(this Color aCol) {
            // The alpha byte is written only when alpha is not exactly 1. Example: opaque orange
            // gives [#FF8000], and half-transparent orange gives [#FF800080].
            return (aCol.a == 1.0f)
                ? string.Format("[#{0:X2}{1:X2}{2:X2}]",
                    Mathf.RoundToInt(255f*aCol.r),
                    Mathf.RoundToInt(255f*aCol.g),
                    Mathf.RoundToInt(255f*aCol.b)  )
                : string.Format("[#{0:X2}{1:X2}{2:X2}{3:X2}]",
                    Mathf.RoundToInt(255f*aCol.r),
                    Mathf.RoundToInt(255f*aCol.g),
                    Mathf.RoundToInt(255f*aCol.b),
                    Mathf.RoundToInt(255f*aCol.a)  );
        }

        // [0, 1] で clamp する
        public static void Clamp01(ref Color aCol) {
            // Alpha is clamped as well as the colour channels.
            aCol.r = Mathf.Clamp01(aCol.r);
            aCol.g = Mathf.Clamp01(aCol.g);
            aCol.b = Mathf.Clamp01(aCol.b);
            aCol.a = Mathf.Clamp01(aCol.a);
        }

        // Color->Hsl
        public static HslColor getHsl(this Color aCol) {
            // Hue can be NaN here, and setHsl accepts that and rebuilds a grey.
            return new HslColor(
                getH(aCol),
                getS(aCol),
                getL(aCol) );
        }
        // Hsl->Color
        public static void setHsl(ref Color aCol, HslColor aHsl) {
            setHsl(ref aCol, aHsl.h, aHsl.s, aHsl.l);
        }
        // Hsl->Color
        public static void setHsl(ref Color aCol, float aH, float aS, float aL) {
            float   s = Mathf.Clamp01(aS);
            float   l = Mathf.Clamp01(aL);
            // Example: h=120, s=1, l=0.5 gives chroma=1 and m=0. Sector 2 then yields r=0, g=1,
            // b=0.
            float   chroma = s * (1f - Mathf.Abs(2f * l - 1f));
            float   m = l - 0.5f * chroma;

            if(!float.IsNaN(aH)) {
                float   h = Mathf.Repeat(aH, 360f); // [0, 360]
                        // Mathf.Repeat can return exactly 360. Folding that to 0 keeps i within
                        // 0..5, because i=6 would match no case and leave the channels unchanged.
                        h = (h == 360f)? 0f : h;
                        h /= 60f;
                float   x = chroma * (1f - Mathf.Abs(Mathf.Repeat(h, 2f) - 1f));
                int     i = Mathf.FloorToInt(h);

                switch(i) {
                    case 0: aCol.r = chroma + m; aCol.g = x      + m; aCol.b =       m;  break;
                    case 1: aCol.r = x      + m; aCol.g = chroma + m; aCol.b =       m;  break;
                    case 2: aCol.r =       m; aCol.g = chroma + m; aCol.b = x      + m; break;
                    case 3: aCol.r =       m; aCol.g = x      + m; aCol.b = chroma + m; break;
                    case 4: aCol.r = x      + m; aCol.g =       m; aCol.b = chroma + m; break;
                    case 5: aCol.r = chroma + m; aCol.g =       m; aCol.b = x      + m; break;
                }
            } else {
                // Grey: all channels equal lightness l, and alpha is left untouched.
                aCol.r = l; aCol.g = l; aCol.b = l;
            }
        }

        // Rgb->H
        public static float getH(this Color aCol) {
            // Ties go to red first. Example: magenta (1, 0, 1) gives (0-1)/1 = -1, which Repeat
            // wraps to 5, so 300 degrees.
            float max   = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min   = Mathf.Min(aCol.r, aCol.g, aCol.b);
            float diff  = max-min;
            float h     = float.NaN;

            // With equal channels diff is 0, and h stays NaN instead of being divided by zero.
            if (diff != 0) {
                if (max == aCol.r) {
                    h = Mathf.Repeat((aCol.g-aCol.b)/diff, 6);
                } else if (max == aCol.g) {
                    h = (aCol.b-aCol.r)/diff + 2;
                } else if (max == aCol.b) {
                    h = (aCol.r-aCol.g)/diff + 4;
                }
            }

            return 60f * h;
        }
        public static void setH(ref Color aCol, float aHue) {
            // On a grey, getH returns NaN, so setH still leaves a grey, and setS below ignores the
            // new saturation.
            setHsl(ref aCol, aHue, aCol.getS(), aCol.getL());
        }
        public static float getS(this Color aCol) {
            float max   = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min   = Mathf.Min(aCol.r, aCol.g, aCol.b);
            // Checking max==min first avoids 0/0 for black, white and greys. Example: (1, 0.5,
            // 0.5) gives 0.5/(1-0.5) = 1.
            return (max == min)? 0.0f : (max-min) / (1 - Mathf.Abs((max+min)-1));
        }
        public static void setS(ref Color aCol, float aSaturation) {
            setHsl(ref aCol, aCol.getH(), aSaturation, aCol.getL());
        }
        public static float getL(this Color aCol) {
            float max = Mathf.Max(aCol.r, aCol.g, aCol.b);
            float min = Mathf.Min(aCol.r, aCol.g, aCol.b);
            return (max + min)/2f;
        }
        public static void setL(ref Color aCol, float aLightness) {
            setHsl(ref aCol, aCol.getH(), aCol.getS(), aLightness);
        }

        public static float getY(this Color aCol) {
            return RGB2YDbDr[0,0]*aCol.r + RGB2YDbDr[0,1]*aCol.g + RGB2YDbDr[0,2]*aCol.b;
        }
        public static float getDb(this Color aCol) {
            return RGB2YDbDr[1,0]*aCol.r + RGB2YDbDr[1,1]*aCol.g + RGB2YDbDr[1,2]*aCol.b;
        }
        public static float getDr(this Color aCol) {
            return RGB2YDbDr[2,0]*aCol.r + RGB2YDbDr[2,1]*aCol.g + RGB2YDbDr[2,2]*aCol.b;
        }
        public static YDbDrColor getYDbDr(this Color aCol) {
            return new YDbDrColor(
                aCol.getY(),
                aCol.getDb(),
                aCol.getDr() );
        }

        /// <summary>
        /// Each channel is clamped to [0, 1] after the matrix product, and alpha is not touched.
        /// </summary>
        public static void setYDbDr(ref Color aCol, YDbDrColor aYuvCol) {
            // [0, 1] でクランプ
            aCol.r = Mathf.Clamp01(YDbDr2RGB[0,0]*aYuvCol.y + YDbDr2RGB[0,1]*aYuvCol.db + YDbDr2RGB[0,2]*aYuvCol.dr);
            aCol.g = Mathf.Clamp01(YDbDr2RGB[1,0]*aYuvCol.y + YDbDr2RGB[1,1]*aYuvCol.db + YDbDr2RGB[1,2]*aYuvCol.dr);
            aCol.b = Mathf.Clamp01(YDbDr2RGB[2,0]*aYuvCol.y + YDbDr2RGB[2,1]*aYuvCol.db + YDbDr2RGB[2,2]*aYuvCol.dr);
        }
        public static void setYDbDr(ref Color aCol, float aY, float aDb, float aDr) {
            // [0, 1] でクランプ
            aCol.r = Mathf.Clamp01(YDbDr2RGB[0,0]*aY + YDbDr2RGB[0,1]*aDb + YDbDr2RGB[0,2]*aDr);
            aCol.g = Mathf.Clamp01(YDbDr2RGB[1,0]*aY + YDbDr2RGB[1,1]*aDb + YDbDr2RGB[1,2]*aDr);
            aCol.b = Mathf.Clamp01(YDbDr2RGB[2,0]*aY + YDbDr2RGB[2,1]*aDb + YDbDr2RGB[2,2]*aDr);
        }
        public static void setY(ref Color aCol, float aY) {
            // Db and Dr are read from the current colour before it is rewritten, so only Y
            // changes, apart from clamping.
            setYDbDr(ref aCol, aY, aCol.getDb(), aCol.getDr());
        }
        public static void setDb(ref Color aCol, float aDb) {
            setYDbDr(ref aCol, aCol.getY(), aDb, aCol.getDr());
        }
        public static void setDr(ref Color aCol, float aDr) {
            setYDbDr(ref aCol, aCol.getY(), aCol.getDb(), aDr);
        }

        /// <summary>
        /// <see cref="FpComp"/>の実数個々の比較を使って、それぞれの<see href="http://docs.unity3d.com/ScriptReference/Color-r.html">float</see>の比較を行います。
        /// </summary>
        /// <param name="aCol"><see href="http://docs.unity3d.com/ScriptReference/Color.html">Color</see>の被演算子左</param>
        /// <param name="aColor"><see href="http://docs.unity3d.com/ScriptReference/Color.html">Color</see>の被演算子右</param>
        /// <returns>aCol と aColor の R/G/B/A の値が全て等価である場合のみ true、それ以外は false を返します。</returns>
        public static bool EQ(this Color aCol, Color aColor) {
            // The comparison stops at the first channel that differs, in r, g, b, a order.
            return FpComp.EQ(aCol.r, aColor.r)
                && FpComp.EQ(aCol.g, aColor.g)
                && FpComp.EQ(aCol.b, aColor.b)
                && FpComp.EQ(aCol.a, aColor.a);
        }

        /// <summary>
        /// <see cref="FpComp"/>の実数個々の比較を使って、それぞれの<see href="http://docs.unity3d.com/ScriptReference/Color-r.html">float</see>の比較を行います。
        /// </summary>
        /// <param name="aCol"><see href="http://docs.unity3d.com/ScriptReference/Color.html">Color</see>の被演算子左</param>
        /// <param name="aColor"><see href="http://docs.unity3d.com/ScriptReference/Color.html">Color</see>の被演算子右</param>
        /// <param name="aUlps"><see cref="FpComp"/>の比較で用いるUlps閾値</param>
        /// <returns>aCol と aColor の R/G/B/A の値が全て等価である場合のみ true、それ以外は false を返します。</returns>
        public static bool EQ(this Color aCol, Color aColor, int aUlps) {
            // FpComp.EQ checks aUlps on the first call, so any aUlps at or below 0, or at or above
            // 0x400000, throws ArgumentOutOfRangeException.
            return FpComp.EQ(aCol.r, aColor.r, aUlps)
                && FpComp.EQ(aCol.g, aColor.g, aUlps)
                && FpComp.EQ(aCol.b, aColor.b, aUlps)
                && FpComp.EQ(aCol.a, aColor.a, aUlps);
        }
    }
}
