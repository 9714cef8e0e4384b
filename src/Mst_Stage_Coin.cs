/// <summary>
/// A row of mst_stage_coin: the coins a cleared stage gives for a number of stars, from stage_from on.
/// </summary>
public class Mst_Stage_Coin
{
	public int stage_from { get; set; }
	public int star { get; set; }
	public int coin { get; set; }
}
