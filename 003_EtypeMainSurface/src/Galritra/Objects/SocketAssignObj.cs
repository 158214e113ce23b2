using System;
using System.Collections.Generic;
using System.Windows;
using Galritra;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using System.Windows.Media.Animation;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MelriRa.Properties;
using SharedUserControls;
using SurfaceObject = Galritra.Objects.SurfaceObject;
using static Etype_MainSurface.SocketAssignWindow;


namespace Galritra.Objects
{
    /// <summary>
    /// SurfaceObject subclass whose own state variables are the two rack-type switches; getSV and
    /// EntryPointMessage expose them to message handling, while the rest of the class works through
    /// MyDm, SocketAssignWnd and the six rack-mapping objects.
    /// </summary>
    public class SocketAssignObj : SurfaceObject
    {
        /// <summary>
        /// EventID chooses the branch in Process_EventVirtualSockPress; SocketNo is one-based for
        /// socket and function buttons (the handler subtracts one) but carries a TabMode value for
        /// RackSelect_Event, and Mode is not read by that handler.
        /// </summary>
        public delegate void VirtualSocketCallback(SocketAssignIds EventID, ushort SocketNo, ushort Mode);
        /// <summary>
        /// Typed view of the device manager passed to the constructor; the cast there throws
        /// InvalidCastException for any other DeviceManager type, and every window, input-gain and
        /// input-trim lookup below goes through it.
        /// </summary>
        Etype_MainSurface.MainSurfaceDm MyDm;
        /// <summary>
        /// Null until CreateWindows builds it on the first ShowSocketAssign call;
        /// SelectedInputChannel, SelectedOutputChannel and the rack-type handlers test for null,
        /// while Process_RackSelection and the event handler dereference it directly, so they need
        /// the window to exist.
        /// </summary>
        public Etype_MainSurface.SocketAssignWindow SocketAssignWnd;
        /// <summary>
        /// Holds the caller window when ShowSocketAssign receives an InputGainExtendedWnd, and
        /// CurrentOutputExtendedWindow holds it for an OutputTrimExtendedWnd; at most one of the
        /// pair is non-null, and both are cleared for a null pointer.
        /// </summary>
        Etype_MainSurface.InputGainExtendedWnd CurrentInputExtendedWindow;
        Etype_MainSurface.OutputTrimExtendedWnd CurrentOutputExtendedWindow;
        /// <summary>
        /// Set by TestForDoublePatch and cleared at the start of every ShowSocketAssign call;
        /// DisableLocalPatches becomes the RemoveLocalPatches argument of Process_RackSelection and
        /// DisableMegaCommsPatches its RemoveMegacommsPatches argument, and each disables a
        /// different group of rack-tab controls.
        /// </summary>
        bool DisableLocalPatches;
        bool DisableMegaCommsPatches;
        /// <summary>
        /// Built once in CreateWindows, holding two assignments from this object's Name to two rack
        /// controller names, and activated there.
        /// </summary>
        AssignmentSet AssSetSRM;
        /// <summary>
        /// Copies of the three optional patch arguments of the latest ShowSocketAssign call, cast
        /// to OutputAudioPatch; an omitted argument is stored as enum value 0.
        /// </summary>
        OutputAudioPatch SavedMainPatch;
        OutputAudioPatch SavedDirectPatch;
        OutputAudioPatch SavedInsertPatch;
        /// <summary>
        /// Multicast delegate that window events are raised through; the constructor adds
        /// Process_EventVirtualSockPress, so invoking it runs that handler plus anything else added
        /// later.
        /// </summary>
        public VirtualSocketCallback VirtualSocketEventHandler { get ; set; }
        /// <summary>
        /// Socket type of the latest ShowSocketAssign call, set even when the window is being
        /// hidden; RackSelect_Event passes it to Process_RackSelection, while
        /// CurentSocketType_Property is only updated when the window is shown.
        /// </summary>
        public SocketSourceType currentSocketType { get ; set; }
        /// <summary>
        /// Toggled by function button 4 and cleared by every RackSelect_Event; SocketDown_Event
        /// only takes its bulk-assignment path while this is true, the socket type is InsertSend
        /// and the rack tab is DanteInputSelect.
        /// </summary>
        public bool DanDuganSelect { get; set; }
        /// <summary>
        /// Starts true and changes only when ShowSocketAssign receives an InputGainExtendedWnd
        /// (true) or an OutputTrimExtendedWnd (false); a null or other window keeps the previous
        /// value. It chooses between SelectedInputChannel and SelectedOutputChannel, and between
        /// input-gain and input-trim state variables on a socket press.
        /// </summary>
        public bool IsThisFromInputChannel { get; set; } = true;
        // SV Handlers Here
        public delegate void CommandHandler(StateVariableIDs.SocketAssignSvIDs SvID);

        /// <summary>
        /// State variables by id; getSV and EntryPointMessage look ids up here, and an id with no
        /// entry yields null.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketAssignSvIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SocketAssignSvIDs, StateVars>();
        /// <summary>
        /// Callbacks run after a DataMsg is decoded into the state variable of the same id; the
        /// constructor registers one per rack-type switch, keyed the same as SvMap.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketAssignSvIDs, CommandHandler> SvFunctionMap = new Dictionary<StateVariableIDs.SocketAssignSvIDs, CommandHandler>();

        /// <summary>
        /// Rack-type switches filled by incoming messages; their Data is read as an
        /// eMegCommsRackTypes value by Rack1Present_Function and Rack2Present_Function, and
        /// readonly keeps the objects registered in SvMap the same ones those handlers read.
        /// </summary>
        readonly StateVarsSwitch RackType1 = new StateVarsSwitch(0, false, false);
        readonly StateVarsSwitch RackType2 = new StateVarsSwitch(0, false, false);


        /// <summary>
        /// Rack tab currently in use; it picks the patch base in SelectedChannelExtracted,
        /// SelectedChannelOutputs and SocketDown_Event, and which rack-mapping object
        /// Process_RackSelection activates.
        /// </summary>
        public TabMode CurrentSelectedRack_Property { get; set; }
        /// <summary>
        /// Indexed by the numeric SocketSourceType value and true only at indexes 1 and 2;
        /// ShowSocketAssign copies the entry into CurrentSocketIsInput_Property, and a socket type
        /// valued above 5 would throw IndexOutOfRangeException.
        /// </summary>
        bool[] SocketDirectionInput = new bool[] { false, true, true, false, false, false };
        /// <summary>
        /// Last rack tab chosen for each socket type, indexed like SocketDirectionInput;
        /// Process_RackSelection writes it and ShowSocketAssign reads it, so reopening the window
        /// for a socket type returns to the tab last used for that type.
        /// </summary>
        BaseObject.TabMode[] CurrentSocketAssignments = new TabMode[] { TabMode.OmniMicSelect, TabMode.MainInputSelect, TabMode.OmniMicSelect,
            TabMode.OmniMicSelect, TabMode.OmniMicSelect, TabMode.MainInputSelect};

        /// <summary>
        /// Tab caption used in the Clear labels; UpdateCurrentRackFunctionLabels overwrites it and
        /// can set it to null when the window or tab is missing, which string.Format prints as an
        /// empty string.
        /// </summary>
        string CurrentRackName = "Not Selected";

