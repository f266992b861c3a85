/*
 * Saves and loads projects and characteristic lists as indented JSON through Json.NET, writes
 * screenshots as PNG and reads the expert flag. No member catches anything, so IO and parse
 * exceptions reach the caller, where MainWindow's Run reports them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Imaging;
using DIAR_2.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DIAR_2.Services
{
	/// <summary>
	/// Projects and characteristic lists are kept as JSON, screenshots as PNG.
	/// </summary>
	public class FileWorker : IFileWorker
	{
		public Project LoadProject(string fileName) => Load<Project>(fileName);
		public void SaveProject(Project project, string fileName) => Save(project, fileName);

		/// <summary>
		/// Whatever enumerable was saved, the JSON array always comes back as a List.
		/// </summary>
		public IEnumerable<Characteristic> LoadCharacteristics(string fileName) => Load<List<Characteristic>>(fileName);
		public void SaveCharacteristics(IEnumerable<Characteristic> characteristics, string fileName) => Save(characteristics, fileName);

		public void SaveScreenshot(BitmapSource source, string fileName)
		{
			var encoder = new PngBitmapEncoder();
			encoder.Frames.Add(BitmapFrame.Create(source));
			// File.Create overwrites an existing file at that path.
			using (var stream = File.Create(fileName))
				encoder.Save(stream);
		}

		/// <summary>
		/// The ExpertMode value of settings.json beside the program.
		/// </summary>
		public bool GetExpertMode() =>
			(bool)JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "settings.json")))["ExpertMode"];

		private static T Load<T>(string fileName) => JsonConvert.DeserializeObject<T>(File.ReadAllText(fileName));
		private static void Save(object value, string fileName) =>
			File.WriteAllText(fileName, JsonConvert.SerializeObject(value, Formatting.Indented));
	}
}
