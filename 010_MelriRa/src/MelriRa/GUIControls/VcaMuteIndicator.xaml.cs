#region File Description

//*******************************************************************************
//
// File:        VcaMuteIndicator.cs
//
// Purpose:     Displays VCA and Mute values.
//
// Language:    C# / WPF
//
//******************************************************************************

#endregion File Description


using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Markup;

namespace MelriRa.GUIControls
{
    /// <summary>
    /// Interaction logic for VcaMuteIndicator.xaml
    /// </summary>
    public partial class VcaMuteIndicator : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Shows a mute and a VCA assignment, each passed in as one byte: the low nibble is shown
        /// as a number in a label, and a nonzero high nibble turns on a second "multiple"
        /// indicator. The value 0xFF hides both visuals for that assignment. Each setter stores the
        /// byte in its dependency property and its private field, then updates only its own
        /// visuals, so the two properties work independently.
        /// </summary>
        public static readonly DependencyProperty MUTEValue_Property = DependencyProperty.Register("MUTEValue_Value", typeof(byte), typeof(VcaMuteIndicator));
        public static readonly DependencyProperty VCAValue_Property = DependencyProperty.Register("VCAValue_Value", typeof(byte), typeof(VcaMuteIndicator));
        
        /// <summary>
        /// Both fields start at 0xFF, the value the setters treat as "no assignment"; they keep the
        /// last byte that was set.
        /// </summary>
        private byte mUTEValue_Value = 0xFF;
        private byte vCAValue_Value = 0xFF;

        public VcaMuteIndicator()
        {
            this.InitializeComponent();
        }

        public byte MUTEValue_Value
        {
            get { return (byte)GetValue(MUTEValue_Property); }
            set
            {
                SetValue(MUTEValue_Property, value);
                mUTEValue_Value = value;

                // 0xFF is the only value that hides the label.
                if (mUTEValue_Value != 0xFF)
                {
                    // Worked example: 0x12 gives VVV = 2 and hhh = 1, so the label shows "3" and
                    // MultiMutes is visible; 0x00 shows "1" with MultiMutes hidden.
                    byte VVV = (byte)(mUTEValue_Value & 0x0F);
                    byte hhh = (byte)(mUTEValue_Value >> 4);

                    // check for multiple mutes
                    if (hhh != 0)
                    {
                        MultiMutes.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        MultiMutes.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // change the visibility
                    lblMute.Visibility = System.Windows.Visibility.Visible;
                    // Adding one turns the zero-based nibble 0..15 into 1..16; since VVV is at
                    // most 15, the byte cannot overflow.
                    byte JJJ = (byte)(VVV + 1);
                    lblMute.Content = JJJ.ToString();
                }
                else
                {
                    // Hidden rather than Collapsed, so the label keeps its space in the layout.
                    lblMute.Visibility = System.Windows.Visibility.Hidden;
                    MultiMutes.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        public byte VCAValue_Value
        {
            get { return (byte)GetValue(VCAValue_Property); }
            set
            {
                SetValue(VCAValue_Property, value);
                vCAValue_Value = value;

                // Uses the same encoding as MUTEValue_Value, with lblVCA and MultiVcas in place of
                // the mute visuals.
                if (vCAValue_Value != 0xFF)
                {
                    // Worked example: 0x05 shows "6" with MultiVcas hidden, while 0x25 shows "6"
                    // with MultiVcas visible.
                    byte VVV = (byte)(vCAValue_Value & 0x0F);
                    byte hhh = (byte)(vCAValue_Value >> 4);

                    // check for multiple vcas
                    if (hhh != 0)
                    {
                        MultiVcas.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        MultiVcas.Visibility = System.Windows.Visibility.Hidden;
                    }

                    // change the visibility
                    lblVCA.Visibility = System.Windows.Visibility.Visible;
                    byte JJJ = (byte)(VVV + 1);
                    lblVCA.Content = JJJ.ToString();
                }
                else
                {
                    lblVCA.Visibility = System.Windows.Visibility.Hidden;
                    MultiVcas.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
    }
}
