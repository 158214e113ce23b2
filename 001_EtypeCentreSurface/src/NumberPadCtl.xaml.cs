namespace Etype_CentreSurface
{
	using System.Windows;
	using System.Windows.Controls;

	#region " Doc Comment "
	/// <summary>
	/// Interaction logic for NumberPadCtl.xaml
	/// </summary>
	#endregion " Doc Comment "

	public partial class NumberPadCtl 
	{

		/// <summary>
		/// Holds only the digit, point and E buttons; key handling is in EcoWpfButton.
		/// </summary>
		public NumberPadCtl()
		{
			this.InitializeComponent();
		}
	}
}
