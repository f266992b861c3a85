/*
 * Groups measurements: number and characteristic come from the first measure, time from the last,
 * and F and Sigma average over all of them.
 */
using DIAR_2.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DIAR_2.Models
{
	public class Series : ObservableObject
	{
		public int? Number => Measures.FirstOrDefault()?.Number;
		public DateTime? Time => Measures.LastOrDefault()?.Time;
		public Characteristic Charact => Measures.FirstOrDefault()?.Charact;
		public string Coment { get; set; }

		/// <summary>
		/// Average throws on an empty Measures, unlike the null-returning properties above.
		/// </summary>
		public double F => Measures.Average(m => m.F);
		public double Sigma => Measures.Average(m => m.Sigma);
		public void UpdateF() => OnPropertyChanged(nameof(F));
		public void UpdateSigma() => OnPropertyChanged(nameof(Sigma));

		public ICollection<Measure> Measures { get; private set; } = new ObservableCollection<Measure>();
	}
}
