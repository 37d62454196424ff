using System;
using System.Globalization;

namespace EvdeVex.Common.Utilitys
{
    /// <summary>
    /// Converts a colour between the device's integer (0xAARRGGBB) and the "#AARRGGBB" text that
    /// the views parse.
    /// </summary>
    public static class ColorHelper
    {
        public static string ConvertFromInt(int color)
        {
            return "#" + ((uint)color).ToString("X8");
        }

        public static int ConvertFromString(string color)
        {
            return (int)uint.Parse(color.TrimStart('#'), NumberStyles.HexNumber);
        }

        /// <summary>
        /// Opaque colour from its components, in the same 0xAARRGGBB form as ConvertFromString.
        /// </summary>
        public static int ConvertFromRGB(int red, int green, int blue)
        {
            return (int)(0xFF000000u | (uint)((red & 0xFF) << 16 | (green & 0xFF) << 8 | (blue & 0xFF)));
        }
    }
}
