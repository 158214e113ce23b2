/*
 * Mirrors one audio rack's socket state as a set of state variables (SVs) and passes their changes
 * on to a socket-assignment window. SetupRackType must run first. It sizes the per-socket name and
 * assignment SVs from the rack type and registers the SVs and their handlers in SvMap and
 * SvFunctionMap. ActivateAssignments then builds an AssignmentSet that binds rack-side numbers to
 * a subset of those IDs, chosen by socket source type. Incoming messages reach EntryPointMessage,
 * which decodes each one into the matching SV and, for DataMsg, calls that ID's handler. Each
 * handler reads the SV back and pushes it to SocketAssignWindows when a window is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MelriRa;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;




namespace Galritra.Objects

{
    /// <summary>
    /// Until SetupRackType has run, both maps are empty, so message lookups and getSV find nothing.
    /// </summary>
    public class RackMapObj : SurfaceObject
    {
        #region delegates
        /// <summary>
        /// Signature of every SvFunctionMap entry. The handler receives the ID it was looked up by,
        /// so one method can serve a whole range of IDs and work out the socket from the offset.
        /// </summary>
        public delegate void CommandHandler(RackMapperSvIDs SvID);
        #endregion

        #region Class Variables
        /// <summary>
        /// The constructor's DeviceManager cast to the main-surface type; the explicit cast throws
        /// InvalidCastException for any other manager type. It owns the AssignmentSet built in
        /// ActivateAssignments.
        /// </summary>
        private Etype_MainSurface.MainSurfaceDm MyDm;
        /// <summary>
        /// Null until ActivateAssignments runs. Each call replaces it, so DeActivateAssignments
        /// only reaches the most recently built set.
        /// </summary>
        private AssignmentSet AssSetSRM;

        #endregion

        #region Dictionaries
        /// <summary>
        /// Lookup from ID to SV object, filled by SetupRackType. EntryPointMessage decodes into
        /// these objects, getSV returns them and the handlers read them back.
        /// </summary>
        public Dictionary<RackMapperSvIDs, StateVars> SvMap = new Dictionary<RackMapperSvIDs, StateVars>(); //Create Empty Dictionary that will contain all the StateVars
        /// <summary>
        /// Callbacks run after a DataMsg has been decoded. An ID with no entry here still has its
        /// SV updated, but nothing else happens.
        /// </summary>
        public Dictionary<RackMapperSvIDs, CommandHandler> SvFunctionMap = new Dictionary<RackMapperSvIDs, CommandHandler>(); //Create Empty Dictionary that will contain the command handlers for the StateVars
        #endregion

        #region Persistant SVs
        /// <summary>
        /// Block SVs for the active, used and available socket arrays in each direction. Each
        /// starts as a single zero byte, and the handlers pass their Data to the window unchanged.
        /// They are registered under fixed IDs whatever the rack type.
        /// </summary>
        private readonly StateVarsBlock ActiveInputArraySv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        private readonly StateVarsBlock ActiveOutputArraySv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        private readonly StateVarsBlock InputSocketUsedArraySv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        private readonly StateVarsBlock OutputSocketUsedArraySv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        private readonly StateVarsBlock InputSocketAvailableSv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        private readonly StateVarsBlock OutputSocketAvailableSv = new StateVarsBlock(new byte[] { Convert.ToByte(0) }, false, false);
        #endregion

        #region Dynamic SVs
        #region Assigned To Mixer SVs
        /// <summary>
        /// Running ID cursors for SetupRackType. Each starts at the socket-1 ID and advances by one
        /// per registered socket, so zero-based socket n lands at the first ID plus n. They are
        /// never reset and end one past the last socket.
        /// </summary>
        private RackMapperSvIDs AssignedOutputsSvIndex = RackMapperSvIDs.AssignedOutputs_1;
        /// <summary>
        /// Per-socket switch SVs, allocated in SetupRackType with one entry per socket and starting
        /// at Switch_OFF.
        /// </summary>
        private StateVarsSwitch[] OpAssignedToMixerArraySv;
        private StateVarsSwitch[] IpAssignedToMixerArraySv;
        #endregion

        #region Out Socket Names SVs
        /// <summary>
        /// Cursors for the custom-name IDs, advanced the same way as AssignedOutputsSvIndex.
        /// </summary>
        private RackMapperSvIDs InputsNamesSvIndex = RackMapperSvIDs.VirtNameIp_1;
        private RackMapperSvIDs OutputsNamesSvIndex = RackMapperSvIDs.VirtNameOp_1;
        /// <summary>
        /// Editable per-socket names, initialised to "Out n" or "In n" with n counting from 1.
        /// </summary>
        private StateVarsString[] OpRackCustomNamesArraySv;
        private StateVarsString[] IpRackCustomNamesArraySv;
        #endregion

        #region Out Socket Real Names SVs
        private RackMapperSvIDs InputsRealNamesSvIndex = RackMapperSvIDs.RealNameIp_1;
        private RackMapperSvIDs OutputsRealNamesSvIndex = RackMapperSvIDs.RealNameOp_1;
        /// <summary>
        /// A second set of per-socket names under the RealName IDs, starting with the same defaults
        /// as the custom names.
        /// </summary>
        private StateVarsString[] OpRackRealNamesArraySv;
        private StateVarsString[] IpRackRealNamesArraySv;
        #endregion
        #endregion

        #region PRopG's
        /// <summary>
        /// Socket counts fixed by SetupRackType from the rack type. They size the per-socket arrays
        /// and bound the per-socket loops in ActivateAssignments.
        /// </summary>
        public ushort MaxInputs { get; set; }
        public ushort MaxOutputs { get; set; }

        /// <summary>
        /// These start equal to the maximums. For RackStudioIo and RackHotSurfaceStudio, the
        /// active-array handlers recount them from the active blocks.
        /// </summary>
        public ushort CurrentMaxInputs { get; set; }
        public ushort CurrentMaxOutputs { get; set; }


        /// <summary>
        /// Stays None until SetupRackType records the type.
        /// </summary>
        public BaseObject.e_I_O_Racks RackType { get; set; } = BaseObject.e_I_O_Racks.None;
        #endregion

        #region EventHandlers
        /// <summary>
        /// Callback shape for socket-mapper events. The property is settable, so assigning it
        /// replaces the subscriber the constructor attached.
        /// </summary>
        public delegate void VirtualSocketCallback(Galritra.Objects.BaseObject.SocketMapperEventIds EventID, ushort SocketNo);
        public VirtualSocketCallback VirtualSocketEventHandler { get; set; }
        #endregion

        #region SocketAssingWindows
        /// <summary>
        /// Receives the output of every SV handler. While it is null, incoming values are still
        /// stored in their SVs but nothing is forwarded.
        /// </summary>
        public Etype_MainSurface.SocketAssignWindow SocketAssignWindows { get; set; }

        #endregion


        #region Class Functions

        /// <summary>
        /// Only wires up the manager and the event handler. The rack-specific SVs do not exist
        /// until SetupRackType is called.
        /// </summary>
        public RackMapObj(DeviceManager dm)
            : base(dm)
        {
            MyDm = (Etype_MainSurface.MainSurfaceDm)dm;

            // Adding to the initially null delegate property leaves Process_EventVirtualSockPress
            // as its only subscriber.
            VirtualSocketEventHandler += new VirtualSocketCallback(Process_EventVirtualSockPress);

            SocketAssignWindows = null;
        }

        /// <summary>
        /// Eight slot-name SVs per direction. ActivateAssignments repeats this count as a literal
        /// loop bound of 8, so the two must change together.
        /// </summary>
        private readonly StateVarsString[] InputSlotNameSv = new StateVarsString[8];
        private readonly StateVarsString[] OutputSlotNameSv = new StateVarsString[8];
        /// <summary>
        /// Rack name passed to every AddAssignment call. It stays null if SetupRackType never ran
        /// or was given a type with no case.
        /// </summary>
        private string AudioRackname;

        /// <summary>
        /// Sizes and registers everything for one rack type. Dictionary.Add throws
        /// ArgumentException on a key that is already present, so this must run once per object: a
        /// second call throws when it reaches an ID the first call registered.
        /// </summary>
        public void SetupRackType(BaseObject.e_I_O_Racks type)
        {
            // RackControllerNames is indexed by the enum's integer value, so the enum order and
            // that name list must stay aligned.
            Console.WriteLine("Rack type == {0}", RackControllerNames[(int)type]);
            RackType = type;

            // A type with no case here, such as None, leaves the maximums unchanged (0 on a fresh
            // object). The socket loops below then add nothing, and only the fixed array SVs and
            // the slot-name SVs are registered.
            switch (type)
            {
                case BaseObject.e_I_O_Racks.RackStandard:
                    {
                        // RackStandard has 56 sockets each way, MixRem32 has 32, and the three
                        // studio-style types below have 64 each.
                        MaxInputs = 56;
                        MaxOutputs = 56;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.RackStandard];
                        break;
                    }
                case BaseObject.e_I_O_Racks.MixRem32:
                    {
                        MaxInputs = 32;
                        MaxOutputs = 32;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.MixRem32];
                        break;
                    }
                case BaseObject.e_I_O_Racks.StudioIo64:
                    {
                        MaxInputs = 64;
                        MaxOutputs = 64;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.StudioIo64];
                        break;
                    }
                case BaseObject.e_I_O_Racks.RackStudioIo:
                    {
                        MaxInputs = 64;
                        MaxOutputs = 64;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.RackStudioIo];
                        break;
                    }
                case BaseObject.e_I_O_Racks.RackHotSurfaceStudio:
                    {
                        MaxInputs = 64;
                        MaxOutputs = 64;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.RackHotSurfaceStudio];
                        break;
                    }
                case BaseObject.e_I_O_Racks.Aux_Rack:
                    {
                        // Aux rack sizes come from the base class's AuxRackMaxInput and
                        // AuxRackMaxOutput, narrowed to ushort.
                        MaxInputs = (ushort)AuxRackMaxInput;
                        MaxOutputs = (ushort)AuxRackMaxOutput;
                        CurrentMaxInputs = MaxInputs;
                        CurrentMaxOutputs = MaxOutputs;
                        AudioRackname = RackControllerNames[(int)e_I_O_Racks.Aux_Rack];
                        break;
                    }
            }


            // Arrays are allocated at the sizes just chosen; any earlier arrays are replaced.
            OpAssignedToMixerArraySv = new StateVarsSwitch[MaxOutputs];
            OpRackCustomNamesArraySv = new StateVarsString[MaxOutputs];
            OpRackRealNamesArraySv = new StateVarsString[MaxOutputs];

            IpAssignedToMixerArraySv = new StateVarsSwitch[MaxInputs];
            IpRackCustomNamesArraySv = new StateVarsString[MaxInputs];
            IpRackRealNamesArraySv = new StateVarsString[MaxInputs];

            // Each pass registers output socket SockNo under three IDs. For example, SockNo 2 gets
            // AssignedOutputs_1+2, VirtNameOp_1+2 and RealNameOp_1+2, the same offsets the
            // handlers subtract back out. The handler entries are added before the post-increments
            // below, so each handler shares its SV's key.
            for (ushort SockNo = 0; SockNo < MaxOutputs; SockNo++)
            {
                OpAssignedToMixerArraySv[SockNo] = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
                // Display names are 1-based: SockNo 0 becomes "Out 1".
                OpRackCustomNamesArraySv[SockNo] = new StateVarsString("Out " + (SockNo + 1).ToString(), false, false);
                OpRackRealNamesArraySv[SockNo] = new StateVarsString("Out " + (SockNo + 1).ToString(), false, false);

                SvFunctionMap.Add(OutputsNamesSvIndex, processCustomOP_Names);
                SvFunctionMap.Add(OutputsRealNamesSvIndex, processRealOP_Names);
                // Every AssignedOutputs ID is handled by processOP_Assignments, which ignores the
                // ID and re-sends the whole used/available output pair.
                SvFunctionMap.Add(AssignedOutputsSvIndex, processOP_Assignments);

                SvMap.Add(AssignedOutputsSvIndex++, OpAssignedToMixerArraySv[SockNo]);
                SvMap.Add(OutputsNamesSvIndex++, OpRackCustomNamesArraySv[SockNo]);
                SvMap.Add(OutputsRealNamesSvIndex++, OpRackRealNamesArraySv[SockNo]);
            }

            // Inputs follow the same scheme: SockNo n gets VirtNameIp_1+n and RealNameIp_1+n.
            for (ushort SockNo = 0; SockNo < MaxInputs; SockNo++)
            {
                IpAssignedToMixerArraySv[SockNo] = new StateVarsSwitch(BaseObject.Switch_OFF, false, false);
                IpRackCustomNamesArraySv[SockNo] = new StateVarsString("In " + (SockNo + 1).ToString(), false, false);
                IpRackRealNamesArraySv[SockNo] = new StateVarsString("In " + (SockNo + 1).ToString(), false, false);

                SvFunctionMap.Add(InputsNamesSvIndex, processCustomIP_Names);
                SvFunctionMap.Add(InputsRealNamesSvIndex, processRealIP_Names);

                SvMap.Add(InputsNamesSvIndex++, IpRackCustomNamesArraySv[SockNo]);
                SvMap.Add(InputsRealNamesSvIndex++, IpRackRealNamesArraySv[SockNo]);
            }

            // These six array SVs use fixed IDs that do not depend on the rack's size.
            SvMap.Add(RackMapperSvIDs.ActiveInputArray, ActiveInputArraySv); //Add our SV to the SV dictionary
            SvMap.Add(RackMapperSvIDs.ActiveOutputArray, ActiveOutputArraySv); //Add our SV to the SV dictionary

            SvMap.Add(RackMapperSvIDs.InputSocketUsedArray, InputSocketUsedArraySv); //Add our SV to the SV dictionary
            SvMap.Add(RackMapperSvIDs.OutputSocketUsedArray, OutputSocketUsedArraySv); //Add our SV to the SV dictionary

            SvMap.Add(RackMapperSvIDs.InputSocketAvailable, InputSocketAvailableSv); //Add our SV to the SV dictionary
            SvMap.Add(RackMapperSvIDs.OutputSocketAvailable, OutputSocketAvailableSv); //Add our SV to the SV dictionary


            SvFunctionMap.Add(RackMapperSvIDs.ActiveInputArray, (processIP_ActiveArray));
            SvFunctionMap.Add(RackMapperSvIDs.ActiveOutputArray, (processOP_ActiveArray));

            // In each direction, the Used and Available IDs trigger handlers that forward the same
            // pair of blocks. The window therefore gets the latest of both, whichever one changed.
            SvFunctionMap.Add(RackMapperSvIDs.InputSocketUsedArray, (processIP_Assignments));
            SvFunctionMap.Add(RackMapperSvIDs.OutputSocketUsedArray, (processOP_Assignments));

            SvFunctionMap.Add(RackMapperSvIDs.InputSocketAvailable, (processIP_Availability));
            SvFunctionMap.Add(RackMapperSvIDs.OutputSocketAvailable, (processOP_Availability));

            // Slot IDs are IpSlotName1 + Index, so slots 1 to 8 sit at IpSlotName1 through
            // IpSlotName1+7 and start as "xxxxx 1" through "xxxxx 8".
            for (ushort Index = 0; Index < InputSlotNameSv.Length; Index++)
            {
                InputSlotNameSv[Index] = new StateVarsString("xxxxx " + (Index + 1).ToString(), false, false);
                SvMap.Add((RackMapperSvIDs)(RackMapperSvIDs.IpSlotName1 + Index), InputSlotNameSv[Index]);
                SvFunctionMap.Add((RackMapperSvIDs)(RackMapperSvIDs.IpSlotName1 + Index), process_IpSlotName);
            }

            // Output slots use OpSlotName1 + Index in the same way.
            for (ushort Index = 0; Index < OutputSlotNameSv.Length; Index++)
            {
                OutputSlotNameSv[Index] = new StateVarsString("xxxxx " + (Index + 1).ToString(), false, false);
                SvMap.Add((RackMapperSvIDs)(RackMapperSvIDs.OpSlotName1 + Index), OutputSlotNameSv[Index]);
                SvFunctionMap.Add((RackMapperSvIDs)(RackMapperSvIDs.OpSlotName1 + Index), process_OpSlotName);
            }

            // This runs last so that every SV added above, fixed or per-socket, gets this object
            // as its Parent.
            foreach (KeyValuePair<RackMapperSvIDs, StateVars> item in SvMap)
            {
                StateVars sv = (StateVars)item.Value;
                sv.Parent = this;
            }

        }   // void SetupRackType(BaseObject.e_I_O_Racks type)

        /// <summary>
        /// Builds and starts a new AssignmentSet that pairs rack-side numbers with this object's SV
        /// IDs for one direction. It relies on SetupRackType for AudioRackname and the socket
        /// counts. Console_32Fader, Rack_32Fader and RackPlayer_Strip bind the output-side SVs;
        /// Weldon_Small and Rack_Strip bind the input side. Any other type still creates and
        /// activates a set, but one with no assignments.
        /// </summary>
        public void ActivateAssignments(BaseObject.SocketSourceType SocketType)
        {
            AssSetSRM = new AssignmentSet("Socket Remapper", MyDm);

            switch (SocketType)
            {
                case BaseObject.SocketSourceType.Console_32Fader:
                    {
                        // Output bindings pair 5, 7 and 9 with the active, used and available
                        // output arrays. As in every call here, the same SV ID is passed twice.
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 5, (ushort)RackMapperSvIDs.ActiveOutputArray, (ushort)RackMapperSvIDs.ActiveOutputArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 7, (ushort)RackMapperSvIDs.OutputSocketUsedArray, (ushort)RackMapperSvIDs.OutputSocketUsedArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 9, (ushort)RackMapperSvIDs.OutputSocketAvailable, (ushort)RackMapperSvIDs.OutputSocketAvailable);

                        // Output slots 1 to 8 pair with numbers 18 to 25.
                        for (ushort Index = 0; Index < 8; Index++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(18 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index));
                        }

                        // Per-socket numbers start at 282 for custom names and 410 for real names.
                        // For a 64-output rack they span 282–345 and 410–473, stopping just below
                        // the input starts of 346 and 474.
                        for (ushort SockNo = 0; SockNo < MaxOutputs; SockNo++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(282 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo));
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(410 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo));
                        }
                        break;
                    }

                case BaseObject.SocketSourceType.Weldon_Small:
                    {
                        // Input bindings use 4, 6 and 8 for the three input arrays and 10 to 17
                        // for the slots, mirroring the output case.
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 4, (ushort)RackMapperSvIDs.ActiveInputArray, (ushort)RackMapperSvIDs.ActiveInputArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 6, (ushort)RackMapperSvIDs.InputSocketUsedArray, (ushort)RackMapperSvIDs.InputSocketUsedArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 8, (ushort)RackMapperSvIDs.InputSocketAvailable, (ushort)RackMapperSvIDs.InputSocketAvailable);

                        for (ushort Index = 0; Index < 8; Index++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(10 + Index), (ushort)(RackMapperSvIDs.IpSlotName1 + Index), (ushort)(RackMapperSvIDs.IpSlotName1 + Index));
                        }

                        // Input socket names start at 346 and 474; with 64 inputs they reach 409
                        // and 537.
                        for (ushort SockNo = 0; SockNo < MaxInputs; SockNo++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(346 + SockNo), (ushort)(RackMapperSvIDs.VirtNameIp_1 + SockNo), (ushort)(RackMapperSvIDs.VirtNameIp_1 + SockNo));
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(474 + SockNo), (ushort)(RackMapperSvIDs.RealNameIp_1 + SockNo), (ushort)(RackMapperSvIDs.RealNameIp_1 + SockNo));
                        }
                        break;
                    }

                // The same bindings as Console_32Fader.
                case BaseObject.SocketSourceType.Rack_32Fader:
                    {
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 5, (ushort)RackMapperSvIDs.ActiveOutputArray, (ushort)RackMapperSvIDs.ActiveOutputArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 7, (ushort)RackMapperSvIDs.OutputSocketUsedArray, (ushort)RackMapperSvIDs.OutputSocketUsedArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 9, (ushort)RackMapperSvIDs.OutputSocketAvailable, (ushort)RackMapperSvIDs.OutputSocketAvailable);

                        for (ushort Index = 0; Index < 8; Index++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(18 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index));
                        }

                        for (ushort SockNo = 0; SockNo < MaxOutputs; SockNo++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(282 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo));
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(410 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo));
                        }
                        break;
                    }

                // The same bindings as Weldon_Small.
                case BaseObject.SocketSourceType.Rack_Strip:
                    {
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 4, (ushort)RackMapperSvIDs.ActiveInputArray, (ushort)RackMapperSvIDs.ActiveInputArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 6, (ushort)RackMapperSvIDs.InputSocketUsedArray, (ushort)RackMapperSvIDs.InputSocketUsedArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 8, (ushort)RackMapperSvIDs.InputSocketAvailable, (ushort)RackMapperSvIDs.InputSocketAvailable);

                        for (ushort Index = 0; Index < 8; Index++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(10 + Index), (ushort)(RackMapperSvIDs.IpSlotName1 + Index), (ushort)(RackMapperSvIDs.IpSlotName1 + Index));
                        }

                        for (ushort SockNo = 0; SockNo < MaxInputs; SockNo++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(346 + SockNo), (ushort)(RackMapperSvIDs.VirtNameIp_1 + SockNo), (ushort)(RackMapperSvIDs.VirtNameIp_1 + SockNo));
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(474 + SockNo), (ushort)(RackMapperSvIDs.RealNameIp_1 + SockNo), (ushort)(RackMapperSvIDs.RealNameIp_1 + SockNo));
                        }
                        break;
                    }

                // The same bindings as Console_32Fader.
                case BaseObject.SocketSourceType.RackPlayer_Strip:
                    {
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 5, (ushort)RackMapperSvIDs.ActiveOutputArray, (ushort)RackMapperSvIDs.ActiveOutputArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 7, (ushort)RackMapperSvIDs.OutputSocketUsedArray, (ushort)RackMapperSvIDs.OutputSocketUsedArray);
                        AssSetSRM.AddAssignment(this.Name, AudioRackname, 9, (ushort)RackMapperSvIDs.OutputSocketAvailable, (ushort)RackMapperSvIDs.OutputSocketAvailable);

                        for (ushort Index = 0; Index < 8; Index++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(18 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index), (ushort)(RackMapperSvIDs.OpSlotName1 + Index));
                        }

                        for (ushort SockNo = 0; SockNo < MaxOutputs; SockNo++)
                        {
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(282 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.VirtNameOp_1 + SockNo));
                            AssSetSRM.AddAssignment(this.Name, AudioRackname, (ushort)(410 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo), (ushort)(RackMapperSvIDs.RealNameOp_1 + SockNo));
                        }
                        break;
                    }
            }

            //Start it all up!!
            if (AssSetSRM != null)
                AssSetSRM.ActivateSet();

        }   // void ActivateAssignments(BaseObject.SocketSourceType SocketType)

        /// <summary>
        /// Stops only the set built by the latest ActivateAssignments call. It does nothing before
        /// any activation.
        /// </summary>
        public void DeActivateAssignments()
        {
            if (AssSetSRM != null)
                AssSetSRM.DeActivateSet();
        }

        /// <summary>
        /// Routes a message by type. DataMsg is decoded into its SV and then handled, DataFloatMsg
        /// is decoded with no handler, and anything else goes to the base class. The return value
        /// is 0 on every path, the base call's result is discarded and exceptions are caught here.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                        {
                            // The message's parameter ID is reinterpreted as a RackMapperSvIDs
                            // value. An ID with no entry leaves temp null, and that null is still
                            // passed to DecodeMessage.
                            RackMapperSvIDs sv = (RackMapperSvIDs)message.SvParamID; //Create the SvParamID above as our current ProcSV, to be compared to
                            StateVars temp;
                            SvMap.TryGetValue(sv, out temp); // Grab the current sv 
                            DecodeMessage(message, temp); //Decode the information from the message, and be able to know what to do with the corrosponding currentSV
                            //Take action on the command message!


                            //now IF there is a delegate for this sv, then we get it and call it
                            CommandHandler mCallCommand;
                            // The handler runs only after decoding, so it reads the new value; for
                            // an ID with no handler, the value is stored and nothing else happens.
                            SvFunctionMap.TryGetValue(sv, out mCallCommand);              //get our function for that SV..from the dictionary
                            if (mCallCommand != null)
                            {
                                mCallCommand((RackMapperSvIDs)sv);
                            }
                            break;   // case Message.eMsgType.DataMsg
                        }   // case Message.eMsgType.DataMsg

                    // Float messages update the SV but never invoke a handler, so the window is
                    // not refreshed for them.
                    case Message.eMsgType.DataFloatMsg:
                        {
                            RackMapperSvIDs sv = (RackMapperSvIDs)message.SvParamID; //Create the SvParamID above as our current ProcSV, to be compared to
                            StateVars temp;
                            SvMap.TryGetValue(sv, out temp); // Grab the current sv 
                            DecodeMessage(message, temp); //Decode the information from the message, and be able to know what to do with the corrosponding currentSV
                            break;   // case Message.eMsgType.DataFloatMsg
                        }   // case Message.eMsgType.DataFloatMsg

                    default:
                        base.EntryPointMessage(message);
                        break;
                }   // switch (message.MessageType)
            }   // try
            catch (Exception e)
            {
                // Any exception from decoding, a handler or the base call lands here. It is logged
                // as a missing-SV message with the object's name, followed by the full exception
                // text, and processing of that message stops.
                Logger.Write(String.Format("Can't find SV in this Rackmap object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(String.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }   // catch (Exception e)


            return 0;
        }   // public override ushort EntryPointMessage(Message message)

        /// <summary>
        /// Looks up an SV by raw number. For an unknown number it logs and returns null, so callers
        /// must handle null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            SvMap.TryGetValue((RackMapperSvIDs)SvNumber, out sv);

            if (sv == null)
            {
                Logger.Write(String.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return sv;
        }   // public override StateVars getSV(ushort SvNumber)

        /// <summary>
        /// Hardware events are accepted and ignored by this object.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }   // public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)


        /// <summary>
        /// Default subscriber of VirtualSocketEventHandler, attached in the constructor.
        /// </summary>
        private void Process_EventVirtualSockPress(BaseObject.SocketMapperEventIds EventID, ushort SocketNo)
        {
            Console.WriteLine("Process_EventVirtualSockPress");
            switch (EventID)
            {
                case BaseObject.SocketMapperEventIds.ChangeIpSlotSelection:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.EditCustomInputSocketName:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.EditCustomOutputSocketName:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.EditRealInputSocketName:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.EditRealOutputSocketName:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.TakeInput:
                    {
                        break;
                    }
                case BaseObject.SocketMapperEventIds.TakeOutput:
                    {
                        break;
                    }
            }   //  switch (EventID)
        }   // private void Process_EventVirtualSockPress(BaseObject.SocketMapperEventIds EventID, ushort SocketNo)

        /// <summary>
        /// The socket is the zero-based offset from VirtNameIp_1: VirtNameIp_1+5 gives SockNo 5,
        /// whose default name is "In 6". The cast to StateVarsString relies on SetupRackType having
        /// registered a string SV under each VirtNameIp ID.
        /// </summary>
        private void processCustomIP_Names(RackMapperSvIDs SvId)
        {
            ushort SockNo = (ushort)(SvId - RackMapperSvIDs.VirtNameIp_1);
            Console.WriteLine("processCustomIP_Names Socket No {0}", SockNo);
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.RenameInput(((StateVarsString)sv).Data, SockNo);
        }   // private void processCustomIP_Names(RackMapperSvIDs SvId)

        /// <summary>
        /// Output counterpart of processCustomIP_Names, measuring the offset from VirtNameOp_1.
        /// </summary>
        private void processCustomOP_Names(RackMapperSvIDs SvId)
        {
            ushort SockNo = (ushort)(SvId - RackMapperSvIDs.VirtNameOp_1);
            Console.WriteLine("processCustomOP_Names Socket No {0}", SockNo);
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.RenameOutput(((StateVarsString)sv).Data, SockNo);
        }   // private void processCustomOP_Names(RackMapperSvIDs SvId)

        /// <summary>
        /// Same offset scheme as the custom names, measured from RealNameIp_1 and sent to
        /// RenameRealInput.
        /// </summary>
        private void processRealIP_Names(RackMapperSvIDs SvId)
        {
            ushort SockNo = (ushort)(SvId - RackMapperSvIDs.RealNameIp_1);
            Console.WriteLine("processRealIP_Names Socket No {0}", SockNo);
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.RenameRealInput(((StateVarsString)sv).Data, SockNo);
        }   // private void processRealIP_Names(RackMapperSvIDs SvId)

        /// <summary>
        /// Same offset scheme, measured from RealNameOp_1 and sent to RenameRealOutput.
        /// </summary>
        private void processRealOP_Names(RackMapperSvIDs SvId)
        {
            ushort SockNo = (ushort)(SvId - RackMapperSvIDs.RealNameOp_1);
            Console.WriteLine("processRealOP_Names Socket No {0}", SockNo);
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.RenameRealOutput(((StateVarsString)sv).Data, SockNo);
        }   // private void processRealOP_Names(RackMapperSvIDs SvId)

        /// <summary>
        /// For RackStudioIo and RackHotSurfaceStudio, CurrentMaxInputs becomes the number of 0xFF
        /// bytes in the active block: { 0xFF, 0xFF, 0x00, 0xFF } gives 3. Other rack types keep
        /// their fixed count. The recount sits inside the window check, so with no window set,
        /// CurrentMaxInputs is left as it was.
        /// </summary>
        private void processIP_ActiveArray(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processIP_ActiveArray");
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
            {
                if ((RackType == BaseObject.e_I_O_Racks.RackStudioIo) || (RackType == BaseObject.e_I_O_Racks.RackHotSurfaceStudio))
                {
                    CurrentMaxInputs = 0;
                    for (int Index = 0; Index < ((StateVarsBlock)sv).Data.Length; Index++)
                    {
                        if (((StateVarsBlock)sv).Data[Index] == 0xFF)
                            ++CurrentMaxInputs;
                    }
                }
                // The raw block goes to the window unchanged for every rack type.
                SocketAssignWindows.ProcessActiveInputs(((StateVarsBlock)sv).Data);
            }
        }   // private void processIP_ActiveArray(RackMapperSvIDs SvId)

        /// <summary>
        /// Output counterpart of processIP_ActiveArray; it recounts CurrentMaxOutputs the same way.
        /// </summary>
        private void processOP_ActiveArray(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processOP_ActiveArray");
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
            {
                if ((RackType == BaseObject.e_I_O_Racks.RackStudioIo) || (RackType == BaseObject.e_I_O_Racks.RackHotSurfaceStudio))
                {
                    CurrentMaxOutputs = 0;
                    for (int Index = 0; Index < ((StateVarsBlock)sv).Data.Length; Index++)
                    {
                        if (((StateVarsBlock)sv).Data[Index] == 0xFF)
                            ++CurrentMaxOutputs;
                    }
                }
                SocketAssignWindows.ProcessActiveOutputs(((StateVarsBlock)sv).Data);
            }

        }   // private void processOP_ActiveArray(RackMapperSvIDs SvId)

        /// <summary>
        /// Reads both input blocks straight from the fields, which are the same objects registered
        /// in SvMap, so SvId is not used.
        /// </summary>
        private void processIP_Assignments(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processIP_Assignments");
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessInputs(InputSocketUsedArraySv.Data, InputSocketAvailableSv.Data);

        }   // private void processIP_Assignments(RackMapperSvIDs SvId)

        /// <summary>
        /// Also the handler for every AssignedOutputs ID, so any of those messages refreshes the
        /// whole output used/available view.
        /// </summary>
        private void processOP_Assignments(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processOP_Assignments");
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessOutputs(OutputSocketUsedArraySv.Data, OutputSocketAvailableSv.Data);
        }   // private void processOP_Assignments(RackMapperSvIDs SvId)

        /// <summary>
        /// Identical in effect to processIP_Assignments, so a change to either the used or the
        /// available input block gives the window the same refresh.
        /// </summary>
        private void processIP_Availability(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processIP_Availability");
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessInputs(InputSocketUsedArraySv.Data, InputSocketAvailableSv.Data);

        }   // private void processIP_Availability(RackMapperSvIDs SvId)

        /// <summary>
        /// Identical in effect to processOP_Assignments.
        /// </summary>
        private void processOP_Availability(RackMapperSvIDs SvId)
        {
            Console.WriteLine("processOP_Availability");
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessOutputs(OutputSocketUsedArraySv.Data, OutputSocketAvailableSv.Data);

        }   // private void processOP_Availability(RackMapperSvIDs SvId)

        /// <summary>
        /// The slot index is the offset from IpSlotName1, 0 to 7.
        /// </summary>
        private void process_IpSlotName(RackMapperSvIDs SvId)
        {
            Console.WriteLine("process_IpSlotName");
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessSlotName(((StateVarsString)sv).Data, (ushort)(SvId - RackMapperSvIDs.IpSlotName1));

        }   // private void process_IpSlotName(RackMapperSvIDs SvId)

        /// <summary>
        /// Output slots also use indices 0 to 7 and pass through the same ProcessSlotName call as
        /// input slots.
        /// </summary>
        private void process_OpSlotName(RackMapperSvIDs SvId)
        {
            Console.WriteLine("process_OpSlotName");
            StateVars sv;
            SvMap.TryGetValue(SvId, out sv);
            if (SocketAssignWindows != null)
                SocketAssignWindows.ProcessSlotName(((StateVarsString)sv).Data, (ushort)(SvId - RackMapperSvIDs.OpSlotName1));

        }   // private void process_OpSlotName(RackMapperSvIDs SvId)
        #endregion


    }   // public class RackMapObj : SurfaceObject
}   // namespace Galritra.Objects
