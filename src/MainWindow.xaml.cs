/*
 * Drives a USB meter from the window's buttons and keeps what it reads in the grids and panels.
 * Each device handler goes through Run, which turns any exception into an error toast and
 * otherwise shows a success toast. The file handlers go through RunOnPath, so a cancelled dialog
 * does nothing. Requests is built over the same Usb object that Connect_Click and Disconnect_Click
 * open and close. The current project, the list of read characteristics, the parameter model and
 * the last screen image are fields shared by the read, save and load handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DIAR_2.Connection;
using DIAR_2.Models;
using DIAR_2.Services;

namespace DIAR_2
{
	public partial class MainWindow : Window
	{
		private readonly IMessages messages;
		private readonly IFilePathSelector pathSelector = new WindowsPathSelector();
		private readonly IFileWorker fileWorker = new FileWorker();
		private readonly Usb usb = new Usb(serial_const.VID, serial_const.PID);
		private readonly Requests requests;
		private readonly ObservableCollection<Characteristic> characteristics = new ObservableCollection<Characteristic>();
		private readonly DeviceParameter parameter = new DeviceParameter();
		private Project project = new Project();
		/// <summary>
		/// Null until ReadScreen_Click succeeds; SaveScreen_Click hands this field to the file
		/// worker as it stands.
		/// </summary>
		private BitmapSource screen;

		public MainWindow()
		{
			InitializeComponent();
			// Messages places its toasts by Application.Current.MainWindow, which is this window now.
			messages = new Messages();
			// Requests wraps this same usb instance, so every later request goes over whatever
			// Connect_Click opened.
			requests = new Requests(usb);
			SeriesGrid.ItemsSource = project.Series;
			CharacteristicsGrid.ItemsSource = characteristics;
			ParametersPanel.DataContext = parameter;
			// Read once at startup and outside Run, so a missing or unreadable settings file
			// throws out of the constructor instead of showing a toast.
			WriteCharacteristicButton.IsEnabled = fileWorker.GetExpertMode();
		}

		/// <summary>
		/// Runs one action and reports its success, or its error, through the messages.
		/// </summary>
		private void Run(Action action, string success)
		{
			// Any exception from the action, such as a bad slot number or a failed exchange,
			// becomes an error toast with its message; the success text appears only when the
			// action returns.
			try
			{
				action();
				messages.ShowMessage(success, MessageType.Success);
			}
			catch (Exception ex)
			{
				messages.ShowMessage(ex.Message, MessageType.Error);
			}
		}

		/// <summary>
		/// An empty path means the dialog was cancelled: nothing is done.
		/// </summary>
		private void RunOnPath(string path, Action<string> action, string success)
		{
			// Only the exact empty string skips the action; any other path goes through Run with
			// its success text.
			if (path != string.Empty)
				Run(() => action(path), success);
		}

		/// <summary>
		/// int.Parse throws on text that is not a number; every use of Slot is inside a Run lambda,
		/// so that becomes an error toast.
		/// </summary>
		private int Slot => int.Parse(SlotBox.Text);

		private void Connect_Click(object sender, RoutedEventArgs e)
		{
			// Old toasts are removed before the new connection attempt reports its result.
			messages.Clear();
			usb.Connect();
			// The name and selected slot are requested only when the device is found; otherwise a
			// warning is shown and no request is sent.
			if (usb.CheckConnection() == ConnectStatus.Connected)
				Run(() =>
				{
					DeviceText.Text = requests.GetDeviceName();
					// Presets the slot box to the device's selected slot, so the read, select and
					// write buttons act on it by default.
					SlotBox.Text = requests.GetSelectedCharacteristic().ToString();
				}, "Прибор подключён");
			else
				messages.ShowMessage("Прибор не найден", MessageType.Warning);
		}

		private void Disconnect_Click(object sender, RoutedEventArgs e)
		{
			usb.Disconnect();
			// The status text comes from CheckConnection after the disconnect, not from an
			// assumption that it worked.
			DeviceText.Text = usb.CheckConnection() == ConnectStatus.Connected ? "Подключено" : "Отключено";
		}

		/// <summary>
		/// Records with the same parent address form one series, in archive order.
		/// </summary>
		private void ReadArchive_Click(object sender, RoutedEventArgs e) => Run(() =>
		{
			var info = new ArchiveInfo();
			requests.GetArchiveRes(info);
			ArchiveText.Text = $"Записей: {info.Busy} из {info.Size}";
			// Records are read one by one with indices 0 to Busy-1; for example, Busy 3 gives
			// GetArchiveItem(0), (1) and (2). If one read throws, Run catches it before
			// ShowProject, so the old project stays shown.
			var measures = Enumerable.Range(0, info.Busy).Select(i => requests.GetArchiveItem((short)i)).ToList();
			var read = new Project();
			// GroupBy keeps groups in order of first appearance and items in archive order. For
			// example, parents 5, 5, 7, 5 give series [0, 1, 3] and [2]; records need not be
			// adjacent to join a series.
			foreach (var group in measures.GroupBy(m => m.ParrentAddress))
			{
				var series = new Series();
				foreach (var measure in group)
					series.Measures.Add(measure);
				read.Series.Add(series);
			}
			ShowProject(read);
		}, "Архив прочитан");

		private void ShowProject(Project shown)
		{
			project = shown;
			// The grid is rebound because it would otherwise keep showing the replaced project's
			// Series collection.
			SeriesGrid.ItemsSource = project.Series;
		}

		private void OpenProject_Click(object sender, RoutedEventArgs e) =>
			RunOnPath(pathSelector.ToOpenProject(), path => ShowProject(fileWorker.LoadProject(path)), "Проект открыт");

		private void SaveProject_Click(object sender, RoutedEventArgs e) =>
			RunOnPath(pathSelector.ToSaveProject(), path => fileWorker.SaveProject(project, path), "Проект сохранён");

		private void ReadCharacteristic_Click(object sender, RoutedEventArgs e) => Run(() =>
		{
			var slot = Slot;
			var characteristic = requests.GetCharacteristics(slot);
			// Sel is set by asking the device for its selected slot again on each read. Each read
			// appends, so reading one slot twice lists it twice.
			characteristic.Sel = slot == requests.GetSelectedCharacteristic();
			characteristics.Add(characteristic);
		}, "Характеристика прочитана");

		private void SelectCharacteristic_Click(object sender, RoutedEventArgs e) =>
			Run(() => requests.SetSelectedCharacteristic(Slot), "Характеристика выбрана");

		private void WriteCharacteristic_Click(object sender, RoutedEventArgs e) =>
			Run(() => requests.SetCharacteristics((Characteristic)CharacteristicsGrid.SelectedItem, Slot), "Характеристика записана");

		private void SaveCharacteristics_Click(object sender, RoutedEventArgs e) =>
			RunOnPath(pathSelector.ToSaveCharacteristics(), path => fileWorker.SaveCharacteristics(characteristics, path), "Список сохранён");

		private void LoadCharacteristics_Click(object sender, RoutedEventArgs e) =>
			RunOnPath(pathSelector.ToLoadCharacteristics(), path =>
			{
				// The list is cleared before LoadCharacteristics runs, so a failed load leaves the
				// list empty.
				characteristics.Clear();
				foreach (var characteristic in fileWorker.LoadCharacteristics(path))
					characteristics.Add(characteristic);
			}, "Список загружен");

		private void ReadParameters_Click(object sender, RoutedEventArgs e) => Run(() =>
		{
			// Flags arrive as ints, and any nonzero value means true; the write side sends 1 or 0.
			parameter.BacklightOffFlag = requests.GetDeviceParam(DeviceParam.BacklightOffFlag) != 0;
			parameter.BacklightBright = requests.GetDeviceParam(DeviceParam.BacklightBright);
			parameter.BacklightTime = requests.GetDeviceParam(DeviceParam.BacklightTime);
			parameter.PowerOffFlag = requests.GetDeviceParam(DeviceParam.PowerOffFlag) != 0;
			parameter.PowerTime = requests.GetDeviceParam(DeviceParam.PowerTime);
			parameter.KBBuzzerFlag = requests.GetDeviceParam(DeviceParam.KBBuzzerFlag) != 0;
			parameter.MBuzzerFlag = requests.GetDeviceParam(DeviceParam.MBuzzerFlag) != 0;
		}, "Параметры прочитаны");

		private void WriteParameters_Click(object sender, RoutedEventArgs e) => Run(() =>
		{
			// Each parameter is a separate request in this order, so if one throws, the earlier
			// ones are already written and the later ones are not.
			requests.SetDeviceParam(DeviceParam.BacklightOffFlag, parameter.BacklightOffFlag ? 1 : 0);
			requests.SetDeviceParam(DeviceParam.BacklightBright, parameter.BacklightBright);
			requests.SetDeviceParam(DeviceParam.BacklightTime, parameter.BacklightTime);
			requests.SetDeviceParam(DeviceParam.PowerOffFlag, parameter.PowerOffFlag ? 1 : 0);
			requests.SetDeviceParam(DeviceParam.PowerTime, parameter.PowerTime);
			requests.SetDeviceParam(DeviceParam.KBBuzzerFlag, parameter.KBBuzzerFlag ? 1 : 0);
			requests.SetDeviceParam(DeviceParam.MBuzzerFlag, parameter.MBuzzerFlag ? 1 : 0);
		}, "Параметры записаны");

		private void ReadTime_Click(object sender, RoutedEventArgs e) =>
			Run(() => TimeText.Text = requests.GetTime().ToString(), "Время прочитано");

		/// <summary>
		/// Sends the PC's local time.
		/// </summary>
		private void SetTime_Click(object sender, RoutedEventArgs e) =>
			Run(() => requests.SetTime(DateTime.Now), "Время установлено");

		/// <summary>
		/// The 160x128 screen, row by row; each pixel 0xRRGGBB, which is Bgr32 in memory.
		/// </summary>
		private void ReadScreen_Click(object sender, RoutedEventArgs e) => Run(() =>
		{
			// The buffer holds 160·128 = 20480 ints; row y starts at index y·160, so row 5 starts
			// at 800.
			var pixels = new int[160 * 128];
			for (byte y = 0; y < 128; y++)
				requests.GetRowTFT(y).CopyTo(pixels, y * 160);
			// The stride is 160·4 = 640 bytes per row. Bgr32 ignores the top byte, so 0x00RRGGBB
			// lies in little-endian memory as B, G, R, unused.
			screen = BitmapSource.Create(160, 128, 96, 96, PixelFormats.Bgr32, null, pixels, 160 * 4);
			ScreenImage.Source = screen;
		}, "Снимок экрана получен");

		private void SaveScreen_Click(object sender, RoutedEventArgs e) =>
			RunOnPath(pathSelector.ToSaveScreenshot(), path => fileWorker.SaveScreenshot(screen, path), "Снимок сохранён");
	}
}
