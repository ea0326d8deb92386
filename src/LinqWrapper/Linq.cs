/*
 * Forwards common LINQ calls to Enumerable, so results, deferred running and exceptions are those
 * of System.Linq.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LinqWrapper
{
	/// <summary>
	/// System.Linq の呼び口を一か所にまとめたもの(静的呼び出しでも拡張メソッドでも使える)
	/// </summary>
	public static class Linq
	{
		public static bool Any<T>(this IEnumerable<T> source)
		{
			return Enumerable.Any(source);
		}

		public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.Where(source, predicate);
		}

		/// <summary>
		/// The sort is stable and runs only when the result is enumerated.
		/// </summary>
		public static IOrderedEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
		{
			return Enumerable.OrderBy(source, key);
		}

		public static IOrderedEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> key)
		{
			return Enumerable.OrderByDescending(source, key);
		}

		/// <summary>
		/// Throws InvalidOperationException on an empty sequence.
		/// </summary>
		public static T First<T>(this IEnumerable<T> source)
		{
			return Enumerable.First(source);
		}

		/// <summary>
		/// Returns default(T), which is null for reference types, when nothing matches.
		/// </summary>
		public static T FirstOrDefault<T>(this IEnumerable<T> source, Func<T, bool> predicate)
		{
			return Enumerable.FirstOrDefault(source, predicate);
		}

		public static int Count<T>(this IEnumerable<T> source)
		{
			return Enumerable.Count(source);
		}

		public static T[] ToArray<T>(this IEnumerable<T> source)
		{
			return Enumerable.ToArray(source);
		}

		public static List<T> ToList<T>(this IEnumerable<T> source)
		{
			return Enumerable.ToList(source);
		}
	}
}
