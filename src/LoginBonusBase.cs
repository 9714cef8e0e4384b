/*
 * Holds references to one login bonus cell's icon, frame, check, filter and description label.
 */
using UnityEngine;

public class LoginBonusBase : MonoBehaviour {
	public UISprite icon;
	public UISprite frame;
	public UISprite check;
	public UISprite filter;
	public UILabel desLabel;
}
