/*
 * Windows interop for reading the mouse cursor position in screen coordinates.
 */
using System.Runtime.InteropServices;

namespace EvdeVex.Common.Utilitys
{
    public static class Win32
    {
        /// <summary>
        /// Sequential layout keeps X then Y as two ints, matching the native POINT structure that
        /// GetCursorPos fills.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT point);
    }
}
