// Stand-in for LibUsbDotNet (not served by the registry): the finder, endpoint ids and error codes.
namespace LibUsbDotNet.Main
{
	public class UsbDeviceFinder
	{
		public int Vid { get; }
		public int Pid { get; }

		public UsbDeviceFinder(int vid, int pid)
		{
			Vid = vid;
			Pid = pid;
		}
	}

	public enum WriteEndpointID { Ep01 }

	public enum ReadEndpointID { Ep02 }

	public enum ErrorCode { None, IoTimedOut }
}
