/*
 * Shows a row of clickable tiles that mirror one kind of control from every channel strip at once,
 * so those controls can be seen and stepped in a single row. Setting ControlType for the regular
 * layout, or ControlTypeCustom for a custom layer, clears canvasHolder. For the pan or trim
 * selection it then adds one CanvasControlHolder per strip, whose canvas is painted with a
 * VisualBrush of the real control taken from the matching StripController. The brush copies what
 * the control draws, while a click on the tile goes through CanvasControlHolder to the real
 * control. Both setters share the controlType field, and SwapIsShown records whether the window is
 * on; a TextWriter that drops written strings sits alongside.
 */
using Galritra;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Properties;
using System;
using System.CodeDom;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Xml.XPath;
using MelriRa.GUIControls;
using LorroFen;
using LorroFen.ErrorGathering;
using LorroFen.LayerLibItem;
using Microsoft.Expression.Drawing; 
using EventManager;
using EventManager.IOEvents;


namespace Etype_MainSurface
{
    /// <summary>
    /// notes - This window is a bit of an anomoly. As we have multiple channels they may need to be on multiple 'imagines'. That is not possible in
    /// WPF. To get round this this control is actually an array of small canvasses that has a visual brush that muimics the control in the channel strips.
    /// </summary>
    /// 
    public partial class SwapWindow : UserControl
    {
        /// <summary>
        /// Its numeric values are shared with DisplaySwappedControlTypes and with
        /// CanvasControlHolder, which compares against them as plain ints.
        /// </summary>
        public enum ControlTypes : ushort
        {
            InputGain=0,
            PanLeftRight=1
        }

        /// <summary>
        /// The values ControlType and ControlTypeCustom act on: 1 builds pan tiles, 2 builds trim
        /// tiles with gain tiles for inputs, -1 switches the window off, and 0 builds no tiles in
        /// either setter.
        /// </summary>
        public enum DisplaySwappedControlTypes : ushort
        {
            InputGainControl = (ushort)ControlTypes.InputGain,
            PanLeftRightcontrol = (ushort)ControlTypes.PanLeftRight,
            OutputTrimControl = (ushort)ControlTypes.PanLeftRight + 1

        }


        /// <summary>
        /// Set true by ControlType when it builds tiles and false by either setter for -1; other
        /// values leave it as it was.
        /// </summary>
        public bool SwapIsShown
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to every tile and cast to MainSurfaceDm to reach the strip controllers; a device
        /// manager of another type makes that cast throw.
        /// </summary>
        DeviceManager mydm;
        public SwapWindow(DeviceManager dm)
        {
            InitializeComponent();
            this.mydm = dm;
        }

        /// <summary>
        /// Shared by ControlType and ControlTypeCustom, so either getter returns whichever value
        /// was set last.
        /// </summary>
        int controlType = 0;

