/*
 * Drives socket (patch) assignment between a channel's input or output and the audio racks. It is
 * a surface object that owns the rack mapping objects and the socket assignment window.
 * ShowSocketAssign records the caller's context, which is the socket type, stereo side, A/B
 * column, linked window and existing patches; it then picks a rack tab through
 * Process_RackSelection and redraws the grid. The window reports presses through
 * VirtualSocketEventHandler to Process_EventVirtualSockPress. That method turns tab plus socket
 * number into an absolute patch number and writes it to a 16-bit patch state variable on the input
 * gain or bus input trim object. Rack presence updates arrive through EntryPointMessage and
 * relabel rack tabs 1 and 2.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media.Animation;

using Galritra;
using Galritra.Messages;

using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedUserControls;





namespace Galritra.Objects
{
    /// <summary>
    /// Remembers a rack tab for each socket type in CurrentSocketAssignments, so opening the window
    /// again for the same socket type returns to the tab last used for it.
    /// </summary>
    public class SocketAssignObj : SurfaceObject
    {
        /// <summary>
        /// The device manager given to the constructor, cast to the main-surface variant. The cast
        /// throws InvalidCastException for any other DeviceManager.
        /// </summary>
        private Etype_MainSurface.MainSurfaceDm MyDm;

        /// <summary>
        /// Signature of the handlers held in SvFunctionMap. EntryPointMessage calls one after a
        /// 32-bit update has been decoded into its state variable.
        /// </summary>
        public delegate void CommandHandler(StateVariableIDs.SocketAssignSvIDs SvID);
        public Etype_MainSurface.SocketAssignWindow SocketAssignWnd;



        /// <summary>
        /// Signature of the window callback. The ushort carries a socket, rack or function-button
        /// number depending on the event; socket numbers are 1-based, since the handler subtracts 1
        /// from them.
        /// </summary>
        public delegate void VirtualSocketCallback(Etype_MainSurface.SocketAssignWindow.SocketAssignIds EventID, ushort SocketNo, ushort Mode);
        /// <summary>
        /// Invoked by the window for its close, rack select, Dugan, socket and function-button
        /// events. The constructor subscribes Process_EventVirtualSockPress to it.
        /// </summary>
        public VirtualSocketCallback VirtualSocketEventHandler { get; set; }
        /// <summary>
        /// Indexed by the numeric value of SocketSourceType, and only entries 1 and 2 are true. The
        /// result decides which table of first patch numbers a socket press uses and whether a
        /// repeat press clears the channel idents.
        /// </summary>
        bool[] SocketDirectionInput = { false, true, true, false, false, false };
        /// <summary>
        /// ShowSocketAssign sets one of these from the type of the calling window and clears the
        /// other. It clears both when no window is given.
        /// </summary>
        private Etype_MainSurface.InputGainExtendedWnd CurrentInputExtendedWindow;
        private Etype_MainSurface.OutputTrimExtendedWnd CurrentOutputExtendedWindow;

        /// <summary>
        /// The rack tab currently shown. Process_RackSelection sets it, and every patch offset,
        /// base-patch choice and rack map activation in this class switches on it. It starts at
        /// LOCAL_TAB.
        /// </summary>
        public TabMode CurrentSelectedRack_Property { get; set; }
        /// <summary>
        /// Socket type being assigned. ShowSocketAssign sets it only when showing the window, and
        /// CreateWindows resets it to NotConnected. It indexes CurrentSocketAssignments and the
        /// rows of the patch lookup tables.
        /// </summary>
        public BaseObject.SocketSourceType CurentSocketType_Property { get; set; }
        public bool CurrentSocketIsInput_Property { get; set; }
        public ushort CurrentSocketRackNo_Property { get; set; }
        /// <summary>
        /// Socket type from the latest ShowSocketAssign call, set even when that call hides the
        /// window. The rack select event passes it on to Process_RackSelection.
        /// </summary>
        public BaseObject.SocketSourceType currentSocketType { get; set; }


        /// <summary>
        /// True when the window was opened from an input gain extended window and false when opened
        /// from an output trim extended window. It decides whether a socket press writes to the
        /// input gain objects or to the bus input trim objects, and which pair of lookup tables is
        /// used.
        /// </summary>
        public bool IsThisFromInputChannel { get; set; } = true;

        /// <summary>
        /// Dugan mode flag, toggled by function button 4 and cleared on every rack selection. While
        /// it is set, an AuxSend press on the MEGACOMMS_IN tab creates one rack assignment instead
        /// of writing a patch state variable.
        /// </summary>
        public bool DanDuganSelect { get; set; } = false;

        /// <summary>
        /// Records which side the window is attached to and, once the window exists, updates its
        /// arrows. ShowSocketAssign calls this last so the arrows match IsLinkedToLeft.
        /// </summary>
        public void SetAttachedToLeft(bool side)
        {
            IsLinkedToLeft = side;
            SocketAssignWnd?.SetAttachedToLeftArrows(side);
        }

        public bool IsLinkedToLeft { get; set; }
        public bool IsLinkedToRight { get; set; }

        /// <summary>
        /// Zero-based socket index within the current rack, computed by ShowSocketAssignExtracted.
        /// It becomes the window's SelectedPatch and is the starting socket for the Dugan and 1:1
        /// assignments.
        /// </summary>
        public ushort CurrentChannelPatch { get; set; }
        public bool IsLeftPartOfStereo { get; set; }
        public bool IsChannelStereo { get; set; }
        /// <summary>
        /// Column index into the patch lookup tables, set by ShowSocketAssign: 0 for the A input
        /// and 1 for B.
        /// </summary>
        public ushort Is_A_InputSelected { get; set; }

        /// <summary>
        /// One mapping object per audio rack, stored in the order of RackTypes in the constructor.
        /// Process_RackSelection and RevRackLookup pick entries by index.
        /// </summary>
        private RackMapObj[] RackMappingArray = new RackMapObj[BaseObject.NoOfAudioRack];

        /// <summary>
        /// Builds and registers the rack maps, hooks the window callback, sets the default tab, and
        /// registers the two rack-presence state variables with their handlers. Each rack map takes
        /// the next handle from the device manager, so each construction advances
        /// MyDm.currentHandle once per rack.
        /// </summary>
        public SocketAssignObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = (Etype_MainSurface.MainSurfaceDm)dm;

            // Must have at least BaseObject.NoOfAudioRack entries, because the loop indexes it
            // with the same counter as RackMappingArray. Entry i sets both the type and the
            // controller name of rack map i.
            BaseObject.e_I_O_Racks[] RackTypes = { BaseObject.e_I_O_Racks.MAIN_Rack, BaseObject.e_I_O_Racks.LOCAL_Rack, BaseObject.e_I_O_Racks.BOX_Rack, BaseObject.e_I_O_Racks.BOXIN_Rack, BaseObject.e_I_O_Racks.Megacomms_Rack, BaseObject.e_I_O_Racks.Megacomms_In_Rack };
            for (ushort i = 0; i < RackMappingArray.Length; i++)
            {
                RackMappingArray[i] = new RackMapObj(MyDm) { Handle = MyDm.currentHandle++, Name = BaseObject.RackControllerNames[(ushort)RackTypes[i]] };
                RackMappingArray[i].SetupRackType(RackTypes[i]);
                // Each rack map is registered under its handle and under its name, so the device
                // manager can find it by either key.
                MyDm.ObjectHandleMap.Add(RackMappingArray[i].Handle, RackMappingArray[i]);
                MyDm.ObjectNameMap.Add(RackMappingArray[i].Name, RackMappingArray[i]);
            }


            // Window events reach Process_EventVirtualSockPress through this delegate from now on.
            VirtualSocketEventHandler += Process_EventVirtualSockPress;


            // Defaults before any window exists: LOCAL tab, no socket type, output direction.
            CurrentSelectedRack_Property = TabMode.LOCAL_TAB;
            CurentSocketType_Property = BaseObject.SocketSourceType.NotConnected;
            CurrentSocketIsInput_Property = false;



            // RackType1 and RackType2 are field initializers, which run before this constructor
            // body, so both are already constructed here.
            SvMap.Add(StateVariableIDs.SocketAssignSvIDs.Rack1Present, RackType1);
            SvMap.Add(StateVariableIDs.SocketAssignSvIDs.Rack2Present, RackType2);

            
            // Only these two ids have handlers. Any other 32-bit update is decoded into its
            // variable with no further action.
            SvFunctionMap.Add(StateVariableIDs.SocketAssignSvIDs.Rack1Present, Rack1Present_Function);
            SvFunctionMap.Add(StateVariableIDs.SocketAssignSvIDs.Rack2Present, Rack2Present_Function);

            // Sets each variable's Parent to this object. This must come after every SvMap.Add
            // above, because the loop only reaches entries already in the map.
            foreach (var item in SvMap)
            {
                StateVars tmp = item.Value;
                tmp.Parent = this;
            }
        }

        /// <summary>
        /// Rack-presence values. Their handlers cast Data to eMegCommsRackTypes and cache it in
        /// CurrentRack1Present and CurrentRack2Present.
        /// </summary>
        private readonly StateVarsSwitch RackType1 = new StateVarsSwitch(0, false, false);
        private readonly StateVarsSwitch RackType2 = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// Looks the number up as a SocketAssignSvIDs key. For an unknown number it writes a log
        /// entry and returns null, so callers must handle null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SvObject;
            SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)SvNumber, out SvObject);

            if (SvObject == null)
            {
                Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return SvObject;
        }



        /// <summary>
        /// Routes an incoming message by type. A 32-bit state variable update is decoded into the
        /// matching variable and then passed to its handler when one is registered. A 16-bit update
        /// is only decoded, and any other message type goes to the base class. Any exception is
        /// logged with this object's name and the exception text, and the method returns 0 in every
        /// case.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {

            try
            {
                if (message.MessageType == Message.eMsgType.svUpdate_32bit)
                {
                    // SvParamID is cast straight to a SocketAssignSvIDs key; an id with no entry
                    // leaves the variable null.
                    ushort i = message.SvParamID;
                    StateVars Sv_StateVar_32bit;

                    SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)i, out Sv_StateVar_32bit);

                    DecodeMessage(message, Sv_StateVar_32bit);

                    CommandHandler Function;
                    SvFunctionMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)i, out Function);
                    if (Function != null)
                    {
                        Function((StateVariableIDs.SocketAssignSvIDs)i);
                    }
                }
                else if (message.MessageType == Message.eMsgType.svUpdate_16bit)
                {
                    // 16-bit updates have no handler lookup, so only the variable's value changes.
                    ushort i = message.SvParamID;
                    StateVars Sv_StateVar_16bit;
                    SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)i, out Sv_StateVar_16bit);
                    
                    DecodeMessage(message, Sv_StateVar_16bit);
                }
                else
                {
                    // Messages that are not state variable updates are handled by the
                    // SurfaceObject base.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // An exception from decoding or from a handler ends up here, so a bad update is
                // logged rather than passed to the caller.
                Logger.Write(string.Format("Can't find SV in this Rackmap object {0}", this.Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }


            return (0);
        }



        /// <summary>
        /// Channel last passed to SelectedInputChannel or SelectedOutputChannel. The patch setup
        /// methods redraw with it, and the Dugan and 1:1 paths read a channel number through
        /// MyDm.SocketAssignController.
        /// </summary>
        public ushort SelectedChannelNumber { get; set; }

        /// <summary>
        /// Turns an absolute input patch into a zero-based socket on the current tab by subtracting
        /// that tab's first input patch. For example, 140 on the LOCAL tab gives 140 - 129 = 11.
        /// AUX patches go through ConvertAuxInputPatch instead. A tab not listed leaves
        /// AdjustedPatch unchanged. A patch below the tab's base wraps in the ushort cast: 0 on
        /// LOCAL gives 65407.
        /// </summary>
        private void SelectedChannelExtracted(ref ushort AdjustedPatch, ushort PatchNumber)
        {
            switch (CurrentSelectedRack_Property)
            {
                case TabMode.BOXIN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 203);
                    break;
                case TabMode.LOCAL_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 129);
                    break;
                case TabMode.MAIN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 1);
                    break;
                case TabMode.MADI_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 65);
                    break;
                case TabMode.MEGACOMMS_IN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 235);
                    break;
                case TabMode.AUX_TAB:
                    AdjustedPatch = BaseObject.ConvertAuxInputPatch(PatchNumber);
                    break;
            }
        }

        /// <summary>
        /// Output counterpart of SelectedChannelExtracted, using the same bases except that BOXIN
        /// starts at 201 and MEGACOMMS_IN at 233. AUX uses ConvertAuxOutputPatch. For example, 240
        /// on MEGACOMMS_IN gives 240 - 233 = 7.
        /// </summary>
        private void SelectedChannelOutputs(ref ushort AdjustedPatch, ushort PatchNumber)
        {
            switch (CurrentSelectedRack_Property)
            {
                case TabMode.BOXIN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 201);
                    break;
                case TabMode.LOCAL_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 129);
                    break;
                case TabMode.MAIN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 1);
                    break;
                case TabMode.MADI_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 65);
                    break;
                case TabMode.MEGACOMMS_IN_TAB:
                    AdjustedPatch = (ushort)(PatchNumber - 233);
                    break;
                case TabMode.AUX_TAB:
                    // AUX outputs are converted by BaseObject rather than by a fixed offset.
                    AdjustedPatch = BaseObject.ConvertAuxOutputPatch(PatchNumber);
                    break;
            }
        }



        /// <summary>
        /// Redraws the window for the given channel. It updates the function button labels, then
        /// picks the left or right stored patch that matches the current socket type and stereo
        /// side. It converts that patch to a socket index on the current tab and asks the window to
        /// reprocess its input or output grid. Before the window exists, only the channel number is
        /// recorded.
        /// </summary>
        public void SelectedInputChannel(ushort CurrentChannelNo)
        {
            SelectedChannelNumber = CurrentChannelNo;
            ushort GetPatch = 0;
            ushort SendPatch = 0;

            if (SocketAssignWnd != null)
            {
                // Labels depend on the current tab and socket type, so they are refreshed before
                // the grid.
                UpdateCurrentRackFunctionLabels();

                SocketAssignWnd.Function_001.DisplayTextB.Text = "For Inputs";
                SocketAssignWnd.Function_002.DisplayTextB.Text = "For Outputs";

                // InsertReturn and DirectInput are drawn on the input grid; DirectOutput,
                // InsertSend and AuxSend are drawn on the output grid. NotConnected leaves the
                // grid as it was.
                switch (CurentSocketType_Property)
                {
                    case BaseObject.SocketSourceType.NotConnected:
                        break;
                    case BaseObject.SocketSourceType.DirectOutput:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftDirectOutPatch;
                        }
                        else
                        {
                            GetPatch = RightDirectOutPatch;
                        }
                        // DirectOutput uses the stored direct-out patch of the matching stereo
                        // side.
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.InsertReturn:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftReturnPatch;
                        }
                        else
                        {
                            GetPatch = RightReturnPatch;
                        }
                        // InsertReturn uses the stored return patch and the input offsets.
                        SelectedChannelExtracted(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessInputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.DirectInput:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftMainPatch;
                        }
                        else
                        {
                            GetPatch = RightMainPatch;
                        }
                        SelectedChannelExtracted(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessInputs(SendPatch);
                        break;
                    // InsertSend reads the main patch pair, the same pair DirectInput uses, but
                    // converts it with the output offsets.
                    case BaseObject.SocketSourceType.InsertSend:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftMainPatch;
                        }
                        else
                        {
                            GetPatch = RightMainPatch;
                        }
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.AuxSend:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftSendPatch;
                        }
                        else
                        {
                            GetPatch = RightSendPatch;
                        }
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Performs the same steps as SelectedInputChannel. The output patch setup methods call
        /// this one.
        /// </summary>
        public void SelectedOutputChannel(ushort CurrentChannelNo)
        {
            SelectedChannelNumber = CurrentChannelNo;
            ushort GetPatch = 0;
            ushort SendPatch = 0;

            if (SocketAssignWnd != null)
            {
                UpdateCurrentRackFunctionLabels();

                SocketAssignWnd.Function_001.DisplayTextB.Text = "For Inputs";
                SocketAssignWnd.Function_002.DisplayTextB.Text = "For Outputs";

                switch (CurentSocketType_Property)
                {
                    case BaseObject.SocketSourceType.NotConnected:
                        break;
                    case BaseObject.SocketSourceType.DirectOutput:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftDirectOutPatch;
                        }
                        else
                        {
                            GetPatch = RightDirectOutPatch;
                        }
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.InsertReturn:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftReturnPatch;
                        }
                        else
                        {
                            GetPatch = RightReturnPatch;
                        }
                        SelectedChannelExtracted(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessInputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.DirectInput:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftMainPatch;
                        }
                        else
                        {
                            GetPatch = RightMainPatch;
                        }
                        SelectedChannelExtracted(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessInputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.InsertSend:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftMainPatch;
                        }
                        else
                        {
                            GetPatch = RightMainPatch;
                        }
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                    case BaseObject.SocketSourceType.AuxSend:
                        if (IsLeftPartOfStereo)
                        {
                            GetPatch = LeftSendPatch;
                        }
                        else
                        {
                            GetPatch = RightSendPatch;
                        }
                        SelectedChannelOutputs(ref SendPatch, GetPatch);
                        SocketAssignWnd.ReProcessOutputs(SendPatch);
                        break;
                }
            }
        }


        /// <summary>
        /// Patches last handed to the Setup...Patch methods, one set per stereo side.
        /// IsLeftPartOfStereo chooses which set drives the window.
        /// </summary>
        public ushort LeftMainPatch { get; set; }
        public ushort LeftReturnPatch { get; set; }
        public ushort LeftSendPatch { get; set; }
        public ushort LeftDirectOutPatch { get; set; }
        public ushort RightMainPatch { get; set; }
        public ushort RightReturnPatch { get; set; }
        public ushort RightSendPatch { get; set; }
        public ushort RightDirectOutPatch { get; set; }

        /// <summary>
        /// Stored only by the two input setup methods.
        /// </summary>
        private byte InputAB_Status;
        /// <summary>
        /// Stores the left-side patches and redraws at once for the current channel. The redraw
        /// uses whatever socket type and stereo side are current at that moment.
        /// </summary>
        public void SetupLeftPatch(ushort LeftMain, ushort LeftReturn, ushort LeftSend, ushort LeftDirectOut, byte AB_Status)
        {
            LeftMainPatch = LeftMain;
            LeftReturnPatch = LeftReturn;
            LeftSendPatch = LeftSend;
            LeftDirectOutPatch = LeftDirectOut;
            InputAB_Status = AB_Status;
            SelectedInputChannel(SelectedChannelNumber);
        }

        /// <summary>
        /// Right-side counterpart of SetupLeftPatch; its fourth argument is stored as
        /// RightDirectOutPatch.
        /// </summary>
        public void SetupRightPatch(ushort RightMain, ushort RightReturn, ushort RightSend, ushort LeftDirectOut, byte AB_Status)
        {
            RightMainPatch = RightMain;
            RightReturnPatch = RightReturn;
            RightSendPatch = RightSend;
            RightDirectOutPatch = LeftDirectOut;
            InputAB_Status = AB_Status;
            SelectedInputChannel(SelectedChannelNumber);
        }

        /// <summary>
        /// Output variants store the same four patches without an A/B status and redraw through
        /// SelectedOutputChannel.
        /// </summary>
        public void SetupLeftOutputPatch(ushort LeftMain, ushort LeftReturn, ushort LeftSend, ushort LeftDirectOut)
        {
            LeftMainPatch = LeftMain;
            LeftReturnPatch = LeftReturn;
            LeftSendPatch = LeftSend;
            LeftDirectOutPatch = LeftDirectOut;
            SelectedOutputChannel(SelectedChannelNumber);
        }

        public void SetupRightOutputPatch(ushort RightMain, ushort RightReturn, ushort RightSend, ushort RightDirectOut)
        {
            RightMainPatch = RightMain;
            RightReturnPatch = RightReturn;
            RightSendPatch = RightSend;
            RightDirectOutPatch = RightDirectOut;
            SelectedOutputChannel(SelectedChannelNumber);
        }



        /// <summary>
        /// Sets CurrentChannelPatch from an absolute patch by finding the rack range it falls in
        /// and subtracting that range's first patch. Input ranges are 1-64, 65-128, 129-192,
        /// 203-234 and 235-298; patches in 193-202 and 299-301 go through ConvertAuxInputPatch.
        /// Output ranges are 1-64, 65-128, 129-192, 201-232, 233-296 and 193-200. A patch outside
        /// every range, including 0, leaves CurrentChannelPatch as it was.
        /// </summary>
        private void ShowSocketAssignExtracted(BaseObject.SocketSourceType SocketType, ushort CurrentPatch)
        {
            switch (SocketType)
            {
                case BaseObject.SocketSourceType.NotConnected:
                    break;
                case BaseObject.SocketSourceType.DirectInput:
                case BaseObject.SocketSourceType.InsertReturn:
                    // For example, input patch 210 falls in 203-234 and becomes socket 7.
                    if ((CurrentPatch >= 1) && (CurrentPatch <= 64))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 1);
                    }
                    else if ((CurrentPatch >= 65) && (CurrentPatch <= 128))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 65);
                    }
                    else if ((CurrentPatch >= 129) && (CurrentPatch <= 192))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 129);
                    }
                    else if ((CurrentPatch >= 203) && (CurrentPatch <= 234))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 203);
                    }
                    else if ((CurrentPatch >= 235) && (CurrentPatch <= 298))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 235);
                    }
                    else if (((CurrentPatch >= 193) && (CurrentPatch <= 202)) || ((CurrentPatch >= 299) && (CurrentPatch <= 301)))
                    {
                        // Aux input patches are split across two ranges, so they are converted by
                        // BaseObject rather than by an offset.
                        CurrentChannelPatch = BaseObject.ConvertAuxInputPatch(CurrentPatch);
                    }

                    break;

                case BaseObject.SocketSourceType.DirectOutput:
                case BaseObject.SocketSourceType.InsertSend:
                case BaseObject.SocketSourceType.AuxSend:
                    // For example, output patch 205 falls in 201-232 and becomes socket 4, and 196
                    // falls in 193-200 and becomes socket 3.
                    if ((CurrentPatch >= 1) && (CurrentPatch <= 64))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 1);
                    }
                    else if ((CurrentPatch >= 65) && (CurrentPatch <= 128))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 65);
                    }
                    else if ((CurrentPatch >= 129) && (CurrentPatch <= 192))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 129);
                    }
                    else if ((CurrentPatch >= 201) && (CurrentPatch <= 232))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 201);
                    }
                    else if ((CurrentPatch >= 233) && (CurrentPatch <= 296))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 233);
                    }
                    else if ((CurrentPatch >= 193) && (CurrentPatch <= 200))
                    {
                        CurrentChannelPatch = (ushort)(CurrentPatch - 193);
                    }

                    break;
            }
        }




        /// <summary>
        /// Creates the window on the first call and reuses it on later calls. It starts off screen
        /// at ExtendedIO_OffscreenTop, and ShowSocketAssign slides it into view.
        /// </summary>
        public void CreateWindows()
        {
            System.Console.WriteLine("CreateWindows");
            if (SocketAssignWnd == null)
            {
                // Left is offset from the multichannel window, so that window must exist before
                // the first call.
                SocketAssignWnd = new Etype_MainSurface.SocketAssignWindow() { Left = (int)(MyDm.MyMultiChannelWindow.Left + Galritra.MainScreen.SocketAssinWindowsLeft), Top = Galritra.MainScreen.ExtendedIO_OffscreenTop };


                // Each rack map receives the window reference before any assignments are activated
                // on it.
                foreach (var item in RackMappingArray)
                {
                    item.SocketAssignWindows = SocketAssignWnd;
                }

                // A new window starts with no socket type until ShowSocketAssign sets one.
                CurentSocketType_Property = BaseObject.SocketSourceType.NotConnected;


                // Assignment set linking this object with the BOX and BOXIN rack controllers,
                // created along with the window.
                AssSetSRM = new AssignmentSet("Racks ", MyDm);

                AssSetSRM.AddAssignment(Name, RackControllerNames[(ushort)BaseObject.e_I_O_Racks.BOX_Rack], 1, 1, 1, Message.eConnectionControlCodes.Update);
                AssSetSRM.AddAssignment(Name, RackControllerNames[(ushort)BaseObject.e_I_O_Racks.BOXIN_Rack], 1, 2, 2, Message.eConnectionControlCodes.Update);

                // The set is activated immediately after its two assignments are added.
                AssSetSRM.ActivateSet();
            }
        }

        /// <summary>
        /// Sets the disable flags from two existing output patches. If both lie within 1-128,
        /// DisableMegaCommsPatches is set; if both lie within 129-296, DisableLocalPatches is set.
        /// A zero patch or a mixed pair leaves the flags as ShowSocketAssign reset them. For
        /// example, 10 and 70 set DisableMegaCommsPatches, while 10 and 150 change nothing.
        /// </summary>
        private void TestForDoublePatch(ushort PatchingSrcA, ushort PatchingSrcB)
        {
            if ((PatchingSrcA != 0) && (PatchingSrcB != 0))
            {
                // The two sub-ranges here together cover exactly 1-128.
                if (
                    (((PatchingSrcA >= 1) && (PatchingSrcA <= 64)) || ((PatchingSrcA >= 65) && (PatchingSrcA <= 128))) &&
                    (((PatchingSrcB >= 1) && (PatchingSrcB <= 64)) || ((PatchingSrcB >= 65) && (PatchingSrcB <= 128)))
                    )
                {
                    DisableLocalPatches = false;
                    DisableMegaCommsPatches = true;
                }
                else if 
                    (
                    (((PatchingSrcA >= 129) && (PatchingSrcA <= 192)) || ((PatchingSrcA >= 201) && (PatchingSrcA <= 232)) || ((PatchingSrcA >= 233) && (PatchingSrcA <= 296)) || ((PatchingSrcA >= 193) && (PatchingSrcA <= 200))) &&
                    (((PatchingSrcB >= 129) && (PatchingSrcB <= 192)) || ((PatchingSrcB >= 201) && (PatchingSrcB <= 232)) || ((PatchingSrcB >= 233) && (PatchingSrcB <= 296)) || ((PatchingSrcB >= 193) && (PatchingSrcB <= 200)))
                    )
                {
                    // The four sub-ranges in the test above together cover 129-296 without gaps.
                    DisableLocalPatches = true;
                    DisableMegaCommsPatches = false;
                }
            }
        }


        /// <summary>
        /// Last tab chosen for each socket type, indexed by the SocketSourceType value.
        /// ShowSocketAssign reopens on this tab, and Process_RackSelection overwrites the entry for
        /// the current type.
        /// </summary>
        private BaseObject.TabMode[] CurrentSocketAssignments = { BaseObject.TabMode.LOCAL_TAB, BaseObject.TabMode.MAIN_TAB, BaseObject.TabMode.LOCAL_TAB, BaseObject.TabMode.LOCAL_TAB, BaseObject.TabMode.LOCAL_TAB, BaseObject.TabMode.MAIN_TAB };
        /// <summary>
        /// Patches handed to the latest ShowSocketAssign, kept as OutputAudioPatch values.
        /// </summary>
        private BaseObject.OutputAudioPatch SavedMainPatch;
        private BaseObject.OutputAudioPatch SavedDirectPatch;
        private BaseObject.OutputAudioPatch SavedInsertPatch;

        /// <summary>
        /// Maps this object's state variable ids to their variables; getSV and EntryPointMessage
        /// read it.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketAssignSvIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SocketAssignSvIDs, StateVars>();
        public Dictionary<StateVariableIDs.SocketAssignSvIDs, CommandHandler> SvFunctionMap = new Dictionary<StateVariableIDs.SocketAssignSvIDs, CommandHandler>();


        /// <summary>
        /// Maps a TabMode value to its RackMappingArray index for the 1:1 assignment. It needs an
        /// entry for every TabMode value that can be current.
        /// </summary>
        private ushort[] RevRackLookup = { 0, 2, 3, 1, 4, 5, 6 };

        /// <summary>
        /// Tab label shown on the Clear buttons. It becomes null when the window or the tab lookup
        /// returns null.
        /// </summary>
        private string CurrentRackName = "Not Selected";

        /// <summary>
        /// Sets the first line of function buttons 1 and 2 to "Clear" plus the current tab's label
        /// for every connected socket type, and blanks both for NotConnected. SocketAssignWnd must
        /// exist: the label lookup tolerates null, but the text assignments below do not.
        /// </summary>
        private void UpdateCurrentRackFunctionLabels()
        {
            CurrentRackName = SocketAssignWnd?.GetRackTab((ushort)CurrentSelectedRack_Property)?.Displayed_String_Value;

            switch (CurentSocketType_Property)
            {
                case BaseObject.SocketSourceType.NotConnected:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = "";
                    SocketAssignWnd.Function_002.DisplayTextA.Text = "";
                    break;
                case BaseObject.SocketSourceType.DirectInput:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}",CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case BaseObject.SocketSourceType.InsertReturn:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case BaseObject.SocketSourceType.DirectOutput:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case BaseObject.SocketSourceType.InsertSend:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case BaseObject.SocketSourceType.AuxSend:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
            }
        }

        /// <summary>
        /// Switches the window to a rack tab for the current socket type. The two Remove flags
        /// disable groups of tabs and may redirect the choice to a tab that stays enabled. The
        /// result is stored for the socket type, shown and labelled, and its rack map is activated.
        /// </summary>
        private void Process_RackSelection(BaseObject.SocketSourceType SocketType, ushort RackNumber, bool IsInput, bool IsStartup, bool RemoveLocalPatches=false, bool RemoveMegacommsPatches=false)
        {
            // RackNumber is taken directly as a TabMode value; the Remove branches below may
            // replace it.
            CurrentSelectedRack_Property = (TabMode)RackNumber;

            // Every rack map is deactivated before one is activated, so at most one rack's
            // assignments are active afterwards.
            RackMappingArray[0].DeActivateAssignments();
            RackMappingArray[1].DeActivateAssignments();
            RackMappingArray[2].DeActivateAssignments();
            RackMappingArray[3].DeActivateAssignments();
            RackMappingArray[4].DeActivateAssignments();
            RackMappingArray[5].DeActivateAssignments();
            // With local patches removed, tabs 000, 003, 004 and 005 are set to Visible but
            // disabled, and the tab is forced: rack number 2 goes to MADI and any other rack to
            // MAIN.
            if (RemoveLocalPatches)
            {
                SocketAssignWnd.RackType_000.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_003.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_004.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_005.Availability_Value = Visibility.Visible;

                SocketAssignWnd.RackType_000.IsEnabled = false;
                SocketAssignWnd.RackType_003.IsEnabled = false;
                SocketAssignWnd.RackType_004.IsEnabled = false;
                SocketAssignWnd.RackType_005.IsEnabled = false;

                if (RackNumber == 1)
                {
                    CurrentSelectedRack_Property = TabMode.MAIN_TAB;
                }
                else if (RackNumber == 2)
                {
                    CurrentSelectedRack_Property = TabMode.MADI_TAB;
                }
                else
                {
                    CurrentSelectedRack_Property = TabMode.MAIN_TAB;
                }
            }
            else
            {
                SocketAssignWnd.RackType_000.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_003.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_004.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_005.Availability_Value = Visibility.Collapsed;

                SocketAssignWnd.RackType_000.IsEnabled = true;
                SocketAssignWnd.RackType_003.IsEnabled = true;
                SocketAssignWnd.RackType_004.IsEnabled = true;
                SocketAssignWnd.RackType_005.IsEnabled = true;
            }

            // With megacomms patches removed, tabs 001 and 002 are set to Visible but disabled,
            // and the rack number is remapped to a tab. For example, BOXIN_Rack maps to BOXIN_TAB,
            // and anything unlisted maps to LOCAL_TAB. This block runs after the local one, so its
            // choice wins if both flags are set.
            if (RemoveMegacommsPatches)
            {
                SocketAssignWnd.RackType_001.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_002.Availability_Value = Visibility.Visible;

                SocketAssignWnd.RackType_001.IsEnabled = false;
                SocketAssignWnd.RackType_002.IsEnabled = false;

                switch (RackNumber)
                {
                    case (ushort)e_I_O_Racks.MAIN_Rack:
                        CurrentSelectedRack_Property = TabMode.LOCAL_TAB;
                        break;
                    case (ushort)e_I_O_Racks.BOXIN_Rack:
                        CurrentSelectedRack_Property = TabMode.BOXIN_TAB;
                        break;
                    case (ushort)e_I_O_Racks.Megacomms_Rack:
                        CurrentSelectedRack_Property = TabMode.MEGACOMMS_IN_TAB;
                        break;
                    case (ushort)e_I_O_Racks.Megacomms_In_Rack:
                        CurrentSelectedRack_Property = TabMode.AUX_TAB;
                        break;
                    default:
                        CurrentSelectedRack_Property = TabMode.LOCAL_TAB;
                        break;
                }
            }
            else
            {
                // Otherwise these tabs are collapsed and enabled again, undoing an earlier call
                // that disabled them.
                SocketAssignWnd.RackType_001.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_002.Availability_Value = Visibility.Collapsed;

                SocketAssignWnd.RackType_001.IsEnabled = true;
                SocketAssignWnd.RackType_002.IsEnabled = true;
            }





            // The chosen tab is stored for the current socket type before the window switches to
            // it, so the next ShowSocketAssign for this type starts on it.
            CurrentSocketAssignments[(ushort)CurentSocketType_Property] = CurrentSelectedRack_Property;
            SocketAssignWnd.SelectMode(CurrentSocketAssignments[(ushort)CurentSocketType_Property], IsInput);
            UpdateCurrentRackFunctionLabels();
            // Activates the matching rack map (LOCAL 0, BOXIN 1, MAIN 2, MADI 3, MEGACOMMS_IN 4,
            // AUX 5) and sets function button 3, the Dugan selector and function button 4.
            switch (CurrentSelectedRack_Property)
            {
                case TabMode.LOCAL_TAB:
                    RackMappingArray[0].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;
                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    break;
                case TabMode.MAIN_TAB:
                    RackMappingArray[2].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;
                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    break;
                case TabMode.MADI_TAB:
                    RackMappingArray[3].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;
                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    break;
                case TabMode.BOXIN_TAB:
                    RackMappingArray[1].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;
                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    break;
                case TabMode.MEGACOMMS_IN_TAB:
                    RackMappingArray[4].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;
                    // The Dugan selector and button 4 appear only for an AuxSend socket on the
                    // MEGACOMMS_IN tab.
                    if (SocketType == BaseObject.SocketSourceType.AuxSend)
                    {
                        SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Visible;
                        SocketAssignWnd.Function_004.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                        SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    }
                    break;
                // On the AUX tab, button 3 is hidden but still takes up its space.
                case TabMode.AUX_TAB:
                    RackMappingArray[5].ActivateAssignments(CurentSocketType_Property);
                    SocketAssignWnd.Function_003.Visibility = Visibility.Hidden;
                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;
                    break;
            }



        }

        /// <summary>
        /// Set by TestForDoublePatch and reset by every ShowSocketAssign. Both are passed to each
        /// Process_RackSelection call as its Remove flags.
        /// </summary>
        private bool DisableLocalPatches = false;
        private bool DisableMegaCommsPatches = false;

        /// <summary>
        /// Created in CreateWindows.
        /// </summary>
        private AssignmentSet AssSetSRM;

        /// <summary>
        /// Handler for a Rack1Present update. It caches the raw value and, when the window exists,
        /// names rack tab 1 after the reported type and marks it active; NotPresent marks it
        /// inactive instead. Values that are not listed only update the cache.
        /// </summary>
        private void Rack1Present_Function(StateVariableIDs.SocketAssignSvIDs SvId)
        {
            // The raw byte is kept even when the window does not exist yet.
            CurrentRack1Present = RackType1.Data;
            switch ((BaseObject.eMegCommsRackTypes)RackType1.Data)
            {
                case BaseObject.eMegCommsRackTypes.Modwave28:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("32x16 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.OutboardWhite:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("40x16 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.MADI:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("MADI 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.RevetIO:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("64x48 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.AES:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("AES 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.Dante:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Dante 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
                // NotPresent deactivates the tab but keeps its previous name.
                case BaseObject.eMegCommsRackTypes.NotPresent:
                    if (SocketAssignWnd != null)
                    {
                        System.Console.WriteLine("Rack 1 NOT Present");
                        SocketAssignWnd.ProcessRackActive(false, 1);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.Custom:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Custom 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
            }

        }
        /// <summary>
        /// Same steps as Rack1Present_Function, for rack tab 2 and RackType2.
        /// </summary>
        private void Rack2Present_Function(StateVariableIDs.SocketAssignSvIDs SvId)
        {
            CurrentRack2Present = RackType2.Data;
            switch ((BaseObject.eMegCommsRackTypes)RackType2.Data)
            {
                case BaseObject.eMegCommsRackTypes.Modwave28:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("32x16 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.OutboardWhite:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("40x16 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.MADI:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("MADI 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.RevetIO:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("64x48 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.AES:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("AES 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.Dante:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Dante 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.NotPresent:
                    if (SocketAssignWnd != null)
                    {
                        System.Console.WriteLine("Rack 2 NOT Present");
                        SocketAssignWnd.ProcessRackActive(false, 2);
                    }
                    break;
                case BaseObject.eMegCommsRackTypes.Custom:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Custom 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
            }
        }


        /// <summary>
        /// Handles every window event. CloseWindow resets channel idents and slides the window
        /// away, and RackSelect switches tabs. DanDugan creates a block of assignments, SocketDown
        /// patches one socket, and AuxFunctionDown runs the Clear, 1:1 and Dugan buttons.
        /// </summary>
        private void Process_EventVirtualSockPress(Etype_MainSurface.SocketAssignWindow.SocketAssignIds EventID, ushort SocketNo, ushort Mode)
        {
            // Stays 0 for events other than SocketDown.
            ushort PatchToWrite = 0;

            System.Console.WriteLine("Process_EventVirtualSockPress");

            // Assign buttons and channel idents on both input gain sides are reset first, for
            // whichever of those objects exist.
            if (EventID == Etype_MainSurface.SocketAssignWindow.SocketAssignIds.CloseWindow_Event)
            {
                if (MyDm.inputgainwnd_left != null)
                {
                    MyDm.inputgainwnd_left.ResetAssignButtons();
                }
                if (MyDm.inputgainwnd_right != null)
                {
                    MyDm.inputgainwnd_right.ResetAssignButtons();
                }
                if (MyDm.InputGainLeft != null)
                {
                    MyDm.InputGainLeft.ClearAllChannelIdent(0);
                }
                if (MyDm.InputGainRight != null)
                {
                    MyDm.InputGainRight.ClearAllChannelIdent(0);
                }
                // The window is only moved off screen over 0.3 seconds and flagged as hidden, not
                // closed, so CreateWindows keeps reusing it.
                DoubleAnimation animationX = new DoubleAnimation(Galritra.MainScreen.ExtendedIO_OffscreenTop, new Duration(TimeSpan.FromSeconds(0.3)));
                SocketAssignWnd.BeginAnimation(Window.TopProperty, animationX);
                SocketAssignWnd.IsShown = false;
            }
            else if (EventID == Etype_MainSurface.SocketAssignWindow.SocketAssignIds.RackSelect_Event)
            {
                // SocketNo is the rack number here. Rack selection always passes IsInput true and
                // redraws through the input path.
                Process_RackSelection(currentSocketType, SocketNo, true,false, DisableLocalPatches, DisableMegaCommsPatches);
                SelectedInputChannel(SelectedChannelNumber);
                // Selecting a rack also turns Dugan mode and its button off.
                SocketAssignWnd.Function_004.Style_Value = "BlueOff";
                DanDuganSelect = false;
            }
            else if (EventID == Etype_MainSurface.SocketAssignWindow.SocketAssignIds.DanDugan_Event)
            {
                System.Console.WriteLine("DanDugan_Event");
                // Asks for confirmation and continues only when the dialog reports OK.
                MessageBoxWnd MsgWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);

                MsgWnd.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Overwrite Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning);
                MsgWnd.ShowDialog();
                // If MyDm or its SocketAssignController is null, the cast of the null result
                // throws InvalidOperationException here, before the dialog result is checked.
                ushort InputChannelNumber = (ushort)(MyDm?.SocketAssignController?.SelectedChannelNumber);
                if (MsgWnd.Result == MessageBoxResult.OK)
                {
                    // Sockets are grouped in eights, so SocketNo 3 starts at socket 8 * (3 - 1) =
                    // 16.
                    CurrentChannelPatch = (ushort)(8 * (SocketNo - 1));
                    MyDm.CreateAssignmentsFromRacks(InputChannelNumber,62, 8, CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch,true);
                }
            }
            else if (EventID == Etype_MainSurface.SocketAssignWindow.SocketAssignIds.SocketDown_Event)
            {
                // Builds the absolute patch from the tab's first patch plus SocketNo - 1, then
                // reads the current and writable patch variables and writes the result.
                System.Console.WriteLine("SocketDown_Event Socket No {0}", SocketNo);
                // Inputs and outputs have different first patches on BOXIN, MEGACOMMS_IN and AUX.
                // For example, socket 5 on the LOCAL input tab gives 129 + 4 = 133, and on the
                // BOXIN output tab 201 + 4 = 205.
                if (CurrentSocketIsInput_Property)
                {
                    switch (CurrentSelectedRack_Property)
                    {
                        case TabMode.LOCAL_TAB:
                            PatchToWrite = 129;
                            break;
                        case TabMode.BOXIN_TAB:
                            PatchToWrite = 203;
                            break;
                        case TabMode.MAIN_TAB:
                            PatchToWrite = 1;
                            break;
                        case TabMode.MADI_TAB:
                            PatchToWrite = 65;
                            break;
                        case TabMode.MEGACOMMS_IN_TAB:
                            PatchToWrite = 235;
                            break;
                        case TabMode.AUX_TAB:
                            PatchToWrite = 1;
                            break;
                        default:
                            PatchToWrite = 0;
                            break;
                    }
                }
                else
                {
                    // A tab not in either table yields 0, which no offset is added to below.
                    switch (CurrentSelectedRack_Property)
                    {
                        case TabMode.LOCAL_TAB:
                            PatchToWrite = 129;
                            break;
                        case TabMode.BOXIN_TAB:
                            PatchToWrite = 201;
                            break;
                        case TabMode.MAIN_TAB:
                            PatchToWrite = 1;
                            break;
                        case TabMode.MADI_TAB:
                            PatchToWrite = 65;
                            break;
                        case TabMode.MEGACOMMS_IN_TAB:
                            PatchToWrite = 233;
                            break;
                        case TabMode.AUX_TAB:
                            PatchToWrite = 193;
                            break;
                        default:
                            PatchToWrite = 0;
                            break;
                    }
                }

                // Converts To Aux
                if (CurrentSelectedRack_Property == TabMode.AUX_TAB)
                {
                    // Aux input patches are converted from the zero-based socket by
                    // RevConvertAuxInputPatch; aux outputs are 193 plus the index, so socket 2
                    // gives 194.
                    if (CurrentSocketIsInput_Property)
                    {
                        PatchToWrite = (ushort)BaseObject.RevConvertAuxInputPatch((ushort)(SocketNo - 1));
                    }
                    else
                    {
                        if (PatchToWrite != 0)
                        {
                            PatchToWrite += (ushort)(SocketNo - 1);
                        }
                    }
                }
                else
                {
                    // The zero-based socket is added to the tab's first patch.
                    if (PatchToWrite != 0)
                    {
                        PatchToWrite += (ushort)(SocketNo - 1);
                    }
                }

          
                // Finds the current and writable patch variables. The owner is the input gain
                // object for an input channel or the bus input trim object for an output channel,
                // on the linked side. The id comes from the left or right table, with the row set
                // by socket type and the column by A/B. Both lookups must find a
                // StateVarsSwitch16, because the casts below assume one.
                StateVars CurrentPatch;
                StateVars NewPatch;
                if (IsThisFromInputChannel)
                {
                    if (IsLeftPartOfStereo)
                    {
                        // IsLinkedToLeft picks the object side, while IsLeftPartOfStereo picks the
                        // left or right tables.
                        if (IsLinkedToLeft)
                        {
                            MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                        else
                        {
                            MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }

                    }
                    else
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                        else
                        {
                            MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                    }
                }
                else
                {
                    // Output channels use the bus input trim objects and the Output lookup tables.
                    if (IsLeftPartOfStereo)
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                        else
                        {
                            MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }

                    }
                    else
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                        else
                        {
                            MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchStatusLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out CurrentPatch);
                            MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchChangeLookup[(ushort)CurentSocketType_Property, Is_A_InputSelected], out NewPatch);
                        }
                    }
                }


                // Pressing the socket that is already patched writes 0 instead, which unpatches
                // it.
                if (CurrentSocketIsInput_Property)
                {
                    // If Current Patch Is The Same As The New Patch, Change To Zero Patch
                    System.Console.WriteLine("Real Input Patch {0}", (BaseObject.InputAudioPatch)(short)PatchToWrite);
                    // For inputs, a repeat press also resets the channel idents on the linked
                    // side.
                    if (((StateVarsSwitch16)CurrentPatch).Data == PatchToWrite)
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm?.InputGainLeft?.SetChannelIdent(PatchToWrite, false);
                        }
                        else
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm?.InputGainRight?.SetChannelIdent(PatchToWrite, false);
                        }
                        PatchToWrite = 0;
                    }
                }
                else
                {
                    System.Console.WriteLine("Real Output Patch {0}", (BaseObject.OutputAudioPatch)(short)PatchToWrite);
                    // Outputs toggle to 0 the same way but leave the channel idents alone.
                    if (((StateVarsSwitch16)CurrentPatch).Data == PatchToWrite)
                    {
                        PatchToWrite = 0;
                    }
                }


                // Recomputes CurrentChannelPatch from the patch about to be written; a 0 patch
                // leaves it unchanged.
                ShowSocketAssignExtracted(CurentSocketType_Property, PatchToWrite);

                // In Dugan mode, an AuxSend press on the MEGACOMMS_IN tab creates one assignment
                // from the pressed socket instead of writing the state variable.
                if ((CurentSocketType_Property == BaseObject.SocketSourceType.AuxSend) && (CurrentSelectedRack_Property== TabMode.MEGACOMMS_IN_TAB)&&(DanDuganSelect))
                {
                    System.Console.WriteLine("Dugan patch");
                    ushort InputChannelNumber = (ushort)(MyDm?.SocketAssignController?.SelectedChannelNumber);
                    MyDm.CreateAssignmentsFromRacks(InputChannelNumber, 1, 1, CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch,true);
                }
                else
                {
                    ((StateVarsSwitch16)NewPatch).Data = PatchToWrite;
                    // The window highlight moves to the pressed socket even when the value written
                    // is 0.
                    SocketAssignWnd.SelectedPatch = (ushort)(SocketNo - 1);
                    // The data is set before NotifySubscriber, so subscribers see the new patch.
                    NewPatch.NotifySubscriber();

                    // For the MAIN and MADI tabs, the channel ident is set for the written patch
                    // on the linked side.
                    if (CurrentSelectedRack_Property == TabMode.MAIN_TAB)
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm.InputGainLeft.SetChannelIdent(PatchToWrite,false);
                        }
                        else
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm.InputGainRight.SetChannelIdent(PatchToWrite, false);
                        }
                    }
                    else  if (CurrentSelectedRack_Property == TabMode.MADI_TAB)
                    {
                        if (IsLinkedToLeft)
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm.InputGainLeft.SetChannelIdent(PatchToWrite, false);
                        }
                        else
                        {
                            MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                            MyDm.InputGainRight.SetChannelIdent(PatchToWrite, false);
                        }
                    }
                }
            }
            else if (EventID == Etype_MainSurface.SocketAssignWindow.SocketAssignIds.AuxFunctionDown_Event)
            {
                System.Console.WriteLine($"AuxFunctionDown_Event No {SocketNo}");

                // Function buttons: 1 and 2 clear the current tab's assignments after
                // confirmation, with button 2 passing an extra true argument; 3 builds 1:1
                // assignments; 4 toggles Dugan mode.
                switch (SocketNo)
                {
                    case 1:
                        {
                            MessageBoxWnd MsgWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MsgWnd.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Clear Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning);
                            MsgWnd.ShowDialog();

                            // Input socket types clear through ClearAssignmentsFromRacks and
                            // output types through ClearAssignmentsToRacks.
                            if (MsgWnd.Result == MessageBoxResult.OK)
                            {
                                switch (CurentSocketType_Property)
                                {
                                    case BaseObject.SocketSourceType.NotConnected:
                                        break;
                                    case BaseObject.SocketSourceType.DirectInput:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel);
                                        break;
                                    case BaseObject.SocketSourceType.InsertReturn:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel);
                                        break;
                                    case BaseObject.SocketSourceType.DirectOutput:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel);
                                        break;
                                    case BaseObject.SocketSourceType.InsertSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel);
                                        break;
                                    case BaseObject.SocketSourceType.AuxSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel);
                                        break;
                                }
                            }
                            break;
                        }
                    case 2:
                        {
                            MessageBoxWnd MsgWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MsgWnd.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Clear Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning);
                            MsgWnd.ShowDialog();

                            if (MsgWnd.Result == MessageBoxResult.OK)
                            {
                                switch (CurentSocketType_Property)
                                {
                                    case BaseObject.SocketSourceType.NotConnected:
                                        break;
                                    case BaseObject.SocketSourceType.DirectInput:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                    case BaseObject.SocketSourceType.InsertReturn:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                    case BaseObject.SocketSourceType.DirectOutput:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                    case BaseObject.SocketSourceType.InsertSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                    case BaseObject.SocketSourceType.AuxSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                }
                            }
                            break;
                        }
                    // 1:1 assignment from the current socket to the end of the rack, after
                    // confirmation.
                    case 3:
                        {
                            System.Console.WriteLine("1:1 Assignment");
                            MessageBoxWnd MsgWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MsgWnd.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Overwrite Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Warning);
                            MsgWnd.ShowDialog();
                            ushort InputChannelNumber = (ushort)(MyDm?.SocketAssignController?.SelectedChannelNumber);
                            if (MsgWnd.Result == MessageBoxResult.OK)
                            {
                                // The count passed to CreateAssignmentsFromRacks is the rack's
                                // input or output size minus the starting socket, so assignments
                                // run to the end of the rack; a 64-input rack starting at socket
                                // 10 gives 54. The rack map is chosen through RevRackLookup from
                                // the current tab.
                                ushort PatchStart=0;
                                switch (CurentSocketType_Property)
                                {
                                    case BaseObject.SocketSourceType.NotConnected:
                                        break;
                                    case BaseObject.SocketSourceType.DirectInput:
                                        PatchStart=(ushort)((ushort)RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(InputChannelNumber, RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs, PatchStart
                                            , CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch);
                                        break;
                                    case BaseObject.SocketSourceType.InsertReturn:
                                        PatchStart = (ushort)((ushort)RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(InputChannelNumber, RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs, PatchStart,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch);
                                        break;
                                    case BaseObject.SocketSourceType.DirectOutput:
                                        PatchStart=(ushort)((ushort)RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs- CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(InputChannelNumber, RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, PatchStart,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch);
                                        break;
                                    case BaseObject.SocketSourceType.InsertSend:
                                        PatchStart = (ushort)((ushort)RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(InputChannelNumber, RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, PatchStart,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch);
                                        break;
                                    case BaseObject.SocketSourceType.AuxSend:
                                        PatchStart=(ushort)((ushort)RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs- CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(InputChannelNumber, RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, PatchStart,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch);
                                        break;
                                }
                            }
                            break;
                        }
                    // Toggles Dugan mode and switches the button style between BlueOn and BlueOff.
                    case 4:
                        {
                            System.Console.WriteLine("Dan Dugan Mode");
                            if (DanDuganSelect)
                            {
                                DanDuganSelect = false;
                                SocketAssignWnd.Function_004.Style_Value = "BlueOff";
                            }
                            else
                            {
                                DanDuganSelect = true;
                                SocketAssignWnd.Function_004.Style_Value = "BlueOn";
                            }
                            break;
                        }

                }
            }
        }



        /// <summary>
        /// Opens or hides the window for one socket of a channel. It first stores all context, then
        /// checks double patching for output socket types, derives CurrentChannelPatch, and lets
        /// the calling window's type decide between input and output. Showing creates the window on
        /// first use, slides it in, selects the remembered tab and redraws. Hiding runs the close
        /// event.
        /// </summary>
        public void ShowSocketAssign(bool ShowWindow, BaseObject.SocketSourceType SocketType, bool isStereo, bool IsLeftOfStereoChannel, Window WindowsPointer,bool A_or_B,
            bool LinkedToLeftWindow, bool LinkedToRightWindow, ushort CurrentPatch, ushort MainOutPatch = 0, ushort DirectPatch = 0, ushort InsertPatch = 0)
        {


            // Reset on every call so flags from a previous channel never carry over;
            // TestForDoublePatch may set one again below.
            DisableLocalPatches = false;
            DisableMegaCommsPatches = false;

            // Stored even when hiding, so a later rack select uses this type.
            currentSocketType = SocketType;
            SavedMainPatch = (BaseObject.OutputAudioPatch)MainOutPatch;
            SavedDirectPatch = (BaseObject.OutputAudioPatch)DirectPatch;
            SavedInsertPatch = (BaseObject.OutputAudioPatch)InsertPatch;

            // A_or_B true selects column 0 of the lookup tables and false selects column 1.
            if (A_or_B == true)
            {
                Is_A_InputSelected = 0;
            }
            else
            {
                Is_A_InputSelected = 1;
            }

            IsChannelStereo = isStereo;
            IsLeftPartOfStereo = IsLeftOfStereoChannel;
            IsLinkedToLeft = LinkedToLeftWindow;
            IsLinkedToRight = LinkedToRightWindow;

            switch (SocketType) 
            {
                case BaseObject.SocketSourceType.DirectOutput:
                case BaseObject.SocketSourceType.InsertSend:
                case BaseObject.SocketSourceType.AuxSend:
                    // For an output socket, the channel's other two output patches are compared:
                    // DirectOutput checks main against insert, InsertSend main against direct, and
                    // AuxSend direct against main. TestForDoublePatch runs only when both are
                    // nonzero.
                    if ((MainOutPatch !=0) || (DirectPatch != 0) || (InsertPatch != 0))
                    {
                        switch (SocketType)
                        {
                            case BaseObject.SocketSourceType.DirectOutput:
                                if ((MainOutPatch != 0) && (InsertPatch != 0))
                                {
                                    TestForDoublePatch(MainOutPatch, InsertPatch);
                                }
                                break;
                            case BaseObject.SocketSourceType.InsertSend:
                                if ((MainOutPatch != 0) && (DirectPatch != 0))
                                {
                                    TestForDoublePatch(MainOutPatch, DirectPatch);
                                }
                                break;
                            case BaseObject.SocketSourceType.AuxSend:
                                if ((DirectPatch != 0) && (MainOutPatch != 0))
                                {
                                    TestForDoublePatch(DirectPatch, MainOutPatch);
                                }
                                break;
                        }
                    }
                    break;
            }

            // Runs before the window is shown, so SelectedPatch below gets the socket for
            // CurrentPatch.
            ShowSocketAssignExtracted(SocketType, CurrentPatch);

            // With no calling window, the previous IsThisFromInputChannel value is kept.
            if (WindowsPointer == null)
            {
                CurrentInputExtendedWindow = null;
                CurrentOutputExtendedWindow = null;
            }
            else
            {
                // This is an exact type comparison, so a derived window type matches neither
                // branch and leaves the previous references and IsThisFromInputChannel unchanged.
                Type my_window = WindowsPointer.GetType();
                if (my_window == typeof(Etype_MainSurface.InputGainExtendedWnd))
                {
                    CurrentInputExtendedWindow = (Etype_MainSurface.InputGainExtendedWnd)WindowsPointer;
                    CurrentOutputExtendedWindow = null;
                    IsThisFromInputChannel = true;
                }
                else if (my_window == typeof(Etype_MainSurface.OutputTrimExtendedWnd))
                {
                    CurrentInputExtendedWindow = null;
                    CurrentOutputExtendedWindow = (Etype_MainSurface.OutputTrimExtendedWnd)WindowsPointer;
                    IsThisFromInputChannel = false;
                }
            }

            // Slide-in time in milliseconds.
            int AnimateTime = 300;

            // On first use the window is created here and shown at once, with no slide.
            if (SocketAssignWnd == null)
            {
                AnimateTime = 0;
                CreateWindows();
            }

            // The window is brought to the front and then slid to SocketAssinWindowsTop.
            if (ShowWindow)
            {
                SocketAssignWnd.Show();
                SocketAssignWnd.Topmost = true;
                SocketAssignWnd.Activate();
                SocketAssignWnd.IsShown = true;
                DoubleAnimation animationX = new DoubleAnimation(Galritra.MainScreen.SocketAssinWindowsTop, new Duration(TimeSpan.FromMilliseconds(AnimateTime)));
                SocketAssignWnd.BeginAnimation(Window.TopProperty, animationX);

                // The window receives its references to the device manager and to this object
                // before the rack selection below uses it.
                SocketAssignWnd.MainSurfaceDm_Property = MyDm;
                SocketAssignWnd.SocketAssigner_Property = this;
                // Tabs 0, 3, 4 and 5 are marked active on every show; tabs 1 and 2 follow the
                // rack-presence handlers.
                SocketAssignWnd.ProcessRackActive(true, 0);
                SocketAssignWnd.ProcessRackActive(true, 3);
                SocketAssignWnd.ProcessRackActive(true, 4);
                SocketAssignWnd.ProcessRackActive(true, 5);

                SocketAssignWnd.SelectedPatch = CurrentChannelPatch;
                CurentSocketType_Property = SocketType;
                // SocketType must index within the six entries of SocketDirectionInput and
                // CurrentSocketAssignments.
                CurrentSocketIsInput_Property = SocketDirectionInput[(ushort)SocketType];
                // The stored TabMode value is passed on as the rack number, and
                // Process_RackSelection casts it straight back to TabMode.
                CurrentSocketRackNo_Property = (ushort)CurrentSocketAssignments[(ushort)SocketType];

                Process_RackSelection(SocketType, (ushort)CurrentSocketAssignments[(ushort)SocketType], CurrentSocketIsInput_Property,false, DisableLocalPatches, DisableMegaCommsPatches);

                // The linked side's channel idents are reset, then set from the remembered tab
                // value.
                if (LinkedToLeftWindow)
                {
                    MyDm.InputGainLeft.ClearAllChannelIdent(0);
                    MyDm.InputGainLeft.SetChannelIdent((ushort)CurrentSocketAssignments[(ushort)SocketType], false);
                }
                else
                {
                    MyDm.InputGainRight.ClearAllChannelIdent(0);
                    MyDm.InputGainRight.SetChannelIdent((ushort)CurrentSocketAssignments[(ushort)SocketType], false);
                }

                // The redraw path follows the calling window type set above.
                if (IsThisFromInputChannel==true )
                {
                    SelectedInputChannel(SelectedChannelNumber);
                }
                else
                {
                    SelectedOutputChannel(SelectedChannelNumber);
                }
                // Runs last so the arrows reflect the link flag stored above.
                SetAttachedToLeft(IsLinkedToLeft);
            }
            else
            {
                // Hiding reuses the close-window handling, including the idents reset and the
                // slide away.
                Process_EventVirtualSockPress(Etype_MainSurface.SocketAssignWindow.SocketAssignIds.CloseWindow_Event, 0, 0);
            }

        }

        /// <summary>
        /// Input gain patch lookup, with rows indexed by the socket type value and columns by
        /// Is_A_InputSelected. Each value is cast to an InputGainObj state variable id. The Change
        /// tables give the variable written on a socket press, and the Status tables give the
        /// variable read to detect a repeat press.
        /// </summary>
        private ushort[,] LeftPatchChangeLookup =
            {
            {(ushort)0,(ushort)0},
            {(ushort)14,(ushort)14},
            {(ushort)15,(ushort)15},
            {(ushort)18,(ushort)18},
            {(ushort)16,(ushort)16},
            {(ushort)0,(ushort)0}
            };
        /// <summary>
        /// Status ids for the left side, read before the write to compare against the new patch.
        /// </summary>
        private ushort[,] LeftPatchStatusLookup =
        {
            {(ushort)0,(ushort)0},
            {(ushort)67,(ushort)67},
            {(ushort)68,(ushort)68},
            {(ushort)70,(ushort)70},
            {(ushort)69,(ushort)69},
            {(ushort)0,(ushort)0}
        };


        /// <summary>
        /// Right-side ids on the same input gain objects, used when the socket is the right part of
        /// the stereo pair.
        /// </summary>
        private ushort[,] RightPatchChangeLookup =
            {
            {(ushort)0,(ushort)0},
            {(ushort)40,(ushort)40},
            {(ushort)41,(ushort)41},
            {(ushort)44,(ushort)44},
            {(ushort)42,(ushort)42},
            {(ushort)0,(ushort)0}
            };
        /// <summary>
        /// Right-side status ids, read on a right-part press.
        /// </summary>
        private ushort[,] RightPatchStatusLookup =
        {
            {(ushort)0,(ushort)0},
            {(ushort)100,(ushort)100},
            {(ushort)101,(ushort)41},
            {(ushort)103,(ushort)103},
            {(ushort)42,(ushort)42},
            {(ushort)0,(ushort)0}
        };



        /// <summary>
        /// Output channel tables, cast to BusInputTrimObj ids; rows 0 and 1 map to id 0.
        /// </summary>
        private ushort[,] OutputLeftPatchChangeLookup =
            {
            {(ushort)0,(ushort)0},
            {(ushort)0,(ushort)0},
            {(ushort)11,(ushort)11},
            {(ushort)9,(ushort)9},
            {(ushort)10,(ushort)10},
            {(ushort)8,(ushort)8}
            };
        /// <summary>
        /// Left-side status ids on the bus input trim objects.
        /// </summary>
        private ushort[,] OutputLeftPatchStatusLookup =
        {
            {(ushort)0,(ushort)0},
            {(ushort)0,(ushort)0},
            {(ushort)25,(ushort)25},
            {(ushort)23,(ushort)23},
            {(ushort)24,(ushort)24},
            {(ushort)22,(ushort)22}
        };


        /// <summary>
        /// Right-side change ids on the bus input trim objects.
        /// </summary>
        private ushort[,] OutputRightPatchChangeLookup =
            {
            {(ushort)0,(ushort)0},
            {(ushort)0,(ushort)0},
            {(ushort)35,(ushort)35},
            {(ushort)33,(ushort)33},
            {(ushort)34,(ushort)34},
            {(ushort)32,(ushort)32}
            };
        /// <summary>
        /// Right-side status ids on the bus input trim objects.
        /// </summary>
        private ushort[,] OutputRightPatchStatusLookup =
        {
            {(ushort)0,(ushort)0},
            {(ushort)0,(ushort)0},
            {(ushort)48,(ushort)48},
            {(ushort)46,(ushort)46},
            {(ushort)47,(ushort)47},
            {(ushort)45,(ushort)45}
        };



        /// <summary>
        /// Raw rack-presence values, which hold 255 until the first Rack1Present or Rack2Present
        /// update arrives.
        /// </summary>
        byte CurrentRack1Present = 255;
        byte CurrentRack2Present = 255;
    }
}
