/*
 * Wraps every '^' in a [#FFFFFF] tag and a closing [#] tag.
 */
using UnityEngine;

namespace BriteLix {
    public static class StringExtension {
        public static string FixCoinGlyphColor(this string aStr) {
            return aStr.Replace("^", "[#FFFFFF]^[#]");
        }
    }
}
