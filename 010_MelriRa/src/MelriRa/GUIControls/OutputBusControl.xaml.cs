/*
 * Exposes an output bus's enable flag, gain, name and on-switch as dependency properties, with
 * every CLR wrapper typed as Int32. Gain is stored as a double and the name as a string, so those
 * wrappers convert the value on each get and set. The setters also copy the value into private
 * fields.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Galritra.Objects;

using System.Windows.Markup;


namespace MelriRa.GUIControls
{
    public partial class OutputBusControl : UserControl
    {
        /// <summary>
        /// No metadata is given, so the Int32 and double properties default to 0 and the name
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty BusEnable_Property            = DependencyProperty.Register("BusEnable_Value",    typeof(Int32), typeof(OutputBusControl));
        public static readonly DependencyProperty BusGain_Property              = DependencyProperty.Register("BusGain_Value",      typeof(double), typeof(OutputBusControl));
        public static readonly DependencyProperty BusName_Property              = DependencyProperty.Register("BusName_Value",      typeof(String), typeof(OutputBusControl));
        public static readonly DependencyProperty BusOnSwSV_Property            = DependencyProperty.Register("BusOnSwSV_Value",    typeof(Int32), typeof(OutputBusControl));

        private int         busEnable_Value             = 0;

        private double      busGain_Value               = 0;
        private int         busOnSwSV_Value             = 0;

        public OutputBusControl()
        {
            InitializeComponent();
        }

        public Int32 BusEnable_Value
        {
            get { return (Int32)GetValue(BusEnable_Property); }
            set { SetValue(BusEnable_Property, value); busEnable_Value = (Int32)value; }
        }

        public Int32 BusGain_Value
        {
            // The cast truncates toward zero: a stored gain of 3.7 reads back as 3, and -2.5 reads
            // back as -2.
            get { return (Int32)(double)GetValue(BusGain_Property); }
            set { SetValue(BusGain_Property, (double)value); busGain_Value = (double)value; }
        }

        public Int32 BusName_Value
        {
            get
            {
                Int32 number;
                // The name is stored as text and read back parsed; null, empty or non-numeric text
                // gives 0, so "12" reads as 12 and "Main" reads as 0.
                return Int32.TryParse((String)GetValue(BusName_Property), out number) ? number : 0;
            }
            set { SetValue(BusName_Property, value.ToString()); busEnable_Value = (Int32)value; }
        }

        public Int32 BusOnSwSV_Value
        {
            get { return (Int32)GetValue(BusOnSwSV_Property); }
            set { SetValue(BusOnSwSV_Property, value); busOnSwSV_Value = (Int32)value; }
        }
    }
}
