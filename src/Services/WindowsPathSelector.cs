/*
 * Asks the user for file paths through the standard Windows open and save dialogs, with fixed
 * titles and filters for characteristics (JSON), projects (.diar) and screenshots (PNG). Every
 * method returns the chosen path, or an empty string when the dialog is cancelled or closed, so
 * callers test for empty rather than null.
 */
using System;
using Microsoft.Win32;

namespace DIAR_2.Services
{
	public class WindowsPathSelector : IFilePathSelector
	{
		public string ToLoadCharacteristics() => LoadBase(
			title: "Открыть файл...",
			filter: "JSON files (*.json)|*.json");
		

		public string ToOpenProject() => LoadBase(
			title: "Открыть файл...",
			filter: "DIAR measure files (*.diar)|*.diar");

		public string ToSaveCharacteristics() => SaveBase(
			title: "Сохранить файл...",
			filter: "JSON files (*.json)|*.json",
			defaultName: "Характеристики");


		public string ToSaveProject() => SaveBase(
			title: "Сохранить файл...",
			filter: "DIAR measure files (*.diar)|*.diar");

		public string ToSaveScreenshot() => SaveBase(
			title: "Сохранить снимок экрана...",
			filter: "PNG files (*.png)|*.png",
			defaultName: "Screen");

		private string LoadBase(string title, string filter)
		{
			var dlg = new OpenFileDialog() { Title = title, Filter = filter };
			return dlg.ShowDialog() == true ? dlg.FileName : string.Empty;
		}

		/// <summary>
		/// The project save passes no default name.
		/// </summary>
		private string SaveBase(string title, string filter, string defaultName = null)
		{
			var dlg = new SaveFileDialog() { Title = title, Filter = filter, FileName = defaultName };
			return dlg.ShowDialog() == true ? dlg.FileName : String.Empty;
		}
	}
}
