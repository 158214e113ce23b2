/*
 * Keeps the routing between 128 virtual output sockets and the physical output sockets of up to
 * two racks, and drives the remapper window that edits it. Each virtual socket has three state
 * variables held in fixed arrays: a byte list of rack outputs, where a single 255 means none; a
 * mixer-assignment switch; and a custom name. The constructor registers all of them in SvMap and
 * pairs each with a handler in SvFunctionMap. EntryPointMessage decodes incoming values into those
 * state variables and then runs the matching handler, which pushes the change to the window.
 * Presses in the window come back through VirtualSocketEventHandler, are dispatched by
 * Process_EventVirtualSockPress, and edit the mapping arrays through AddToOutput or the default
 * and clear routines, which notify subscribers. The window and the assignment set are created only
 * on the first page-button event, so the handlers that touch SocketMapperWindows rely on that
 * event having happened first.
 */
#pragma warning disable CS1591  // Ignore 'Missing XML comment for publicly visible type or member' for the SDK
using System;
using System.Collections.Generic;
using System.Linq;
using Galritra;
using Galritra.Messages;
using System.Windows;
using Etype_MainSurface;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Controls;



//The namespace for the object  must be Galritra.Objects or a sub level of this

namespace Galritra.Objects
{
    public class SocketRemapperObj : SurfaceObject
    {

        /// <summary>
        /// The device manager passed to the constructor, cast once so that TestForRacksStatus can
        /// read the current rack types from its Rack1Present and Rack2Present.
        /// </summary>
        private Etype_MainSurface.MainSurfaceDm MyDm;
        /// <summary>
        /// The remapper window. It is null until the first RemotePageButtonDesign event creates it,
        /// and after that the same instance is shown or hidden on each later press.
        /// </summary>
        private OutputSocketMapper SocketMapperWindows;
        public Window SRM_wnd;
        /// <summary>
        /// The assignment set built by CreateAssignementSetForSRM. HardwareEvent activates it when
        /// the page is shown and deactivates it when the page is hidden.
        /// </summary>
        private AssignmentSet AssSetSRM;

        /// <summary>
        /// The callback the window invokes for socket presses and map commands. The constructor
        /// subscribes Process_EventVirtualSockPress to it, so every window event reaches that
        /// dispatcher.
        /// </summary>
        public VirtualSocketCallback VirtualSocketEventHandler { get; set; }

