/*
 * Yes/no dialog: Yes_Click sets DialogResult to true and No_Click sets it to false, which closes a
 * window shown with ShowDialog and returns that value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Etype_CentreSurface
{
	/// <summary>
	/// Interaction logic for UserSnapsnotYesNo.xaml
	/// </summary>
	public partial class UserSnapshotYesNo : Window
	{
		public UserSnapshotYesNo()
		{
			InitializeComponent();
		}

		private void Yes_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
		}

		private void No_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
