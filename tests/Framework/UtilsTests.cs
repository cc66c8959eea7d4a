/*
 * Tests for the small static helpers: array removal, slicing, search, seeded shuffle and random
 * pick, list sorting and comparison, byte-size formatting, letter lookup and a modulo that never
 * goes negative. Each case pairs inputs with expected outputs and writes out the edges: an index
 * past the end, an empty array, a sort key that cannot be compared, a negative size and a zero
 * divisor. No engine is involved, so the class does not derive from EngineTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyroLio.Extentions;
using SyroLio.Utils;
using Xunit;

namespace FourCrush.Tests.Framework
{
    public sealed class UtilsTests
    {
        [Theory]
        [InlineData(0, new[] { 2, 3 })]
        [InlineData(1, new[] { 1, 3 })]
        [InlineData(7, new[] { 1, 2 })] // past the end: the last one goes
        public void RemoveAtShiftsAndShrinksInPlace(int index, int[] expected)
        {
            var array = new[] { 1, 2, 3 };
            // The ref overload replaces the array with a shorter one; an index past the end
            // removes the last element.
            ArrayUtils.RemoveAt(ref array, index);
            Assert.Equal(expected, array);
        }

        [Fact]
        public void ArrayHelpersKeepTheirDocumentedEdges()
        {
            var empty = new int[0];
            // An empty array has nothing to remove and throws an ArgumentException or one of its
            // subtypes.
            Assert.ThrowsAny<ArgumentException>(() => ArrayUtils.RemoveAt(ref empty, 0));
            var source = new[] { 1, 2, 3, 4, 5 };
            // The non-ref overload returns a new array, and source keeps its five elements, as
            // checked below.
            Assert.Equal(new[] { 1, 2, 4, 5 }, ArrayUtils.RemoveAt(source, 2));
            // Indexes 2 to 4 inclusive give 3, 4, 5.
            Assert.Equal(new[] { 3, 4, 5 }, ArrayUtils.SubArray(source, 2, 4));
            Assert.Equal(5, source.Length);
            Assert.Equal(2, ArrayUtils.IndexOf(source, 3));
            var a = Enumerable.Range(0, 20).ToArray();
            // Shuffle works in place and returns the same array; seed 7 gives the same order on a
            // fresh array, and the result still holds each of 0 to 19 once.
            Assert.Same(a, ArrayUtils.Shuffle(a, 7));
            Assert.Equal(a, ArrayUtils.Shuffle(Enumerable.Range(0, 20).ToArray(), 7));
            Assert.Equal(Enumerable.Range(0, 20), a.OrderBy(x => x));
            // Three hundred draws from three values are expected to hit each one; the query is
            // lazy and only runs inside the assertion.
            var draws = Enumerable.Range(0, 300).Select(_ => ArrayUtils.GetRandom(new[] { 0, 1, 2 }));
            Assert.Equal(new[] { 0, 1, 2 }, draws.Distinct().OrderBy(x => x));
        }

        [Fact]
        public void SortByAndSequenceEqual()
        {
            var list = new List<string> { "bb", "a", "ccc" };
            // Sorts the list in place by the key, here the string length.
            ArrayUtils.SortBy(list, s => s.Length);
            Assert.Equal(new[] { "a", "bb", "ccc" }, list);
            // Plain object keys cannot be compared, so the sort throws.
            Assert.Throws<Exception>(() => ArrayUtils.SortBy(list, s => new object()));
            Assert.True(ArrayUtils.SequenceEqual(new List<int> { 1, 2 }, new List<int> { 1, 2 }));
            Assert.False(ArrayUtils.SequenceEqual(new List<int> { 1, 2 }, new List<int> { 2, 1 }));
            Assert.False(ArrayUtils.SequenceEqual(new List<int> { 1 }, new List<int> { 1, 2 }));
            // A different order, a different length or a null list each count as unequal.
            Assert.False(ArrayUtils.SequenceEqual(new List<int> { 1 }, null));
        }

        /// <summary>
        /// 1536 bytes is 1.5 KB, which rounds to 2 KB with no decimals and shows 1.5 KB with one;
        /// anything below 1024 stays in bytes.
        /// </summary>
        [Theory]
        [InlineData(0, 0, "0 bytes")]
        [InlineData(1023, 0, "1023 bytes")]
        [InlineData(1536, 0, "2 KB")]
        [InlineData(1536, 1, "1.5 KB")]
        [InlineData(1048576, 0, "1 MB")]
        public void SizeSuffixPicksTheLargestUnit(long value, int decimals, string expected)
        {
            Assert.Equal(expected, ByteSizeUtils.SizeSuffix(value, decimals));
        }

        [Fact]
        public void SizeEdges()
        {
            // ToSize gives two decimals in the given unit: 1536 / 1024 = 1.50.
            Assert.Equal("1.50", ByteSizeUtils.ToSize(1536, ByteSizeUtils.SizeUnits.KB));
            Assert.Throws<ArgumentException>(() => ByteSizeUtils.SizeSuffix(-1));
        }

        [Theory]
        [InlineData(0, "A")]
        [InlineData(25, "Z")]
        [InlineData(26, "")]
        public void LetterOfIndex(int index, string letter)
        {
            Assert.Equal(letter, AlphabetUtils.GetLetter(index));
            Assert.Throws<IndexOutOfRangeException>(() => AlphabetUtils.GetLetter(-1));
        }

        [Theory]
        [InlineData(-1, 5, 4)]
        [InlineData(7, 5, 2)]
        [InlineData(-10, 5, 0)]
        public void ModIsNeverNegative(int index, int length, int expected)
        {
            Assert.Equal(expected, index.Mod(length));
            Assert.Throws<DivideByZeroException>(() => index.Mod(0));
        }
    }
}
