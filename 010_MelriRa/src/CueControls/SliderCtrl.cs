/*
 * Implements a vertical slider that maps the integer range MinValue to MaxValue linearly onto the
 * track, with smaller values placing the thumb lower. Dragging the captured thumb turns the
 * pointer's Y into a position, moves the thumb there and converts that position into CurrentValue.
 * Changing any of the three properties recomputes the shared scale factor or position and moves
 * the thumb to match.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CueControls
{
	public partial class SliderCtrl : UserControl
	{
		private static Int32 DEF_MIN_VALUE = 0;
		private static Int32 DEF_MAX_VALUE = 127;

		public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(Int32), typeof(SliderCtrl), new FrameworkPropertyMetadata(DEF_MIN_VALUE));
		public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(Int32), typeof(SliderCtrl), new FrameworkPropertyMetadata(DEF_MAX_VALUE));
		public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.Register("CurrentValue", typeof(Int32), typeof(SliderCtrl), new FrameworkPropertyMetadata(0));

		private double _sliderHeight = 0;
		/// <summary>
		/// Value units per unit of thumb travel; it is zero when the range is empty.
		/// </summary>
		private double _PositiontoValueScaleFactor;
		/// <summary>
		/// Last position given to MoveSlider, which is the thumb's bottom edge measured from the
		/// canvas top.
		/// </summary>
		private double _CurrentPos = 0;

		private EventArgs _emptyArgs = new EventArgs();

		public SliderCtrl()
		{
			InitializeComponent();
			this.MouseDown += new MouseButtonEventHandler(SliderCtrl_MouseDown);
			this.MouseUp += new MouseButtonEventHandler(SliderCtrl_MouseUp);

			elSlider.MouseMove += new MouseEventHandler(elSlider_MouseMove);

			_sliderHeight = sliderTrack.ActualHeight;
			UpdateScaleFactor();

			// These notifications also fire for bindings, styles or direct SetValue calls, which
			// skip the clamping CLR setters, so the thumb still follows those changes.
			DependencyPropertyDescriptor prop = DependencyPropertyDescriptor.FromProperty(MaxValueProperty, typeof(SliderCtrl));
			prop.AddValueChanged(this, OnMaxValue_Changed);

			prop = DependencyPropertyDescriptor.FromProperty(MinValueProperty, typeof(SliderCtrl));
			prop.AddValueChanged(this, OnMinValue_Changed);

			prop = DependencyPropertyDescriptor.FromProperty(CurrentValueProperty, typeof(SliderCtrl));
			prop.AddValueChanged(this, OnCurrentValue_Changed);
		}

		public int MinValue
		{
			get { return (Int32)GetValue(MinValueProperty); }
			set
			{
				if (value > MaxValue) value = MaxValue;
				SetValue(MinValueProperty, value);
				UpdateScaleFactor();
			}
		}

		public int MaxValue
		{
			get { return (Int32)GetValue(MaxValueProperty); }
			set
			{
				if (value < MinValue) value = MinValue;
				SetValue(MaxValueProperty, value);
				UpdateScaleFactor();
			}
		}

		public int CurrentValue
		{
			get { return (Int32)GetValue(CurrentValueProperty); }
			set
			{
				if (value < MinValue) value = MinValue;
				if (value > MaxValue) value = MaxValue;
				SetValue(CurrentValueProperty, value);
				double pos = CalcPosition(value);
				MoveSlider(pos);
			}
		}

		public void OnMaxValue_Changed(object sender, EventArgs arg)
		{
			UpdateScaleFactor();
			double pos = CalcPosition(CurrentValue);
			MoveSlider(pos);
		}

		public void OnMinValue_Changed(object sender, EventArgs arg)
		{
			UpdateScaleFactor();
			double pos = CalcPosition(CurrentValue);
			MoveSlider(pos);
		}

		private void OnCurrentValue_Changed(object sender, EventArgs arg)
		{
			double pos = CalcPosition(CurrentValue);
			// Skips the move when the setter or a drag has already put the thumb at this position.
			if (_CurrentPos != pos)
				MoveSlider(pos);
		}

		private void UpdateScaleFactor()
		{
			// The int range is divided as a double. For example, a range of 0 to 100 on a 110-unit
			// track with a 10-unit thumb gives 100 / 100 = 1.
			_PositiontoValueScaleFactor = (MaxValue - MinValue) / (sliderTrack.Height - elSlider.Height);
		}

		private void elSlider_MouseMove(object sender, MouseEventArgs e)
		{
			// Half the thumb height is added so that a pointer at the thumb's centre maps to its
			// bottom edge. Moves are accepted only while the left button is down and within 3
			// units beyond the track's ends.
			double eventPos = (e.GetPosition(this)).Y + (elSlider.Height / 2);

			if ((eventPos >= (elSlider.Height - 3)) &&
					(eventPos < sliderTrack.Height + 3) &&
					(e.LeftButton == MouseButtonState.Pressed))
			{
				MoveSlider(eventPos);
				CalcCurrentValue(eventPos);
			}

			e.Handled = true;
		}

		private void MoveSlider(double position)
		{
			// Canvas.Top sets the thumb's top edge, so its bottom edge lands on the given
			// position.
			elSlider.SetValue(Canvas.TopProperty, position - elSlider.Height);
			_CurrentPos = position;
		}

		private void CalcCurrentValue(double position)
		{
			// With factor 1 and minimum 0, a position of 60 gives (110 - 60) × 1 + 0 = 50. The
			// setter then clamps the value and repositions the thumb.
			CurrentValue = (Int32)((sliderTrack.ActualHeight - position) * _PositiontoValueScaleFactor + MinValue);
		}

		private double CalcPosition(double value)
		{
			double Position = 0;

			if (_PositiontoValueScaleFactor > 0)
			{
				// This is the inverse of CalcCurrentValue: a value of 50 gives 110 - 50 / 1 = 60.
				// A factor of zero leaves the position at 0.
				Position = sliderTrack.Height - ((CurrentValue - MinValue) / _PositiontoValueScaleFactor);
			}

			return Position;
		}

		private void SliderCtrl_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.MouseDevice.DirectlyOver == elSlider)
			{
				//Capture mouse as long we don't have a touch event
				if (elSlider.TouchesCaptured.Count() == 0)
				{
					// Capture keeps MouseMove events arriving while the pointer drags beyond the
					// thumb's bounds.
					elSlider.CaptureMouse();
					e.Handled = true;
				}
			}
		}

		private void SliderCtrl_MouseUp(object sender, MouseButtonEventArgs e)
		{
			if (e.MouseDevice.Captured == elSlider)
			{
				elSlider.ReleaseMouseCapture();
				e.Handled = true;
			}
		}
	}
}
