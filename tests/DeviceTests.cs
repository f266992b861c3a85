/*
 * Runs Usb and Requests against the simulated meter and checks each exchange: characteristic
 * slots, the selected slot, archive counts and records, device parameters, the clock, screen rows
 * and connection status. Each test instance connects in its constructor. All tests share the one
 * SimulatedMeter.OnBus, so state written by one test, such as slot 3, parameters or the clock,
 * stays for the tests that follow.
 */
using System;
using DIAR_2.Connection;
using DIAR_2.Models;
using LibUsbDotNet.LibUsb;
using Xunit;

namespace DIAR_2.Tests
{
	/// <summary>
	/// Usb keeps its device in static fields, so these run one after another.
	/// </summary>
	[Collection("Meter")]
	public class DeviceTests
	{
		/// <summary>
		/// The shared meter lets the tests set the archive, screen and clock directly, without
		/// going through requests.
		/// </summary>
		private readonly SimulatedMeter meter = SimulatedMeter.OnBus;
		private readonly Usb usb = new Usb(serial_const.VID, serial_const.PID);
		private readonly Requests requests;

		public DeviceTests()
		{
			usb.Connect();
			requests = new Requests(usb);
		}

		[Fact]
		public void DeviceName()
		{
			Assert.Equal(ConnectStatus.Connected, usb.CheckConnection());
			Assert.Equal(meter.Name, requests.GetDeviceName());
		}

		[Fact]
		public void CharacteristicWrittenToSlotReadsBackAndSlotIsSelected()
		{
			var written = new Characteristic { Type = ArmatureType.Rope, D = 15, Ks = 1.5f, A0 = 0.5f, A1 = 2, A2 = -0.25f, A3 = 0.125f };
			requests.SetCharacteristics(written, 3);
			requests.SetSelectedCharacteristic(3);

			var read = requests.GetCharacteristics(3);
			Assert.Equal((written.Type, written.D, written.Ks, written.A0, written.A1, written.A2, written.A3),
				(read.Type, read.D, read.Ks, read.A0, read.A1, read.A2, read.A3));
			Assert.Equal(3, requests.GetSelectedCharacteristic());
		}

		[Fact]
		public void ArchiveCountsAndRecordsDecode()
		{
			meter.Archive.Clear();
			meter.Archive.Add(new ArchiveRecord
			{
				P = 10, A1 = 2, Ks = 1, Temperature = 21.5f, Type = (byte)ArmatureType.SRod, D = 12,
				Number = 300, Time = new DateTime(2026, 5, 4, 3, 2, 1), Valid = true, ParentAddress = 700
			});
			meter.Archive.Add(new ArchiveRecord { Number = 1 });

			var info = new ArchiveInfo();
			requests.GetArchiveRes(info);
			Assert.Equal((meter.ArchiveSize, 2), (info.Size, info.Busy));

			var measure = requests.GetArchiveItem(0);
			// Floats are compared as doubles; the values 10, 2, 1 and 21.5 are exact in float, so
			// no tolerance is needed.
			Assert.Equal((10.0, 2.0, 1.0, 21.5), (measure.P, measure.Charact.A1, measure.Charact.Ks, measure.Temperature));
			Assert.Equal((ArmatureType.SRod, 12, 300), (measure.Charact.Type, measure.Charact.D, measure.Number));
			Assert.Equal(new DateTime(2026, 5, 4, 3, 2, 1), measure.Time);
			Assert.True(measure.ValidationFlag);
			Assert.Equal(700, measure.ParrentAddress);
			// Expected for P 10, A1 2, Ks 1 and D 12: F is 20, and Sigma is 20 over π·144/4, about
			// 0.177.
			Assert.Equal(20, measure.F, 4);
			Assert.Equal(20 / (Math.PI * 144 / 4), measure.Sigma, 4);

			// A record whose date was never set falls back to the current time.
			var undated = requests.GetArchiveItem(1);
			// The meter sends six zero bytes for a null date, and the decoded time is expected to
			// fall within the last minute.
			Assert.InRange(undated.Time, DateTime.Now.AddMinutes(-1), DateTime.Now);
			Assert.False(undated.ValidationFlag);
		}

		[Fact]
		public void DeviceParametersWrittenReadBack()
		{
			requests.SetDeviceParam(DeviceParam.BacklightTime, 300);
			requests.SetDeviceParam(DeviceParam.MBuzzerFlag, 1);

			Assert.Equal(300, requests.GetDeviceParam(DeviceParam.BacklightTime));
			Assert.Equal(1, requests.GetDeviceParam(DeviceParam.MBuzzerFlag));
		}

		[Fact]
		public void ClockSetReadsBackAndUnsetClockFallsBack()
		{
			meter.Clock = null;
			// With the clock null, the meter answers six zero bytes, which GetTime must turn into
			// 2000-01-01 01:01:01.
			Assert.Equal(new DateTime(2000, 1, 1, 1, 1, 1), requests.GetTime());

			var set = new DateTime(2030, 12, 31, 23, 58, 30);
			requests.SetTime(set);
			// The simulated clock keeps running from the moment it was set, hence the five-second
			// window.
			Assert.InRange(requests.GetTime(), set, set.AddSeconds(5));
		}

		[Fact]
		public void ScreenRowDecodesToRgb()
		{
			// Pixel (25, 5) starts at byte (5·160+25)·3 = 2475. The 5-bit channels 31, 0, 16 are
			// expected to become 0xF8, 0x00, 0x80, each shifted left by 3 (31<<3 = 248, 16<<3 =
			// 128).
			var pixel = (5 * SimulatedMeter.Width + 25) * 3;
			meter.Screen[pixel] = 31;
			meter.Screen[pixel + 1] = 0;
			meter.Screen[pixel + 2] = 16;

			var row = requests.GetRowTFT(5);
			Assert.Equal(160, row.Length);
			Assert.Equal(0xF80080, row[25]);
		}

		[Fact]
		public void AbsentDeviceIsDisconnected()
		{
			// PID+1 matches no device on the simulated bus, so no device opens and Read gives
			// null.
			var absent = new Usb(serial_const.VID, serial_const.PID + 1);
			absent.Connect();
			Assert.Equal(ConnectStatus.Disconnected, absent.CheckConnection());
			Assert.Null(absent.Read(100));
		}

		[Fact]
		public void DisconnectIsReported()
		{
			usb.Disconnect();
			Assert.Equal(ConnectStatus.Disconnected, usb.CheckConnection());
		}
	}
}
