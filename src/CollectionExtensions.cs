using System.Collections.Generic;

/// <summary>
/// Small helpers over sequences.
/// </summary>
public static class CollectionExtensions
{
	/// <summary>
	/// Each item with its 0-based position: foreach (var (item, index) in list.WithIndex()).
	/// </summary>
	public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source)
	{
		int index = 0;
		foreach(T item in source)
		{
			yield return (item, index++);
		}
	}
}
