using UnityEngine;

/// <summary>
/// The store product a shop row sells.
/// </summary>
public class BuyButtonController : MonoBehaviour
{
	public string productIdentifier;
}
