using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DIAR_2.Helpers
{
	/// <summary>
	/// Base of the models: raises PropertyChanged for the bindings.
	/// </summary>
	public class ObservableObject : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName) =>
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		/// <summary>
		/// Stores the value and raises change for the calling property, only when the value differs.
		/// </summary>
		protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(field, value))
				return;
			field = value;
			OnPropertyChanged(propertyName);
		}
	}
}