        /// <summary>
        /// This function clears the Grid canvasHolder and then loads up the appropriate control type depending on the controlType setting
        /// There will be checks for currently selected fader channels and for ghost channels
        /// </summary>
        /// <value> The type of the control.</value>
        /// <remarks>vs. 9.0.6.3</remarks>
        public int ControlType
        {
            get { return controlType; }
            set
            {
                controlType = value;
                // Tiles from the previous selection are always removed first, so a value not
                // handled below, such as 0, leaves the window empty.
                canvasHolder.Children.Clear();

                #region PanLeftRight

                if (controlType == (int)DisplaySwappedControlTypes.PanLeftRightcontrol)
                {
                    canvasHolder.Children.Clear();

                    this.SwapIsShown = true;

                    // One input tile per possible input channel, however many strips were built;
                    // index i goes to SingleBottomControl(i), which reads slot i of the regular
                    // StripController.
                    for (int i = 0; i < BaseObject.MaxInputChannels; i++)
                    {
                        CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                        myControlHolder.Index = i;
                        myControlHolder.InputChannel = true;
                        // The holder reads this on click to call PanUp on the same control the
                        // brush shows.
                        myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.PanLeftRightcontrol;

                        myControlHolder.canvasHolder.Width = 117;
                        myControlHolder.canvasHolder.Height = 102;
                        canvasHolder.Children.Add(myControlHolder.canvasHolder);

                        VisualBrush myvisualbrush = new VisualBrush();
                        // The brush renders the live control, so the tile follows the control's
                        // state without a copy of it.
                        myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControl(i).LeftRightCtrl;

                        myControlHolder.canvasHolder.Background = myvisualbrush;

                        // Tiles are a fixed 120 units apart, with input pan tiles shifted 2 units
                        // right: input 3 sits at x = 2 + 3 * 120 = 362.
                        Canvas.SetLeft(myControlHolder.canvasHolder, 2 + i * 120);
                        Canvas.SetTop(myControlHolder.canvasHolder, 0);

                    }


                    // Output tiles cover outputs, mix channels and extra slots in one run indexed
                    // from 0; SingleBottomControlOutput adds the controller's output start slot to
                    // reach the strip.
                    for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                        myControlHolder.Index = i;
                        myControlHolder.InputChannel = false;
                        myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.PanLeftRightcontrol;

                        myControlHolder.canvasHolder.Width = 118;
                        myControlHolder.canvasHolder.Height = 100;
                        canvasHolder.Children.Add(myControlHolder.canvasHolder);

                        VisualBrush myvisualbrush = new VisualBrush();
                        myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControlOutput(i).OutputPanCtrl;

                        myControlHolder.canvasHolder.Background = myvisualbrush;

                        // Output tiles start after the last possible input tile: output i sits at
                        // (MaxInputChannels + i) * 120.
                        Canvas.SetLeft(myControlHolder.canvasHolder, BaseObject.MaxInputChannels * 120 + i * 120);
                        Canvas.SetTop(myControlHolder.canvasHolder, 0);

                    }
                }

                #endregion PanLeftRight

                #region Input Gain
                // Under the trim selection, inputs show their gain control and outputs their trim
                // control.
                if (controlType == (int)DisplaySwappedControlTypes.OutputTrimControl)
                {
                    canvasHolder.Children.Clear();

                    this.SwapIsShown = true;

                    for (int i = 0; i < BaseObject.MaxInputChannels; i++)
                    {
                        CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                        myControlHolder.Index = i;
                        myControlHolder.InputChannel = true;
                        // Input tiles are tagged InputGainControl so a click calls InputGainUp;
                        // output tiles below are tagged OutputTrimControl and call OutputTrimUp.
                        myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.InputGainControl;

                        myControlHolder.canvasHolder.Width = 120;
                        myControlHolder.canvasHolder.Height = 103;

                        canvasHolder.Children.Add(myControlHolder.canvasHolder);

                        VisualBrush myvisualbrush = new VisualBrush();
                        myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControl(i).TopControls_InputGainControl;

                        myControlHolder.canvasHolder.Background = myvisualbrush;

                        // Unlike pan tiles, these input tiles start at x = 0, at i * 120.
                        Canvas.SetLeft(myControlHolder.canvasHolder, +i * 120);
                        Canvas.SetTop(myControlHolder.canvasHolder, 0);
                    }

                    for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                        myControlHolder.Index = i;
                        myControlHolder.InputChannel = false;
                        myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.OutputTrimControl;

                        myControlHolder.canvasHolder.Width = 120;
                        myControlHolder.canvasHolder.Height = 105;
                        canvasHolder.Children.Add(myControlHolder.canvasHolder);

                        VisualBrush myvisualbrush = new VisualBrush();

                        myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControlOutput(i).TopControlsOutputChannels_TrimControl;

                        myControlHolder.canvasHolder.Background = myvisualbrush;

                        Canvas.SetLeft(myControlHolder.canvasHolder, BaseObject.MaxInputChannels * 120 + i * 120);
                        Canvas.SetTop(myControlHolder.canvasHolder, 0);

                    }

                }
                #endregion Input Gain

