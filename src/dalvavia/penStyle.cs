/*
 * Describes a pen as R, V, B colour components, an A value and a size; constructors without A
 * leave it at its default of 1, and the size-only constructor sets the colour to 255, 255, 255.
 */
namespace dalvavia
{
    public class penStyle
    {
        public int R;
        public int V;
        public int B;
        public int A = 1;

        public int size;

        public penStyle(int R, int V, int B, int A, int size)
        {
            this.R = R;
            this.V = V;
            this.B = B;
            this.A = A;
            this.size = size;
        }

        public penStyle(int R, int V, int B, int size)
        {
            this.R = R;
            this.V = V;
            this.B = B;
            this.size = size;
        }

        public penStyle(int size)
        {
            this.R = 255;
            this.V = 255;
            this.B = 255;
            this.size = size;
        }
    }
}
