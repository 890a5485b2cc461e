/*
 * Integer X, Y point; the float constructor truncates toward zero, so -1.7 becomes -1 and 2.9
 * becomes 2.
 */
namespace dalvavia
{
    public class pointComp
    {
        public int X;
        public int Y;

        public pointComp(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        public pointComp(float x, float y)
        {
            this.X = (int)x;
            this.Y = (int)y;
        }

    }
}
