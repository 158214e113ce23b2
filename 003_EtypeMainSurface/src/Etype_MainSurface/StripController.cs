/*
 * Builds and owns the strip controls shown in the main surface's three stacked canvases, one
 * SingleStripControl per slot whose top, middle and bottom parts go into the top, middle and
 * bottom canvases at the same horizontal position. One constructor lays out a fixed bank of inputs
 * followed by outputs; the other lays out a custom layer in list order, mixing inputs, outputs,
 * masters and VCA strips. Other code reaches single parts through the index accessors, which map a
 * channel index to a slot, or finds a slot by channel number with GetStripChannelIndex. ShowStrips
 * and HideStrips toggle visibility, and ClearStrips or ClearCanvasStrips take the controls off the
 * canvases and drop the array, after which this instance can no longer serve lookups.
 */
using Galritra;
using Galritra.Objects;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Xml.Linq;
using System.Xml.XPath;
using MelriRa.GUIControls;
using LorroFen;
using static LorroFen.LayerLibItem;
using Microsoft.Expression.Drawing;


namespace Etype_MainSurface
{
    /// <summary>
    /// This class controls the 8 tall strips (input and output), that is the whole middle section of the Mainsurface 
    /// </summary>
    /// <remarks></remarks>
    public class StripController
    {
        //added for dynamic sizes
        double endofinputchannels=0;
        /// <summary>
        /// One entry per display slot; slots no strip was built for stay null, and every loop below
        /// skips nulls. Both clear methods set it to null.
        /// </summary>
        private SingleStripControl[] singleStripArray ;
        private VCAstrip[] singleVCAStripArray; 

        int MaxNumerOfInputs = 0;
        int MaxNumerOfOutputs = 0;
        int NumberOfDisplaySlots = 0;
        /// <summary>
        /// Added by the output accessors to turn an output index into a slot; the custom
        /// constructor leaves it 0, so there the output accessors see raw slots.
        /// </summary>
        int StartOfOutputSlots = 0;

        string CustomName = "";

        /// <summary>
        /// DisplaySize sets the slot count, so StartOffset + NoOfInputs and StartofOutputs +
        /// NoOfOutputs must not exceed it or the store into the array throws
        /// IndexOutOfRangeException; slots in neither range stay null.
        /// </summary>
        public StripController(MainSurfaceDm mainSurfDm,
           Canvas tcanvas, Canvas mcanvas, Canvas bcanvas, int DisplaySize, int NoOfInputs, int NoOfOutputs, int StartOffset, int StartofOutputs)
        {
            MaxNumerOfInputs = NoOfInputs;
            MaxNumerOfOutputs = NoOfOutputs;
            NumberOfDisplaySlots = DisplaySize;
            StartOfOutputSlots = StartofOutputs   ;

            singleStripArray = new SingleStripControl[DisplaySize];

          
            int T = 0;
            for (int i = 0; i < NoOfInputs; i++)
            {
                // StartOffset only moves where the input sits in the array; its horizontal
                // position below uses i alone, so the first input is always drawn at the left
                // edge.
                T = i + StartOffset;
                // Built with the channel index i rather than the slot T.
                singleStripArray[T] = new SingleStripControl(i, true,false);
                // The three parts are separate controls living in different canvases, so each one
                // is given the device manager on its own.
                singleStripArray[T].SingleStripControl_InputTop.myMainSurfaceDm = mainSurfDm;
                singleStripArray[T].SingleStripControl_InputMiddle.MainSurfDm = mainSurfDm;
                singleStripArray[T].SingleStripControl_InputBottom.MainSurfDm = mainSurfDm;

                Canvas.SetTop(singleStripArray[T].SingleStripControl_InputTop, 0);
                // Column x is the channel index times the slot width: with slot width W, input 3
                // starts at 3W in all three canvases, keeping its parts lined up.
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_InputTop, i * BaseObject.ChannelSlotWidth);
                tcanvas.Children.Add(singleStripArray[T].SingleStripControl_InputTop);

                Canvas.SetTop(singleStripArray[T].SingleStripControl_InputMiddle, 0);
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_InputMiddle, i * BaseObject.ChannelSlotWidth);
                mcanvas.Children.Add(singleStripArray[T].SingleStripControl_InputMiddle);

