/*
 * Drives an assignment button whose colour comes from a type index into a sixteen-colour table,
 * with selection shown as a white border. SetType writes the chosen colour to both the gradient
 * stop and the button stroke. An index past the table resets the button to black with a WhiteSmoke
 * stroke and clears the assignment text. The constructor passes 0xff, so a new button starts in
 * that reset state.
 */
namespace EcoIndependentWindows
{
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows;

	/// <summary>
	/// Interaction logic for VcaAssignButton.xaml
	/// </summary>

	public partial class VcaAssignButton : UserControl
	{
		bool		isSelected = false;
		public VcaAssignButton()
		{
			this.InitializeComponent();
			SetBoarder = Brushes.WhiteSmoke;
			SetType = 0xff;			
			Title.Foreground = Brushes.White;
			AssignMent.Foreground = Brushes.White;
		}

		#region Properties

		public string AssignMentText
		{
			get { return this.AssignMent.Text; }
			set { this.AssignMent.Text = value; }
		}

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				isSelected = value;
				if (isSelected)
				{
					brdr.BorderBrush = Brushes.White;
				}
				else
				{
					brdr.BorderBrush = Brushes.Transparent;
				}
			}
		}

		/// <summary>
		/// Reads and writes the stroke directly, so a later SetType replaces any brush set here.
		/// </summary>
		public Brush SetBoarder
		{
			get { return AssignButton.Stroke; }
			set { AssignButton.Stroke = value; }
		}

		public double SetHeight
		{
			get
			{
				return AssignButton.Height;
			}
			set
			{
				this.AssignButton.Height = value;
			}
		}

		/// <summary>
		/// The getter always returns 1, not the index last set. For example, SetType = 2 gives a
		/// green stop and a green stroke, while 16 or more takes the reset branch. A negative index
		/// passes the length check and throws on the array access.
		/// </summary>
		public int SetType
		{
			get
			{
				return 1;
			}
			set
			{
				if (value < TypeColor.Length)
				{
					gradientStopLeft.Color = TypeColor[value];
					SetBoarder = new SolidColorBrush(TypeColor[value]);
				}
				else
				{
					gradientStopLeft.Color = System.Windows.Media.Colors.Black;
					AssignMent.Text = string.Empty;
                    SetBoarder = Brushes.WhiteSmoke;
				}
			}
		}

		public double SetWidth
		{
			get
			{
				return AssignButton.Width;
			}
			set
			{
				AssignButton.Width = value;
			}
		}

		public string TitletextLeft
		{
			get  { return this.Title.Text; }
			set   { this.Title.Text = value; }
		}

		/// <summary>
		/// Sixteen colours indexed by SetType, so their order decides which colour each index
		/// produces.
		/// </summary>
		private System.Windows.Media.Color[] TypeColor = new System.Windows.Media.Color[]{
			System.Windows.Media.Colors.Red, System.Windows.Media.Colors.Yellow,
			System.Windows.Media.Colors.Green, System.Windows.Media.Colors.Brown,
			System.Windows.Media.Colors.Blue, System.Windows.Media.Colors.Pink,
			System.Windows.Media.Colors.BlueViolet,System.Windows.Media.Colors.Magenta,
			System.Windows.Media.Colors.Cyan, System.Windows.Media.Colors.LimeGreen,
			System.Windows.Media.Colors.LightSteelBlue, System.Windows.Media.Colors.LemonChiffon,
			System.Windows.Media.Colors.DarkOliveGreen, System.Windows.Media.Colors.OrangeRed,
			System.Windows.Media.Colors.IndianRed, System.Windows.Media.Colors.LightSkyBlue 
		};


       /// <summary>
       /// Uses the same "ModeforLayers" name as BusControl. The owner type differs, so the two
       /// registrations do not clash.
       /// </summary>
       public static readonly DependencyProperty ModeforLayerProperty = DependencyProperty.Register("ModeforLayers", typeof(int), typeof(VcaAssignButton));

       public int ModeforLayers
       {
           get { return (int)GetValue(ModeforLayerProperty); }
           set { SetValue(ModeforLayerProperty, value); }
       }		
		#endregion
	}
}
