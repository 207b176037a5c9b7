// Stand-in for the WriteableBitmapEx package, which the NuGet registry here does not serve.
// It holds only the two members that the program calls, in the namespace the package uses.

namespace System.Windows.Media.Imaging
{
    public static class BitmapFactory
    {
        /// <summary>
        /// Makes a blank bitmap at 96 dpi, 32 bits a pixel in B, G, R, A byte order.
        /// </summary>
        public static WriteableBitmap New(int pixelWidth, int pixelHeight)
        {
            return new WriteableBitmap(pixelWidth, pixelHeight, 96, 96, PixelFormats.Bgra32, null);
        }

        public static void SetPixel(this WriteableBitmap bitmap, int x, int y, Color color)
        {
            byte[] pixel = { color.B, color.G, color.R, color.A };
            bitmap.WritePixels(new Int32Rect(x, y, 1, 1), pixel, 4, 0);
        }
    }
}
