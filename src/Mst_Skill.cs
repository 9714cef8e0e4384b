/// <summary>
/// A row of mst_skill: a dog skill (id from 1) and its cool time in seconds.
/// </summary>
public class Mst_Skill
{
	public int id { get; set; }
	public string description { get; set; }
	public string description_en { get; set; }
	public int cool_time { get; set; }
}
