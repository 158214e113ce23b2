using CueControls;
using System.Windows;
using System.Windows.Controls;

namespace CueControls
{
	/// <summary>
	/// Interaction logic for SliderCtrl.xaml
	/// </summary>
	public partial class SliderCtrl
	{	
	}
}