                #region Off
                // The canvas is already empty from the clear at the start; this branch records
                // that the window is off.
                if (controlType == -1)
                {
                    this.canvasHolder.Children.Clear();
                    this.SwapIsShown = false;
                }
                #endregion Off
            }
        }


        /// <summary>
        /// This function clears the Grid canvasHolder and then loads up the appropriate control type depending on the controlType setting
        /// There will be checks for currently selected fader channels and for ghost channels
        /// </summary>
        /// <value> The type of the control.</value>
        /// <remarks>vs. 9.0.2</remarks>
        public int ControlTypeCustom
        {
            get { return controlType; }
            set
            {
                //set variable
                controlType = value;
                //clear canvas if any controls are already in place
                this.canvasHolder.Children.Clear();
                //do we even have any custom layers
                if (((MainSurfaceDm)mydm).ScreenOffsett > 0)
                {

                    // Nothing is built unless ScreenOffsett is above 0. ArrayPosition counts every
                    // item of the current custom surface in every branch, so it matches the slot
                    // the custom StripController gives an item when built from the same list.
                    int ArrayPosition = 0;
                    foreach (Libitem item in ((MainSurfaceDm)mydm).CurrentCustSurface ) 
                    {
                        switch (item.Type)
                        {
                            case Libitem.Types.InputChannel:
                                #region Pan Left/Right
                                // Pan and trim are separate checks on one value, so each item gets
                                // at most one tile.
                                if (controlType == (int)DisplaySwappedControlTypes.PanLeftRightcontrol)
                                {
                                    
                                    CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                                    myControlHolder.Index = ArrayPosition;
                                    myControlHolder.InputChannel = true;
                                    myControlHolder.IsCustom = true;
                                    myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.PanLeftRightcontrol;

                                    myControlHolder.canvasHolder.Width = 117;
                                    myControlHolder.canvasHolder.Height = 102;
                                    canvasHolder.Children.Add(myControlHolder.canvasHolder);

                                    VisualBrush myvisualbrush = new VisualBrush();
                                    // Custom tiles read from CustomStripController by position,
                                    // and IsCustom makes the tile's click go to that same
                                    // controller.
                                    myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControl(ArrayPosition).LeftRightCtrl;

                                    myControlHolder.canvasHolder.Background = myvisualbrush;

                                    // Input pan tiles use the slot width plus 2, while the other
                                    // custom tiles use a fixed 120.
                                    Canvas.SetLeft(myControlHolder.canvasHolder, 2 + ArrayPosition * BaseObject.ChannelSlotWidth);
                                    Canvas.SetTop(myControlHolder.canvasHolder, 0);

                                }
                                #endregion Pan Left/Right
                                #region Input Gain
                                if (controlType == (int)DisplaySwappedControlTypes.OutputTrimControl)
                                {
                                            CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                                            myControlHolder.Index = ArrayPosition;
                                            myControlHolder.InputChannel = true;
                                            myControlHolder.IsCustom = true;
                                            // As in ControlType, input items show their gain
                                            // control under the trim selection.
                                            myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.InputGainControl;

                                            myControlHolder.canvasHolder.Width = 120;
                                            myControlHolder.canvasHolder.Height = 103;

                                            canvasHolder.Children.Add(myControlHolder.canvasHolder);

                                            VisualBrush myvisualbrush = new VisualBrush();
                                            myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControl(ArrayPosition).TopControls_InputGainControl;

                                            myControlHolder.canvasHolder.Background = myvisualbrush;

                                            Canvas.SetLeft(myControlHolder.canvasHolder, +ArrayPosition * 120);
                                            Canvas.SetTop(myControlHolder.canvasHolder, 0);
                                }
                                #endregion Input Gain
                                // Incremented after the tile code, so the index used above is this
                                // item's own position.
                                ArrayPosition++;
                                break;
                            case Libitem.Types.OutputChannel:
                            case Libitem.Types.MasterChannel:

                                // ArrayPosition equals this item's position in the list, so this
                                // reads the current item's name.
                                var t_name = ((MainSurfaceDm)mydm).CurrentCustSurface[ArrayPosition].Name;

                                // The strip with one of these names gets no tile but still
                                // takes a position.
                                if (t_name == "LCR" || t_name == "Wedge"  || t_name == "Phones" || t_name == "Monitor LR")
                                { ArrayPosition++; break; } 

                                #region Trim/Pan
                                // Output and master items share this path and use the CUSTOM
                                // accessors, which take the position with no output offset.
                                if (controlType == (int)DisplaySwappedControlTypes.PanLeftRightcontrol)
                                {

                                    CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                                    myControlHolder.Index = ArrayPosition;
                                    myControlHolder.InputChannel = false;
                                    myControlHolder.IsCustom = true;
                                    myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.PanLeftRightcontrol;

                                    myControlHolder.canvasHolder.Width = 118;
                                    myControlHolder.canvasHolder.Height = 100;
                                    canvasHolder.Children.Add(myControlHolder.canvasHolder);

                                    VisualBrush myvisualbrush = new VisualBrush();
                                    myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(ArrayPosition).OutputPanCtrl;

                                    myControlHolder.canvasHolder.Background = myvisualbrush;

                                    // Output tiles sit at their list position times 120, mixed in
                                    // among the input tiles instead of after them.
                                    Canvas.SetLeft(myControlHolder.canvasHolder, +ArrayPosition * 120);
                                    Canvas.SetTop(myControlHolder.canvasHolder, 0);

                                }
                                #endregion  Trim/Pan
                                #region Output Trim
                                if (controlType == (int)DisplaySwappedControlTypes.OutputTrimControl)
                                {
                                    CanvasControlHolder myControlHolder = new CanvasControlHolder(mydm);
                                    myControlHolder.Index = ArrayPosition;
                                    myControlHolder.InputChannel = false;
                                    myControlHolder.IsCustom = true;
                                    myControlHolder.DisplayedControlType = (int)DisplaySwappedControlTypes.OutputTrimControl;

                                    myControlHolder.canvasHolder.Width = 120;
                                    myControlHolder.canvasHolder.Height = 105;
                                    canvasHolder.Children.Add(myControlHolder.canvasHolder);

                                    VisualBrush myvisualbrush = new VisualBrush();

                                    myvisualbrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(ArrayPosition).TopControlsOutputChannels_TrimControl;

                                    myControlHolder.canvasHolder.Background = myvisualbrush;

                                    Canvas.SetLeft(myControlHolder.canvasHolder, +ArrayPosition * 120);
                                    Canvas.SetTop(myControlHolder.canvasHolder, 0);

                                }
                                #endregion Output Trim
                                ArrayPosition++;
                                break;
                            default:
                                // VCA and other items get no tile but still advance the position,
                                // keeping later tiles aligned with their strips.
                                ArrayPosition++;
                                break;
                        }
                        
                    }
                }

                #region Off
                // This setter never sets SwapIsShown true; for -1 it only clears the flag, since
                // the canvas was emptied at the start.
                if (controlType == -1)
                {
                    this.canvasHolder.Children.Clear();
                    this.SwapIsShown = false;
                }
                #endregion Off

          

            }
        }



        /// <summary>
        /// Marks every key event it receives as handled, so routing stops for handlers that skip
        /// handled events; the key is read but not used.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
            
        }
        delegate void UpdateLoadedControls(SwapWindow.ControlTypes ctype);
    }

    /// <summary>
    /// A TextWriter whose string Write and WriteLine overrides are empty, so text passed to them is
    /// dropped.
    /// </summary>
    class PrefixedWriter : TextWriter
    {
        TextWriter originalOut;

        public PrefixedWriter()
        {
            // Holds the console writer in place at construction; the protected constructor leaves
            // this null.
            originalOut = Console.Out;
        }
        
        protected PrefixedWriter(IFormatProvider formatProvider)
            : base(formatProvider)
        {
        }

        public override Encoding Encoding
        {
            // A new ASCIIEncoding is created on every read.
            get { return new ASCIIEncoding(); }
        }

        public override void WriteLine(string message)
        {
        }

        public override void Write(string message)
        {
        }
    }
}
