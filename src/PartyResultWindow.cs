using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The result of the old party battle: one row a place, filled as each player finishes.
/// </summary>
public class PartyResultWindow : MonoBehaviour
{
	public List<PartyResultIndex> indexList = new List<PartyResultIndex>();

	public void Open()
	{
		gameObject.SetActive(true);
	}
}
