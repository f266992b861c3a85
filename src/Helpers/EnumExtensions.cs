using System;
using System.ComponentModel;
using System.Reflection;

namespace DIAR_2.Helpers
{
	public static class EnumExtensions
	{
		/// <summary>
		/// The [Description] text of the enum value, or its name when it has none.
		/// </summary>
		public static string GetDescription(this Enum value) =>
			value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description
			?? value.ToString();
	}
}
