namespace SyroLio.Extentions
{
    public static class MathfExtensions
    {
        /// <summary>
        /// Functions like int modulo, but returns positive results
        /// from negative inputs (given +length in val calculation).
        /// </summary>
        /// <param name="length">Always positive.</param>
        public static int Mod(this int index, int length)
        {
            // Example: -1.Mod(5) gives -1 % 5 = -1, plus 5 = 4, then 4 % 5 = 4. A zero length
            // throws.
            return (index % length + length) % length;
        }
    }
}