        #region "Public Functions to SRM"
        /// <summary>
        /// Reads the mixer-assignment switch for one virtual socket, and any non-zero value counts
        /// as assigned. SocketNo must be below 128, or the array index throws.
        /// </summary>
        public bool get_AssignedToMixer(UInt16 SocketNo)
        {
            if (AssignedToMixerArraySv[SocketNo].Data == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the mapping bytes for one virtual socket. A single 255 entry is how this class
        /// marks a socket with no rack output mapped.
        /// </summary>
        public byte[] get_AssignedOutputsRackArray(UInt16 SocketNo)
        {
            return OutputMappingArraySv[SocketNo].Data;
        }

        /// <summary>
        /// Returns the custom name of a virtual socket. Names start as one-based defaults: index 0
        /// holds "Socket 1" until a name message replaces it.
        /// </summary>
        public string get_CustomNameArray(UInt16 SocketNo)
        {
            return VirtualOpRackCustomNamesArraySv[SocketNo].Data;
        }
        #endregion



        /// <summary>
        /// The signature of every handler in SvFunctionMap. Each handler receives the id, so one
        /// method can serve a whole id range and work out the socket index from the id.
        /// </summary>
        public delegate void CommandHandler(StateVariableIDs.SocketMapperSvIDs SvID);
        /// <summary>
        /// The signature used to queue UpdateSingleSRM on a control's dispatcher from
        /// EntryPointMessage.
        /// </summary>
        private delegate void UpdateSingleSRMStatus(UserControl r, int objtype, StateVariableIDs.SocketMapperSvIDs SvID);
        /// <summary>
        /// The last rack type seen for each rack. The rack-present handlers compare the incoming
        /// value with it, so the window is renamed only when the type actually changes.
        /// </summary>
        private BaseObject.eMegCommsRackTypes CurrentRack1 = BaseObject.eMegCommsRackTypes.eNotFitted;
        private BaseObject.eMegCommsRackTypes CurrentRack2 = BaseObject.eMegCommsRackTypes.eNotFitted;
        /// <summary>
        /// Socket label sets for each rack. They start at the system defaults, and
        /// TestForRacksStatus replaces them for the rack types that have their own names.
        /// </summary>
        private String[] InputStringsRack1 = BaseObject.SystemInputSocketNames;
        private String[] OutputStringsRack1 = BaseObject.SystemOutPutSocketNames;
        private String[] InputStringsRack2 = BaseObject.SystemInputSocketNames;
        private String[] OutputStringsRack2 = BaseObject.SystemOutPutSocketNames;

        /// <summary>
        /// Socket counts for each rack, looked up from BaseObject tables indexed by the numeric
        /// value of the rack type.
        /// </summary>
        private ushort MaxInputSocketsRack1 = 0;
        private ushort MaxInputSocketsRack2 = 0;
        private ushort MaxoutputSocketsRack1 = 0;
        private ushort MaxoutputSocketsRack2 = 0;

        /// <summary>
        /// Maps every state-variable id this object owns to its instance: the two rack-present
        /// switches plus 128 entries for each of the three per-socket arrays.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketMapperSvIDs, StateVars> SvMap = new Dictionary<StateVariableIDs.SocketMapperSvIDs, StateVars>();
        /// <summary>
        /// EntryPointMessage schedules a UI update only for ids that have an entry here.
        /// MapSVIdsToWndObjMap empties this map.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketMapperSvIDs, Object> WindObjMap = new Dictionary<StateVariableIDs.SocketMapperSvIDs, Object>();
        /// <summary>
        /// Maps an id to its handler. An id with no entry here is still decoded by
        /// EntryPointMessage, but no handler runs for it.
        /// </summary>
        public Dictionary<StateVariableIDs.SocketMapperSvIDs, CommandHandler> SvFunctionMap = new Dictionary<StateVariableIDs.SocketMapperSvIDs, CommandHandler>();
        StateVarsString ChannelSV = new StateVarsString("Test Name", false, false);

        public StateVarsSwitch Rack1PresentSv = new StateVarsSwitch(0, false, false);
        public StateVarsSwitch Rack2PresentSv = new StateVarsSwitch(0, false, false);

        /// <summary>
        /// The index of the virtual socket being edited, or 255 when none is selected. The output
        /// handlers read it to draw rack sockets in edit mode while any selection exists.
        /// </summary>
        private ushort VirtualSelectedSocket = 255;

        /// <summary>
        /// Per-socket state, 128 entries in each array, all indexed by the same virtual socket
        /// number. The rack 2 code in this class addresses its sockets from index 64.
        /// </summary>
        private StateVarsSwitch[] AssignedToMixerArraySv = new StateVarsSwitch[128];
        private StateVarsBlock[] OutputMappingArraySv = new StateVarsBlock[128];
        private StateVarsString[] VirtualOpRackCustomNamesArraySv = new StateVarsString[128];
        /// <summary>
        /// Registers every state variable and handler, sets this object as their parent and
        /// subscribes the socket-press callback. Nothing here touches the window, which does not
        /// exist yet.
        /// </summary>
        public SocketRemapperObj(DeviceManager dm) : base(dm)
        {
            MyDm = (MainSurfaceDm)dm;
            DisplayPageProperty = false;

            //one time SVs
            SvMap.Add(StateVariableIDs.SocketMapperSvIDs.Rack1Present, Rack1PresentSv);
            SvMap.Add(StateVariableIDs.SocketMapperSvIDs.Rack2Present, Rack2PresentSv);

            //Repeated SVs
            var AssignedOutputsRack1 = StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0;
            // The three id cursors start at the first id of each range and each moves forward by
            // one on every loop pass, so socket i is paired with id _0 + i in all three ranges.
            // This relies on each range's enum values being consecutive.
            var VirtualAssignmentToMixer = StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0;
            var VirtualNameOpRackArray = StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0;

            for (UInt16 i = 0; i < 128; i++)
            {
                // Every mapping starts as the single byte 255, the unassigned marker that the rest
                // of the class tests for.
                OutputMappingArraySv[i] = new StateVarsBlock(new byte[] { 0xFF }, false, false);
                SvMap.Add(AssignedOutputsRack1, OutputMappingArraySv[i]);
                // Sockets below MaxNumberOfOutputsPerRack get the rack 1 handler and the rest get
                // the rack 2 handler. The post-increment uses the id as the key first and then
                // advances it to the next id.
                if (i < BaseObject.MaxNumberOfOutputsPerRack)
                {
                    SvFunctionMap[AssignedOutputsRack1++] = AssignedOutputsRack1_Function;
                }
                else
                {
                    SvFunctionMap[AssignedOutputsRack1++] = AssignedOutputsRack2_Function;
                }


                AssignedToMixerArraySv[i] = new StateVarsSwitch(0, false, false);
                SvMap.Add(VirtualAssignmentToMixer, AssignedToMixerArraySv[i]);
                SvFunctionMap[VirtualAssignmentToMixer++] = VirtualAssignedOpRackArray_Function;

                // Default names are one-based: i = 0 gives "Socket 1" and i = 127 gives "Socket
                // 128".
                VirtualOpRackCustomNamesArraySv[i] = new StateVarsString($"Socket {i+1}", false, false);
                SvMap.Add(VirtualNameOpRackArray, VirtualOpRackCustomNamesArraySv[i]);
                SvFunctionMap[VirtualNameOpRackArray++] = VirtualNameOpRackArray_Function;
            }

            // The rack-present handlers are added after the loop, so they sit in SvFunctionMap
            // alongside the 384 per-socket handlers.
            SvFunctionMap[StateVariableIDs.SocketMapperSvIDs.Rack1Present] = Rack1Present_Function;
            SvFunctionMap[StateVariableIDs.SocketMapperSvIDs.Rack2Present] = Rack2Present_Function;

            // The loop walks all of SvMap, which now holds both the one-time and the repeated
            // entries, so every registered state variable gets this object as its parent.
            foreach (KeyValuePair<StateVariableIDs.SocketMapperSvIDs, StateVars> v in SvMap)
            {
                StateVars tempSv = v.Value;
                tempSv.Parent = this;
            }
            VirtualSocketEventHandler += new VirtualSocketCallback(this.Process_EventVirtualSockPress);
        }
        public void AudioRackRunning()
        {
        }

        public void addHardwareEventsIn()
        {

        }

        /// <summary>
        /// Refreshes socket counts and label sets for both racks from the device manager's current
        /// rack types. The rack types listed with an empty case keep whatever labels were set
        /// before, so a change from an eMadi512 rack to an eAnalogue rack leaves the MADI labels in
        /// place. Only values outside all listed cases reset the labels to the system defaults.
        /// </summary>
        private void TestForRacksStatus()
        {
            // The numeric value of the rack type indexes the count tables, so every enum value
            // needs a matching entry in InputCountRack and OutputCountRack.
            MaxInputSocketsRack1 = BaseObject.InputCountRack[(ushort)MyDm.Rack1Present];
            MaxInputSocketsRack2 = BaseObject.InputCountRack[(ushort)MyDm.Rack2Present];

            MaxoutputSocketsRack1 = BaseObject.OutputCountRack[(ushort)MyDm.Rack1Present];
            MaxoutputSocketsRack2 = BaseObject.OutputCountRack[(ushort)MyDm.Rack2Present];

            switch (MyDm.Rack1Present)
            {
                case BaseObject.eMegCommsRackTypes.eNotFitted:
                    break;
                case BaseObject.eMegCommsRackTypes.eAnalogue:
                    break;
                case BaseObject.eMegCommsRackTypes.eAes:
                    break;
                case BaseObject.eMegCommsRackTypes.eMadi:
                    break;
                case BaseObject.eMegCommsRackTypes.eDante:
                    break;
                case BaseObject.eMegCommsRackTypes.eMadi512:
                    InputStringsRack1 = BaseObject.SystemInputMadiSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutMadiSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.eSlot8:
                    break;
                case BaseObject.eMegCommsRackTypes.eAes16:
                    InputStringsRack1 = BaseObject.SystemInputAesSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutAesSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.eDante64:
                    InputStringsRack1 = BaseObject.SystemInputDanteSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutDanteSocketNames;
                    break;
                default:
                    InputStringsRack1 = BaseObject.SystemInputSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutSocketNames;
                    break;
            }

            switch (MyDm.Rack2Present)
            {
                case BaseObject.eMegCommsRackTypes.eNotFitted:
                    break;
                case BaseObject.eMegCommsRackTypes.eAnalogue:
                    break;
                case BaseObject.eMegCommsRackTypes.eAes:
                    break;
                case BaseObject.eMegCommsRackTypes.eMadi:
                    break;
                case BaseObject.eMegCommsRackTypes.eDante:
                    break;
                case BaseObject.eMegCommsRackTypes.eMadi512:
                    InputStringsRack2 = BaseObject.SystemInputMadiSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutMadiSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.eSlot8:
                    break;
                case BaseObject.eMegCommsRackTypes.eAes16:
                    InputStringsRack2 = BaseObject.SystemInputAesSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutAesSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.eDante64:
                    InputStringsRack2 = BaseObject.SystemInputDanteSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutDanteSocketNames;
                    break;
                default:
                    InputStringsRack2 = BaseObject.SystemInputSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutSocketNames;
                    break;
            }
        }

        /// <summary>
        /// Runs after a new Rack1Present value has been decoded. The racks are re-evaluated only
        /// when the decoded type differs from CurrentRack1, and the window is renamed only for a
        /// fitted rack. TestForRacksStatus reads the device manager, not this state variable.
        /// </summary>
        public void Rack1Present_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("Rack1Present_Function");

            if (CurrentRack1 != (BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data)
            {
                TestForRacksStatus();
                // CurrentRack1 is updated after TestForRacksStatus runs, so a repeated message
                // with the same type skips all of this work.
                CurrentRack1 = (BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data;
                if (CurrentRack1 != BaseObject.eMegCommsRackTypes.eNotFitted)
                {
                    SocketMapperWindows.RenameRack1(OutputStringsRack1, MaxoutputSocketsRack1);
                }
            }
        }
        /// <summary>
        /// The rack 2 counterpart of Rack1Present_Function. It uses CurrentRack2 and renames the
        /// window's second rack with the rack 2 labels and output count.
        /// </summary>
        public void Rack2Present_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("Rack2Present_Function");
            if (CurrentRack2 != (BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data)
            {
                TestForRacksStatus();
                CurrentRack2 = (BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data;
                if (CurrentRack2 != BaseObject.eMegCommsRackTypes.eNotFitted)
                {
                    SocketMapperWindows.RenameRack2(OutputStringsRack2, MaxoutputSocketsRack2);
                }
            }

        }
        /// <summary>
        /// Redraws one rack 1 virtual socket after its mapping arrives. The socket index is the
        /// id's distance from AssignedOutputsRack1_0, so AssignedOutputsRack1_5 gives offset 5. An
        /// unassigned mapping clears that socket's highlight. Otherwise each mapped rack output is
        /// highlighted with the socket's mix flag and name, and the virtual socket is marked as
        /// used.
        /// </summary>
        public void AssignedOutputsRack1_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("AssignedOutputsRack1_Function");

            UInt16 offset = (UInt16)(SvID - StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0);

            StateVars asv;
            SvMap.TryGetValue(SvID, out asv);
            StateVarsBlock bdata = (StateVarsBlock)asv;

            Boolean VirtualIsMix = false;
            Boolean InEditMode = false;
            // The mix flag and edit mode only affect how the window draws the rack sockets. Edit
            // mode is on while any virtual socket is selected, not only this one.
            if (AssignedToMixerArraySv[offset].Data != 0)
            {
                VirtualIsMix = true;
            }

            if (VirtualSelectedSocket != 255)
            {
                InEditMode = true;
            }

            byte[] SockArray = bdata.Data;
            // Only the exact one-byte array holding 255 counts as unassigned. Inside a longer
            // list, a 255 entry is logged and skipped.
            if (SockArray.Length == 1 && SockArray[0] == 255)
            {
                SocketMapperWindows.SelectRackSocket(offset, InEditMode, false, false, "");
                SocketMapperWindows.UsedVirtualSocket(offset, false);
            }
            else
            {
                for (UInt16 i = 0; i < SockArray.Length; i++)
                {
                    if (SockArray[i] != 255)
                    {
                        SocketMapperWindows.SelectRackSocket(SockArray[i], InEditMode, VirtualIsMix, true, VirtualOpRackCustomNamesArraySv[offset].Data);
                        SocketMapperWindows.UsedVirtualSocket(offset, true);
                    }
                    else
                    {
                        Console.WriteLine("NOT Assigned");
                    }

                }
            }
            // Index 63 is treated as the end of the rack 1 batch. When the window has a pending
            // clear request for rack 1, this consumes the flag and refreshes the rack 1 display
            // once, rather than once per socket.
            if (offset == 63 && SocketMapperWindows.ClearRack1_Property)
            {
                SocketMapperWindows.ClearRack1_Property = false;
                SocketMapperWindows.refreshDisplayRack1(false);
            }

        }

        /// <summary>
        /// The rack 2 counterpart. The offset is measured from AssignedOutputsRack2_0, and 64 is
        /// added to reach the shared per-socket arrays, so AssignedOutputsRack2_3 reads index 67.
        /// </summary>
        public void AssignedOutputsRack2_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("AssignedOutputsRack2_Function");

            UInt16 offset = (ushort)(SvID - StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0);

            StateVars asv;
            SvMap.TryGetValue(SvID, out asv);
            StateVarsBlock bdata = (StateVarsBlock)asv;
            

            Boolean VirtualIsMix = false;
            Boolean InEditMode = false;
            if (AssignedToMixerArraySv[offset + 64].Data != 0)
            {
                VirtualIsMix = true;
            }

            if (VirtualSelectedSocket != 255)
            {
                InEditMode = true;
            }

            byte[] SockArray = bdata.Data;
            if (SockArray.Length == 1 && SockArray[0] == 255)
            {
                SocketMapperWindows.SelectRackSocket((UInt16)(offset + 64), InEditMode, false, false, "");
                SocketMapperWindows.UsedVirtualSocket((UInt16)(offset + 64), false);
            }
            else
            {
                for (UInt16 i = 0; i < SockArray.Length; i++)
                {
                    if (SockArray[i] != 255)
                    {
                        SocketMapperWindows.SelectRackSocket(SockArray[i], InEditMode, VirtualIsMix, true,VirtualOpRackCustomNamesArraySv[offset + 64].Data);
                        SocketMapperWindows.UsedVirtualSocket((UInt16)(offset + 64), true);
                    }
                    else
                    {
                        Console.WriteLine("NOT Assigned");
                    }

                }
            }
            // The offset here is still relative to the rack 2 range, so offset 63 corresponds to
            // socket 127. It plays the same end-of-batch role for the rack 2 clear flag.
            if (offset == 63 && SocketMapperWindows.ClearRack2_Property)
            {
                SocketMapperWindows.ClearRack2_Property = false;
                SocketMapperWindows.refreshDisplayRack2(false);
            }

        }
        /// <summary>
        /// Pushes a decoded custom name to the window. The offset is the id's distance from
        /// VirtualNameOpRackArray_0, and one range covers all 128 sockets.
        /// </summary>
        private void VirtualNameOpRackArray_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("VirtualNameOpRackArray_Function");

            UInt16 offset = (UInt16)(SvID - StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0);

            StateVars asv;
            SvMap.TryGetValue(SvID, out asv);
            StateVarsString Data = (StateVarsString)asv;
            SocketMapperWindows.updateVirtualSocketsName(offset, Data.Data);
        }

        /// <summary>
        /// Applies a decoded mixer-assignment switch. A value of exactly 1 selects the virtual
        /// socket in the window and marks each of its mapped rack outputs as used. Any other value
        /// deselects the socket and unmarks those outputs. A mapping whose first byte is 255
        /// touches no rack outputs.
        /// </summary>
        private void VirtualAssignedOpRackArray_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            Console.WriteLine("VirtualAssignedOpRackArray_Function");

            UInt16 offset = (UInt16)(SvID - StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0);

            StateVars asv;
            SvMap.TryGetValue(SvID, out asv);
            StateVarsSwitch Data = (StateVarsSwitch)asv;

            if (Data.Data == 1)
            {
                SocketMapperWindows.VirtUpdateSocketSelection(offset, true);
                byte[] SockArray = OutputMappingArraySv[offset].Data;
                if (SockArray.Length >= 1)
                {
                    if (SockArray[0] != 255)
                    {
                        for (UInt16 i = 0; i < SockArray.Length; i++)
                        {
                            SocketMapperWindows.AssignedUsedVirtualSocket(SockArray[i], true);
                        }
                    }
                }
            }
            else
            {
                SocketMapperWindows.VirtUpdateSocketSelection(offset, false);
                byte[] SockArray = OutputMappingArraySv[offset].Data;
                if (SockArray.Length >= 1)
                {
                    if (SockArray[0] != 255)
                    {
                        for (UInt16 i = 0; i < SockArray.Length; i++)
                        {
                            SocketMapperWindows.AssignedUsedVirtualSocket(SockArray[i], false);
                        }
                    }
                }
            }
        }

