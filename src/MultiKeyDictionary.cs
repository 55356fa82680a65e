/*
 * Nested dictionary whose indexer adds an empty inner dictionary for an unseen outer key, so reads
 * through it never return null.
 */
using UnityEngine;
using System.Collections.Generic; //List

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
	public new Dictionary<T2, T3> this[T1 key]
	{
		get
		{
			if (!ContainsKey(key))
			{
				Add(key, new Dictionary<T2, T3>());
			}
			
			Dictionary<T2, T3> obj;
			TryGetValue(key, out obj);
			return obj;
		}
	}
	
	public bool ContainsKey(T1 key1, T2 key2)
	{
		Dictionary<T2, T3> d;
		// Unlike the indexer, a missing key1 leaves d null here and adds nothing.
		TryGetValue(key1, out d);
		
		if (d == null)
		{
			return false;
		}
		
		return d.ContainsKey(key2);
	}
}
