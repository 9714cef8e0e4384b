/// <summary>
/// A row of tbl_data_str: one saved text, its Id the place of the value in the saving class's index enum.
/// </summary>
public class Tbl_Data_Str
{
	public int Id { get; set; }
	public string Data { get; set; }
}
