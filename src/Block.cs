using UnityEngine;

/// <summary>
/// A cell of the older bingo card. The stage, battle and party screens read only its sound switch.
/// </summary>
public class Block : MonoBehaviour {

	// 効果音を鳴らさない
	public static bool muteFlag = false;
}
