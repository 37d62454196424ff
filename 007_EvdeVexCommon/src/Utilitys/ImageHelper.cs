/*
 * Prepares background images: GetThumbnail scales a decoded image and re-encodes it as JPEG, and
 * JpegToYUV turns JPEG bytes into a raw YV12 buffer. The two methods share no state.
 */
using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// 底图图片处理：缩略图（JPEG）与 JPEG 转 YV12
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 按宽度 width 等比缩放，编码为 JPEG
        /// </summary>
        public static byte[] GetThumbnail(BitmapImage bitmap, int width)
        {
            // The same factor is used on both axes, so a 1920x1080 image asked for width 320 is
            // scaled by 1/6 and becomes 320x180.
            double scale = (double)width / bitmap.PixelWidth;
            BitmapSource thumbnail = new TransformedBitmap(bitmap, new ScaleTransform(scale, scale));
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(thumbnail));
            using (MemoryStream stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 解码 JPEG，宽高向下取偶数，输出 YV12：Y 平面，随后 V、U 平面（各为宽高一半）
        /// </summary>
        public static byte[] JpegToYUV(byte[] jpeg)
        {
            BitmapSource source = BitmapFrame.Create(new MemoryStream(jpeg), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            // Converting to Bgra32 fixes each pixel's bytes as B, G, R, A, whatever the JPEG's own
            // format is.
            source = new FormatConvertedBitmap(source, PixelFormats.Bgra32, null, 0);
            // Clearing the low bit rounds down to an even number, so 101 becomes 100; each 2x2
            // block is then complete and each chroma plane is exactly a quarter of the Y plane.
            int width = source.PixelWidth & ~1;
            int height = source.PixelHeight & ~1;
            // The copy buffer uses the full pixel width and height, so a dropped odd column or row
            // is copied but never read.
            int stride = source.PixelWidth * 4;
            byte[] pixels = new byte[stride * source.PixelHeight];
            source.CopyPixels(pixels, stride, 0);

            // For 100x50 the Y plane takes 5000 bytes, V starts at 5000, U at 6250, and the total
            // is 7500.
            byte[] yuv = new byte[width * height * 3 / 2];
            int vOffset = width * height;
            int uOffset = vOffset + width * height / 4;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int p = y * stride + x * 4;
                    int b = pixels[p], g = pixels[p + 1], r = pixels[p + 2];
                    // For white (255, 255, 255) this gives Y = 235, and V and U both come out at
                    // 128.
                    yuv[y * width + x] = Clamp(((66 * r + 129 * g + 25 * b + 128) >> 8) + 16);
                    // Chroma is taken from the top-left pixel of each 2x2 block, not from an
                    // average of the four.
                    if (y % 2 == 0 && x % 2 == 0)
                    {
                        int c = (y / 2) * (width / 2) + x / 2;
                        yuv[vOffset + c] = Clamp(((112 * r - 94 * g - 18 * b + 128) >> 8) + 128);
                        yuv[uOffset + c] = Clamp(((-38 * r - 74 * g + 112 * b + 128) >> 8) + 128);
                    }
                }
            }
            return yuv;
        }

        private static byte Clamp(int value)
        {
            return (byte)Math.Max(0, Math.Min(255, value));
        }
    }
}
