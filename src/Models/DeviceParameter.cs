/*
 * Bindable model of the device settings: a backlight-off flag with brightness and time, a
 * power-off flag with time, and two buzzer flags. Each property keeps a private backing field and
 * writes it through the base class's SetProperty. No value is checked or limited here.
 */
using DIAR_2.Helpers;

namespace DIAR_2.Models
{
	public class DeviceParameter : ObservableObject
	{
		private bool backlightOffFlag;

		public bool BacklightOffFlag
		{
			get => backlightOffFlag;
			set => SetProperty(ref backlightOffFlag, value);
		}

		private int backlightBright;

		public int BacklightBright
		{
			get => backlightBright;
			set => SetProperty(ref backlightBright, value);
		}

		private int backlightTime;

		public int BacklightTime
		{
			get => backlightTime;
			set => SetProperty(ref backlightTime, value);
		}

		private bool powerOffFlag;

		public bool PowerOffFlag
		{
			get => powerOffFlag;
			set => SetProperty(ref powerOffFlag, value);
		}

		private int powerTime;

		public int PowerTime
		{
			get => powerTime;
			set => SetProperty(ref powerTime, value);
		}

		private bool _KBBuzzerFlag;

		public bool KBBuzzerFlag
		{
			get => _KBBuzzerFlag;
			set => SetProperty(ref _KBBuzzerFlag, value);
		}

		private bool _MBuzzerFlag;

		public bool MBuzzerFlag
		{
			get => _MBuzzerFlag;
			set => SetProperty(ref _MBuzzerFlag, value);
		}


	}
}