        //Assignments

        public AssignmentSet SingleAssSetSRM_AssignementSet
        {
            get
            {
                return AssSetSRM;
            }
            set
            {
                AssSetSRM = value;
            }

        }

        /// <summary>
        /// Builds the assignment set that links this object's state variables to the audio rack and
        /// the two rack controllers. Each AddAssignment pairs a source id on the named device with
        /// an id of this object. Calling it again replaces AssSetSRM with a new set.
        /// </summary>
        public AssignmentSet CreateAssignementSetForSRM(string objname)
        {
            AssSetSRM = new AssignmentSet("Socket Remapper", MyDm);

            // Rack presence comes from the audio rack's RackPresent for rack 1 and RackPresent_1
            // for rack 2, feeding the two rack-present handlers.
            AssSetSRM.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackSvIDs.RackPresent, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack1Present, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack1Present, Message.eConnectionControlCodes.All);

            AssSetSRM.AddAssignment(this.Name, Globals.STR_AudioRackName, (ushort)StateVariableIDs.AudioRackSvIDs.RackPresent_1, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack2Present, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack2Present, Message.eConnectionControlCodes.All);



            // Names: the controller's OutputIdentForBus_0 + i feeds the custom name of socket i
            // for rack 1. In the next loop the same source on the rack 2 controller feeds the name
            // of socket 64 + i.
            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack1], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.OutputIdentForBus_0 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + i), Message.eConnectionControlCodes.All);
            }
            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack2], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.OutputIdentForBus_0 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_64 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_64 + i), Message.eConnectionControlCodes.All);
            }

            // Routing: the controller's RackOut_0_Assignment + i feeds the mapping bytes of the
            // same socket. That mapping then reaches AssignedOutputsRack1_Function or
            // AssignedOutputsRack2_Function.
            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack1], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.RackOut_0_Assignment + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0 + i), Message.eConnectionControlCodes.All);
            }
            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack2], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.RackOut_0_Assignment + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0 + i),
                      (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0 + i), Message.eConnectionControlCodes.All);
            }

            // Mixer selection: the controller's OutputSelectedForBus_0 + i feeds socket i's
            // mixer-assignment switch for rack 1, and socket 64 + i's switch for rack 2.
            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack1], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.OutputSelectedForBus_0 + i),
                                        (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + i),
                                        (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + i), Message.eConnectionControlCodes.All);
            }

            for (ushort i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                AssSetSRM.AddAssignment(this.Name, BaseObject.RackControllerNames[(int)BaseObject.SorceDeviceRackIndex.Rack2], (ushort)((ushort)StateVariableIDs.HardwareControllerSvIDs.OutputSelectedForBus_0 + i),
                                        (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_64 + i),
                                        (ushort)((ushort)StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_64 + i), Message.eConnectionControlCodes.All);
            }
            //We don't need to add events here as the generic event function in the SG will handle this
            return AssSetSRM;
        }

        /// <summary>
        /// For DataMsg messages the incoming value is decoded into the state variable first, and
        /// then its handler runs so the handler sees the new value. DataFloatMsg messages update the
        /// state variable and window map but run no handler. Any exception, including an unknown
        /// id, is logged and the message is still answered with 0.
        /// </summary>
        public override UInt16 EntryPointMessage(Message message)
        {
            if(message.MessageType == Message.eMsgType.DataMsg)
            {

                try
                {
                    UInt16 SvNumber = message.SvParamID;
                    StateVars asv;
                    // For an unknown id, TryGetValue leaves asv null, and DecodeMessage is still
                    // called with it.
                    SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out asv);
                    DecodeMessage(message, asv);
                    CommandHandler ch;
                    SvFunctionMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out ch);
                    // The handler runs after DecodeMessage, so it reads the value that was just
                    // decoded.
                    if (ch != null)
                        ch.Invoke((StateVariableIDs.SocketMapperSvIDs)SvNumber);
                    Object o;
                    WindObjMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out o);
                    UserControl wc = o as UserControl;
                    int ObjType = this.ObjType;
                    if (wc != null)
                        wc.Dispatcher.BeginInvoke(new UpdateSingleSRMStatus(UpdateSingleSRM), wc, ObjType, (StateVariableIDs.SocketMapperSvIDs)SvNumber);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Can't find SV in this SocketRemapper object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    Logger.Write(string.Format($"{ex.ToString()}"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
                return 0;
            }
            else if (message.MessageType == Message.eMsgType.DataFloatMsg)
            {
                try
                {
                    UInt16 SvNumber = message.SvParamID;
                    StateVars asv;
                    SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out asv);
                    DecodeMessage(message, asv);
                    Object o;
                    WindObjMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out o);
                    UserControl wc = o as UserControl;
                    int ObjType = this.ObjType;
                    if (wc != null)
                        wc.Dispatcher.BeginInvoke(new UpdateSingleSRMStatus(UpdateSingleSRM), wc, ObjType, (StateVariableIDs.SocketMapperSvIDs)SvNumber);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format("Can't find SV in this SocketRemapper object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    Logger.Write(string.Format($"{ex.ToString()}"), MelriRa.Properties.ClassSettings.Default.ProcessName);
                }
                return 0;
            }
            else
            {
                // Any other message type falls through to the base object's handling, and its
                // return value is passed back.
                return base.EntryPointMessage(message);
            }
        }

        /// <summary>
        /// Records the window and empties WindObjMap, so EntryPointMessage schedules no UI updates
        /// until entries are added again.
        /// </summary>
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            SRM_wnd = wnd;
            WindObjMap.Clear();
        }
        /// <summary>
        /// Looks up a state variable by its numeric id. For an unknown id it logs and returns null,
        /// so callers must handle null.
        /// </summary>
        public override StateVars getSV(UInt16 SvNumber)
        {
            StateVars asv;
            SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out asv);
            if (asv == null)
            {
                Logger.Write(string.Format("Can't find SV ", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return asv;
        }

       /// <summary>
       /// True while the remapper page is showing. The constructor sets it to false, and
       /// HardwareEvent toggles it.
       /// </summary>
       public bool DisplayPageProperty  { get; set; }



        #region Base Object messages

        /// <summary>
        /// Only RemotePageButtonDesign is handled, and each press toggles the page. The first show
        /// creates the window, wires it to this object and builds the assignment set, so AssSetSRM
        /// is non-null by the time it is activated. Both show and hide reset the selection to 255,
        /// so no selection carries over to the next showing.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            switch ((ushort)HardwareEvent)
            {
                case (ushort)BaseObject.HardwareEventIds.RemotePageButtonDesign:
                    {
                        if (DisplayPageProperty == false)
                        {
                            if (SocketMapperWindows == null)
                            {
                                this.SocketMapperWindows = new Etype_MainSurface.OutputSocketMapper()
                                {
                                    MainSurfaceDm_Property = MyDm,
                                    SocketReMapper_Property = this
                                };
                                this.CreateAssignementSetForSRM("Remapper");
                            }
                            this.SocketMapperWindows.Show();
                            // Places the window at x = 1920, y = 0 and keeps it above other
                            // windows.
                            SocketMapperWindows.Top = 0;
                            SocketMapperWindows.Left = 1920;
                            SocketMapperWindows.Topmost = true;
                            DisplayPageProperty = true;
                            VirtualSelectedSocket = 255; //Default unassigned
                            // ActivateSet runs on show and DeActivateSet on hide, so the set is
                            // active only while the page is visible.
                            AssSetSRM.ActivateSet();
                        }
                        else
                        {
                            DisplayPageProperty = false;
                            SocketMapperWindows.Hide();
                            VirtualSelectedSocket = 255; //Default unassigned
                            AssSetSRM.DeActivateSet();
                        }
                    }
                    break;
                  

                default:
                    break;
            }

        }

        private void UpdateSingleSRM(UserControl r, int objtype, StateVariableIDs.SocketMapperSvIDs SvID)
        {

        }



        #endregion Attached user interface events
        //We don't need to add events here as the generic event function in the SG will handle this

        public void SelectedVirtualSocket(UInt16 SelectedSocket)
        {
            // Highlights every rack output mapped to the given virtual socket, with the mix flag
            // forced to true and the socket's custom name. Nothing is drawn for an unassigned
            // socket.
            byte[] SockArray = OutputMappingArraySv[SelectedSocket].Data;
            if (SockArray.Length >= 1)
            {
                if (SockArray[0] != 255)
                {
                    for (UInt16 i = 0; i < SockArray.Length; i++)
                    {
                        Console.WriteLine($"Assigned {SockArray[i]}");
                        SocketMapperWindows.SelectRackSocket(SockArray[i], false, true, false, VirtualOpRackCustomNamesArraySv[SelectedSocket].Data);
                    }
                }
            }
        }

        public void oldSelectedVirtualSocket(UInt16 SelectedSocket)
        {
            for (UInt16 i = 0; i < OutputMappingArraySv.Length; i++)
            {
                byte[] SockArray = OutputMappingArraySv[i].Data;
                if (SockArray.Length >= 1)
                {
                    for (UInt16 k = 0; k < SockArray.Length - 1; k++)
                    {
                        Console.WriteLine($"Assigned {SockArray[k]}");
                        SocketMapperWindows.SelectRackSocket(SockArray[k], false, true, false, "");
                    }
                }
            }
        }
        /// <summary>
        /// Reports through shouldReturn whether DestOutput already appears in the mapping of
        /// another virtual socket, so a rack output is never mapped to two sockets. The source
        /// socket itself is skipped, which lets its own mapping still toggle that output, and
        /// unassigned mappings are skipped too. For example, if socket 3 holds {5, 6}, adding
        /// output 6 to socket 7 sets shouldReturn to true.
        /// </summary>
        private void AddToOutputExtracted(int SourceOutput, int DestOutput, out bool shouldReturn)
        {
            shouldReturn = false;

            for (UInt16 i = 0; i < 128; i++)
            {
                if (i != SourceOutput)
                {

                    byte[] SockArray = OutputMappingArraySv[i].Data;

                    // Reading index 0 assumes every mapping has at least one byte, which holds for
                    // all arrays written by this class.
                    if (SockArray[0] != 255)
                    {
                        for (UInt16 k = 0; k < SockArray.Length; k++)
                        {
                            if (SockArray[k] == DestOutput)
                            { //Do we exist in the current array
                                shouldReturn = true;
                                return;
                            }
                        }
                    }
                }
            }

            shouldReturn = false;
        }

        /// <summary>
        /// Toggles rack output DestOutput in the mapping of virtual socket SourceOutput, unless
        /// another socket already owns that output. An unassigned socket gets the output as its
        /// only entry. Otherwise an absent output is appended and a present one removed. Removing
        /// the last entry restores the 255 marker and ends the selection. Each change is published
        /// through NotifySubscriber. For example, {4, 9} with 7 becomes {4, 9, 7}; {4, 9} with 9
        /// becomes {4}; {9} with 9 becomes {255}.
        /// </summary>
        public void AddToOutput(int SourceOutput, int DestOutput)
        {
            byte[] DestArray = OutputMappingArraySv[SourceOutput].Data;

            if (DestArray.Length == 1 && DestArray[0] == 255)
            {
                Console.WriteLine("not Assigned");
                bool shouldReturn;
                AddToOutputExtracted(SourceOutput, DestOutput, out shouldReturn);
                if (shouldReturn)
                    return;

                // Writes the output into the existing one-byte array in place of the 255 marker,
                // and then notifies.
                OutputMappingArraySv[SourceOutput].Data[0] = (byte)DestOutput;
                OutputMappingArraySv[SourceOutput].NotifySubscriber();
            }
            else if (DestArray.Length >= 1)
            {
                Console.WriteLine("Assigned to 1");
                byte[] TempArray = OutputMappingArraySv[SourceOutput].Data;

                bool shouldReturn;
                AddToOutputExtracted(SourceOutput, DestOutput, out shouldReturn);
                if (shouldReturn)
                    return;
                // Collects, in order, the entries that differ from DestOutput. When DestOutput is
                // found, only the first Length - 1 slots are filled and copied out below.
                byte[] TempCopyArray = new byte[TempArray.Length];

                int CopyIndex = 0;
                Boolean FoundArrayEntry = false;
                for (int i = 0; i < TempArray.Length; i++)
                {
                    if (TempArray[i] == DestOutput)
                    {
                        FoundArrayEntry = true;
                        // The window's highlight for an output being removed is cleared as soon as
                        // that output is found in the list.
                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");

                    }
                    else
                    {
                        TempCopyArray[CopyIndex++] = TempArray[i];
                    }
                }
                if (!FoundArrayEntry)
                {
                    // Appending needs a new array one element longer, because the existing array
                    // cannot grow.
                    byte[] TempArrayAdd = new byte[TempArray.Length + 1];
                    System.Array.Copy(TempArray, TempArrayAdd, TempArray.Length);
                    TempArrayAdd[TempArray.Length] = (byte)DestOutput;

                    OutputMappingArraySv[SourceOutput].Data = TempArrayAdd;
                    
                }
                else
                {
                    // Length - 1 is the number of entries left after the removal. Zero means the
                    // removed output was the only one.
                    if (TempArray.Length - 1 != 0)
                    {
                        
                        byte[] TempArrayCopy = new byte[TempArray.Length - 1];
                        System.Array.Copy(TempCopyArray, TempArrayCopy, TempArray.Length - 1);

                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");

                        OutputMappingArraySv[SourceOutput].Data = TempArrayCopy;
                    }
                    else
                    {
                        // Removing the last output also deselects the socket in the window and
                        // resets VirtualSelectedSocket, so no selection remains.
                        SocketMapperWindows.VirtualSocketsArray[SourceOutput].Selected_Value = 255;
                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");
                        OutputMappingArraySv[SourceOutput].Data = new byte[] { 255 };
                        VirtualSelectedSocket = 255; //Default unassigned
                    }
                }
                // Notifies once, after whichever branch above replaced Data.
                OutputMappingArraySv[SourceOutput].NotifySubscriber();
            }
            else
            {
                // Reached only when the mapping array is empty. Nothing changes in that case.
                Console.WriteLine("Assigned");
            }
        }

        //The below is a support function to return the state of the processor out socket destination, it is used when the 
        //socked opens or is refreshed
        public byte[] GetSocket_Property(UInt16 SocketNo)
        {
            // Returns null for any socket number past the 128 mappings instead of throwing.
            if (SocketNo < OutputMappingArraySv.Length)
            {
                return OutputMappingArraySv[SocketNo].Data;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The signature the window uses to report events. SocketNo is read only for the three
        /// press events and ignored by the map commands.
        /// </summary>
        public delegate void VirtualSocketCallback(BaseObject.SocketMapperEventIds EventID, UInt16 SocketNo);
        /// <summary>
        /// Routes each window event to its handler. Event ids not listed here are ignored.
        /// </summary>
        private void Process_EventVirtualSockPress(BaseObject.SocketMapperEventIds EventID, ushort SocketNo)
        {
            Console.WriteLine("Process_EventVirtualSockPress");
            switch (EventID)
            {
                case BaseObject.SocketMapperEventIds.DefaultMapRack1:
                    Process_DefaultMapRack1();
                    break;
                case BaseObject.SocketMapperEventIds.DefaultMapRack2:
                    Process_DefaultMapRack2();
                    break;
                case BaseObject.SocketMapperEventIds.ClearMapRack1:
                    Process_ClearMapRack1();
                    break;
                case BaseObject.SocketMapperEventIds.ClearMapRack2:
                    Process_ClearMapRack2();
                    break;
                case BaseObject.SocketMapperEventIds.VirtualSockPress:
                    Process_VirtualSockPress(SocketNo);
                    break;
                case BaseObject.SocketMapperEventIds.Rack1SockPress:
                    Process_Rack1SockPress(SocketNo);
                    break;
                case BaseObject.SocketMapperEventIds.Rack2SockPress:
                    Process_Rack2SockPress(SocketNo);
                    break;


            }
        }
        /// <summary>
        /// Redraws the rack outputs of one virtual socket with the given edit flag, the socket's
        /// mix flag and its name. Unassigned sockets draw nothing. It is called with false to drop
        /// an old selection's highlight, and with true to show a new one.
        /// </summary>
        void Process_VirtualSockPressExtracted(ushort SocketNo, Boolean InEditMode)
        {
            Boolean VirtualIsMix = false;
            if (AssignedToMixerArraySv[SocketNo].Data != 0)
            {
                VirtualIsMix = true;
            }

            byte[] SockArray = OutputMappingArraySv[SocketNo].Data;
            if (SockArray.Length >= 1 && SockArray[0] != 255)
            {
                for (UInt16 i = 0; i < SockArray.Length; i++)
                {
                    SocketMapperWindows.SelectRackSocket(SockArray[i], InEditMode, VirtualIsMix, true, VirtualOpRackCustomNamesArraySv[SocketNo].Data);
                }
            }
        }
        /// <summary>
        /// Handles a press on a virtual socket whose number arrives one-based and is made
        /// zero-based first. With nothing selected, the pressed socket becomes selected. Pressing
        /// another socket moves the selection, redrawing the old socket out of edit mode before the
        /// new one. Pressing the selected socket again deselects it. For example, pressing 5 twice
        /// selects index 4 and then resets VirtualSelectedSocket to 255.
        /// </summary>
        private void Process_VirtualSockPress(UInt16 SocketNo)
        {
            Console.WriteLine("VirtualSockPress");
            SocketNo--;
            SocketMapperWindows.UpdateRacks();

            if (VirtualSelectedSocket == 255)
            {
                VirtualSelectedSocket = SocketNo;
                SocketMapperWindows.VirtualSocketsArray[SocketNo].Selected_Value = 1;
                Process_VirtualSockPressExtracted(SocketNo, true);
            }
            else
            {
                // Clears the previous selection's marker in both branches below, before deciding
                // whether to move the selection or drop it.
                SocketMapperWindows.VirtualSocketsArray[VirtualSelectedSocket].Selected_Value = 255;
                if (VirtualSelectedSocket != SocketNo)
                {
                    SocketMapperWindows.VirtualSocketsArray[SocketNo].Selected_Value = 1;
                    //Clear current
                    Process_VirtualSockPressExtracted(VirtualSelectedSocket, false);
                    //Then update with new selection
                    Process_VirtualSockPressExtracted(SocketNo, true);
                    VirtualSelectedSocket = SocketNo;
                }
                else
                {
                    VirtualSelectedSocket = 255;
                    Process_VirtualSockPressExtracted(SocketNo, false);
                }
            }
        }
        /// <summary>
        /// Converts a rack 1 press from one-based to zero-based and toggles that output in the
        /// selected virtual socket's mapping. With no selection, the press does nothing.
        /// </summary>
        private void Process_Rack1SockPress(UInt16 SocketNo)
        {
            SocketNo--;
            if (VirtualSelectedSocket != 255)
            {
                AddToOutput(VirtualSelectedSocket, SocketNo);
            }
        }
        /// <summary>
        /// Shifts a rack 2 press by MaxNumberOfOutputsPerRack - 1 before toggling it in the
        /// selected socket's mapping. With a per-rack count of N, a press of 1 becomes N. With no
        /// selection, the press does nothing.
        /// </summary>
        private void Process_Rack2SockPress(UInt16 SocketNo)
        {
            Console.WriteLine("process_Rack1SockPress");
            SocketNo += (ushort)(BaseObject.MaxNumberOfOutputsPerRack - 1);

            if (VirtualSelectedSocket != 255)
            {
                AddToOutput(VirtualSelectedSocket, SocketNo);
            }
        }

        /// <summary>
        /// Maps each virtual socket i of the first MaxNumberOfOutputsPerRack to the single rack
        /// output i, replacing any earlier list, and notifies each one.
        /// </summary>
        private void Process_DefaultMapRack1()
        {
            Console.WriteLine("Process_DefaultMapRack1");
            for (UInt16 i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                OutputMappingArraySv[i].Data = new byte[] { (byte)i };
                OutputMappingArraySv[i].NotifySubscriber();
            }
        }
        /// <summary>
        /// Maps virtual socket 64 + i to the single output MaxNumberOfOutputsPerRack + i, so i = 0
        /// sends socket 64 to the first output after rack 1's range.
        /// </summary>
        private void Process_DefaultMapRack2()
        {
            Console.WriteLine("Process_DefaultMapRack2");

            for (UInt16 i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                OutputMappingArraySv[i + 64].Data = new byte[] { (byte)(i + BaseObject.MaxNumberOfOutputsPerRack) };
                OutputMappingArraySv[i + 64].NotifySubscriber();
            }
        }

        /// <summary>
        /// First trims every assigned mapping to the outputs in [MaxNumberOfOutputsPerRack, 2 ×
        /// MaxNumberOfOutputsPerRack). Then it sets the first MaxNumberOfOutputsPerRack virtual
        /// sockets to the 255 marker and notifies each.
        /// </summary>
        private void Process_ClearMapRack1()
        {
            Console.WriteLine("Process_ClearMapRack1");
            short Rack1Start = (short)BaseObject.MaxNumberOfOutputsPerRack;
            short Rack1End = (short)(BaseObject.MaxNumberOfOutputsPerRack + BaseObject.MaxNumberOfOutputsPerRack);

            ClearRacks(Rack1Start, Rack1End);
            for (UInt16 i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                OutputMappingArraySv[i].Data = new byte[] { (byte)255 };
                OutputMappingArraySv[i].NotifySubscriber();
            }
        }
        /// <summary>
        /// First trims every assigned mapping to the outputs in [0, MaxNumberOfOutputsPerRack).
        /// Then it sets the virtual sockets from index 64 onward to the 255 marker and notifies
        /// each.
        /// </summary>
        private void Process_ClearMapRack2()
        {
            Console.WriteLine("Process_ClearMapRack2");
            short Rack2Start = 0;
            short Rack2End = (short)BaseObject.MaxNumberOfOutputsPerRack;

            ClearRacks(Rack2Start, Rack2End);
            for (UInt16 i = 0; i < BaseObject.MaxNumberOfOutputsPerRack; i++)
            {
                OutputMappingArraySv[i + 64].Data = new byte[] { (byte)255 };
                OutputMappingArraySv[i + 64].NotifySubscriber();
            }
        }

        /// <summary>
        /// Drops the current selection, then rewrites each assigned mapping among the first 2 ×
        /// MaxNumberOfOutputsPerRack sockets to keep only the outputs with StartOutput &lt;= value
        /// &lt; EndOutput. A mapping left empty becomes the single 255 marker. Every assigned
        /// mapping is notified, even if unchanged, while unassigned ones are skipped. For example,
        /// the range [0, 64) turns {3, 70} into {3} and {70} into {255}.
        /// </summary>
        private void ClearRacks(short StartOutput, short EndOutput)
        {
            if (VirtualSelectedSocket != 255)
            {
                SocketMapperWindows.VirtualSocketsArray[VirtualSelectedSocket].Selected_Value = 255;
                VirtualSelectedSocket = 255; //Default unassigned
            }
            // Reused for every socket and cleared before each mapping is filtered.
            List<byte> x = new List<byte>();

            for (UInt16 i = 0; i < BaseObject.MaxNumberOfOutputsPerRack*2; i++)
            {
                byte[] SockArray = OutputMappingArraySv[i].Data;
                if (SockArray[0] != 255)
                {
                    x.Clear();
                    //Loop through and keep the outputs inside the given range
                    for (int k = 0; k < SockArray.Length; k++)
                    {
                        if (SockArray[k] >= StartOutput && SockArray[k] < EndOutput)
                        {
                            x.Add(SockArray[k]);
                        }
                    }
                    if (x.Count() != 0)
                    {
                        byte[] TempOPArray = new byte[x.Count()];
                        for (int k = 0; k < x.Count(); k++)
                        {
                            TempOPArray[k] = x[k];
                        }
                        OutputMappingArraySv[i].Data = TempOPArray;
                        OutputMappingArraySv[i].NotifySubscriber();
                    }
                    else
                    {
                        OutputMappingArraySv[i].Data = new byte[] { 255 };
                        OutputMappingArraySv[i].NotifySubscriber();
                    }
                }
            }
            // The window refreshes its racks once, after all mappings have been rewritten.
            SocketMapperWindows.UpdateRacks();
        }
    }
}
#pragma warning restore CS1591 // Ignore 'Missing XML comment for publicly visible type or member' for the SDK
