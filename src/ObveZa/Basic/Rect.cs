using UnityEngine;

namespace ObveZa.Basic
{
	/// <summary>
	/// Rectクラスの定義
	/// </summary>
	public static class Rect
	{
		/// <summary>
			/// テンポラリー変数.
			/// </summary>
			public static UnityEngine.Rect temporary;
	}
}
