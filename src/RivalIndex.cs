/*
 * Holds the widgets of one rival row that RivalEventManager fills every frame.
 */
using UnityEngine;

public class RivalIndex : MonoBehaviour
{
	public UILabel stageNum;
	public UILabel userName;
	public UISprite buttonsprite;
	public UISprite avatarsprite;
	public new BoxCollider collider;
}
