using UnityEngine;

/// <summary>
/// One dog of the cage. Only the image naming is here so far; the cage's own members come with
/// the cage screen.
/// </summary>
public class CatManager : MonoBehaviour
{
	public enum FlipType
	{
		Default,
	}

	/// <summary>
	/// The sprite of dog catNo in its own atlas, for example "dog_3_1" for dog 3.
	/// </summary>
	public static string GetImageName(int catNo, FlipType flipType)
	{
		return "dog_" + catNo + "_1";
	}

	// 表示するわんこの画像
	public UISprite catSprite;

	// 表示するわんこの番号
	public int catNo = 1;

	// 歩く速さ（1秒の距離）
	public float walkSpeed = 200f;

	// 歩ける範囲
	private Rect wall;

	/// <summary>
	/// Shows the dog as it looks in the cage.
	/// </summary>
	public void ChangeCatCage()
	{
		catSprite.spriteName = GetImageName(catNo, FlipType.Default);
	}

	/// <summary>
	/// The area the dog walks in: halfWidth and halfHeight around (centerX, centerY).
	/// </summary>
	public void InitWall(float halfWidth, float halfHeight, int centerX, int centerY)
	{
		wall = new Rect(centerX - halfWidth, centerY - halfHeight, halfWidth * 2, halfHeight * 2);
	}

	/// <summary>
	/// Puts the dog back inside its area.
	/// </summary>
	public void CheckCollisionWall()
	{
		transform.localPosition = ClampToWall(transform.localPosition);
	}

	/// <summary>
	/// Walks to pos (inside the area); run doubles the speed.
	/// </summary>
	public void SetTouchVelocity(Vector3 pos, bool run)
	{
		pos = ClampToWall(pos);
		pos.z = transform.localPosition.z;
		float speed = run ? walkSpeed * 2 : walkSpeed;
		iTween.MoveTo(gameObject, iTween.Hash("position", pos, "islocal", true, "speed", speed, "easetype", iTween.EaseType.linear));
	}

	private Vector3 ClampToWall(Vector3 pos)
	{
		pos.x = Mathf.Clamp(pos.x, wall.x, wall.x + wall.width);
		pos.y = Mathf.Clamp(pos.y, wall.y, wall.y + wall.height);
		return pos;
	}
}
