using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The atlases of the dog images (one per dog, in dog-number order) and of the shop's furniture.
/// </summary>
public class CatAtlasList : MonoBehaviour
{
	public List<UIAtlas> catAtlas = new List<UIAtlas>();

	public UIAtlas shopAtlas;

	/// <summary>
	/// The atlas of dog catNo (from 1); null when the list has none for it.
	/// </summary>
	public UIAtlas GetAtlas(int catNo)
	{
		if(catNo < 1 || catNo > catAtlas.Count)
		{
			return null;
		}
		return catAtlas[catNo - 1];
	}
}
