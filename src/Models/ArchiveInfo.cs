namespace DIAR_2.Models
{
	/// <summary>
	/// Archive fill of the device: Size records fit, Busy of them are stored.
	/// </summary>
	public class ArchiveInfo
	{
		public int Size { get; set; }
		public int Busy { get; set; }
	}
}
