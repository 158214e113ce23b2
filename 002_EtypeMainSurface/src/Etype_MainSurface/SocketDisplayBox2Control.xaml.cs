/*
 * Drives a panel button's look through named styles. Setting ActiveRack_Property or Selected_Value
 * calls updateSwitchStatus, which picks one of four style keys from the pair and passes it to
 * Style_Value. Style_Value looks that key up as a resource and applies it to Display_Box.
 * HasOutputs_Property re-assigns the current selection to force the same refresh. Text, display
 * mode and availability visibility are stored without affecting which style is chosen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SocketDisplayBox2Control.xaml
    /// </summary>
    public partial class SocketDisplayBox2Control : UserControl
    {
        // Style Property
        public static readonly DependencyProperty Style_Property = DependencyProperty.Register("Style_Value", typeof(string), typeof(SocketDisplayBox2Control));
        /// <summary>
        /// Holds the style found by the latest Style_Value lookup, and is read only within that
        /// setter.
        /// </summary>
        private Style newStyle;

        public string Style_Value
        {
            get { return (string)GetValue(Style_Property); }
            set
            {
                // FindResource searches this control's resources, then its ancestors and the
                // application, and throws when the key is missing. So the catch covers an unknown
                // key, and the null branch covers a resource that exists but isn't a Style.
                try
                {
                    newStyle =  FindResource(value) as Style;
                    if (newStyle != null)
                    {
                        Display_Box.Style = newStyle;
                    }
                    else
                    {
                        Console.WriteLine("Cant find");
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ex", ex);
                }
            }
        }

        // Used for indication if there is Availability.
        public static readonly DependencyProperty Availability_Property  = DependencyProperty.Register("Availability_Value", typeof(Visibility), typeof(SocketDisplayBox2Control), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// The registered metadata defaults this to Collapsed, so the indicator stays hidden until
        /// something sets it to Visible.
        /// </summary>
        public Visibility Availability_Value
        {
            get { return (Visibility)GetValue(Availability_Property); }
            set { 
                    SetValue(Availability_Property,value);
                }
        }

        /// <summary>
        /// Holds the selection code; 0xFF means not selected, and updateSwitchStatus treats any
        /// other value as selected.
        /// </summary>
        private UInt16 Selected = 0xFF;
        private bool HasOutputs = false;

        private bool m_ActiveRack_Property;
        /// <summary>
        /// Stored by DisplayMode_Property and checked by Displayed_String_Value; it starts in
        /// NormalMode.
        /// </summary>
        private SwitchDisplayMode CurrentDisplayMode = SwitchDisplayMode.NormalMode;

        public SocketDisplayBox2Control()
        {
            InitializeComponent();
        }
        public enum SwitchDisplayMode
        {
            NormalMode,
            RackDisplayMode
        }
        public SwitchDisplayMode DisplayMode_Property
        {
            get { return CurrentDisplayMode; }
            set 
            {
                CurrentDisplayMode = value;
                switch (CurrentDisplayMode)
                {
                    case SwitchDisplayMode.NormalMode:
                        break;
                    case SwitchDisplayMode.RackDisplayMode:
                        break;
                }
            }
        }

        /// <summary>
        /// Every assignment restyles the button, even when the value doesn't change.
        /// </summary>
        public bool ActiveRack_Property
        {
            get { return m_ActiveRack_Property; }
            set { 
                m_ActiveRack_Property = value;
                updateSwitchStatus();
              }
        }

        /// <summary>
        /// Works on DisplayText directly rather than through a dependency property; changing the
        /// text never changes the button's style.
        /// </summary>
        public string Displayed_String_Value
        {
            get { return DisplayText.Text; }
            set {
                DisplayText.Text = value; 
                if (CurrentDisplayMode == SwitchDisplayMode.NormalMode) // Normal Mode
                {
                    if (value == "") // Display is turned off
                    {
                    }
                    else // Display is ON.
                    {
                        if (Selected == 0xFF)  // Not selected.
                        {
                        }
                        else
                        {
                        }
                    }
                }
                else if (CurrentDisplayMode == SwitchDisplayMode.RackDisplayMode) // Rack Mode
                {
                }
            }
        }

        // Flags whether the switch has outputs.
        public bool HasOutputs_Property
        {
            get { return HasOutputs; }
            set 
            { 
                HasOutputs = value; 
                Selected_Value = Selected_Value; // Re-applies the current selection status.
            }
        }

        /// <summary>
        /// Picks the style key from two inputs. For example, an active rack with Selected_Value
        /// 0x01 gives "SelectedActiveButton", and an inactive rack with 0xFF gives
        /// "NotSelectedNonActiveButton". The result goes through Style_Value, so a key missing from
        /// the resources leaves the previous style in place.
        /// </summary>
        private void updateSwitchStatus()
        {
            if (m_ActiveRack_Property == true)
            {
                if (Selected_Value != 0xFF)   // 0xff means OFF
                {
                    Style_Value = "SelectedActiveButton";
                    Console.WriteLine("Button={0} SelectedActiveButton",DisplayText.Text);
                }
                else
                {
                    Style_Value = "NotSelectedActiveButton";
                    Console.WriteLine("Button={0} NotSelectedActiveButton", DisplayText.Text);
                }
            }
            else
            {
                if (Selected_Value != 0xFF)   // 0xff means OFF
                {
                    Style_Value = "SelectedNonActiveButton";
                    Console.WriteLine("Button={0} SelectedNonActiveButton", DisplayText.Text);

                }
                else
                {
                    Style_Value = "NotSelectedNonActiveButton";
                    Console.WriteLine("Button={0} NotSelectedNonActiveButton", DisplayText.Text);
                }
            }
        }

        /// <summary>
        /// Every assignment, including re-assigning the same value, reruns updateSwitchStatus;
        /// HasOutputs_Property relies on that.
        /// </summary>
        public UInt16 Selected_Value
        {
            get { return Selected; }
            set { Selected = value; updateSwitchStatus(); }
        }

        /// <summary>
        /// Marks whichever key event this handler is wired to as handled, so the event stops
        /// routing to parent elements.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
