/*
 * Builds the automation side of the centre surface and registers it with the device manager. First
 * it creates one switch state variable per control, filing each in svMap under its ID and its
 * handler in svFunctionMap, and sets this object as Parent of every state variable in svMap. Next
 * it creates the surface buttons tied to the main window's buttons. Then it builds arrays of
 * automation objects per input channel, output/mix slot, group, FX unit and IO rack, each taking
 * the next handle from DM.CurrentHandle and being registered by handle and by name. Because
 * handles are taken in order, moving any block changes every handle after it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Galritra;
using GalritraData;
using GalritraHelpLib;
using Galritra.Properties;
using GalritraGlobals;
using Etype_CentreSurface.Classes;
using Etype_CentreSurface.OpGEQCntrlClass;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : Galritra.Objects.AutomationSurfaceObject, IDisposable
    {
        private bool singleAssignments=true;
        //-------------------------------------------------------------------------------------
        // my place to hold the list of state variable functions if required
        private Dictionary<ushort, CommandHandler> svFunctionMap = new Dictionary<ushort, CommandHandler>();

        // a place to hold a map of state variables by index
        private Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds, Galritra.Objects.StateVars> svMap
            = new Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds, Galritra.Objects.StateVars>();

        // The type of objects that have an Object ref
        private Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds, object> windObjMap =
            new Dictionary<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds, object>();

        private bool FirstCall = true;


//------------------------------------------------------------------------------------------
        public List<Galritra.Objects.AutoStateVarsGain> XfadeGainlist = new List<Galritra.Objects.AutoStateVarsGain>();
//------------------------------------------------------------------------------------------




        /// <summary>
        /// constructor
        /// Note that the constructor assigns the state variables that this object 'owns', 
        /// it MUST be called after the owned objects have been created
        /// </summary>
        public AutomationCtrlObj(Galritra.Objects.DeviceManager dm)
            : base(dm)
        {
            // The base constructor has already run with dm by the time this cast executes. If dm
            // is not a CentreSurfaceDm, the cast throws InvalidCastException and nothing below
            // runs. The typed DM is needed for CurrentHandle, the two object maps,
            // CreateSurfaceButton and MyMainWindows.
            DM = (CentreSurfaceDm)dm;

            //----------------------------------------------------------------------------
            // The Switch state variables
            //----------------------------------------------------------------------------
            MenuSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            // Each switch follows the same three steps: create its state variable with 0, file it
            // in svMap under its ID, and file its handler in svFunctionMap. Both maps are
            // Dictionary objects, so adding the same ID twice, here or in any later Add on these
            // maps, throws ArgumentException and stops construction.
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.MenuSwitch, MenuSwitchSV);
            // svFunctionMap is keyed by the ushort value of the ID, while svMap is keyed by the
            // enum itself. A lookup in the function map must cast the ID the same way. The method
            // group becomes a CommandHandler delegate bound to this instance.
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.MenuSwitch, MenuSwitchFunction);

            // Back follows the Menu pattern. The state variable field and the button field created
            // further down are separate objects.
            BackSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.BackSwitch, BackSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.BackSwitch, BackSwitchFunction);

            // The CueListSwitch ID is paired with CueSwitchFunction. The button created later is
            // held in CueSwitch, not a field named after the ID.
            CueListSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CueListSwitch, CueListSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CueListSwitch, CueSwitchFunction);

            // Press-and-hold on the cue list has its own state variable, ID and handler, separate
            // from the plain cue switch above.
            CueListPressHoldSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CueListPressandHoldSwitch, CueListPressHoldSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CueListPressandHoldSwitch, CuePressandHoldSwitchFunction);

            StoreSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.StoreSwitch, StoreSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.StoreSwitch, StoreSwitchFunction);

            LastSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.LastSwitch, LastSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.LastSwitch, LastSwitchFunction);

            // Last and Next are registered just like the other navigation switches.
            NextSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NextSwitch,NextSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.NextSwitch, NextSwitchFunction);

            UpSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.UpSwitch, UpSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.UpSwitch, UpSwitchFunction);

            // Down is the last of the eight fixed switch state variables filed before the helper
            // calls.
            DownSwitchSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.DownSwitch, DownSwitchSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.DownSwitch, DownSwitchFunction);


            // num pad special state variables
            ExtraSVs4NumberPad();

            // The other new 'buttons'
            ExtraButtons(); 

            // The touch screen state variable is filed after the number pad and extra-button
            // helpers, but still before the parent loop, so it also gets its Parent set.
            CentreTouchScreenSV = new Galritra.Objects.StateVarsSwitch(0);
            svMap.Add(Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CentreTouchScreen, CentreTouchScreenSV);
            svFunctionMap.Add((ushort)Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds.CentreTouchScreen,CentreTouchScreenFunction);

            // Post-increment gives this object the counter's current value and then advances the
            // counter. For example, if CurrentHandle is 100, CentreTouchScreenHandle becomes 100
            // and the next object created gets 101.
            CentreTouchScreenHandle = DM.CurrentHandle++;
            // This object registers itself, not a separate object, under the new handle and under
            // the literal name "CentreTouchScreen". A lookup by either key returns this
            // AutomationCtrlObj.
            DM.ObjectHandleMap.Add(CentreTouchScreenHandle, this);
            DM.ObjectNameMap.Add("CentreTouchScreen", this);

            //--------------------------------------------------------------------------------------
            // Go round al the StateVariablesObjects in the map and set the parent
            //--------------------------------------------------------------------------------------
            foreach(KeyValuePair<Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutomationCtrIds, Galritra.Objects.StateVars> x in svMap)
            {
                // The loop covers only the entries in svMap at this point. Any state variable
                // filed in svMap after this loop would not get its Parent set here.
                x.Value.Parent = this; 
            }

           
            //----------------------------------------------------------------------
            // Create switches into the Device Manager
            //----------------------------------------------------------------------
            MenuSwitch = DM.CreateSurfaceButton(
                Galritra.Objects.BaseObject.AutomationControlNames[0],
                Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
                Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_MAGENTA,
                Galritra.Objects.BaseObject.MonitorSwitchRef.AutoMenu,
                DM.MyMainWindows.Menu_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
                );


            // Each button follows the Menu button's pattern. It takes its name from
            // AutomationControlNames by position (0 for Menu through 7 for Down), two colours, a
            // MonitorSwitchRef, the matching button on DM.MyMainWindows and REPEATING_SWITCH mode.
            BackSwitch = DM.CreateSurfaceButton(
               Galritra.Objects.BaseObject.AutomationControlNames[1],
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_YELLOW,
               Galritra.Objects.BaseObject.MonitorSwitchRef.AutoBack,
               DM.MyMainWindows.Back_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
               );

            // Cue is the third button, index 2 in AutomationControlNames, and uses cyan as its
            // second colour.
            CueSwitch = DM.CreateSurfaceButton(
              Galritra.Objects.BaseObject.AutomationControlNames[2],
              Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
              Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_CYAN,
              Galritra.Objects.BaseObject.MonitorSwitchRef.AutoCue,
              DM.MyMainWindows.Cue_Button
               , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
              );
            // Only CueSwitch has its interval changed after creation. The other buttons keep
            // whatever interval CreateSurfaceButton gives them.
            CueSwitch.ChangeInterval(500);

            // Store takes index 3 of AutomationControlNames.
            StoreSwitch = DM.CreateSurfaceButton(
                Galritra.Objects.BaseObject.AutomationControlNames[3],
                Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
                Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_MAGENTA,
                Galritra.Objects.BaseObject.MonitorSwitchRef.AutoStore,
                DM.MyMainWindows.Store_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
                );


            // Last and Next take indexes 4 and 5.
            LastSwitch = DM.CreateSurfaceButton(
               Galritra.Objects.BaseObject.AutomationControlNames[4],
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_YELLOW,
               Galritra.Objects.BaseObject.MonitorSwitchRef.AutoLast,
               DM.MyMainWindows.Last_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
               );

            NextSwitch = DM.CreateSurfaceButton(
               Galritra.Objects.BaseObject.AutomationControlNames[5],
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_MAGENTA,
               Galritra.Objects.BaseObject.MonitorSwitchRef.AutoNext,
               DM.MyMainWindows.Next_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
               );



            // Up takes index 6.
            UpSwitch = DM.CreateSurfaceButton(
                Galritra.Objects.BaseObject.AutomationControlNames[6],
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_RED,
               Galritra.Objects.BaseObject.MonitorSwitchRef.AutoUp,
               DM.MyMainWindows.Up_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
               );


            // Down takes index 7, so AutomationControlNames must hold at least eight entries.
            // Otherwise this line throws IndexOutOfRangeException.
            DownSwitch = DM.CreateSurfaceButton(
                Galritra.Objects.BaseObject.AutomationControlNames[7],
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_GREEN,
               Galritra.Objects.SwitchDrv.SwitchColours.SWITCH_COLOUR_RED,
               Galritra.Objects.BaseObject.MonitorSwitchRef.VIEW,
               DM.MyMainWindows.Down_Button
                , Galritra.Objects.SwitchObj.SwitchModes.REPEATING_SWITCH
               );

            //---------------------------------------------------------------------------
            // Create number pad buttons
            CreateNumberPadButtons();
            
            // Create the other new 'buttons'
            CreateExtraButtons(); 
            //---------------------------------------------------------------------------


            //---------------------------------------------------------------------------
            // Initialise the array of Automation objects 
            //---------------------------------------------------------------------------
            IpGainAutoArray = new AutoIpGainObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // The array has MaxInputChannels slots, but the loop starts at MinInputChannels, so
            // any slots below that index stay null. Each channel object is built with DM and its
            // channel index, then given the next handle and a name from the matching table.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                // Handle and Name are set only after the constructor returns, so the object's own
                // constructor cannot see either of them.
                IpGainAutoArray[x] = new AutoIpGainObj(DM, x);
                // Handles are handed out one whole array at a time. For example, with
                // MinInputChannels 0, MaxInputChannels N and CurrentHandle h, input gain channels
                // get h to h+N-1, and the EQ loop below starts at h+N.
                IpGainAutoArray[x].Handle = DM.CurrentHandle++;
                IpGainAutoArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpGainCltrNames[x];
                // The channel is registered under both keys. The name table must have an entry for
                // every index up to MaxInputChannels-1, or the lookup throws
                // IndexOutOfRangeException.
                DM.ObjectHandleMap.Add(IpGainAutoArray[x].Handle, IpGainAutoArray[x]);
                DM.ObjectNameMap.Add(IpGainAutoArray[x].Name, IpGainAutoArray[x]);
            }

            IpEqAutoArray = new AutoIpEqObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // Input EQ objects use the same range and pattern as gain. Their names come from
            // InputChannelIpEqCltrNames.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                IpEqAutoArray[x] = new AutoIpEqObj(DM, x);
                IpEqAutoArray[x].Handle = DM.CurrentHandle++;
                IpEqAutoArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpEqCltrNames[x];
                DM.ObjectHandleMap.Add(IpEqAutoArray[x].Handle, IpEqAutoArray[x]);
                DM.ObjectNameMap.Add(IpEqAutoArray[x].Name, IpEqAutoArray[x]);
            }

            IpDynAutoArray = new AutoIpDynObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // Input dynamics objects, named from InputChannelIpDynCltrNames.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                IpDynAutoArray[x] = new AutoIpDynObj(DM, x);
                IpDynAutoArray[x].Handle = DM.CurrentHandle++;
                IpDynAutoArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpDynCltrNames[x];
                DM.ObjectHandleMap.Add(IpDynAutoArray[x].Handle, IpDynAutoArray[x]);
                DM.ObjectNameMap.Add(IpDynAutoArray[x].Name, IpDynAutoArray[x]);
            }

            IpPanAutoArray = new AutoIpPanObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // Input pan objects, named from InputChannelIpPanCltrNames.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                IpPanAutoArray[x] = new AutoIpPanObj(DM, x);
                IpPanAutoArray[x].Handle = DM.CurrentHandle++;
                IpPanAutoArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpPanCltrNames[x];
                DM.ObjectHandleMap.Add(IpPanAutoArray[x].Handle, IpPanAutoArray[x]);
                DM.ObjectNameMap.Add(IpPanAutoArray[x].Name, IpPanAutoArray[x]);
            }

            IPFaderArray = new AutoInputFaderObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // Input fader objects are stored in IPFaderArray and named from
            // InputChannelIpFaderCltrNames.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                IPFaderArray[x] = new AutoInputFaderObj(DM, x);
                IPFaderArray[x].Handle = DM.CurrentHandle++;
                IPFaderArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpFaderCltrNames[x];
                DM.ObjectHandleMap.Add(IPFaderArray[x].Handle, IPFaderArray[x]);
                DM.ObjectNameMap.Add(IPFaderArray[x].Name, IPFaderArray[x]);
            }

            IpBusAutoArray = new AutoIpBusObj[Galritra.Objects.BaseObject.MaxInputChannels];
            // Input bus objects close the per-input-channel blocks. Their handles follow directly
            // after the fader handles.
            for (int x = Galritra.Objects.BaseObject.MinInputChannels; (x < Galritra.Objects.BaseObject.MaxInputChannels); x++)
            {
                IpBusAutoArray[x] = new AutoIpBusObj(DM, x);
                IpBusAutoArray[x].Handle = DM.CurrentHandle++;
                IpBusAutoArray[x].Name = Galritra.Objects.BaseObject.InputChannelIpBusCltrNames[x];
                DM.ObjectHandleMap.Add(IpBusAutoArray[x].Handle, IpBusAutoArray[x]);
                DM.ObjectNameMap.Add(IpBusAutoArray[x].Name, IpBusAutoArray[x]);
            }


            // Output-side arrays cover outputs, mixes and extra slots in one index space. Their
            // length is MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots, and the loop
            // starts at MinOutputChannels, so slots below that index stay null.
            OpEqAutoArray = new AutoOpEqObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); x++)
            {
                OpEqAutoArray[x] = new AutoOpEqObj(DM, x);
                OpEqAutoArray[x].Handle = DM.CurrentHandle++;
                // The output EQ name comes from a function called with x cast to ushort, not from
                // an array. The bus, fader, pan, gain trim and dynamics blocks below index name
                // arrays directly.
                OpEqAutoArray[x].Name = Galritra.Objects.BaseObject.getOutputChannelOpEqCltrNames((ushort)x);
                DM.ObjectHandleMap.Add(OpEqAutoArray[x].Handle, OpEqAutoArray[x]);
                DM.ObjectNameMap.Add(OpEqAutoArray[x].Name, OpEqAutoArray[x]);
            }


            OpBusAutoArray = new AutoOpBusObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); x++)
            {
                OpBusAutoArray[x] = new AutoOpBusObj(DM, x);
                OpBusAutoArray[x].Handle = DM.CurrentHandle++;
                // OutputChannelOpBusCltrNames must cover the full combined range. Otherwise the
                // last slots throw IndexOutOfRangeException.
                OpBusAutoArray[x].Name = Galritra.Objects.BaseObject.OutputChannelOpBusCltrNames[x];
                DM.ObjectHandleMap.Add(OpBusAutoArray[x].Handle, OpBusAutoArray[x]);
                DM.ObjectNameMap.Add(OpBusAutoArray[x].Name, OpBusAutoArray[x]);
            }


            OpFaderAutoArray = new AutoOutputFaderObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); x++)
            {
                OpFaderAutoArray[x] = new AutoOutputFaderObj(DM, x);
                OpFaderAutoArray[x].Handle = DM.CurrentHandle++;
                // Output fader objects follow the same combined range, with names from
                // OutputChannelOpFaderCltrNames.
                OpFaderAutoArray[x].Name = Galritra.Objects.BaseObject.OutputChannelOpFaderCltrNames[x];
                DM.ObjectHandleMap.Add(OpFaderAutoArray[x].Handle, OpFaderAutoArray[x]);
                DM.ObjectNameMap.Add(OpFaderAutoArray[x].Name, OpFaderAutoArray[x]);
            }


            OpPanAutoArray = new AutoOpPanObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots ); x++)
            {
                OpPanAutoArray[x] = new AutoOpPanObj(DM, x);
                OpPanAutoArray[x].Handle = DM.CurrentHandle++;
                // Output pan objects are named from OutputChannelOpPanCltrNames.
                OpPanAutoArray[x].Name = Galritra.Objects.BaseObject.OutputChannelOpPanCltrNames[x];
                DM.ObjectHandleMap.Add(OpPanAutoArray[x].Handle, OpPanAutoArray[x]);
                DM.ObjectNameMap.Add(OpPanAutoArray[x].Name, OpPanAutoArray[x]);
            }

            OpGainTrimAutoArray = new AutoOpGainTrimObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots ); x++)
            {
                OpGainTrimAutoArray[x] = new AutoOpGainTrimObj(DM, x);
                OpGainTrimAutoArray[x].Handle = DM.CurrentHandle++;
                // Output gain trim objects are named from OutputChannelOpGainTrimCltrNames.
                OpGainTrimAutoArray[x].Name = Galritra.Objects.BaseObject.OutputChannelOpGainTrimCltrNames[x];
                DM.ObjectHandleMap.Add(OpGainTrimAutoArray[x].Handle, OpGainTrimAutoArray[x]);
                DM.ObjectNameMap.Add(OpGainTrimAutoArray[x].Name, OpGainTrimAutoArray[x]);
            }

            OpDynAutoArray = new AutoOpDynObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots ); x++)
            {
                OpDynAutoArray[x] = new AutoOpDynObj(DM, x);
                OpDynAutoArray[x].Handle = DM.CurrentHandle++;
                // Output dynamics objects are the last per-output block before the group objects.
                OpDynAutoArray[x].Name = Galritra.Objects.BaseObject.OutputChannelOpDynCltrNames[x];
                DM.ObjectHandleMap.Add(OpDynAutoArray[x].Handle, OpDynAutoArray[x]);
                DM.ObjectNameMap.Add(OpDynAutoArray[x].Name, OpDynAutoArray[x]);
            }

        

            //---------------------------------------------------------------
            // AutoMuteGroupManager
            //----------------------------------------------------------------
            AutoMuteGroupManager = new AutoMuteGrouplObj[8]; 
            // The number of mute groups is fixed at 8 here rather than read from a BaseObject
            // limit. AutoMuteGroup must therefore supply names for indexes 0 to 7.
            for(int x=0; x<8;x++)
            {
                AutoMuteGroupManager[x] = new AutoMuteGrouplObj(DM, x);
                AutoMuteGroupManager[x].Handle = DM.CurrentHandle++;
                AutoMuteGroupManager[x].Name = Galritra.Objects.BaseObject.AutoMuteGroup[x];
                DM.ObjectHandleMap.Add(AutoMuteGroupManager[x].Handle, AutoMuteGroupManager[x]);
                DM.ObjectNameMap.Add(AutoMuteGroupManager[x].Name, AutoMuteGroupManager[x]);
            }

            AutoSingleFxUnitManager = new AutoSingleFxUnitObj[Galritra.Objects.BaseObject.MaxNumberOfFx];
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxNumberOfFx; x++)
            {
                AutoSingleFxUnitManager[x] = new AutoSingleFxUnitObj(DM, x);
                AutoSingleFxUnitManager[x].Handle = DM.CurrentHandle++;
                // The name is the unit-type prefix followed by the 1-based unit number, padded to
                // at least two digits. For example, x = 0 appends "01", x = 11 appends "12", and x
                // = 99 appends "100".
                string s = String.Format("{0}{1:D2}", Galritra.Objects.BaseObject.FxUnitName, x + 1);
                AutoSingleFxUnitManager[x].Name = s;
                DM.ObjectHandleMap.Add(AutoSingleFxUnitManager[x].Handle, AutoSingleFxUnitManager[x]);
                DM.ObjectNameMap.Add(AutoSingleFxUnitManager[x].Name, AutoSingleFxUnitManager[x]);
            }
            AutoFxReverbUnitManager = new AutoFxReverbUnitObj[Galritra.Objects.BaseObject.MaxNumberOfFx];
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxNumberOfFx; x++)
            {
                AutoFxReverbUnitManager[x] = new AutoFxReverbUnitObj(DM, x);
                AutoFxReverbUnitManager[x].Handle = DM.CurrentHandle++;
                // Reverb units use the same numbering with the FxReverbName prefix. The prefix is
                // what keeps these names apart from the other FX kinds, which all count from 01.
                string s = String.Format("{0}{1:D2}", Galritra.Objects.BaseObject.FxReverbName, x + 1);
                AutoFxReverbUnitManager[x].Name = s;
                DM.ObjectHandleMap.Add(AutoFxReverbUnitManager[x].Handle, AutoFxReverbUnitManager[x]);
                DM.ObjectNameMap.Add(AutoFxReverbUnitManager[x].Name, AutoFxReverbUnitManager[x]);
            }

            AutoFxModulationUnitManager = new AutoFxModulationUnitObj[Galritra.Objects.BaseObject.MaxNumberOfFx];
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxNumberOfFx; x++)
            {
                AutoFxModulationUnitManager[x] = new AutoFxModulationUnitObj(DM, x);
                AutoFxModulationUnitManager[x].Handle = DM.CurrentHandle++;
                // Modulation units use FxModulationName with the same two-digit numbering.
                string s = String.Format("{0}{1:D2}", Galritra.Objects.BaseObject.FxModulationName, x + 1);
                AutoFxModulationUnitManager[x].Name = s;
                DM.ObjectHandleMap.Add(AutoFxModulationUnitManager[x].Handle, AutoFxModulationUnitManager[x]);
                DM.ObjectNameMap.Add(AutoFxModulationUnitManager[x].Name, AutoFxModulationUnitManager[x]);
            }
            

            AutoFxDelayUnitManager = new AutoFxDelayUnitObj[Galritra.Objects.BaseObject.MaxNumberOfFx];
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxNumberOfFx; x++)
            {
                AutoFxDelayUnitManager[x] = new AutoFxDelayUnitObj(DM, x);
                AutoFxDelayUnitManager[x].Handle = DM.CurrentHandle++;
                // Delay units use FxDelayName. All four FX arrays are sized by MaxNumberOfFx.
                string s = String.Format("{0}{1:D2}", Galritra.Objects.BaseObject.FxDelayName, x + 1);
                AutoFxDelayUnitManager[x].Name = s;
                DM.ObjectHandleMap.Add(AutoFxDelayUnitManager[x].Handle, AutoFxDelayUnitManager[x]);
                DM.ObjectNameMap.Add(AutoFxDelayUnitManager[x].Name, AutoFxDelayUnitManager[x]);
            }

            //------------------------------------------------------------
            //  AutoMuteGroupCtlObj
            //-------------------------------------------------------------
            AutoMuteGrpCtl = new AutoMuteGroupCtlObj(DM);
            // A single mute-group control object takes one handle, placed after the last FX delay
            // handle.
            AutoMuteGrpCtl.Handle = DM.CurrentHandle++;
            AutoMuteGrpCtl.Name = Galritra.Objects.BaseObject.AutoMuteGroupCtl;
            DM.ObjectHandleMap.Add(AutoMuteGrpCtl.Handle, AutoMuteGrpCtl);
            DM.ObjectNameMap.Add(AutoMuteGrpCtl.Name, AutoMuteGrpCtl);


            //------------------------------------------------------------
            // AutoVcaGroupManager
            //-------------------------------------------------------------
            AutoVcaGroupManager = new AutoVcaGroupObj[Galritra.Objects.BaseObject.MaxVcas];
            // One VCA group object per index below MaxVcas, named from AutoVcaGroup[x].
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxVcas; x++)
            {
                AutoVcaGroupManager[x] = new AutoVcaGroupObj(DM, x);
                AutoVcaGroupManager[x].Handle = DM.CurrentHandle++;
                AutoVcaGroupManager[x].Name = Galritra.Objects.BaseObject.AutoVcaGroup[x];
                DM.ObjectHandleMap.Add(AutoVcaGroupManager[x].Handle, AutoVcaGroupManager[x]);
                DM.ObjectNameMap.Add(AutoVcaGroupManager[x].Name, AutoVcaGroupManager[x]);
            }
            //------------------------------------------------------------
            // AutoDelayGroupManager
            //-------------------------------------------------------------
            AutoDelayGroupManager = new AutoDelayGroupObj[Galritra.Objects.BaseObject.MaxDelayGroups];
            // One delay group object per index below MaxDelayGroups, named from AutoDelayGroup[x].
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxDelayGroups; x++)
            {
                AutoDelayGroupManager[x] = new AutoDelayGroupObj(DM, x);
                AutoDelayGroupManager[x].Handle = DM.CurrentHandle++;
                AutoDelayGroupManager[x].Name = Galritra.Objects.BaseObject.AutoDelayGroup[x];
                DM.ObjectHandleMap.Add(AutoDelayGroupManager[x].Handle, AutoDelayGroupManager[x]);
                DM.ObjectNameMap.Add(AutoDelayGroupManager[x].Name, AutoDelayGroupManager[x]);
            }
            //------------------------------------------------------------
            // AutoAudioDevice
            //-------------------------------------------------------------
            AutoAudioDeviceManager = new AutoAudioDeviceObj(DM); 
            // The audio device object is a single instance, named from
            // Galritra.Globals.STR_AudioDeviceName.
            AutoAudioDeviceManager.Handle = DM.CurrentHandle++;
            AutoAudioDeviceManager.Name = Galritra.Globals.STR_AudioDeviceName; 
            DM.ObjectHandleMap.Add(AutoAudioDeviceManager.Handle, AutoAudioDeviceManager);
            DM.ObjectNameMap.Add(AutoAudioDeviceManager.Name, AutoAudioDeviceManager);

            OpGEQAutoArray = new AutoOpGEQObj[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];
            // Graphic EQ objects use the same combined output, mix and extra-slot range as the
            // other output arrays.
            for (int x = Galritra.Objects.BaseObject.MinOutputChannels; (x < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots); x++)
            {
                OpGEQAutoArray[x] = new AutoOpGEQObj(DM, x);
                OpGEQAutoArray[x].Handle = DM.CurrentHandle++;
                // Graphic EQ names come from getOutputChannelCltrNames, a different function from
                // the one used for the output EQ names above.
                OpGEQAutoArray[x].Name = Galritra.Objects.BaseObject.getOutputChannelCltrNames((ushort)x);
                DM.ObjectHandleMap.Add(OpGEQAutoArray[x].Handle, OpGEQAutoArray[x]);
                DM.ObjectNameMap.Add(OpGEQAutoArray[x].Name, OpGEQAutoArray[x]);
            }

            //------------------------------------------------------------
            // IO Racks controls and local 
            //-------------------------------------------------------------
            IORackControlObjArray = new AutoIORackControlObj[Galritra.Objects.BaseObject.MaxNumberOfIoRacks];
            for (int x = 0; x < Galritra.Objects.BaseObject.MaxNumberOfIoRacks; x++)
            {
                // The array index is 0-based, but each rack object gets the number x + 1 and the
                // name RackCltrNames[x + 1]. RackCltrNames therefore needs MaxNumberOfIoRacks + 1
                // entries.
                IORackControlObjArray[x] = new AutoIORackControlObj(DM, x + 1);
                IORackControlObjArray[x].Handle = DM.CurrentHandle++;
                IORackControlObjArray[x].Name = Galritra.Objects.BaseObject.RackCltrNames[x + 1];
                DM.ObjectHandleMap.Add(IORackControlObjArray[x].Handle, IORackControlObjArray[x]);
                DM.ObjectNameMap.Add(IORackControlObjArray[x].Name, IORackControlObjArray[x]);
            }

            // The local rack uses number 0, the one value the loop above never passes. It takes
            // the literal name "IO_Rack_Local" rather than RackCltrNames[0], and its handle
            // follows the remote racks' handles.
            LocalIO_Rack = new AutoIORackControlObj(DM, 0);
            LocalIO_Rack.Handle = DM.CurrentHandle++;
            LocalIO_Rack.Name = "IO_Rack_Local";
            DM.ObjectHandleMap.Add(LocalIO_Rack.Handle, LocalIO_Rack);
            DM.ObjectNameMap.Add(LocalIO_Rack.Name, LocalIO_Rack);

            //------------------------------------------------------------
            IntitialiseExtraAutomationObjects();

        }
    }
}
