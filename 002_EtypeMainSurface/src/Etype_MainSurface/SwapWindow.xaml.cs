/*
 * Shows a row of touch tiles that mirror one kind of control from every channel strip, so pan,
 * gain or trim can be stepped from a single row. Setting ControlType builds the tiles from the
 * main-layer strip controller; setting ControlTypeCustom builds them from the custom-layer one.
 * Both setters clear the canvas first and share the controlType field. Each tile is a
 * CanvasControlHolder whose Canvas is painted with a VisualBrush of the live control, so it shows
 * that control's current look, and whose click handler steps the same control. Setting either
 * property to -1 leaves the canvas empty and sets SwapIsShown to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Galritra.Data;
using Galritra.Objects;
using System.Windows.Input;
using static LorroFen.LayerLibItem;
using MelriRa;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using CDC_Globals;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SwapWindow.xaml
    /// </summary>
    public partial class SwapWindow : UserControl
    {
        private DeviceManager mydm;
        /// <summary>
        /// Holds the last value written through ControlType or ControlTypeCustom; both getters
        /// return it.
        /// </summary>
        private int controlType = 0;

        public enum ControlTypes : ushort
        {
            InputGain,
            PanLeftRight,
        }
        /// <summary>
        /// Its values 0, 1 and 2 are the DisplayedControlType codes that CanvasControlHolder checks
        /// on a click.
        /// </summary>
        public enum DisplaySwappedControlTypes : ushort
        {
            InputGainControl,
            PanLeftRightcontrol,
            OutputTrimControl,

        }
        private delegate void UpdateLoadedControls(ControlTypes ctype);
        /// <summary>
        /// Set true when the main layer gets pan or trim tiles and false on -1; ControlTypeCustom
        /// never sets it true.
        /// </summary>
        public bool SwapIsShown { get; set; }

        public SwapWindow(DeviceManager dm)
        {
            InitializeComponent();
            // Every tile receives this manager, and the setters cast it to MainSurfaceDm, so it
            // must be one.
            mydm = dm;
        }
        public int ControlType
        {
            get { return controlType; }
            set
            {
                
                controlType = value;
                // Only 1 (pan) and 2 (trim) build tiles. A value of 0, or any other value except
                // -1, leaves the canvas empty and SwapIsShown unchanged.
                canvasHolder.Children.Clear();
               
                if (controlType == (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol)
                {
                    canvasHolder.Children.Clear();
                    SwapIsShown = true;
                    // One tile per input channel, each showing and stepping the pan control of
                    // input strip i, looked up as raw slot i.
                    for (int i = 0; i < BaseObject.MaxInputChannels; i++)
                    {
                        CanvasControlHolder leftrightctrl = new CanvasControlHolder(mydm);
                        leftrightctrl.Index = (ushort)i;
                        leftrightctrl.InputChannel = true;
                        leftrightctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol;
                        leftrightctrl.canvasHolder.Width = 117;
                        leftrightctrl.canvasHolder.Height = 102;
                        canvasHolder.Children.Add(leftrightctrl.canvasHolder);
                        VisualBrush myBrush = new VisualBrush();
                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControl((ushort)i).LeftRightCtrl;
                        leftrightctrl.canvasHolder.Background = myBrush;
                       
                        // Input tile i starts at 2 + i * 120, so input 3 sits at 362.
                        Canvas.SetLeft(leftrightctrl.canvasHolder, 2 + i * 120);
                        Canvas.SetTop(leftrightctrl.canvasHolder, 0);
                    }
                    // Output tiles cover outputs, mix channels and extra slots. The main strip
                    // controller must hold that many strips from its output offset on, or
                    // SingleBottomControlOutput throws and the setter stops part way.
                    for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        CanvasControlHolder leftrightctrl = new CanvasControlHolder(mydm);
                        leftrightctrl.Index = (ushort)i;
                        leftrightctrl.InputChannel = false;
                        leftrightctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol;
                        leftrightctrl.canvasHolder.Width = 118;
                        leftrightctrl.canvasHolder.Height = 100;
                        canvasHolder.Children.Add(leftrightctrl.canvasHolder);
                        VisualBrush myBrush = new VisualBrush();
                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleBottomControlOutput((ushort)i).OutputPanCtrl;
                        leftrightctrl.canvasHolder.Background = myBrush;
                        // Output tiles start right after the input tiles: with 4 input channels,
                        // output tile 0 sits at 480 and tile 1 at 600.
                        Canvas.SetLeft(leftrightctrl.canvasHolder, (BaseObject.MaxInputChannels) * 120 + i * 120);
                        Canvas.SetTop(leftrightctrl.canvasHolder, 0);
                    }
                }
                // In trim mode the input tiles show input gain instead. Their holders get
                // InputGainControl, so a click raises input gain, while output tiles raise output
                // trim.
                if (controlType == (ushort)DisplaySwappedControlTypes.OutputTrimControl)
                {
                    canvasHolder.Children.Clear();
                    SwapIsShown = true;

                    for (int i = 0; i < BaseObject.MaxInputChannels; i++)
                    {
                        CanvasControlHolder leftrightctrl = new CanvasControlHolder(mydm);
                        leftrightctrl.Index = (ushort)i;
                        leftrightctrl.InputChannel = true;
                        leftrightctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.InputGainControl;
                        leftrightctrl.canvasHolder.Width = 120;
                        leftrightctrl.canvasHolder.Height = 103;
                        canvasHolder.Children.Add(leftrightctrl.canvasHolder);
                        VisualBrush myBrush = new VisualBrush();
                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControl((ushort)i).TopControls_InputGainControl;
                        leftrightctrl.canvasHolder.Background = myBrush;
                        
                        Canvas.SetLeft(leftrightctrl.canvasHolder, i * 120);
                        Canvas.SetTop(leftrightctrl.canvasHolder, 0);
                    }


                    for (int i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
                    {
                        CanvasControlHolder trimctrl = new CanvasControlHolder(mydm);
                        trimctrl.Index = (ushort)i;
                        trimctrl.InputChannel = false;
                        trimctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.OutputTrimControl;
                        trimctrl.canvasHolder.Width = 120;
                        trimctrl.canvasHolder.Height = 105;
                        canvasHolder.Children.Add(trimctrl.canvasHolder);
                        VisualBrush myBrush = new VisualBrush();
                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.myStripController.SingleTopControlOutput((ushort)i).TopControlsOutputChannels_TrimControl;
                        trimctrl.canvasHolder.Background = myBrush;
                        Canvas.SetLeft(trimctrl.canvasHolder, (BaseObject.MaxInputChannels) * 120 + i * 120);
                        Canvas.SetTop(trimctrl.canvasHolder, 0);
                    }
                }
                // -1 matches neither branch above, so this only repeats the clear and marks the
                // view as not shown.
                if (controlType == -1)
                {
                    canvasHolder.Children.Clear();
                    SwapIsShown = false;
                } 
            }
        }
        /// <summary>
        /// Custom layer controls changed, make same as normal controls
        /// </summary>
        public int ControlTypeCustom
        {
            get { return controlType; }
            set
            {
                controlType = value;
                canvasHolder.Children.Clear();
                // Tiles are built only when ScreenOffsett is above 0; otherwise the canvas is just
                // cleared.
                if (((MainSurfaceDm)mydm).ScreenOffsett > 0)
                {
                    // curChan counts every item of the layer, so it equals the slot the custom
                    // strip controller gave that item. Tiles are placed at curChan * 120, which
                    // leaves a gap for any item without a tile.
                    int curChan = 0;
                    foreach (Libitem item in ((MainSurfaceDm)mydm).CurrentCustSurface)
                    {
                        // Only input, output and master items get tiles; VCA and other items only
                        // advance curChan.
                        switch (item.Type)
                        {
                            case Libitem.Types.InputChannel:
                                {
                                    if (controlType == (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol)
                                    {
                                        CanvasControlHolder leftrightctrl = new CanvasControlHolder(mydm);
                                        leftrightctrl.Index = (ushort)curChan;
                                        leftrightctrl.InputChannel = true;
                                        leftrightctrl.IsCustom = true;
                                        leftrightctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol;
                                        leftrightctrl.canvasHolder.Width = 117;
                                        leftrightctrl.canvasHolder.Height = 102;
                                        canvasHolder.Children.Add(leftrightctrl.canvasHolder);
                                        VisualBrush myBrush = new VisualBrush();
                                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControl(curChan).LeftRightCtrl;
                                        leftrightctrl.canvasHolder.Background = myBrush;
                                       
                                        Canvas.SetLeft(leftrightctrl.canvasHolder, 2 + curChan * 120);
                                        Canvas.SetTop(leftrightctrl.canvasHolder, 0);

                                    }
                                    // As in ControlType, trim mode shows input gain on input
                                    // tiles, and clicks raise that gain.
                                    if (controlType == (ushort)DisplaySwappedControlTypes.OutputTrimControl)
                                    {
                                        CanvasControlHolder gainctrl = new CanvasControlHolder(mydm);
                                        gainctrl.Index = (ushort)curChan;
                                        gainctrl.InputChannel = true;
                                        gainctrl.IsCustom = true;
                                        gainctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.InputGainControl;
                                        gainctrl.canvasHolder.Width = 120;
                                        gainctrl.canvasHolder.Height = 103;
                                        canvasHolder.Children.Add(gainctrl.canvasHolder);
                                        VisualBrush myBrush = new VisualBrush();
                                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControl(curChan).TopControls_InputGainControl;
                                        gainctrl.canvasHolder.Background = myBrush;
                                        Canvas.SetLeft(gainctrl.canvasHolder, curChan * 120);
                                        Canvas.SetTop(gainctrl.canvasHolder, 0);
                                      
                                    }

                                    break;
                                }
                            case Libitem.Types.OutputChannel:
                            case Libitem.Types.MasterChannel:
                                {

                                    // These named outputs get no tile; the loop moves on to the
                                    // next item, still counting this one in curChan.
                                    switch (((MainSurfaceDm)mydm).CurrentCustSurface[curChan].Name)
                                    {
                                        case "LCR":
                                        case "Wedge":
                                        case "Phones":
                                        case "Monitor LR":

                                            {
                                                curChan++;
                                                // Here continue applies to the foreach, not the
                                                // switch, which is why curChan is raised here and
                                                // not at the end of the loop.
                                                continue;
                                            }

                                    }
                                    if (controlType == (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol)
                                    {
                                        CanvasControlHolder leftrightctrl = new CanvasControlHolder(mydm);
                                        leftrightctrl.Index = (ushort)curChan;
                                        leftrightctrl.InputChannel = false;
                                        leftrightctrl.IsCustom = true;
                                        leftrightctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.PanLeftRightcontrol;
                                        leftrightctrl.canvasHolder.Width = 118;
                                        leftrightctrl.canvasHolder.Height = 100;
                                        canvasHolder.Children.Add(leftrightctrl.canvasHolder);
                                        VisualBrush myBrush = new VisualBrush();
                                        // Custom output tiles use the CUSTOM accessors, which take
                                        // curChan as the raw slot, matching the lookup
                                        // CanvasControlHolder makes when IsCustom is set.
                                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(curChan).OutputPanCtrl;
                                        leftrightctrl.canvasHolder.Background = myBrush;
                                        Canvas.SetLeft(leftrightctrl.canvasHolder, curChan * 120);
                                        Canvas.SetTop(leftrightctrl.canvasHolder, 0);
                                    }
                                    if (controlType == (ushort)DisplaySwappedControlTypes.OutputTrimControl)
                                    {
                                        CanvasControlHolder trimctrl = new CanvasControlHolder(mydm);
                                        trimctrl.Index = (ushort)curChan;
                                        trimctrl.InputChannel = false;
                                        trimctrl.IsCustom = true;
                                        trimctrl.DisplayedControlType = (ushort)DisplaySwappedControlTypes.OutputTrimControl;
                                        trimctrl.canvasHolder.Width = 120;
                                        trimctrl.canvasHolder.Height = 105;
                                        canvasHolder.Children.Add(trimctrl.canvasHolder);
                                        VisualBrush myBrush = new VisualBrush();
                                        myBrush.Visual = ((MainSurfaceDm)mydm).MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(curChan).TopControlsOutputChannels_TrimControl;
                                        trimctrl.canvasHolder.Background = myBrush;
                                        Canvas.SetLeft(trimctrl.canvasHolder, curChan * 120);
                                        Canvas.SetTop(trimctrl.canvasHolder, 0);
                                    }
                                    break;
                                }


                        }
                        curChan++;
                    }
                }
                // -1 leaves the canvas empty and marks the view as not shown, whatever
                // ScreenOffsett is.
                if (controlType == -1)
                {
                    canvasHolder.Children.Clear();
                    SwapIsShown = false;
                }
            }
        }
        /// <summary>
        /// Marks each key event it receives as handled so it goes no further; reading the key has
        /// no effect.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }

    }
}