        /// <summary>
        /// Builds one RackMapObj per rack controller, registers them with the device manager, wires
        /// the window event delegate, sets the initial selection state and registers the two
        /// rack-type state variables.
        /// </summary>
        public SocketAssignObj(DeviceManager dm)
            : base(dm)
        {

            MyDm = (Etype_MainSurface.MainSurfaceDm)dm; ;

            // We create rack mapping objects for each possible rack

            e_I_O_Racks[] DataSets =
            {
                BaseObject.e_I_O_Racks.RackController_0,
                BaseObject.e_I_O_Racks.RackController_1,
                BaseObject.e_I_O_Racks.RackController_2,
                BaseObject.e_I_O_Racks.RackController_3,
                BaseObject.e_I_O_Racks.RackController_4,
                BaseObject.e_I_O_Racks.RackController_5,
            };

            // RackMappingArray has NoOfAudioRack entries while DataSets lists six controllers, so
            // a NoOfAudioRack above six would index past DataSets; Process_RackSelection also
            // addresses indexes 0 to 5 directly, so it needs at least six.
            for (ushort n = 0; n < RackMappingArray.Length; n++)
            {
                // currentHandle is post-incremented, so each rack object takes the current value
                // and the device manager's counter moves on for the next object; Name comes from
                // RackControllerNames at the controller's enum value.
                RackMappingArray[n] = new RackMapObj(MyDm)
                {
                    Handle = MyDm.currentHandle++,
                    Name = RackControllerNames[(ushort)DataSets[n]],
                };

                // Called after the object initializer has set Handle and Name, and before the
                // object is registered.
                RackMappingArray[n].SetupRackType(DataSets[n]);

                // Registers each rack object under both its handle and its name, so code holding
                // the device manager can reach it either way.
                MyDm.ObjectHandleMap.Add(RackMappingArray[n].Handle, RackMappingArray[n]);
                MyDm.ObjectNameMap.Add(RackMappingArray[n].Name, RackMappingArray[n]);
            }


            // Routes every window event raised through VirtualSocketEventHandler into
            // Process_EventVirtualSockPress.
            VirtualSocketEventHandler += new VirtualSocketCallback(Process_EventVirtualSockPress);

            // Starting state before any window exists: OmniMicSelect tab, no socket type, and
            // output direction.
            CurrentSelectedRack_Property = TabMode.OmniMicSelect;
            CurentSocketType_Property = SocketSourceType.nothingSelected;
            CurrentSocketIsInput_Property = false;

            // Both maps use the same two ids; EntryPointMessage decodes into the SvMap entry and
            // then calls the SvFunctionMap entry with the same id.
            SvMap.Add(StateVariableIDs.SocketAssignSvIDs.RackType_Select_001, RackType1);
            SvMap.Add(StateVariableIDs.SocketAssignSvIDs.RackType_Select_002, RackType2);

            SvFunctionMap.Add(StateVariableIDs.SocketAssignSvIDs.RackType_Select_001, Rack1Present_Function);
            SvFunctionMap.Add(StateVariableIDs.SocketAssignSvIDs.RackType_Select_002, Rack2Present_Function);

            // Each state variable gets this object as Parent; the loop runs after both Add calls,
            // so it covers every registered switch.
            foreach (var entry in SvMap)
            {
                entry.Value.Parent = this;

            }

        }

        /// <summary>
        /// TryGetValue leaves sv null when the number is not a SocketAssignSvIDs key, so callers
        /// receive null rather than an exception for unknown ids.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;

            SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)SvNumber, out sv);

            return sv;
        }

        /// <summary>
        /// DataMsg and DataFloatMsg are decoded into the matching state variable, only DataMsg then
        /// runs the registered callback, and any other message type goes to the base class. It
        /// returns 0 on every path.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    // What should we do if there is  not an allocated SV for this
                    // message?
                    ushort sv_id = message.SvParamID;
                    StateVars sv;
                    // sv stays null when the id has no entry, and that null is what DecodeMessage
                    // receives.
                    SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)sv_id, out sv);

                    // Decode the message into the state variable = this does the 
                    // work automatically.
                    DecodeMessage(message, sv);

                    // Has something subscribed to it? yes, call it
                    CommandHandler h;
                    // Only ids registered in SvFunctionMap have a callback; for the two rack-type
                    // ids this runs Rack1Present_Function or Rack2Present_Function after Data has
                    // been updated, so the handler reads the new value.
                    SvFunctionMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)sv_id, out h);
                    if (h != null)
                    {
                        h((StateVariableIDs.SocketAssignSvIDs)sv_id);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {    // What should we do if there is  not an allocated SV for this   message?
                    // Float messages update the state variable without running the SvFunctionMap
                    // callback, so a rack-type change sent this way does not refresh the window
                    // tabs.
                    ushort sv_id = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((StateVariableIDs.SocketAssignSvIDs)sv_id, out sv);

                    // Decode the message into the state variable = this does the 
                    // work automatically.
                    DecodeMessage(message, sv);
                }
                else
                {
                    // Message types other than the two data kinds fall through to SurfaceObject's
                    // handling.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception EX)
            {
                // Any exception from decoding, lookup or a callback ends up here and is logged
                // twice, first with this object's Name and then with the full exception text; the
                // caller still gets 0.
                Logger.Write(String.Format("Can't find SV in this Rackmap object {0}", Name),
                                ClassSettings.Default.ProcessName);

                Logger.Write(String.Format(EX.ToString()), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Direction of the current socket, copied from SocketDirectionInput when the window is
        /// shown; SocketDown_Event uses it to pick input or output patch bases and the repeat-press
        /// handling.
        /// </summary>
        public bool CurrentSocketIsInput_Property { get; set; }
        /// <summary>
        /// Numeric TabMode of the rack tab remembered for the current socket type, set when the
        /// window is shown.
        /// </summary>
        public ushort CurrentSocketRackNo_Property { get; set; }

        /// <summary>
        /// Stores which surface side the window is attached to and, once the window exists, updates
        /// its arrows; ShowSocketAssign calls it last so the arrows match IsLinkedToLeft.
        /// </summary>
        public void SetAttachedToLeft(bool side)
        {
            IsLinkedToLeft = side; 
            // Before CreateWindows has run, only the flag is stored.
            if (this.SocketAssignWnd != null)
            {
                SocketAssignWnd.SetAttachedToLeftArrows(side);
            }
        }
        /// <summary>
        /// In SocketDown_Event this selects InputGainLeft or InputGainRight (inputTrimObjLeft or
        /// inputTrimObjRight for outputs) as the owner of the state variables that get changed.
        /// </summary>
        public bool IsLinkedToLeft { get; set; }
        public bool IsLinkedToRight { get; set; } 

        /// <summary>
        /// Channel the window is working for, stored by SelectedInputChannel and
        /// SelectedOutputChannel; the setup methods and ShowSocketAssign pass it back in to refresh
        /// the highlight.
        /// </summary>
        public ushort SelectedChannelNumber { get; set; }
        /// <summary>
        /// Zero-based socket index within the current rack block, computed by
        /// ShowSocketAssignExtracted; it becomes the window's SelectedPatch and the starting patch
        /// for bulk assignments.
        /// </summary>
        public ushort CurrentChannelPatch { get; set; }
        public SocketSourceType CurentSocketType_Property { get; set; }
        /// <summary>
        /// Side of a stereo pair being assigned; it chooses the Left or Right patch properties in
        /// the channel-selection methods and the Left or Right lookup tables in SocketDown_Event.
        /// </summary>
        public bool IsLeftPartOfStereo { get; set; }
        public bool IsChannelStereo { get; set; }
        /// <summary>
        /// Column index into the patch lookup tables: ShowSocketAssign sets 0 when its A_or_B
        /// argument is true and 1 otherwise.
        /// </summary>
        public ushort Is_A_InputSelected { get; set; } 

        /// <summary>
        /// Turns an absolute input patch number into a zero-based socket index for the selected
        /// rack tab by subtracting that tab's first patch number; for example OmniMicSelect with
        /// patch 140 gives 140 - 129 = 11. A tab with no case leaves AdjustedPatch at the caller's
        /// value, and in the default unchecked context a patch below the base wraps in ushort, so 0
        /// on OmniMicSelect becomes 65407.
        /// </summary>
        private void SelectedChannelExtracted(ref ushort AdjustedPatch, ushort PatchNumber)
        {
            switch (CurrentSelectedRack_Property)
            {
                case TabMode.AmpInputSelect:
                        // The input bases here match the bases SocketDown_Event adds to socket
                        // numbers for inputs, so a press and its later highlight land on the same
                        // socket; AmpInputSelect and DanteInputSelect use 203 and 235 on this
                        // side.
                        AdjustedPatch = (ushort)(PatchNumber - 203);
                    break;
                case TabMode.OmniMicSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 129);
                    break;
                case TabMode.MainInputSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 1);
                    break;
                case TabMode.AesInputSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 65);
                    break;
                case TabMode.DanteInputSelect:
                        AdjustedPatch = (ushort)(PatchNumber - 235);
                    break;
                case TabMode.AuxInputSelect:
                    // Aux patches use no fixed offset; ConvertAuxInputPatch produces the index,
                    // and SocketDown_Event uses RevConvertAuxInputPatch in the other direction.
                    AdjustedPatch = ConvertAuxInputPatch(PatchNumber);
                    break;
            }
        }
        /// <summary>
        /// Output counterpart of SelectedChannelExtracted; it differs only for AmpInputSelect (base
        /// 201) and DanteInputSelect (base 233) and in using ConvertAuxOutputPatch, matching the
        /// output bases in SocketDown_Event. For example DanteInputSelect with patch 240 gives 240
        /// - 233 = 7.
        /// </summary>
        private void SelectedChannelOutputs(ref ushort AdjustedPatch, ushort PatchNumber)
        {
            switch (CurrentSelectedRack_Property)
            {
                case TabMode.AmpInputSelect:
                        AdjustedPatch = (ushort)(PatchNumber - 201);
                    break;
                case TabMode.OmniMicSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 129);
                    break;
                case TabMode.MainInputSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 1);
                    break;
                case TabMode.AesInputSelect:
                    AdjustedPatch = (ushort)(PatchNumber - 65);
                    break;
                case TabMode.DanteInputSelect:
                        AdjustedPatch = (ushort)(PatchNumber - 233);
                    break;
                case TabMode.AuxInputSelect:
                    AdjustedPatch = ConvertAuxOutputPatch(PatchNumber);
                    break;
            }
        }


        /// <summary>
        /// Records the channel, then, if the window exists, refreshes the Clear labels and
        /// highlights the socket currently patched for the active socket type and stereo side.
        /// InsertReturn and Line_Mic convert with SelectedChannelExtracted and ReProcessInputs; the
        /// other types use SelectedChannelOutputs and ReProcessOutputs. nothingSelected matches no
        /// case, so nothing is reprocessed.
        /// </summary>
        public void SelectedInputChannel(ushort CurrentChannelNo)
        {
            SelectedChannelNumber = CurrentChannelNo;
            ushort PatchNumber = 0;
            ushort AdjustedPatch = 0;



            // Without a window only SelectedChannelNumber changes; the highlight is rebuilt when
            // ShowSocketAssign later calls this method again.
            if (SocketAssignWnd != null)
            {
                UpdateCurrentRackFunctionLabels();

                // Second-line captions of the two Clear function buttons;
                // UpdateCurrentRackFunctionLabels has just filled their first line.
                SocketAssignWnd.Function_001.DisplayTextB.Text = "For Inputs";
                SocketAssignWnd.Function_002.DisplayTextB.Text = "For Outputs";


                
                // Each case picks the Left or Right patch property by IsLeftPartOfStereo; for
                // example a DirectOut on the right side with RightDirectOutPatch 70 on
                // AesInputSelect highlights output socket 70 - 65 = 5.
                switch (CurentSocketType_Property)
                {
                    case SocketSourceType.DirectOut:

                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftDirectOutPatch;
                        }
                        else
                        {
                            PatchNumber = RightDirectOutPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.InsertReturn:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftReturnPatch;
                        }
                        else
                        {
                            PatchNumber = RightReturnPatch;
                        }
                        SelectedChannelExtracted(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessInputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.Line_Mic:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftMainPatch;
                        }
                        else
                        {
                            PatchNumber = RightMainPatch;
                        }
                        SelectedChannelExtracted(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessInputs((ushort)AdjustedPatch);
                        break;

                    // Insert_InPut reads the Main patch properties, as Line_Mic does, but converts
                    // them with the output bases and highlights an output socket.
                    case SocketSourceType.Insert_InPut:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftMainPatch;
                        }
                        else
                        {
                            PatchNumber = RightMainPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);

                        break;

                    // InsertSend uses the Send patch properties on the output side.
                    case SocketSourceType.InsertSend:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftSendPatch;
                        }
                        else
                        {
                            PatchNumber = RightSendPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);
                       
                        break;
                }
            }
        }

        /// <summary>
        /// Same steps as SelectedInputChannel, case for case; ShowSocketAssign picks between the
        /// two by IsThisFromInputChannel and the output setup methods call this one, so any change
        /// to the patch handling has to be made in both bodies to keep input and output channels
        /// consistent.
        /// </summary>
        public void SelectedOutputChannel(ushort CurrentChannelNo)
        {
            SelectedChannelNumber = CurrentChannelNo;
            ushort PatchNumber = 0;
            ushort AdjustedPatch = 0;


            if (SocketAssignWnd != null)
            {
                UpdateCurrentRackFunctionLabels();
                SocketAssignWnd.Function_001.DisplayTextB.Text = "For Inputs";
                SocketAssignWnd.Function_002.DisplayTextB.Text = "For Outputs";


                switch (CurentSocketType_Property)
                {
                    // On an output channel DirectOut reads the DirectOut properties that
                    // SetupLeftOutputPatch and SetupRightOutputPatch fill.
                    case SocketSourceType.DirectOut:

                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftDirectOutPatch;
                        }
                        else
                        {
                            PatchNumber = RightDirectOutPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.InsertReturn:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftReturnPatch;
                        }
                        else
                        {
                            PatchNumber = RightReturnPatch;
                        }
                        SelectedChannelExtracted(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessInputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.Line_Mic:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftMainPatch;
                        }
                        else
                        {
                            PatchNumber = RightMainPatch;
                        }
                        SelectedChannelExtracted(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessInputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.Insert_InPut:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftMainPatch;
                        }
                        else
                        {
                            PatchNumber = RightMainPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);
                        break;

                    case SocketSourceType.InsertSend:
                        if (IsLeftPartOfStereo)
                        {
                            PatchNumber = LeftSendPatch;
                        }
                        else
                        {
                            PatchNumber = RightSendPatch;
                        }
                        SelectedChannelOutputs(ref AdjustedPatch, PatchNumber);
                        SocketAssignWnd.ReProcessOutputs((ushort)AdjustedPatch);


                        break;
                }
            }
        }

        /// <summary>
        /// Absolute patch numbers last reported for the channel's left side, and below for the
        /// right side; the setup methods write them and the channel-selection methods convert them
        /// to socket indexes.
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
        /// Holds the AB_Status byte given to SetupLeftPatch or SetupRightPatch; the latest call of
        /// either wins.
        /// </summary>
        byte InputAB_Status;

        /// <summary>
        /// Stores the left-side patches of an input channel and re-runs SelectedInputChannel for
        /// the current channel, so an open window shows the new patch at once.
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
        /// Right-side counterpart of SetupLeftPatch; its fourth argument, named LeftDirectOut, is
        /// what goes into RightDirectOutPatch.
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
        /// Output-channel version: stores the left patches and refreshes through
        /// SelectedOutputChannel, leaving InputAB_Status untouched.
        /// </summary>
        public void SetupLeftOutputPatch(ushort LeftMain, ushort LeftReturn, ushort LeftSend, ushort LeftDirectOut)
        {

            LeftMainPatch = LeftMain;
            LeftReturnPatch = LeftReturn;
            LeftSendPatch = LeftSend;
            LeftDirectOutPatch = LeftDirectOut;
            SelectedOutputChannel(SelectedChannelNumber);
        }
        /// <summary>
        /// Right-side output version, refreshing through SelectedOutputChannel.
        /// </summary>
        public void SetupRightOutputPatch(ushort RightMain, ushort RightReturn, ushort RightSend, ushort RightDirectOut)
        {
            RightMainPatch = RightMain;
            RightReturnPatch = RightReturn;
            RightSendPatch = RightSend;
            RightDirectOutPatch = RightDirectOut;
            SelectedOutputChannel(SelectedChannelNumber);
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this array exists, with null
        /// entries, when the constructor fills it. Process_RackSelection activates index 0 for
        /// OmniMicSelect, 1 for AmpInputSelect, 2 for MainInputSelect, 3 for AesInputSelect, 4 for
        /// DanteInputSelect and 5 for AuxInputSelect.
        /// </summary>
        RackMapObj[] RackMappingArray = new RackMapObj[NoOfAudioRack];

        /// <summary>
        /// Finds which block an absolute patch number falls in and stores its zero-based offset in
        /// CurrentChannelPatch, without looking at the selected tab. Input and output types use
        /// different block limits: patch 210 gives 7 for Line_Mic (block 203 to 234) but 9 for
        /// DirectOut (block 201 to 232). Patch 0, a number outside every block, and nothingSelected
        /// all leave CurrentChannelPatch unchanged.
        /// </summary>
        private void ShowSocketAssignExtracted(SocketSourceType SocketType, ushort CurrentPatch)
        {
            if ((SocketType == SocketSourceType.Line_Mic) || (SocketType == SocketSourceType.InsertReturn))
            {
                // The first three blocks, 1 to 64, 65 to 128 and 129 to 192, are the same for both
                // directions.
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
                    // Input patches 193 to 202 and 299 to 301 go through ConvertAuxInputPatch
                    // rather than a fixed subtraction.
                    CurrentChannelPatch = ConvertAuxInputPatch(CurrentPatch);
                }
            }
            else if ((SocketType == SocketSourceType.DirectOut) ||
               (SocketType == SocketSourceType.Insert_InPut) ||
               (SocketType == SocketSourceType.InsertSend))
            {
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
                    // On the output side the block 193 to 200 is plain subtraction, giving socket
                    // indexes 0 to 7.
                    CurrentChannelPatch = (ushort)(CurrentPatch - 193);
                }
            }

        }

        /// <summary>
        /// Builds the socket-assignment window once: it places it beside the multichannel window at
        /// an off-screen top so ShowSocketAssign can slide it in, hands it to every rack-mapping
        /// object, resets the socket type, and activates a two-entry assignment set. Later calls
        /// find the window and only log.
        /// </summary>
        public void CreateWindows()
        {

            Console.WriteLine("CreateWindows");
            {
                if (SocketAssignWnd == null)
                {
                    SocketAssignWnd = new Etype_MainSurface.SocketAssignWindow();
                    // Horizontal position is relative to MyMultiChannelWindow, so that window must
                    // exist before the first ShowSocketAssign call.
                    SocketAssignWnd.Left = (int)(MyDm.MyMultiChannelWindow.Left + MainScreen.SocketAssinWindowsLeft);
                    // Starts off screen; the show path animates Top from here to
                    // SocketAssinWindowsTop, and the close event animates back to this value.
                    SocketAssignWnd.Top = MainScreen.ExtendedIO_OffscreenTop;

                    for (ushort n = 0; n < RackMappingArray.Length; n++)
                    {
                        // Every rack map shares the same window instance.
                        RackMappingArray[n].SocketAssignWindows = SocketAssignWnd;
                    }

                    // Assigns enum value 0; ShowSocketAssign overwrites it with the real socket
                    // type when it shows the window.
                    CurentSocketType_Property = 0;
                    // Two assignments from this object's Name to the controllers named
                    // RackControllerNames[2] and RackControllerNames[3], after which the set is
                    // activated.
                    AssSetSRM = new AssignmentSet("Racks ", MyDm);

                    AssSetSRM.AddAssignment(this.Name, RackControllerNames[2], 1, 1, 1, Message.eConnectionControlCodes.CA, Message.eEventMode.Set);
                    AssSetSRM.AddAssignment(this.Name, RackControllerNames[3], 1, 2, 2, Message.eConnectionControlCodes.CA, Message.eEventMode.Set);

                    AssSetSRM.ActivateSet();


                }
            }
        }

        /// <summary>
        /// Sets one disable flag when both compared patches fall in the same group: both in 1 to
        /// 128 sets DisableMegaCommsPatches, both in 129 to 296 sets DisableLocalPatches. For
        /// example 10 and 70 set the first, 130 and 250 the second, and 10 and 130 leave both flags
        /// as ShowSocketAssign reset them. A zero in either argument skips the test.
        /// </summary>
        private void TestForDoublePatch(ushort PatchingSrcA, ushort PatchingSrcB)
        {
            if ((PatchingSrcA > 0) && (PatchingSrcB > 0))
            {
                // The two ranges joined here are contiguous, so the test covers 1 to 128.
                if ((PatchingSrcA >= 1) && (PatchingSrcA <= 64) || (PatchingSrcA >= 65) && (PatchingSrcA <= 128))
                {
                    if ((PatchingSrcB >= 1) && (PatchingSrcB <= 64) || (PatchingSrcB >= 65) && (PatchingSrcB <= 128))
                    {
                        DisableLocalPatches = false;
                        DisableMegaCommsPatches = true;
                    }
                }
                else if ((PatchingSrcA >= 129) && (PatchingSrcA <= 192) ||
                    ((PatchingSrcA >= 201) && (PatchingSrcA <= 232)) ||
                    ((PatchingSrcA >= 233) && (PatchingSrcA <= 296)) ||
                    ((PatchingSrcA >= 193) && (PatchingSrcA <= 200)))
                {
                    // Together these four ranges cover 129 to 296 without a gap.
                    if ((PatchingSrcB >= 129) && (PatchingSrcB <= 192) ||
                        ((PatchingSrcB >= 201) && (PatchingSrcB <= 232)) ||
                        ((PatchingSrcB >= 233) && (PatchingSrcB <= 296)) ||
                        ((PatchingSrcB >= 193) && (PatchingSrcB <= 200)))
                    {
                        DisableLocalPatches = true;
                        DisableMegaCommsPatches = false;
                    }
                }
            }
        }
        /// <summary>
        /// This creates the SocketAssignWindow if itt doesn't already exist
        /// </summary>
        /// <param name="ShowWindow"> If true it shows the window, otherwise it hides it</param>
        public void ShowSocketAssign(bool ShowWindow, SocketSourceType SocketType, bool isStereo, 
            bool IsLeftOfStereoChannel, Window WindowsPointer,
            bool A_or_B,  bool LinkedToLeftWindow, bool LinkedToRightWindow,
            ushort CurrentPatch, ushort MainOutPatch = 0, ushort DirectPatch = 0, ushort InsertPatch = 0
                        )
        {
            // Clearing both flags first means only the patches passed in this call can disable
            // rack tabs.
            DisableLocalPatches = false;
            DisableMegaCommsPatches = false;

            // Stored before the show and hide branch, so a hide call still updates the socket type
            // that RackSelect_Event will use.
            currentSocketType = SocketType;

            SavedMainPatch = (OutputAudioPatch)MainOutPatch;
            SavedDirectPatch = (OutputAudioPatch)DirectPatch;
            SavedInsertPatch = (OutputAudioPatch)InsertPatch;

            // A true A_or_B selects column 0 of the patch lookup tables, false selects column 1.
            if (A_or_B)
            {
                Is_A_InputSelected = 0;
            }
            else
            {
                Is_A_InputSelected = 1;
            }



            // This is for disabling possible double-ups
            IsChannelStereo = isStereo;
            IsLeftPartOfStereo = IsLeftOfStereoChannel;

            // The show branch uses LinkedToLeftWindow to decide which input-gain object gets its
            // channel idents reset.
            IsLinkedToLeft = LinkedToLeftWindow;
            IsLinkedToRight = LinkedToRightWindow;

            // Double-patch checking runs only for three socket types, and only when both patches
            // compared for that type are non-zero: DirectOut compares MainOutPatch with
            // InsertPatch, Insert_InPut compares DirectPatch with InsertPatch, and InsertSend
            // compares DirectPatch with MainOutPatch.
            if ((MainOutPatch != 0) || (DirectPatch != 0) || (InsertPatch != 0))
            {
                switch (SocketType)
                {
                 
                    case SocketSourceType.DirectOut:
                        if ((MainOutPatch != 0) && (InsertPatch != 0))
                        {
                          
                            TestForDoublePatch(MainOutPatch, InsertPatch);
                        }
                        break;
                   
                    case SocketSourceType.Insert_InPut:
                        if ((DirectPatch != 0) && (InsertPatch != 0))
                        {
                        
                            TestForDoublePatch(DirectPatch, InsertPatch);
                        }
                        break;

                    case SocketSourceType.InsertSend:
                        if ((DirectPatch != 0) && (MainOutPatch != 0))
                        {
                            
                            TestForDoublePatch(DirectPatch, MainOutPatch);
                        }
                        break;
                }

            }

            // CurrentChannelPatch is derived from CurrentPatch by block alone; the show branch
            // later hands it to the window as SelectedPatch.
            ShowSocketAssignExtracted(SocketType, CurrentPatch);

            // The caller window is matched by exact runtime type, so a subclass of either window
            // type matches neither branch and leaves IsThisFromInputChannel and the stored windows
            // as they were.
            if (WindowsPointer == null)
            {
                CurrentInputExtendedWindow = null;
                CurrentOutputExtendedWindow = null;
            }
            else
            {
                Type t = WindowsPointer.GetType();

                if (t == typeof(Etype_MainSurface.InputGainExtendedWnd))
                {
                    CurrentInputExtendedWindow = (Etype_MainSurface.InputGainExtendedWnd)WindowsPointer;
                    CurrentOutputExtendedWindow = null;
                    IsThisFromInputChannel = true;
                }
                else if (t == typeof(Etype_MainSurface.OutputTrimExtendedWnd))
                {
                    CurrentInputExtendedWindow = null;
                    CurrentOutputExtendedWindow = (Etype_MainSurface.OutputTrimExtendedWnd)WindowsPointer;
                    IsThisFromInputChannel = false;
                }
            }



            // The slide-in takes 300 ms, except on the first call, where the window has just been
            // created and is moved into place at once by a zero-length animation.
            double AnimationTime = 300;

            if (SocketAssignWnd == null)
            {
                AnimationTime = 0.0;
                CreateWindows();
            }


            // Showing makes the window visible, topmost and active before animating Top; since the
            // animation has only a target value, it starts from the current Top, the off-screen
            // position set by CreateWindows or the close event.
            if (ShowWindow)
            {
                SocketAssignWnd.Show();
                SocketAssignWnd.Topmost = true;
                SocketAssignWnd.Activate();

                SocketAssignWnd.IsShown = true;

                DoubleAnimation myAnimation = new DoubleAnimation(MainScreen.SocketAssinWindowsTop, TimeSpan.FromMilliseconds(AnimationTime));


                SocketAssignWnd.BeginAnimation(Window.TopProperty, myAnimation);
               


                // Back references let the window reach the device manager and this controller.
                SocketAssignWnd.MainSurfaceDm_Property = MyDm;
                SocketAssignWnd.SocketAssigner_Property = this;

                // Marks the OmniMicSelect, AmpInputSelect, DanteInputSelect and AuxInputSelect
                // tabs active on every show.
                SocketAssignWnd.ProcessRackActive(true, (ushort)TabMode.OmniMicSelect);
                SocketAssignWnd.ProcessRackActive(true, (ushort)TabMode.AmpInputSelect);
                SocketAssignWnd.ProcessRackActive(true, (ushort)TabMode.DanteInputSelect);
                SocketAssignWnd.ProcessRackActive(true, (ushort)TabMode.AuxInputSelect);

                SocketAssignWnd.SelectedPatch = CurrentChannelPatch;
    
                // CurentSocketType_Property changes only here and in CreateWindows, and must be
                // set before Process_RackSelection, which records the chosen tab and activates
                // rack assignments under this property rather than its SocketType argument.
                CurentSocketType_Property = SocketType;

                // Direction and remembered tab are looked up by SocketType; for example a socket
                // type whose value is 2 is treated as input and reopens
                // CurrentSocketAssignments[2], which is OmniMicSelect until changed.
                CurrentSocketIsInput_Property = SocketDirectionInput[(ushort)SocketType];
                CurrentSocketRackNo_Property = (ushort)CurrentSocketAssignments[(ushort)SocketType];

                // Reopens the remembered tab, letting the disable flags computed above override
                // it; IsStartup is passed as false.
                Process_RackSelection(SocketType, (ushort)CurrentSocketAssignments[(ushort)SocketType], CurrentSocketIsInput_Property, false, DisableLocalPatches, DisableMegaCommsPatches);

                // Only the input-gain object on the linked side has its channel idents cleared and
                // one ident set, using the remembered tab's numeric value.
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


                // Rebuilds the highlight for the stored channel through the direction-specific
                // method, now that the socket type and tab are final.
                if (IsThisFromInputChannel)
                { SelectedInputChannel(SelectedChannelNumber); }
                else
                { SelectedOutputChannel(SelectedChannelNumber); }

                SetAttachedToLeft(IsLinkedToLeft);

            }
            else
            {
                // Hiding reuses the close event, which needs SocketAssignWnd; CreateWindows above
                // has ensured it exists even when the first call is a hide.
                Process_EventVirtualSockPress(SocketAssignIds.CloseWindow_Event, 0, 0);
            }
        }

        /// <summary>
        /// Patch lookup tables indexed [numeric SocketSourceType, Is_A_InputSelected]: each Change
        /// table gives the id of the state variable that receives a new patch, each Status table
        /// the id whose value is compared with the pressed patch. This pair serves the left side of
        /// input channels and is cast to InputGainObj.InputGainSvIds.
        /// </summary>
        ushort[,] LeftPatchChangeLookup = new ushort[,]
        {
            { 0, 0 },
            { 14, 14 },
            { 15, 15 },
            { 18, 18 },
            { 16, 16 },
            { 0, 0 }
        };
        /// <summary>
        /// Left-side input status ids; rows 0 and 5 hold 0, as in the change table above.
        /// </summary>
        ushort[,] LeftPatchStatusLookup = new ushort[,]
        {
            { 0, 0 },
            { 67, 67 },
            { 68, 68 },
            { 70, 70 },
            { 69, 69 },
            { 0, 0 }
        };

        /// <summary>
        /// Right-side input change ids, used when IsLeftPartOfStereo is false on an input channel.
        /// </summary>
        ushort[,] RightPatchChangeLookup = new ushort[,]
        {
            { 0, 0 },
            { 40, 40 },
            { 41, 41 },
            { 44, 44 },
            { 42, 42 },
            { 0, 0 }
        };
        /// <summary>
        /// Right-side input status ids; its third row holds different values in its two columns, so
        /// the A and B selections read different ids there.
        /// </summary>
        ushort[,] RightPatchStatusLookup = new ushort[,]
        {
            { 0, 0 },
            { 100, 100 },
            { 101, 41 },
            { 103, 103 },
            { 42, 42 },
            { 0, 0 }
        };

        /// <summary>
        /// Output-channel tables, cast to BusInputTrimObj.InputTrimSvIds and read from
        /// inputTrimObjLeft or inputTrimObjRight; unlike the input tables, rows 0 and 1 hold 0
        /// here.
        /// </summary>
        ushort[,] OutputLeftPatchChangeLookup = new ushort[,]
        {
            { 0,0 },
            { 0,0 },
            { 11, 11 },
            { 9, 9 },
            { 10, 10 },
            { 8, 8 }
        };
        /// <summary>
        /// Left-side output status ids, compared with the pressed patch to detect a repeat press.
        /// </summary>
        ushort[,] OutputLeftPatchStatusLookup = new ushort[,]
        {
            { 0,0 },
            { 0,0 },
            { 25, 25 },
            { 23, 23 },
            { 24, 24 },
            { 22, 22 },
        };

        /// <summary>
        /// Right-side output change ids.
        /// </summary>
        ushort[,] OutputRightPatchChangeLookup = new ushort[,]
        {
            { 0,0 },
            { 0,0 },
            { 35, 35 },
            { 33, 33 },
            { 34, 34 },
            { 32, 32 }
        };
        /// <summary>
        /// Right-side output status ids.
        /// </summary>
        ushort[,] OutputRightPatchStatusLookup = new ushort[,]
        {
           { 0,0 },
           { 0,0 },
            { 48, 48 },
            { 46, 46 },
            { 47, 47 },
            { 45, 45 }
        };


        /// <summary>
        /// Maps a numeric TabMode to a RackMappingArray index for the 1:1 function; the 1:1 counts
        /// come from the entry chosen here while Process_RackSelection activates the entry its own
        /// switch chooses, so both mappings need to name the same rack for the counts to fit the
        /// active rack.
        /// </summary>
        ushort[] RevRackLookup = new ushort[] {
            0, 2, 3, 1, 4, 5, 6
        };



        /// <summary>
        /// Handles every window event: closing slides the window away and clears idents, RackSelect
        /// switches tab, DanDugan_Event and the aux function buttons run bulk operations after a
        /// confirmation dialog, and SocketDown_Event patches one socket or clears it on a repeat
        /// press.
        /// </summary>
        void Process_EventVirtualSockPress(SocketAssignIds EventID, ushort SocketNo, ushort Mode)
        {
            ushort PatchNumber = 0;
            Console.WriteLine("Process_EventVirtualSockPress");

            switch (EventID)
            {
                // Closing resets assign buttons and channel idents on whichever input-gain windows
                // and objects exist, then animates Top back off screen over 0.3 s; the window is
                // only moved, not hidden, and IsShown is cleared at once rather than when the
                // animation ends.
                case SocketAssignIds.CloseWindow_Event:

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

                    DoubleAnimation myAnimation = new DoubleAnimation(MainScreen.ExtendedIO_OffscreenTop, TimeSpan.FromSeconds(0.3));

                    SocketAssignWnd.BeginAnimation(Window.TopProperty, myAnimation);


                    SocketAssignWnd.IsShown = false;
                    break;


                // SocketNo carries the TabMode value of the chosen tab here; the socket type is
                // the one from the latest ShowSocketAssign call, IsInput is always true, and the
                // highlight is rebuilt with SelectedInputChannel whatever the channel direction.
                // Changing tab also turns DanDuganSelect off and sets its button style back to
                // BlueOff.
                case SocketAssignIds.RackSelect_Event:
                    Process_RackSelection(currentSocketType, SocketNo, true, false, DisableLocalPatches, DisableMegaCommsPatches);
                    SelectedInputChannel(SelectedChannelNumber);
                    SocketAssignWnd.Function_004.Style_Value = "BlueOff";
                    DanDuganSelect = false;
                    break;

                case SocketAssignIds.DanDugan_Event:
                    Console.WriteLine("DanDugan_Event");

                    // The dialog blocks in ShowDialog; only a Result of MessageBoxResult.OK
                    // proceeds.
                    MessageBoxWnd MyMessagBoxWnd4 = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                    MyMessagBoxWnd4.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Overwrite Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Yes);
                    MyMessagBoxWnd4.ShowDialog();

                    // The channel comes from MyDm.SocketAssignController, not from this object's
                    // own field.
                    ushort CurrentChannelNo = MyDm.SocketAssignController.SelectedChannelNumber;
                   
                    if (MyMessagBoxWnd4.Result == MessageBoxResult.OK)
                    {
                        // Sockets are taken in groups of eight: SocketNo 3 starts at patch index 8
                        // * 2 = 16, and CreateAssignmentsFromRacks is asked for 8 assignments from
                        // there. A SocketNo of 0 would wrap to 65528.
                        CurrentChannelPatch = (ushort)(8 * (SocketNo - 1));
                        MyDm.CreateAssignmentsFromRacks(CurrentChannelNo, 62, 8,
                            CurentSocketType_Property,
                            CurrentSelectedRack_Property,
                            IsThisFromInputChannel,
                            CurrentChannelPatch,
                            true);
                    }
                    
                    break;

                // Turns a one-based socket press into an absolute patch: a base chosen by
                // direction and rack tab plus SocketNo - 1. For example an input press of socket 5
                // on AmpInputSelect gives 203 + 4 = 207, and an output press of socket 5 on
                // DanteInputSelect gives 233 + 4 = 237. An unknown tab gives 0, which stays 0.
                case SocketAssignIds.SocketDown_Event:
                    Console.WriteLine("SocketDown_Event Socket No {0}", SocketNo);

                    if (CurrentSocketIsInput_Property)
                    {
                        switch (CurrentSelectedRack_Property)
                        {
                            case TabMode.OmniMicSelect:
                                PatchNumber = 129;
                                break;
                            case TabMode.AmpInputSelect:
                                PatchNumber = 203;
                                break;
                            case TabMode.MainInputSelect:
                                PatchNumber = 1;
                                break;
                            case TabMode.AesInputSelect:
                                PatchNumber = 65;
                                break;
                            case TabMode.DanteInputSelect:
                                PatchNumber = 235;
                                break;
                            case TabMode.AuxInputSelect:
                                PatchNumber = 1;
                                break;
                            default:
                            PatchNumber = 0;
                                break;
                        }
                    }
                    else
                    {
                        switch (CurrentSelectedRack_Property)
                        {
                            case TabMode.OmniMicSelect:
                                PatchNumber = 129;
                                break;
                            case TabMode.AmpInputSelect:
                                PatchNumber = 201;
                                break;
                            case TabMode.MainInputSelect:
                                PatchNumber = 1;
                                break;
                            case TabMode.AesInputSelect:
                                PatchNumber = 65;
                                break;
                            case TabMode.DanteInputSelect:
                                PatchNumber = 233;
                                break;
                            case TabMode.AuxInputSelect:
                                PatchNumber = 193;
                                break;
                            default:
                                PatchNumber = 0;
                                break;
                        }

                    }
                    // Aux input sockets do not map by a fixed offset, so the base chosen above is
                    // discarded and RevConvertAuxInputPatch maps the zero-based socket index; aux
                    // outputs add the index to 193 like the other tabs.
                    if (CurrentSelectedRack_Property == TabMode.AuxInputSelect)
                    {
                        if (CurrentSocketIsInput_Property)
                        {
                            PatchNumber = (ushort)RevConvertAuxInputPatch((ushort)(SocketNo - 1));
                        }
                        else
                        {
                            if (PatchNumber != 0)
                                PatchNumber = (ushort)(PatchNumber + (SocketNo - 1));
                        }
                    }
                    else
                    {
                        if (PatchNumber != 0)
                            PatchNumber = (ushort)(PatchNumber + (SocketNo - 1));
                    }


                    {
                        // The next block finds two state variables on the linked input-gain or
                        // input-trim object: ChangeSwitch receives the new patch and
                        // StatusCheckerSwitch holds the patch currently in place. Both lookups
                        // must find StateVarsSwitch16 objects for the casts that follow.
                        StateVars StatusCheckerSwitch;
                        StateVars ChangeSwitch;

                        //Is this for input channels
                        if (IsThisFromInputChannel)
                        {
                            //Is this for the left Side of the Stereo Channel
                            if (IsLeftPartOfStereo)
                            {
                                // IsLeftPartOfStereo picks the Left or Right table, and
                                // IsLinkedToLeft picks which object's SvMap is searched.
                                if (IsLinkedToLeft)
                                {
                                    MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                                else
                                {
                                    MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)LeftPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                            }
                            else //It is the right hand side of the stereo pair
                            {
                                if (IsLinkedToLeft)
                                {
                                    MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.InputGainLeft.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                                else
                                {
                                    MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.InputGainRight.SvMap.TryGetValue((InputGainObj.InputGainSvIds)RightPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                            }
                        }
                        else //it is an output
                        {
                            //Is this for the left Side of the Stereo Channel
                            if (IsLeftPartOfStereo)
                            {
                                if (IsLinkedToLeft)
                                {
                                    MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                                else
                                {
                                    MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputLeftPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                            }
                            else //It is the right hand side of the stereo pair
                            {
                                if (IsLinkedToLeft)
                                {
                                    MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.inputTrimObjLeft.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                                else
                                {
                                    MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchStatusLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out StatusCheckerSwitch);
                                    MyDm.inputTrimObjRight.SvMap.TryGetValue((BusInputTrimObj.InputTrimSvIds)OutputRightPatchChangeLookup[(ushort)CurentSocketType_Property, (ushort)Is_A_InputSelected], out ChangeSwitch);
                                }
                            }
                        }

                        // A press on the socket already patched is a toggle: when the status value
                        // equals the computed patch, PatchNumber becomes 0 so the write below
                        // clears it. For example status 207 and another press of socket 5 on
                        // AmpInputSelect writes 0.
                        if (CurrentSocketIsInput_Property)
                        {

                            Console.WriteLine("Real Input Patch {0}", (InputAudioPatch)PatchNumber);

                            if (((StateVarsSwitch16)StatusCheckerSwitch).Data == PatchNumber)
                            {
                                // For inputs the idents are refreshed with the matched patch
                                // before it is zeroed.
                                if (IsLinkedToLeft)
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm?.InputGainLeft?.SetChannelIdent((ushort)PatchNumber, false);  ;
                                }
                                else
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm?.InputGainRight?.SetChannelIdent((ushort)PatchNumber, false); ; 
                                }

                                PatchNumber = 0;  // Flag for reset...
                            }


                        }
                        else
                        {

                            // Outputs get the same repeat-press toggle without any ident changes.
                            Console.WriteLine("Real Output Patch {0}", (OutputAudioPatch)PatchNumber);

                            if (((StateVarsSwitch16)StatusCheckerSwitch).Data == PatchNumber)
                            {
                                PatchNumber = 0;  // Flag for reset...
                            }


                        }

                        // When PatchNumber is 0 after a toggle, this leaves CurrentChannelPatch as
                        // it was, since 0 lies in no block.
                        ShowSocketAssignExtracted(CurentSocketType_Property, PatchNumber);

                        // In Dan Dugan mode we need to directly paint the assignments
                        if ((CurentSocketType_Property == SocketSourceType.InsertSend) 
                            && (CurrentSelectedRack_Property == TabMode.DanteInputSelect)
                            && (DanDuganSelect == true))
                        {
                            Console.WriteLine("Dugan patch");

                            // In this mode the pressed socket is not written to ChangeSwitch; a
                            // single assignment is created from CurrentChannelPatch as just
                            // recomputed.
                            ushort DuganChannelNo = MyDm.SocketAssignController.SelectedChannelNumber;

                            MyDm.CreateAssignmentsFromRacks(DuganChannelNo, 1, 1,
                                CurentSocketType_Property,
                                CurrentSelectedRack_Property,
                                IsThisFromInputChannel,
                                CurrentChannelPatch,
                                true);
                            
                        }
                        else
                        {

                            ((StateVarsSwitch16)ChangeSwitch).Data = PatchNumber;;
                            // The window highlight follows the press directly, even when the write
                            // is a clear.
                            SocketAssignWnd.SelectedPatch = (ushort)(SocketNo - 1);
                            // Data is written before NotifySubscriber is called, so subscribers
                            // see the new patch.
                            ChangeSwitch.NotifySubscriber();

                            // Only the MainInputSelect and AesInputSelect tabs refresh channel
                            // idents after a write, using the absolute patch number.
                            if (CurrentSelectedRack_Property == TabMode.MainInputSelect)
                            {
                                if (IsLinkedToLeft)
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm.InputGainLeft.SetChannelIdent((ushort)PatchNumber, false);
                                }
                                else
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm.InputGainRight.SetChannelIdent((ushort)PatchNumber, false);
                                }
                            }
                        
                            else if (CurrentSelectedRack_Property == TabMode.AesInputSelect)
                            {
                                if (IsLinkedToLeft)
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm.InputGainLeft.SetChannelIdent((ushort)PatchNumber, false);
                                }
                                else
                                {
                                    MyDm?.InputGainLeft?.ClearAllChannelIdent(0);
                                    MyDm.InputGainRight.SetChannelIdent((ushort)PatchNumber, false);
                                }
                            }

                        }
                    }



                    break;


                // Function buttons: 1 clears the tab's assignments, 2 clears with true as the
                // final argument, 3 performs a 1:1 assignment and 4 toggles DanDuganSelect; other
                // numbers do nothing. Line_Mic and InsertReturn clear through
                // ClearAssignmentsFromRacks, the other types through ClearAssignmentsToRacks, and
                // nothingSelected does nothing.
                case SocketAssignIds.AuxFunctionDown_Event:
                    Console.WriteLine(String.Format("AuxFunctionDown_Event No {0}", SocketNo));
                    switch (SocketNo)
                    {
                        // The clear runs only after the dialog returns MessageBoxResult.OK.
                        case 1: //Clear Rack
                            MessageBoxWnd MyMessagBoxWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MyMessagBoxWnd.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Clear Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Yes);
                            MyMessagBoxWnd.ShowDialog();

                            if (MyMessagBoxWnd.Result == MessageBoxResult.OK)
                            {

                                switch (CurentSocketType_Property)
                                {
                                    case SocketSourceType.nothingSelected:
                                        break;

                                    case SocketSourceType.Line_Mic:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, false);
                                        break;

                                    case SocketSourceType.InsertReturn:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, false);
                                        break;

                                    case SocketSourceType.DirectOut:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, false);
                                        break;

                                    case SocketSourceType.Insert_InPut:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, false);
                                        break;

                                    case SocketSourceType.InsertSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, false);
                                        break;
                                }
                            }
                            break;

                        // Same as button 1 except that true is passed as the last argument of the
                        // clear call.
                        case 2: //Clear And Replace Rack

                            MessageBoxWnd MyMessagBoxWnd2 = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MyMessagBoxWnd2.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Clear Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Yes);
                            MyMessagBoxWnd2.ShowDialog();

                            if (MyMessagBoxWnd2.Result == MessageBoxResult.OK)
                            {
                                switch (CurentSocketType_Property)
                                {
                                    case SocketSourceType.nothingSelected:
                                        break;

                                    case SocketSourceType.Line_Mic:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;

                                    case SocketSourceType.InsertReturn:
                                        MyDm.ClearAssignmentsFromRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;

                                    case SocketSourceType.DirectOut:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;

                                    case SocketSourceType.Insert_InPut:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;

                                    case SocketSourceType.InsertSend:
                                        MyDm.ClearAssignmentsToRacks(CurrentSelectedRack_Property, IsThisFromInputChannel, true);
                                        break;
                                }
                            }
                            break;

                        // 1:1 fills from the current socket to the end of the rack: Count is the
                        // rack's maximum minus CurrentChannelPatch, using CurrentMaxInputs for
                        // Line_Mic and InsertReturn and CurrentMaxOutputs for the others. With a
                        // maximum of 64 and CurrentChannelPatch 10, 54 assignments are created
                        // starting at index 10; a CurrentChannelPatch above the maximum wraps
                        // Count in ushort.
                        case 3: //1:1 Assignment
                            Console.WriteLine("1:1 Assignment");

                            MessageBoxWnd MyMessagBoxWnd3 = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            MyMessagBoxWnd3.MessageBoxWind(Etype_MainSurface.App.ScreenIndex, "Are You Sure", "This Will Overwrite Current Assignments?", MessageBoxButton.YesNo, MessageBoxWnd.MessageType.Yes);
                            MyMessagBoxWnd3.ShowDialog();

                            // The channel number is read before the result is checked, but it is
                            // only used when the user confirms.
                            ushort AssignChannelNo = MyDm.SocketAssignController.SelectedChannelNumber;

                            ushort Count;
                            if (MyMessagBoxWnd3.Result == MessageBoxResult.OK)
                            {
                                switch (CurentSocketType_Property)
                                {
                                    case SocketSourceType.nothingSelected:
                                        break;

                                    case SocketSourceType.Line_Mic:
                                        Count = (ushort)(RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(AssignChannelNo, 
                                            RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs, Count,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch, false);

                                        break;

                                    case SocketSourceType.InsertReturn:
                                        Count = (ushort)(RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(AssignChannelNo,
                                           RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxInputs, Count,
                                           CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch, false);
                                        
                                        break;

                                    case SocketSourceType.DirectOut:
                                        Count = (ushort)(RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(AssignChannelNo,
                                            RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, Count,
                                            CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch, false);
                                        break;

                                    case SocketSourceType.Insert_InPut:
                                        Count = (ushort)(RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs - CurrentChannelPatch);
                                        MyDm.CreateAssignmentsFromRacks(AssignChannelNo,
                                           RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, Count,
                                           CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch, false);
                                        break;

                                    case SocketSourceType.InsertSend:

                                        Count = (ushort)(RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs - CurrentChannelPatch);

                                        MyDm.CreateAssignmentsFromRacks(AssignChannelNo,
                                           RackMappingArray[RevRackLookup[(ushort)CurrentSelectedRack_Property]].CurrentMaxOutputs, Count,
                                           CurentSocketType_Property, CurrentSelectedRack_Property, IsThisFromInputChannel, CurrentChannelPatch, false);
                                        break;
                                }

                            }
                            break;

                        // Toggles DanDuganSelect and mirrors it in Function_004's style;
                        // Process_RackSelection makes that button visible only on the
                        // DanteInputSelect tab for InsertSend.
                        case 4:
                            Console.WriteLine("Dan Dugan Mode");
                            if (DanDuganSelect == true)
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
                    break;
            }


        }

        /// <summary>
        /// Writes "Clear" plus the tab caption into the first text line of both Clear buttons for
        /// any chosen socket type, and empty text for nothingSelected. The ?. chain protects only
        /// the caption lookup; the label writes need SocketAssignWnd, which every caller in this
        /// class reaches only once the window exists.
        /// </summary>
        void UpdateCurrentRackFunctionLabels()
        {
            CurrentRackName = SocketAssignWnd?.GetRackTab((ushort)CurrentSelectedRack_Property)?.Displayed_String_Value;


            switch (CurentSocketType_Property)
            {
                case SocketSourceType.nothingSelected:

                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("");
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("");

                    break;
                case SocketSourceType.Line_Mic:

                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);

                    break;
                case SocketSourceType.InsertReturn:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case SocketSourceType.DirectOut:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case SocketSourceType.Insert_InPut:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
                case SocketSourceType.InsertSend:
                    SocketAssignWnd.Function_001.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    SocketAssignWnd.Function_002.DisplayTextA.Text = string.Format("Clear {0}", CurrentRackName);
                    break;
            }


        }


        /// <summary>
        /// Switches to a rack tab: it deactivates every rack map, applies the double-patch flags,
        /// which can override the requested tab, remembers the result for the current socket type,
        /// tells the window, refreshes the labels and activates the single matching rack map.
        /// </summary>
        void Process_RackSelection(SocketSourceType SocketType, ushort RackNumber, bool IsInput, bool IsStartup, 
            bool RemoveLocalPatches = false,  bool RemoveMegacommsPatches = false)
        {
            CurrentSelectedRack_Property = (TabMode)RackNumber;

            // All six are deactivated first, so at most one rack map is active after the switch
            // below.
            RackMappingArray[0].DeActivateAssignments();
            RackMappingArray[1].DeActivateAssignments();
            RackMappingArray[2].DeActivateAssignments();
            RackMappingArray[3].DeActivateAssignments();
            RackMappingArray[4].DeActivateAssignments();
            RackMappingArray[5].DeActivateAssignments();

            // LOCAL IO 
            if (RemoveLocalPatches)
            {
                // With local patches removed, RackType_000, 003, 004 and 005 get Visible
                // availability but are disabled, and the selection is forced to MainInputSelect,
                // or to AesInputSelect when the requested number is 2.
                SocketAssignWnd.RackType_000.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_003.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_004.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_005.Availability_Value = Visibility.Visible;

                SocketAssignWnd.RackType_000.IsEnabled = false;
                SocketAssignWnd.RackType_003.IsEnabled = false;
                SocketAssignWnd.RackType_004.IsEnabled = false;
                SocketAssignWnd.RackType_005.IsEnabled = false;

                if (RackNumber == 1)
                    CurrentSelectedRack_Property = TabMode.MainInputSelect;
                else if (RackNumber == 2)
                    CurrentSelectedRack_Property = TabMode.AesInputSelect;
                else 
                    CurrentSelectedRack_Property = TabMode.MainInputSelect;

            }
            else
            {
                // Otherwise those four controls get Collapsed availability and are enabled again,
                // undoing any earlier disable.
                SocketAssignWnd.RackType_000.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_003.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_004.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_005.Availability_Value = Visibility.Collapsed;

                SocketAssignWnd.RackType_000.IsEnabled = true;
                SocketAssignWnd.RackType_003.IsEnabled = true;
                SocketAssignWnd.RackType_004.IsEnabled = true;
                SocketAssignWnd.RackType_005.IsEnabled = true;
            }

            // MEGACOMMS RACKS

            if (RemoveMegacommsPatches)
            {
                // With MegaComms patches removed, RackType_001 and 002 get Visible availability
                // but are disabled, and requests 0, 3, 4 and 5 map to OmniMicSelect,
                // AmpInputSelect, DanteInputSelect and AuxInputSelect, any other to OmniMicSelect.
                // TestForDoublePatch never sets both flags, so only one override applies.
                SocketAssignWnd.RackType_001.Availability_Value = Visibility.Visible;
                SocketAssignWnd.RackType_002.Availability_Value = Visibility.Visible;

                SocketAssignWnd.RackType_001.IsEnabled = false;
                SocketAssignWnd.RackType_002.IsEnabled = false;

                switch (RackNumber)
                {
                    case 0:
                        CurrentSelectedRack_Property = TabMode.OmniMicSelect;
                        break;

                    case 3:
                        CurrentSelectedRack_Property = TabMode.AmpInputSelect;
                        break;

                    case 4:
                        CurrentSelectedRack_Property = TabMode.DanteInputSelect;
                        break;

                    case 5:
                        CurrentSelectedRack_Property = TabMode.AuxInputSelect;
                        break;

                    default:
                        CurrentSelectedRack_Property = TabMode.OmniMicSelect;
                        break;

                }
            }
            else
            {
                SocketAssignWnd.RackType_001.Availability_Value = Visibility.Collapsed;
                SocketAssignWnd.RackType_002.Availability_Value = Visibility.Collapsed;

                SocketAssignWnd.RackType_001.IsEnabled = true;
                SocketAssignWnd.RackType_002.IsEnabled = true;

            }

            // Stored under CurentSocketType_Property rather than the SocketType argument;
            // ShowSocketAssign's show branch sets the property to SocketType just before calling
            // here.
            CurrentSocketAssignments[(ushort)CurentSocketType_Property] = CurrentSelectedRack_Property;

            // Tells the window which tab to show for the input or output direction.
            SocketAssignWnd.SelectMode(CurrentSocketAssignments[(ushort)CurentSocketType_Property], IsInput);
            UpdateCurrentRackFunctionLabels();

            // Each tab activates its rack map with the current socket type and shows Function_003;
            // the DanDuganSelects group and Function_004 are collapsed except on DanteInputSelect
            // for InsertSend.
            switch (CurrentSelectedRack_Property)
            {
                // MAIN DAW IO
                case TabMode.MainInputSelect:

                    RackMappingArray[2].ActivateAssignments(CurentSocketType_Property);


                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;

                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;

                    break;

                case TabMode.OmniMicSelect:

                    RackMappingArray[0].ActivateAssignments(CurentSocketType_Property);

                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;

                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;



                    break;

                case TabMode.AesInputSelect:

                    RackMappingArray[3].ActivateAssignments(CurentSocketType_Property);

                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;

                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;

                    break;

                // POWER AMP
                case TabMode.AmpInputSelect:
                    RackMappingArray[1].ActivateAssignments(CurentSocketType_Property);


                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;

                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;

                    break;

                // DANTE
                case TabMode.DanteInputSelect:
                    RackMappingArray[4].ActivateAssignments(CurentSocketType_Property);

                    SocketAssignWnd.Function_003.Visibility = Visibility.Visible;

                    // This test uses the SocketType argument, which RackSelect_Event supplies from
                    // currentSocketType.
                    if (SocketType == SocketSourceType.InsertSend)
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



                case TabMode.AuxInputSelect:
                    // On AuxInputSelect Function_003 is set to Hidden rather than Collapsed, so it
                    // keeps its layout space while invisible.
                    RackMappingArray[5].ActivateAssignments(CurentSocketType_Property);

                    // AUX RACKS NO CLONE.

                    SocketAssignWnd.Function_003.Visibility = Visibility.Hidden;

                    SocketAssignWnd.DanDuganSelects.Visibility = Visibility.Collapsed;
                    SocketAssignWnd.Function_004.Visibility = Visibility.Collapsed;

                    break;


            }

        }

        /// <summary>
        /// Last rack-type byte received for each rack, 255 until the first message arrives.
        /// </summary>
        byte CurrentRack1Present = 255;
        byte CurrentRack2Present = 255;

        /// <summary>
        /// Runs after a DataMsg updates RackType1: it stores the raw value, then renames the
        /// window's tab 1 after the rack type and marks it active, or marks it inactive for
        /// NoRackPresent. Values outside the listed cases, and any message arriving before the
        /// window exists, change nothing on screen.
        /// </summary>
        private void Rack1Present_Function(StateVariableIDs.SocketAssignSvIDs SvId)
        {

            CurrentRack1Present = RackType1.Data;

            // Data is a byte cast to eMegCommsRackTypes, so each case compares the numeric value
            // sent in the message.
            switch ((eMegCommsRackTypes)RackType1.Data)
            {
                case eMegCommsRackTypes.Rack_032x016:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("32x16 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.Rack_040x016:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("40x16 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.Rack_MADI:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("MADI 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.Rack_064x048:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("64x48 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.Rack_AES:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("AES 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.Rack_Dante:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Dante 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;

                case eMegCommsRackTypes.NoRackPresent:
                    if (SocketAssignWnd != null)
                    {
                        Console.WriteLine("Rack 1 NOT Present");

                        SocketAssignWnd.ProcessRackActive(false, 1);
                    }
                    break;

                case eMegCommsRackTypes.CustomRack:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Custom 1", 1);
                        SocketAssignWnd.ProcessRackActive(true, 1);
                    }
                    break;
            }

        }

        /// <summary>
        /// Same handling for RackType2 and tab 2, with every tab name ending in 2.
        /// </summary>
        private void Rack2Present_Function(StateVariableIDs.SocketAssignSvIDs SvId)
        {
            CurrentRack2Present = RackType2.Data;

            switch ((eMegCommsRackTypes)RackType2.Data)
            {
                case eMegCommsRackTypes.Rack_032x016:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("32x16 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.Rack_040x016:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("40x16 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.Rack_MADI:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("MADI 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.Rack_064x048:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("64x48 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.Rack_AES:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("AES 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.Rack_Dante:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Dante 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;

                case eMegCommsRackTypes.NoRackPresent:
                    if (SocketAssignWnd != null)
                    {
                        Console.WriteLine("Rack 2 NOT Present");

                        SocketAssignWnd.ProcessRackActive(false, 2);
                    }
                    break;

                case eMegCommsRackTypes.CustomRack:
                    if (SocketAssignWnd != null)
                    {
                        SocketAssignWnd.ProcessRackName("Custom 2", 2);
                        SocketAssignWnd.ProcessRackActive(true, 2);
                    }
                    break;
            }

        }
    }
}
