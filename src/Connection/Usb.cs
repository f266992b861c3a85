using System;
using LibUsbDotNet;
using LibUsbDotNet.LibUsb;
using LibUsbDotNet.Main;

namespace DIAR_2.Connection
{
	internal class Usb : ISerialConnnection
	{
		public ConnectStatus ConnectStatus;
		public string Text;
		public int VID;
		public int PID;

		/// <summary>
		/// Static, so every Usb instance shares one opened device and finder.
		/// </summary>
		public static UsbDevice MyUsbDevice;
		
		public static UsbDeviceFinder MyUsbFinder;

		/// <summary>
		/// Single 64-byte receive buffer; longer replies are cut to 64 bytes.
		/// </summary>
		byte[] RxBuf = new byte[64];

		public Usb(int vid, int pid)
		{
			VID = vid;
			PID = pid;
			MyUsbFinder = new UsbDeviceFinder(VID, PID);
		}

		ErrorCode ec = ErrorCode.None;

		public void Connect()
		{
			try
			{
				// Find and open the usb device.
				MyUsbDevice = UsbDevice.OpenUsbDevice(MyUsbFinder);  // мой USB-HID

				// If the device is open and ready
				if (MyUsbDevice != null)
				{
					Text = "Нашлось!";
					ConnectStatus = ConnectStatus.Connected;
				}
				else
					ConnectStatus = ConnectStatus.Disconnected;
			}
			catch (Exception)
			{
				Text = "Не получилось";
				ConnectStatus = ConnectStatus.Disconnected;
			}
		}
		public void Disconnect()
		{
			try
			{
				// Closes the device, releases the library for all devices and forgets the device, so
				// CheckConnection reports Disconnected.
				MyUsbDevice?.Close();
				UsbDevice.Exit();
				MyUsbDevice = null;
				ConnectStatus = ConnectStatus.Disconnected;
			}
			catch (Exception)
			{
				Text = "Не получилось";
				ConnectStatus = ConnectStatus.Disconnected;
			}
		}

		public void Write(byte[] TxBuff, int timeout)
		{
			// When not connected nothing is sent and no error is raised.
			if (ConnectStatus == ConnectStatus.Connected)
			{
				try
				{
					var writer = MyUsbDevice.OpenEndpointWriter(WriteEndpointID.Ep01);
					int bytesWrite;
					// Text reports success only when the transfer returns no error code.
					ec = writer.Write(TxBuff, timeout, out bytesWrite);
					Text = ec == ErrorCode.None ? "Запрос отправлен" : "Не удалось отправить";
				}
				catch (Exception)
				{
					Text = "Не удалось отправить";
				}
			}
		}

		public ConnectStatus CheckConnection()
		{
			if (MyUsbDevice != null)
				return ConnectStatus.Connected;
			else
				return ConnectStatus.Disconnected;
		}

		/// <summary>
		/// Returns null when not connected, on an exception or when no bytes arrive; callers
		/// indexing the result will then throw.
		/// </summary>
		public byte[] Read(int timeout)
		{
			// если подключено, то читаем
			byte[] ret = null;
			if (ConnectStatus == ConnectStatus.Connected)
			{
				try
				{
					var reader = MyUsbDevice.OpenEndpointReader(ReadEndpointID.Ep02);	// нужна привязка к конечным точкам
					int bytesRead;
					ec = reader.Read(RxBuf, timeout, out bytesRead);                    // чтение

					if (bytesRead > 0)
					{
						ret = new byte[bytesRead];
						Buffer.BlockCopy(RxBuf, 0, ret, 0, bytesRead);
					}
				}
				catch (Exception)
				{
					Text = "Ошибка приёма";
				}
			}
			return ret;
		}
	}
}
