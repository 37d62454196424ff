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
    }
}
