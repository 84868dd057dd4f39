/*
 * LINQ-style helpers. Consume, ForEach, MaxBy, MinBy, ToHashSet, ToILookIDict and _AddRange walk
 * the source at once. Prepend, both Concat overloads, DistinctBy and Pipe return deferred
 * sequences. DistinctBy and Pipe check their arguments in a public method and then hand off to a
 * private iterator, so null arguments throw at the call instead of at first enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.Extensions
{
	/// <summary>
	/// A collection of extensions that emulate functions in LINQ.
	/// </summary>
	public static class Extensions_Linq
	{
		/// <summary>
		/// Enumerates and discards every element, so deferred side effects such as Pipe's action
		/// run.
		/// </summary>
		public static void Consume<T>(this IEnumerable<T> source)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			foreach (var x in source) { }
		}
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (action == null) throw new ArgumentNullException(nameof(action));
			foreach (var x in source)
				action(x);
		}
		public static void ForEach<T>(this IEnumerable<T> source, Action<T, int> action)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (action == null) throw new ArgumentNullException(nameof(action));
			// The index starts at 0 and counts each element passed to the action.
			int i = 0;
			foreach (var x in source)
				action(x, i++);
		}
		public static IEnumerable<TSource> Prepend<TSource>(this IEnumerable<TSource> source, TSource value)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			// This is deferred: value comes first, then the source, read only when enumerated.
			return Enumerable.Repeat(value, 1).Concat(source);
		}
		public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
		{
			return source.MaxBy(selector, null);
		}
		public static TSource MaxBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (selector == null) throw new ArgumentNullException(nameof(selector));

			// A null comparer falls back to the default comparer for TKey.
			comparer = comparer ?? Comparer<TKey>.Default;

			using (var sourceIterator = source.GetEnumerator())
			{
				// An empty source throws instead of returning a default value.
				if (!sourceIterator.MoveNext())
				{
					throw new InvalidOperationException("Sequence contains no elements");
				}
				var max = sourceIterator.Current;
				var maxKey = selector(max);
				while (sourceIterator.MoveNext())
				{
					var candidate = sourceIterator.Current;
					var candidateProjected = selector(candidate);
					// Because the comparison is strict, ties keep the earlier element: for keys 3,
					// 5, 5 the first element with key 5 is returned. The selector runs once per
					// element.
					if (comparer.Compare(candidateProjected, maxKey) > 0)
					{
						max = candidate;
						maxKey = candidateProjected;
					}
				}
				return max;
			}
		}
		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			return source.DistinctBy(keySelector, null);
		}

		public static IEnumerable<TSource> DistinctBy<TSource, TKey>
			(this IEnumerable<TSource> source,
			 Func<TSource, TKey> keySelector,
			 IEqualityComparer<TKey> comparer)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (keySelector == null) throw new ArgumentNullException(nameof(keySelector));
			// The arguments are checked here, eagerly; DistinctByImpl runs only when its result is
			// enumerated.
			return DistinctByImpl(source, keySelector, comparer);
		}
		private static IEnumerable<TSource> DistinctByImpl<TSource, TKey>
			(IEnumerable<TSource> source,
			 Func<TSource, TKey> keySelector,
			 IEqualityComparer<TKey> comparer)
		{
			var knownKeys = new HashSet<TKey>(comparer);
			foreach (var element in source)
			{
				// HashSet.Add returns false for keys already seen, so the first element for each
				// key is yielded and source order is kept. For keys a, b, a, the first two
				// elements are yielded.
				if (knownKeys.Add(keySelector(element)))
				{
					yield return element;
				}
			}
		}
		public static IEnumerable<T> Pipe<T>(this IEnumerable<T> source, Action<T> action)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (action == null) throw new ArgumentNullException(nameof(action));
			return PipeImpl<T>(source, action);
		}

		private static IEnumerable<T> PipeImpl<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (var element in source)
			{
				// The action runs as each element is pulled, before it is yielded. Each new
				// enumeration runs it again.
				action(element);
				yield return element;
			}
		}
		public static IEnumerable<T> Concat<T>(this T head, IEnumerable<T> tail)
		{
			if (tail == null) throw new ArgumentNullException(nameof(tail));
			// Yields head first, then the tail.
			return tail.Prepend(head);
		}
		public static IEnumerable<T> Concat<T>(this IEnumerable<T> head, T tail)
		{
			if (head == null) throw new ArgumentNullException(nameof(head));
			return head.Concat(Enumerable.Repeat(tail, 1));
		}
		public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source)
		{
			return source.ToHashSet(null);
		}
		public static HashSet<TSource> ToHashSet<TSource>(this IEnumerable<TSource> source, IEqualityComparer<TSource> comparer)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));

			// A null comparer gives the default equality for TSource.
			return new HashSet<TSource>(source, comparer);
		}
		public static IDictionary<TKey, System.Collections.Generic.List<TValue>> ToILookIDict<TKey, TValue>(this IEnumerable<TValue> source,
												Func<TValue, TKey> keySelector,
												IEqualityComparer<TKey> keyComparer = null)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			var dictionary = new Dictionary<TKey, System.Collections.Generic.List<TValue>>(keyComparer ?? EqualityComparer<TKey>.Default);
			foreach (var element in source)
			{
				var key = keySelector(element);
				// Each key gets one list, and elements keep source order within it. For values 1,
				// 2, 3 keyed by oddness, the result is {true: [1, 3], false: [2]}.
				if (!dictionary.ContainsKey(key)) dictionary[key] = new System.Collections.Generic.List<TValue>();
				dictionary[key].Add(element);
			}
			return dictionary;
		}

		public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector)
		{
			return source.MinBy(selector, null);
		}
		public static TSource MinBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> selector, IComparer<TKey> comparer)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));
			if (selector == null) throw new ArgumentNullException(nameof(selector));

			comparer = comparer ?? Comparer<TKey>.Default;

			using (var sourceIterator = source.GetEnumerator())
			{
				if (!sourceIterator.MoveNext())
				{
					throw new InvalidOperationException("Sequence contains no elements");
				}
				var min = sourceIterator.Current;
				var minKey = selector(min);
				while (sourceIterator.MoveNext())
				{
					var candidate = sourceIterator.Current;
					var candidateProjected = selector(candidate);
					// The comparison is strict, so the earliest element with the smallest key
					// wins, just as ties do in MaxBy.
					if (comparer.Compare(candidateProjected, minKey) < 0)
					{
						min = candidate;
						minKey = candidateProjected;
					}
				}
				return min;
			}
		}
		public static void _AddRange<TSource>(this IList<TSource> sourceList, IEnumerable<TSource> sourceObjects)
		{
			// Items are added one at a time in enumeration order through IList.Add.
			foreach (var item in sourceObjects)
				sourceList.Add(item);
		}
	}
}
