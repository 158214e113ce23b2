namespace Etype_CentreSurface
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media.Animation;

	#region " Doc Comment "
	/// <summary>
	/// Interaction logic for NumberPadDisplay.xaml
	/// </summary>
	#endregion " Doc Comment "

	public partial class NumberPadDisplay 
	{

		#region " Members "
		/// <summary>
		/// Longest number kept in the entry string; longer input drops characters from the front.
		/// </summary>
		private const int MaxLength = 9;
		private const char EnterChar = 'E';
		private static NumberPadDisplay instance;
		private Storyboard _slideUpStoryboard;
		/// <summary>
		/// Static, so the text survives across instances, though Factory creates only one.
		/// </summary>
		private static string _numberPadString;

		public enum PadAction
		{
			Clear,
			Enter
		}

		public event EventHandler<NumberPadEventArgs> NumberPadAction;

		#endregion " Members "

		#region " Constructors "

		#region " Doc Comment "
		/// <summary>
		/// Initializes a new instance of the <see cref="NumberPadDisplay" /> class.
		/// </summary>
		#endregion " Doc Comment "
		private NumberPadDisplay(CentreSurfaceDm dm)
		{
			this.InitializeComponent();
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Surface)
            {
                // On the Surface console the height is fixed before Top and the animation are
                // computed from it.
                this.Height = 50;  // Surface doesn't deal well with resizing the window afterwards
            }

            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;


            this.MyDeviceManager = dm;

			// Rests 5 pixels above the bottom of the central screen; the slide-up animation ends
			// at this same position.
			this.Top = App.CentralTop + Galritra.Objects.BaseObject.CentralScrenHeight - Height - 5;
			this.Left = App.CentralLeft;
			this.WindowStyle = WindowStyle.None;
			this.ResizeMode = ResizeMode.NoResize;

			// Initialise the up down animation behaviour
			var slideUpAnimation = new DoubleAnimation();

			
			// Starts 5 pixels below the central screen so the slide begins off screen.
			slideUpAnimation.From = App.CentralTop + Galritra.Objects.BaseObject.CentralScrenHeight +5;  // Below bottom of screen
			slideUpAnimation.To = App.CentralTop + Galritra.Objects.BaseObject.CentralScrenHeight - Height - 5; ;
			slideUpAnimation.Duration = new Duration(TimeSpan.FromMilliseconds(300));
			slideUpAnimation.AccelerationRatio = 0.1;

			this._slideUpStoryboard = new Storyboard();
			_slideUpStoryboard.Children.Add(slideUpAnimation);

			Storyboard.SetTargetName(slideUpAnimation, this.Name);
			Storyboard.SetTargetProperty(slideUpAnimation, new PropertyPath(System.Windows.Window.TopProperty));
			this.IsVisibleChanged += Window_IsVisiblityChanged;
		}

		#endregion " Constructors "

		#region " Properties "

		#region " Doc Comment "
		/// <summary>
		/// Gets or sets the number pad string.
		/// </summary>
		/// <value>
		/// The number pad string.
		/// </value>
		#endregion " Doc Comment "
		public string NumberPadString
		{
			get { return _numberPadString; }
			set
			{
				// Reasserted on every update because other topmost windows can cover this one.
				Topmost = true;  // Touchattack windows like to try and hide this one.
				_numberPadString = value;
				// A string ending in the enter character is not trimmed, so the E always reaches
				// the check below. Otherwise, 10 characters are cut to the last 9.
				if (_numberPadString.Length > MaxLength && _numberPadString.Substring(_numberPadString.Length - 1, 1) != EnterChar.ToString())
					_numberPadString = _numberPadString.Substring(1, MaxLength);

				if (_numberPadString.Length > 0)
				{
					// check for the enter character
					if (_numberPadString.Contains(EnterChar))
					{
						char[] charsToTrim = { EnterChar };
						// Trims E only from the ends; the pad string then keeps the digits while
						// the pad hides.
						_numberPadString = _numberPadString.Trim(charsToTrim);
						this.OnNumberPadEvent(new NumberPadEventArgs { Command = PadAction.Enter});
						this.Visibility = Visibility.Collapsed;
					}
					else
					{
						NumberPadText.Text = _numberPadString;
						this.Show();
						Topmost = true;
					}
				}
				else
				{
					NumberPadText.Text = string.Empty;
					this.Visibility = Visibility.Collapsed;
				}
			}
		}

		#endregion " Properties "

        #region " Singleton Factory "

        public static NumberPadDisplay Factory(CentreSurfaceDm dm)
		{
			return instance ?? (instance = new NumberPadDisplay(dm));
		}

        /// <summary>
        /// The centreSurfaceDM.
        /// </summary>
        private CentreSurfaceDm MyDeviceManager { get; set; }

		#endregion " Singleton Factory "

		#region " Methods "

		#region " Doc Comment "
		/// <summary>
		/// The clear string.
		/// </summary>
		#endregion " Doc Comment "
		public void ClearString()
		{
			// Clear the string
			this.Visibility = Visibility.Hidden;
			// Setting an empty string takes the setter's empty branch, which collapses the window.
			NumberPadString = string.Empty;
			NumberPadText.Text = string.Empty;
			this.OnNumberPadEvent(new NumberPadEventArgs { Command = PadAction.Clear });
		}

		#region " Doc Comment "

		/// <summary>
		/// Called when [number pad event].
		/// </summary>
		/// <param name="e">The <see cref="Etype_CentreSurface.NumberPadEventArgs" /> instance containing the event data.</param>
		#endregion " Doc Comment "
		protected virtual void OnNumberPadEvent(NumberPadEventArgs e)
		{
			EventHandler<NumberPadEventArgs> handler = this.NumberPadAction;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion " Methods "

		#region " Events "

		#region " Doc Comment "
		/// <summary>
		/// Windows the is visiblity changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.DependencyPropertyChangedEventArgs" /> instance containing the event data.</param>
		#endregion " Doc Comment "
		private void Window_IsVisiblityChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// The slide plays only when there is text and the window has become fully visible, so
			// collapsing or hiding it never animates.
			if (_numberPadString.Length > 0 && this.Visibility == Visibility.Visible)
			{
				this._slideUpStoryboard.Begin(this);
			}

			Topmost = true;
			this.Focus();
			this.Activate();
		}

		private void ExitBtn_Click(object sender, RoutedEventArgs e)
		{
			this.ClearString();
		}



		#endregion " Events "
	}

	#region " Doc Comment "
	/// <summary>
	/// The NumberPad event args.
	/// </summary>
	#endregion " Doc Comment "
	public class NumberPadEventArgs : System.EventArgs
	{
		#region " Methods "

		#region " Properties "
		#region " Doc Comment "

		/// <summary>
		/// Gets or sets the command.
		/// </summary>
		/// <value>
		/// The command.
		/// </value>
		#endregion " Doc Comment "
		public NumberPadDisplay.PadAction Command { get; set; }

		#endregion " Properties "

		#endregion " Methods "	
	}
}
