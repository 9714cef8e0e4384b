/// <summary>
/// The third reel: the centre reel's symbol table and stop windows under the right reel's name
/// (ReelRight.Mode is ReelCenter.Mode).
/// </summary>
public class ReelRight : ReelCenter
{
}
