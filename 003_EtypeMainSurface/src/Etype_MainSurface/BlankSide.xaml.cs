using System.Windows;

namespace Etype_MainSurface
{
	/// <summary>
	/// Interaction logic for BlankSide.xaml
	/// </summary>
	public partial class BlankSide : Window
	{
		/// <summary>
		/// Holds no content of its own; the constructor only loads the XAML.
		/// </summary>
		public BlankSide()
		{
			InitializeComponent();
		}
	}
}
