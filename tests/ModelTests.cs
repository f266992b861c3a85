/*
 * Checks the models' derived values and their change events. Measure's F and Sigma follow P and
 * the characteristic, Series takes its values from its measures and is null when empty, and
 * Characteristic's Name follows its type and diameter.
 */
using System;
using System.Collections.Generic;
using DIAR_2.Models;
using Xunit;

namespace DIAR_2.Tests
{
	public class ModelTests
	{
		[Fact]
		public void MeasureComputesFAndSigmaAndNewPRaisesThem()
		{
			var measure = new Measure();
			measure.Charact.A1 = 2;
			measure.Charact.Ks = 1;
			measure.Charact.D = 12;
			var raised = new List<string>();
			measure.PropertyChanged += (s, e) => raised.Add(e.PropertyName);

			measure.P = 10;

			Assert.Equal(20, measure.F, 6);
			// 113.097 is π·12²/4, with D at 12.
			Assert.Equal(20 / 113.097, measure.Sigma, 3);
			// Setting P raises its own change first, then F, then Sigma.
			Assert.Equal(new[] { "P", "F", "Sigma" }, raised);

			// A new characteristic changes F and Sigma too.
			raised.Clear();
			measure.Charact = new Characteristic { A1 = 3, Ks = 1, D = 12 };
			Assert.Equal(30, measure.F, 6);
			Assert.Equal(new[] { "Charact", "F", "Sigma" }, raised);
		}

		[Fact]
		public void SeriesAveragesItsMeasuresAndIsNullWhenEmpty()
		{
			var series = new Series();
			Assert.Null(series.Number);
			Assert.Null(series.Time);
			Assert.Null(series.Charact);

			foreach (var p in new[] { 10.0, 20.0 })
			{
				var measure = new Measure { Number = (int)p, Time = new DateTime(2026, 1, 1).AddHours(p) };
				measure.Charact.A1 = 1;
				measure.Charact.Ks = 1;
				measure.Charact.D = 2;
				measure.P = p;
				series.Measures.Add(measure);
			}

			// Number 10 is the first measure's, and Time 20:00 matches the second measure. F 15 is
			// the mean of 10 and 20 with A1 1 and Ks 1, and Sigma is 15/π because D 2 gives π·2²/4
			// = π.
			Assert.Equal(10, series.Number);
			Assert.Equal(new DateTime(2026, 1, 1, 20, 0, 0), series.Time);
			Assert.Equal(15, series.F, 6);
			Assert.Equal(15 / Math.PI, series.Sigma, 5);
		}

		[Fact]
		public void CharacteristicNameFollowsTypeAndDiameter()
		{
			var characteristic = new Characteristic { Type = ArmatureType.SRod, D = 12 };
			Assert.Equal("Стержн. гладк., Ø12 мм", characteristic.Name);

			var raised = new List<string>();
			characteristic.PropertyChanged += (s, e) => raised.Add(e.PropertyName);
			characteristic.Type = ArmatureType.Rope;
			Assert.Contains("Name", raised);
			Assert.Equal("Канат, Ø12 мм", characteristic.Name);
		}
	}
}
