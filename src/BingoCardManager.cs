/*
 * Mirrors the card's bingo and miss flags each frame into the open flags of its two effect
 * windows.
 */
using UnityEngine;

public class BingoCardManager : MonoBehaviour
{
    public int bingoCardNo;
    public int ranking;
    public bool bingoFlag;
    public bool missFlag;

    public MessageWindow bingo_effect;
    public MessageWindow miss_effect;
    
	void Update () 
    {
        bingo_effect.openFlag = bingoFlag;
        miss_effect.openFlag = missFlag;
    }
}
