/*
 * Declares a WPF window class holding integer width and height values, with an empty constructor.
 */
using System.Windows;

namespace Etype_MainSurface
{
	public class MainAssignWnd : Window
	{
		int MainAssignwndWidth = 920;

		int MainAssignwndHeight = 665;

		public MainAssignWnd()
		{

		}
	}
}
