/*
 * Wraps a long-keyed Dictionary in a read-only view with lookup, count, key test, values and
 * enumeration. Data stores the given dictionary in one static instance per T and returns it, so
 * every view of the same T reads whichever dictionary was passed to Data last.
 */
using System.Collections;
using System.Collections.Generic;

public class ReadonlyDictionary<T> : IEnumerable, IEnumerable<KeyValuePair<long, T>>
{
	ReadonlyDictionary ()
	{
	}
	Dictionary<long, T> datas;

	static ReadonlyDictionary<T> s_instance = new ReadonlyDictionary<T>();

	IEnumerator IEnumerable.GetEnumerator ()
	{
		return GetEnumerator ();
	}

	public static ReadonlyDictionary<T> Data (Dictionary<long, T> datas)
	{
		s_instance.datas = datas;
		return s_instance;
	}

	public T this [long key] {
		get {
			return datas [key];
		}
	}

	public int Count
	{
		get {
			return this.datas.Count;
		}
	}

	public bool ContainsKey (long key)
	{
		return this.datas.ContainsKey (key);
	}

	public IEnumerable<T> Values
	{
		get {
			return this.datas.Values;
		}
	}

	public IEnumerator<KeyValuePair<long, T>> GetEnumerator ()
	{
		foreach (var data in this.datas) {
			yield return data;
		}
	}
}