                Canvas.SetTop(singleStripArray[T].SingleStripControl_InputBottom, 0);
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_InputBottom, i * BaseObject.ChannelSlotWidth);
                bcanvas.Children.Add(singleStripArray[T].SingleStripControl_InputBottom);
                // Only the last input sets the end of the input block, to NoOfInputs times the
                // slot width; with no inputs this never runs and outputs start at x = 0.
                if (i == NoOfInputs - 1)
                {
                    endofinputchannels = ( i * BaseObject.ChannelSlotWidth) + BaseObject.ChannelSlotWidth;
                }
             }
            for (int i = 0; i < NoOfOutputs; i++)
            {
                // Outputs are stored from slot StartofOutputs onward, the slot the output accessors add.
                T = i + StartofOutputs;
                singleStripArray[T] = new SingleStripControl(i, false,false);
                singleStripArray[T].SingleStripControl_OutputTop.myMainSurfaceDm = mainSurfDm;
                singleStripArray[T].SingleStripControl_OutputMiddle.MainSurfDm = mainSurfDm;
                singleStripArray[T].SingleStripControl_OutputBottom.MainSurfDm = mainSurfDm;

                Canvas.SetTop(singleStripArray[T].SingleStripControl_OutputTop, 0);
               
                // Outputs continue right after the inputs: with 8 inputs and slot width W,
                // endofinputchannels is 8W and output 2 starts at 8W + 2W = 10W.
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_OutputTop, endofinputchannels+  (i  * BaseObject.ChannelSlotWidth));
                tcanvas.Children.Add(singleStripArray[T].SingleStripControl_OutputTop);

                Canvas.SetTop(singleStripArray[T].SingleStripControl_OutputMiddle, 0);
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_OutputMiddle, endofinputchannels +  (i  * BaseObject.ChannelSlotWidth));
                mcanvas.Children.Add(singleStripArray[T].SingleStripControl_OutputMiddle);

                Canvas.SetTop(singleStripArray[T].SingleStripControl_OutputBottom, 0);
                Canvas.SetLeft(singleStripArray[T].SingleStripControl_OutputBottom, endofinputchannels +  ( i * BaseObject.ChannelSlotWidth));
                bcanvas.Children.Add(singleStripArray[T].SingleStripControl_OutputBottom);
            }

          
        }




        /// <summary>
        /// Constructor for custom layers
        /// </summary>
        /// <param name="mainSurfDm"></param>
        /// <param name="tcanvas"></param>
        /// <param name="mcanvas"></param>
        /// <param name="bcanvas"></param>
        /// <param name="CustomLayer"></param>
        /// <param name="Cname"></param>
        public StripController(MainSurfaceDm mainSurfDm,
           Canvas tcanvas, Canvas mcanvas, Canvas bcanvas,  List<Libitem> CustomLayer, string Cname)
        {
            // channelIndex sets the horizontal column and displayIndex the array slot; both
            // advance once per item, including types the switch ignores, so slot k is always drawn
            // in column k and an unhandled item leaves a null slot and an empty column.
            int channelIndex = 0;
            int displayIndex = 0;
            // Sized to the layer length, so the accessors take an item's position in CustomLayer
            // as their index.
            singleStripArray = new SingleStripControl[CustomLayer.Count];

            // StripCount is set only here; a controller from the fixed-layout constructor reports
            // 0.
            StripCount = CustomLayer.Count;

            foreach (Libitem item in CustomLayer)
            {
               
                
                switch (item.Type)
                {
                    // Input items pass item.Number where the fixed layout passes the loop index,
                    // and place the three input parts.
                    case Libitem.Types.InputChannel:

                        singleStripArray[displayIndex] = new SingleStripControl(item.Number, true, true);
                        var ssin = singleStripArray[displayIndex];
                        ssin.SingleStripControl_InputTop.myMainSurfaceDm = mainSurfDm;
                        ssin.SingleStripControl_InputMiddle.MainSurfDm = mainSurfDm;
                        ssin.SingleStripControl_InputBottom.MainSurfDm = mainSurfDm;

                        Canvas.SetTop(ssin.SingleStripControl_InputTop, 0);
                        Canvas.SetLeft(ssin.SingleStripControl_InputTop, channelIndex * BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(ssin.SingleStripControl_InputTop);

                        Canvas.SetTop(ssin.SingleStripControl_InputMiddle, 0);
                        Canvas.SetLeft(ssin.SingleStripControl_InputMiddle, channelIndex * BaseObject.ChannelSlotWidth);
                        mcanvas.Children.Add(ssin.SingleStripControl_InputMiddle);

                        Canvas.SetTop(ssin.SingleStripControl_InputBottom, 0);
                        Canvas.SetLeft(ssin.SingleStripControl_InputBottom, channelIndex * BaseObject.ChannelSlotWidth);
                        bcanvas.Children.Add(ssin.SingleStripControl_InputBottom);

                        break;
                    case Libitem.Types.OutputChannel:
                    // Output and master items share one path through the constructor that also
                    // takes the item type, device manager and name; only the output parts are
                    // placed.
                    case Libitem.Types.MasterChannel:

                        singleStripArray[displayIndex] = new SingleStripControl(item.Number, item.Type, true, mainSurfDm, item.Name);

                        var ssout = singleStripArray[displayIndex];
                        ssout.SingleStripControl_OutputTop.myMainSurfaceDm = mainSurfDm;
                        ssout.SingleStripControl_OutputMiddle.MainSurfDm = mainSurfDm;
                        ssout.SingleStripControl_OutputBottom.MainSurfDm = mainSurfDm;

                        Canvas.SetTop(ssout.SingleStripControl_OutputTop, 0);
                        Canvas.SetLeft(ssout.SingleStripControl_OutputTop, channelIndex * BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(ssout.SingleStripControl_OutputTop);

                        Canvas.SetTop(ssout.SingleStripControl_OutputMiddle, 0);
                        Canvas.SetLeft(ssout.SingleStripControl_OutputMiddle, channelIndex * BaseObject.ChannelSlotWidth);
                        mcanvas.Children.Add(ssout.SingleStripControl_OutputMiddle);

                        Canvas.SetTop(ssout.SingleStripControl_OutputBottom, 0);
                        Canvas.SetLeft(ssout.SingleStripControl_OutputBottom, channelIndex * BaseObject.ChannelSlotWidth);
                        bcanvas.Children.Add(ssout.SingleStripControl_OutputBottom);

                        break;
                    // A VCA item places only VCACustomStrip, and only in the top canvas; the
                    // middle and bottom canvases get nothing at this column.
                    case Libitem.Types.VCASetup:

                        singleStripArray[displayIndex] = new SingleStripControl(item.Number, item.Type, true, mainSurfDm, item.Name);
                        var ssVCA = singleStripArray[displayIndex];

                        Canvas.SetTop(ssVCA.VCACustomStrip, 0);
                        Canvas.SetLeft(ssVCA.VCACustomStrip, channelIndex * BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(ssVCA.VCACustomStrip);

                        break;

                    default:
                        break;


                }

                channelIndex++;
                displayIndex++;
            }

         }

                
      
        /// <summary>
        /// Find bottom controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public BottomControls SingleBottomControl(int index)
        {
            // Uses index as the raw slot with no StartOffset added, so it returns input index only
            // when inputs start at slot 0; in a custom layer index is the item's position.
            return singleStripArray[index].SingleStripControl_InputBottom;
        }

        /// <summary>
        /// Find bottom controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public BottomControlsOutputChannels SingleBottomControlOutput(int index)
        {
            // Adds StartOfOutputSlots, so output index 2 with outputs starting at slot 48 reads
            // slot 50; a null slot makes the member access throw NullReferenceException.
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputBottom;
        }

        /// <summary>
        /// Find middle controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public MiddleControls SingleMiddleControl(int index)
        {
            // Raw slot, as in SingleBottomControl.
            return singleStripArray[index].SingleStripControl_InputMiddle;
        }

        /// <summary>
        /// Find middle controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public MiddleControlsOutputChannels SingleMiddleControlOutput(int index)
        {
            // Same slot mapping as SingleBottomControlOutput.
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputMiddle;
        }

        /// <summary>
        /// Returns the whole strip at a raw slot, which may be null.
        /// </summary>
        public SingleStripControl SingleStripControl_Index(int index) { return singleStripArray[index]; }

        /// <summary>
        /// Find top controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public TopControls SingleTopControl(int index)
        {
            return singleStripArray[index].SingleStripControl_InputTop;
        }

        /// <summary>
        /// Find top controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public TopControlsOutputChannels SingleTopControlOutput(int index)
        {
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputTop;
        }


        /// <summary>
        /// Find bottom controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public BottomControlsOutputChannels SingleBottomControlOutputCUSTOM(int index)
        {
            // For custom layers: index is the item's position in the layer with no output offset,
            // because there outputs sit in the same sequence as every other item.
            return singleStripArray[index].SingleStripControl_OutputBottom;
        }

        /// <summary>
        /// Find middle controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public MiddleControlsOutputChannels SingleMiddleControlOutputCUSTOM(int index)
        {
            return singleStripArray[index].SingleStripControl_OutputMiddle;
        }

        /// <summary>
        /// Find top controls part of SingleStripControl
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public TopControlsOutputChannels SingleTopControlOutputCUSTOM(int index)
        {
            return singleStripArray[index].SingleStripControl_OutputTop;
        }


        /// <summary>
        /// Returns the VCA part at that slot; only VCA items had this part placed on a canvas.
        /// </summary>
        public VCAstrip SingleVCAStripControlCustom(int index)
        {
            return singleStripArray[index].VCACustomStrip;
        }

        /// <summary>
        /// Gets the index of a wanted channel
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="IsInput"></param>
        /// <returns></returns>
        public int GetStripChannelIndex(int channel, bool IsInput)
        {
            // Linear scan from slot 0 returning the first match; null slots and VCA strips never
            // match, and -1 means no strip matched. For example, if slot 4 holds input channel 0
            // and no earlier slot matches, a search for input channel 0 returns 4.
            ushort a = 0;
            for (a = 0; a < singleStripArray.Length; a++)
            {
                if (singleStripArray[a] != null)
                {
                    if (singleStripArray[a].channel == channel && singleStripArray[a].IsInputChannel == IsInput && singleStripArray[a].IsVCAChannel == false)
                    {
                        return a;
                    }
                }
            }

            return -1;
        }


        /// <summary>
        /// This sub clears the main surface of all strip controls - will be used each time we load new layers onto the surface
        /// </summary>
        /// <param name="tcanvas"></param>
        /// <param name="mcanvas"></param>
        /// <param name="bcanvas"></param>
        /// <remarks></remarks>
        public void ClearStrips(Canvas tcanvas, Canvas mcanvas, Canvas bcanvas)
        {
            // Clears every child of the three canvases, including any not created by this
            // controller; the array is then dropped, so accessors, ShowStrips and HideStrips on
            // this instance throw NullReferenceException until a new controller replaces it.
            tcanvas.Children.Clear();
            mcanvas.Children.Clear();
            bcanvas.Children.Clear();
            singleStripArray = null;

        }

        /// <summary>
        /// Hide all strips
        /// </summary>
        public void HideStrips()
        {
            // Throws NullReferenceException if called after either clear method. Hidden leaves
            // each part in its canvas, unlike the clear methods; hidden elements are not drawn and
            // take no mouse input.
            foreach (var strip in singleStripArray)
            {
                if (strip == null) continue;
                if (strip.IsVCAChannel)
                {
                    strip.VCACustomStrip.Visibility = Visibility.Hidden;
                }
                else
                {
                    if (strip.IsInputChannel)
                    {
                        strip.SingleStripControl_InputBottom.Visibility = Visibility.Hidden;
                        strip.SingleStripControl_InputMiddle.Visibility = Visibility.Hidden;
                        strip.SingleStripControl_InputTop.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        strip.SingleStripControl_OutputBottom.Visibility = Visibility.Hidden;
                        strip.SingleStripControl_OutputMiddle.Visibility = Visibility.Hidden;
                        strip.SingleStripControl_OutputTop.Visibility = Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Show all strips
        /// </summary>
        public void ShowStrips()
        {
            // Reverses HideStrips for the same parts; a VCA strip whose VCACustomStrip is null is
            // passed over.
            foreach (var strip in singleStripArray)
            {
                if (strip == null) continue;
                if (strip.IsVCAChannel)
                {
                    if (strip.VCACustomStrip != null)
                    {
                        strip.VCACustomStrip.Visibility = Visibility.Visible; 
                    }
                }
                else
                {
                    if (strip.IsInputChannel)
                    {
                        strip.SingleStripControl_InputBottom.Visibility = Visibility.Visible;
                        strip.SingleStripControl_InputMiddle.Visibility = Visibility.Visible;
                        strip.SingleStripControl_InputTop.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        strip.SingleStripControl_OutputBottom.Visibility = Visibility.Visible;
                        strip.SingleStripControl_OutputMiddle.Visibility = Visibility.Visible;
                        strip.SingleStripControl_OutputTop.Visibility = Visibility.Visible;
                    }
                }
            }
        }



        /// <summary>
        /// This sub clears the main surface of all strip controls - will be used each time we load new layers onto the surface
        /// </summary>
        /// <param name="tcanvas"></param>
        /// <param name="mcanvas"></param>
        /// <param name="bcanvas"></param>
        /// <remarks></remarks>
        public void ClearCanvasStrips(Canvas tcanvas, Canvas mcanvas, Canvas bcanvas)
        {
            // Removes only the parts this controller placed, the same ones ShowStrips and
            // HideStrips touch, so other children of the canvases stay; then drops the array as
            // ClearStrips does.
            foreach (var strip in singleStripArray)
            {
                if (strip == null) continue;
                if (strip.IsVCAChannel)
                {
                    tcanvas.Children.Remove(strip.VCACustomStrip);
                }
                else
                {
                    if (strip.IsInputChannel)
                    {
                        tcanvas.Children.Remove(strip.SingleStripControl_InputTop);
                        mcanvas.Children.Remove(strip.SingleStripControl_InputMiddle);
                        bcanvas.Children.Remove(strip.SingleStripControl_InputBottom);
                    }
                    else
                    {
                        tcanvas.Children.Remove(strip.SingleStripControl_OutputTop);
                        mcanvas.Children.Remove(strip.SingleStripControl_OutputMiddle);
                        bcanvas.Children.Remove(strip.SingleStripControl_OutputBottom);
                    }
                }
            }
            singleStripArray = null;
        }

        /// <summary>
        /// Number of items in the custom layer this controller was built from; the fixed-layout
        /// constructor leaves it 0 and nothing here changes it later.
        /// </summary>
        public int StripCount { get; set; }
        
    }



}
