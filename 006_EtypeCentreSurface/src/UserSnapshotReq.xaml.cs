/*
 * Dialog window whose two buttons close it by setting DialogResult, true from Overwrite_Click and
 * false from Cancel_Overwrite.
 */
using System.Windows;

namespace Etype_CentreSurface
{
	public partial class UserSnapshotReq : Window
	{
		public UserSnapshotReq()
		{
			InitializeComponent();
		}

		private void Overwrite_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void Cancel_Overwrite(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
