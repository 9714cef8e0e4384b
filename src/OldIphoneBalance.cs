/*
 * Holds inspector values only, a target object, a position and a check Y value, with no behaviour.
 */
using UnityEngine;

public class OldIphoneBalance : MonoBehaviour {

	public Vector3 newPosition;		//修正位置
	public GameObject iPhoneBalanceObject;
	public float balancePosY;		//iPhone4s時の検証位置
}
