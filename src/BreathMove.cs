using UnityEngine;

/// <summary>
/// Swells and shrinks the object around sclDef, each axis on its own sine wave.
/// </summary>
public class BreathMove : MonoBehaviour
{
	// 基準のスケール
	public Vector3 sclDef = Vector3.one;

	// 揺れ幅
	public Vector3 sclMoveRadius;

	// 揺れの速さ（ラジアン/秒）
	public Vector3 sclMoveSpeed;

	private float time;

	void Update()
	{
		time += Time.deltaTime;
		transform.localScale = new Vector3(
			sclDef.x + (float)System.Math.Sin(time * sclMoveSpeed.x) * sclMoveRadius.x,
			sclDef.y + (float)System.Math.Sin(time * sclMoveSpeed.y) * sclMoveRadius.y,
			sclDef.z + (float)System.Math.Sin(time * sclMoveSpeed.z) * sclMoveRadius.z);
	}
}
