/*
 * Holds the surface data model's settings and meter handling. Most properties read and write state
 * variables, and several setters call NotifySubscriber to push the change out.
 * processAllCustomChannelModes walks the custom strip list and sets mode, colours and stereo flags
 * on the custom strip controls, slot by slot, through each control's Dispatcher.
 * MeterData_Function runs on a background task and calls UpdateScreenFollowMeters. That method
 * fills meter byte pairs from layer channels and custom-strip items according to ScreenOffsett and
 * CustomScreenSideIsLeft, and the result is published through LoadUsbMeterDataStackSv. InitDm must
 * decide the surface side before it sets ScreenOffsett.
 */
using System;
using System.Linq;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.Windows;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.ComponentModel;
using Galritra;
using System.Windows.Controls;
using Microsoft.Surface.Presentation.Controls;
using Microsoft.Win32;
using CDC_Globals;
using LorroFen;
using System.Diagnostics.Eventing.Reader;
using System.Threading;
using System.Windows.Media;
using static LorroFen.LayerLibItem;
using System.Collections.Specialized;

namespace Etype_MainSurface
{
    public partial class MainSurfaceDm : SurfaceDevice, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by InitDm from the process name; the ScreenOffsett setter uses it to choose between
        /// the left and right offset state variables.
        /// </summary>
        public bool IsThistheLefthandSurface { get; set; }
        /// <summary>
        /// Set true by InitDm only when the registry console type is one of three listed values;
        /// otherwise it stays false.
        /// </summary>
        public bool ConsolehasTWOScreens { get; set; }
        public double TopOfCurrentScreen { get; set; }
        public double LeftOfCurrentScreen { get; set; }
        public double CurrentScreenHeight { get; set; }
        public double CurrentScreenWidth { get; set; }
        public bool IsScrollLocked { get; set; }
        /// <summary>
        /// Number of custom strip slots taken on screen; the setter stores it and publishes it to
        /// this side's offset state variable.
        /// </summary>
        public int ScreenOffsett
        {
            get { return _ScreenOffsett; }

            // The published byte is the offset only when CustomScreenSideIsLeft is true, otherwise
            // 0 is sent. The backing field still keeps the full value, which
            // UpdateScreenFollowMeters reads. The (byte) cast keeps only the low eight bits, so
            // 300 would go out as 44.
            set {
                _ScreenOffsett = value;
                if (IsThistheLefthandSurface == true)
                {
                    if (CustomScreenSideIsLeft)
                    {
                        LeftScreenOffsettSv.Data = (byte)value;
                    }
                    else
                    {
                        LeftScreenOffsettSv.Data = 0x00;
                    }
                    // Notify after Data is written so subscribers see the new byte, not the old
                    // one.
                    LeftScreenOffsettSv.NotifySubscriber();
                }
                else
                {
                    if (CustomScreenSideIsLeft)
                    {
                        RightScreenOffsettSv.Data = (byte)value;
                    }
                    else
                    {
                        RightScreenOffsettSv.Data = 0x00;
                    }
                    RightScreenOffsettSv.NotifySubscriber();
                }
            }

        }
        /// <summary>
        /// Chooses whether custom slots fill the start of each meter frame (true) or come after the
        /// layer channels (false); it also decides whether ScreenOffsett publishes the offset or 0.
        /// </summary>
        public bool CustomScreenSideIsLeft { get; set; }
        public int SavedScreenOffsett { get; set; }
        /// <summary>
        /// Exposes the backing collection itself; OnCollectionChanged raises the property change
        /// for it.
        /// </summary>
        public ObservableCollection<Image> LeftFaderOLEDImages { get { return leftFaderOLEDImages; } }
        public bool MultiBusPopout { get; set; }
        public bool ShowUserGroups { get; set; }
        public bool CollapsedBusMode { get; set; }
        public bool SwapIsShown { get; set; }
        /// <summary>
        /// The setter writes the state variable without NotifySubscriber, unlike MicTracking and
        /// ProcessWaves.
        /// </summary>
        public byte UserOption_VCAColour { get { return UserOption_VCAColourSv.Data; } set { UserOption_VCAColourSv.Data = value; } }

