/// <summary>
/// A row of tbl_device_id: the device id kept apart from the save (row 1 only).
/// </summary>
public class tbl_device_id
{
	public int id { get; set; }
	public string device_id { get; set; }
}
