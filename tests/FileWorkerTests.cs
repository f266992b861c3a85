/*
 * Round-trips a project and a characteristic list through FileWorker's JSON in a temp file and
 * checks that stored and derived values come back equal. The last test reads the settings file
 * beside the test binaries and expects expert mode off.
 */
using System;
using System.IO;
using System.Linq;
using DIAR_2.Models;
using DIAR_2.Services;
using Xunit;

namespace DIAR_2.Tests
{
	public class FileWorkerTests
	{
		private readonly FileWorker fileWorker = new FileWorker();
		/// <summary>
		/// GetTempFileName creates an empty file for each test instance; a failed assert skips the
		/// File.Delete at the end of a test.
		/// </summary>
		private readonly string fileName = Path.GetTempFileName();

		private static Measure NewMeasure(int number, double p, int parent)
		{
			// The day of March equals the number, so measures 1 to 4 fall on days 1 to 4; each
			// series passes its index s as the parent.
			var measure = new Measure { Number = number, Time = new DateTime(2026, 3, number, 10, 0, 0), Coment = "№" + number, ParrentAddress = parent, ValidationFlag = true };
			measure.Charact = new Characteristic { Type = ArmatureType.Wire, D = 5, Ks = 2, A0 = 1, A1 = 3 };
			measure.P = p;
			return measure;
		}

		[Fact]
		public void ProjectSavedLoadsBack()
		{
			var project = new Project();
			for (var s = 0; s < 2; s++)
			{
				var series = new Series { Coment = "Серия " + s };
				series.Measures.Add(NewMeasure(1 + 2 * s, 10 + s, s));
				series.Measures.Add(NewMeasure(2 + 2 * s, 30 + s, s));
				project.Series.Add(series);
			}

			fileWorker.SaveProject(project, fileName);
			var loaded = fileWorker.LoadProject(fileName);

			Assert.Equal(2, loaded.Series.Count);
			// A series' Number, Time, F and Sigma come from its measures, so equal values show
			// that the measures loaded back in order with their P and characteristics.
			foreach (var (saved, read) in project.Series.Zip(loaded.Series))
			{
				Assert.Equal((saved.Number, saved.Time, saved.Coment, saved.F, saved.Sigma),
					(read.Number, read.Time, read.Coment, read.F, read.Sigma));
				Assert.Equal(saved.Measures.Select(m => (m.Coment, m.ParrentAddress, m.ValidationFlag, m.Charact.Name)),
					read.Measures.Select(m => (m.Coment, m.ParrentAddress, m.ValidationFlag, m.Charact.Name)));
			}
			File.Delete(fileName);
		}

		[Fact]
		public void CharacteristicsSavedLoadBack()
		{
			var saved = new[]
			{
				new Characteristic { Type = ArmatureType.PRod, D = 16, Ks = 1.5f, A2 = 0.25f, Sel = true, Category = CharacteristicCategory.UserCat },
				new Characteristic { Type = ArmatureType.Hawser, D = 9, A3 = -1 }
			};

			fileWorker.SaveCharacteristics(saved, fileName);
			var loaded = fileWorker.LoadCharacteristics(fileName).ToList();

			// Name stands in for Type and D, because it is built from both.
			Assert.Equal(saved.Select(c => (c.Name, c.Ks, c.A2, c.A3, c.Sel, c.Category)),
				loaded.Select(c => (c.Name, c.Ks, c.A2, c.A3, c.Sel, c.Category)));
			File.Delete(fileName);
		}

		[Fact]
		public void ShippedSettingIsNotExpert()
		{
			Assert.False(fileWorker.GetExpertMode());
		}
	}
}
