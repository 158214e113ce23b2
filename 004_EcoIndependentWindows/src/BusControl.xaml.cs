/*
 * Drives one bus strip: its title and channel text, a post/pre label, an assignment button whose
 * colour follows ModeLeft, and click-based selection. ModeLeft chooses a colour and stores it in
 * currentBrushLeft, which IsSelected and SetColorsWhenDeselected then reapply as the button
 * stroke. Clicks on the left and right areas each increment their own counter: an odd count marks
 * that side selected and an even count marks it deselected. A deselecting click flips
 * NothingSelected, which raises PropertyChanged for bindings. The first click sets controlinit,
 * and from then on ModeLeft stops forcing the stroke thickness.
 */
namespace EcoIndependentWindows
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using Galritra.Objects;

	public partial class BusControl : UserControl, INotifyPropertyChanged
	{
		SurfaceObject m_SurfaceObj = null;

		public SurfaceObject Bus_SurfaceObject
		{
			get { return m_SurfaceObj; }
			set { m_SurfaceObj = value; }
		}
		
		private bool isSelected = false;
		private bool isSelectedType1 = false;
        private Brush brushleft = Brushes.Gray;
        private Brush brushright = Brushes.Gray;
	  

		private bool isCollapsed = false;
		private bool showSelectedHightlight = false;

		/// <summary>
		/// Holds the stroke colour last chosen by ModeLeft, so that later selection changes redraw
		/// the button in that same colour.
		/// </summary>
		public Brush currentBrushLeft = Brushes.Gray;
		public Brush currentBrushRight = Brushes.Gray;

		/// <summary>
		/// Stays false until the first left or right click. While it is false, ModeLeft cases 0 to
		/// 3 also set StrokeThickness to 3.
		/// </summary>
		private bool controlinit = false;

		public event PropertyChangedEventHandler PropertyChanged;


		/// <summary>
		/// InitializeComponent must run first because every later step writes to named XAML
		/// elements. SetColorsWhenDeselected then applies the initial grey currentBrushLeft and
		/// zeroes both click counters.
		/// </summary>
		public BusControl()
		{
			this.InitializeComponent();
			SetColorsWhenDeselected();
			ItemDeselectedLeft = true;
			ItemDeselectedRight = true;
			IsCollapsed = false;
		}

		#region Properties

		public string TitletextLeft
		{
			get { return this.TitleLeft.Text; }
			set { this.TitleLeft.Text = value; }
		}

		public string ChantextLeft
		{
			get { return this.ChannelNumberLeft.Text; }
			set { this.ChannelNumberLeft.Text = value; }
		}

     

       


        private String busNameLeft = "";
		public string BusNameLeft
		{
			get { return busNameLeft; }
			set 
			{ 
				busNameLeft = value;
				TitleLeft.Text = busNameLeft;
			}
		}

       

		private int postPreLeft = 0;
		public int PostPreLeft
		{
			get { return postPreLeft; }
			set 
			{

                postPreLeft = value;
              
                // FindResource throws if no "TextFade" resource is found, before any label text is
                // changed.
                Storyboard sb = this.FindResource("TextFade") as Storyboard;
                // Maps the value to a label. A value of 1 or less gives PostFader, 2 gives PreEQ,
                // 3 gives PreFader and 4 gives PostMute. Anything above 4 keeps the empty text, so
                // 7 shows nothing. The fade storyboard restarts on every set.
                txtPostPreLeft.Text = "";
                if (postPreLeft <= 1) txtPostPreLeft.Text = "PostFader";
                if (postPreLeft == 2) txtPostPreLeft.Text = "PreEQ";
                  if (postPreLeft == 3) txtPostPreLeft.Text = "PreFader";
                  if (postPreLeft == 4) txtPostPreLeft.Text = "PostMute";
                   sb.Begin();
               
			}
		}

		private int widthMode = 0;
		/// <summary>
		/// Used by UpdateGUI_InBusPair: a value of 1 makes VcaButtonLeft 300 wide, and any other
		/// value makes it 113 wide.
		/// </summary>
		public int WidthMode
		{
			get  { return widthMode; }
			set  { widthMode = value; }
		}

		public bool IsCollapsed
		{
			get { return isCollapsed; }
			set
			{
				isCollapsed = value;
				if (isCollapsed)
				{
					stackPanelLeft.Visibility = Visibility.Collapsed;
				}
				else
				{
					stackPanelLeft.Visibility = Visibility.Visible;
				}
			}
		}

		/// <summary>
		/// Both branches set the stroke to currentBrushLeft, so only the border changes: white when
		/// selected, transparent otherwise.
		/// </summary>
		public virtual bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				if (isSelected)
				{
					AssignButtonLeft.Stroke = this.currentBrushLeft;
					brdr.BorderBrush = Brushes.White;
				}
				else
				{
					AssignButtonLeft.Stroke = this.currentBrushLeft;
					brdr.BorderBrush = Brushes.Transparent;
				}
			}
		}

		/// <summary>
		/// Selected shows the left panel at full opacity, and deselected dims it to 0.4 without
		/// hiding it.
		/// </summary>
		public bool IsSelectedType1
		{
			get { return isSelectedType1; }
			set
			{
				isSelectedType1 = value;
				if (isSelectedType1)
				{
					stackPanelLeft.Opacity = 1;
				}
				else
				{
					stackPanelLeft.Opacity = 0.4;
				}
			}
		}
			 private int modeLeft = 0;
		/// <summary>
		/// Cases 0, 1, 2 and 3 give SkyBlue, DeepPink, Yellow and Gold. Each case sets the button
		/// stroke, gradientStopLeft, currentBrushLeft and brushleft to that colour. For example,
		/// ModeLeft = 2 turns both the stroke and the gradient stop yellow.
		/// </summary>
		public int ModeLeft
		{
			get { return modeLeft; }
			set
			{
				modeLeft = value;
				switch (value)
				{
					case 0:
						LinearGradientBrush brushstrip = new LinearGradientBrush();
						brushstrip.StartPoint = new System.Windows.Point(0.5, 0);
						brushstrip.EndPoint = new System.Windows.Point(0.5, 1);
						brushstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black , 0));
						brushstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black , 1));
						brushstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red , 0.33));

						brushstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red, 0.66));
					
						TitleLeft.Foreground = Brushes.White;
						AssignMentLeft.Foreground = Brushes.White;
						// Before any click, choosing a mode also thickens the stroke to 3. After
						// the first click, the thickness set earlier is kept.
						if (!controlinit)
						{
							AssignButtonLeft.StrokeThickness = 3;
							AssignButtonLeft.Stroke = Brushes.SkyBlue;
						}
						this.currentBrushLeft = Brushes.SkyBlue;
						AssignButtonLeft.Stroke = this.currentBrushLeft;
						gradientStopLeft.Color = Colors.SkyBlue;
						this.brushleft = Brushes.SkyBlue;
						
						break;
					case 1:
						LinearGradientBrush pinkstrip = new LinearGradientBrush();
						pinkstrip.StartPoint = new System.Windows.Point(0.5, 0);
						pinkstrip.EndPoint = new System.Windows.Point(0.5, 1);
						pinkstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0));
						pinkstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 1));
						pinkstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Yellow, 0.33));
						pinkstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Yellow, 0.66));
						
						TitleLeft.Foreground = Brushes.White;
						AssignMentLeft.Foreground = Brushes.White;
						if (!controlinit)
						{
							AssignButtonLeft.StrokeThickness = 3;
							AssignButtonLeft.Stroke = Brushes.DeepPink;
						}
						this.currentBrushLeft = Brushes.DeepPink;
						AssignButtonLeft.Stroke = this.currentBrushLeft;
						gradientStopLeft.Color = Colors.DeepPink;
						this.brushleft = Brushes.DeepPink;
						break;
					case 2:
						LinearGradientBrush yellowstrip = new LinearGradientBrush();
						yellowstrip.StartPoint = new System.Windows.Point(0.5, 0);
						yellowstrip.EndPoint = new System.Windows.Point(0.5, 1);
						yellowstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0));
						yellowstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 1));
						yellowstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Green, 0.33));
						yellowstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Green, 0.66));
						
						TitleLeft.Foreground = Brushes.White;
						AssignMentLeft.Foreground = Brushes.White;
						if (!controlinit)
						{
							AssignButtonLeft.StrokeThickness = 3;
							AssignButtonLeft.Stroke = Brushes.Yellow;
						}
						this.currentBrushLeft = Brushes.Yellow;
						AssignButtonLeft.Stroke = this.currentBrushLeft;
						gradientStopLeft.Color = Colors.Yellow;
						this.brushleft = Brushes.Yellow;
						break;
					case 3:
						LinearGradientBrush redstrip = new LinearGradientBrush();
						redstrip.StartPoint = new System.Windows.Point(0.5, 0);
						redstrip.EndPoint = new System.Windows.Point(0.5, 1);
						redstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0));
						redstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 1));
						redstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red, 0.33));
						redstrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Red, 0.66));
						
 						TitleLeft.Foreground = Brushes.White;
						AssignMentLeft.Foreground = Brushes.White;
						if (!controlinit)
						{
							AssignButtonLeft.StrokeThickness = 3;
							AssignButtonLeft.Stroke = Brushes.Gold;
						}
						this.currentBrushLeft = Brushes.Gold;
						AssignButtonLeft.Stroke = this.currentBrushLeft;
						gradientStopLeft.Color = Colors.Gold;
						this.brushleft = Brushes.Gold;
						break;
					// Any other value, including negatives, resets everything to grey and clears
					// the assignment text. The stroke thickness is left unchanged.
					default:
						LinearGradientBrush greystrip = new LinearGradientBrush();
						greystrip.StartPoint = new System.Windows.Point(0.5, 0);
						greystrip.EndPoint = new System.Windows.Point(0.5, 1);
						greystrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0));
						greystrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 1));
						greystrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0.33));
						greystrip.GradientStops.Add(new GradientStop(System.Windows.Media.Colors.Black, 0.66));
 						TitleLeft.Foreground = Brushes.White;
						AssignMentLeft.Foreground = Brushes.White;
						AssignMentLeft.Text = string.Empty;
						AssignButtonLeft.Stroke = Brushes.Gray;
						this.currentBrushLeft = Brushes.Gray;
						gradientStopLeft.Color = Colors.Gray;
						this.brushleft = Brushes.Gray;
						break;
				}
			}
		}

      

        /// <summary>
        /// Registered under the name "ModeforLayers" with an int default of 0. Bindings go through
        /// GetValue and SetValue directly, so they bypass the wrapper below.
        /// </summary>
        public static readonly DependencyProperty ModeforLayerProperty = DependencyProperty.Register("ModeforLayers", typeof(int), typeof(BusControl));

        public int ModeforLayers
        {
            get { return (int)GetValue(ModeforLayerProperty); }
            set { SetValue(ModeforLayerProperty, value); }
        }		
		#endregion

		private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			
		}


		/// <summary>
		/// Setting this to true only stores it. Setting it to false toggles NothingSelected, so
		/// every deselecting click, left or right, flips that flag and raises a change
		/// notification.
		/// </summary>
		private bool ShowSelectedHightlight
		{
			get { return showSelectedHightlight; }
			set
			{
				showSelectedHightlight = value;
				if (!showSelectedHightlight)
				{
					NothingSelected = !NothingSelected;
				}
			}
		}		

		/// <summary>
		/// Checks for null so that raising the event with no subscribers does nothing.
		/// </summary>
		private void NotifyUpdate(string fieldName)
		{
			if (this.PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
			}
		}

		private bool nothingSelected = false;
		private bool NothingSelected
		{
			get { return nothingSelected; }
			set
			{
				nothingSelected = value;
				NotifyUpdate("NothingSelected");
			}
		}

		/// <summary>
		/// Zeroing both counters makes the next click on either side count as odd, which means
		/// select.
		/// </summary>
		private void SetColorsWhenDeselected()
		{
			AssignButtonLeft.Stroke = currentBrushLeft;
			leftclicks = 0;
			rightclicks = 0;
		}

		/// <summary>
		/// Both branches make the left panel visible, undoing IsCollapsed; only the button width
		/// depends on WidthMode.
		/// </summary>
		private void UpdateGUI_InBusPair()
		{
			if (this.WidthMode == 1)
			{
				stackPanelLeft.Visibility = Visibility.Visible;
				VcaButtonLeft.Width = 300;
			}
			else
			{
				stackPanelLeft.Visibility = Visibility.Visible;
				VcaButtonLeft.Width = 113;
			}
		}

		private int leftclicks = 0;
		/// <summary>
		/// First click: leftclicks becomes 1, which is odd, so the side is selected. Second click:
		/// leftclicks becomes 2, which is even, so the side is deselected and NothingSelected
		/// flips.
		/// </summary>
		private void OnMouseDownLeft(object sender, MouseButtonEventArgs e)
		{
			if (!controlinit)
			{
				controlinit = true;
			}
			leftclicks ++;
			bool oddVal = IsOdd(leftclicks);
			if(oddVal)
			{
				this.ShowSelectedHightlight = true;
				this.ItemDeselectedLeft = false;	
			}
			else
			{
				this.ShowSelectedHightlight = false;
				this.ItemDeselectedLeft = true;	
			}
		}

		  /// <summary>
		  /// In C# the % operator keeps the sign, so -3 % 2 is -1. Testing != 0 therefore still
		  /// reports negative odd numbers as odd.
		  /// </summary>
		  static bool IsOdd(int value)
        {
            return value % 2 != 0;
        }
   
		private bool ItemDeselectedLeft
		{ get; set; }

		private bool ItemDeselectedRight
		{ get; set; }

		private int rightclicks = 0;
		/// <summary>
		/// Keeps its own counter but shares ShowSelectedHightlight, and therefore NothingSelected,
		/// with the left side.
		/// </summary>
		private void OnPreviewMouseDownRight(object sender, MouseButtonEventArgs e)
		{
			if (!controlinit)
			{
				controlinit = true;
			}
			rightclicks ++;
			bool oddVal = IsOdd(rightclicks);
			if(oddVal)
			{
				this.ShowSelectedHightlight = true;
				this.ItemDeselectedRight = false;	
			}
			else
			{
				this.ShowSelectedHightlight = false;
				this.ItemDeselectedRight = true;	
			}
		}
	}
}
