/*
 * Extends the centre-surface automation controller with its number pad, Update key, six extra left
 * and bottom keys, and an AES settings automation object. ExtraSVs4NumberPad and ExtraButtons
 * create a state variable per key and register it in svMap, with its handler in svFunctionMap,
 * under the key's AutomationCtrIds value. CreateNumberPadButtons and CreateExtraButtons build the
 * matching surface buttons through DM. AddNumberPadSwitches and AddExtraHardwareSwitches map
 * hardware event ids onto the same control names, and the two subscription methods bind each
 * button to this controller's handle and its parent's device server. The AES settings object is
 * created and registered with DM, then activated, and afterwards joins cue recall and store; every
 * step dereferences objects created by an earlier one, so the creation methods must run first.
 */
using System;
using Galritra.Data;
using Galritra.Interfaces;
using Galritra.Objects;
using Galritra.Properties;
using Etype_CentreSurface;
using Galritra;
using Galritra.Conversions;
using SharedResources;
using Galritra.Renderer;
using NAudio.Wave;
using C = Galritra.DebugConstants;
using static Galritra.Objects.StateVariableAuto.StateVariableAutoIDs;
using DALRIVIK_Globals;
namespace Etype_CentreSurface
{
#pragma warning disable 1591
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {
        /// <summary>
        /// Input fader automation objects; the only public collection here, while the other
        /// collections are private readonly fields.
        /// </summary>
        public AutoInputFaderObj[] IPFaderArray;
        CentreSurfaceDm _DM;


        /// <summary>
        /// Readonly fields can be assigned only in a constructor or field initializer of this
        /// class, so these references stay fixed once the controller exists.
        /// </summary>
        readonly AutoAudioDeviceObj AutoAudioDeviceManager;
        /// <summary>
        /// Navigation keys are held as a SwitchObj paired with a StateVarsSwitch whose name ends in
        /// SV; CueSwitch has no SV field of its own here, while the cue list has both a plain and a
        /// press-hold state variable.
        /// </summary>
        readonly SwitchObj BackSwitch;
        readonly StateVarsSwitch BackSwitchSV;
        readonly StateVarsSwitch CueListSwitchSV;
        readonly StateVarsSwitch CueListPressHoldSV;
        readonly SwitchObj CueSwitch;
        readonly SwitchObj DownSwitch;
        readonly StateVarsSwitch DownSwitchSV;
        readonly SwitchObj LastSwitch;
        readonly StateVarsSwitch LastSwitchSV;
        readonly SwitchObj MenuSwitch;
        readonly StateVarsSwitch MenuSwitchSV;
        readonly SwitchObj NextSwitch;
        readonly StateVarsSwitch NextSwitchSV;
        readonly SwitchObj StoreSwitch;
        readonly StateVarsSwitch StoreSwitchSV;
        readonly SwitchObj UpSwitch;
        readonly StateVarsSwitch UpSwitchSV;

        /// <summary>
        /// State variable with no SwitchObj partner in this class.
        /// </summary>
        readonly StateVarsSwitch CentreTouchScreenSV;


        /// <summary>
        /// Readonly fixes only the array references; elements inside each array can still be
        /// replaced or changed.
        /// </summary>
        readonly AutoSingleFxUnitObj[] AutoSingleFxUnitManager;
        readonly AutoFxReverbUnitObj[] AutoFxReverbUnitManager;
        readonly AutoFxModulationUnitObj[] AutoFxModulationUnitManager;
        readonly AutoFxDelayUnitObj[] AutoFxDelayUnitManager;
        readonly AutoMuteGrouplObj[] AutoMuteGroupManager;
        readonly AutoVcaGroupObj[] AutoVcaGroupManager;
        readonly AutoDelayGroupObj[] AutoDelayGroupManager;
        readonly AutoMuteGroupCtlObj AutoMuteGrpCtl;

        /// <summary>
        /// Input-side automation arrays, one per object type, kept apart from the Op-prefixed
        /// output arrays below.
        /// </summary>
        readonly AutoIpBusObj[] IpBusAutoArray;
        readonly AutoIpDynObj[] IpDynAutoArray;
        readonly AutoIpEqObj[] IpEqAutoArray;
        readonly AutoIpGainObj[] IpGainAutoArray;
        readonly AutoIpPanObj[] IpPanAutoArray;

        /// <summary>
        /// Output-side automation arrays, which also cover graphic EQ and gain trim objects with no
        /// input counterpart here.
        /// </summary>
        readonly AutoOpBusObj[] OpBusAutoArray;
        readonly AutoOpDynObj[] OpDynAutoArray;
        readonly AutoOpEqObj[] OpEqAutoArray;
        readonly AutoOutputFaderObj[] OpFaderAutoArray;
        readonly AutoOpGainTrimObj[] OpGainTrimAutoArray;
        readonly AutoOpPanObj[] OpPanAutoArray;
        readonly AutoOpGEQObj[] OpGEQAutoArray;
        /// <summary>
        /// Rack control objects share one type: an array plus a separate single instance for the
        /// local rack.
        /// </summary>
        readonly AutoIORackControlObj[] IORackControlObjArray;
        readonly AutoIORackControlObj LocalIO_Rack;
        
        /// <summary>
        /// Parameterless void delegate type; GuiUpdate holds the instance to call, and invoking it
        /// while it is still null throws NullReferenceException.
        /// </summary>
        delegate void UpdateGui();
        UpdateGui GuiUpdate;
        /// <summary>
        /// A public const is copied into any assembly that reads it when that assembly is built, so
        /// changing this value needs those callers rebuilt too.
        /// </summary>
        public const float XfadeTimeUpdateRate = 45;
        int Stepcount;

        /// <summary>
        /// Values are used as indexes into AutomationControlNames, so that collection must hold at
        /// least 29 entries (index 28 is the highest) or the lookups in the create and hardware-map
        /// methods throw.
        /// </summary>
        enum ControlNameIndex
        {
            /// <summary>
            /// Digits run contiguously from 10, so digit d sits at 10 + d; for example NumberPad7
            /// is 17.
            /// </summary>
            NumberPad0 = 10,
            NumberPad1 = 11,
            NumberPad2 = 12,
            NumberPad3 = 13,
            NumberPad4 = 14,
            NumberPad5 = 15,
            NumberPad6 = 16,
            NumberPad7 = 17,
            NumberPad8 = 18,
            NumberPad9 = 19,
            /// <summary>
            /// The two extra pad keys and the Update key follow the digits at 20, 21 and 22.
            /// </summary>
            NumberPadEX1 = 20,
            NumberPadEX2 = 21,
            UpdateSwitch = 22,
            /// <summary>
            /// The six extra keys occupy 23 to 28.
            /// </summary>
            ExtraLeft_01 = 23,
            ExtraLeft_02 = 24,
            ExtraLeft_03 = 25,
            ExtraBottom_01 = 26,
            /// <summary>
            /// Named ExtraBtm_Flip02 here, but the same key appears as
            /// AutomationCtrIds.ExtraBtm_02_btnFlip and HardwareEventIds.ExtraBottom_02, so all
            /// three must be changed together.
            /// </summary>
            ExtraBtm_Flip02 = 27,
            ExtraBottom_03 = 28
        }

        /// <summary>
        /// Each key gets a state variable stored in svMap and a handler stored in svFunctionMap,
        /// both under the same AutomationCtrIds value (cast to ushort for the handler map). All
        /// twelve pad keys share NumberPadFunction; only the Update key gets its own handler.
        /// </summary>
        void ExtraSVs4NumberPad()
        {
            // Every state variable built here and in ExtraButtons starts from the same arguments
            // (0, false, false).
            NumberPad0SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad0, NumberPad0SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad0, NumberPadFunction);

            NumberPad1SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad1, NumberPad1SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad1, NumberPadFunction);

