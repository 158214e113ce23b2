/*
 * WPF user control whose code-behind only loads its XAML layout and exposes a double ShiftValue
 * dependency property.
 */
using System.Windows.Controls;
using System.Windows;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for WetDryControl.xaml
    /// </summary>
    public partial class WetDryControl : UserControl
    {
         //dependancy property for shift
         public static readonly DependencyProperty ShiftProperty =
            DependencyProperty.Register("ShiftValue", typeof(double), typeof(WetDryControl));

         /// <summary>
         /// WPF bindings and styles set the dependency property directly and bypass this wrapper,
         /// so logic placed here would not run for them.
         /// </summary>
         public double ShiftValue
         {
             get { return (double)this.GetValue(WetDryControl.ShiftProperty); }
             set { this.SetValue(WetDryControl.ShiftProperty, value); }
         }


         public WetDryControl()
         {
             this.InitializeComponent();
         }


    }
}
