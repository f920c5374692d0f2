namespace BriteLix {
    /// <summary>
    /// A colour as luma Y and the two colour differences Db and Dr.
    /// </summary>
    public struct YDbDrColor {
        public float y;
        public float db;
        public float dr;

        public YDbDrColor(float aY, float aDb, float aDr) {
            y = aY;
            db = aDb;
            dr = aDr;
        }
    }
}
