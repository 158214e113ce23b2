/*
 * A user control that shows an element named Display_Box and a block arrow. It exposes three
 * dependency properties: a resource key for the box style, an arrow orientation and a rotation
 * value. Only the style and arrow setters have side effects: the style setter resolves the key and
 * applies the Style to Display_Box, and the arrow setter copies its value onto blockArrow. A
 * display mode value is also stored, and key presses reaching DumpKey are swallowed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Expression.Media;
using Microsoft.Expression.Shapes;
using System;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for CustomDisplayBoxControl.xaml
    /// </summary>
    /// 

    public partial class CustomDisplayBoxControl : UserControl
    {

        #region Switches
        /// <summary>
        /// Values kept by DisplayMode_Property; NormalMode is the starting value.
        /// </summary>
        public enum SwitchDisplayMode { NormalMode, RackDisplayMode };
        #endregion

        #region Properties

       
        /// <summary>
        /// Registered with no metadata, so the stored string starts as null. A value set through
        /// SetValue or a binding only updates this store; the style lookup runs only when the
        /// Style_Value setter is called.
        /// </summary>
        public static readonly DependencyProperty Style_Property = DependencyProperty.Register("Style_Value", typeof(string), typeof(CustomDisplayBoxControl));
        /// <summary>
        /// Holds the result of the last lookup, or null when the key named a resource that is not a
        /// Style.
        /// </summary>
        private Style newStyle;

        public string Style_Value
        {
            get { return (string)GetValue(Style_Property); }
            set
            {
                this.SetValue(Style_Property, value);
                
                try
                {
                    // FindResource searches up the element tree and then the application
                    // resources. A key that is not found throws and lands in the catch, as does a
                    // null key. A resource found under the key that is not a Style gives null and
                    // leads to the "Cant find" branch, leaving Display_Box's current style in
                    // place.
                    this.newStyle = this.FindResource(value) as Style;
                    if(this.newStyle != null)
                        this.Display_Box.Style = newStyle;
                    else
                    {
                        Console.WriteLine("Cant find");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("Ex {0}", e);
                }
                
            }
        }


        public static readonly DependencyProperty Arrow_Dir_Property = DependencyProperty.Register("Arrow_Dir_Value", typeof(ArrowOrientation), typeof(CustomDisplayBoxControl));

        public ArrowOrientation Arrow_Dir_Value
        {
            get
            {
                return (ArrowOrientation)GetValue(Arrow_Dir_Property);
            }

            set
            {
                this.SetValue(Arrow_Dir_Property, value);
                // Keeps the arrow shape in step with the stored value, but only when the value
                // comes through this setter.
                this.blockArrow.Orientation = value;
            }
        }


        /// <summary>
        /// Only stored; neither accessor touches any visual element.
        /// </summary>
        public static readonly DependencyProperty Rotate_Property = DependencyProperty.Register("Rotate_Value", typeof(float), typeof(CustomDisplayBoxControl));
        public float Rotate_Value
        {
            set
            {
                SetValue(Rotate_Property, value);
            }
 
            get
            {
                return (float)GetValue(Rotate_Property);
            }
        }

        /// <summary>
        /// Sets the type of Display Box we will use for the current usage.
        /// </summary>
        private SwitchDisplayMode CurrentDisplayMode = SwitchDisplayMode.NormalMode;

        #endregion
        public CustomDisplayBoxControl()
        {
            this.InitializeComponent();
        }



        /// <summary>
        /// Only records the mode: both cases of the switch do nothing, so reading returns the last
        /// value set, NormalMode by default.
        /// </summary>
        public SwitchDisplayMode DisplayMode_Property
        {
            set
            {
                this.CurrentDisplayMode = value;
                switch (this.CurrentDisplayMode)
                {
                    case SwitchDisplayMode.NormalMode:
                        break;
                    case SwitchDisplayMode.RackDisplayMode:
                        break;
                    default:
                        break;
                }
            }
            get
            {
                return this.CurrentDisplayMode;
            }
        }


        #region End WPF Buttons to DE-Functionality
        /// <summary>
        /// This dumps all keys pressed here, so they dont 
        /// cause funny functionality
        /// </summary>
        /// <param name="sender">object that it comes from</param>
        /// <param name="e">the key that was pressed</param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops it from routing further, so the keys do not reach
            // parent elements.
            e.Handled = true;
            Key pess = e.Key;

        }
        #endregion

    }
}
