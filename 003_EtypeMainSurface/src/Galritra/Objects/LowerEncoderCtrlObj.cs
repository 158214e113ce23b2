/*
 * Drives the lower row of surface encoders by swapping which assignment set is bound to them
 * according to the selected encoder mode. The constructor builds one encoder object per
 * multichannel slot and registers each with the device by handle and by name. addHardwareEventsIn
 * then maps the lower scroll and rotation hardware events onto those names. setEncoderModes,
 * called directly or through FindEncoderMode and ResetEncoderMode, replaces the current set for a
 * strip and records the mode; HardwareEvent uses that mode to forward raw events to the dynamics,
 * pan or EQ object. ShiftToStrip rebuilds the set for another strip from the type stored by
 * ShiftStripData, and both methods serialise their changes through one static mutex.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Threading;
using Galritra;
using Galritra.Data;
using MelriRa.GUIControls;
using MelriRa;
using LorroFen;
using Etype_MainSurface;
using Galritra.Messages;

namespace Galritra.Objects
{
    /// <summary>
    /// Keeps two assignment sets. CurrentSet holds the per-mode layout of the encoders, and PanSet
    /// holds the left/right pan control. LeftRightPan builds only PanSet, so it can stay active
    /// next to a Pan layout in CurrentSet.
    /// </summary>
    public class LowerEncoderCtrlObj : EncoderCtrlObj
    {
   
        /// <summary>
        /// Empty set that CurrentSet holds at construction and again after a Clear, so CurrentSet
        /// normally refers to some set rather than null.
        /// </summary>
        private AssignmentSet AssBlank;
        /// <summary>
        /// Last mode applied by setEncoderModes, after any swap of MicGain and Pan. HardwareEvent
        /// routes events on it and ResetEncoderMode tests it. It is public, so outside code can
        /// change it without any set being built.
        /// </summary>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode;
        /// <summary>
        /// Set bound to the encoders for the active mode. Each create call receives the previous
        /// set, and its return value replaces this field.
        /// </summary>
        private AssignmentSet CurrentSet;
        /// <summary>
        /// Set for the pan control, built only by LeftRightPan in setEncoderModes and by the pan
        /// case of ShiftToStrip. Clear and the other modes never deactivate it.
        /// </summary>
        private AssignmentSet PanSet;
        private ushort m_CurrentChannelIndex;

        /// <summary>
        /// Static, so every instance in the process shares one lock. A Mutex is owned by the thread
        /// that acquired it, which is why both users release it in a finally block on that same
        /// thread.
        /// </summary>
        private static readonly Mutex LowerEncoderAssignmentMutex = new Mutex();

        /// <summary>
        /// Written only by ShiftStripData and read only by ShiftToStrip. There, 2 rebuilds
        /// dynamics, 3 rebuilds pan and 4 rebuilds EQ, while any other value only clears the
        /// current set.
        /// </summary>
        private int shiftstrip_datatype;
        /// <summary>
        /// One encoder per multichannel slot, filled in the constructor. Slot i pairs with
        /// LowerEncoderNames[i] and with the encoder index computed in SetCustomEncoderModes.
        /// </summary>
        private EncoderSwObj[] EncoderArray = new EncoderSwObj[BaseObject.NumberOfMultiChannelSlots ];
        private BaseObject[] LastAssigned = new BaseObject[BaseObject.NumberOfMultiChannelSlots ];
        private bool OutChannel = false;
        /// <summary>
        /// Backing field for the DynamicsWnd property; nothing else in this class reads it.
        /// </summary>
        private Window dynamicsWnd;

        /// <summary>
        /// Runs after the base constructor, so the loop over SvMap parents whatever state variables
        /// already exist at that point. CurrentSet starts as the blank set, and then the encoders
        /// are created and registered one slot at a time.
        /// </summary>
        public LowerEncoderCtrlObj(DeviceManager dm)
            : base(dm)
        {
            this.MyDeviceManager = dm;

          
            //assign parent to all the state vars
            foreach (System.Collections.Generic.KeyValuePair<EncCtrlSvIds, StateVars> sv in this.SvMap)
            { sv.Value.Parent = this; }

            //when the encoders are created they need to be mapped into an encodersw
            AssBlank = new AssignmentSet("Blank Set", (Galritra.SurfaceDevice)(object)this.MyDeviceManager);
            // Starting on the blank set gives the first DeActivateSet call in setEncoderModes a
            // real object to act on.
            CurrentSet = AssBlank;
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                // Handles come from MainSurfaceDm.currentHandle with a post-increment. The
                // encoders therefore get consecutive handles, and the shared counter is left one
                // past the last one used. Each encoder is then added to both device maps under
                // that handle and its name.
                this.EncoderArray[i] = EncoderSwObj.Factory((Galritra.SurfaceDevice)MyDeviceManager, ((MainSurfaceDm)MyDeviceManager).currentHandle++, BaseObject.LowerEncoderNames[i]);
                ((Galritra.SurfaceDevice)MyDeviceManager).ObjectHandleMap.Add(EncoderArray[i].Handle, EncoderArray[i]);
                ((Galritra.SurfaceDevice)MyDeviceManager).ObjectNameMap.Add(EncoderArray[i].Name, EncoderArray[i]);
                ((StateVarsSwitch)EncoderArray[i].SvMap[(ushort)3]).Data = (byte)(3);
                // Every encoder gets the same switch state value and the same interval of 600
                // before any set is assigned.
                EncoderArray[i].ChangeInterval(600);
            }
        }


        /// <summary>
        /// Plain accessor over m_CurrentChannelIndex, with no range check or side effect.
        /// </summary>
        public ushort CurrentChannelIndex
        {
            get { return m_CurrentChannelIndex; }
            set { m_CurrentChannelIndex = value; }
        }
      

   
     
        /// <summary>
        /// State-variable data is decoded locally, and every other message type goes to the base
        /// class. Any exception is passed to Globals.ReportMsgError instead of being rethrown, and
        /// the method returns 0 on every path.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                //pass updates up
                if (message.MessageType == Message.eMsgType.StateVarData)
                {
                    Message updateMessage = (Message)message;
                    // The parameter id is cast straight to an EncCtrlSvIds key, with no check that
                    // it is a defined value.
                    EncoderCtrlObj.EncCtrlSvIds tmpid = (EncoderCtrlObj.EncCtrlSvIds)updateMessage.SvParamID;
                    StateVars target;
                    // TryGetValue leaves target null for an id missing from SvMap, and that null
                    // is what DecodeMessage then receives.
                    SvMap.TryGetValue(tmpid, out target);
                    DecodeMessage(message, target);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
               
            }
            catch (Exception ex) { Galritra.Globals.ReportMsgError(ex); }

            return 0;
        }

        /// <summary>
        /// Looks up the state variable for a numeric id. It returns null when the id is not in
        /// SvMap, because TryGetValue sets the out value to its default.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars _sv;
            SvMap.TryGetValue((EncoderCtrlObj.EncCtrlSvIds)SvNumber, out _sv);
            return _sv;
           
        }

        /// <summary>
        /// Forwards raw hardware data to the object that owns the current mode: Dynamics,
        /// PanLeftRight or SingleEq. In any other mode, such as Pan, MicGain, FX or FollowPan,
        /// nothing is forwarded from here.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            try
            {
                //there are some switches that do multiple things
                if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.Dynamics)
                {    ((MainSurfaceDm)MyDeviceManager).Dynamics.HardwareEvent(DataBlock, HardwareID); }
                else
                {
                    if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.LeftRightPan)
                    { ((MainSurfaceDm)MyDeviceManager).PanLeftRight.HardwareEvent(DataBlock, HardwareID); }
                    else
                    {
                        if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.EqFilter )
                        { ((MainSurfaceDm)MyDeviceManager).SingleEq.HardwareEvent(DataBlock, HardwareID); }
                    }
                }

                // Written for every event that reaches this point, whatever the mode, under the
                // process name taken from the class settings.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("HardwareID {0}", HardwareID),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);

            }
            catch (Exception ex) { Galritra.Globals.ReportMsgError(ex); }
        }

        /// <summary>
        /// Lays per-encoder assignments for the custom surface layout over the set already built,
        /// but only for MicGain and Pan; any other mode does nothing. Items of CurrentCustSurface
        /// are walked in order, and i counts them so that CurrentCustSurface[i] and item stay the
        /// same entry. An exception stops the walk and prints its stack trace to the console.
        /// Earlier items keep their assignments.
        /// </summary>
        public void SetCustomEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode)
        {
            try
            {
                // Custom-surface position mapped to an encoder slot, recomputed for each item from
                // the side the custom screen is on.
                int encindex = 0;
                if (EncoderMode == SurfaceObject.EncoderControllerModes.MicGain)
                {
                    int i = 0;
                    foreach (var item in ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface)
                    {
                        if (((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft)
                        {
                            // On the left side the item position is used directly as the slot.
                            encindex = i;
                        }
                        else
                        {
                            // On the right side the position is shifted toward the end of the row.
                            // With NumberOfMultiChannelSlots of 16 and a ScreenOffsett of 4, item
                            // 0 maps to encoder 12 and item 3 to encoder 15.
                            encindex = i + BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett; ;
                        }
                        switch (item.Type)
                        {
                            case LayerLibItem.Libitem.Types.InputChannel:
                                {
                                    // For input channels, item.Number is used as the strip index
                                    // with the output flag false. The returned set replaces
                                    // CurrentSet, so each item builds on the result of the
                                    // previous one.
                                    CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (UInt16)item.Number, false, encindex, i, this.EncoderArray[encindex], BaseObject.LowerEncoderNames[encindex], true);
                                }
                                break;
                            case LayerLibItem.Libitem.Types.OutputChannel:
                            case LayerLibItem.Libitem.Types.MasterChannel:
                         
                                // Outputs and masters with these four names are skipped. The break
                                // only leaves the switch, so i still advances and later items keep
                                // their positions.
                                if (((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "LCR" 
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Wedge" 
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Phones" 
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Monitor LR")
                                {
                                    break;
                                }
                                else
                                {
                                    int stripindex = item.Number;
                                    // Output numbers count on from the inputs, so subtracting
                                    // MaxInputChannels gives an output-relative index. With 48
                                    // inputs, for example, number 50 becomes 2. Numbers already
                                    // below the limit are used unchanged.
                                    if (stripindex >= BaseObject.MaxInputChannels)
                                    stripindex = stripindex - BaseObject.MaxInputChannels;

                                    CurrentSet = CreateSingleMicGainAssignment(CurrentSet, (UInt16)stripindex, true, encindex, i, this.EncoderArray[encindex], BaseObject.LowerEncoderNames[encindex], true);
                                }
                                break;
                            // VCA setups, and any type not listed, leave their encoder as it is.
                            case LayerLibItem.Libitem.Types.VCASetup:
                                break;
                        }
                        // Advances for every item, skipped or not, so positions stay tied to the
                        // list order.
                        i++;
                    }
                }
                // Same walk as MicGain, but each item gets a single pan assignment instead of mic
                // gain.
                if (EncoderMode == SurfaceObject.EncoderControllerModes.Pan)
                {
                    int i = 0;
                    foreach (var item in ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface)
                    {
                        if (((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft)
                        {
                            encindex = i;
                        }
                        else
                        {
                            encindex = (i + BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                            // An index past the last slot returns from the whole method. That item
                            // and every later one get no pan assignment, while earlier items keep
                            // theirs.
                            if (encindex > BaseObject.NumberOfMultiChannelSlots-1)
                            {
                                return;
                            }
                                                    
                        }
                        switch (item.Type)
                        {
                            case LayerLibItem.Libitem.Types.InputChannel:
                                {
                                    // Input channels use item.Number as the strip index with the
                                    // output flag false, as in the MicGain walk.
                                    CurrentSet = createSinglePanAssignmentSet(CurrentSet, (UInt16)item.Number, false, encindex, i, this.EncoderArray[encindex], BaseObject.LowerEncoderNames[encindex], true);
                                }
                                break;
                            case LayerLibItem.Libitem.Types.OutputChannel:
                            case LayerLibItem.Libitem.Types.MasterChannel:
                                if (((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "LCR" 
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Wedge" 
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Phones"
                                    || ((MainSurfaceDm)MyDeviceManager).CurrentCustSurface[i].Name == "Monitor LR")
                                {
                                    break;
                                }
                                else
                                {
                                    // Output and master numbers are made output-relative exactly
                                    // as in the MicGain branch.
                                    int stripindex = item.Number;
                                    if (stripindex >= BaseObject.MaxInputChannels)
                                        stripindex = stripindex - BaseObject.MaxInputChannels;

                                    CurrentSet = createSinglePanAssignmentSet(CurrentSet, (UInt16)stripindex, true, encindex, i, this.EncoderArray[encindex], BaseObject.LowerEncoderNames[encindex], true);
                                }
                                break;
                            case LayerLibItem.Libitem.Types.VCASetup:
                                break;
                        }
                        i++;
                    }


                }
            }
            catch (Exception ex) { Console.WriteLine(ex.StackTrace); }


        
        }

        /// <summary>
        /// sets the mode table for the left lower encoder controller
        /// </summary>
        /// <param name="EncoderMode"></param>
        public override void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, System.Windows.Window wnd, int stripindex, bool output, string FXNum = "")
        {

            try
            {

                // Waits up to five seconds for the shared mutex. On a timeout, the
                // TimeoutException is caught by the outer handler, so nothing changes and the
                // caller sees only a stack trace on the console. The window argument must be the
                // type the mode casts it to: EQSectionWindow for EQ, OutputPanExtendedWnd or
                // LeftRightPanExtendedWnd for LeftRightPan, and DynamicsExtendedOutput or
                // DynamicsExtended for Dynamics. Other modes ignore it.
                if (LowerEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    // The inner try/finally releases the mutex even when building a set throws.
                    try
                    {
                    //Swap should inuence the layout
                    if (((MainSurfaceDm)MyDeviceManager).SwapIsShown)
                    {
                        // While the swap view is shown, MicGain and Pan trade places, and the
                        // swapped mode is the one stored and built.
                        switch (EncoderMode)
                        {
                            case SurfaceObject.EncoderControllerModes.MicGain:
                                EncoderMode = SurfaceObject.EncoderControllerModes.Pan;
                                break;
                            case SurfaceObject.EncoderControllerModes.Pan:
                                EncoderMode = SurfaceObject.EncoderControllerModes.MicGain;
                                break;
                        }
                    }

                    // Stored before the switch, so HardwareEvent follows the new mode even if
                    // building the set fails later. A mode that the switch does not handle is
                    // still recorded.
                    CurrentEncoderMode = EncoderMode;
                    switch (EncoderMode)
                    {

                        // Clear deactivates and empties the current set, then falls back to the
                        // blank set; PanSet is left untouched.
                        case SurfaceObject.EncoderControllerModes.Clear:
                            {
                                if (CurrentSet != null)
                                {
                                    CurrentSet.DeActivateSet();
                                    CurrentSet.ClearSet();
                                }
                                CurrentSet = AssBlank;
                            }
                            break;

                        case SurfaceObject.EncoderControllerModes.MicGain:
                            {
                                // MicGain only deactivates the old set, without ClearSet, and
                                // hands it to createAssignmentSetMicGain.
                                if (CurrentSet != null)
                                    CurrentSet.DeActivateSet();

                                if (output)
                                {
                                    // For output strips an absolute index at or above
                                    // MaxInputChannels becomes output-relative. Apart from that,
                                    // both branches make the same call.
                                    if (stripindex >= BaseObject.MaxInputChannels)
                                        stripindex = stripindex - BaseObject.MaxInputChannels;
                                    CurrentSet = createAssignmentSetMicGain(CurrentSet, (UInt16)stripindex, output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();
                                }
                                else
                                {
                                    CurrentSet = createAssignmentSetMicGain(CurrentSet, (UInt16)stripindex, output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();
                                }

                                // Called after activation, so custom-surface items replace entries
                                // in the freshly built set. It runs while this method still holds
                                // the mutex.
                                SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.MicGain);
                            }
                            break;

                        case SurfaceObject.EncoderControllerModes.EqFilter:
                            {
                                if (CurrentSet != null)
                                    CurrentSet.DeActivateSet();

                                if (output)
                                {
                                    // Roll switches are removed from every encoder before the EQ
                                    // window is mapped and the set is built.
                                    RemoveAllRollSwitchesonEncoder(EncoderArray);
                                 

                                    ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.MapSVIdsToWndObjMap(wnd);
                                    // Every filter control in the EQ window gets SingleEqOutput as
                                    // its surface object.
                                    foreach (EQ_GenericFilter item in ((EQSectionWindow)wnd).EQFilters)
                                    {
                                        item.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEqOutput;
                                    }
                                    // The set is labelled with getSystemOutputChannelNames for the
                                    // stripindex as passed, without any reduction by
                                    // MaxInputChannels. It also takes the output EQ's
                                    // EncoderOffset and frequency range. EQStripIndex is recorded
                                    // before the set is activated.
                                    CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LowerEncoderNames, "Lower", false, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                    ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex; 
                                    CurrentSet.ActivateSet();
                                }
                                else
                                {

                                    RemoveAllRollSwitchesonEncoder(EncoderArray);
                                    ((MainSurfaceDm)MyDeviceManager).SingleEq.MapSVIdsToWndObjMap(wnd);
                                    foreach (EQ_GenericFilter item in ((EQSectionWindow)wnd).EQFilters)
                                    {
                                        item.SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).SingleEq;
                                    }
                                    // Indexes SystemInputChannelNames directly, so stripindex must
                                    // be a valid input index here.
                                    CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex], ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LowerEncoderNames, "Lower", false, ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                    ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                    CurrentSet.ActivateSet();

                                }
                            }
                            break;
                        case SurfaceObject.EncoderControllerModes.LeftRightPan:
                            {
                                // LeftRightPan builds PanSet and neither deactivates nor replaces
                                // CurrentSet, so whatever CurrentSet drives stays active alongside
                                // the pan control.
                                if (output)
                                {
                                    ((MainSurfaceDm)MyDeviceManager).outputPanObj.MapSVIdsToWndObjMap(wnd);

                                  

                                    ((OutputPanExtendedWnd)wnd).OutputPanLarge.OutputPan_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).outputPanObj;
                                    ((MainSurfaceDm)MyDeviceManager).outputPanObj.CurrentStripIndex = stripindex;

                                    // On first use PanSet is still null when it is passed as the
                                    // previous set.
                                    PanSet = createAssignmentSetPanCtrl(PanSet, ((MainSurfaceDm)MyDeviceManager).outputPanObj.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), output);
                                    PanSet.ActivateSet();
                                }
                                else
                                {

                                    ((MainSurfaceDm)MyDeviceManager).PanLeftRight.MapSVIdsToWndObjMap(wnd);
                                    ((LeftRightPanExtendedWnd)wnd).PanLeftRightLarge.PanLeftRight_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).PanLeftRight;
                                    ((MainSurfaceDm)MyDeviceManager).PanLeftRight.CurrentStripIndex = stripindex;




                                    // For inputs, the channel name comes from
                                    // SystemInputChannelNames[stripindex], and PanLeftRight holds
                                    // the strip index.
                                    PanSet = createAssignmentSetPanCtrl(PanSet, ((MainSurfaceDm)MyDeviceManager).PanLeftRight.Name, BaseObject.SystemInputChannelNames[stripindex], output);
                                    PanSet.ActivateSet();
                                }
                            }
                            break;
                        case SurfaceObject.EncoderControllerModes.Pan:
                            {
                                // Unlike MicGain, Pan both deactivates and clears the old set
                                // before rebuilding.
                                if (CurrentSet != null)
                                {
                                    CurrentSet.DeActivateSet();
                                    CurrentSet.ClearSet();
                                }
                                if (output)
                                {
                                    if (stripindex >= BaseObject.MaxInputChannels)
                                        stripindex = stripindex - BaseObject.MaxInputChannels;
                                    CurrentSet = createAssignmentSetPan(CurrentSet, (UInt16)stripindex, output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();
                                }
                                else
                                {
                                    CurrentSet = createAssignmentSetPan(CurrentSet, (UInt16)stripindex, output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();
                                }

                                // Custom-surface pan assignments are layered on in the same way as
                                // for MicGain.
                                SetCustomEncoderModes(SurfaceObject.EncoderControllerModes.Pan);


                            }
                            break;

                        case SurfaceObject.EncoderControllerModes.Dynamics:
                            {
                                // Dynamics deactivates without clearing, removes roll switches,
                                // and switches the strip controller to that strip's single top
                                // control. It then maps the window and builds the set.
                                if (CurrentSet != null)
                                    CurrentSet.DeActivateSet();

                                if (output)
                                {
                                    RemoveAllRollSwitchesonEncoder(EncoderArray);
                                    // Output strips use SingleTopControlOutput and inputs use
                                    // SingleTopControl. The index is passed as given.
                                    Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControlOutput((int)stripindex);


                                    ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.MapSVIdsToWndObjMap(wnd);
                                    ((DynamicsExtendedOutput)wnd).DynamicsLargeCtrlOutput.Dynamics_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).DynamicsOutput;
                                    ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.CurrentStripIndex = stripindex; 
                                    CurrentSet = createAssignmentSetDynamics(CurrentSet, ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();

                                }
                                else
                                {
                                    RemoveAllRollSwitchesonEncoder(EncoderArray);
                                    Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControl((int)stripindex);

                                    ((MainSurfaceDm)MyDeviceManager).Dynamics.MapSVIdsToWndObjMap(wnd);
                                    ((DynamicsExtended)wnd).DynamicsLargeCtrl.Dynamics_SurfaceObjectSV_Value = ((MainSurfaceDm)MyDeviceManager).Dynamics;
                                    ((MainSurfaceDm)MyDeviceManager).Dynamics.CurrentStripIndex = stripindex; 
                                    

                                // Input dynamics are named from
                                // SystemInputChannelNames[stripindex], so the index must be a
                                // valid input.
                                CurrentSet = createAssignmentSetDynamics(CurrentSet, ((MainSurfaceDm)MyDeviceManager).Dynamics.Name, BaseObject.SystemInputChannelNames[stripindex], output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();

                                }
                            }
                            break;
                        case SurfaceObject.EncoderControllerModes.FX:
                            {

                                // FX clears the old set and treats stripindex as the FX number.
                                if (CurrentSet != null)
                                {
                                    CurrentSet.DeActivateSet();
                                    CurrentSet.ClearSet();
                                }

                                RemoveAllRollSwitchesonEncoder(EncoderArray);

                                // "{0:00}" pads the number to two digits, so 3 gives "03" and 12
                                // stays "12".
                                string FxNumString = string.Format("{0:00}", stripindex);
                                CurrentSet = createAssignmentSetFXLower(CurrentSet, FxNumString, this.EncoderArray, BaseObject.LowerEncoderNames);
                                CurrentSet.ActivateSet();
                            }
                            break;

                        case SurfaceObject.EncoderControllerModes.FollowPan:
                            {
                                if (CurrentSet != null)
                                {
                                    CurrentSet.DeActivateSet();
                                    CurrentSet.ClearSet();
                                }
                                RemoveAllRollSwitchesonEncoder(EncoderArray);
                                // FollowPan builds from the layer controller's current strip, with
                                // stripindex passed as the second index.
                                CurrentSet = createAssignmentSetBusFollowPan(CurrentSet, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, stripindex, 
                                    this.EncoderArray, BaseObject.LowerEncoderNames);
                                CurrentSet.ActivateSet();
                            }
                            break;
                        // Other modes build nothing, but CurrentEncoderMode has already changed
                        // and CurrentSet stays as it was.
                        default: break;
                    }
                    }
                    finally
                    {
                // Runs on the acquiring thread after every successful wait.
                LowerEncoderAssignmentMutex.ReleaseMutex();
                    }
                }
                else
                    throw new TimeoutException("LowerEncoderAssignmentMutex Mutex timed out.");
            
            }
            catch (Exception ex) { Console.WriteLine(ex.StackTrace); }

        }

        /// <summary>
        /// Re-applies a mode only while the encoders are in MicGain, Pan or LeftRightPan; in any
        /// other mode the call does nothing. The strip comes from the layer controller, and an
        /// index at or above MaxInputChannels marks an output layer. The window is null, which only
        /// the Clear, MicGain, Pan, FX and FollowPan paths of setEncoderModes leave unused.
        /// </summary>
        public override void ResetEncoderMode(SurfaceObject.EncoderControllerModes EncoderMode)
        {
            bool outputlayer = false;
            if (CurrentEncoderMode == SurfaceObject.EncoderControllerModes.MicGain || CurrentEncoderMode == SurfaceObject.EncoderControllerModes.Pan || CurrentEncoderMode == SurfaceObject.EncoderControllerModes.LeftRightPan)
            {
                if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels)
                    outputlayer = true;
                setEncoderModes(EncoderMode, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, outputlayer, "");
            }

        }

        /// <summary>
        /// Chooses the lower encoder mode from what the main surface reports, with every probe
        /// called with 0. Priority runs EQ, then dynamics, then pan, then follow, with plain Pan as
        /// the fallback. All four probes run before any choice is made. In each tuple, Item1 says
        /// whether the control was found, and Item2 and Item3 are passed on as the strip index and
        /// the window.
        /// </summary>
        public override void FindEncoderMode()
        {
            bool outputlayer = false;
            if (((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels)
                outputlayer = true;

            Tuple<bool, int, Window> EQresult = ((MainSurfaceDm)MyDeviceManager).IsEQChannelInPosition(0, outputlayer);
            Tuple<bool, int, Window> Dresult = ((MainSurfaceDm)MyDeviceManager).IsDynamicsInPosition(0, outputlayer);
            Tuple<bool, int, Window> Result = ((MainSurfaceDm)MyDeviceManager).IsPanInPosition(0, outputlayer);
            Tuple<bool, int, Window, bool> Followresult = ((MainSurfaceDm)MyDeviceManager).IsFollowInPosition(0, outputlayer);
       
            // EQ wins whenever it is found, even if other probes also report a match.
            if (EQresult.Item1)
            {
                setEncoderModes(SurfaceObject.EncoderControllerModes.EqFilter, EQresult.Item3, EQresult.Item2, outputlayer, "");

            }
            else if (Dresult.Item1)
            {
                setEncoderModes(SurfaceObject.EncoderControllerModes.Dynamics, Dresult.Item3, Dresult.Item2, outputlayer, "");
            }
            else if (Result.Item1)
            {
                // Pan is built first on the layer's current strip, and then LeftRightPan adds the
                // pan control using the probe's strip and window. Both sets end up active,
                // CurrentEncoderMode ends as LeftRightPan, and the mutex is taken twice in
                // sequence.
                setEncoderModes(SurfaceObject.EncoderControllerModes.Pan, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, outputlayer, "");
                setEncoderModes(SurfaceObject.EncoderControllerModes.LeftRightPan, Result.Item3, Result.Item2, outputlayer, "");
            }
            else if (Followresult.Item1)
            {
                // Item4 true clears the encoders instead of building a follow layout.
                if (Followresult.Item4)
                {
                    setEncoderModes(SurfaceObject.EncoderControllerModes.Clear, null, Followresult.Item2, outputlayer, "");
                }
                else
                {
                    setEncoderModes(SurfaceObject.EncoderControllerModes.FollowPan, null, Followresult.Item2, outputlayer, "");
                }

            }
            else
            {
                // With nothing found, the encoders fall back to Pan on the layer's current strip.
                setEncoderModes(SurfaceObject.EncoderControllerModes.Pan, null, ((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex, outputlayer, "");
            }
            //else pan is the encoder default setting

        }

        /// <summary>
        /// Sets the lock flag on each encoder and leaves the assignment sets alone.
        /// </summary>
        public override void LockEncoders(bool IsLocked)
        {
            foreach (EncoderSwObj encswobj in this.EncoderArray)
            {
                encswobj.IsLocked = IsLocked;
            }
        }

        /// <summary>
        /// Passes this row's encoders to the inherited EQ frequency update with false as the third
        /// argument; the offset and IsClassic pass through unchanged.
        /// </summary>
        public virtual void UpdateEQFrequency(bool IsClassic, int EncoderOffset)
        {
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, false, IsClassic);

        }

        /// <summary>
        /// Adds nothing of its own and returns whatever counter the base produces from
        /// StartingHandle.
        /// </summary>
        public override UInt16 setupSubObjects(UInt16 StartingHandle, String Name)
        {
            ushort cntr = StartingHandle;
            cntr = base.setupSubObjects(cntr, Name);
            return cntr;
        }

        /// <summary>
        /// Only records the type for the next ShiftToStrip call. It takes no lock and changes no
        /// set.
        /// </summary>
        public override void ShiftStripData(int datatype)
        {
            this.shiftstrip_datatype = datatype;
        }

        /// <summary>
        /// Plain accessor over dynamicsWnd, with no side effects.
        /// </summary>
        public Window DynamicsWnd
        {
            get { return dynamicsWnd; }
            set { dynamicsWnd = value; }
        }

        /// <summary>
        /// This function gets hit when the tweak controls are used.
        /// shift strip data gets set somewherew else
        /// </summary>
        /// <param name="stripindex"></param>
        /// <param name="output"></param>
        public override void ShiftToStrip(int stripindex, bool output = false)
        {
            try
            {
                //act on the data type
                //the default encoder modes of eq dyn and pan need just to have their strip index shifted 
                if (LowerEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    try
                    {
                    // The current set is deactivated and cleared for every data type, including
                    // pan and unknown types, which then rebuild nothing into CurrentSet.
                    if (CurrentSet != null)
                    {
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }
                    // Neither CurrentEncoderMode nor any window mapping changes here. The mappings
                    // made earlier by setEncoderModes remain in use.
                    switch (shiftstrip_datatype)
                    {
                        case 2: //dynamics
                            {
                                if (output)
                                {
                                    // For outputs, only the top control, DynamicsOutput's strip
                                    // index and the set change.
                                    Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControlOutput(stripindex);
                                    ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.CurrentStripIndex = stripindex;

                                    CurrentSet = createAssignmentSetDynamics(CurrentSet, ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();
                                }
                                else
                                {
                                    // The returned top control is kept so its gate grid can be
                                    // copied below.
                                    TopControls tc = Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControl(stripindex);
                                    ((MainSurfaceDm)MyDeviceManager).Dynamics.CurrentStripIndex = stripindex;

                                    CurrentSet = createAssignmentSetDynamics(CurrentSet, ((MainSurfaceDm)MyDeviceManager).Dynamics.Name, BaseObject.SystemInputChannelNames[stripindex], output, this.EncoderArray, BaseObject.LowerEncoderNames);
                                    CurrentSet.ActivateSet();

                                    // The VisualBrush renders the strip's gate grid element into
                                    // the large dynamics control held by dynext, leaving the
                                    // element where it is.
                                    System.Windows.Media.VisualBrush vb = new System.Windows.Media.VisualBrush();
                                    vb.Visual = (System.Windows.Media.Visual)tc.TopControls_DynamicsControl.GateGridControl();

                                    ((MainSurfaceDm)MyDeviceManager).dynext.DynamicsLargeCtrl.SetGateGridVisual(vb);
                                }
                            }
                            break;
                        // Pan rebuilds only PanSet; CurrentSet stays cleared from the step above.
                        case 3: //pan
                            {
                                if (output)
                                {
                                    Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControlOutput(stripindex);
                                    ((MainSurfaceDm)MyDeviceManager).outputPanObj.CurrentStripIndex = stripindex;

                                    PanSet = createAssignmentSetPanCtrl(PanSet, ((MainSurfaceDm)MyDeviceManager).outputPanObj.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), output);
                                    PanSet.ActivateSet();

                                }
                                else
                                {

                                    Etype_MainSurface.MainWindow.LargeScreenSurface.MyMultiChannelWindow.myStripController.SingleTopControl(stripindex);
                                    ((MainSurfaceDm)MyDeviceManager).PanLeftRight.CurrentStripIndex = stripindex;

                                    PanSet = createAssignmentSetPanCtrl(PanSet, ((MainSurfaceDm)MyDeviceManager).PanLeftRight.Name, BaseObject.SystemInputChannelNames[stripindex], output);
                                    PanSet.ActivateSet();

                                }
                            }
                            break;
                        case 4: //eq
                            {
                                // The set was already deactivated above, so this repeats the call
                                // on the cleared set.
                                if (CurrentSet != null)
                                {
                                    CurrentSet.DeActivateSet();
                                }

                                if (output)
                                {
                                    // The output name is taken for the stripindex as passed, as in
                                    // the EqFilter path of setEncoderModes.
                                    CurrentSet = createAssignmentSetEQOutput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.Name, BaseObject.getSystemOutputChannelNames((ushort)stripindex), 
                                        ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EncoderOffset, EncoderArray, BaseObject.LowerEncoderNames, "Lower", false,
                                        ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQ_FREQUENCYRANGE_Value);
                                    ((MainSurfaceDm)MyDeviceManager).SingleEqOutput.EQStripIndex = stripindex;
                                    CurrentSet.ActivateSet();
                                }
                                else
                                {
                                    // Input EQ indexes SystemInputChannelNames, so stripindex must
                                    // be a valid input index.
                                    CurrentSet = createAssignmentSetEQInput(CurrentSet, ((MainSurfaceDm)MyDeviceManager).SingleEq.Name, BaseObject.SystemInputChannelNames[stripindex], ((MainSurfaceDm)MyDeviceManager).SingleEq.EncoderOffset, EncoderArray, BaseObject.LowerEncoderNames, "Lower",false, ((MainSurfaceDm)MyDeviceManager).SingleEq.EQ_FREQUENCYRANGE_Value);
                                    ((MainSurfaceDm)MyDeviceManager).SingleEq.EQStripIndex = stripindex;
                                    CurrentSet.ActivateSet();

                                }
                            }
                            break;
                    }
                    }
                    finally
                    {
                // Runs on the acquiring thread after every successful wait.
                LowerEncoderAssignmentMutex.ReleaseMutex();
                    }
                }
                else
                    throw new TimeoutException("LowerEncoderAssignmentMutex Mutex timed out.");
            }
            catch(Exception ex) { Console.WriteLine(ex.StackTrace);}

        }

   
        /// <summary>
        /// Registers 32 hardware events in the device's HardwareEventMap. For each of strips 1 to
        /// 16, both the scroll-only event and the rotation event map to the same lower encoder
        /// name, so either kind reaches encoder i-1. Dictionary.Add throws ArgumentException on a
        /// key already present, so a second call fails at its first entry. LowerEncoderNames needs
        /// at least 16 entries.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<BaseObject.HardwareEventIds, String> hwmap = ((Galritra.SurfaceDevice)(object)this.MyDeviceManager).HardwareEventMap;
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip1Lower, BaseObject.LowerEncoderNames[0]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip2Lower, BaseObject.LowerEncoderNames[1]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip3Lower, BaseObject.LowerEncoderNames[2]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip4Lower, BaseObject.LowerEncoderNames[3]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip5Lower, BaseObject.LowerEncoderNames[4]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip6Lower, BaseObject.LowerEncoderNames[5]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip7Lower, BaseObject.LowerEncoderNames[6]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip8Lower, BaseObject.LowerEncoderNames[7]);

            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip9Lower, BaseObject.LowerEncoderNames[8]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip10Lower, BaseObject.LowerEncoderNames[9]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip11Lower, BaseObject.LowerEncoderNames[10]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip12Lower, BaseObject.LowerEncoderNames[11]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip13Lower, BaseObject.LowerEncoderNames[12]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip14Lower, BaseObject.LowerEncoderNames[13]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip15Lower, BaseObject.LowerEncoderNames[14]);
            hwmap.Add(BaseObject.HardwareEventIds.EncoderScrollOnlyStrip16Lower, BaseObject.LowerEncoderNames[15]);

            // Rotation events for strips 1 to 16 reuse the names given to the scroll-only events
            // above.
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip1Lower, BaseObject.LowerEncoderNames[0]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip2Lower, BaseObject.LowerEncoderNames[1]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip3Lower, BaseObject.LowerEncoderNames[2]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip4Lower, BaseObject.LowerEncoderNames[3]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip5Lower, BaseObject.LowerEncoderNames[4]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip6Lower, BaseObject.LowerEncoderNames[5]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip7Lower, BaseObject.LowerEncoderNames[6]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip8Lower, BaseObject.LowerEncoderNames[7]);

            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip9Lower, BaseObject.LowerEncoderNames[8]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip10Lower, BaseObject.LowerEncoderNames[9]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip11Lower, BaseObject.LowerEncoderNames[10]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip12Lower, BaseObject.LowerEncoderNames[11]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip13Lower, BaseObject.LowerEncoderNames[12]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip14Lower, BaseObject.LowerEncoderNames[13]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip15Lower, BaseObject.LowerEncoderNames[14]);
            hwmap.Add(BaseObject.HardwareEventIds.Encoder_Rotation_Strip16Lower, BaseObject.LowerEncoderNames[15]);
           
        }

    }
}
