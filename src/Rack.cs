using UnityEngine;

/// <summary>
/// One shelf of the collection: the same piece in its three colours.
/// </summary>
public class Rack : MonoBehaviour
{
	public CollectionObject item1;
	public CollectionObject item2;
	public CollectionObject item3;
}
