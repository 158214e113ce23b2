/*
 * Shows one bus or group box whose look follows six dependency properties. Each property is
 * registered with the same OnDisplayChanged callback, so any change reruns UpdateDisplay, whether
 * it comes by binding or through the wrappers. UpdateDisplay redraws the name, the border and the
 * meter visibility. The meter bar heights are not properties: callers push them through
 * DisplayMeterValueProperty, which scales them against the current box height. The constructor
 * runs UpdateDisplay once because WPF does not fire the change callback for default values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    /// <summary>
    /// One box of a bus or group info bar: the bus name, its mode and width, whether it is
    /// selected (Selected_Value other than 0xFF) and, when meters are shown, its left and right
    /// meter levels (0 to 255 of the box height).
    /// </summary>
    public partial class InformBoxDisplay_Control : UserControl
    {
        /// <summary>
        /// The registered names match the wrapper property names, which lets XAML bindings resolve
        /// them.
        /// </summary>
        public static readonly DependencyProperty Displayed_String_Property = DependencyProperty.Register("Displayed_String_Value", typeof(string), typeof(InformBoxDisplay_Control), new UIPropertyMetadata(string.Empty, OnDisplayChanged));
        /// <summary>
        /// The default 0xFF is the unselected value, so a new box starts with the dim gray border.
        /// </summary>
        public static readonly DependencyProperty Selected_Property = DependencyProperty.Register("Selected_Value", typeof(UInt16), typeof(InformBoxDisplay_Control), new UIPropertyMetadata((UInt16)0xFF, OnDisplayChanged));
        public static readonly DependencyProperty Control_Mode_Property = DependencyProperty.Register("Control_Mode", typeof(StateVariableIDs.OutputChannelBusModes), typeof(InformBoxDisplay_Control), new UIPropertyMetadata(StateVariableIDs.OutputChannelBusModes.AuxBusMode, OnDisplayChanged));
        public static readonly DependencyProperty Width_Mode_Property = DependencyProperty.Register("Width_Mode", typeof(StateVariableIDs.OutputChannelBusWidths), typeof(InformBoxDisplay_Control), new UIPropertyMetadata(StateVariableIDs.OutputChannelBusWidths.MonoBus, OnDisplayChanged));
        public static readonly DependencyProperty OddBus_Property = DependencyProperty.Register("OddBus", typeof(bool), typeof(InformBoxDisplay_Control), new UIPropertyMetadata(false, OnDisplayChanged));
        /// <summary>
        /// The default 0 keeps the meters collapsed until a caller sets 1.
        /// </summary>
        public static readonly DependencyProperty DisplayMeters_Property = DependencyProperty.Register("DisplayMetersProperty", typeof(int), typeof(InformBoxDisplay_Control), new UIPropertyMetadata(0, OnDisplayChanged));

        public InformBoxDisplay_Control()
        {
            InitializeComponent();
            UpdateDisplay();
        }

        public string Displayed_String_Value
        {
            get { return (string)GetValue(Displayed_String_Property); }
            // WPF bindings call SetValue directly and bypass this setter, so no logic belongs in
            // it; the change callback does the work.
            set { SetValue(Displayed_String_Property, value); }
        }

        public UInt16 Selected_Value
        {
            get { return (UInt16)GetValue(Selected_Property); }
            set { SetValue(Selected_Property, value); }
        }

        public StateVariableIDs.OutputChannelBusModes Control_Mode
        {
            get { return (StateVariableIDs.OutputChannelBusModes)GetValue(Control_Mode_Property); }
            set { SetValue(Control_Mode_Property, value); }
        }

        public StateVariableIDs.OutputChannelBusWidths Width_Mode
        {
            get { return (StateVariableIDs.OutputChannelBusWidths)GetValue(Width_Mode_Property); }
            set { SetValue(Width_Mode_Property, value); }
        }

        public bool OddBus
        {
            get { return (bool)GetValue(OddBus_Property); }
            set { SetValue(OddBus_Property, value); }
        }

        /// <summary>
        /// 1 shows the meters, 0 hides them.
        /// </summary>
        public int DisplayMetersProperty
        {
            get { return (int)GetValue(DisplayMeters_Property); }
            set { SetValue(DisplayMeters_Property, value); }
        }

        /// <summary>
        /// Sets the two meter bars; 255 fills the box height.
        /// </summary>
        public void DisplayMeterValueProperty(byte left, byte right)
        {
            // Eight units of the height are kept out of the meter range. The clamp keeps the
            // result at zero before layout, while ActualHeight is still 0.
            double full = Math.Max(ActualHeight - 8, 0);
            // For example, with ActualHeight 108, full is 100 and a left value of 128 gives 100 *
            // 128 / 255, about 50.2.
            MeterLeft.Height = full * left / 255.0;
            MeterRight.Height = full * right / 255.0;
        }

        /// <summary>
        /// One static callback serves all six properties; d is the instance whose property changed.
        /// </summary>
        private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InformBoxDisplay_Control)d).UpdateDisplay();
        }

        /// <summary>
        /// Shows the name, marks a selected box with a yellow border and shows or hides the meters.
        /// </summary>
        private void UpdateDisplay()
        {
            DisplayText.Text = Displayed_String_Value;
            // Any value other than 0xFF counts as selected, including 0.
            Display_Box.BorderBrush = Selected_Value != 0xFF ? Brushes.Yellow : Brushes.DimGray;
            // Only exactly 1 shows the meters; 2 or a negative value hides them just as 0 does.
            Meters.Visibility = DisplayMetersProperty == 1 ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
