// Stand-in for the LinqTools library: the query helpers the code calls, handed on to System.Linq.
using System;
using System.Collections.Generic;

namespace LinqTools
{
    public static class Enumerable
    {
        public static bool Any<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.Any(source);

        public static List<TSource> ToList<TSource>(this IEnumerable<TSource> source) => System.Linq.Enumerable.ToList(source);

        public static int Count<TSource>(this IEnumerable<TSource> source, Func<TSource, bool> predicate) => System.Linq.Enumerable.Count(source, predicate);
    }
}
