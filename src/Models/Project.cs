/*
 * A project is an observable collection of series, replaceable only within this class.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using DIAR_2.Helpers;

namespace DIAR_2.Models
{
	public class Project
	{
		public ICollection<Series> Series { get; private set; } = new ObservableCollection<Series>();
	}
}
