using System.Windows.Controls;

namespace Etype_CentreSurface
{
	public partial class Busy : UserControl
	{
		/// <summary>
		/// The spinner turns from the XAML Loaded trigger, one turn per 1.5 seconds, forever.
		/// </summary>
		public Busy()
		{
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
