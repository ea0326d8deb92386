/*
 * Extension methods that test whether a sequence is null, empty or has any element.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExtensionMethods
{
	public static class IIEnumerableExtention
	{
		public static bool IsAny<T>( this IEnumerable<T> enumerable )
		{
			return !IsNullOrEmpty( enumerable );
		}

		public static bool IsNullOrEmpty<T>( this IEnumerable<T> enumerable )
		{
			if( enumerable == null )
			{
				return true;
			}

			// For collections, Count answers without enumerating; any other sequence is started
			// through Any, which reads at most one element.
			var collection = enumerable as ICollection<T>;
			if( collection != null )
			{
				return collection.Count < 1;
			}

			return !enumerable.Any();
		}
	}
}
