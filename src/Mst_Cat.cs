/// <summary>
/// A row of mst_cat: one kind of dog. stage_no is the stage that brings it (-2: sold for money).
/// </summary>
public class Mst_Cat
{
	public int image_id { get; set; }
	public int stage_no { get; set; }
	public int skill_id { get; set; }
	public int skill_score_id { get; set; }
	public string description { get; set; }
	public string description_en { get; set; }
}
