/*
 * Holds a pair of float coordinates as a mutable value type.
 */
namespace WormTD
{
    public struct bPointF
    {
        public float X;
        public float Y;

        /// <summary>
        /// Stores both values unchanged.
        /// </summary>
        public bPointF(float x, float y)
        {
            this.X = x;
            this.Y = y;
        }
    }
}
