/*
 * Builds and owns the channel strips of a mixing surface. Each strip is split into a top, a middle
 * and a bottom part, placed on three separate canvases at multiples of ChannelSlotWidth. One
 * constructor lays out a fixed count of inputs followed by outputs. The other lays out a custom
 * layer from a list of library items, one slot per item in list order. Accessor methods hand out
 * strip parts by slot: the plain output accessors add the output offset, and the CUSTOM ones use
 * the slot directly. HideStrips and ShowStrips toggle visibility, while ClearStrips and
 * ClearCanvasStrips take the strips off the canvases and drop the array.
 */
using System;
using System.Collections.Generic;
using Galritra.Data;
using Galritra.Objects;
using System.Windows.Controls;

namespace Etype_MainSurface
{
    public class StripController
    {
        /// <summary>
        /// One entry per display slot. Entries stay null where nothing was built, which is why the
        /// loops below check for null.
        /// </summary>
        SingleStripControl[] singleStripArray;
        MelriRa.GUIControls.VCAstrip[] singleVCAStripArray;
        private string CustomName;
        /// <summary>
        /// Left edge, in canvas units, just past the last input strip; output strips are laid out
        /// from here.
        /// </summary>
        double endofinputchannels = 0;
        int MaxNumerOfInputs = 0;
        int MaxNumerOfOutputs = 0;
        int NumberOfDisplaySlots = 0;
        /// <summary>
        /// Slot of output 0 in singleStripArray. It stays 0 for a custom layer, so there the plain
        /// output accessors and the CUSTOM ones reach the same slot.
        /// </summary>
        int StartOfOutputSlots = 0;
        /// <summary>
        /// Inputs go into slots StartOffset to StartOffset+NoOfInputs-1, and outputs go into
        /// slots from StartofOutputs on. DisplaySize must cover both
        /// ranges or the constructor throws IndexOutOfRangeException.
        /// </summary>
        public StripController(MainSurfaceDm mainSurfDm, Canvas tcanvas, Canvas mcanvas, Canvas bcanvas, int DisplaySize, int NoOfInputs, int NoOfOutputs, int StartOffset, int StartofOutputs)
        {
            MaxNumerOfInputs = NoOfInputs;
            MaxNumerOfOutputs = NoOfOutputs;
            NumberOfDisplaySlots = DisplaySize;
            StartOfOutputSlots = StartofOutputs;
            // Sized by DisplaySize alone. Slots not covered by the input or output ranges remain
            // null. StripCount is not set by this constructor and stays 0.
            singleStripArray = new SingleStripControl[DisplaySize];
            int calcstart = 0;
            // Input i goes to slot i + StartOffset but is drawn at i * ChannelSlotWidth, so
            // StartOffset moves the array slot and not the screen position. Example with slot
            // width W: 2 inputs, StartOffset 0, StartofOutputs 2 and DisplaySize 4 put the inputs
            // in slots 0 and 1 at 0 and W, set endofinputchannels to 2W, and put the outputs in
            // slots 2 and 3 at 2W and 3W.
            for (int i = 0; i < NoOfInputs; i++)
            {
                calcstart = i + StartOffset;
                // Custom-layer input strips pass true as the last argument; main-layer strips pass
                // false.
                singleStripArray[calcstart] = new SingleStripControl(i, true,false);
                // All three parts get the surface manager; the top part takes it through a
                // differently named member.
                singleStripArray[calcstart].SingleStripControl_InputTop.myMainSurfaceDm = mainSurfDm;
                singleStripArray[calcstart].SingleStripControl_InputMiddle.MainSurfDm = mainSurfDm;
                singleStripArray[calcstart].SingleStripControl_InputBottom.MainSurfDm = mainSurfDm;
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_InputTop, 0);
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_InputTop, i * Galritra.Objects.BaseObject.ChannelSlotWidth);
                tcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_InputTop);
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_InputMiddle, 0);
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_InputMiddle, i * Galritra.Objects.BaseObject.ChannelSlotWidth);
                mcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_InputMiddle);
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_InputBottom, 0);
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_InputBottom, i * Galritra.Objects.BaseObject.ChannelSlotWidth);
                bcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_InputBottom);
                // Set only on the last input. With no inputs it stays 0, so the outputs start at
                // the left edge.
                if (i == NoOfInputs - 1)
                    endofinputchannels = (i * Galritra.Objects.BaseObject.ChannelSlotWidth) + Galritra.Objects.BaseObject.ChannelSlotWidth;
            }
            for (int j = 0; j < NoOfOutputs; j++)
            {
                // The output accessors read slot StartOfOutputSlots + index, so they match the
                // slots filled here.
                calcstart = j + StartofOutputs;
                // Outputs are numbered from 0 again. They differ from the input call only in the
                // second argument, and only their Output parts are wired and placed.
                singleStripArray[calcstart] = new SingleStripControl(j,false, false);
                singleStripArray[calcstart].SingleStripControl_OutputTop.myMainSurfaceDm = mainSurfDm;
                singleStripArray[calcstart].SingleStripControl_OutputMiddle.MainSurfDm = mainSurfDm;
                singleStripArray[calcstart].SingleStripControl_OutputBottom.MainSurfDm = mainSurfDm;
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_OutputTop, 0);
                // Outputs are drawn right after the inputs, whatever StartofOutputs is, since only
                // endofinputchannels and j set the position.
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_OutputTop
                   , endofinputchannels + ((j) * Galritra.Objects.BaseObject.ChannelSlotWidth));
                tcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_OutputTop);
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_OutputMiddle, 0);
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_OutputMiddle,
                     endofinputchannels + ((j) * Galritra.Objects.BaseObject.ChannelSlotWidth));
                mcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_OutputMiddle);
                Canvas.SetTop(singleStripArray[calcstart].SingleStripControl_OutputBottom, 0);
                Canvas.SetLeft(singleStripArray[calcstart].SingleStripControl_OutputBottom,
                     endofinputchannels + ((j) * Galritra.Objects.BaseObject.ChannelSlotWidth));
                bcanvas.Children.Add(singleStripArray[calcstart].SingleStripControl_OutputBottom);
            }
            
        }
        public StripController(MainSurfaceDm mainSurfDm, Canvas tcanvas, Canvas mcanvas, Canvas bcanvas, List<LorroFen.LayerLibItem.Libitem> CustomLayer, string Cname)
        {
            // Each list item takes slot i and left position i * ChannelSlotWidth; calcstart and i
            // advance together, so they are always equal. An item of any other type leaves a null
            // slot and an empty gap one slot wide. StripCount counts every item, gaps included.
            int calcstart = 0;
            int i = 0;
            singleStripArray = new SingleStripControl[CustomLayer.Count];
            StripCount = CustomLayer.Count;

            foreach (LorroFen.LayerLibItem.Libitem myitem in CustomLayer)
            {

                 // An input strip takes the library item's channel Number, not its list position,
                 // which lets GetStripChannelIndex find it by channel.
                 if (myitem.Type == LorroFen.LayerLibItem.Libitem.Types.InputChannel )
                    {
                        singleStripArray[i] = new SingleStripControl(myitem.Number, true,true);
                        singleStripArray[i].SingleStripControl_InputTop.myMainSurfaceDm = mainSurfDm;
                        singleStripArray[i].SingleStripControl_InputMiddle.MainSurfDm = mainSurfDm;
                        singleStripArray[i].SingleStripControl_InputBottom.MainSurfDm = mainSurfDm;
                        Canvas.SetTop(singleStripArray[i].SingleStripControl_InputTop, 0);
                        Canvas.SetLeft(singleStripArray[i].SingleStripControl_InputTop, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(singleStripArray[i].SingleStripControl_InputTop);
                        Canvas.SetTop(singleStripArray[i].SingleStripControl_InputMiddle, 0);
                        Canvas.SetLeft(singleStripArray[i].SingleStripControl_InputMiddle, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        mcanvas.Children.Add(singleStripArray[i].SingleStripControl_InputMiddle);
                        Canvas.SetTop(singleStripArray[i].SingleStripControl_InputBottom, 0);
                        Canvas.SetLeft(singleStripArray[i].SingleStripControl_InputBottom, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        bcanvas.Children.Add(singleStripArray[i].SingleStripControl_InputBottom);
                    }
                     // Output and master items use the constructor that also takes the type, the
                     // manager and the item name; the manager is still set on all three parts
                     // afterwards.
                     if (myitem.Type == LorroFen.LayerLibItem.Libitem.Types.OutputChannel || myitem.Type == LorroFen.LayerLibItem.Libitem.Types.MasterChannel)
                     {
                         singleStripArray[i] = new SingleStripControl(myitem.Number, myitem.Type, true,mainSurfDm,myitem.Name);
                        SingleStripControl myStrip = singleStripArray[i];
                        myStrip.SingleStripControl_OutputTop.myMainSurfaceDm = mainSurfDm;
                        myStrip.SingleStripControl_OutputMiddle.MainSurfDm = mainSurfDm;
                        myStrip.SingleStripControl_OutputBottom.MainSurfDm = mainSurfDm;
                        Canvas.SetTop(myStrip.SingleStripControl_OutputTop, 0);
                        Canvas.SetLeft(myStrip.SingleStripControl_OutputTop, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(myStrip.SingleStripControl_OutputTop);
                        Canvas.SetTop(myStrip.SingleStripControl_OutputMiddle, 0);
                        Canvas.SetLeft(myStrip.SingleStripControl_OutputMiddle, (calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth));
                        mcanvas.Children.Add(myStrip.SingleStripControl_OutputMiddle);
                        Canvas.SetTop(myStrip.SingleStripControl_OutputBottom, 0);
                        Canvas.SetLeft(myStrip.SingleStripControl_OutputBottom, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        bcanvas.Children.Add(myStrip.SingleStripControl_OutputBottom);
                    }
                   
                    // A VCA item gets a single VCACustomStrip on the top canvas only; its slot
                    // stays empty on the middle and bottom canvases.
                    if (myitem.Type == LorroFen.LayerLibItem.Libitem.Types.VCASetup)
                    {
                        singleStripArray[i] = new SingleStripControl(myitem.Number, LorroFen.LayerLibItem.Libitem.Types.VCASetup,true,mainSurfDm, myitem.Name);
                        SingleStripControl myStrip = singleStripArray[i];
                      
                        Canvas.SetTop(myStrip.VCACustomStrip, 0);
                        Canvas.SetLeft(myStrip.VCACustomStrip, calcstart * Galritra.Objects.BaseObject.ChannelSlotWidth);
                        tcanvas.Children.Add(myStrip.VCACustomStrip);
                    }
                    
                calcstart++;
                i++;
            }
            ;
        }


        /// <summary>
        /// The input accessors index the array directly with no offset added, so index is the raw
        /// slot. A null slot throws when its part is read, and an index past the end throws
        /// IndexOutOfRangeException.
        /// </summary>
        public BottomControls SingleBottomControl(int index)
        {
            return singleStripArray[index].SingleStripControl_InputBottom;
        }

        /// <summary>
        /// Output n lives at StartOfOutputSlots + n; with StartOfOutputSlots 2, output 0 is slot 2.
        /// </summary>
        public BottomControlsOutputChannels SingleBottomControlOutput(int index)
        {
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputBottom;
        }

        public MiddleControls SingleMiddleControl(int index)
        {
            return singleStripArray[index].SingleStripControl_InputMiddle;
        }

        public MiddleControlsOutputChannels SingleMiddleControlOutput(int index)
        {
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputMiddle;
        }

        /// <summary>
        /// Returns the whole strip at a raw slot, which may be null.
        /// </summary>
        public SingleStripControl SingleStripControl_Index(int index)
        {
            return singleStripArray[index ];
        }

        public TopControls SingleTopControl(int index)
        {
            return singleStripArray[index].SingleStripControl_InputTop;
        }

        public TopControlsOutputChannels SingleTopControlOutput(int index)
        {
            return singleStripArray[StartOfOutputSlots + index].SingleStripControl_OutputTop;
        }

        /// <summary>
        /// Used for custom layers, where index is the item's position in the layer list.
        /// </summary>
        public BottomControlsOutputChannels SingleBottomControlOutputCUSTOM(int index)
        {
            return singleStripArray[index].SingleStripControl_OutputBottom;
        }

        public MiddleControlsOutputChannels SingleMiddleControlOutputCUSTOM(int index)
        {
            return singleStripArray[index].SingleStripControl_OutputMiddle;
        }

        public TopControlsOutputChannels SingleTopControlOutputCUSTOM(int index)
        {
            return singleStripArray[index].SingleStripControl_OutputTop;
        }

        /// <summary>
        /// The VCA strip exists only on strips built from VCASetup items.
        /// </summary>
        public MelriRa.GUIControls.VCAstrip SingleVCAStripControlCustom(int index)
        {
            return singleStripArray[index].VCACustomStrip;
        }



        /// <summary>
        /// Return the array index of the stripcontroller for the requested channel
        /// If a VCA Trim Control is present return -1
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="IsInput"></param>
        /// <returns></returns>
        public int GetStripChannelIndex(int channel, bool IsInput)
        {
            // Returns the first slot whose strip has the given channel number and input flag and
            // is not a VCA strip. A null slot yields a null channel, which never equals an int, so
            // it is passed over. If an input and an output both use channel 3, IsInput picks
            // between them. If channel 3 exists only as a VCA strip, the result is -1.
            ushort i = 0;
            for (i = 0; i < singleStripArray.Length; i++)
                if (singleStripArray[i]?.channel == channel)
                    if (singleStripArray[i].IsInputChannel == IsInput)
                        if (!singleStripArray[i].IsVCAChannel)
                            return i;
            return -1;
        }
        /// <summary>
        /// Remove all Strips and delete the Strip Controller
        /// </summary>
       
    public void ClearStrips(Canvas tcanvas, Canvas mcanvas, Canvas bcanvas)
        {
            
            // Removes every child of the three canvases, including any not added by this
            // controller; ClearCanvasStrips removes only this controller's parts.
            tcanvas.Children.Clear();
            mcanvas.Children.Clear();
            bcanvas.Children.Clear();
         
            // After this, the accessors, the loops and GetStripChannelIndex all reach a null
            // array, so the controller must be rebuilt before further use.
            singleStripArray = null;
        }
        /// <summary>
        /// Hide all Strips from the StripController
        /// </summary>
        public void HideStrips()
        {
            // A null entry, such as a skipped custom item, is passed over here
            // and in ShowStrips and ClearCanvasStrips.
            foreach (SingleStripControl sstrip in singleStripArray)
            {
                if (sstrip == null) continue;
                // The VCA test comes first, so a VCA strip is never also handled as an input or
                // output strip. Each branch hides only the parts that kind of strip was built
                // with.
                if (sstrip.IsVCAChannel)
                {
                    sstrip.VCACustomStrip.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                
                if(sstrip.IsInputChannel)
                {
                    //if strip control is an input type strip
                    sstrip.SingleStripControl_InputBottom.Visibility = System.Windows.Visibility.Hidden;
                    sstrip.SingleStripControl_InputMiddle.Visibility = System.Windows.Visibility.Hidden;
                    sstrip.SingleStripControl_InputTop.Visibility = System.Windows.Visibility.Hidden;
                }
                else //it is an output type strip
                {
                    sstrip.SingleStripControl_OutputBottom.Visibility = System.Windows.Visibility.Hidden;
                    sstrip.SingleStripControl_OutputMiddle.Visibility = System.Windows.Visibility.Hidden;
                    sstrip.SingleStripControl_OutputTop.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Make all Strips in the StripController visible again
        /// </summary>
        public void ShowStrips()
        {
            foreach (SingleStripControl sstrip in singleStripArray)
            {
                if (sstrip == null) continue;
                if (sstrip.IsVCAChannel)
                {
                    // The VCA strip is shown only if it exists.
                    if (sstrip.VCACustomStrip != null)
                        sstrip.VCACustomStrip.Visibility = System.Windows.Visibility.Visible;
                }
                else
                if (sstrip.IsInputChannel)
                {
                    //if strip control is an input type strip

                    sstrip.SingleStripControl_InputBottom.Visibility = System.Windows.Visibility.Visible;
                    sstrip.SingleStripControl_InputMiddle.Visibility = System.Windows.Visibility.Visible;
                    sstrip.SingleStripControl_InputTop.Visibility = System.Windows.Visibility.Visible;
                }
                else //it is an output type strip
                {
                    sstrip.SingleStripControl_OutputBottom.Visibility = System.Windows.Visibility.Visible;
                    sstrip.SingleStripControl_OutputMiddle.Visibility = System.Windows.Visibility.Visible;
                    sstrip.SingleStripControl_OutputTop.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }
     
        /// <summary>
        /// Removes only this controller's own parts from the given canvases, leaving their other
        /// children in place, then drops the array as ClearStrips does.
        /// </summary>
        public void ClearCanvasStrips(Canvas tcanvas, Canvas mcanvas, Canvas bcanvas)
        {
            foreach (SingleStripControl sstrip in singleStripArray)
            {
                if (sstrip == null) continue;
                if (sstrip.IsVCAChannel)
                {
                    tcanvas.Children.Remove(sstrip.VCACustomStrip);
                }
                else
                
                if (sstrip.IsInputChannel)
                { //if strip control is an input type strip
                    tcanvas.Children.Remove(sstrip.SingleStripControl_InputTop);
                    mcanvas.Children.Remove(sstrip.SingleStripControl_InputMiddle);
                    bcanvas.Children.Remove(sstrip.SingleStripControl_InputBottom);
                }
                else //it is an output type strip
                {
                    tcanvas.Children.Remove(sstrip.SingleStripControl_OutputTop);
                    mcanvas.Children.Remove(sstrip.SingleStripControl_OutputMiddle);
                    bcanvas.Children.Remove(sstrip.SingleStripControl_OutputBottom);
                }
            }
            singleStripArray = null;
        }

        /// <summary>
        /// Set only by the custom-layer constructor, to the number of library items; the other
        /// constructor leaves it 0.
        /// </summary>
        public int StripCount { get; set; }
    }
}
