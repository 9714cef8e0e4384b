/// <summary>
/// A row of tbl_stage: the stars of one stage (stage_no from 1) of one world (mode).
/// </summary>
public class Tbl_Stage
{
	public int mode { get; set; }
	public int stage_no { get; set; }
	public int star { get; set; }
}
