/// <summary>
/// A row of tbl_data_int: one saved number, its Id the place of the value in the saving class's index enum.
/// </summary>
public class Tbl_Data_Int
{
	public int Id { get; set; }
	public int Data { get; set; }
}
