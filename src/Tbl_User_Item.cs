/// <summary>
/// A row of tbl_user_item: something the player owns (a dog, a piece of furniture, a collection piece).
/// For dogs, item_id is the kind, state03 tells dogs of one kind apart and state07 above 0 means the
/// skill is unlocked. For collection pieces, state01 is the number owned and state02 the colour.
/// </summary>
public class Tbl_User_Item
{
	public int id { get; set; }
	public int category { get; set; }
	public int item_id { get; set; }
	public int use_flag { get; set; }
	public string name { get; set; }
	public int state01 { get; set; }
	public int state02 { get; set; }
	public int state03 { get; set; }
	public int state07 { get; set; }
	/// <summary>Unix seconds of the last use of a dog's skill; 0 when never used.</summary>
	public long skill_time { get; set; }
}
