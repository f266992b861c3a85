// Stand-in for the handheld meter on USB (a device, not rebuilt): it keeps its state and answers
// each request frame from it. Tests reach OnBus to give it input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LibUsbDotNet.LibUsb
{
	public class ArchiveRecord
	{
		public float P, A0, A1, A2, A3, Ks, Temperature;
		public byte Type, D;
		public int Number;
		/// <summary>
		/// Null is a record whose date was never set: it goes as six zero bytes.
		/// </summary>
		public DateTime? Time;
		public bool Valid;
		public ushort ParentAddress;
	}

	public class SimulatedMeter
	{
		public const int VendorId = 1155;
		public const int ProductId = 1024;
		public const int Width = 160;
		public const int Height = 128;
		public const int SlotSize = 22;

		public static readonly SimulatedMeter OnBus = new SimulatedMeter();

		public string Name = "Измеритель";
		/// <summary>
		/// Each slot: type, diameter, then Ks, A0..A3 as 4-byte floats.
		/// </summary>
		public readonly byte[][] Slots = Enumerable.Range(0, 16).Select(i => new byte[SlotSize]).ToArray();
		public byte Selected;
		public int ArchiveSize = 1000;
		public readonly List<ArchiveRecord> Archive = new List<ArchiveRecord>();
		public readonly int[] Parameters = new int[7];
		/// <summary>
		/// Three 5-bit channel values (R, G, B) a pixel, row by row.
		/// </summary>
		public readonly byte[] Screen = new byte[Width * Height * 3];
		public readonly Queue<byte[]> Replies = new Queue<byte[]>();

		private DateTime? clock;
		private DateTime clockSetAt;
		private int row;

		/// <summary>
		/// Null until set; once set it runs on with the PC's time.
		/// </summary>
		public DateTime? Clock
		{
			get => clock + (DateTime.Now - clockSetAt);
			set { clock = value; clockSetAt = DateTime.Now; }
		}

		/// <summary>
		/// Frame: 0xAA, command, payload. The reply starts with the command.
		/// </summary>
		public void Receive(byte[] frame)
		{
			var command = frame[1];
			IEnumerable<byte> data;
			switch (command)
			{
				case 0:
					data = Encoding.UTF8.GetBytes(Name);
					break;
				case 3:
					data = new[] { Selected };
					break;
				case 4:
					data = Slots[frame[2]];
					break;
				case 5:
					Array.Copy(frame, 3, Slots[frame[2]], 0, SlotSize);
					data = new byte[0];
					break;
				case 6:
					Selected = frame[2];
					data = new byte[0];
					break;
				case 8:
					data = Count(ArchiveSize).Concat(Count(Archive.Count));
					break;
				case 9:
					data = Encode(Archive[BitConverter.ToInt16(frame, 2)]);
					break;
				case 10:
					data = BitConverter.GetBytes(Parameters[frame[2]]);
					break;
				case 11:
					Parameters[frame[2]] = BitConverter.ToInt32(frame, 3);
					data = new byte[0];
					break;
				case 12:
					row = frame[2];
					data = new byte[0];
					break;
				case 13:
					data = Screen.Skip((row * Width + frame[2] * 20) * 3).Take(60);
					break;
				case 14:
					data = DateBytes(Clock);
					break;
				case 15:
					Clock = new DateTime(frame[4] + 2000, frame[3], frame[2], frame[7], frame[6], frame[5]);
					data = new byte[0];
					break;
				default:
					return;
			}
			Replies.Enqueue(new[] { command }.Concat(data).ToArray());
		}

		private static byte[] Count(int n) => new[] { (byte)(n >> 8), (byte)n };

		private static byte[] DateBytes(DateTime? time) => time is DateTime t
			? new[] { (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000), (byte)t.Second, (byte)t.Minute, (byte)t.Hour }
			: new byte[6];

		/// <summary>
		/// Seven floats, type, diameter, number, date, validity, one spare byte, parent address.
		/// </summary>
		private static IEnumerable<byte> Encode(ArchiveRecord r) =>
			new[] { r.P, r.A0, r.A1, r.A2, r.A3, r.Ks, r.Temperature }.SelectMany(BitConverter.GetBytes)
				.Concat(new[] { r.Type, r.D }).Concat(Count(r.Number)).Concat(DateBytes(r.Time))
				.Concat(new[] { (byte)(r.Valid ? 1 : 0), (byte)0 }).Concat(BitConverter.GetBytes(r.ParentAddress));
	}
}