        /// <summary>
        /// Returns the stored bus name, or the text "Bus Error" for a null entry. BusNamesArr is
        /// created by InitSurfaceArrays, so that call must come first. An Index outside the array
        /// throws IndexOutOfRangeException rather than returning the error text.
        /// </summary>
        public string getBusName(int Index)
        {
            if (BusNamesArr[Index] == null)
            {
                return "Bus Error";
            }
            return BusNamesArr[Index];
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each of these three setters writes the state variable and then calls NotifySubscriber,
        /// so every set pushes the value out, even when it is unchanged.
        /// </summary>
        public ushort MicAutoNullMode
        {
            get { return MicAutoNullSv.Data; }
            set
            {
                MicAutoNullSv.Data = value;
                MicAutoNullSv.NotifySubscriber();
            }
        }

        public byte MicTracking
        {
            get { return MicTrackingSv.Data; }
            set
            {
                MicTrackingSv.Data = value;
                MicTrackingSv.NotifySubscriber();
            }
        }

        public byte ProcessWaves
        {
            get { return ProcessWavesSv.Data; }
            set
            {
                ProcessWavesSv.Data = value;
                ProcessWavesSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// These two setters write the state variable without notifying subscribers.
        /// </summary>
        public byte HeadAmpConsoleMode
        {
            get { return HeadAmpConsoleModeSv.Data; }
            set { HeadAmpConsoleModeSv.Data = value; }
        }

        public byte ConsoleMode
        {
            get { return ConsoleModeSv.Data; }
            set { ConsoleModeSv.Data = value; }
        }

        /// <summary>
        /// Reads the node type straight from the process parameters held by MyMainWindows.
        /// </summary>
        public Globals.ConcoleNode returnConsoleNodeType()
        {
            return (MyMainWindows.ProcessParameters.ConsoleNodeType);
        }

        public int Bas { get; set; }
        /// <summary>
        /// Plain wrappers over the m_ counter fields, with no range check.
        /// </summary>
        public int ChannelScrollLeftCounter { get { return m_ChannelScrollLeftCounter; } set { m_ChannelScrollLeftCounter = value; } }
        public int ChannelScrollRightCounter { get { return m_ChannelScrollRightCounter; } set { m_ChannelScrollRightCounter = value; } }
        public int ChannelLayerCounter { get { return m_ChannelLayerCounter; } set { m_ChannelLayerCounter = value; } }

        public DeviceManager MyDeviceManager { get; set; }

        /// <summary>
        /// Applies the channel mode of each input item in CurrentCustSurface to the custom strip
        /// controls at the same slot position. UI writes go through each control's Dispatcher:
        /// Invoke waits until the change is applied, while BeginInvoke only queues it.
        /// </summary>
        public void processAllCustomChannelModes()
        {
            int locChan;
            ushort count;
            ushort tmpMappedValue;
            ushort blockIndex;
            ChannelModeStatusFlags channelMode;
            BottomControls BtmCustCtrl;
            TopControls TopCustCtrl;

            // With an offset of 0 no custom slots are on screen, so nothing is applied.
            if (ScreenOffsett > 0)
            {
                // locChan is the slot index. It advances for every list item, including the
                // non-input items that are skipped, so slot N always matches the Nth list entry.
                locChan = 0;
                foreach (var item in CurrentCustSurface)
                {
                    switch (item.Type)
                    {
                        case Libitem.Types.InputChannel:
                            count = (ushort)item.Number;

                            // The item number is mapped to an input index, and that index drives
                            // the talkback test below; the status block is read with the unmapped
                            // number.
                            tmpMappedValue = I_O_MappingObj.getMappedInputIndex(count);
                            OutputMappingData outPutData = I_O_MappingObj.getOutputMappedData(tmpMappedValue);

                            // Status entries are per channel pair: numbers 6 and 7 both read entry
                            // 3, so both channels of a pair get the same mode.
                            blockIndex = (ushort)(count / 2);
                            channelMode = (ChannelModeStatusFlags)ChannelModeBlockDataStatus.Data[blockIndex];

                            // Top and bottom controls are fetched by slot position, so they belong
                            // to the same strip as locChan.
                            BtmCustCtrl = MyMultiChannelWindow.CustomStripController.SingleBottomControl(locChan);
                            TopCustCtrl = MyMultiChannelWindow.CustomStripController.SingleTopControl(locChan);

                            //Force to Stereo Mode in the case of Talkback....
                            if (I_O_MappingObj.getMappedInputChannelFlag(tmpMappedValue) == ChannelModeTypeFlags.TALK_BACK)
                            {
                                // A talkback-mapped input is forced to mode 2 whatever the status
                                // block says. Unlike the status-driven branches, this path leaves
                                // the bottom strip's colours and EnableTalkBack unchanged.
                                BtmCustCtrl.ChannelMode = 2;
                                TopCustCtrl.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new object[] { TopCustCtrl, 2 });
                                // false hides the mode-dependent sections of this slot; the
                                // status-driven branches pass true.
                                SetCustomChannelModeView(locChan, false);


                                // Both bus extended windows are closed here and in the stereo
                                // case; the ?. skips a window reference that is null.
                                TopCustCtrl.TopControls_InputGainControl.Dispatcher.Invoke(new Action(() =>
                               {
                                   TopCustCtrl.TopControls_InputGainControl.StereoChannelModeValue = true;
                                   TopCustCtrl.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
                                   TopCustCtrl.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
                               }));
                               
                            }
                            else
                            {

                                // A status value that matches none of the four cases leaves the
                                // slot untouched.
                                switch (channelMode)
                                {
                                    case ChannelModeStatusFlags.Channel_Mono:
                                        {
                                            // Mode numbers used are mono 0, linked 1, stereo 2 and
                                            // talkback 4; the same number is passed to
                                            // UpdateTopCtrlsInputGainStereoMode.
                                            BtmCustCtrl.ChannelMode = (0);
                                            BtmCustCtrl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                BtmCustCtrl.EnableTalkBack = false;
                                                // Brushes are looked up by resource key, so each key
                                                // must exist in the control's resources or
                                                // FindResource throws.
                                                BtmCustCtrl.StripeChannelName.Background = (SolidColorBrush)BtmCustCtrl.FindResource("MonoChannelColorResource");
                                                BtmCustCtrl.StripeChannelName.Foreground = (SolidColorBrush)BtmCustCtrl.FindResource("MonoChannelColorResourceFG");
                                                BtmCustCtrl.LeftRightCtrl.StereoChannelModeValue = false;
                                            }
                                            ));
                                            // Queued rather than awaited, so the top gain mode may
                                            // update after this method has moved on to the next
                                            // slot.
                                            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new object[] { TopCustCtrl, 0 });
                                            SetCustomChannelModeView(locChan, true);
                                            //All other channel modes does not close the bus extended windows
                                            TopCustCtrl.TopControls_InputGainControl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                TopCustCtrl.TopControls_InputGainControl.StereoChannelModeValue = false;
                                            }
                                            ));
                                            break;
                                        }
                                    case ChannelModeStatusFlags.Channel_Linked:
                                        {
                                            // Linked uses its own colours and mode 1 but keeps the
                                            // gain control and pan control in their non-stereo
                                            // state.
                                            BtmCustCtrl.ChannelMode = (1);
                                            BtmCustCtrl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                BtmCustCtrl.EnableTalkBack = false;
                                                BtmCustCtrl.StripeChannelName.Background = (SolidColorBrush)BtmCustCtrl.FindResource("LinkedChannelColorResource");
                                                BtmCustCtrl.StripeChannelName.Foreground = (SolidColorBrush)BtmCustCtrl.FindResource("LinkedChannelColorResourceFG");
                                                BtmCustCtrl.LeftRightCtrl.StereoChannelModeValue = false;
                                            }
                                            ));

                                            SetCustomChannelModeView(locChan, true);
                                            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new object[] { TopCustCtrl, 1 });
                                            TopCustCtrl.TopControls_InputGainControl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                TopCustCtrl.TopControls_InputGainControl.StereoChannelModeValue = false;
                                            }
                                            ));
                                            break;
                                        }
                                    case ChannelModeStatusFlags.Channel_Stereo:
                                        {
                                            // Only stereo sets the pan control's stereo flag and
                                            // closes the bus extended windows.
                                            BtmCustCtrl.ChannelMode = (2);
                                            BtmCustCtrl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                BtmCustCtrl.EnableTalkBack = false;
                                                BtmCustCtrl.StripeChannelName.Background = (SolidColorBrush)BtmCustCtrl.FindResource("StereoChannelColorResource");
                                                BtmCustCtrl.StripeChannelName.Foreground = (SolidColorBrush)BtmCustCtrl.FindResource("StereoChannelColorResourceFG");
                                                BtmCustCtrl.LeftRightCtrl.StereoChannelModeValue = true;
                                            }
                                            ));
                                            SetCustomChannelModeView(locChan, true);
                                            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new object[] { TopCustCtrl, 2 });

                                            TopCustCtrl.TopControls_InputGainControl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                TopCustCtrl.TopControls_InputGainControl.StereoChannelModeValue = true;
                                                TopCustCtrl.myMainSurfaceDm.busextendwnd_left?.CloseBusExtendedWnd();
                                                TopCustCtrl.myMainSurfaceDm.busextendwnd_right?.CloseBusExtendedWnd();
                                            }
                                            ));

                                            break;
                                        }
                                    case ChannelModeStatusFlags.Channel_TalkBack:
                                        {
                                            // Talkback enables the strip's talkback control and,
                                            // after the other updates, swaps the middle bus icons
                                            // for the talkback identifier.
                                            BtmCustCtrl.ChannelMode = (4);
                                            BtmCustCtrl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                BtmCustCtrl.EnableTalkBack = true;
                                                BtmCustCtrl.StripeChannelName.Background = (SolidColorBrush)BtmCustCtrl.FindResource("TalkBackChannelColorResource");
                                                BtmCustCtrl.StripeChannelName.Foreground = (SolidColorBrush)BtmCustCtrl.FindResource("TalkBackChannelColorResourceFG");
                                                BtmCustCtrl.LeftRightCtrl.StereoChannelModeValue = false;
                                            }
                                            ));
                                            SetCustomChannelModeView(locChan, true);

                                            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateSingleInputGainStereo(UpdateTopCtrlsInputGainStereoMode), new object[] { TopCustCtrl, 4 });
                                            TopCustCtrl.TopControls_InputGainControl.Dispatcher.Invoke(new Action(() =>
                                            {
                                                TopCustCtrl.TopControls_InputGainControl.StereoChannelModeValue = false;
                                            }
                                            ));

                                            // Visible with a false stereo flag hides every bus
                                            // control in this slot and shows TalkBackIdent.
                                            processCustomMiddleIcons(locChan, Visibility.Visible, false);
                                            break;
                                        }
                                }
                            }

                            break;
                    }
                    locChan++;
                }

            }
        }

        /// <summary>
        /// Switches a custom slot's middle controls between the bus controls and the talkback
        /// identifier, and sets each bus control's stereo flag. It returns early when the arguments
        /// match the cached local values, so repeated calls skip the dispatcher round trip.
        /// </summary>
        void processCustomMiddleIcons(int SlotNumber, Visibility TalkbackVisibilty, bool StereoBusFlag)
        {
            //if no change then dont update the dispatcher. This reduces a lot of load but updates when required only
            if (localSlotNumber == SlotNumber && localTalkbackVisibilty == TalkbackVisibilty && localStereoBusFlag == StereoBusFlag)
                return;

            //to pass to anon method, middlecontrols needs to be accessed directly
            MiddleControls MidCustCtrl = MyMultiChannelWindow.CustomStripController.SingleMiddleControl(SlotNumber);
            // Invoke blocks the caller until the UI thread has applied the change.
            MidCustCtrl.Dispatcher.Invoke(new Action(() =>
            { //For line stereo

                // There is one bus control per output pair: with 48 output channels the loop
                // touches controls 0 to 23.
                for (int busIdx = 0; busIdx < BaseObject.MaxOutputChannels / 2; busIdx++)
                    MidCustCtrl.getBusControl(busIdx).BusStereoChannel_Value = StereoBusFlag;

                // The cache is written inside the dispatched action, so it changes only once the
                // UI thread has run it.
                localStereoBusFlag = StereoBusFlag;

                // Collapsed restores all bus controls and hides the talkback identifier; any other
                // value does the reverse.
                if (TalkbackVisibilty == Visibility.Collapsed)
                {
                    for (int busIdx = 0; busIdx < BaseObject.MaxOutputChannels / 2; busIdx++)
                        MidCustCtrl.getBusControl(busIdx).Visibility = Visibility.Visible;
                    MidCustCtrl.TalkBackIdent.Visibility = Visibility.Collapsed;
                }
                else
                {
                    for (int busIdx = 0; busIdx < BaseObject.MaxOutputChannels / 2; busIdx++)
                        MidCustCtrl.getBusControl(busIdx).Visibility = Visibility.Collapsed;
                    MidCustCtrl.TalkBackIdent.Visibility = Visibility.Visible;
                    // Only this branch records the talkback visibility in the cache.
                    localTalkbackVisibilty = TalkbackVisibilty;
                }

            }));

        }

        /// <summary>
        /// Queues the five visibility updates for a slot's input, dynamics, EQ, pan and bus
        /// sections without waiting. The method returns before any of them has run, so several
        /// slots can be queued in one pass.
        /// </summary>
        void SetCustomChannelModeView(int channel, bool Visible)
        {
            TopControls TopCustCtrl = MyMultiChannelWindow.CustomStripController.SingleTopControl(channel);
            BottomControls BtmCustCtrl = MyMultiChannelWindow.CustomStripController.SingleBottomControl(channel);
            MiddleControls MidCustCtrl = MyMultiChannelWindow.CustomStripController.SingleMiddleControl(channel);

            //Dispatch calls so the channels simultaneously load - this reduces the time to load significantly
            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateInputVisiableStatus(UpdateInputVisible), new object[] { TopCustCtrl, Visible });
            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateDynamicsVisiableStatus(UpdateDynamicsVisible), new object[] { TopCustCtrl, Visible });
            TopCustCtrl.Dispatcher.BeginInvoke(new UpdateEqVisiableStatus(UpdateEqVisible), new object[] { TopCustCtrl, Visible });
            BtmCustCtrl.Dispatcher.BeginInvoke(new UpdatePanVisibleStatus(UpdatePanVisible), new object[] { BtmCustCtrl, Visible });
            MidCustCtrl.Dispatcher.BeginInvoke(new UpdateBusesVisibleStatus(UpdateBusesVisible), new object[] { MidCustCtrl, Visible });
        }

        /// <summary>
        /// Maps a layer name and channel to a monitor number. Names in the first group return
        /// channel unchanged, and names in the second add MaxOutputChannels (channel 3 with 48
        /// outputs gives 51). Any name not listed also returns channel unchanged. Matching is
        /// exact, so "Phones" and "Phones L" fall into different groups.
        /// </summary>
        public int getMonitorNumber(string LayerName, int channel)
        {
            switch (LayerName)
            {
                case "LCR":
                case "Phones":
                case "Monitor LR":
                case "MixLeft":
                case "MixRight":
                case "MixCentre":
                    break;
                case "Monitor R":
                case "Wedge":
                case "Monitor W":
                case "Phones L":
                case "Phones R":
                case "Monitor L":
                    channel = channel + BaseObject.MaxOutputChannels;
                    break;
            }

            return channel;
        }

        /// <summary>
        /// Decodes the engine's meter frame (setMetersCol) and builds the meter buffer on a background
        /// task and publishes it through LoadUsbMeterDataStackSv, where the display picks it up.
        /// </summary>
        public void MeterData_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            // Skips the call while InMeters is true; the task sets it back to false when it
            // finishes.
            if (InMeters == true)
                return;


            // The work runs on a thread-pool task, so the caller returns at once and the
            // state-variable notifications below come from that thread.
            Task.Factory.StartNew(() =>
            {
                setMetersCol();
                // The non-input-layer path passes the raw state-variable array as it is; the
                // input-layer path works on a copy because it overwrites two entries.
                if (!localInputLayerActive)
                {

                    // The start channel is reduced by one here but not in the input-layer call. A
                    // start value of 1 becomes 0, which UpdateScreenFollowMeters then moves past
                    // the input meters.
                    byte[] tmpUSBMeterBuffer = UpdateScreenFollowMeters(USBRawMeterDataSv.Data, (byte)(StartMeterChannelNumberSv.Data - 1), USBMeterBuffer, localInputLayerActive, RawMeterBlockLCR, RawMeterBlockOutputB);
                    // Data is set to USBMeterBuffer itself, because UpdateScreenFollowMeters fills
                    // and returns that same array; the next frame writes into it again.
                    LoadUsbMeterDataStackSv.Data = tmpUSBMeterBuffer;//this gets loaded to the gui by the above which will also thread to update the displayed values.
                    LoadUsbMeterDataStackSv.NotifySubscriber();


                }
                else
                {
                    //Create a new array but copy the source array so no reference ture for the 2 - i need to change some of the meters
                    byte[] tmpRawMeterBlockInputA = new byte[RawMeterBlockInputA.Length];
                    // Copies as many bytes as RawMeterBlockInputA holds, so the raw data must be
                    // at least that long or Array.Copy throws.
                    Array.Copy(USBRawMeterDataSv.Data, tmpRawMeterBlockInputA, tmpRawMeterBlockInputA.Length);

                    if (I_O_MappingObj != null)
                    {//copy B over the MoniterLR if not mapped
                        // When monitor left has no mapping, entry 127 shows output B entry 62;
                        // monitor right uses entry 126 and output B entry 63. Without a mapping
                        // object, only entry 127 is replaced.
                        if (I_O_MappingObj.getMonitorLeftMappedFlag() == false)
                        {
                            tmpRawMeterBlockInputA[127] = RawMeterBlockOutputB[62];
                        }

                        //copy B over the MoniterRight if not mapped
                        if (I_O_MappingObj.getMonitorRightMappedFlag() == false)
                        {
                            tmpRawMeterBlockInputA[126] = RawMeterBlockOutputB[63];
                        }
                    }
                    else
                    {
                        //copy B over the MoniterLR
                        tmpRawMeterBlockInputA[127] = RawMeterBlockOutputB[62];
                    }

                    // Here StartMeterChannelNumberSv.Data is passed unchanged. Because the input
                    // layer is active, UpdateScreenFollowMeters translates it through the I/O
                    // mapping.
                    byte[] tmpUSBMeterBuffer = UpdateScreenFollowMeters(tmpRawMeterBlockInputA, StartMeterChannelNumberSv.Data, USBMeterBuffer, localInputLayerActive, RawMeterBlockLCR, RawMeterBlockOutputB);
                    LoadUsbMeterDataStackSv.Data = tmpUSBMeterBuffer;//this gets loaded to the gui by the above which will also thread to update the displayed values.
                    LoadUsbMeterDataStackSv.NotifySubscriber();


                    //gateThresholdStates sv 
                    for (ushort chanIdx = 0; chanIdx < BaseObject.MaxInputChannels; chanIdx++)
                    {
                        // A gate state byte of 128 or more gives 0x01, and 127 or less gives 0x00.
                        if (RawMeterBlockInputGateState[chanIdx] > 127)
                            GateThresholdStatesSv.Data[chanIdx] = 0x01;
                        else
                            GateThresholdStatesSv.Data[chanIdx] = 0x00;
                    }
                    // Subscribers are notified once, after every input channel has been written.
                    GateThresholdStatesSv.NotifySubscriber();

                }
                InMeters = false;
            });
        }

        /// <summary>
        /// Fills USBMeterBuffer in two-byte pairs, one pair per screen slot, starting at index 2;
        /// bytes 0 and 1 are left as they are. It returns that same array. Each pair comes either
        /// from the next custom surface item or from the next layer channel starting at
        /// StartChannel, and leftCounter decides which.
        /// </summary>
        byte[] UpdateScreenFollowMeters(byte[] RawMeterData, ushort StartChannel, byte[] USBMeterBuffer, bool localInputLayerActive, byte[] LCRMeterData, byte[] MonMeterData)
        {
            byte[] MeterArri = USBMeterBuffer;
            ushort inputToBus = 0;
            ushort mononum = 0;
            ushort meterPos;
            if (localInputLayerActive)
            {
                // In the input layer the start channel goes through the mapping and then to its
                // mono index; that index then advances through the raw input meters.
                inputToBus = I_O_MappingObj.getMappedInputChannel(StartChannel);
                inputToBus = I_O_MappingObj.getMonoInputIndex(inputToBus);
            }
            else
            {
                // Outside the input layer, start values below 64 are moved past the input meters:
                // with 64 inputs, 5 becomes 69. Values of 64 or more are used as given.
                if (StartChannel < 64)
                    StartChannel += (ushort)BaseObject.MaxInputChannels;
            }

            // -128 cast to byte is 0x80, the same value InitMeters writes as the output default;
            // here it fills a blank meter half.
            sbyte MIDBLUE = -128;
            int leftCounter = 0, remainingLayerScreenAll = 0;

            // With the custom side left, the first ScreenOffsett pairs are custom items, followed
            // by layer channels. With the custom side right, layer channels fill the slots not
            // taken by the offset and the custom items follow. For 16 slots and offset 4 on the
            // right, that gives 12 layer pairs, then 4 custom pairs. With offset 16, remaining is
            // 0, so custom items start at once.
            if (CustomScreenSideIsLeft)
                leftCounter = ScreenOffsett;
            else
            {
                remainingLayerScreenAll = BaseObject.NumberOfMultiChannelSlots - ScreenOffsett;
                if (remainingLayerScreenAll == 0)
                    leftCounter = ScreenOffsett;
            }

            int iterationNum = 0;
            // The loop starts at 2 and steps by 2; a 66-byte buffer yields 32 slot pairs, covering
            // indexes 2 to 65.
            for (int idx = 2; idx < USBMeterBuffer.Length; idx = idx + 2)
            {
                if (leftCounter > 0)
                {
                    // An empty custom list blanks the slot but still counts it down.
                    if (CurrentCustSurface.Count < 1)
                    {
                        USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                        USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                    }
                    else
                    {
                        // Items are taken in list order by iterationNum, so a non-empty list needs
                        // at least ScreenOffsett entries.
                        switch (CurrentCustSurface[iterationNum].Type)
                        {
                            case Libitem.Types.InputChannel:
                                mononum = I_O_MappingObj.getMappedInputIndex((ushort)CurrentCustSurface[iterationNum].Number);
                                // A talkback input fills both halves from two consecutive raw
                                // meters, number and number + 1; any other input fills the left
                                // half only.
                                if (I_O_MappingObj.getMappedInputChannelFlag(mononum) == ChannelModeTypeFlags.TALK_BACK)
                                {
                                    USBMeterBuffer[idx + 0] = RawMeterData[(ushort)CurrentCustSurface[iterationNum].Number];
                                    USBMeterBuffer[idx + 1] = RawMeterData[((ushort)CurrentCustSurface[iterationNum].Number) + 1];
                                }
                                else
                                {
                                    USBMeterBuffer[idx + 0] = RawMeterData[(ushort)CurrentCustSurface[iterationNum].Number];
                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                }
                                break;
                            case Libitem.Types.OutputChannel:
                                // Output meters sit after the input meters in the raw data, hence
                                // the MaxInputChannels offset.
                                USBMeterBuffer[idx + 0] = RawMeterData[CurrentCustSurface[iterationNum].Number + BaseObject.MaxInputChannels];
                                USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                break;
                            case Libitem.Types.MasterChannel:
                                switch (CurrentCustSurface[iterationNum].Name)
                                {
                                    case "LCR":
                                        // LCR, Wedge and Monitor LR read their meters only when
                                        // mix channels exist and are blanked otherwise; the Mix
                                        // items below read the LCR block without that check.
                                        if (BaseObject.MaxMixChannels != 0)
                                        {
                                            USBMeterBuffer[idx + 0] = LCRMeterData[0];
                                            USBMeterBuffer[idx + 1] = LCRMeterData[1];
                                        }
                                        else
                                        {
                                            USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                            USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        }
                                        break;
                                    case "Wedge":
                                        if (BaseObject.MaxMixChannels != 0)
                                        {
                                            USBMeterBuffer[idx + 0] = MonMeterData[2];
                                            USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        }
                                        else
                                        {
                                            USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                            USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        }
                                        break;
                                    case "Phones":
                                        // The Phones pair depends on console size: 24, 48 and 56
                                        // outputs use monitor entries 3 and 4, while 30, 54 and 62
                                        // use 0 and 1. For any other size nothing is written, so
                                        // the pair keeps whatever the buffer already held.
                                        switch (BaseObject.MaxOutputChannels)
                                        {
                                            case 24:
                                                USBMeterBuffer[idx + 0] = MonMeterData[3];
                                                USBMeterBuffer[idx + 1] = MonMeterData[4];
                                                //Phones Left and Phones Right
                                                break;
                                            case 30:
                                                USBMeterBuffer[idx + 0] = MonMeterData[0];
                                                USBMeterBuffer[idx + 1] = MonMeterData[1];
                                                //Monitor Left and Monitor Right
                                                break;
                                            case 48:
                                                USBMeterBuffer[idx + 0] = MonMeterData[3];
                                                USBMeterBuffer[idx + 1] = MonMeterData[4];
                                                //Phones Left and Phones Right
                                                break;
                                            case 54:
                                                USBMeterBuffer[idx + 0] = MonMeterData[0];
                                                USBMeterBuffer[idx + 1] = MonMeterData[1];
                                                //Monitor Left and Monitor Right
                                                break;
                                            case 56:
                                                USBMeterBuffer[idx + 0] = MonMeterData[3];
                                                USBMeterBuffer[idx + 1] = MonMeterData[4];
                                                //Phones Left and Phones Right
                                                break;
                                            case 62:
                                                USBMeterBuffer[idx + 0] = MonMeterData[0];
                                                USBMeterBuffer[idx + 1] = MonMeterData[1];
                                                //Monitor Left and Monitor Right
                                                break;
                                        }
                                        break;
                                    case "Monitor LR":
                                        if (BaseObject.MaxMixChannels != 0)
                                        {
                                            USBMeterBuffer[idx + 0] = MonMeterData[0];
                                            USBMeterBuffer[idx + 1] = MonMeterData[1];
                                        }
                                        else
                                        {
                                            USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                            USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        }
                                        break;
                                    case "MixLeft":
                                        USBMeterBuffer[idx + 0] = LCRMeterData[0];
                                        USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        break;
                                    case "MixRight":
                                        USBMeterBuffer[idx + 0] = LCRMeterData[1];
                                        USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        break;
                                    case "MixCentre":
                                        USBMeterBuffer[idx + 0] = LCRMeterData[2];
                                        USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                        break;
                                    default:
                                        // For other master names, 48 and 56 outputs index the
                                        // monitor block by item number minus MaxMixChannels. 54
                                        // and 62 match "Phones L" or "Phones R" by substring and
                                        // blank anything else. Any other size writes nothing to
                                        // the pair.
                                        switch (BaseObject.MaxOutputChannels)
                                        {
                                            case 48:
                                                USBMeterBuffer[idx + 0] = MonMeterData[CurrentCustSurface[iterationNum].Number - BaseObject.MaxMixChannels];
                                                USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                break;
                                            case 54:
                                                if (CurrentCustSurface[iterationNum].Name.Contains("Phones L"))
                                                {
                                                    USBMeterBuffer[idx + 0] = MonMeterData[0];
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                else if (CurrentCustSurface[iterationNum].Name.Contains("Phones R"))
                                                {
                                                    USBMeterBuffer[idx + 0] = MonMeterData[1];
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                else
                                                {
                                                    USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                break;
                                            case 56:
                                                USBMeterBuffer[idx + 0] = MonMeterData[CurrentCustSurface[iterationNum].Number - BaseObject.MaxMixChannels];
                                                USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                break;
                                            case 62:
                                                if (CurrentCustSurface[iterationNum].Name.Contains("Phones L"))
                                                {
                                                    USBMeterBuffer[idx + 0] = MonMeterData[0];
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                else if (CurrentCustSurface[iterationNum].Name.Contains("Phones R"))
                                                {
                                                    USBMeterBuffer[idx + 0] = MonMeterData[1];
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                else
                                                {
                                                    USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                                    USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                            // Any other item type gets a blank pair.
                            default:
                                USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                                USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                                break;
                        }
                    }
                    // Counting leftCounter down ends the custom run, while iterationNum keeps its
                    // place in the list.
                    leftCounter--;
                    iterationNum++;
                }
                else
                {
                    if (localInputLayerActive)
                    {
                        // Once inputToBus passes the last input, the pair is blanked.
                        if (inputToBus < BaseObject.MaxInputChannels)
                        {
                            // The talkback test uses StartChannel, while the meters are read at
                            // inputToBus. A talkback channel consumes two raw entries, so
                            // inputToBus advances by 2 for it and by 1 otherwise.
                            if (I_O_MappingObj.getMappedInputChannelFlag(StartChannel) == ChannelModeTypeFlags.TALK_BACK)
                            {
                                USBMeterBuffer[idx + 0] = RawMeterData[inputToBus];
                                inputToBus++;
                                USBMeterBuffer[idx + 1] = RawMeterData[inputToBus];
                            }
                            else
                            {
                                USBMeterBuffer[idx + 0] = RawMeterData[inputToBus];
                                USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                            }
                            inputToBus++;
                        }
                        else
                        {
                            USBMeterBuffer[idx + 0] = (byte)MIDBLUE;
                            USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                        }
                    }
                    else
                    {
                        // Outside the input layer there is one raw meter per slot, with the right
                        // half blank.
                        USBMeterBuffer[idx + 0] = RawMeterData[StartChannel];
                        USBMeterBuffer[idx + 1] = (byte)MIDBLUE;
                    }
                    // StartChannel advances once per layer slot, whichever path was taken.
                    StartChannel++;

                    // In a right-side custom layout, running out of layer slots starts the custom
                    // run. remaining then goes negative and is never reset, so this happens at
                    // most once per frame.
                    if (!CustomScreenSideIsLeft)
                    {
                        remainingLayerScreenAll--;
                        if (remainingLayerScreenAll == 0)
                            leftCounter = ScreenOffsett;
                    }
                }
            }
            // MeterArri is the incoming USBMeterBuffer reference, so the caller's buffer has
            // already been filled in place.
            return (MeterArri);
        }

        /// <summary>
        /// Writes the current value of each meter mode state variable to the console; it changes no
        /// state.
        /// </summary>
        public void MeterModes_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            StateVars sv;

            SvMap.TryGetValue(SvID, out sv);
            Console.WriteLine("Meter Modes Change to {0}", MeterModesSv.Data);
            Console.WriteLine("Meter Modes B Change to {0}", MeterModesBSv.Data.ToString());
            Console.WriteLine("Meter Modes R Change to {0}", MeterModesRSv.Data);
            Console.WriteLine("Meter Modes BR Change to {0}", MeterModesBRSv.Data);
            Console.WriteLine("Meter Modes BusFollow Left Change to {0}", MeterModesBusFollowLeftSv.Data);
            Console.WriteLine("Meter Modes BusFollow Right Change to {0}", MeterModesBusFollowRightSv.Data);
        }

        /// <summary>
        /// Resets the meter blocks. Input blocks get INT_RawMeterBlockDefault for MaxInputChannels
        /// entries, and output blocks get 0x80 for twice MaxOutputChannels entries, so each array
        /// must be at least that long.
        /// </summary>
        void InitMeters()
        {
            for (var idx = 0; idx < BaseObject.MaxInputChannels; idx++)
            {
                RawMeterBlockInputA[idx] = INT_RawMeterBlockDefault;
                RawMeterBlockInputB[idx] = INT_RawMeterBlockDefault;
                RawMeterBlockInputC[idx] = INT_RawMeterBlockDefault;
                RawMeterBlockInputD[idx] = INT_RawMeterBlockDefault;
                RawMeterBlockInputComp[idx] = INT_RawMeterBlockDefault;
                RawMeterBlockInputGateState[idx] = INT_RawMeterBlockDefault;
            }

            for (var idx = 0; idx < BaseObject.MaxOutputChannels * 2; idx++)
            {
                // With 48 outputs this writes 96 entries in each output block.
                RawMeterBlockLCR[idx] = 0x80;
                RawMeterBlockOutputA[idx] = 0x80;
                RawMeterBlockOutputB[idx] = 0x80;
                RawMeterBlockOutputComp[idx] = 0x80;
            }
        }

        /// <summary>
        /// Initialises the arrays that are used by the surface.
        /// </summary>
        void InitSurfaceArrays()
        {
            // Called before the arrays below are sized from the BaseObject counts.
            BaseObject.GetConsoleSize();

            StartupCounter = 1;
            {
                IpCtlObjArray = new InputChannelCtrlObj[BaseObject.MaxInputChannels];
                InputFaderControlArray = new InputFaderCtrlObj[BaseObject.MaxInputChannels];
                // Bus names and output control objects share one size, outputs plus mixes plus
                // extra slots: for example 48 + 3 + 2 gives 53 entries.
                BusNamesArr = new string[(BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots)];
                OpCtlObjArray = new OutputChannelCtrlObj[(BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots)];
                // With mix channels the global bus offset is 0; without them it takes
                // OutputChannelsOffset.
                if (BaseObject.MaxMixChannels != 0)
                {
                    BaseObject.GlobalBusOffset = 0;
                }
                else
                {
                    BaseObject.GlobalBusOffset = BaseObject.OutputChannelsOffset;
                }
            }


            return;
        }

        /// <summary>
        /// Raises a change notification for LeftFaderOLEDImages so bindings read the collection
        /// again; the assignment stores the property's own backing field back into itself.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            leftFaderOLEDImages = LeftFaderOLEDImages;
            NotifyUpdate("LeftFaderOLEDImages");
        }

        /// <summary>
        /// Initialise the data model object instance.
        /// </summary>
        public void InitDm()
        {
            // The side comes from the process name; a name that matches none of the four leaves
            // IsThistheLefthandSurface as it was.
            if ((MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName) ||
                (MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName))
            {
                IsThistheLefthandSurface = false;
            }
            if ((MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName) ||
                (MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName))
            {
                IsThistheLefthandSurface = true;
            }

            TopOfCurrentScreen = MyMainWindows.ProcessParameters.MultiChannelWindowTop;
            LeftOfCurrentScreen = MyMainWindows.ProcessParameters.MultiChannelWindowLeft;
            CurrentScreenHeight = MyMainWindows.ProcessParameters.ScreenHight;
            CurrentScreenWidth = MyMainWindows.ProcessParameters.ScreenWidth;
            // Set through the property, so 0 is published to the offset state variable of the side
            // just chosen. The side must therefore be decided first, and those state variables
            // must already exist.
            ScreenOffsett = 0;


            ConsolehasTWOScreens = false;
            RegistryKey CDCkey;
            // Opened from the current user's hive with write access; a missing key or value leaves
            // ConsolehasTWOScreens false.
            CDCkey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);

            if (CDCkey != null)
            {
                string tmpString = (string)CDCkey.GetValue("CDC8_ConsoleType");
                if (tmpString != null)
                {
                    // Only these three exact strings mean two screens; any other value leaves the
                    // flag false.
                    switch (tmpString)
                    {
                        case "CDC8-32 Single PC":
                        case "CDC7-32 Single PC":
                        case "CDC7s-32 Single PC":
                            ConsolehasTWOScreens = true;
                            break;
                    }

                }
            }
        }

        /// <summary>
        /// Registers the state variable under svID in SvMap and records the handler only when one
        /// is given, so an ID attached without a handler has a variable but no function entry.
        /// </summary>
        void AttachSv(StateVariableIDs.SurfaceDeviceIDs svID, StateVars sv, CommandHandler handler = null)
        {
            SvMap.Add(svID, sv);
            if (handler != null)
            {
                SvFunctionMap[svID] = handler;
            }
        }

        /// <summary>
        /// Creates a string state variable that starts as string.Empty and registers it through
        /// AttachSv.
        /// </summary>
        void AttachStringSv(StateVariableIDs.SurfaceDeviceIDs svID, CommandHandler handler = null)
        {
            StateVarsString sv;

            sv = new StateVarsString(string.Empty, false, false);

            AttachSv(svID, sv, handler);
        }
    }

}
