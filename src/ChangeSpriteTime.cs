/*
 * Steps the target sprite through spriteNameList every changeTime seconds, wrapping to the start;
 * the first change lands on index 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChangeSpriteTime : MonoBehaviour
{
	public UISprite target;
	public float changeTime;
	public List<string> spriteNameList;
	private float Timer;
	private int spriteNum;

	void Update () 
	{
		Timer += Time.deltaTime;
		if ( Timer >= changeTime )
		{
			Timer = 0f;
			++spriteNum;
			if ( spriteNum >= spriteNameList.Count )
			{
				spriteNum = 0;
			}

			target.spriteName = spriteNameList[spriteNum];
		}
	}
}
