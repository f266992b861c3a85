using DIAR_2.Helpers;
using System;
using System.Runtime.Serialization.Json;
using System.Windows;

namespace DIAR_2.Models
{
	public class Characteristic : ObservableObject
	{

		private int d;

		private ArmatureType type;

		public float Ks { get; set; }
		public float A0 { get; set; }
		public float A1 { get; set; }
		public float A2 { get; set; }
		public float A3 { get; set; }
		/// <summary>
		/// Display label built from Type and D; the setters of both raise change for it.
		/// </summary>
		public string Name => $"{Type.GetDescription()}, Ø{D} мм";
		public int D
		{
			get => d;
			set
			{
				d = value;
				OnPropertyChanged(nameof(D));
				OnPropertyChanged(nameof(Name));
			}
		}
		public ArmatureType Type { get => type; set { type = value; OnPropertyChanged(nameof(Type)); OnPropertyChanged(nameof(Name)); } }

		public bool Sel { get; set; }

		/// <summary>
		/// Public field, not a property, so WPF bindings and change notification do not see it.
		/// </summary>
		public CharacteristicCategory Category;
	}
}