            NumberPad2SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad2, NumberPad2SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad2, NumberPadFunction);

            NumberPad3SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad3, NumberPad3SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad3, NumberPadFunction);

            NumberPad4SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad4, NumberPad4SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad4, NumberPadFunction);

            // The field name differs from the NumberPad5 switch, but the pairing rests on the
            // AutomationCtrIds.NumberPad5 key, not on field names.
            NummberPad5SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad5, NummberPad5SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad5, NumberPadFunction);

            NumberPad6SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad6, NumberPad6SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad6, NumberPadFunction);

            NumberPad7SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad7, NumberPad7SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad7, NumberPadFunction);

            NumberPad8SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad8, NumberPad8SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad8, NumberPadFunction);

            NumberPad9SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPad9, NumberPad9SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPad9, NumberPadFunction);

            NumberPadEX1SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPadEX1, NumberPadEX1SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPadEX1, NumberPadFunction);

            NumberPadEX2SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.NumberPadEX2, NumberPadEX2SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.NumberPadEX2, NumberPadFunction);

            // UpdateSwitchFunction is the only handler in this method other than
            // NumberPadFunction.
            UpdateSwitchSV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.UpdateSwitch, UpdateSwitchSV);
            svFunctionMap.Add((ushort)AutomationCtrIds.UpdateSwitch, UpdateSwitchFunction);
        }

        /// <summary>
        /// Registers the six extra keys the same way as the number pad; all of them route to the
        /// one ExtraKeysFunction handler.
        /// </summary>
        void ExtraButtons()
        {
            ExtraLeft_01SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraLeft_01, ExtraLeft_01SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraLeft_01, ExtraKeysFunction);

            ExtraLeft_02SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraLeft_02, ExtraLeft_02SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraLeft_02, ExtraKeysFunction);

            ExtraLeft_03SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraLeft_03, ExtraLeft_03SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraLeft_03, ExtraKeysFunction); 

            ExtraBottom_01SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraBottom_01, ExtraBottom_01SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraBottom_01, ExtraKeysFunction); 

            // The flip key's id is AutomationCtrIds.ExtraBtm_02_btnFlip even though its state
            // variable field is ExtraBtm_Flip02SV.
            ExtraBtm_Flip02SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraBtm_02_btnFlip, ExtraBtm_Flip02SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraBtm_02_btnFlip, ExtraKeysFunction); 

            ExtraBottom_03SV = new StateVarsSwitch(0, false, false);
            svMap.Add(AutomationCtrIds.ExtraBottom_03, ExtraBottom_03SV);
            svFunctionMap.Add((ushort)AutomationCtrIds.ExtraBottom_03, ExtraKeysFunction); 
        }

        /// <summary>
        /// Null until IntitialiseExtraAutomationObjects runs; the activate, recall and store
        /// methods below dereference it and throw NullReferenceException if called earlier.
        /// </summary>
        AutoAesSettingsObj AutoAesSettingsCtl;

        /// <summary>
        /// The post-increment hands the object DM's current handle and then advances the counter;
        /// for example, with CurrentHandle at 40 the object gets 40 and the next object created
        /// this way gets 41. The object is added to both the handle map and the name map so it can
        /// be found either way.
        /// </summary>
        void IntitialiseExtraAutomationObjects()
        {
            AutoAesSettingsCtl = new AutoAesSettingsObj(DM);
            AutoAesSettingsCtl.Handle = DM.CurrentHandle++;
            AutoAesSettingsCtl.Name = AutoAesSettingsName;
            DM.ObjectHandleMap.Add(AutoAesSettingsCtl.Handle, AutoAesSettingsCtl);
            DM.ObjectNameMap.Add(AutoAesSettingsCtl.Name, AutoAesSettingsCtl);
        }

        /// <summary>
        /// Must run after IntitialiseExtraAutomationObjects, since AutoAesSettingsCtl is null
        /// before that.
        /// </summary>
        void ActivateExtraAutomationSubscriptions()
        {
            AutoAesSettingsCtl.ActivateAssignments();
        }
        /// <summary>
        /// Passes the cue location and replay scope mask through unchanged; which settings the mask
        /// selects is decided inside AutoAesSettingsObj.
        /// </summary>
        void PlatformDependentRecalls(string cueLocation, ulong replayScopeMask)
        {
            AutoAesSettingsCtl.RecallCue(cueLocation, replayScopeMask);
        }

        /// <summary>
        /// Stores the AES settings into a cue and then saves the E-type data under
        /// AESControllerName.
        /// </summary>
        void PlatformDependentStores(StaticCueData.CueSaveType saveType, CueMaster CueEtypeMaster, string cueLocation)
        {
            // The load flag is set before the lock is taken, so it is raised even while another
            // holder of LockCueStore is still working.
            CueEtypeMaster.EType.EtypeLoadFlag = true;

            // Holding LockCueStore across all three steps stops any other code that locks the same
            // object from changing CurrentCueLocation between its assignment and the store and
            // save.
            lock (LockCueStore)
            {
                // The location is set on the object immediately before StoreCue, which is passed
                // only the save type.
                AutoAesSettingsCtl.CurrentCueLocation = cueLocation;
                AutoAesSettingsCtl.StoreCue(saveType);
                CueEtypeMaster.EType.SaveEtype(AESControllerName);
            }
        }

        /// <summary>
        /// Builds each button from its control name, two colours, a monitor switch reference, a
        /// control on the main window and a switch mode. All keys here are PushOn; the Update key
        /// has Nav_2 in its second colour slot while the pad keys have OFF in both slots.
        /// </summary>
        void CreateNumberPadButtons()
        {
            // Numpad
            UpdateSwitch = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.UpdateSwitch],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_2,
                BaseObject.MonitorSwitchRef.Nav1Flash,
                DM.MyMainWindows.Update_Button, SwitchObj.SwitchModes.PushOn);
            // Digit d uses column C(d + 2) in row R1; for example NumberPad5 uses R1_C7, and
            // NumberPadEX2 takes C1.
            NumberPad0 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad0],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C2_Surface,
                DM.MyMainWindows.NumberPad.Numpad0, SwitchObj.SwitchModes.PushOn);

            // The field is spelled NummberPad1, and NumberPadSwitchSubscriptions reads that same
            // field.
            NummberPad1 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad1],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C3_Surface,
                DM.MyMainWindows.NumberPad.Numpad1, SwitchObj.SwitchModes.PushOn);
            NumberPad2 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad2],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C4_Surface,
                DM.MyMainWindows.NumberPad.Numpad2, SwitchObj.SwitchModes.PushOn);
            NumberPad3 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad3],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C5_Surface,
                DM.MyMainWindows.NumberPad.Numpad3, SwitchObj.SwitchModes.PushOn);
            NumberPad4 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad4],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C6_Surface,
                DM.MyMainWindows.NumberPad.Numpad4, SwitchObj.SwitchModes.PushOn);
            NumberPad5 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad5],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C7_Surface,
                DM.MyMainWindows.NumberPad.Numpad5, SwitchObj.SwitchModes.PushOn);
            NumberPad6 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad6],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C8_Surface,
                DM.MyMainWindows.NumberPad.Numpad6, SwitchObj.SwitchModes.PushOn);

            NumberPad7 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad7],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C9_Surface,
                DM.MyMainWindows.NumberPad.Numpad7, SwitchObj.SwitchModes.PushOn);
            NumberPad8 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad8],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C10_Surface,
                DM.MyMainWindows.NumberPad.Numpad8, SwitchObj.SwitchModes.PushOn);
            NumberPad9 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPad9],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C11_Surface,
                DM.MyMainWindows.NumberPad.Numpad9, SwitchObj.SwitchModes.PushOn);
            NumberPadEX1 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPadEX1],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C10_Surface,
                DM.MyMainWindows.NumberPad.NumpadEX1, SwitchObj.SwitchModes.PushOn);

            NumberPadEX2 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.NumberPadEX2],
                SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF,
                BaseObject.MonitorSwitchRef.GP_ContextBorder_R1_C1_Surface,
                DM.MyMainWindows.NumberPad.NumpadEX2, SwitchObj.SwitchModes.PushOn);
        }

        /// <summary>
        /// These fields stay null until CreateNumberPadButtons (for the SwitchObj fields) and
        /// ExtraSVs4NumberPad (for the SV fields) assign them.
        /// </summary>
        SwitchObj NumberPad0;
        StateVarsSwitch NumberPad0SV;
        SwitchObj NummberPad1;
        StateVarsSwitch NumberPad1SV;
        SwitchObj NumberPad2;
        StateVarsSwitch NumberPad2SV;
        SwitchObj NumberPad3;
        StateVarsSwitch NumberPad3SV;
        SwitchObj NumberPad4;
        StateVarsSwitch NumberPad4SV;
        SwitchObj NumberPad5;
        StateVarsSwitch NummberPad5SV;
        SwitchObj NumberPad6;
        StateVarsSwitch NumberPad6SV;
        SwitchObj NumberPad7;
        StateVarsSwitch NumberPad7SV;
        SwitchObj NumberPad8;
        StateVarsSwitch NumberPad8SV;
        SwitchObj NumberPad9;
        StateVarsSwitch NumberPad9SV;
        SwitchObj NumberPadEX1;
        StateVarsSwitch NumberPadEX1SV;
        SwitchObj NumberPadEX2;
        StateVarsSwitch NumberPadEX2SV;
        SwitchObj UpdateSwitch;
        StateVarsSwitch UpdateSwitchSV;


        /// <summary>
        /// Builds the six extra buttons the same way as the number pad, each with its own colour
        /// and monitor switch reference; the flip key is the only one that is not PushOn.
        /// </summary>
        void CreateExtraButtons()
        {
            ExtraLeft_01 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraLeft_01],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_1,
            BaseObject.MonitorSwitchRef.Nav2,
            DM.MyMainWindows.ExtraLeft_01, SwitchObj.SwitchModes.PushOn);


            ExtraLeft_02 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraLeft_02],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_6,
            BaseObject.MonitorSwitchRef.Custom7_COL1_LowerButton,
            DM.MyMainWindows.ExtraLeft_02, SwitchObj.SwitchModes.PushOn);


            ExtraLeft_03 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraLeft_03],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_2,
            BaseObject.MonitorSwitchRef.ThumbPage2,
            DM.MyMainWindows.ExtraLeft_03, SwitchObj.SwitchModes.PushOn);


            ExtraBottom_01 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraBottom_01],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_5,
            BaseObject.MonitorSwitchRef.ThumbBank_A,
            DM.MyMainWindows.ExtraBottom_01, SwitchObj.SwitchModes.PushOn);


            // FlipFlop mode, unlike every other button here; it uses the ExtraBottom_02 window
            // control and the ExtraBtm_Flip02 name index (27).
            ExtraBtm_02_btnFlip = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraBtm_Flip02],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_3,
            BaseObject.MonitorSwitchRef.ThumbBank_B,
            DM.MyMainWindows.ExtraBottom_02, SwitchObj.SwitchModes.FlipFlop);

            ExtraBottom_03 = DM.CreateSurfaceButton(AutomationControlNames[(int)ControlNameIndex.ExtraBottom_03],
            SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Nav_1,
            BaseObject.MonitorSwitchRef.ThumbBank_Blank,
            DM.MyMainWindows.ExtraBottom_03, SwitchObj.SwitchModes.PushOn);
        }

        /// <summary>
        /// Null until CreateExtraButtons and ExtraButtons assign them.
        /// </summary>
        SwitchObj ExtraLeft_01;
        StateVarsSwitch ExtraLeft_01SV;

        SwitchObj ExtraLeft_02;
        StateVarsSwitch ExtraLeft_02SV;

        SwitchObj ExtraLeft_03;
        StateVarsSwitch ExtraLeft_03SV;

        SwitchObj ExtraBottom_01;
        StateVarsSwitch ExtraBottom_01SV;

        SwitchObj ExtraBtm_02_btnFlip;
        StateVarsSwitch ExtraBtm_Flip02SV;

        SwitchObj ExtraBottom_03;
        StateVarsSwitch ExtraBottom_03SV;

        /// <summary>
        /// Maps each hardware event id to the same AutomationControlNames entry that
        /// CreateNumberPadButtons used as the button name, so editing an entry changes both the
        /// button name and its event mapping together.
        /// </summary>
        void AddNumberPadSwitches()
        {
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUPDATE, AutomationControlNames[(int)ControlNameIndex.UpdateSwitch]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad0, AutomationControlNames[(int)ControlNameIndex.NumberPad0]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad1, AutomationControlNames[(int)ControlNameIndex.NumberPad1]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad2, AutomationControlNames[(int)ControlNameIndex.NumberPad2]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad3, AutomationControlNames[(int)ControlNameIndex.NumberPad3]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad4, AutomationControlNames[(int)ControlNameIndex.NumberPad4]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad5, AutomationControlNames[(int)ControlNameIndex.NumberPad5]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad6, AutomationControlNames[(int)ControlNameIndex.NumberPad6]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad7, AutomationControlNames[(int)ControlNameIndex.NumberPad7]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad8, AutomationControlNames[(int)ControlNameIndex.NumberPad8]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad9, AutomationControlNames[(int)ControlNameIndex.NumberPad9]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpadEX1, AutomationControlNames[(int)ControlNameIndex.NumberPadEX1]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpadEX2, AutomationControlNames[(int)ControlNameIndex.NumberPadEX2]);
        }

        /// <summary>
        /// Same mapping for the extra keys; the ExtraBottom_02 event points to index 27, the flip
        /// key's name.
        /// </summary>
        void AddExtraHardwareSwitches()
        {
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_01, AutomationControlNames[(int)ControlNameIndex.ExtraLeft_01]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_02, AutomationControlNames[(int)ControlNameIndex.ExtraLeft_02]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_03, AutomationControlNames[(int)ControlNameIndex.ExtraLeft_03]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_01, AutomationControlNames[(int)ControlNameIndex.ExtraBottom_01]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_02, AutomationControlNames[(int)ControlNameIndex.ExtraBtm_Flip02]);
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_03, AutomationControlNames[(int)ControlNameIndex.ExtraBottom_03]);
        }

        /// <summary>
        /// Subscribes each pad button's SvMap under the all-automation-controllers tab, using the
        /// same AutomationCtrIds value that ExtraSVs4NumberPad used as its svMap key, plus this
        /// controller's handle and Parent's device server id. Needs CreateNumberPadButtons to have
        /// run first, or the null button fields throw.
        /// </summary>
        void NumberPadSwitchSubscriptions()
        {
            UpdateSwitch.SurfaceSubscription(UpdateSwitch.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.UpdateSwitch, this.Handle, Parent.DeviceServerID);
            NumberPad0.SurfaceSubscription(NumberPad0.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad0, this.Handle, Parent.DeviceServerID);
            NummberPad1.SurfaceSubscription(NummberPad1.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad1, this.Handle, Parent.DeviceServerID);
            NumberPad2.SurfaceSubscription(NumberPad2.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad2, this.Handle, Parent.DeviceServerID);
            NumberPad3.SurfaceSubscription(NumberPad3.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad3, this.Handle, Parent.DeviceServerID);
            NumberPad4.SurfaceSubscription(NumberPad4.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad4, this.Handle, Parent.DeviceServerID);
            // Subscribes under AutomationCtrIds.NumberPad5, the key whose state variable lives in
            // the NummberPad5SV field.
            NumberPad5.SurfaceSubscription(NumberPad5.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad5, this.Handle, Parent.DeviceServerID);
            NumberPad6.SurfaceSubscription(NumberPad6.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad6, this.Handle, Parent.DeviceServerID);
            NumberPad7.SurfaceSubscription(NumberPad7.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad7, this.Handle, Parent.DeviceServerID);
            NumberPad8.SurfaceSubscription(NumberPad8.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad8, this.Handle, Parent.DeviceServerID);
            NumberPad9.SurfaceSubscription(NumberPad9.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPad9, this.Handle, Parent.DeviceServerID);
            NumberPadEX1.SurfaceSubscription(NumberPadEX1.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPadEX1, this.Handle, Parent.DeviceServerID);
            NumberPadEX2.SurfaceSubscription(NumberPadEX2.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.NumberPadEX2, this.Handle, Parent.DeviceServerID);
        }

        /// <summary>
        /// Subscribes the extra buttons only when the console type is DP48; on any other type, no
        /// subscription is made here even if the buttons were created.
        /// </summary>
        void ExtraSwitchSubscriptions()
        {
            // The console type is read from BaseObject on each call, so the check reflects
            // whatever value is set when this method runs.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DP48)
            {
                ExtraLeft_01.SurfaceSubscription(ExtraLeft_01.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraLeft_01, this.Handle, Parent.DeviceServerID);
                ExtraLeft_02.SurfaceSubscription(ExtraLeft_02.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraLeft_02, this.Handle, Parent.DeviceServerID);
                ExtraLeft_03.SurfaceSubscription(ExtraLeft_03.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraLeft_03, this.Handle, Parent.DeviceServerID);
                ExtraBottom_01.SurfaceSubscription(ExtraBottom_01.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraBottom_01, this.Handle, Parent.DeviceServerID);
                ExtraBottom_03.SurfaceSubscription(ExtraBottom_03.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraBottom_03, this.Handle, Parent.DeviceServerID);
                ExtraBtm_02_btnFlip.SurfaceSubscription(ExtraBtm_02_btnFlip.SvMap, (ushort)TabIds.NA_AllAutomationControllerObjects, (ushort)AutomationCtrIds.ExtraBtm_02_btnFlip, this.Handle, Parent.DeviceServerID); 
            }
        }
    }
#pragma warning restore 1591
}
