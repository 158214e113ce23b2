/*
 * Wires the centre surface's number pad, update key and six extra keys into the automation
 * controller, and owns the AES settings automation object. Each key goes through four steps. A
 * state variable switch is added to svMap with a handler in svFunctionMap, and a surface button is
 * built through DM under a name from AutomationControlNames. A hardware event id is then mapped to
 * that same name, and the button subscribes with the same automation id as its svMap key. The AES
 * settings object is created and registered in DM's handle and name maps, and its assignments are
 * activated; cue recalls and stores are forwarded to it, with stores running under LockCueStore.
 * Creation must come first, because the subscriptions dereference the buttons and the AES calls
 * dereference AutoAesSettingsCtl; extra-key subscriptions are made only on the NG_C54DESKU console
 * type.
 */
using System;
using System.Windows.Threading;
using Galritra;
using Galritra.Data;
using Galritra.Objects;
using Galritra.Objects.StateVariableAuto;
using NAudio.CoreAudioApi;
using SharedResources;

namespace Etype_CentreSurface
{
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable

    {
        #region vars and lists
        /// <summary>
        /// The update key's SwitchObj is built in CreateNumberPadButtons and subscribed in
        /// NumberPadSwitchSubscriptions. Its StateVarsSwitch is created in ExtraSVs4NumberPad and
        /// routed to UpdateSwitchFunction rather than the number pad handler.
        /// </summary>
        private SwitchObj UpdateSwitch;
        private StateVarsSwitch UpdateSwitchSV;
        /// <summary>
        /// Number pad keys 0 to 9 plus EX1 and EX2 are held as SwitchObj and StateVarsSwitch pairs.
        /// All twelve state variables share NumberPadFunction, so any per-key behaviour has to come
        /// from inside that one handler rather than from separate handlers.
        /// </summary>
        private SwitchObj NumberPad0;
        private StateVarsSwitch NumberPad0SV;
        private SwitchObj NummberPad1;
        private StateVarsSwitch NumberPad1SV;
        private SwitchObj NumberPad2;
        private StateVarsSwitch NumberPad2SV;
        private SwitchObj NumberPad3;
        private StateVarsSwitch NumberPad3SV;
        private SwitchObj NumberPad4;
        private StateVarsSwitch NumberPad4SV;
        private SwitchObj NumberPad5;
        private StateVarsSwitch NummberPad5SV;
        private SwitchObj NumberPad6;
        private StateVarsSwitch NumberPad6SV;
        private SwitchObj NumberPad7;
        private StateVarsSwitch NumberPad7SV;
        private SwitchObj NumberPad8;
        private StateVarsSwitch NumberPad8SV;
        private SwitchObj NumberPad9;
        private StateVarsSwitch NumberPad9SV;
        private SwitchObj NumberPadEX1;
        private StateVarsSwitch NumberPadEX1SV;
        private SwitchObj NumberPadEX2;
        private StateVarsSwitch NumberPadEX2SV;
        /// <summary>
        /// Automation object for AES settings. It stays null until
        /// IntitialiseExtraAutomationObjects runs, and ActivateExtraAutomationSubscriptions,
        /// PlatformDependentRecalls and PlatformDependentStores all dereference it.
        /// </summary>
        private AutoAesSettingsObj AutoAesSettingsCtl;

        //Xtra buttons
        private SwitchObj ExtraLeft_01;
        /// <summary>
        /// Six extra keys, three on the left and three along the bottom. ExtraButtons routes each
        /// state variable to ExtraKeysFunction, and ExtraSwitchSubscriptions subscribes their
        /// buttons only on the NG_C54DESKU console type.
        /// </summary>
        private StateVarsSwitch ExtraLeft_01SV;
        private SwitchObj ExtraLeft_02;
        private StateVarsSwitch ExtraLeft_02SV;
        private SwitchObj ExtraLeft_03;
        private StateVarsSwitch ExtraLeft_03SV;
        private SwitchObj ExtraBottom_01;
        private StateVarsSwitch ExtraBottom_01SV;
        /// <summary>
        /// Unlike the other extra keys, the second bottom key is built in momentary-isolated mode.
        /// It is bound to the ExtraBottom_02 hardware reference and event even though its fields
        /// carry the flip naming.
        /// </summary>
        private SwitchObj ExtraBtm_02_btnFlip;
        private StateVarsSwitch ExtraBtm_Flip02SV;
        private SwitchObj ExtraBottom_03;
        private StateVarsSwitch ExtraBottom_03SV;


        /// <summary>
        /// Public and not readonly, unlike the manager arrays below, so code outside this class can
        /// reassign it.
        /// </summary>
        public AutoInputFaderObj[] IPFaderArray;
        /// <summary>
        /// Readonly fields can be assigned only in their declaration or a constructor, so these
        /// references are fixed after construction, though array elements can still change.
        /// </summary>
        private readonly AutoAudioDeviceObj AutoAudioDeviceManager;

        private readonly SwitchObj BackSwitch;
        private readonly StateVarsSwitch BackSwitchSV;
        private readonly StateVarsSwitch CueListSwitchSV;
        private readonly StateVarsSwitch CueListPressHoldSV;
        private readonly SwitchObj CueSwitch;
        private readonly SwitchObj DownSwitch;
        private readonly StateVarsSwitch DownSwitchSV;
        private readonly SwitchObj LastSwitch;
        private readonly StateVarsSwitch LastSwitchSV;
        private readonly SwitchObj MenuSwitch;
        private readonly StateVarsSwitch MenuSwitchSV;
        private readonly SwitchObj NextSwitch;
        private readonly StateVarsSwitch NextSwitchSV;
        private readonly SwitchObj StoreSwitch;
        private readonly StateVarsSwitch StoreSwitchSV;
        private readonly SwitchObj UpSwitch;
        private readonly StateVarsSwitch UpSwitchSV;
        private readonly StateVarsSwitch CentreTouchScreenSV;


        /// <summary>
        /// Arrays of automation managers for the single, reverb, modulation and delay FX units and
        /// for mute, VCA and delay groups. AutoMuteGrpCtl is a single mute group controller held
        /// alongside them.
        /// </summary>
        private readonly AutoSingleFxUnitObj[] AutoSingleFxUnitManager;
        private readonly AutoFxReverbUnitObj[] AutoFxReverbUnitManager;
        private readonly AutoFxModulationUnitObj[] AutoFxModulationUnitManager;
        private readonly AutoFxDelayUnitObj[] AutoFxDelayUnitManager;
        private readonly AutoMuteGrouplObj[] AutoMuteGroupManager;
        private readonly AutoVcaGroupObj[] AutoVcaGroupManager;
        private readonly AutoDelayGroupObj[] AutoDelayGroupManager;
        private readonly AutoMuteGroupCtlObj AutoMuteGrpCtl;


        /// <summary>
        /// Ip-prefixed and Op-prefixed automation arrays. Only the Op set adds fader, gain trim and
        /// GEQ arrays in this group; the Ip fader array is the public IPFaderArray above.
        /// </summary>
        private readonly AutoIpBusObj[] IpBusAutoArray;
        private readonly AutoIpDynObj[] IpDynAutoArray;
        private readonly AutoIpEqObj[] IpEqAutoArray;
        private readonly AutoIpGainObj[] IpGainAutoArray;
        private readonly AutoIpPanObj[] IpPanAutoArray;
        private readonly AutoOpBusObj[] OpBusAutoArray;
        private readonly AutoOpDynObj[] OpDynAutoArray;
        private readonly AutoOpEqObj[] OpEqAutoArray;
        private readonly AutoOutputFaderObj[] OpFaderAutoArray;
        private readonly AutoOpGainTrimObj[] OpGainTrimAutoArray;
        private readonly AutoOpPanObj[] OpPanAutoArray;
        private readonly AutoOpGEQObj[] OpGEQAutoArray;

        /// <summary>
        /// IO rack control objects held as an array, with LocalIO_Rack kept separately as a single
        /// instance of the same type.
        /// </summary>
        private readonly AutoIORackControlObj[] IORackControlObjArray;
        private readonly AutoIORackControlObj LocalIO_Rack;


        /// <summary>
        /// The methods in this file reach the data manager through the DM member, not through this
        /// field directly.
        /// </summary>
        private CentreSurfaceDm _DM;

        private UpdateGui GuiUpdate;

        /// <summary>
        /// Crossfade update rate in frames per second: at 45 per second each tick lasts 1000 / 45 ≈
        /// 22.2 ms. Being a public const, its value is compiled into any code that reads it.
        /// </summary>
        public const float XfadeTimeUpdateRate = 45.0f ;  //Fps
        #endregion



        #region ExtraSVs4NumberPad
        /// <summary>
        /// Creates the state variables for the twelve number pad keys and the update key. Each one
        /// is added to svMap under its AutomationCtrIds value, and its handler is added to
        /// svFunctionMap under the same id cast to ushort. Both maps are filled with Add, so
        /// calling this method a second time would try to register the same keys again.
        /// </summary>
        private void ExtraSVs4NumberPad()
        {
            //NumberPad0SV
            NumberPad0SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad0, NumberPad0SV);
            // NumberPad0 through NumberPadEX2 all register NumberPadFunction; only the update key
            // at the end gets a different handler.
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad0), NumberPadFunction);
            //NumberPad1
            NumberPad1SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad1, NumberPad1SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad1), NumberPadFunction);
            //NumberPad2
            NumberPad2SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad2, NumberPad2SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad2), NumberPadFunction);
            //NumberPad3
            NumberPad3SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad3, NumberPad3SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad3), NumberPadFunction);
            //NumberPad4
            NumberPad4SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad4, NumberPad4SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad4), NumberPadFunction);
            //NumberPad5
            NummberPad5SV = new StateVarsSwitch();
            // Key 5's state variable is held in NummberPad5SV, the name used in its declaration,
            // while its button field is NumberPad5.
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad5, NummberPad5SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad5), NumberPadFunction);
            //NumberPad6
            NumberPad6SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad6, NumberPad6SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad6), NumberPadFunction);
            //NumberPad7
            NumberPad7SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad7, NumberPad7SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad7), NumberPadFunction);
            //NumberPad8
            NumberPad8SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad8, NumberPad8SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad8), NumberPadFunction);
            //NumberPad9
            NumberPad9SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPad9, NumberPad9SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPad9), NumberPadFunction);
            //NumberPadEX1
            NumberPadEX1SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPadEX1, NumberPadEX1SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPadEX1), NumberPadFunction);
            //NumberPadEX2
            NumberPadEX2SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.NumberPadEX2, NumberPadEX2SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.NumberPadEX2), NumberPadFunction);
            //UpdateSwitch
            UpdateSwitchSV = new StateVarsSwitch();
            // The update key is registered last and is the only entry here routed to
            // UpdateSwitchFunction.
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.UpdateSwitch, UpdateSwitchSV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.UpdateSwitch), UpdateSwitchFunction);
        }
        #endregion

        #region Extra buttons

        /// <summary>
        /// Registers state variables for the six extra keys. Each is keyed by its AutomationCtrIds
        /// value in svMap and by the ushort form of that id in svFunctionMap, all with
        /// ExtraKeysFunction as the handler. This method does no console-type check, while
        /// ExtraSwitchSubscriptions subscribes the buttons only on NG_C54DESKU.
        /// </summary>
        private void ExtraButtons()
        {
            // Left Side 3
            ExtraLeft_01SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_01, ExtraLeft_01SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_01), ExtraKeysFunction);

            ExtraLeft_02SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_02, ExtraLeft_02SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_02), ExtraKeysFunction);

            ExtraLeft_03SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_03, ExtraLeft_03SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_03), ExtraKeysFunction);

            // Bottom
            ExtraBottom_01SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_01, ExtraBottom_01SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_01), ExtraKeysFunction);

            ExtraBtm_Flip02SV = new StateVarsSwitch();
            // The flip key is registered under the ExtraBtm_02_btnFlip id, the same id its button
            // subscribes with in ExtraSwitchSubscriptions.
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraBtm_02_btnFlip, ExtraBtm_Flip02SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraBtm_02_btnFlip), ExtraKeysFunction);
            
            ExtraBottom_03SV = new StateVarsSwitch();
            svMap.Add(StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_03, ExtraBottom_03SV);
            svFunctionMap.Add((ushort)(StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_03), ExtraKeysFunction);
        }
        #endregion


        #region  IntitialiseExtraAutomationObjects
        /// <summary>
        /// Creates the AES settings automation object and registers it with DM under both its
        /// handle and its name. The handle comes from DM.CurrentHandle++, a post-increment, so the
        /// object takes the current value and the counter moves on. For example, if CurrentHandle
        /// is 40, the object gets handle 40 and DM.CurrentHandle becomes 41.
        /// </summary>
        private void IntitialiseExtraAutomationObjects()
        {
            //AutoAesSettingsCtl
            AutoAesSettingsCtl = new AutoAesSettingsObj(DM) { Handle = DM.CurrentHandle++, Name = AutoAesSettingsName };
            // Registering in both maps lets the object be looked up either by its numeric handle
            // or by AutoAesSettingsName.
            DM.ObjectHandleMap.Add(AutoAesSettingsCtl.Handle, AutoAesSettingsCtl);
            DM.ObjectNameMap.Add(AutoAesSettingsCtl.Name, AutoAesSettingsCtl);            //Add to global object to the object maps 
        }
        #endregion

        #region ActivateExtraAutomationSubscriptions
        /// <summary>
        /// add any other subscriptions 
        /// </summary>
        private void ActivateExtraAutomationSubscriptions()
        {
            //AutoAesSettingsCtl
            this.AutoAesSettingsCtl.ActivateAssignments();

        }
        #endregion



        #region PlatformDependentRecalls
        /// <summary>
        /// Forwards a cue recall to the AES settings object, passing cueLocation and
        /// replayScopeMask through unchanged, so any scoping by the mask is decided inside
        /// RecallCue. Unlike PlatformDependentStores, this takes no lock.
        /// </summary>
        private void PlatformDependentRecalls(string cueLocation, UInt64 replayScopeMask)
        {

            this.AutoAesSettingsCtl.RecallCue(cueLocation, replayScopeMask);
        }
        #endregion


        #region PlatformDependentStores
        /// <summary>
        /// Stores the AES settings into a cue. It sets the EType load flag on the master, then,
        /// under LockCueStore, points the AES object at cueLocation, stores with saveType and has
        /// the master save its EType data under the AES controller name. The flag is set before the
        /// lock is taken, so it changes even while another holder of LockCueStore is part way
        /// through a store.
        /// </summary>
        private void PlatformDependentStores(StaticCueData.CueSaveType saveType, CueMaster CueEtypeMaster, string cueLocation)
        {

            CueEtypeMaster.EType.EtypeLoadFlag = true;
            // Holding LockCueStore keeps the location assignment, StoreCue and SaveEtype together,
            // so other code taking the same lock cannot change CurrentCueLocation between them.
            lock (LockCueStore)
            {


                // The location is assigned before StoreCue so the object already holds this cue's
                // location when StoreCue runs.
                AutoAesSettingsCtl.CurrentCueLocation = cueLocation;
                AutoAesSettingsCtl.StoreCue(saveType);
                // SaveEtype is called after StoreCue, inside the same lock, so the master's save
                // follows the AES object's store for this cue.
                CueEtypeMaster.EType.SaveEtype(BaseObject.AESControllerName);

            }


        }
        #endregion


        #region Switch creation methods

        /// <summary>
        /// Builds the update key and the twelve number pad buttons through DM.CreateSurfaceButton.
        /// Each call takes a name from AutomationControlNames, two colours, a hardware reference,
        /// an element from DM.MyMainWindows and the isolated switch mode. Indexes 10 to 21 go to
        /// keys 0 through EX2 and index 22 to the update key, and AddNumberPadSwitches must map
        /// hardware events to the same indexes.
        /// </summary>
        private void CreateNumberPadButtons()
        {
            // Only the update key has a different second colour (Colour3); every number pad key
            // passes Colour1 for both.
            UpdateSwitch = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[22], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour3, BaseObject.MonitorSwitchRef.HardwareUPDATE, DM.MyMainWindows.Update_Button, SwitchObj.SwitchModes.Isolated);

            NumberPad0 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[10], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad0, DM.MyMainWindows.NumberPad.Numpad0, SwitchObj.SwitchModes.Isolated);
            // Key 1's button is held in NummberPad1, the name as declared, and the subscription
            // code uses that same field.
            NummberPad1 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[11], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad1, DM.MyMainWindows.NumberPad.Numpad1, SwitchObj.SwitchModes.Isolated);
            NumberPad2 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[12], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad2, DM.MyMainWindows.NumberPad.Numpad2, SwitchObj.SwitchModes.Isolated);
            NumberPad3 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[13], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad3, DM.MyMainWindows.NumberPad.Numpad3, SwitchObj.SwitchModes.Isolated);
            NumberPad4 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[14], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad4, DM.MyMainWindows.NumberPad.Numpad4, SwitchObj.SwitchModes.Isolated);
            NumberPad5 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[15], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad5, DM.MyMainWindows.NumberPad.Numpad5, SwitchObj.SwitchModes.Isolated);
            NumberPad6 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[16], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad6, DM.MyMainWindows.NumberPad.Numpad6, SwitchObj.SwitchModes.Isolated);
            NumberPad7 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[17], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad7, DM.MyMainWindows.NumberPad.Numpad7, SwitchObj.SwitchModes.Isolated);
            NumberPad8 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[18], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad8, DM.MyMainWindows.NumberPad.Numpad8, SwitchObj.SwitchModes.Isolated);
            NumberPad9 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[19], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpad9, DM.MyMainWindows.NumberPad.Numpad9, SwitchObj.SwitchModes.Isolated);

            NumberPadEX1 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[20], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.HardwareNumpadEX1, DM.MyMainWindows.NumberPad.NumpadEX1, SwitchObj.SwitchModes.Isolated);
            NumberPadEX2 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[21], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour1, BaseObject.MonitorSwitchRef.Back_btn, DM.MyMainWindows.NumberPad.NumpadEX2, SwitchObj.SwitchModes.Isolated);
        }
        /// <summary>
        /// Builds the six extra buttons from AutomationControlNames indexes 23 to 28, each with its
        /// own second colour. All use isolated mode except the flip key at index 27, which is
        /// momentary-isolated.
        /// </summary>
        private void CreateExtraButtons()
        {
            ExtraLeft_01 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[23], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour2, BaseObject.MonitorSwitchRef.ExtraLeft_01, DM.MyMainWindows.ExtraLeft_01, SwitchObj.SwitchModes.Isolated);
            ExtraLeft_02 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[24], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour7, BaseObject.MonitorSwitchRef.ExtraLeft_02, DM.MyMainWindows.ExtraLeft_02, SwitchObj.SwitchModes.Isolated);
            ExtraLeft_03 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[25], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour3, BaseObject.MonitorSwitchRef.ExtraLeft_03, DM.MyMainWindows.ExtraLeft_03, SwitchObj.SwitchModes.Isolated);
            ExtraBottom_01 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[26], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour6, BaseObject.MonitorSwitchRef.ExtraBottom_01, DM.MyMainWindows.ExtraBottom_01, SwitchObj.SwitchModes.Isolated);
            // Index 27 here must stay paired with the ExtraBottom_02 hardware event in
            // AddExtraHardwareSwitches.
            ExtraBtm_02_btnFlip = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[27], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour4, BaseObject.MonitorSwitchRef.ExtraBottom_02, DM.MyMainWindows.ExtraBottom_02, SwitchObj.SwitchModes.IsolatedMomentary);
            ExtraBottom_03 = DM.CreateSurfaceButton(BaseObject.AutomationControlNames[28], SwitchDrv.SwitchColours.Colour1, SwitchDrv.SwitchColours.Colour2, BaseObject.MonitorSwitchRef.ExtraBottom_03, DM.MyMainWindows.ExtraBottom_03, SwitchObj.SwitchModes.Isolated);
        }
        #endregion


        #region add hardware buttons
        /// <summary>
        /// Maps hardware event ids to button names in DM.HardwareEventMap, tying each event id to
        /// the name a button was created with. For example, HardwareNumpad3 maps to
        /// AutomationControlNames[13], the name NumberPad3 was created under. Changing an index
        /// here without changing it in CreateNumberPadButtons breaks that pairing.
        /// </summary>
        private void AddNumberPadSwitches()
        {
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareUPDATE, BaseObject.AutomationControlNames[22]);   //UpdateSwitch

            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad0, BaseObject.AutomationControlNames[10]);      //NumberPad0
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad1, BaseObject.AutomationControlNames[11]);      //NummberPad1
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad2, BaseObject.AutomationControlNames[12]);      //NumberPad2
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad3, BaseObject.AutomationControlNames[13]);      //NumberPad3
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad4, BaseObject.AutomationControlNames[14]);      //NumberPad4
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad5, BaseObject.AutomationControlNames[15]);      //NumberPad5
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad6, BaseObject.AutomationControlNames[16]);      //NumberPad6
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad7, BaseObject.AutomationControlNames[17]);      //NumberPad7
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad8, BaseObject.AutomationControlNames[18]);      //NumberPad8
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpad9, BaseObject.AutomationControlNames[19]);      //NumberPad9
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpadEX1, BaseObject.AutomationControlNames[20]);    //NumberPadEX1
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.HardwareNumpadEX2, BaseObject.AutomationControlNames[21]);    //NumberPadEX2
        }

        /// <summary>
        /// Does the same mapping for the six extra keys, using indexes 23 to 28, with
        /// ExtraBottom_02 mapping to index 27, the flip key. This method does no console-type
        /// check, even though the buttons are subscribed only on NG_C54DESKU.
        /// </summary>
        private void AddExtraHardwareSwitches()
        {
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_01, BaseObject.AutomationControlNames[23]);    //ExtraLeft_01
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_02, BaseObject.AutomationControlNames[24]);    //ExtraLeft_02
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraLeft_03, BaseObject.AutomationControlNames[25]);    //ExtraLeft_03
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_01, BaseObject.AutomationControlNames[26]);  //ExtraBottom_01
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_02, BaseObject.AutomationControlNames[27]);  //ExtraBottom_02
            DM.HardwareEventMap.Add(BaseObject.HardwareEventIds.ExtraBottom_03, BaseObject.AutomationControlNames[28]);  //ExtraBottom_03

        }
        #endregion



        #region Switch surface subscription

        /// <summary>
        /// Subscribes the update key and each number pad button, passing the button's own SvMap,
        /// its automation id, this object's Handle and the parent's DeviceServerID. Each id matches
        /// the key used for that button in ExtraSVs4NumberPad. The buttons must already exist from
        /// CreateNumberPadButtons, or these calls dereference null fields.
        /// </summary>
        private void NumberPadSwitchSubscriptions()
        {
            UpdateSwitch.SurfaceSubscription(UpdateSwitch.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.UpdateSwitch, Handle, Parent.DeviceServerID);
            NumberPad0.SurfaceSubscription(NumberPad0.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad0, Handle, Parent.DeviceServerID);
            NummberPad1.SurfaceSubscription(NummberPad1.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad1, Handle, Parent.DeviceServerID);
            NumberPad2.SurfaceSubscription(NumberPad2.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad2, Handle, Parent.DeviceServerID);
            NumberPad3.SurfaceSubscription(NumberPad3.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad3, Handle, Parent.DeviceServerID);
            NumberPad4.SurfaceSubscription(NumberPad4.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad4, Handle, Parent.DeviceServerID);
            NumberPad5.SurfaceSubscription(NumberPad5.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad5, Handle, Parent.DeviceServerID);
            NumberPad6.SurfaceSubscription(NumberPad6.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad6, Handle, Parent.DeviceServerID);
            NumberPad7.SurfaceSubscription(NumberPad7.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad7, Handle, Parent.DeviceServerID);
            NumberPad8.SurfaceSubscription(NumberPad8.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad8, Handle, Parent.DeviceServerID);
            NumberPad9.SurfaceSubscription(NumberPad9.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPad9, Handle, Parent.DeviceServerID);
            NumberPadEX1.SurfaceSubscription(NumberPadEX1.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPadEX1, Handle, Parent.DeviceServerID);
            NumberPadEX2.SurfaceSubscription(NumberPadEX2.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.NumberPadEX2, Handle, Parent.DeviceServerID);

        }

        /// <summary>
        /// Subscribes the extra buttons only when the console type is NG_C54DESKU; on any other
        /// type this method subscribes none of the six. The flip key is subscribed last, under the
        /// ExtraBtm_02_btnFlip id registered in ExtraButtons.
        /// </summary>
        private void ExtraSwitchSubscriptions()
        {
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.NG_C54DESKU)
            {
                ExtraLeft_01.SurfaceSubscription(ExtraLeft_01.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_01, Handle, Parent.DeviceServerID);
                ExtraLeft_02.SurfaceSubscription(ExtraLeft_02.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_02, Handle, Parent.DeviceServerID);
                ExtraLeft_03.SurfaceSubscription(ExtraLeft_03.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraLeft_03, Handle, Parent.DeviceServerID);
                ExtraBottom_01.SurfaceSubscription(ExtraBottom_01.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_01, Handle, Parent.DeviceServerID);
                ExtraBottom_03.SurfaceSubscription(ExtraBottom_03.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraBottom_03, Handle, Parent.DeviceServerID);
                ExtraBtm_02_btnFlip.SurfaceSubscription(ExtraBtm_02_btnFlip.SvMap, (UInt16)StateVariableAutoIDs.AutomationCtrIds.ExtraBtm_02_btnFlip, Handle, Parent.DeviceServerID);
            }
        }
        #endregion
    }
}
