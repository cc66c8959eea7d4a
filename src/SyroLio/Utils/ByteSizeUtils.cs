/*
 * Formats byte counts as text, either in a chosen unit or in the largest unit that fits.
 */
using System;

namespace SyroLio.Utils
{
    public static class ByteSizeUtils
    {
        public enum SizeUnits
        {
            Byte, KB, MB, GB, TB, PB, EB, ZB, YB
        }

        /// <summary>
        /// Divides by 1024 raised to the unit's enum position; for example, 1048576 in MB gives
        /// "1.00".
        /// </summary>
        public static string ToSize(Int64 value, SizeUnits unit)
        {
            return (value / Math.Pow(1024, (Int64)unit)).ToString("0.00");
        }

        static readonly string[] SizeSuffixes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// The unit index is the base-1024 logarithm rounded down, and 0 bytes maps to index 0.
        /// Example: 1536 gives index 1 and a size of 1.5, shown as "2 KB" with no decimal places or
        /// "1.5 KB" with one.
        /// </summary>
        public static string SizeSuffix(Int64 value, int decimalPlaces = 0)
        {
            if (value < 0) { throw new ArgumentException("Bytes should not be negative", "value"); }

            var i = (int)Math.Max(0, Math.Log(value, 1024));
            var size = Math.Round(value / Math.Pow(1024, i), decimalPlaces);
            return string.Format("{0} {1}", size, SizeSuffixes[i]);
        }
    }
}
