/*
 * Builds the centre touch-screen automation controller and every automation object that hangs off
 * it. Each touch-screen button gets a switch state variable. The variable is stored in svMap under
 * its id, and its handler goes in svFunctionMap under its bit number, so a bit index can be routed
 * to a handler. The controller then registers itself with the device manager, becomes the parent
 * of every variable in svMap and creates the monitor buttons. It finally fills arrays of
 * per-channel, per-group, per-effect and per-rack automation objects. Each object takes the next
 * value of DM.CurrentHandle and is added to DM.ObjectHandleMap and DM.ObjectNameMap, so every
 * handle and every name must be unique across the whole construction.
 */
using Galritra;
using Galritra.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Windows;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using static Galritra.Objects.StateVars;
using static Galritra.Objects.BaseObject;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {
        private bool singleAssignments = true;
        /// <summary>
        /// Handlers keyed by bit number; the constructor fills keys 0 to 9, one per touch-screen
        /// switch.
        /// </summary>
        private Dictionary<ushort, CommandHandler> svFunctionMap = new Dictionary<ushort, CommandHandler>();
        /// <summary>
        /// State variables keyed by control id; the parent-assignment loop in the constructor walks
        /// this map, so only variables stored here get this object as Parent.
        /// </summary>
        private Dictionary<AutomationCtrIds, StateVars> svMap = new Dictionary<AutomationCtrIds, StateVars>();
        private Dictionary<AutomationCtrIds, object> windObjMap = new Dictionary<AutomationCtrIds, object>();
        /// <summary>
        /// Starts false; nothing in the constructor changes it.
        /// </summary>
        public bool CueReplayLockout { get; set; } = false;
        public List<AutoStateVarsGain> XfadeGainlist = new List<AutoStateVarsGain>();
        private bool FirstCall = true;
        private int Stepcount = 0;

        /// <summary>
        /// The base constructor runs with dm before any of the checks below.
        /// </summary>
        public AutomationCtrlObj(DeviceManager dm)
            : base(dm)
        {
            // Both asserts run only in builds that compile them in. In other builds a null dm or a
            // manager of another type first reaches the cast below, which throws
            // InvalidCastException for the wrong type.
            Contract.Assert(dm != null, "dm is null.");
            Debug.Assert((dm is CentreSurfaceDm), "invalid dm!");
            DM = (CentreSurfaceDm)dm;

            // Create the state variables for the touch screen buttons.

            //
            // MENU Bit 0.
            //
            MenuSwitchSV = new StateVarsSwitch(0, false, false);
            {
                // Dictionary.Add throws ArgumentException on a repeated key, so each control id
                // and each bit number must be used once across this constructor and the helper
                // methods it calls.
                svMap.Add(AutomationCtrIds.MenuSwitch, MenuSwitchSV);
                // Bit 0 maps to the menu handler; the key matches the bit named in the block
                // comment.
                svFunctionMap.Add(0, MenuSwitchFunction);

            }

            //
            // BACK Bit 1.
            //
            BackSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.BackSwitch, BackSwitchSV);
                svFunctionMap.Add(1, BackSwitchFunction);
            }

            //
            // CUE Bit 2.
            //
            CueListSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.CueListSwitch, CueListSwitchSV);
                svFunctionMap.Add(2, CueSwitchFunction);
            }

            //
            // Cue List PressHold Bit 3.
            //
            CueListPressHoldSV = new StateVarsSwitch(0, false, false);
            {
                // The press-and-hold state has its own variable and bit but gets no monitor button
                // below, which shifts the name indices used for the monitor buttons.
                svMap.Add(AutomationCtrIds.CueListPressandHoldSwitch, CueListPressHoldSV);
                svFunctionMap.Add(3, CuePressandHoldSwitchFunction);
            }

            //
            // STORE Bit 4.
            //
            StoreSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.StoreSwitch, StoreSwitchSV);
                svFunctionMap.Add(4, StoreSwitchFunction);
            }

            //
            // LAST Bit 5.
            //
            LastSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.LastSwitch, LastSwitchSV);
                svFunctionMap.Add(5, LastSwitchFunction);
            }

            //    
            // NEXT Bit 6.
            //
            NextSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.NextSwitch, NextSwitchSV);
                svFunctionMap.Add(6, NextSwitchFunction);
            }

            //
            // UP Bit 7.
            //
            UpSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.UpSwitch, UpSwitchSV);
                svFunctionMap.Add(7, UpSwitchFunction);
            }

            //
            // DOWN Bit 8.
            //
            DownSwitchSV = new StateVarsSwitch(0, false, false);
            {
                svMap.Add(AutomationCtrIds.DownSwitch, DownSwitchSV);
                svFunctionMap.Add(8, DownSwitchFunction);
            }


            // Extra SV for Number pad Functions
            ExtraSVs4NumberPad();
            // Extra SV for general Button latches
            ExtraButtons();


            //
            // Screen Button Handle.
            //
            CentreTouchScreenSV = new StateVarsSwitch(0, false, false);
            {
                // The screen-button handler takes bit 9, the last of the ten bits assigned here.
                svMap.Add(AutomationCtrIds.ScreenButtons, CentreTouchScreenSV);
                svFunctionMap.Add(9, CentreTouchScreenFunction);
            }

            // The post-increment gives this object the counter's current value and advances the
            // counter. For example, if CurrentHandle is 100, this object gets 100 and the next
            // object to take a handle gets 101.
            CentreTouchScreenHandle = DM.CurrentHandle++;
            // Both maps use Add, so a second controller built on the same manager would throw on
            // the fixed name "CentreTouchScreen".
            DM.ObjectHandleMap.Add(CentreTouchScreenHandle, this);
            DM.ObjectNameMap.Add("CentreTouchScreen", this);

            // Set this object as the parent of each
            // Automation Control State Variable.


            foreach (KeyValuePair<AutomationCtrIds, StateVars> kvp in svMap)
            {
                StateVars sv = (StateVars)kvp.Value;
                // Runs after every switch variable has been added to svMap. A variable added to
                // the map after this loop would keep no parent.
                sv.Parent = this;
            }
            // Create the monitor buttons to display the status of these buttons  

            MenuSwitch = DM.CreateSurfaceButton(AutomationControlNames[0], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RedFlash, BaseObject.MonitorSwitchRef.MonitorSw_1, DM.MyMainWindows.Menu_Button, SwitchObj.SwitchModes.StandardToggle);
            BackSwitch = DM.CreateSurfaceButton(AutomationControlNames[1], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED, BaseObject.MonitorSwitchRef.MonitorSw_2, DM.MyMainWindows.Back_Button, SwitchObj.SwitchModes.StandardToggle);
            CueSwitch = DM.CreateSurfaceButton(AutomationControlNames[2], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN, BaseObject.MonitorSwitchRef.MonitorSw_4, DM.MyMainWindows.Cue_Button, SwitchObj.SwitchModes.StandardToggle);
            // Only the cue button gets a stepping interval here; the other buttons keep whatever
            // the surface-button code sets by default.
            CueSwitch.ChangeInterval(500);   // Set Stepping interval for these counters 
            StoreSwitch = DM.CreateSurfaceButton(AutomationControlNames[3], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RedFlash, BaseObject.MonitorSwitchRef.MonitorSw_5, DM.MyMainWindows.Store_Button, SwitchObj.SwitchModes.StandardToggle);
            LastSwitch = DM.CreateSurfaceButton(AutomationControlNames[4], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED, BaseObject.MonitorSwitchRef.MonitorSw_7, DM.MyMainWindows.Last_Button, SwitchObj.SwitchModes.StandardToggle);
            NextSwitch = DM.CreateSurfaceButton(AutomationControlNames[5], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RedFlash, BaseObject.MonitorSwitchRef.MonitorSw_9, DM.MyMainWindows.Next_Button, SwitchObj.SwitchModes.StandardToggle);
            UpSwitch = DM.CreateSurfaceButton(AutomationControlNames[6], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.BLUE, BaseObject.MonitorSwitchRef.MonitorSw_11, DM.MyMainWindows.Up_Button, SwitchObj.SwitchModes.StandardToggle);
            DownSwitch = DM.CreateSurfaceButton(AutomationControlNames[7], SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.BLUE, BaseObject.MonitorSwitchRef.MonitorSw_12, DM.MyMainWindows.Down_Button, SwitchObj.SwitchModes.StandardToggle);

            // The number-pad and extra buttons are created after the eight standard monitor
            // buttons and before any automation object takes a handle.
            CreateNumberPadButtons();
            CreateExtraButtons();


            // The array is sized by MaxInputChannels, but the loop starts at MinInputChannels, so
            // it is indexed directly by channel number. Any slot below MinInputChannels stays
            // null.
            IpGainAutoArray = new AutoIpGainObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                // The channel index is passed to the constructor, and the handle is assigned after
                // construction. The name comes from a parallel array at the same index, so that
                // array must cover every index up to MaxInputChannels - 1.
                IpGainAutoArray[i] = new AutoIpGainObj(DM, i);
                IpGainAutoArray[i].Handle = DM.CurrentHandle++;
                IpGainAutoArray[i].Name = InputChannelIpGainCltrNames[i];
                DM.ObjectHandleMap.Add(IpGainAutoArray[i].Handle, IpGainAutoArray[i]);
                DM.ObjectNameMap.Add(IpGainAutoArray[i].Name, IpGainAutoArray[i]);
            }

            // Follows the same pattern as the gain array: sized by MaxInputChannels and filled
            // from MinInputChannels, with a parallel name array.
            IpEqAutoArray = new AutoIpEqObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                IpEqAutoArray[i] = new AutoIpEqObj(DM, i);
                IpEqAutoArray[i].Handle = DM.CurrentHandle++;
                IpEqAutoArray[i].Name = InputChannelIpEqCltrNames[i];
                DM.ObjectHandleMap.Add(IpEqAutoArray[i].Handle, IpEqAutoArray[i]);
                DM.ObjectNameMap.Add(IpEqAutoArray[i].Name, IpEqAutoArray[i]);
            }

            IpDynAutoArray = new AutoIpDynObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                IpDynAutoArray[i] = new AutoIpDynObj(DM, i);
                IpDynAutoArray[i].Handle = DM.CurrentHandle++;
                IpDynAutoArray[i].Name = InputChannelIpDynCltrNames[i];
                DM.ObjectHandleMap.Add(IpDynAutoArray[i].Handle, IpDynAutoArray[i]);
                DM.ObjectNameMap.Add(IpDynAutoArray[i].Name, IpDynAutoArray[i]);
            }

            IpPanAutoArray = new AutoIpPanObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                IpPanAutoArray[i] = new AutoIpPanObj(DM, i);
                IpPanAutoArray[i].Handle = DM.CurrentHandle++;
                IpPanAutoArray[i].Name = InputChannelIpPanCltrNames[i];
                DM.ObjectHandleMap.Add(IpPanAutoArray[i].Handle, IpPanAutoArray[i]);
                DM.ObjectNameMap.Add(IpPanAutoArray[i].Name, IpPanAutoArray[i]);
            }

            // Input faders follow the input pattern. Their names come from their own array and
            // must not collide with the gain, EQ, dynamics, pan or bus names already registered.
            IPFaderArray = new AutoInputFaderObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                IPFaderArray[i] = new AutoInputFaderObj(DM, i);
                IPFaderArray[i].Handle = DM.CurrentHandle++;
                IPFaderArray[i].Name = InputChannelIpFaderCltrNames[i];
                DM.ObjectHandleMap.Add(IPFaderArray[i].Handle, IPFaderArray[i]);
                DM.ObjectNameMap.Add(IPFaderArray[i].Name, IPFaderArray[i]);
            }

            IpBusAutoArray = new AutoIpBusObj[MaxInputChannels];
            for (int i = MinInputChannels; i < MaxInputChannels; i++)
            {
                IpBusAutoArray[i] = new AutoIpBusObj(DM, i);
                IpBusAutoArray[i].Handle = DM.CurrentHandle++;
                IpBusAutoArray[i].Name = InputChannelIpBusCltrNames[i];
                DM.ObjectHandleMap.Add(IpBusAutoArray[i].Handle, IpBusAutoArray[i]);
                DM.ObjectNameMap.Add(IpBusAutoArray[i].Name, IpBusAutoArray[i]);
            }

            // Output, mix and extra slots share one index range, so the array length is the sum of
            // the three counts. Filling starts at MinOutputChannels, and any lower index stays
            // null.
            OpEqAutoArray = new AutoOpEqObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpEqAutoArray[i] = new AutoOpEqObj(DM, i);
                OpEqAutoArray[i].Handle = DM.CurrentHandle++;
                // Unlike the other output arrays, the EQ name comes from a getter called with the
                // index cast to UInt16 rather than from a name array.
                OpEqAutoArray[i].Name = BaseObject.getOutputChannelOpEqCltrNames((UInt16)i);
                DM.ObjectHandleMap.Add(OpEqAutoArray[i].Handle, OpEqAutoArray[i]);
                DM.ObjectNameMap.Add(OpEqAutoArray[i].Name, OpEqAutoArray[i]);
            }

            // Output bus objects use the same combined output, mix and extra range as the output
            // EQ objects.
            OpBusAutoArray = new AutoOpBusObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpBusAutoArray[i] = new AutoOpBusObj(DM, i);
                OpBusAutoArray[i].Handle = DM.CurrentHandle++;
                OpBusAutoArray[i].Name = OutputChannelOpBusCltrNames[i];
                DM.ObjectHandleMap.Add(OpBusAutoArray[i].Handle, OpBusAutoArray[i]);
                DM.ObjectNameMap.Add(OpBusAutoArray[i].Name, OpBusAutoArray[i]);
            }

            OpFaderAutoArray = new AutoOutputFaderObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpFaderAutoArray[i] = new AutoOutputFaderObj(DM, i);
                OpFaderAutoArray[i].Handle = DM.CurrentHandle++;
                OpFaderAutoArray[i].Name = OutputChannelOpFaderCltrNames[i];
                DM.ObjectHandleMap.Add(OpFaderAutoArray[i].Handle, OpFaderAutoArray[i]);
                DM.ObjectNameMap.Add(OpFaderAutoArray[i].Name, OpFaderAutoArray[i]);
            }

            OpPanAutoArray = new AutoOpPanObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpPanAutoArray[i] = new AutoOpPanObj(DM, i);
                OpPanAutoArray[i].Handle = DM.CurrentHandle++;
                OpPanAutoArray[i].Name = OutputChannelOpPanCltrNames[i];
                DM.ObjectHandleMap.Add(OpPanAutoArray[i].Handle, OpPanAutoArray[i]);
                DM.ObjectNameMap.Add(OpPanAutoArray[i].Name, OpPanAutoArray[i]);
            }

            OpGainTrimAutoArray = new AutoOpGainTrimObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpGainTrimAutoArray[i] = new AutoOpGainTrimObj(DM, i);
                OpGainTrimAutoArray[i].Handle = DM.CurrentHandle++;
                OpGainTrimAutoArray[i].Name = OutputChannelOpGainTrimCltrNames[i];
                DM.ObjectHandleMap.Add(OpGainTrimAutoArray[i].Handle, OpGainTrimAutoArray[i]);
                DM.ObjectNameMap.Add(OpGainTrimAutoArray[i].Name, OpGainTrimAutoArray[i]);
            }

            OpDynAutoArray = new AutoOpDynObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpDynAutoArray[i] = new AutoOpDynObj(DM, i);
                OpDynAutoArray[i].Handle = DM.CurrentHandle++;
                OpDynAutoArray[i].Name = OutputChannelOpDynCltrNames[i];
                DM.ObjectHandleMap.Add(OpDynAutoArray[i].Handle, OpDynAutoArray[i]);
                DM.ObjectNameMap.Add(OpDynAutoArray[i].Name, OpDynAutoArray[i]);
            }
            // The size is fixed at 8 mute groups rather than taken from a constant, so the
            // AutoMuteGroup name array needs at least eight entries.
            AutoMuteGroupManager = new AutoMuteGrouplObj[8];
            for (int i = 0; i < 8; i++)
            {
                AutoMuteGroupManager[i] = new AutoMuteGrouplObj(DM, i);
                AutoMuteGroupManager[i].Handle = DM.CurrentHandle++;
                AutoMuteGroupManager[i].Name = AutoMuteGroup[i];
                DM.ObjectHandleMap.Add(AutoMuteGroupManager[i].Handle, AutoMuteGroupManager[i]);
                DM.ObjectNameMap.Add(AutoMuteGroupManager[i].Name, AutoMuteGroupManager[i]);
            }
            // Effect arrays are indexed from 0, but their names are numbered from 1.
            AutoSingleFxUnitManager = new AutoSingleFxUnitObj[MaxNumberOfFx];
            for (int i = 0; i < MaxNumberOfFx; i++)
            {
                AutoSingleFxUnitManager[i] = new AutoSingleFxUnitObj(DM, i);
                AutoSingleFxUnitManager[i].Handle = DM.CurrentHandle++;
                // The format pads the number to two digits: i = 0 gives the prefix followed by
                // "01", and i = 11 gives the prefix followed by "12". Values above 99 would print
                // three digits.
                String name = string.Format("{0}{1:D2}", FxUnitName, (i + 1));
                AutoSingleFxUnitManager[i].Name = name;
                DM.ObjectHandleMap.Add(AutoSingleFxUnitManager[i].Handle, AutoSingleFxUnitManager[i]);
                DM.ObjectNameMap.Add(AutoSingleFxUnitManager[i].Name, AutoSingleFxUnitManager[i]);
            }
            // The reverb units repeat the effect-unit pattern with their own prefix. Their names
            // therefore differ from the single-unit names only if the prefixes differ.
            AutoFxReverbUnitManager = new AutoFxReverbUnitObj[MaxNumberOfFx];
            for (int i = 0; i < MaxNumberOfFx; i++)
            {
                AutoFxReverbUnitManager[i] = new AutoFxReverbUnitObj(DM, i);
                AutoFxReverbUnitManager[i].Handle = DM.CurrentHandle++;
                String name = string.Format("{0}{1:D2}", FxReverbName, (i + 1));
                AutoFxReverbUnitManager[i].Name = name;
                DM.ObjectHandleMap.Add(AutoFxReverbUnitManager[i].Handle, AutoFxReverbUnitManager[i]);
                DM.ObjectNameMap.Add(AutoFxReverbUnitManager[i].Name, AutoFxReverbUnitManager[i]);
            }
            AutoFxModulationUnitManager = new AutoFxModulationUnitObj[MaxNumberOfFx];
            for (int i = 0; i < MaxNumberOfFx; i++)
            {
                AutoFxModulationUnitManager[i] = new AutoFxModulationUnitObj(DM, i);
                AutoFxModulationUnitManager[i].Handle = DM.CurrentHandle++;
                String name = string.Format("{0}{1:D2}", FxModulationName, (i + 1));
                AutoFxModulationUnitManager[i].Name = name;
                DM.ObjectHandleMap.Add(AutoFxModulationUnitManager[i].Handle, AutoFxModulationUnitManager[i]);
                DM.ObjectNameMap.Add(AutoFxModulationUnitManager[i].Name, AutoFxModulationUnitManager[i]);
            }
            AutoFxDelayUnitManager = new AutoFxDelayUnitObj[MaxNumberOfFx];
            for (int i = 0; i < MaxNumberOfFx; i++)
            {
                AutoFxDelayUnitManager[i] = new AutoFxDelayUnitObj(DM, i);
                AutoFxDelayUnitManager[i].Handle = DM.CurrentHandle++;
                String name = string.Format("{0}{1:D2}", FxDelayName, (i + 1));
                AutoFxDelayUnitManager[i].Name = name;
                DM.ObjectHandleMap.Add(AutoFxDelayUnitManager[i].Handle, AutoFxDelayUnitManager[i]);
                DM.ObjectNameMap.Add(AutoFxDelayUnitManager[i].Name, AutoFxDelayUnitManager[i]);
            }
            // A single mute-group control object, separate from the eight per-group objects above.
            AutoMuteGrpCtl = new AutoMuteGroupCtlObj(DM);
            AutoMuteGrpCtl.Handle = DM.CurrentHandle++;
            AutoMuteGrpCtl.Name = AutoMuteGroupCtl;
            DM.ObjectHandleMap.Add(AutoMuteGrpCtl.Handle, AutoMuteGrpCtl);
            DM.ObjectNameMap.Add(AutoMuteGrpCtl.Name, AutoMuteGrpCtl);

            // VCA and delay groups are indexed from 0 and named from their own arrays at the same
            // index.
            AutoVcaGroupManager = new AutoVcaGroupObj[MaxVcas];
            for (int i = 0; i < MaxVcas; i++)
            {
                AutoVcaGroupManager[i] = new AutoVcaGroupObj(DM, i);
                AutoVcaGroupManager[i].Handle = DM.CurrentHandle++;
                AutoVcaGroupManager[i].Name = AutoVcaGroup[i];
                DM.ObjectHandleMap.Add(AutoVcaGroupManager[i].Handle, AutoVcaGroupManager[i]);
                DM.ObjectNameMap.Add(AutoVcaGroupManager[i].Name, AutoVcaGroupManager[i]);
            }
            AutoDelayGroupManager = new AutoDelayGroupObj[MaxDelayGroups];
            for (int i = 0; i < MaxDelayGroups; i++)
            {
                AutoDelayGroupManager[i] = new AutoDelayGroupObj(DM, i);
                AutoDelayGroupManager[i].Handle = DM.CurrentHandle++;
                AutoDelayGroupManager[i].Name = AutoDelayGroup[i];
                DM.ObjectHandleMap.Add(AutoDelayGroupManager[i].Handle, AutoDelayGroupManager[i]);
                DM.ObjectNameMap.Add(AutoDelayGroupManager[i].Name, AutoDelayGroupManager[i]);
            }

            // A single audio-device object, named from a global constant.
            AutoAudioDeviceManager = new AutoAudioDeviceObj(DM);
            AutoAudioDeviceManager.Handle = DM.CurrentHandle++;
            AutoAudioDeviceManager.Name = Galritra.Globals.STR_AudioDeviceName;
            DM.ObjectHandleMap.Add(AutoAudioDeviceManager.Handle, AutoAudioDeviceManager);
            DM.ObjectNameMap.Add(AutoAudioDeviceManager.Name, AutoAudioDeviceManager);


            // Graphic EQ objects use the combined output range again. Their names come from a
            // different getter than the output EQ names, and any repeat of an earlier name would
            // make ObjectNameMap.Add throw.
            OpGEQAutoArray = new AutoOpGEQObj[MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots];
            for (int i = MinOutputChannels; i < MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots; i++)
            {
                OpGEQAutoArray[i] = new AutoOpGEQObj(DM, i);
                OpGEQAutoArray[i].Handle = DM.CurrentHandle++;
                OpGEQAutoArray[i].Name = BaseObject.getOutputChannelCltrNames((UInt16)i);
                DM.ObjectHandleMap.Add(OpGEQAutoArray[i].Handle, OpGEQAutoArray[i]);
                DM.ObjectNameMap.Add(OpGEQAutoArray[i].Name, OpGEQAutoArray[i]);
            }
            // IORacks
            IORackControlObjArray = new AutoIORackControlObj[MaxNumberOfIoRacks];
            // Array slot i holds rack number i + 1 and takes its name from RackCltrNames[i + 1].
            // For example, slot 0 is rack 1 named by RackCltrNames[1]. The name array must
            // therefore cover indices 1 to MaxNumberOfIoRacks.
            for (int i = 0; i < MaxNumberOfIoRacks; i++)
            {
                IORackControlObjArray[i] = new AutoIORackControlObj(DM, i + 1);
                IORackControlObjArray[i].Handle = DM.CurrentHandle++;
                IORackControlObjArray[i].Name = RackCltrNames[i + 1];
                DM.ObjectHandleMap.Add(IORackControlObjArray[i].Handle, IORackControlObjArray[i]);
                DM.ObjectNameMap.Add(IORackControlObjArray[i].Name, IORackControlObjArray[i]);
            }
            // Rack number 0 is kept outside the array in its own field, with a literal name, which
            // is why the array loop starts its rack numbers at 1.
            LocalIO_Rack = new AutoIORackControlObj(DM, 0);
            LocalIO_Rack.Handle = DM.CurrentHandle++;
            LocalIO_Rack.Name = "IO_Rack_Local";
            DM.ObjectHandleMap.Add(LocalIO_Rack.Handle, LocalIO_Rack);
            DM.ObjectNameMap.Add(LocalIO_Rack.Name, LocalIO_Rack);

            // Runs last, after every object above has taken its handle and been registered, so
            // anything it registers gets later handles and must use names not already in
            // ObjectNameMap.
            IntitialiseExtraAutomationObjects();
        }
    }
}
