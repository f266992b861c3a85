/*
 * Wraps each device command in one synchronous exchange over the injected connection: a frame
 * starting with the protocol ID byte and a command byte is written, a short pause lets the device
 * work, and one reply is read. Every parsed reply is read from index 1 onward, skipping byte 0.
 * The methods share only the connection and keep no state, so each reply is taken to answer the
 * request just sent, and calls must not interleave.
 */
using System;
using DIAR_2.Connection.Dtos;
using DIAR_2.Models;
using System.Text;
using System.Linq;

namespace DIAR_2.Connection
{
	public class Requests
	{
		private readonly ISerialConnnection serial;

		public Requests(ISerialConnnection serial)
		{
			this.serial = serial;
		}

		public string GetDeviceName()
		{
			var dto = new GetRequestDto(USB_Comands.usbReqDevName);
			serial.Write(dto.ToArray(), 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var rBuff = serial.Read(2000);
			// Result is the whole reply after byte 0, decoded with the system default code page.
			return Encoding.Default.GetString(rBuff, 1, rBuff.Length - 1);
		}
		public int GetSelectedCharacteristic()
		{
			var dto = new GetRequestDto(USB_Comands.usbReqCharactSel);
			serial.Write(dto.ToArray(), 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var rBuff = serial.Read(2000);
			return rBuff[1];
		}
		public Characteristic GetCharacteristics(int numb)
		{
			var charc = new Characteristic();
			// Frame is ID, command, then the slot number truncated to one byte.
			var dto = new byte[3] { serial_const.USB_ProtocolID, (byte)USB_Comands.usbReqCharactRates, (byte)numb };
			serial.Write(dto, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var rBuff = serial.Read(2000);
			// Reply layout: type at 1, diameter at 2, then Ks, A0, A1, A2, A3 as four-byte floats
			// at 3, 7, 11, 15 and 19, so at least 23 bytes are needed.
			var currentIndx = 0;
			charc.Type = (ArmatureType)rBuff[1];
			charc.D = rBuff[2];
			charc.Ks = BitConverter.ToSingle(rBuff, 3 + 4 * currentIndx++);
			charc.A0 = BitConverter.ToSingle(rBuff, 3 + 4 * currentIndx++);
			charc.A1 = BitConverter.ToSingle(rBuff, 3 + 4 * currentIndx++);
			charc.A2 = BitConverter.ToSingle(rBuff, 3 + 4 * currentIndx++);
			charc.A3 = BitConverter.ToSingle(rBuff, 3 + 4 * currentIndx++);
			return charc;
		}
		public void SetCharacteristics(Characteristic Ch, int numb)
		{
			// Fixed 64-byte frame: five header bytes (ID, command, slot, type, diameter), then Ks
			// and A0..A3 at 5..24 in the order GetCharacteristics reads them; the rest stays zero.
			byte[] buff = new byte[64];
			var byteIndx = 0;
			buff[byteIndx++] = serial_const.USB_ProtocolID;
			byte[] bytefloat;
			buff[byteIndx++] = (byte)USB_Comands.WriteCharactRates;
			buff[byteIndx++] = (byte)numb;
			buff[byteIndx++] = (byte)Ch.Type;
			buff[byteIndx++] = (byte)Ch.D;
			bytefloat = BitConverter.GetBytes(Ch.Ks);
			for (var i = 0; i < 4; i++)
			{
				buff[byteIndx++] = bytefloat[i];
			}
			bytefloat = BitConverter.GetBytes(Ch.A0);
			for (var i = 0; i < 4; i++)
			{
				buff[byteIndx++] = bytefloat[i];
			}
			bytefloat = BitConverter.GetBytes(Ch.A1);
			for (var i = 0; i < 4; i++)
			{
				buff[byteIndx++] = bytefloat[i];
			}
			bytefloat = BitConverter.GetBytes(Ch.A2);
			for (var i = 0; i < 4; i++)
			{
				buff[byteIndx++] = bytefloat[i];
			}
			bytefloat = BitConverter.GetBytes(Ch.A3);
			for (var i = 0; i < 4; i++)
			{
				buff[byteIndx++] = bytefloat[i];
			}
			serial.Write(buff, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			// The reply is read and discarded, keeping each request paired with its own reply.
			serial.Read(2000);
		}
		public void SetSelectedCharacteristic(int Sel)
		{
			var dto = new byte[3] { serial_const.USB_ProtocolID, (byte)USB_Comands.usbWriteCharactSel, (byte)Sel };
			serial.Write(dto, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			serial.Read(2000);
		}

		public void GetArchiveRes(ArchiveInfo ar)
		{
			var dto = new GetRequestDto(USB_Comands.usbReqArchiveRes);
			serial.Write(dto.ToArray(), 2000);
			System.Threading.Thread.Sleep(1);
			var rBuff = serial.Read(2000);
			// Two-byte counts, high byte first.
			ar.Size = rBuff[1] * 256 + rBuff[2];
			// Busy uses bytes 3 and 4 the same way; for example 0x01, 0x2C gives 1*256+44 = 300.
			ar.Busy = rBuff[3] * 256 + rBuff[4];
			return;
		}

		public Models.Measure GetArchiveItem(short numb)
		{
			var dto = new GetArchiveItemDto(numb);
			serial.Write(dto.ToArray(), 2000);
			System.Threading.Thread.Sleep(50); // задержка, пока прибор подготовит ответ
			var rBuff = serial.Read(2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var resultData = new Models.Measure();
			// Seven floats sit at 1, 5, ..., 25: P, A0..A3, Ks, then temperature; Ks comes after
			// the coefficients here, unlike in GetCharacteristics.
			var indxByte = 0;
			resultData.P = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Charact.A0 = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Charact.A1 = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Charact.A2 = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Charact.A3 = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Charact.Ks = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			resultData.Temperature = BitConverter.ToSingle(rBuff, 1 + 4 * indxByte++);
			// indxByte counted floats (7), so this turns it into byte offset 29, where type,
			// diameter, number and date begin.
			indxByte = 1 + 4 * indxByte;
			resultData.Charact.Type = (ArmatureType)rBuff[indxByte++];
			resultData.Charact.D = rBuff[indxByte++];
			// Record number, high byte first like the archive counts.
			resultData.Number = rBuff[indxByte++] * 256 + rBuff[indxByte++];
			// Date bytes 33..38 are day, month, year since 2000, second, minute, hour, the same
			// order GetTime reads.
			var day = rBuff[indxByte++];
			var month = rBuff[indxByte++];
			var year = rBuff[indxByte++] + 2000;
			var sec = rBuff[indxByte++];
			var min = rBuff[indxByte++];
			var hour = rBuff[indxByte++];

			try
			{
				// An impossible date from the device, such as month 0, throws, and the record
				// takes the current time instead.
				resultData.Time = new DateTime(year, month, day, hour, min, sec);
			}
			catch
			{
				resultData.Time = DateTime.Now;
			}

			if (rBuff[indxByte++] == 1)
				resultData.ValidationFlag = true;
			else
				resultData.ValidationFlag = false;
			// The coefficients were written straight into Charact's plain auto-properties, which
			// raise no change, so F and Sigma are announced again here.
			resultData.UpdateF();
			resultData.UpdateSigma();
			// Skips byte 40; the parent address is bytes 41 and 42 in host byte order, unlike the
			// high-byte-first Number.
			indxByte++;
			resultData.ParrentAddress = BitConverter.ToUInt16(rBuff, indxByte++);
			return resultData;
		}

		public void SetDeviceParam(DeviceParam param, int val)
		{
			// Frame is ID, command, parameter code, then val as four bytes in host order at 3..6.
			var dto = new byte[7];

			var bytearr = BitConverter.GetBytes(val);
			for (var i = 0; i < 4; i++)
			{
				dto[3 + i] = bytearr[i];
			}

			dto[0] = serial_const.USB_ProtocolID;
			dto[1] = (byte)USB_Comands.WriteDeviceParam;
			dto[2] = (byte)param;


			serial.Write(dto, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			serial.Read(2000);
		}
		public int GetDeviceParam(DeviceParam param)
		{
			var dto = new byte[3];

			dto[0] = serial_const.USB_ProtocolID;
			dto[1] = (byte)USB_Comands.ReqDeviceParam;
			dto[2] = (byte)param;

			serial.Write(dto, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var rBuff = serial.Read(2000);

			// Value is the four bytes at 1..4 in host order, mirroring SetDeviceParam.
			return BitConverter.ToInt32(rBuff, 1);
		}
		public int[] GetRowTFT(byte y)
		{
			// A row is 160 pixels, fetched as eight chunks of 20 after the row is selected.
			int[] rowBuff = new int[160];
			var dto = new byte[3];
			dto[0] = serial_const.USB_ProtocolID;
			dto[1] = (byte)USB_Comands.CmdReadTFTRow;
			dto[2] = y;
			serial.Write(dto, 2000);
			// The reply to the row command is not parsed; the first chunk overwrites it.
			var rBuff = serial.Read(5000);
			for (byte i = 0; i < 8; i++)
			{
				dto[0] = serial_const.USB_ProtocolID;
				dto[1] = (byte)USB_Comands.ReqTFTPixel;
				dto[2] = i;
				serial.Write(dto, 2000);
				rBuff = serial.Read(2000);
				for (byte j = 0; j < 20; j++)
				{
					// Each pixel is three bytes at j*3+1..3; each is shifted left by 3 (0..31
					// becomes 0..248) and packed into bits 16..23, 8..15 and 0..7, so 31, 0, 31
					// gives 0xF800F8.
					rowBuff[j + i * 20] = (rBuff[j * 3 + 1] << 3) << 16;
					rowBuff[j + i * 20] |= (rBuff[j * 3 + 2] << 3) << 8;
					rowBuff[j + i * 20] |= rBuff[j * 3 + 3] << 3;
				}
			}
			return rowBuff;
		}

		public DateTime GetTime()
		{
			var dto = new GetRequestDto(USB_Comands.ReqDeviceTime);
			serial.Write(dto.ToArray(), 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			var rBuff = serial.Read(2000);
			var indxByte = 1;
			var day = rBuff[indxByte++];
			var month = rBuff[indxByte++];
			var year = rBuff[indxByte++] + 2000;
			var sec = rBuff[indxByte++];
			var min = rBuff[indxByte++];
			var hour = rBuff[indxByte++];
			try
			{
				// An invalid date yields a fixed fallback in year 2000 instead of throwing.
				return new DateTime(year, month, day, hour, min, sec);
			}
			catch
			{
				return new DateTime(2000, 1, 1, 1, 1, 1);
			}

		}
		public void SetTime(DateTime tim)
		{
			// 20-byte frame with the date at 2..7 in GetTime's order and the rest zero; the year
			// goes as an offset from 2000 and must fit a byte.
			var dto = new byte[20];
			var byteIndx = 0;
			dto[byteIndx++] = serial_const.USB_ProtocolID;
			dto[byteIndx++] = (byte)USB_Comands.WriteDeviceTime;
			dto[byteIndx++] = (byte)tim.Day;
			dto[byteIndx++] = (byte)tim.Month;
			dto[byteIndx++] = (byte)(tim.Year - 2000);
			dto[byteIndx++] = (byte)tim.Second;
			dto[byteIndx++] = (byte)tim.Minute;
			dto[byteIndx++] = (byte)tim.Hour;
			serial.Write(dto, 2000);
			System.Threading.Thread.Sleep(1); // задержка, пока прибор выполнит свои задачи
			serial.Read(2000);
		}



	}
}
