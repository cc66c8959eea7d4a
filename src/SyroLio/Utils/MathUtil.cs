namespace SyroLio.Utils
{
    public static class MathUtil
    {
        /// <summary>
        /// Both ends are included: (0, 2) gives 0, 1 or 2.
        /// </summary>
        public static int Random(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }
    }
}
