using UnityEngine;

/// <summary>
/// スコア.
/// </summary>
public class Score : MonoBehaviour
{
	/// <summary>
	/// ナンバーラベル.
	/// </summary>
	public UILabel numberLabel;

	/// <summary>
	/// 現在の値.
	/// </summary>
	public int		currentValue;
	
	/// <summary>
	/// 作業用の値.
	/// </summary>
	private float	workValue;
	
	/// <summary>
	/// 初期化.
	/// </summary>
	private void Start()
	{
	}
	
	/// <summary>
	/// 更新.
	/// </summary>
	private void Update()
	{
		// 作業用の値を加算
		workValue += (currentValue - workValue) * 0.5f;
		// Each frame the shown value closes half of the remaining gap. For example, 0 to 100 goes
		// 50, 75, 87.5 and so on up to about 99.2, then snaps to 100. A decrease snaps down at
		// once.
		if (currentValue - 1 <= workValue)
		{
			workValue = currentValue;
		}
		// ナンバーラベルが設定されていれば
		if (numberLabel != null)
		{
			// ナンバーラベルに作業用の値を反映
			numberLabel.text = ((int)workValue).ToString();
		}
	}
}
