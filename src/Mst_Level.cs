/// <summary>
/// A row of mst_level: the total stars that reach a level and the reward for reaching it.
/// </summary>
public class Mst_Level
{
	public int level { get; set; }
	public int star { get; set; }
	public int item_type { get; set; }
	public int item_num { get; set; }
}
