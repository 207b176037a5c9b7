/*
 * Integer axis-aligned rectangle given by two corners. Width and height are plain differences, so
 * (2,3,10,7) gives 8 by 4, and swapped corners give negative sizes.
 */
namespace ProceduralWorldGenerator
{
    public class Rectangle
    {
        public int x0;
        public int y0;
        public int x1;
        public int y1;

        public Rectangle(int x0, int y0, int x1, int y1)
        {
            this.x0 = x0;
            this.y0 = y0;
            this.x1 = x1;
            this.y1 = y1;
        }

        public int getWidth()
        {
            return x1 - x0;
        }

        public int getHeight()
        {
            return y1 - y0;
        }
    }
}
