/*
 * Turns rendered OSD text into packed device bitmaps. ToBitmap gives a resized GDI+ copy, and both
 * public packers go through Pack, which classifies each pixel by colour distance. The packers
 * differ only in bits per pixel and in whether the caller's array is passed by ref or out; either
 * way the array is replaced, not filled.
 */
using System.Drawing;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// OSD 文字图的位图转换：缩放为 System.Drawing.Bitmap；按前景色/背景色把每个像素归为最接近的一种，
    /// 打包为每像素 1 位（1 = 前景）或 2 位（1 = 前景，2 = 背景，透明背景时背景为 0），逐行、高位在前
    /// </summary>
    public static class TwoBitImageHelper
    {
        public static Bitmap ToBitmap(RenderTargetBitmap source, int width, int height)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                using (Bitmap full = new Bitmap(stream))
                {
                    // The resized copy is a separate bitmap, so both the PNG stream and the
                    // full-size bitmap can be disposed when this returns.
                    return new Bitmap(full, width, height);
                }
            }
        }

        public static void ToOneBinaryBitmap(BitmapSource source, ref byte[] bytes, string foreColor, string backColor, bool isTransBack)
        {
            bytes = Pack(source, 1, foreColor, backColor, isTransBack);
        }

        public static void ToTwoBinaryBitmap(BitmapSource source, out byte[] bytes, string foreColor, string backColor, bool isTransBack)
        {
            bytes = Pack(source, 2, foreColor, backColor, isTransBack);
        }

        private static byte[] Pack(BitmapSource source, int bits, string foreColor, string backColor, bool isTransBack)
        {
            System.Windows.Media.Color fore = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(foreColor);
            System.Windows.Media.Color back = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(backColor);
            BitmapSource bgra = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            int width = bgra.PixelWidth;
            int height = bgra.PixelHeight;
            byte[] pixels = new byte[width * height * 4];
            bgra.CopyPixels(pixels, width * 4, 0);

            int backValue = (bits == 2 && !isTransBack) ? 2 : 0;
            // The size is rounded up to whole bytes, with no padding at row ends, so 10x3 pixels
            // at 2 bits are 60 bits and take 8 bytes.
            byte[] result = new byte[(width * height * bits + 7) / 8];
            for (int i = 0; i < width * height; i++)
            {
                int p = i * 4;
                // Squared distance over all four channels, alpha included; a tie counts as
                // background because the comparison is strict.
                bool isFore = Distance(pixels, p, fore) < Distance(pixels, p, back);
                int value = isFore ? 1 : backValue;
                int bit = i * bits;
                // Pixel 0 takes the top bits: at 2 bits, pixel 1 has bit = 2 and a shift of 8 - 2
                // - 2 = 4. Widths of 1 and 2 divide 8, so a value never spans two bytes.
                result[bit / 8] |= (byte)(value << (8 - bits - bit % 8));
            }
            return result;
        }

        private static int Distance(byte[] pixels, int p, System.Windows.Media.Color color)
        {
            int b = pixels[p] - color.B, g = pixels[p + 1] - color.G, r = pixels[p + 2] - color.R, a = pixels[p + 3] - color.A;
            return b * b + g * g + r * r + a * a;
        }
    }
}
