#region File Description

//*******************************************************************************
//
// File:        VCAMeterCtrl.xaml.cs
//
// Purpose:     Code behind (C#) for the VCA meter control. Shows the channel
//              name and a level meter that snaps up and decays gradually.
//
// Language:    C# / WPF
//
//******************************************************************************

#endregion File Description

using System;

using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

namespace MelriRa.GUIControls
{
	/// <summary>
	/// Interaction logic for VCAMeterCtrl.xaml
	/// </summary>
	public partial class VCAMeterCtrl : System.Windows.Controls.UserControl, INotifyPropertyChanged
	{
		/// <summary>
		/// Raises the PropertyChanged event
		/// </summary>
		/// <param name="fieldName"></param>
		void NotifyUpdate(string fieldName) 
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(VCAMeterCtrl));
		public static readonly DependencyProperty MeterProperty = DependencyProperty.Register("MeterValue", typeof(double), typeof(VCAMeterCtrl));
        public static readonly DependencyProperty CurrentTextProperty = DependencyProperty.Register("CurrentText", typeof(string), typeof(VCAMeterCtrl));
        double	meterValue	= 0.0;
		bool	showMeter	= false;

		/// <summary>
		/// Constructor for XAML based custom control
		/// </summary>
		public VCAMeterCtrl()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Hiding only collapses the coloured bar. The black mask stays in place either way.
		/// </summary>
		public bool ShowMeter
		{
			get 
			{ 
				return showMeter; 
			}
			set	
			{
				showMeter = value;
                if (showMeter == false)
                {
                    rectMeter.Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    rectMeter.Visibility = System.Windows.Visibility.Visible;
                }
			}
		}

		public double MeterValue
		{
			get 
			{ 
				return (double)GetValue(MeterProperty); 
			}

			set	
			{
                // if the meter value is moving up, snap it to the new location
                if (value >= MeterValue)
                {
                    // Upward moves are applied at once so a peak shows without lag.
                    meterValue = value;
                }
                // if the meter value is moving down, gradually let it return to the new value
                else
                {
                    // A lower value is not copied. Each call only steps the held level down by
                    // one, so the bar falls back over several updates, and once the level is
                    // exactly zero it stays there.
                    if(meterValue != 0.0)
                        meterValue -= 1.0;
                }
                // The mask is anchored to the right edge and covers the unlit part of the bar. If
                // the lookup returns 0 the width is 57, the whole bar; if it returns 55 only 2
                // pixels stay covered.
                rectMask.Width = 55 - Galritra.Meters.getmeterLookup55((UInt16)meterValue) + 2;
				SetValue(MeterProperty, meterValue);
			}
		}
        public void KillMeterValue()
        {
            // Drops straight to zero without the gradual fall, and the 57-pixel mask covers the
            // whole bar.
            meterValue = 0.0;
            rectMask.Width = 57;
            SetValue(MeterProperty, meterValue);
        }
		public string CurrentText
		{
			get 
			{ 
				return (string)GetValue(CurrentTextProperty); 
			}

			set	
			{
				SetValue(CurrentTextProperty, value);

                System.Windows.Controls.Canvas.SetTop(this.txtChannelName, -6);
			}
		}
	}
}
