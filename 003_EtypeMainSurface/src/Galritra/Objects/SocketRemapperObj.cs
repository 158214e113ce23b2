using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// This is the socket mapper object
    /// </summary>
    public class SocketRemapperObj : SurfaceObject
    {
        private Etype_MainSurface.MainSurfaceDm MyDm;
        private Etype_MainSurface.OutputSocketMapper SocketMapperWindows;
        /// <summary>
        /// the function handler type for functions attached to state variables
        /// </summary>
        /// <param name="SvID"></param>
        public delegate void CommandHandler ( StateVariableIDs.SocketMapperSvIDs SvID );

        /// <summary>
        /// This is a map of State variable IDs to state variable instances - it is essentially the
        /// StateVare area for this object. The IDs (entries into this map) will be the IDs from
        /// the Ids file XML file... Note that the ID is a 16 bit value, therefore the high byte
        /// will be used for object instance identification. For instance, a 3 input mixCore will
        /// have ports 0, 1 and 2 in use as well as a mix on port and several other things. The three 
        /// outputs will themselves have an instance number from 0 to 2. This allows array like access
        /// </summary>
        public System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, StateVars> SvMap =
                       new System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, StateVars>();

        //*****************************************************************************************
        /// <summary>
        /// A list of the controls assocated with the state variables. Ths map is kept in step
        /// with the SvMark. This allows the controls related to state variable events to be further 
        /// processed.
        /// </summary>
        //*****************************************************************************************
        public System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, object> WindObjMap =
            new System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, object>();

        /// <summary>
        /// A map of state variable IDs to the functions called when the state variable changes
        /// </summary>
        public System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, CommandHandler> SvFunctionMap =
            new System.Collections.Generic.Dictionary<StateVariableIDs.SocketMapperSvIDs, CommandHandler>();
        /// <summary>
        /// The window bound to this object
        /// </summary>
        public System.Windows.Window SRM_wnd; 

        /// <summary>
        /// These hold the last rack type acted on. A rack-present update does work only when its
        /// type differs from the stored one.
        /// </summary>
        private BaseObject.eMegCommsRackTypes CurrentRack1;
        private BaseObject.eMegCommsRackTypes CurrentRack2;

        /// <summary>
        /// These generic names are used until TestForRacksStatus picks a name set for the rack
        /// type.
        /// </summary>
        private string[] InputStringsRack1 = BaseObject.SystemInputSocketNames;
        private string[] OutputStringsRack1 = BaseObject.SystemOutPutSocketNames;

        private string[] InputStringsRack2 = BaseObject.SystemInputSocketNames;
        private string[] OutputStringsRack2 = BaseObject.SystemOutPutSocketNames;

        private ushort MaxInputSocketsRack1;
        private ushort MaxInputSocketsRack2;

        private ushort MaxoutputSocketsRack1; 
        private ushort MaxoutputSocketsRack2;

        private StateVarsString ChannelSV = new StateVarsString("Test Name", false, false);
        public StateVarsSwitch Rack1PresentSv = new StateVarsSwitch(0, false, false);
        public StateVarsSwitch Rack2PresentSv = new StateVarsSwitch(0, false, false);
        /// <summary>
        /// 0xFF means no virtual socket is selected for editing. Any other value is the 0-based
        /// index of the selected socket.
        /// </summary>
        private ushort VirtualSelectedSocket = 0xFF;

        private StateVarsSwitch[] AssignedToMixerArraySv = new StateVarsSwitch[128];
        /// <summary>
        /// Virtual map assigned to OP (not supported by AMON)
        /// </summary>
        public bool get_AssignedToMixer(ushort SocketNo)
        {
            // Any nonzero value counts as assigned. SocketNo must be below 128.
            if ( AssignedToMixerArraySv[SocketNo].Data == 0 )
                return false;
            else
                return true;
        }

        /// <summary>
        /// assigned output Rack1 to virtual array
        /// </summary>

        private StateVarsBlock[] OutputMappingArraySv = new StateVarsBlock[128];
        /// <summary>
        /// Rack output value assigned to virtual socket
        /// </summary>
        public byte [] get_AssignedOutputsRackArray(ushort SocketNo)
        {
            // A map of {0xFF} means the socket has no output.
            return ( OutputMappingArraySv[SocketNo].Data );
        }

        private StateVarsString[] VirtualOpRackCustomNamesArraySv = new StateVarsString[128];
        /// <summary>
        /// custom name
        /// </summary>
        public string get_CustomNameArray(ushort SocketNo)
        {
            return ( VirtualOpRackCustomNamesArraySv[SocketNo].Data );
        }

        /// <summary>
        /// The callback for virtual socket press events
        /// </summary>
        public VirtualSocketCallback VirtualSocketEventHandler { get; set; }

        /// <summary>
        /// Construct the object
        /// </summary>
        /// <param name="dm"></param>
        public SocketRemapperObj(DeviceManager dm)
          : base(dm)
        {
            MyDm = (Etype_MainSurface.MainSurfaceDm)dm;
            // The page starts hidden, so the first Button_SRM press shows it.
            DisplayPageProperty = false;

            SvMap.Add(StateVariableIDs.SocketMapperSvIDs.Rack1Present, Rack1PresentSv);
            SvMap.Add(StateVariableIDs.SocketMapperSvIDs.Rack2Present, Rack2PresentSv);

            StateVariableIDs.SocketMapperSvIDs OpMapSvNumber;
            StateVariableIDs.SocketMapperSvIDs AssignedMapSvNumber;
            StateVariableIDs.SocketMapperSvIDs CustomNameSvNumber;

            OpMapSvNumber = StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0;
            AssignedMapSvNumber = StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0;
            CustomNameSvNumber = StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0;

            // Each of the 128 virtual sockets gets three state variables: its output map, its
            // assigned flag and its name. Maps start as {0xFF}, the unassigned marker that every
            // reader tests element 0 for.
            for (ushort Index = 0; Index < 128; Index++)
            {
                // create SVs and bind them to state variable map
                OutputMappingArraySv[Index] = new StateVarsBlock(new byte[1] {0xff}, false, false);
                SvMap.Add(OpMapSvNumber, OutputMappingArraySv[Index]);

                // Virtual sockets below MaxNumberOfOutputsPerRack get the rack 1 handler and the
                // rest get the rack 2 handler. IDs in each block are consecutive from their start
                // value, which lets a handler recover the socket index by subtracting that start.
                if ( Index < BaseObject.MaxNumberOfOutputsPerRack )
                    SvFunctionMap[OpMapSvNumber++] = AssignedOutputsRack1_Function;
                else
                    SvFunctionMap[OpMapSvNumber++] = AssignedOutputsRack2_Function;
                
                AssignedToMixerArraySv[Index] = new StateVarsSwitch(0, false, false);
                SvMap.Add(AssignedMapSvNumber, AssignedToMixerArraySv[Index]);
                SvFunctionMap[AssignedMapSvNumber++] = VirtualAssignedOpRackArray_Function;

                // Default names are 1-based, so index 0 is named "Socket 1".
                VirtualOpRackCustomNamesArraySv[Index] = new StateVarsString(string.Format( "Socket {0}", Index + 1 ), false, false);
                SvMap.Add(CustomNameSvNumber, VirtualOpRackCustomNamesArraySv[Index]);
                SvFunctionMap[CustomNameSvNumber++] = VirtualNameOpRackArray_Function;
            }

            SvFunctionMap[StateVariableIDs.SocketMapperSvIDs.Rack1Present] = Rack1Present_Function;
            SvFunctionMap[StateVariableIDs.SocketMapperSvIDs.Rack2Present] = Rack2Present_Function;

            // bind all the StateVars to this object
            foreach (var SvToObject in SvMap)
            {
                // Parent is set only for state variables already in SvMap, so this loop must stay
                // after every SvMap.Add call.
                SvToObject.Value.Parent = this;
            }

            // bind virtual socket handler
            VirtualSocketEventHandler += Process_EventVirtualSockPress;
        }

        /// <summary>
        /// Called after all the hardware definitions etc for the Rack Controller has been parsed and before the first audiorack state message is sent
        /// </summary>
        public void AudioRackRunning()
        {
        }

        /// <summary>
        /// Add any hardware event assignments required by this surface object
        /// </summary>
        public void addHardwareEventsIn()
        {

        }

        /// <summary>
        /// Reads the rack types from MyDm rather than from the state variables, and refreshes the
        /// counts and name sets of both racks together.
        /// </summary>
        private void TestForRacksStatus()
        {

            // Counts are looked up by the numeric value of the rack type. Types with no case below
            // fall back to the generic names.
            MaxInputSocketsRack1 = BaseObject.InputCountRack[(ushort)MyDm.Rack1Present];
            MaxInputSocketsRack2 = BaseObject.InputCountRack[(ushort)MyDm.Rack2Present];
            MaxoutputSocketsRack1 = BaseObject.OutputCountRack[(ushort)MyDm.Rack1Present];
            MaxoutputSocketsRack2 = BaseObject.OutputCountRack[(ushort)MyDm.Rack2Present];

            switch (MyDm.Rack1Present)
            {
                case BaseObject.eMegCommsRackTypes.MADI:
                    InputStringsRack1 = BaseObject.SystemInputMadiSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutMadiSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.Dante:
                    InputStringsRack1 = BaseObject.SystemInputDanteSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutDanteSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.AES:
                    InputStringsRack1 = BaseObject.SystemInputAesSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutAesSocketNames;
                    break;
                default:
                    InputStringsRack1 = BaseObject.SystemInputSocketNames;
                    OutputStringsRack1 = BaseObject.SystemOutPutSocketNames;
                    break;
            }

            switch (MyDm.Rack2Present)
            {
                case BaseObject.eMegCommsRackTypes.MADI:
                    InputStringsRack2 = BaseObject.SystemInputMadiSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutMadiSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.Dante:
                    InputStringsRack2 = BaseObject.SystemInputDanteSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutDanteSocketNames;
                    break;
                case BaseObject.eMegCommsRackTypes.AES:
                    InputStringsRack2 = BaseObject.SystemInputAesSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutAesSocketNames;
                    break;
                default:
                    InputStringsRack2 = BaseObject.SystemInputSocketNames;
                    OutputStringsRack2 = BaseObject.SystemOutPutSocketNames;
                    break;
            }
        }

        //*****************************************************************************************
        /// <summary>
        /// if a state variable we are interested in is changed, we need to update the GUI and also
        /// calculate and send changed variable messages to the CDCH. when we receive a message, 
        /// look it the state variable map, SvMap, then publish the message to the state variable 
        /// concerned. If the state variable has changed, it will call the "SvChangedObserver" which will
        /// set the state variable changed flag inside BaseObject
        /// </summary>
        /// <param name="SvID"></param>
        //*****************************************************************************************

        public void Rack1Present_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("Rack1Present_Function");

            // Only a change of rack type triggers any work. TestForRacksStatus runs before
            // CurrentRack1 is updated. A rack reported as NotPresent is recorded, but the page is
            // not renamed.
            if ((BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data != CurrentRack1)
            {
                TestForRacksStatus();
                CurrentRack1 = (BaseObject.eMegCommsRackTypes)Rack1PresentSv.Data;

                if (CurrentRack1 != BaseObject.eMegCommsRackTypes.NotPresent)
                    SocketMapperWindows.RenameRack1(OutputStringsRack1, MaxoutputSocketsRack1);
            }
        }

        public void Rack2Present_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("Rack2Present_Function");

            // Same rule as rack 1: act only on a change of type, and rename the page only for a
            // rack that is present.
            if ( (BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data != CurrentRack2 )
            {
                TestForRacksStatus();
                CurrentRack2 = (BaseObject.eMegCommsRackTypes)Rack2PresentSv.Data;

                if (CurrentRack2 != BaseObject.eMegCommsRackTypes.NotPresent)
                    SocketMapperWindows.RenameRack2(OutputStringsRack2, MaxoutputSocketsRack2);

            }
        }

        public void AssignedOutputsRack1_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("AssignedOutputsRack1_Function");

            // Gives the virtual socket index. The constructor assigns IDs from OpRack1MapStart
            // upward to the first MaxNumberOfOutputsPerRack sockets.
            ushort SocketNo = (ushort)(SvID - StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0);



            StateVars SvTemp;

            //get state variable from SV ID map
            SvMap.TryGetValue(SvID, out SvTemp);

            //convert state variable to preferred class instance
            var AssignedOPValue = (StateVarsBlock)SvTemp;

            bool AssignedToMixer = false;
            bool InEditMode = false;

            if (AssignedToMixerArraySv[SocketNo].Data != 0)
                AssignedToMixer = true;

            // Any value other than 0xFF means a virtual socket is being edited, and that changes
            // how outputs are drawn.
            if (VirtualSelectedSocket != 0xFF)
                InEditMode = true;

            var AssignedMap = AssignedOPValue.Data;


            // {0xFF} is the unassigned marker, so the socket is shown as unused. Any other map has
            // each of its outputs drawn with the socket's name.
            if (AssignedMap.Length == 1 && AssignedMap[0] == 0xFF)
            {
                SocketMapperWindows.SelectRackSocket(SocketNo, InEditMode, false, false, "");
                SocketMapperWindows.UsedVirtualSocket(SocketNo, false);
            }
            else
            {
                for ( ushort Index = 0; Index < AssignedMap.Length; Index++ )
                {
                    if (AssignedMap[Index] != 0xFF)
                    {
                        SocketMapperWindows.SelectRackSocket(AssignedMap[Index], InEditMode, AssignedToMixer, true, VirtualOpRackCustomNamesArraySv[SocketNo].Data);
                        SocketMapperWindows.UsedVirtualSocket(SocketNo, true);
                    }
                    else
                        Console.WriteLine("NOT Assigned");
                }
            }
            
            // With rack 2 sockets starting at 64, index 63 is the highest index this handler
            // reaches. A clear of rack 1 flagged on the page is therefore finished and redrawn
            // only once, when that socket's update arrives.
            if ( SocketNo == 63 )
            {
                if (SocketMapperWindows.ClearRack1_Property == true)
                {
                    SocketMapperWindows.ClearRack1_Property = false;
                    SocketMapperWindows.refreshDisplayRack1(false);
                }
            }
        }

        public void AssignedOutputsRack2_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("AssignedOutputsRack2_Function");

            // This is the offset from OpRack2MapStart. Adding 64 below turns it into the virtual
            // socket index, because rack 2 sockets occupy array entries 64 upward.
            ushort SocketNo = (ushort)( SvID - StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0 );


            StateVars SvTemp;

            //get state variable from SV ID map
            SvMap.TryGetValue(SvID, out SvTemp);

            //convert state variable to preferred class instance
            var AssignedOPValue = (StateVarsBlock)SvTemp;

            var AssignedMap = AssignedOPValue.Data;

            bool AssignedToMixer = false;
            if (AssignedToMixerArraySv[SocketNo + 64].Data != 0)
                AssignedToMixer = true;

            bool InEditMode = false;
            if (VirtualSelectedSocket != 0xFF)
                InEditMode = true;

            if (AssignedMap.Length == 1 && AssignedMap[0] == 0xFF)
            {                
                SocketMapperWindows.SelectRackSocket((ushort)(SocketNo + 64), InEditMode, false, false, "");
                SocketMapperWindows.UsedVirtualSocket((ushort)(SocketNo + 64), false);
            }
            else
            {
                for (ushort Index = 0; Index < AssignedMap.Length; Index++)
                {
                    if (AssignedMap[Index] != 0xFF)
                    {
                        SocketMapperWindows.SelectRackSocket(AssignedMap[Index], InEditMode, AssignedToMixer, true, VirtualOpRackCustomNamesArraySv[SocketNo + 64].Data);
                        SocketMapperWindows.UsedVirtualSocket((ushort)(SocketNo + 64), true);
                    }
                    else
                        Console.WriteLine("NOT Assigned");
                }
            }

            // As for rack 1, the update of this handler's last socket completes a pending clear
            // and redraws rack 2 once.
            if (SocketNo == 63)
            {
                if (SocketMapperWindows.ClearRack2_Property == true)
                {
                    SocketMapperWindows.ClearRack2_Property = false;
                    SocketMapperWindows.refreshDisplayRack2(false);
                }
            }
        }

        private void VirtualNameOpRackArray_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("VirtualNameOpRackArray_Function");

            ushort SocketNo = (ushort)( SvID - StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 );

            StateVars SvTemp;

            //get state variable from SV ID map
            SvMap.TryGetValue(SvID, out SvTemp);

            //convert state variable to preferred class instance
            var TempName = (StateVarsString)SvTemp;

            // The socket index is the offset from VirtualOpRackCustomNamesArrayStart.
            SocketMapperWindows.updateVirtualSocketsName(SocketNo, TempName.Data);
        }

        private void VirtualAssignedOpRackArray_Function(StateVariableIDs.SocketMapperSvIDs SvID)
        {
            System.Console.WriteLine("VirtualAssignedOpRackArray_Function");

            ushort SocketNo = (ushort)( SvID - StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 );

            StateVars SvTemp;

            //get state variable from SV ID map
            SvMap.TryGetValue(SvID, out SvTemp);

            // Here only a value of 1 marks the socket as assigned, and any other value clears it.
            // The socket's mapped outputs follow that state. An unassigned map is skipped.
            if ( ((StateVarsSwitch)SvTemp).Data == 1 )
            {   
                SocketMapperWindows.VirtUpdateSocketSelection(SocketNo, true );
            
                byte[] TempArray = OutputMappingArraySv[SocketNo].Data;
        
                if (TempArray.Length >= 1)
                {
                    if ( TempArray[0] != 255 )
                    {
                        for (ushort Index = 0; Index < TempArray.Length; Index++)
                        {
                            SocketMapperWindows.AssignedUsedVirtualSocket(TempArray[Index], true);                        
                        }
                    }
                }
            }
            else
            {  
                SocketMapperWindows.VirtUpdateSocketSelection(SocketNo, false);                
            
                byte[] TempArray = OutputMappingArraySv[SocketNo].Data;
        
                if (TempArray.Length >= 1)
                {
                    if (TempArray[0] != 255)
                    {
                        for (ushort Index = 0; Index < TempArray.Length; Index++)
                        {
                            SocketMapperWindows.AssignedUsedVirtualSocket(TempArray[Index], false);                    
                        }
                    }
                }
            }
        }

        private AssignmentSet AssSetSRM;
        /// <summary>
        /// a single mix1x6 assignment set
        /// </summary>
        public AssignmentSet SingleAssSetSRM_AssignementSet { get { return AssSetSRM; } set { AssSetSRM = value; } }

        /// <summary>
        /// This is a assignment list for a single mix assignment
        /// </summary>
        /// <returns></returns>
        public AssignmentSet CreateAssignementSetForSRM(string objname)
        {
            // Replaces any earlier set. Rack controller name 2 serves rack 1 and name 3 serves
            // rack 2. Both racks use the same remote IDs and differ only in their local IDs, which
            // are offset by 64 for rack 2.
            AssSetSRM = new AssignmentSet( "Socket Remapper", MyDm);

            AssSetSRM.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)378,
                (ushort)StateVariableIDs.SocketMapperSvIDs.Rack1Present, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack1Present,
                Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);

            AssSetSRM.AddAssignment(Name, Globals.STR_AudioRackName, (ushort)379,
                (ushort)StateVariableIDs.SocketMapperSvIDs.Rack2Present, (ushort)StateVariableIDs.SocketMapperSvIDs.Rack2Present,
                Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
           
            // Each loop binds remote ID base + Index to local ID start + Index. Example: on rack
            // 1, Index 5 binds 287 to VirtualOpRackCustomNamesArrayStart + 5.
            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[2],
                    (ushort)( 282 + Index ),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[3],
                    (ushort)(282 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + 64 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualNameOpRackArray_0 + 64 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[2],
                    (ushort)(218 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack1_0 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[3],
                    (ushort)(218 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.AssignedOutputsRack2_0 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[2],
                    (ushort)(90 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                AssSetSRM.AddAssignment(Name, BaseObject.RackControllerNames[3],
                    (ushort)(90 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + 64 + Index),
                    (ushort)(StateVariableIDs.SocketMapperSvIDs.VirtualAssignmentToMixer_0 + 64 + Index),
                 Message.eConnectionControlCodes.GenericConnection, Message.eEventMode.ImmediateMsg);
            }
            return AssSetSRM;
        }

        ///<summary>
        ///This is the static message entry point for messages from DALRIVIK H - we need to find the state variable
        ///that this message applies to and publish it to that state variable - This will the generate a state
        ///variable changed flag within the state variable - therfore alerting the system that a state variable
        ///has changed so that it can act on the change as reequired
        ///</summary>
        ///<remarks>
        ///copy and paste this into your object with all the state variablename components replaced with your
        ///object names
        ///</remarks>
        ///<param name="message">
        ///the message object that contains the message data
        ///</param>
        public override ushort EntryPointMessage(Message message)
        {
            // Any exception is logged and swallowed, and 0 is returned in every case.
            try
            {
                // A StateSimple message updates the state variable, runs its handler on the
                // calling thread, then posts any window update to the control's dispatcher.
                // StateSimpleGeneric does the same but does not call the handler.
                if (message.MessageType == Message.eMsgType.StateSimple)
                {
                    //get the sv parameter ID from the message,
                    //the high byte contian the instance
                    //and the lower 10 bits the SV number
                    ushort SvNumber = message.SvParamID;
                    StateVars SvTemp;

                    //get state variable from SV ID map
                    SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out SvTemp);

                    //look up and publish the state variable to the correct instance
                    DecodeMessage(message, SvTemp);

                    //Call the function associated with the state variable,
                    //this is how we interpret the state variable changed events
                    CommandHandler TempHandler;
                    SvFunctionMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out TempHandler);

                    // An ID with no entry in SvFunctionMap is only stored.
                    if (TempHandler != null)
                        TempHandler((StateVariableIDs.SocketMapperSvIDs)SvNumber);

                    //send a message to the window to process the state variable change
                    object WindObjTemp;
                    WindObjMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out WindObjTemp);
                    var SetControlState = (UserControl)WindObjTemp;

                    var ObjectType = ObjType;

                    // BeginInvoke queues the update on the control's thread and returns without
                    // waiting for it.
                    if (SetControlState != null)
                        SetControlState.Dispatcher.BeginInvoke(new UpdateSingleSRMStatus(UpdateSingleSRM), SetControlState, ObjectType, (StateVariableIDs.SocketMapperSvIDs)SvNumber);
                }

                else if (message.MessageType == Message.eMsgType.StateSimpleGeneric)
                {
                    //get the sv parameter ID from the message,
                    //the high byte contian the instance
                    //and the lower 10 bits the SV number
                    ushort SvNumber = message.SvParamID;
                    StateVars SvTemp;

                    //get state variable from SV ID map
                    SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out SvTemp);

                    //look up and publish the state variable to the correct instance
                    DecodeMessage(message, SvTemp);


                    object WindObjTemp;
                    WindObjMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out WindObjTemp);
                    var SetControlState = (UserControl)WindObjTemp;


                    var ObjectType = ObjType;

                    if (SetControlState != null)
                        SetControlState.Dispatcher.BeginInvoke(new UpdateSingleSRMStatus(UpdateSingleSRM), SetControlState, ObjectType, (StateVariableIDs.SocketMapperSvIDs)SvNumber);

                }
                else
                {
                    // Other message types are passed to the base class.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Can't find SV in this SocketRemapper object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(string.Format(ex.ToString(), new object[] { }), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        private delegate void UpdateSingleSRMStatus(UserControl r, int objtype,
StateVariableIDs.SocketMapperSvIDs SvID);

        //*****************************************************************************************
        /// <summary>
        /// map state variables to wind objects
        /// </summary>
        /// <param name="wnd"></param>
        //*****************************************************************************************
        public void MapSVIdsToWndObjMap(Window wnd)
        {
            // Stores the window and empties WindObjMap. While WindObjMap is empty, incoming
            // messages post no window updates.
            SRM_wnd = wnd;
            WindObjMap.Clear();

        }

        /// <summary>
        /// This gets a state variable from the state variable bit field, based on the SV ID
        /// </summary>
        /// <param name="SvNumber"></param>
        /// <returns></returns>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars SvTemp;
            // Returns null for an ID not in SvMap.
            SvMap.TryGetValue((StateVariableIDs.SocketMapperSvIDs)SvNumber, out SvTemp);
            return (SvTemp);
        }

        #region Legacy Methods

        public bool DisplayPageProperty { get; set; }

        /// <summary>
        /// handle a hardware event callback and arrange to display the page if
        /// required
        /// </summary>
        /// <param name="DataBlock"></param>
        /// <param name="HardwareEvent"></param>
        public override void HardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            // Button_SRM toggles the page. The window and the assignment set are created once, on
            // the first show. The set is activated only after the window exists, because the
            // handlers it feeds draw on the window.
            if (HardwareEvent == BaseObject.HardwareEventIds.Button_SRM)
            {
                if (!DisplayPageProperty)
                {
                    if (SocketMapperWindows == null)
                    {
                        SocketMapperWindows = new Etype_MainSurface.OutputSocketMapper();
                        SocketMapperWindows.MainSurfaceDm_Property = MyDm;                        
                        SocketMapperWindows.SocketReMapper_Property = this;

                        CreateAssignementSetForSRM("Remapper");

                    }
                    SocketMapperWindows.Show();
                    SocketMapperWindows.Top = 0.0;
                    SocketMapperWindows.Left = 1920;
                    SocketMapperWindows.Topmost = true;
                    DisplayPageProperty = true;
                    // Both showing and hiding end edit mode, so the page always opens with no
                    // virtual socket selected.
                    VirtualSelectedSocket = 0xFF;
                    AssSetSRM.ActivateSet();
                }
                else
                {
                    DisplayPageProperty = false;
                    SocketMapperWindows.Hide();
                    VirtualSelectedSocket = 0xFF;
                    // The set is deactivated while the page is hidden.
                    AssSetSRM.DeActivateSet();
                }
            }
        }
        #endregion

        private void UpdateSingleSRM(UserControl r, int objtype, StateVariableIDs.SocketMapperSvIDs SvID)
        {
        }

        /// <summary>
        /// Draws every output mapped to the socket with its name, outside edit mode. An unassigned
        /// socket draws nothing.
        /// </summary>
        public void SelectedVirtualSocket ( ushort SelectedSocket )
        {
            byte[] AssignedMap = OutputMappingArraySv[SelectedSocket].Data;

            if (AssignedMap.Length >= 1)
            {
                if (AssignedMap[0] != 255)
                {
                    for (ushort Index = 0; Index < AssignedMap.Length; Index++)
                    {
                        Console.WriteLine("Assigned {0}", AssignedMap[Index]);
                        SocketMapperWindows.SelectRackSocket(AssignedMap[Index], false, true, false, VirtualOpRackCustomNamesArraySv[SelectedSocket].Data);
                    }
                }
            }
        }

        public void oldSelectedVirtualSocket(ushort SelectedSocket)
        {
            // Check each output mapping array for all values where it matches the 
            // newly selected output via SelectedSocket and mark appropriately
            for (ushort VirtualIndex = 0; VirtualIndex < OutputMappingArraySv.Length; VirtualIndex++)
            {
                byte[] AssignedMap = OutputMappingArraySv[VirtualIndex].Data;

                if (AssignedMap.Length >= 1)
                {
                    for ( ushort Index = 0; Index < (AssignedMap.Length - 1 ); Index++)
                    {
                        Console.WriteLine("Assigned {0}", AssignedMap[Index]);
                        SocketMapperWindows.SelectRackSocket(AssignedMap[Index], false, true, false, "");
                    }
                }
            }
        }
        /// <summary>
        /// Sets shouldReturn when DestOutput already appears in the map of any virtual socket other
        /// than SourceOutput. Sockets whose element 0 is 255 are unassigned and are skipped. Every
        /// map must hold at least one byte, since element 0 is read before the length is looked at.
        /// </summary>
        private void AddToOutputExtracted(int SourceOutput, int DestOutput, out bool shouldReturn)
        {
            shouldReturn = false;

            for (ushort VirtualIndex = 0; VirtualIndex < 128; VirtualIndex++)
            {
                if (VirtualIndex != SourceOutput)
                {
                    byte[] AssignedMap = OutputMappingArraySv[VirtualIndex].Data;

                    if (AssignedMap[0] != 255)
                    {
                        for (ushort Index = 0; Index < AssignedMap.Length; Index++)
                        {
                            if (AssignedMap[Index] == DestOutput)
                            {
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
        /// Toggles physical output DestOutput in the map of virtual socket SourceOutput. An output
        /// already in the map of any other virtual socket is left alone, so each physical output
        /// belongs to at most one virtual socket. Example: map {3, 7} with Dest 9 becomes {3, 7,
        /// 9}, and a second press on 9 gives {3, 7} again.
        /// </summary>
        public void AddToOutput(int SourceOutput, int DestOutput)
        {
            bool shouldReturn;            
            byte[] AssignedMap = OutputMappingArraySv[SourceOutput].Data;

            // A single 0xFF entry is the unassigned marker, so the first output overwrites it
            // instead of being appended to it.
            if (AssignedMap.Length == 1 && AssignedMap[0] == 255)
            {
                Console.WriteLine("not Assigned");
                AddToOutputExtracted(SourceOutput, DestOutput, out shouldReturn);
                if (shouldReturn)
                return;
                else
                {
                    // Element 0 of the existing one-byte array is overwritten in place, and the
                    // explicit notify then publishes the change.
                    OutputMappingArraySv[SourceOutput].Data[0] = (byte)DestOutput;
                    OutputMappingArraySv[SourceOutput].NotifySubscriber();
                }
                return;
            }
            else if (AssignedMap.Length >= 1)
            {
                Console.WriteLine("Assigned to 1");
                var TempArray = OutputMappingArraySv[SourceOutput].Data;                
                AddToOutputExtracted(SourceOutput, DestOutput, out shouldReturn);
                if (shouldReturn)
                return;
                // Copy TempArray to Newer array but without the value in DestOutput in case we are deselecting
                var TempArrayBack = new byte[TempArray.Length];
                // Counts the entries kept in TempArrayBack. Because an output appears at most once
                // in a map, the count ends one short of TempArray.Length when Dest was found.
                int EndCopyMarker = 0;
                Boolean DestFound = false;

                for (ushort ArrayIndex = 0; ArrayIndex < TempArray.Length; ArrayIndex++)
                {
                    if (TempArray[ArrayIndex] == DestOutput)
                    {
                        DestFound = true;
                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");
                    }
                    else
                        TempArrayBack[EndCopyMarker++] = TempArray[ArrayIndex];
                }

                // If Dest not already assigned then attach it, otherwise remove it from the mapping
                if (DestFound == false)
                {
                    var NewArray = new byte[TempArray.Length + 1];
                    System.Array.Copy(TempArray, NewArray, TempArray.Length);
                    NewArray[TempArray.Length] = (byte)DestOutput;
                    OutputMappingArraySv[SourceOutput].Data = NewArray;
                }
                else
                {
                    // Removing the last remaining output must not leave an empty array, because
                    // every reader indexes element 0.
                    if ((TempArray.Length - 1) != 0)
                    {
                        var NewArray = new byte[TempArray.Length - 1];
                        System.Array.Copy(TempArrayBack, NewArray, TempArray.Length - 1);
                        
                        // Update SM GUI to remove DCS socket assignment given to our rack
                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");
                        OutputMappingArraySv[SourceOutput].Data = NewArray;
                    }
                    else
                    {
                        // Removing the only output resets the map to {255}, clears the socket's
                        // highlight and ends edit mode, so the next press starts a fresh
                        // selection.
                        SocketMapperWindows.VirtualSocketsArray[SourceOutput].Selected_Value = 255;
                        SocketMapperWindows.SelectRackSocket((byte)DestOutput, false, false, false, "");
                        OutputMappingArraySv[SourceOutput].Data = new byte[1]{255};
                        VirtualSelectedSocket = 255;
                    }
                }

                OutputMappingArraySv[SourceOutput].NotifySubscriber();
                return;
            }

            Console.WriteLine("Assigned");

        }

        /// <summary>
        /// Returns null for a socket number past the 128 maps.
        /// </summary>
        public byte[] GetSocket_Property(ushort SocketNo)
        {
            if (SocketNo < OutputMappingArraySv.Length)
                return OutputMappingArraySv[SocketNo].Data;
            return null;
        }

        private void Process_EventVirtualSockPress(BaseObject.SocketMapperEventIds EventID, ushort SocketNo)
        {
            System.Console.WriteLine("Process_EventVirtualSockPress");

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
                default:
                    break;
            }
        }

        /// <summary>
        /// Redraws the outputs mapped to SocketNo, in edit mode or not as requested. An unassigned
        /// map draws nothing.
        /// </summary>
        private void Process_VirtualSockPressExtracted(ushort SocketNo, Boolean InEditMode)
        {
            Boolean AssignedToMixer = false;
            if (AssignedToMixerArraySv[SocketNo].Data != 0)
                AssignedToMixer = true;

            var AssignedMap = OutputMappingArraySv[SocketNo].Data;

            if (AssignedMap.Length >= 1)
            {
                if (AssignedMap[0] != 255)
                {
                    for (ushort Index = 0; Index < AssignedMap.Length; Index++)
                    {
                        SocketMapperWindows.SelectRackSocket(AssignedMap[Index], InEditMode, AssignedToMixer, true, VirtualOpRackCustomNamesArraySv[SocketNo].Data);
                    }
                }
            }
        }

        /// <summary>
        /// SocketNo arrives 1-based and is made 0-based. The first press selects a socket for
        /// editing. A press on another socket moves the selection to it, and a press on the
        /// selected socket ends editing. VirtualSelectedSocket holds the selection, with 255
        /// meaning none.
        /// </summary>
        private void Process_VirtualSockPress(ushort SocketNo)
        {
            System.Console.WriteLine("VirtualSockPress");

            // We do this in case the socket count on Rack1/2 has changed
            SocketNo--;
            SocketMapperWindows.UpdateRacks();

            // Updated virtual socket for editing with some UI cues
            if (VirtualSelectedSocket == 255)
            {
                VirtualSelectedSocket = SocketNo;
                SocketMapperWindows.VirtualSocketsArray[SocketNo].Selected_Value = 1;
                Process_VirtualSockPressExtracted(SocketNo, true);
            }
            else // Previous socket was something else, update it
            {
                // The old selection is always un-highlighted first. The branches below decide
                // whether a new selection replaces it.
                SocketMapperWindows.VirtualSocketsArray[VirtualSelectedSocket].Selected_Value = 255;

                if (VirtualSelectedSocket != SocketNo)
                {
                    SocketMapperWindows.VirtualSocketsArray[SocketNo].Selected_Value = 1;
                    // The old socket's outputs are redrawn outside edit mode before the new
                    // socket's outputs are drawn in edit mode. Outputs the two share therefore end
                    // up showing the new selection.
                    Process_VirtualSockPressExtracted(VirtualSelectedSocket, false);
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

        private void Process_Rack1SockPress(ushort SocketNo)
        {
            // We do this because the virtual socket number is zero intially and the print area needs 1s based maths
            SocketNo--; // Because we want zero based maths here and off by one in the print sections
              
            // A rack press edits a mapping only while a virtual socket is selected. With none
            // selected it is ignored.
            if (VirtualSelectedSocket != 255)
                AddToOutput(VirtualSelectedSocket, SocketNo);       
        }

        private void Process_Rack2SockPress(ushort SocketNo)
        {
            Console.WriteLine("process_Rack1SockPress");

            // We do this because the virtual socket number is zero intially and the print area needs 1s based maths
            SocketNo += (ushort)(BaseObject.MaxNumberOfOutputsPerRack - 1); // Because we want zero based maths here and off by one in the print sections

            if ( VirtualSelectedSocket != 255 )
                AddToOutput(VirtualSelectedSocket, SocketNo);           
        }

        private void Process_DefaultMapRack1()
        {
            System.Console.WriteLine("Process_DefaultMapRack1");

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                byte[] Mapping = { (byte)Index  };

                OutputMappingArraySv[Index].Data = Mapping;
                OutputMappingArraySv[Index].NotifySubscriber();
            }
        }

        private void Process_DefaultMapRack2()
        {
            System.Console.WriteLine("Process_DefaultMapRack2");

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                // Virtual socket 64 + i maps to physical output MaxNumberOfOutputsPerRack + i,
                // which is the start of rack 2's range.
                byte[] Mapping = { (byte)(Index + BaseObject.MaxNumberOfOutputsPerRack) };

                OutputMappingArraySv[64 + Index].Data = Mapping;
                OutputMappingArraySv[64 + Index].NotifySubscriber();
            }
        }

        /// <summary>
        /// Rack 1 outputs are numbered below MaxNumberOfOutputsPerRack, and rack 2 outputs run from
        /// there up to twice that. ClearRacks strips rack 1 outputs from every map by keeping only
        /// the rack 2 range. The loop after it then resets the first MaxNumberOfOutputsPerRack
        /// virtual sockets to unassigned, overwriting whatever ClearRacks left in them.
        /// </summary>
        private void Process_ClearMapRack1()
        {
            System.Console.WriteLine("Process_ClearMapRack1");

            short StartOutput = (short)BaseObject.MaxNumberOfOutputsPerRack;
            short EndOutput = (short)(BaseObject.MaxNumberOfOutputsPerRack + BaseObject.MaxNumberOfOutputsPerRack);

            ClearRacks(StartOutput, EndOutput);

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++) 
            {
                OutputMappingArraySv[Index].Data = new byte[1] { 0xff };
                OutputMappingArraySv[Index].NotifySubscriber();
            }
        }

        /// <summary>
        /// Mirrors Process_ClearMapRack1. Rack 2 outputs are stripped from every map by keeping
        /// only the rack 1 range, and then the virtual sockets from 64 upward are reset to
        /// unassigned.
        /// </summary>
        private void Process_ClearMapRack2()
        {
            System.Console.WriteLine("Process_ClearMapRack2");

            short StartOutput = 0;
            short EndOutput = (short)(BaseObject.MaxNumberOfOutputsPerRack);

            ClearRacks(StartOutput, EndOutput);

            for (ushort Index = 0; Index < BaseObject.MaxNumberOfOutputsPerRack; Index++)
            {
                OutputMappingArraySv[Index + 64].Data = new byte[1] { 0xff };
                OutputMappingArraySv[Index + 64].NotifySubscriber();
            }
        }

        /// <summary>
        /// In every virtual socket's map, keeps only the outputs from StartOutput (inclusive) up to
        /// EndOutput (exclusive). A socket left with none becomes {0xFF}, and sockets that are
        /// already unassigned are not touched. Example: with 64 and 128, {3, 70} becomes {70} and
        /// {3} becomes {0xFF}.
        /// </summary>
        private void ClearRacks(short StartOutput, short EndOutput)
        {

            //Deselected virtual socket
            if (VirtualSelectedSocket != 255)
            {
                SocketMapperWindows.VirtualSocketsArray[VirtualSelectedSocket].Selected_Value = 255;
                VirtualSelectedSocket = 255;
            }

            for (ushort VirtualIndex = 0; VirtualIndex < (BaseObject.MaxNumberOfOutputsPerRack * 2); VirtualIndex++)
            {
                var AssignedMap = OutputMappingArraySv[VirtualIndex].Data;

                if (AssignedMap[0] != 255)
                {
                    System.Collections.Generic.List<byte> DataList = new System.Collections.Generic.List<byte>();
                    DataList.Clear();

                    for (int Index = 0; Index < AssignedMap.Length; Index++)
                        if ((AssignedMap[Index] >= StartOutput) && (AssignedMap[Index] < EndOutput))
                            DataList.Add(AssignedMap[Index]);

                    if (DataList.Count() != 0)
                    {
                        var FinalArray = new byte[DataList.Count];
                        for (int Index = 0; Index < DataList.Count; Index++)
                            FinalArray[Index] = DataList[Index];

                        OutputMappingArraySv[VirtualIndex].Data = FinalArray;
                        OutputMappingArraySv[VirtualIndex].NotifySubscriber();
                    }
                    else
                    {
                        OutputMappingArraySv[VirtualIndex].Data = new byte[1] { 0xff };
                        OutputMappingArraySv[VirtualIndex].NotifySubscriber();

                    }
                }
            }

            // The rack panels are refreshed once, after all maps have been rewritten.
            SocketMapperWindows.UpdateRacks();
        }

        /// <summary>
        /// This is the callback for socket press events
        /// </summary>
        /// <param name="SocketNo"> range 0 - BaseObject.MaxNumberOfSocketsPerRack
        /// </param>
        public delegate void VirtualSocketCallback ( BaseObject.SocketMapperEventIds EventID, ushort SocketNo );
    }

}
