using System.Windows;

namespace DIAR_2
{
	public partial class App : Application
	{
	}
}
