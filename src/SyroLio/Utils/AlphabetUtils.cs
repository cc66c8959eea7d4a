/*
 * Maps a zero-based index to an uppercase Latin letter, returned as a string.
 */
namespace SyroLio.Utils
{
    public static class AlphabetUtils
    {
        private static readonly char[] AlphabetArray;

        /// <summary>
        /// Index 0 gives "A" and 25 gives "Z"; 26 and above give an empty string.
        /// </summary>
        public static string GetLetter(int index)
        {
            string ret = string.Empty;
            if (index < AlphabetArray.Length)
            {
                ret = AlphabetArray[index].ToString();
            }
            return ret;
        }

        static AlphabetUtils()
        {
            AlphabetArray = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
        }
    }
}
