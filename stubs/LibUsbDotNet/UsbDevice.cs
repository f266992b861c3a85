// Stand-in for LibUsbDotNet (not served by the registry): a bus that holds one simulated meter.
using System;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;

namespace LibUsbDotNet
{
	public class UsbDevice
	{
		private readonly SimulatedMeter meter;

		private UsbDevice(SimulatedMeter meter)
		{
			this.meter = meter;
		}

		/// <summary>
		/// Opens the device with the finder's VID and PID; null when none is on the bus.
		/// </summary>
		public static UsbDevice OpenUsbDevice(UsbDeviceFinder finder) =>
			finder.Vid == SimulatedMeter.VendorId && finder.Pid == SimulatedMeter.ProductId
				? new UsbDevice(SimulatedMeter.OnBus) : null;

		/// <summary>
		/// Releases the library; replies not read by then are dropped.
		/// </summary>
		public static void Exit() => SimulatedMeter.OnBus.Replies.Clear();

		/// <summary>
		/// Closes the device; replies not read by then are dropped.
		/// </summary>
		public void Close() => meter.Replies.Clear();

		public UsbEndpoint OpenEndpointWriter(WriteEndpointID id) => new UsbEndpoint(meter);
		public UsbEndpoint OpenEndpointReader(ReadEndpointID id) => new UsbEndpoint(meter);
	}

	public class UsbEndpoint
	{
		private readonly SimulatedMeter meter;

		internal UsbEndpoint(SimulatedMeter meter)
		{
			this.meter = meter;
		}

		/// <summary>
		/// Hands the frame to the meter, which queues its reply.
		/// </summary>
		public ErrorCode Write(byte[] buffer, int timeout, out int count)
		{
			meter.Receive(buffer);
			count = buffer.Length;
			return ErrorCode.None;
		}

		/// <summary>
		/// Takes the oldest reply, cut to the buffer; with none waiting, 0 bytes and IoTimedOut.
		/// </summary>
		public ErrorCode Read(byte[] buffer, int timeout, out int count)
		{
			count = 0;
			if (meter.Replies.Count == 0)
				return ErrorCode.IoTimedOut;
			var reply = meter.Replies.Dequeue();
			count = Math.Min(reply.Length, buffer.Length);
			Array.Copy(reply, buffer, count);
			return ErrorCode.None;
		}
	}
}
