/*
 * Holds one boolean mute state for a user control and supplies a value converter that turns that
 * state into a brush. The converter works in one direction only, from state to color.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using System.Windows.Markup;


namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for MuteControl.xaml
    /// </summary>
    public partial class UserMuteControl : UserControl
    {
        /// <summary>
        /// No metadata is given, so the state defaults to false.
        /// </summary>
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("CurrentState", typeof(bool), typeof(UserMuteControl));

        

        public UserMuteControl()
        {
            InitializeComponent();
        }

        public bool CurrentState
        {
            get
            {
                return (bool)GetValue(StateProperty);
            }
            set
            {
                SetValue(StateProperty, value);
            }
        }
    }


    /// <summary>
    /// Maps true to a red brush and false to a green brush.
    /// </summary>
    public class MuteControlForegroundColor : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws if the bound value is null or is not a bool.
            bool state = (bool)value;
            if (state)
                return Brushes.Red;
            else
                return Brushes.Green;
        }

        /// <summary>
        /// Throws on every call, so any binding that uses this converter must not write values back
        /// to its source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
