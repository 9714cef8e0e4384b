/*
 * Keeps a bingo card's effect windows in step with its flags: each frame the bingo window's open
 * state follows bingoFlag, and CloseMissEffect clears missFlag.
 */
using UnityEngine;

public class NewPartyBattleBingoCardManager : MonoBehaviour
{
		#region Fields
		//==============================
		//public
		//==============================
		public int bingoCardNo;
		public int ranking;

		public bool bingoFlag;

		public bool missFlag;

		public MessageWindow bingo_effect, miss_effect;
		#endregion

		#region Unity methods
		void Update ()
		{
				if (bingo_effect.openFlag != bingoFlag) {
						bingo_effect.openFlag = bingoFlag;
				}
		}

		void CloseMissEffect ()
		{
				missFlag = false;
		}
		#endregion
}
