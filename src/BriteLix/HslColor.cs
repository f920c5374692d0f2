namespace BriteLix {
    /// <summary>
    /// A colour as hue (degrees, NaN for a grey), saturation and lightness (0 to 1).
    /// </summary>
    public struct HslColor {
        public float h;
        public float s;
        public float l;

        public HslColor(float aH, float aS, float aL) {
            h = aH;
            s = aS;
            l = aL;
        }
    }
}
