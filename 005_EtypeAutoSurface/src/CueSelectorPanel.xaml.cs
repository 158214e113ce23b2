/*
 * Provides one shared cue selector window. Factory creates it off-screen with the given view model
 * as its data context, and it moves into place when it loads, taking the glass style if the
 * desktop supports glass.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Etype_AutoSurface.ViewModel;
using Microsoft.Windows.Shell;

namespace Etype_AutoSurface{
	/// <summary>
	/// Interaction logic for CueSelectorPanel.xaml
	/// </summary>
	public partial class CueSelectorPanel : Window{
		//Constructors
		private CueSelectorPanel(){
			InitializeComponent();
			MetaContainer.Height = 1080;
			MetaContainer.Width = 1920;
		} //CueSelectorPanel

		public static CueSelectorPanel Factory(CueSelectorVM VM){
			Debug.Assert(VM != null);
			// Each call replaces the stored view model, but only the first call builds the window,
			// so later view models never reach an existing window's DataContext.
			_myVM = VM;
			if(_Instance == null){
				_Instance = new CueSelectorPanel{
					Top = -2000,
					DataContext = _myVM
				};
			}
			return _Instance;
		} //Factory

		//Methods
		#region | Events
		protected override void OnGiveFeedback(GiveFeedbackEventArgs e){
			// Hides the cursor while a drag from this window is in progress.
			Mouse.SetCursor(Cursors.None);
			e.Handled = true;
		} //OnGiveFeedback

		private void CueListEditor_Loaded(object sender, RoutedEventArgs e){
			if(SystemParameters2.Current.IsGlassEnabled){
				Style = (Style)Resources[STR_GlassStyle];
			} else {
				Style = null;
			}
			Left = App.AutoLeft;
			Top = App.AutoTop;
		}

		private void onCueList_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e){
			e.Handled = true;
		}
		#endregion
		#region properties
		#endregion

		#region Private Fields
		private const string STR_GlassStyle = "GlassStyle";
		private static CueSelectorPanel _Instance = null;
		private static CueSelectorVM _myVM;
		#endregion Private Fields
	} //CueSelectorPanel
} //NameSpace
