/*
 * Provides extension and helper methods for arrays and lists: removing, shuffling, slicing, random
 * picking, sorting by a key and pairwise comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Log;

namespace SyroLio.Utils
{
    public static class ArrayUtils
    {
        /// <summary>
        /// Shifts every element after index one place left, then shrinks the array by one, so the
        /// caller's variable ends up holding a new, shorter array. Example: {a, b, c} at index 1
        /// becomes {a, c}.
        /// </summary>
        public static void RemoveAt<T>(ref T[] array,int index)
        {
            for (int i = index;i < array.Length - 1; i++)
            {
                array[i] = array[i + 1];
            }

            Array.Resize(ref array, array.Length - 1);
        }

        public static int IndexOf(this Array array,object value)
        {
            return Array.IndexOf(array, value);
        }

        /// <summary>
        /// Fisher–Yates shuffle in place: each position i swaps with a random position from i to
        /// the end, since Next excludes its upper bound. Returns the same array for chaining.
        /// </summary>
        public static T[] Shuffle<T>(this T[] instance)
        {
            var rnd = new Random();
            for (int i = 0; i < instance.Length; i++)
            {
                var randomIndex = rnd.Next(i, instance.Length);
                var tmpItem = instance[randomIndex];
                instance[randomIndex] = instance[i];
                instance[i] = tmpItem;
            }
            return instance;
        }

        /// <summary>
        /// Same shuffle with a seeded generator, so a given seed and length always produce the same
        /// order.
        /// </summary>
        public static T[] Shuffle<T>(this T[] instance,int randomSeed)
        {
            var rnd = new Random(randomSeed);
            for (int i = 0; i < instance.Length; i++)
            {
                var randomIndex = rnd.Next(i, instance.Length);
                var tmpItem = instance[randomIndex];
                instance[randomIndex] = instance[i];
                instance[i] = tmpItem;
            }
            return instance;
        }

        public static T GetRandom<T>(this T[] instance)
        {
            return (T) instance.GetValue(MathUtil.Random(0, instance.Length - 1));
        }

        /// <summary>
        /// endIndex is inclusive: startIndex 1 with endIndex 3 copies three elements.
        /// </summary>
        public static T[] SubArray<T>(this T[] instance, int startIndex, int endIndex)
        {
            var items = new List<T>();
            for (int i = startIndex; i <= endIndex; i++)
            {
                items.Add(instance[i]);
            }

            return items.ToArray();
        }

        /// <summary>
        /// Leaves the input untouched and returns a new array without the element.
        /// </summary>
        public static T[] RemoveAt<T>(this T[] instance, int index)
        {
            var list = new List<T>(instance);
            list.RemoveAt(index);
            return list.ToArray();
        }

        /// <summary>
        /// Only checks that TKey implements IComparable; any other key type throws before sorting
        /// starts. Sorts the list in place, ascending by IComparable.CompareTo on the keys.
        /// </summary>
        public static void SortBy<TSource, TKey>(this List<TSource> source, Func<TSource, TKey> keySelector)
        {
            if (typeof(IComparable).IsAssignableFrom(typeof(TKey)))
            {
                source.Sort((x, y) =>
                {
                    return (keySelector(x) as IComparable).CompareTo(keySelector(y) as IComparable);
                });
            }
            else
            {
                throw new System.Exception("SortBy - sort by non-comparable type");
            }
        }

        /// <summary>
        /// Null lists or different lengths give false. Otherwise elements are compared pairwise
        /// with Equals, in order.
        /// </summary>
        public static bool SequenceEqual<TSource>(this List<TSource> source, List<TSource> target)
        {
            if (source == null || target == null || source.Count != target.Count)
            {
                return false;
            }

            for (int i = 0; i < source.Count; i++)
            {
                if (!source[i].Equals(target[i]))
                {
                    return false;
                }

            }

            return true;
        }

    }
}
