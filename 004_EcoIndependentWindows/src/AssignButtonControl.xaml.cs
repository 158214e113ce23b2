/*
 * Renders a 16-slot assignment as a colored button. Each byte of the slot array is either 0xff for
 * an empty slot or a value for an assigned one, and every redraw goes through SetTypeColor. With
 * no assigned slots the button falls back to a grey look, and with one, that slot's entry in
 * TypeColor colors the gradient and the border. With several, the first assigned slot colors the
 * gradient and the others show as equal-width rectangles named Rect1 to Rect16. Update redraws
 * from VCAList, while Selected, ModeWidth and the size properties write straight into the named
 * XAML elements.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace EcoIndependentWindows
{
   public partial class AssignButtonControl : UserControl
   {
      /// <summary>
      /// Sixteen slots, one per entry of TypeColor; 0xff marks an empty slot and is the only value
      /// the rest of the class treats as unassigned.
      /// </summary>
      byte[] m_Data = new byte[16];
      bool _Selected; 

      private const string STR_Rect = "Rect";
      private const string STR_ChannelNumberPrefix = "Ch ";

      #region Private Fields


      int modeWidth = 113;
      #endregion

      #region Public Fields
      public System.Collections.ArrayList VCAList = new System.Collections.ArrayList();
      #endregion Public Fields

      /// <summary>
      /// Indexed by slot position, not by byte value: slot i uses TypeColor[i] whatever byte it
      /// holds.
      /// </summary>
      private Color[] TypeColor = new Color[16]
         { 
            Colors.Red,
            Colors.Yellow,
            Colors.Green,
            Colors.Brown,
            Colors.Blue,
            Colors.Pink,
            Colors.BlueViolet,
            Colors.Magenta,
            Colors.Cyan,
            Colors.LimeGreen,
            Colors.LightSteelBlue,
            Colors.LemonChiffon,
            Colors.DarkOliveGreen,
            Colors.OrangeRed,
            Colors.IndianRed,
            Colors.LightSkyBlue
         };

      #region Public Constructors
      public AssignButtonControl()
      {
         this.InitializeComponent();

         SetBoarder = Brushes.Black;
         // All slots start empty, so SetType draws the grey state, and that state also replaces
         // the black border set just above with grey.
         for (int i = 0; i < 16; i++)
         {
            m_Data[i] = 0xff;
         }
         SetType = m_Data;

         topLink.Visibility = Visibility.Hidden;
         bottomLink.Visibility = Visibility.Hidden;
         Title.Foreground = Brushes.White;
         ChannelNumber.Foreground = Brushes.White;
      }
      #endregion

      #region Public Properties

      public bool IsAssigned
      {
         get
         {
            // True as soon as one slot holds anything but 0xff; an all-empty array returns false.
            for (int i = 0; i < (m_Data.Length); i++)
            {
               if (!(((m_Data[i])) == 0xff))
                  return true;
            }
            return false;
         }
      }
      #endregion

      public bool Selected
      {
         get
         {
            return _Selected;
         }
         set
         {
            _Selected = value;
            // The border is a shared stroke, so a later SetTypeColor call replaces the red or
            // black chosen here with the slot color.
            if (_Selected)
            {
               SetBoarder = Brushes.Red;
            }
            else
            {
               SetBoarder = Brushes.Black;
            }
         }
      }
      public int ModeWidth
      {
         get
         {
            return modeWidth;
         }
         set
         {
            modeWidth = value;
            // Keeps the button rectangle and its grid column at the same width.
            AssignButtonLeft.Width = value;
            GridLeft.Width = value;
         }
      }


      public Brush SetBoarder
      {
         get { return AssignButtonLeft.Stroke; }
         set { AssignButtonLeft.Stroke = value; }
      }
      public double SetHeight
      {
         get { return AssignButtonLeft.Height; }
         set { AssignButtonLeft.Height = value; }
      }
      public byte[] SetType
      {

         get { return m_Data; }
         set
         {
            m_Data = value;
            SetTypeColor(m_Data);
         }

      }
      public double SetWidth
      {
         get { return AssignButtonLeft.Width; }
         set { AssignButtonLeft.Width = value; }
      }
      public string Titletext
      {
         get { return Title.Text; }

         set
         {
            Title.Text = value;
            // The channel label is one-based from Tag: a Tag of 0 gives "Ch 1" and a Tag of 7
            // gives "Ch 8". Without a Tag only the title changes.
            if (this.Tag != null)
            {
               ChannelNumber.Text = STR_ChannelNumberPrefix + (Convert.ToInt16(this.Tag) + 1).ToString();
            }
         }
      }

      public string ChannelNumberText
      {
         get { return ChannelNumber.Text; }
         set { ChannelNumber.Text = value; }
      }

      public int AssignedCount { get; set; }

      public void SetTypeArray(byte[] dtat_arr)
      {
      }
      public void Update()
      {
         // Builds a fresh all-empty array and marks each index listed in VCAList with its own
         // index, so VCAList {2, 5} sets bytes 2 and 5 and leaves the rest 0xff. Entries must be
         // ints from 0 to 15. The result is only drawn; m_Data and IsAssigned stay as they were.
         byte[] newData = new byte[16];
         for (int i = 0; i < 16; i++)
         {
            newData[i] = 0xff;
         }
         foreach (int index in this.VCAList)
         {
            newData[index] = Convert.ToByte(index);
         }
         SetTypeColor(newData);
      }
      public void SetTypeColor(byte[] dtat_arr)
      {
         // pos ends on the last assigned slot, which is the one drawn when exactly one slot is
         // assigned.
         int count = 0;
         int pos = -1;
         for (int i = 0; i < dtat_arr.Length; i++)
         {
            if (dtat_arr[i] != 0xff)
            {
               count++;
               pos = i;
            }
         }
         int divide = 0;
         // With several slots, the stck16 width is shared among the count - 1 slots shown as
         // rectangles: a width of 90 and three assigned slots give 45 each.
         if (count > 1)
         {
            divide = (int)(stck16.Width / (count - 1));
         }
         else if (count == 1)
         {
            SingleColor(pos);
         }
         else if (count <= 0)
         {
            SingleColor(0xff);
         }
         bool first = true;
         // Slot i maps to the XAML rectangle Rect(i + 1). The first assigned slot colors the main
         // gradient and keeps its rectangle hidden, and each later assigned slot shows its
         // rectangle at the shared width.
         for (int i = 0; i < dtat_arr.Length; i++)
         {
            if (count == 0)
            {
               string NameofObj = STR_Rect + (i + 1).ToString();
               var curobj = this.FindName(NameofObj);
               ((Rectangle)curobj).Visibility = Visibility.Hidden;
            }
            else if (count == 1)
            {
               string NameofObj = STR_Rect + (i + 1).ToString();
               var curobj = this.FindName(NameofObj);
               ((Rectangle)curobj).Visibility = Visibility.Hidden;
            }
            else if (count > 1)
            {
               if (dtat_arr[i] != 0xff)
               {
                  if (first)
                  {
                     first = false;
                     SingleColor(i);
                     string NameofObj = STR_Rect + (i + 1).ToString();
                     var curobj = this.FindName(NameofObj);
                     ((Rectangle)curobj).Visibility = Visibility.Hidden;
                     ((Rectangle)curobj).Width = divide;
                  }
                  else if (!first)
                  {
                     string NameofObj = STR_Rect + (i + 1).ToString();
                     var curobj = this.FindName(NameofObj);
                     ((Rectangle)curobj).Visibility = Visibility.Visible;
                     ((Rectangle)curobj).Width = divide;
                  }
               }
               else
               {
                  string NameofObj = STR_Rect + (i + 1).ToString();
                  var curobj = this.FindName(NameofObj);
                  ((Rectangle)curobj).Visibility = Visibility.Hidden;
               }
            }
         }
      }

      private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
      {
      }
      private void SingleColor(int ind)
      {
         LinearGradientBrush myGLDiagleft = new LinearGradientBrush();
         myGLDiagleft.StartPoint = new Point(0.5, 0);
         myGLDiagleft.EndPoint = new Point(0.5, 1);
         // Any index outside 0..15, including the 0xff passed for no assignment, selects the grey
         // look and clears the AssignMent text.
         if (ind >= 0 && ind < TypeColor.Length)
         {
            gradientStopLeft.Color = TypeColor[ind];
            SetBoarder = new SolidColorBrush(TypeColor[ind]);
         }
         else
         {
            gradientStopLeft.Color = (Color)ColorConverter.ConvertFromString("#FF424242");
            AssignMent.Text = string.Empty;
            SetBoarder = (SolidColorBrush)new BrushConverter().ConvertFrom("#FF808080");
         }
      }
   }
}
