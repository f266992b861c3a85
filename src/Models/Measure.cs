/*
 * Holds one archived measurement with the characteristic it was taken under. F and Sigma are
 * computed on each read; setting P or replacing Charact announces both again, but changing
 * Charact's coefficients in place does not, so callers then call UpdateF and UpdateSigma.
 */
using System;
using DIAR_2.Helpers;

namespace DIAR_2.Models
{
	public class Measure : ObservableObject
	{
		public int ParrentAddress;
		private double p;

		public double P
		{
			get => p;
			set 
			{ 
				SetProperty(ref p, value);
				UpdateF();
				UpdateSigma();
			}
		
		}
		public double Temperature { get; set; }
		/// <summary>
		/// Cubic in P; with A0=1, A1=2, A2=A3=0 and P=3, F is 7.
		/// </summary>
		public double F => Charact.A0 + Charact.A1 * P + Charact.A2 * P * P + Charact.A3 * P * P * P;
		public double Sigma
		{
			get
			{
				// Cross-section πD²/4; a zero D or Ks makes the double division give infinity or
				// NaN rather than throw.
				var s = (float)Math.PI * charact.D * charact.D / 4.0f; // площадь арматуры
				return F / (s * charact.Ks);
			}
		}
		private Characteristic charact = new Characteristic();
		public Characteristic Charact { get => charact; set { SetProperty(ref charact, value); UpdateF(); UpdateSigma(); } }
		private DateTime time;

		public DateTime Time { get => time; set => SetProperty(ref time, value); }

		private int number;

		public int Number { get => number; set => SetProperty(ref number, value); }

		private string coment;

		public string Coment { get => coment; set => SetProperty(ref coment, value); }

		private bool validationFlag;

		public bool ValidationFlag { get => validationFlag; set => SetProperty(ref validationFlag, value); }

		public void UpdateF() => OnPropertyChanged(nameof(F));
		public void UpdateSigma() => OnPropertyChanged(nameof(Sigma));
	}
}
