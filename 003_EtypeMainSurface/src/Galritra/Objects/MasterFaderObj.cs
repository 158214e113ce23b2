/*
 * Drives the four central master faders together with their On and Solo switches, the user
 * switches and the small colour displays above them. The constructor builds every hardware object
 * and registers it by handle and by name. It then loads fader calibration from XML, fills the four
 * MasterFaderAssignment slots from the active master layer file, and registers state variables in
 * SvMap with their handlers in SvFunctionMap. EntryPointMessage decodes each surface event into
 * its SvMap entry and then runs the handler, which may rebuild one fader's AssignmentSet, rebind a
 * user switch under a shared mutex, or send a spoofed select value to the layer controller.
 * MeterData_Function packs two meter bytes per fader into a USB report and refreshes the level
 * text that HardwareCallback collects. AudioRackRunnin must run before any user-button update,
 * because it creates the assignment set that UserButtonAssignments works on.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen;
using Etype_MainSurface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Linq;

namespace Galritra.Objects
{
    public class MasterFaderObj : SurfaceObject
    {
        #region Vars
        /// <summary>
        /// The same manager handed to the base constructor. Methods cast it to MainSurfaceDm,
        /// SurfaceDevice or DeviceManager as each call needs, so the object only works when the
        /// manager really is a MainSurfaceDm.
        /// </summary>
        public DeviceManager MyDeviceManager { get; set; }

        public Dictionary<UInt16, Button> WindObjMap
        {
            get
            {
                return windObjMap;
            }
            set
            {
                windObjMap = value;
            }
        }

        /// <summary>
        /// Handlers keyed by state-variable ID. EntryPointMessage first decodes the incoming value
        /// into the SvMap entry with the same ID and only then looks here, so a handler always
        /// reads the new value. IDs that have an SvMap entry but no handler here are simply stored.
        /// These include the select-status, remote-activate and go-to variables.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap;
        /// <summary>
        /// Every state variable this object exposes, keyed by its MasterLayerCtrl ID. getSV,
        /// EntryPointMessage and the handlers all look values up here. The layer-activate and go-to
        /// entries are added in loops with computed IDs cast to the enum, so those keys need no
        /// named enum member.
        /// </summary>
        public Dictionary<StateVariablesIds.StateVariableIDs.MasterLayerCtrl, StateVars> SvMap;

        /// <summary>
        /// On and Solo switches, one of each per central fader, indexed by the same slot number as
        /// FaderAss and FaderSet.
        /// </summary>
        private SwitchObj[] Generic_OnSWArray;
        private SwitchObj[] Generic_SoloSwArray;

        /// <summary>
        /// Motorised faders, one per slot. Fader i is calibrated from FaderTableArray[i], so
        /// NumberofCentralFaders must not exceed the four tables the constructor creates.
        /// </summary>
        private FaderObj[] Generic_FaderArray;
        /// <summary>
        /// Four calibration tables. CreateFaderTables creates them with defaults and then
        /// overwrites them from the XML data; the constructor calls it before any fader exists.
        /// </summary>
        public FaderCalData.faderDataTable[] FaderTableArray;
        /// <summary>
        /// Reader and writer are used only inside CreateFaderTables, the reader on the normal path
        /// and the writer when the calibration file is missing.
        /// </summary>
        private XmlReader Xmlreader;
        private XmlWriter Xmlwriter;

        /// <summary>
        /// Physical user switches, one per mute-group slot. Switch n is named MuteControllerNames[n
        /// + 2]. UserButtonAssignments finds it again by that name through the device manager, not
        /// through this array.
        /// </summary>
        private SwitchObj[] UserSw_Array;

        /// <summary>
        /// Sized MaxMuteGrps. Displays 0 to 3 belong to the faders and show channel name and level.
        /// Displays from 4 on show user-button names, two per display: button n uses display 4 + n
        /// / 2, with text slot 16 when n is even and 17 when it is odd.
        /// </summary>
        private ColourOled96_96Obj[] OledArray;

        /// <summary>
        /// Current assignment of each fader slot. The constructor adds the four FaderAss fields,
        /// which are never set, so the list starts with four null entries that can be replaced by
        /// index. ActiveLayerStart must fill all four before any method reads them.
        /// </summary>
        public List<MasterFaderAssignment> FaderAss;
        private MasterFaderAssignment FaderAss1;
        private MasterFaderAssignment FaderAss2;
        private MasterFaderAssignment FaderAss3;
        private MasterFaderAssignment FaderAss4;
        /// <summary>
        /// One AssignmentSet per fader slot, gathered in FaderSet. Each starts null and is created
        /// on first use by CreateMasterFaderAssigmentSet.
        /// </summary>
        private AssignmentSet FaderAssignment1;
        private AssignmentSet FaderAssignment2;
        private AssignmentSet FaderAssignment3;
        private AssignmentSet FaderAssignment4;
        /// <summary>
        /// Both sets are created by AudioRackRunnin. ButtonAssignment binds this object's variables
        /// to the audio rack. ButtonSurfaceAssignment holds the per-switch bindings that
        /// UserButtonAssignments removes and adds again whenever a button's option changes.
        /// </summary>
        private AssignmentSet ButtonAssignment;
        private AssignmentSet ButtonSurfaceAssignment;
        /// <summary>
        /// Describes what one master fader slot is assigned to. The constructor picks thirteen
        /// connection IDs from the layer type and name. CreateMasterFaderAssigmentSet then binds
        /// them by position: slot 0 to the fader, 1 to 5 to the On switch, 6 to 10 to the Solo
        /// switch, and 11 and 12 to the display.
        /// </summary>
        public class MasterFaderAssignment
        {
            public string AudioChannelName { get; set; }
            public string AssignmentName { get; set; }
            /// <summary>
            /// Its meaning depends on Type. For INPUT it is the mapped input index, for OUTPUT and
            /// MONITOR an output or mix position. For VCA it is one-based, since the VCA colour
            /// tables are read at AssignmentNumber - 1.
            /// </summary>
            public Int32 AssignmentNumber { get; set; }
            /// <summary>
            /// Layer files store these as the integer Type attribute, and the readers cast that
            /// integer straight back. The member order therefore fixes the file values, from 0 for
            /// INPUT up to 4 for BLANK.
            /// </summary>
            public enum LayerType : int
            {
                INPUT,
                OUTPUT,
                VCA,
                MONITOR,
                BLANK
            }
            public LayerType Type { get; set; }
            /// <summary>
            /// Slots that SetupforLayerType does not set stay 0. The VCA case leaves slots 2, 3 and
            /// 12 unset, and the VCA binding in CreateMasterFaderAssigmentSet skips exactly those
            /// slots.
            /// </summary>
            public UInt16[] ConnectionIds = new UInt16[13];

            /// <summary>
            /// AssignmentName and AssignmentNumber are stored before SetupforLayerType runs,
            /// because it reads both: the name picks the monitor case and the number offsets the
            /// output and mix IDs.
            /// </summary>
            public MasterFaderAssignment(string AudioCh,LayerType WhatType,string Name, Int32 Number)
            {
                AudioChannelName = AudioCh;
                AssignmentName = Name;
                AssignmentNumber = Number;
                SetupforLayerType(WhatType);
            }
            /// <summary>
            /// Fixes Type and fills ConnectionIds from constant tables. Output IDs are offset by
            /// the number: an OUTPUT with AssignmentNumber 3 gets slot 11 = 133 + 3 = 136 and slot
            /// 12 = 205 + 3 = 208.
            /// </summary>
            private void SetupforLayerType(LayerType LType)
            {
                
                // The same demotion to BLANK is applied in CreateMasterFaderAssigmentSet and
                // FindName, so the IDs, the bindings and the shown channel name all agree for the
                // same assignment.
                if ((BaseObject.MaxMixChannels == 0)&&(LType==LayerType.MONITOR) && (!AssignmentName.Contains("Phones")))
                {
                    LType = LayerType.BLANK; //we can't have a layer type of monitor with no mixer or phone
                }
                Type = LType;
                switch (Type)
                {
                    // Input IDs do not depend on which channel is assigned, and slots 11 and 12
                    // hold the fixed values 0 and 1. The channel itself reaches the bindings as
                    // AudioChannelName when the set is built.
                    case LayerType.INPUT:
                        ConnectionIds[0] = 592;
                        ConnectionIds[1] = 593;
                        ConnectionIds[2] = 595;
                        ConnectionIds[3] = 596;
                        ConnectionIds[4] = 594;
                        ConnectionIds[5] = 598;
                        ConnectionIds[6] = 580;
                        ConnectionIds[7] = 584;
                        ConnectionIds[8] = 583;
                        ConnectionIds[9] = 581;
                        ConnectionIds[10] = 582;
                        ConnectionIds[11] = 0;
                        ConnectionIds[12] = 1;
                        break;
                    case LayerType.OUTPUT:
                        ConnectionIds[0] = 425;
                        ConnectionIds[1] = 427;
                        ConnectionIds[2] = 430;
                        ConnectionIds[3] = 431;
                        ConnectionIds[4] = 429;
                        ConnectionIds[5] = 432;
                        ConnectionIds[6] = 415;
                        ConnectionIds[7] = 419;
                        ConnectionIds[8] = 418;
                        ConnectionIds[9] = 416;
                        ConnectionIds[10] = 417;
                        ConnectionIds[11] = (UInt16)(133 + AssignmentNumber);
                        ConnectionIds[12] = (UInt16)(205 + AssignmentNumber);
                        break;
                    case LayerType.VCA:
                        ConnectionIds[0] = 3;
                        ConnectionIds[1] = 2;
                        ConnectionIds[4] = 12;
                        ConnectionIds[5] = 16;
                        ConnectionIds[6] = 4;
                        ConnectionIds[7] = 10;
                        ConnectionIds[8] = 7;
                        ConnectionIds[9] = 5;
                        ConnectionIds[10] = 6;
                        ConnectionIds[11] = 0;
                        break;
                    case LayerType.MONITOR:
                        // The four named monitor outputs get four IDs each. Any other name is a
                        // mix or aux output and is handled by the default case.
                        switch (AssignmentName)
                        {
                            case "LCR":
                                if (BaseObject.MaxMixChannels != 0)
                                {
                                    ConnectionIds[0] = 97;
                                    ConnectionIds[1] = 95;
                                    ConnectionIds[2] = 115;
                                    ConnectionIds[3] = 116;
                                }
                                else
                                {
                                    ConnectionIds[0] = 646;
                                    ConnectionIds[1] = 647;
                                    ConnectionIds[2] = 647;
                                    ConnectionIds[2] = 647;
                                }
                                break;
                            case "Wedge":
                                if (BaseObject.MaxMixChannels == 0)
                                {
                                    ConnectionIds[0] = 646;
                                    ConnectionIds[1] = 647;
                                    ConnectionIds[2] = 647;
                                    ConnectionIds[2] = 647;
                                }
                                else
                                {
                                    ConnectionIds[0] = 90;
                                    ConnectionIds[1] = 114;
                                    ConnectionIds[2] = 115;
                                    ConnectionIds[3] = 116;
                                }
                                break;
                            // Phones gets its IDs whether or not mix channels exist, since names
                            // containing Phones are never demoted to BLANK.
                            case "Phones":
                                ConnectionIds[0] = 88;
                                ConnectionIds[1] = 86;
                                ConnectionIds[2] = 115;
                                ConnectionIds[3] = 116;
                                break;

                            case "Monitor LR":
                                if (BaseObject.MaxMixChannels == 0)
                                {
                                    ConnectionIds[0] = 646;
                                    ConnectionIds[1] = 647;
                                    ConnectionIds[2] = 647;
                                    ConnectionIds[2] = 647;
                                }
                                else
                                {
                                    ConnectionIds[0] = 89;
                                    ConnectionIds[1] = 87;
                                    ConnectionIds[2] = 115;
                                    ConnectionIds[3] = 116;
                                }
                                break;
                            // Mix and aux outputs. Only numbers below MaxMixChannels get the full
                            // Solo and display IDs. With 8 mix channels, number 2 gets slot 11 =
                            // 197 + 2 = 199, while number 9 gets a single Solo ID in slot 6 and
                            // nothing in slots 7 to 11.
                            default:
                                ConnectionIds[0] = 425;
                                ConnectionIds[1] = 427;
                                ConnectionIds[2] = 430;
                                ConnectionIds[3] = 431;
                                ConnectionIds[4] = 429;
                                ConnectionIds[5] = 432;
                                if (AssignmentNumber < BaseObject.MaxMixChannels)
                                {
                                    //these are monitor and mix left etc. not the phones or lcr
                                    ConnectionIds[6] = 415;
                                    ConnectionIds[7] = 419;
                                    ConnectionIds[8] = 418;
                                    ConnectionIds[9] = 416;
                                    ConnectionIds[10] = 417;
                                    ConnectionIds[11] = (UInt16)(197 + AssignmentNumber);
                                }
                                else
                                {
                                    ConnectionIds[6] = 598;
                                    
                                }
                                break;

                        }
                        break;
                    // Blank slots fill only the first three IDs. CreateMasterFaderAssigmentSet
                    // binds these to the fader, On and Solo controls against Dummy_Chan.
                    case LayerType.BLANK:
                        ConnectionIds[0] = 646;
                        ConnectionIds[1] = 647;
                        ConnectionIds[2] = 647;
                        ConnectionIds[2] = 647;
                        break;
                    default:
                        break;
                }
            }
            /// <summary>
            /// Returns the position of AudioChannelName in the system name lists. INPUT searches
            /// SystemInputChannelNames and yields -1 when the name is absent. OUTPUT and MONITOR
            /// use getIndexOfSystemOutputNames, and VCA and BLANK return 0. CheckModeChange and
            /// MeterData_Function use the result directly as an index.
            /// </summary>
            public int ChannelIndex()
            {
                int index =0;
                switch (Type)
                {
                    case LayerType.INPUT:
                        index = Array.IndexOf(BaseObject.SystemInputChannelNames, AudioChannelName);
                        break;
                    case LayerType.OUTPUT:
                    case LayerType.MONITOR:
                        index = BaseObject.getIndexOfSystemOutputNames(AudioChannelName);
                        break;
                    default:
                        break;
                }
                return index;
            }
            /// <summary>
            /// Output position of Name, translated through RevOutputControlLookup.
            /// </summary>
            public int ChannelIndex(string Name)
            {
                int index = BaseObject.getIndexOfSystemOutputNames(Name);
                index = BaseObject.RevOutputControlLookup[index];
                return index;
            }
        }
        
        /// <summary>
        /// Option strings carried by the sixteen user buttons. Buttons 1 to 8 form the first bank
        /// and 9 to 16 the second, and ButtonFlipSv picks which bank drives the switches. Each
        /// value is an option name, optionally followed by a comma and a go-to target, or a layer
        /// option number. Buttons 9 to 16 start with the same eight default names as 1 to 8.
        /// </summary>
        private StateVarsString UserBtn1Sv;
        private StateVarsString UserBtn2Sv;
        private StateVarsString UserBtn3Sv;
        private StateVarsString UserBtn4Sv;
        private StateVarsString UserBtn5Sv;
        private StateVarsString UserBtn6Sv;
        private StateVarsString UserBtn7Sv;
        private StateVarsString UserBtn8Sv;
        private StateVarsString UserBtn9Sv;
        private StateVarsString UserBtn10Sv;
        private StateVarsString UserBtn11Sv;
        private StateVarsString UserBtn12Sv;
        private StateVarsString UserBtn13Sv;
        private StateVarsString UserBtn14Sv;
        private StateVarsString UserBtn15Sv;
        private StateVarsString UserBtn16Sv;
        /// <summary>
        /// At 0, UserButton1 to 8 drive the physical switches; at 1, UserButton9 to 16 do.
        /// UserOption_UpdateMuteGroupOptions ignores updates for the bank that is not selected.
        /// </summary>
        private StateVarsSwitch ButtonFlipSv;
        /// <summary>
        /// The four select-status variables in fader order, so SelectList[n] is the status light of
        /// fader n.
        /// </summary>
        private List<StateVarsSwitch> SelectList;
        /// <summary>
        /// Select press events. SelectFunction derives the fader from the offset to SelectPressed1,
        /// so the four IDs must be consecutive. The same holds for Mode1Struct to Mode4Struct in
        /// CheckModeChange.
        /// </summary>
        private StateVarsSwitch SelectPressed1_SV;
        private StateVarsSwitch SelectPressed2_SV;
        private StateVarsSwitch SelectPressed3_SV;
        private StateVarsSwitch SelectPressed4_SV;
        private StateVarsSwitch SelectStatus1_SV;
        private StateVarsSwitch SelectStatus2_SV;
        private StateVarsSwitch SelectStatus3_SV;
        private StateVarsSwitch SelectStatus4_SV;
        /// <summary>
        /// Incoming layer name; ActivateLayerFunction loads the master layer with this name.
        /// RemoteActivateSv is outgoing only: UserLayerActivateFunction writes a layer name into it
        /// and notifies its subscribers.
        /// </summary>
        private StateVarsString ActivateSv;
        private StateVarsString RemoteActivateSv;
        /// <summary>
        /// Channel mode reported per fader. CheckModeChange compares each new value with
        /// PreviousMode. The values 5 and 6 are the codes ActivateLayerFunction records for
        /// track-pair and right-hand track-pair channels.
        /// </summary>
        private StateVarsSwitch Mode1Sv;
        private StateVarsSwitch Mode2Sv;
        private StateVarsSwitch Mode3Sv;
        private StateVarsSwitch Mode4Sv;
        /// <summary>
        /// Rebuilt from the cached layer documents by CreateLayerList each time a button is set to
        /// a layer.
        /// </summary>
        private List<LayerLibItem> layertolist = new List<LayerLibItem>();
        /// <summary>
        /// One entry per user switch, with IDs 0x9c + n. A switch is subscribed to its entry when
        /// its button selects a layer. The matching LayerActivatesStrings entry holds that layer's
        /// name, which UserLayerActivateFunction publishes.
        /// </summary>
        private StateVarsString[] LayerActivates = new StateVarsString[BaseObject.MaxMuteGrps];
        private string[] LayerActivatesStrings = new string[BaseObject.MaxMuteGrps];
        /// <summary>
        /// Go-to targets with IDs 0xa4 + n, one per user button. UserButtonAssignments writes the
        /// computed channel number into them and notifies subscribers.
        /// </summary>
        private StateVarsSwitch[] GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];
        Dictionary<ushort, Button> windObjMap = new Dictionary<ushort, Button>();
        List<AssignmentSet> FaderSet = new List<AssignmentSet>();
        /// <summary>
        /// Set when an INPUT set is built, so that CheckModeChange ignores the next mode update for
        /// that fader once.
        /// </summary>
        private bool[] LayerJustActivated;
        /// <summary>
        /// Per fader: element [n, 0] holds the last mode code and [n, 1] the last mapped input
        /// number.
        /// </summary>
        private byte[,] PreviousMode;
        #endregion
        /// <summary>
        /// Builds everything in a fixed order. State variables come first, then list placeholders,
        /// then the hardware objects; each takes the next handle from currentHandle and is
        /// registered by handle and by name. Calibration tables load before the faders that use
        /// them, and ActiveLayerStart runs once the displays exist. Parent is set on every SvMap
        /// entry last, so the entries added in loops are included.
        /// </summary>
        public MasterFaderObj(DeviceManager dm)
            : base(dm)
        {
            #region Setup
            SvFunctionMap = new Dictionary<ushort, CommandHandler>();
            SvMap = new Dictionary<StateVariablesIds.StateVariableIDs.MasterLayerCtrl, StateVars>();

            MyDeviceManager = dm;

            Generic_OnSWArray = new SwitchObj[BaseObject.NumberofCentralFaders];
            Generic_SoloSwArray = new SwitchObj[BaseObject.NumberofCentralFaders];

            Generic_FaderArray = new FaderObj[BaseObject.NumberofCentralFaders];

            FaderTableArray = new FaderCalData.faderDataTable[4];


            UserSw_Array = new SwitchObj[BaseObject.MaxMuteGrps];

            OledArray = new ColourOled96_96Obj[BaseObject.MaxMuteGrps];

            FaderAss = new List<MasterFaderAssignment>();

            UserBtn1Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup1), false, false);
            UserBtn2Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup2), false, false);
            UserBtn3Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup3), false, false);
            UserBtn4Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup4), false, false);
            UserBtn5Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup5), false, false);
            UserBtn6Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup6), false, false);
            UserBtn7Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup7), false, false);
            UserBtn8Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup8), false, false);
            UserBtn9Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup1), false, false);
            UserBtn10Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup2), false, false);
            UserBtn11Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup3), false, false);
            UserBtn12Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup4), false, false);
            UserBtn13Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup5), false, false);
            UserBtn14Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup6), false, false);
            UserBtn15Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup7), false, false);
            UserBtn16Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariablesIds.StateVariableIDs.MuteGroupUserOptions.MuteGroup8), false, false);
            
            ButtonFlipSv = new StateVarsSwitch(0, false, false);
            SelectList = new List<StateVarsSwitch>();
            SelectPressed1_SV = new StateVarsSwitch(0, false, false);
            SelectPressed2_SV = new StateVarsSwitch(0, false, false);
            SelectPressed3_SV = new StateVarsSwitch(0, false, false);
            SelectPressed4_SV = new StateVarsSwitch(0, false, false);
            SelectStatus1_SV = new StateVarsSwitch(0, false, false);
            SelectStatus2_SV = new StateVarsSwitch(0, false, false);
            SelectStatus3_SV = new StateVarsSwitch(0, false, false);
            SelectStatus4_SV = new StateVarsSwitch(0, false, false);
            ActivateSv = new StateVarsString("Master", false, false);
            RemoteActivateSv = new StateVarsString("Master", false, false);
            Mode1Sv = new StateVarsSwitch(0, false, false);
            Mode2Sv = new StateVarsSwitch(0, false, false);
            Mode3Sv = new StateVarsSwitch(0, false, false);
            Mode4Sv = new StateVarsSwitch(0, false, false);

            // A List indexer can only replace entries that already exist. Four null placeholders
            // are added here so later code can assign FaderSet[Set] and FaderAss[i] by index.
            FaderSet.Add(FaderAssignment1);
            FaderSet.Add(FaderAssignment2);
            FaderSet.Add(FaderAssignment3);
            FaderSet.Add(FaderAssignment4);
            FaderAss.Add(FaderAss1);
            FaderAss.Add(FaderAss2);
            FaderAss.Add(FaderAss3);
            FaderAss.Add(FaderAss4);
            // Sized for four fader slots, like the placeholders above.
            LayerJustActivated = new bool[4];
            PreviousMode = new byte[4, 2];
            #endregion
            // Names come from MasterFaderNames in blocks of four: 0 to 3 are On switches, 4 to 7
            // Solo switches, 8 to 11 faders, and 12 onward displays. CreateMasterFaderAssigmentSet
            // uses the same offsets to reach each fader's controls.
            for (int i = 0; i < Generic_OnSWArray.Length; i++)
            {
                Generic_OnSWArray[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, BaseObject.MasterFaderNames[i]);
                Generic_OnSWArray[i].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED);
                Generic_OnSWArray[i].ChangeInterval(500);
                StateVars SWMON;
                // Each switch must already have state variable 3. A missing one leaves SWMON null,
                // and the write below then throws. On switches get 3 here and Solo switches get 2
                // in the next loop.
                Generic_OnSWArray[i].SvMap.TryGetValue((UInt16)3, out SWMON);
                ((StateVarsSwitch)SWMON).Data = (Byte)3;
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_OnSWArray[i].Handle, Generic_OnSWArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_OnSWArray[i].Name, Generic_OnSWArray[i]);

            }
            for (int i = 0; i < Generic_SoloSwArray.Length; i++)
            {
                Generic_SoloSwArray[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, BaseObject.MasterFaderNames[i + 4]);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_SoloSwArray[i].Handle, Generic_SoloSwArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_SoloSwArray[i].Name, Generic_SoloSwArray[i]);
                StateVars SOLO;
                Generic_SoloSwArray[i].SvMap.TryGetValue((UInt16)3, out SOLO);
                ((StateVarsSwitch)SOLO).Data = (Byte)2;
                // Solo switches glow dim yellow when off and go dark when on, the reverse of the
                // On switches set up above.
                Generic_SoloSwArray[i].ColourStatusMode = false;
                Generic_SoloSwArray[i].SetOffOnColours(SwitchDrv.SwitchColours.YellowDim, SwitchDrv.SwitchColours.OFF);
            }
            // Must run before the fader loop, which calibrates fader i from FaderTableArray[i].
            CreateFaderTables();
            for (UInt16 i = 0; i < Generic_FaderArray.Length; i++)
            {
                Generic_FaderArray[i] = FaderObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, BaseObject.MasterFaderNames[i + 8], i, this);
                Generic_FaderArray[i].CalibrateFader(FaderTableArray[i].Table_10dBs, 0);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_FaderArray[i].Handle, Generic_FaderArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_FaderArray[i].Name, Generic_FaderArray[i]);
                // Each fader gets its own bridge driver for index i. The BLANK case of
                // CreateMasterFaderAssigmentSet fetches it back under this FaderBridgeIO key to
                // reset the fader.
                FaderDrv faderDrv = new FaderDrv(dm, 3, i);
                Generic_FaderArray[i].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.FaderBridgeIO, faderDrv);
            }

            // User switch n is named MuteControllerNames[n + 2], leaving the first two names for
            // other controllers. Every lookup by name in this class uses the same offset of 2.
            for (int i = 0; i < UserSw_Array.Length; i++)
            {
                UserSw_Array[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, BaseObject.MuteControllerNames[i + 2]);
                UserSw_Array[i].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN);

                ((MainSurfaceDm)dm).ObjectHandleMap.Add(UserSw_Array[i].Handle, UserSw_Array[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(UserSw_Array[i].Name, UserSw_Array[i]);
            }
            // Displays are counted by the user-switch array, giving one display per mute-group
            // slot. Display i is named MasterFaderNames[i + 12], so display 4 + m carries the name
            // MasterFaderNames[m + 16] that UserButtonAssignments binds to.
            for (int i = 0; i < UserSw_Array.Length; i++)
            {
                OledArray[i] = ColourOled96_96Obj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, BaseObject.MasterFaderNames[i + 12], ref ((MainSurfaceDm)dm).MasterfaderOledDisplay.getDisplay(i));
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(OledArray[i].Handle, OledArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(OledArray[i].Name, OledArray[i]);
                StateVars OledButFlip = OledArray[i].getSV(1);
                OLEDDrv userOledDriver = new OLEDDrv(dm, 3, i, "MasterFader");
                OledArray[i].AddDriverFunction((Byte)StateVariablesIds.DriverFunctionsIds.OLEDbridgeData, userOledDriver);
                // Fader displays register text slots 2, 4, 6, 8 and 10 with button flip off; slot
                // 2 takes the channel name and slot 4 the level text. Displays from 4 on register
                // slots 16 to 19 with button flip on, and slots 16 and 17 take the button names.
                if (i < 4)
                {

                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)2, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)6, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)10, null);

                    ((StateVarsSwitch)OledButFlip).Data = (Byte)StateVariablesIds.ButtonFlip.Off;
                    OledArray[i].updateTextColours(6, 0x0B);


                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)8, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)4, null);
                }
                else
                {
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)16, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)17, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)18, null);
                    OledArray[i].WindObjMap.Add((StateVariablesIds.StateVariableIDs.OLedSvIds)19, null);

                    ((StateVarsSwitch)OledButFlip).Data = (Byte)StateVariablesIds.ButtonFlip.On;
                    OledArray[i].updateTextColours(18, 0x00);
                }
            }

            // Fills FaderAss from the active layer file or from defaults. It needs the
            // placeholders added above and the device manager's input mapper.
            ActiveLayerStart();

            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton1, UserBtn1Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton2, UserBtn2Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton3, UserBtn3Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton4, UserBtn4Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton5, UserBtn5Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton6, UserBtn6Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton7, UserBtn7Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton8, UserBtn8Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton9, UserBtn9Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton10, UserBtn10Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton11, UserBtn11Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton12, UserBtn12Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton13, UserBtn13Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton14, UserBtn14Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton15, UserBtn15Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton16, UserBtn16Sv);

            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.ButtonFlip_UserButton, ButtonFlipSv);

            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed1, SelectPressed1_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed2, SelectPressed2_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed3, SelectPressed3_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed4, SelectPressed4_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus1, SelectStatus1_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus2, SelectStatus2_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus3, SelectStatus3_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus4, SelectStatus4_SV);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.LayerActivate, ActivateSv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.RemoteLayer_Activate, RemoteActivateSv);

            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode1Struct, Mode1Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode2Struct, Mode2Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode3Struct, Mode3Sv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode4Struct, Mode4Sv);
            SelectList.Add(SelectStatus1_SV);
            SelectList.Add(SelectStatus2_SV);
            SelectList.Add(SelectStatus3_SV);
            SelectList.Add(SelectStatus4_SV);
            // All sixteen user-button IDs share one handler, which drops updates for the bank not
            // selected by ButtonFlipSv.
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton9, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton10, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton11, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton12, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton13, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton14, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton15, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton16, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton1, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton2, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton3, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton4, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton5, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton6, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton7, UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton8, UserOption_UpdateMuteGroupOptions);

            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.ButtonFlip_UserButton, ButtonFlip_Update);

            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed1, SelectFunction);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed2, SelectFunction);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed3, SelectFunction);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed4, SelectFunction);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.LayerActivate, ActivateLayerFunction);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode1Struct, CheckModeChange);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode2Struct, CheckModeChange);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode3Struct, CheckModeChange);
            SvFunctionMap.Add((UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode4Struct, CheckModeChange);

            // Layer-activate variables use IDs 0x9c + b and go-to variables 0xa4 + b, and only the
            // layer-activate ones get a handler. For b = 2 these are IDs 0x9e and 0xa6.
            for (byte b = 0; b < BaseObject.MaxMuteGrps; b++)
            {
                LayerActivates[b] = new StateVarsString("", false, false);
                SvMap.Add((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(0x9c + b), LayerActivates[b]);
                SvFunctionMap.Add((UInt16)(0x9c + b), UserLayerActivateFunction);

            }
            for (byte b = 0; b < BaseObject.MaxUserButtons; b++)
            {
                GoToSvs[b] = new StateVarsSwitch(0, false, false);
                SvMap.Add((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(0xa4 + b), GoToSvs[b]);
            }
            // Driver references are wired by hand for On and Solo switches 0 to 3 and user
            // switches 0 to 7, so those arrays must hold at least that many entries.
            SwitchDrv _onFaderdriver;
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderOn1);
            Generic_OnSWArray[0].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderOn2);
            Generic_OnSWArray[1].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderOn3);
            Generic_OnSWArray[2].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderOn4);
            Generic_OnSWArray[3].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);


            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderSolo1);
            Generic_SoloSwArray[0].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderSolo2);
            Generic_SoloSwArray[1].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderSolo3);
            Generic_SoloSwArray[2].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.MasterFaderSolo4);
            Generic_SoloSwArray[3].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);


            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_1);
            UserSw_Array[0].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_2);
            UserSw_Array[1].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_3);
            UserSw_Array[2].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_4);
            UserSw_Array[3].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_5);
            UserSw_Array[4].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_6);
            UserSw_Array[5].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_7);
            UserSw_Array[6].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);
            _onFaderdriver = new SwitchDrv(dm, BaseObject.MasterSwitchRef.User_8);
            UserSw_Array[7].AddDriverFunction((UInt16)StateVariablesIds.DriverFunctionsIds.IOdriver, _onFaderdriver);




            // Runs after all SvMap entries exist, including those added in the loops, so every
            // variable reports to this object as its parent.
            foreach (KeyValuePair<StateVariablesIds.StateVariableIDs.MasterLayerCtrl, StateVars> kvp in SvMap)
            {
                kvp.Value.Parent = this;
            }


        }
        /// <summary>
        /// Only switch-driver callbacks are used. When the fader display option is 1, Data is
        /// stored as the new level for fader Index, which must be 0 to 3. ProcessFaderValues later
        /// shows that value.
        /// </summary>
        public override void HardwareCallback(int Type, int Index, float Data)
        {
            switch (Type)
            {
                case (int)DriverObj.HardwareInterfaceTypeEnum.APIConnections:
                    break;
                case (int)DriverObj.HardwareInterfaceTypeEnum.SwitchDriver:
                    if (((MainSurfaceDm)MyDeviceManager).UserOption_FaderDisplaySv.Data == 1)
                    {
                        NewFaderdBsValues[Index] = Data;
                    }
                    break;

                default:
                    break;
            }
        }
        #region Faderdata
        /// <summary>
        /// Fills the four calibration tables. Each table starts with defaults, so a read that fails
        /// part way leaves defaults in every slot not yet read. When the file is missing, a default
        /// file is written so that later starts can read it.
        /// </summary>
        private void CreateFaderTables()
        {
            for (int i = 0; i < 4; i++)
            {
                FaderTableArray[i] = new FaderCalData.faderDataTable();
            }
            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);
            // Path.Combine returns its second argument when that argument is rooted, so the file
            // is C:\Galritra\\FaderCal_MiddleBay.xml whatever the system drive is.
            String FaderdataFilename = String.Format(@"{0}\FaderCal_{1}.xml", System.IO.Path.Combine(di.Root.Name, "C:\\Galritra\\"), "MiddleBay");
            try
            {

                // Comments and whitespace are skipped, so each Read call below lands directly on
                // an element or end tag.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                Xmlreader = XmlReader.Create(FaderdataFilename, settings);
                int TableNumber = 0;
                int TableEntryNumber = 0;
                while (Xmlreader.Read())
                {
                    switch (Xmlreader.NodeType)
                    {

                        // Each Fader_NN element starts the next table in document order. The
                        // element name does not choose the slot, so the first such element fills
                        // table 0 and the second fills table 1.
                        case XmlNodeType.Element:
                            switch (Xmlreader.Name)
                            {
                                case "Fader_01":
                                case "Fader_02":
                                case "Fader_03":
                                case "Fader_04":
                                case "Fader_05":
                                case "Fader_06":
                                case "Fader_07":
                                case "Fader_08":
                                case "Fader_09":
                                case "Fader_10":
                                case "Fader_11":
                                case "Fader_12":
                                case "Fader_13":
                                case "Fader_14":
                                case "Fader_15":
                                case "Fader_16":

                                    Console.WriteLine("Read Cal Table for {0}", Xmlreader.Name);
                                    TableEntryNumber = 0;

                                    FaderTableArray[TableNumber] = new FaderCalData.faderDataTable();

                                    // Walks the entries by hand. This Read moves onto the first
                                    // TableEntry, and the Read inside the loop moves onto Bits.
                                    // Each ReadElementContentAsFloat reads one element and moves
                                    // past its end tag, first Bits and then Gain. The last Read
                                    // steps over the TableEntry end tag onto the next TableEntry,
                                    // or onto the fader end tag, which ends the loop.
                                    Xmlreader.Read();
                                    while (Xmlreader.Name.Equals("TableEntry"))
                                    {
                                        Xmlreader.Read();
                                        float Bits = Xmlreader.ReadElementContentAsFloat();

                                        float Gain = Xmlreader.ReadElementContentAsFloat();
                                        FaderTableArray[TableNumber].setData(TableEntryNumber, Bits, Gain);
                                        TableEntryNumber++;

                                        Xmlreader.Read();

                                    }
                                    TableNumber++;

                                    break;
                                default:
                                    break;
                            }
                            break;
                        case XmlNodeType.EndElement:
                            break;

                        case XmlNodeType.XmlDeclaration:
                            break;
                    }
                }
                Xmlreader.Close();
            }
            catch (FileNotFoundException)
            {


                // Fallback when the file is missing. It writes four tables, each holding the
                // default entries of table 0, under the LayerFaderNames names. The reader only
                // recognises Fader_01 to Fader_16, so those names must be among them for the
                // written file to read back.
                XmlWriterSettings writersettings = new XmlWriterSettings();
                writersettings.Encoding = Encoding.UTF8;
                writersettings.Indent = true;
                Xmlwriter = XmlWriter.Create(FaderdataFilename, writersettings);
                Xmlwriter.WriteStartElement("FaderCalTable");
                for (int i = 0; i < 4; i++)
                {
                    FaderTableArray[i] = new FaderCalData.faderDataTable();
                    Xmlwriter.WriteStartElement(BaseObject.LayerFaderNames[i]);
                    for (int j = 0; j < FaderTableArray[0].getTableSize(); j++)
                    {
                        Xmlwriter.WriteStartElement("TableEntry");
                        Xmlwriter.WriteElementString("Bits", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[j, 0]));
                        Xmlwriter.WriteElementString("Gain", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[j, 1]));
                        Xmlwriter.WriteEndElement();
                    }
                    Xmlwriter.WriteEndElement();
                }
                Xmlwriter.WriteEndElement();

                Xmlwriter.WriteEndDocument();
                Xmlwriter.Flush();
                Xmlwriter.Close();
            }
            catch (Exception ex)
            {
                // Any other failure is logged, and the tables keep whatever was read or defaulted
                // up to that point.
                Logger.Write(string.Format("Exception {0}", ex), LorroFen.EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
        }
        #endregion
        /// <summary>
        /// Pushes level text to the four fader displays, only for values that changed. The value
        /// 10000 is the marker MeterData_Function sets when level display is off, and it blanks the
        /// text. Below -70 shows the infinity text. Anything else shows one decimal, so -12.34
        /// becomes -12.3dBs. Both arrays start at -90, so nothing is written until a new value
        /// arrives.
        /// </summary>
        public void ProcessFaderValues()
        {
            for (int i = 0; i < 4; i++)
            {
                if (NewFaderdBsValues[i] != CurrentFaderdBsValues[i])
                {
                    CurrentFaderdBsValues[i] = NewFaderdBsValues[i];

                    if (CurrentFaderdBsValues[i] == 10000.0f)
                    {
                        OledArray[i].updateTextData(4, "");
                    }
                    else
                    {
                        if (CurrentFaderdBsValues[i] < -70.0f)
                        {
                            OledArray[i].updateTextData(4, "∞ dBs");
                        }
                        else
                        {
                            OledArray[i].updateTextData(4, String.Format("{0:0.0}dBs", CurrentFaderdBsValues[i]));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears every display, fader and user-button displays alike.
        /// </summary>
        public void InitOleds()
        {
            for (int i = 0; i < UserSw_Array.Length; i++)
            {
                OledArray[i].ClearScreen();
            }
        }
        /// <summary>
        /// Maps hardware event IDs to object names. 0x302 to 0x305 are the On switches, 0x306 to
        /// 0x309 the Solo switches, 0x30a to 0x30d the faders, and 0x1ff to 0x206 user switches 0
        /// to 7. The user switches use the same MuteControllerNames offset of 2 as the constructor.
        /// Dictionary.Add throws on a repeated key, so this can run only once per map.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<BaseObject.HardwareEventIds, String> HardwareEventMap = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x302, "MasterFader1_On");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x303, "MasterFader2_On");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x304, "MasterFader3_On");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x305, "MasterFader4_On");

            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x306, "MasterFader1_Solo");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x307, "MasterFader2_Solo");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x308, "MasterFader3_Solo");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x309, "MasterFader4_Solo");

            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x30a, "MasterFader1");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x30b, "MasterFader2");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x30c, "MasterFader3");
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x30d, "MasterFader4");

            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x1ff, BaseObject.MuteControllerNames[2]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x200, BaseObject.MuteControllerNames[3]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x201, BaseObject.MuteControllerNames[4]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x202, BaseObject.MuteControllerNames[5]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x203, BaseObject.MuteControllerNames[6]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x204, BaseObject.MuteControllerNames[7]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x205, BaseObject.MuteControllerNames[8]);
            HardwareEventMap.Add((BaseObject.HardwareEventIds)0x206, BaseObject.MuteControllerNames[9]);
        }

        /// <summary>
        /// Creates both button assignment sets and binds this object's variables to the audio rack.
        /// User buttons 1 to 8 map to parameters 0x1f to 0x26 and 9 to 16 to 0x27 to 0x2e, plus
        /// selects, layer activation and button flip. ButtonSurfaceAssignment is left empty here,
        /// and it must exist before UserButtonAssignments runs.
        /// </summary>
        public void AudioRackRunnin()
        {

            ButtonAssignment = new AssignmentSet("Button Assignments", (SurfaceDevice)MyDeviceManager);
            ButtonSurfaceAssignment = new AssignmentSet("Button Surface Assignments", (SurfaceDevice)MyDeviceManager);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x27, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton9, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton9, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x28, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton10, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton10, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x29, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton11, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton11, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x2a, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton12, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton12, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x2b, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton13, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton13, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x2c, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton14, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton14, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x2d, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton15, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton15, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x2e, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton16, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton16, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x1f, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton1, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x20, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton2, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x21, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton3, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton3, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x22, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton4, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x23, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton5, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x24, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton6, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x25, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton7, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton7, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x26, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton8, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton8, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x276, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed1, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x277, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed2, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x278, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed3, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed3, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x279, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed4, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x27a, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus1, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x27b, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus2, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x27c, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus3, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus3, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x27d, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus4, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectStatus4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x4d, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.LayerActivate, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.LayerActivate, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x4c, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.RemoteLayer_Activate, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.RemoteLayer_Activate, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            ButtonAssignment.AddAssignment(Name, "AudioRack", 0x268, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.ButtonFlip_UserButton, (ushort)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.ButtonFlip_UserButton, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

            // Binds parameter 0x29 of each user control object to this object's go-to variable
            // 0xa4 + i.
            for (int i = 0; i < BaseObject.MaxUserButtons; i++)
            {
                ButtonAssignment.AddandActivateAssignment(this.Name, BaseObject.UserControlObjNames[i], 0x29, (ushort)(0xa4 + i), (ushort)(0xa4 + i), Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
            }
            // Activated after all bindings are added, so the set goes live complete.
            ButtonAssignment.ActivateSet();
        }

        /// <summary>
        /// Rebuilds the bindings for fader slot Set from FaderAss[Set] and activates them. Control
        /// names come from MasterFaderNames by offset: for Set = 2 the fader is [10], the On switch
        /// [2], the Solo switch [6] and the display [14]. The two numbers after each connection ID
        /// are passed to AddAssignment unchanged.
        /// </summary>
        public void CreateMasterFaderAssigmentSet(int Set)
        {

            // The first call creates the set. Later calls deactivate and clear it, so the previous
            // assignment's bindings do not survive into the new one.
            if (FaderSet[Set] == null)
            {
                FaderSet[Set] = new AssignmentSet(" Master Fader Assignments", (SurfaceDevice)MyDeviceManager);
            }
            else
            {
                FaderSet[Set].DeActivateSet();
                FaderSet[Set].ClearSet();
            }
            int value = FaderAss[Set].AssignmentNumber;
            if ((BaseObject.MaxMixChannels==0)&& (FaderAss[Set].Type == MasterFaderAssignment.LayerType.MONITOR)&&(!FaderAss[Set].AssignmentName.Contains("Phones")))
            {
                FaderAss[Set].Type = MasterFaderAssignment.LayerType.BLANK;
            }

            switch (FaderAss[Set].Type)
            {
                // Input layout: connection 0 goes to the fader, 1 to 5 to the On switch, 6 to 10
                // to the Solo switch, and 11 and 12 to the display.
                case MasterFaderAssignment.LayerType.INPUT:

                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, (Message.eEventMode)1);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[3], 7, 7, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[4], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[5], 6, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[6], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[7], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[8], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[9], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[10], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[12], 6, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[11], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(base.Name, FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[12], (ushort)(0x98 + Set), (ushort)(0x98 + Set), Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent); //encoder mode
                    // CheckModeChange ignores the next mode update for this slot once, then clears
                    // the flag.
                    LayerJustActivated[Set] = true;

                    break;
                case MasterFaderAssignment.LayerType.OUTPUT:
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[3], 7, 7, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[4], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[5], 6, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[6], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[7], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[8], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[9], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[10], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    // Output display connections are bound against the audio device name, not the
                    // channel name.
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName, FaderAss[Set].ConnectionIds[12], 10, 10, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName, FaderAss[Set].ConnectionIds[11], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                  
                    break;
                case MasterFaderAssignment.LayerType.VCA:
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[4], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[5], 6, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[6], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[7], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[8], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[9], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[10], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    // UserOption_VCAColour 1 picks the coloured tables. VCA numbers are one-based,
                    // so VCA 3 reads index 2 of each table.
                    if (((MainSurfaceDm)MyDeviceManager).UserOption_VCAColour==1)
                    {
                        OledArray[Set].updateVCATextColours(6, 0x03, BaseObject.VCAColour[FaderAss[Set].AssignmentNumber - 1], BaseObject.VCATextColour[FaderAss[Set].AssignmentNumber - 1], System.Windows.Media.Brushes.Black);
                    }
                    else
                    {
                        OledArray[Set].updateVCATextColours(6, 0x03, BaseObject.VCANoColour[FaderAss[Set].AssignmentNumber - 1], BaseObject.VCATextNoColour[FaderAss[Set].AssignmentNumber - 1], System.Windows.Media.Brushes.Black);
                    }
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[11], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    break;
                case MasterFaderAssignment.LayerType.MONITOR:
                    switch (FaderAss[Set].AssignmentName)
                    {
                        // Phones binds the fader, the On switch and two more connections, then
                        // shows the assignment name in display text slot 2.
                        case "Phones":
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[3], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            OledArray[Set].updateTextColours(6, 0x00);
                            
                            OledArray[Set].updateTextData(2, FaderAss[Set].AssignmentName);
                            OledArray[Set].updateRenderwhenIdle(2);
                            break;
                        case "LCR":
                        case "Wedge":
                        case "Monitor LR":
                            // With mix channels, these three monitors bind the same way as Phones.
                            if (BaseObject.MaxMixChannels != 0)
                            {
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[3], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);

                                OledArray[Set].updateTextColours(6, 0x00);
                                
                                OledArray[Set].updateTextData(2, FaderAss[Set].AssignmentName);
                                OledArray[Set].updateRenderwhenIdle(2);
                            }
                            else
                            {
                                Generic_OnSWArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.OFF);
                                Generic_SoloSwArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF,SwitchDrv.SwitchColours.OFF);
                                Generic_OnSWArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_SoloSwArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_OnSWArray[Set].updateSwitchStatus(0);
                                Generic_SoloSwArray[Set].updateSwitchStatus(0);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 65535, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                OledArray[Set].updateTextColours(6, 0x0B);
                                OledArray[Set].updateTextData(2, " ");
                                OledArray[Set].updateRenderwhenIdle(6);
                            }
                            break;
                        default:
                            // Without mix channels, names lacking Phones are already BLANK by this
                            // point, so only phones entries arrive here. Those numbered below 3
                            // are shown dark with placeholder bindings, and the rest fall through
                            // to the full binding.
                            if ((BaseObject.MaxMixChannels == 0) && ((!FaderAss[Set].AssignmentName.Contains("Phones")) || (FaderAss[Set].AssignmentNumber < 3)))
                            {
                                Generic_OnSWArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_SoloSwArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_OnSWArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_SoloSwArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                                Generic_OnSWArray[Set].updateSwitchStatus(0);
                                Generic_SoloSwArray[Set].updateSwitchStatus(0);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 65535, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                OledArray[Set].updateTextColours(6, 0x0B);
                                OledArray[Set].updateTextData(2, " ");
                                OledArray[Set].updateRenderwhenIdle(6);
                             
                                break;
                            }
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[2], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[3], 7, 7, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[4], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[5], 6, 6, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                            // Only mix outputs below MaxMixChannels have Solo IDs 6 to 10 and
                            // display ID 11. This matches the split in SetupforLayerType.
                            if (FaderAss[Set].AssignmentNumber < BaseObject.MaxMixChannels)
                            {
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[6], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[7], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[8], 4, 4, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[9], 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[10], 1, 1, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                OledArray[Set].updateTextColours(10, 0x03);
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName, FaderAss[Set].ConnectionIds[11], 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                OledArray[Set].updateRenderwhenIdle(10);
                            }
                            else
                            {
                                // Outputs past the mix range bind just their single Solo ID and
                                // show the assignment name.
                                FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName, FaderAss[Set].ConnectionIds[6], 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                                OledArray[Set].updateTextColours(10, 0x03);
                                OledArray[Set].updateTextData(2, FaderAss[Set].AssignmentName);
                                OledArray[Set].updateRenderwhenIdle(10);
                            }
                            break;
                    }
                    break;
                // Blank slot: both switches go dark, the fader driver is reset, and placeholder
                // bindings on Dummy_Chan keep the set complete.
                case MasterFaderAssignment.LayerType.BLANK:
                    Generic_OnSWArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    Generic_SoloSwArray[Set].SetupSwitchColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    Generic_OnSWArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    Generic_SoloSwArray[Set].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    Generic_OnSWArray[Set].updateSwitchStatus(0);
                    Generic_SoloSwArray[Set].updateSwitchStatus(0);
                    FaderDrv driver;
                    // The driver was registered under FaderBridgeIO in the constructor. Without
                    // it, driver stays null and the next call throws.
                    Generic_FaderArray[Set].DriverObjMap.TryGetValue((UInt16)StateVariablesIds.DriverFunctionsIds.FaderBridgeIO, out driver);
                    driver.UpdateStatus(0); //reset fader positions
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 8], "Dummy_Chan", FaderAss[Set].ConnectionIds[0], 1, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 0], "Dummy_Chan", FaderAss[Set].ConnectionIds[1], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    FaderSet[Set].AddAssignment(BaseObject.MasterFaderNames[Set + 4], "Dummy_Chan", FaderAss[Set].ConnectionIds[2], 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    OledArray[Set].updateTextColours(6, 0x0B);
                    OledArray[Set].updateTextData(2, " ");
                    OledArray[Set].updateRenderwhenIdle(6);
                    break;
            }



            // Activated only after every binding for the type has been added.
            FaderSet[Set].ActivateSet();
        }

        /// <summary>
        /// Routes incoming messages. A SurfaceEvent decodes the value into the SvMap entry and then
        /// calls the handler registered for that ID. A SurfaceEventWithoutHandler only stores the
        /// value, and all other types go to the base class. An unknown ID passes a null variable to
        /// DecodeMessage. Any exception is logged, and 0 is returned in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.SurfaceEvent)
                {
                    ushort ValueID = message.SvParamID;
                    StateVars WhichSv;
                    SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)ValueID, out WhichSv);
                    DecodeMessage(message, WhichSv);
                    CommandHandler handler;
                    this.SvFunctionMap.TryGetValue(ValueID, out handler);
                    if (handler != null)
                    {
                        handler(ValueID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.SurfaceEventWithoutHandler)
                {
                    ushort ValueID = message.SvParamID;
                    StateVars WhichSv;
                    SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)ValueID, out WhichSv);
                    DecodeMessage(message, WhichSv);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Can't find SV in this MasterFader object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(String.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an ID that is not in SvMap.
        /// </summary>
        public override Galritra.Objects.StateVars getSV(ushort SvNumber)
        {
            StateVars Retval;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)SvNumber, out Retval);
            return Retval;
        }
        /// <summary>
        /// Loads the master layer named in the activate variable; a single space means no layer.
        /// Only the first cached document whose Name matches and whose Type is 1 is used. Its child
        /// elements fill fader slots 0, 1 and onward in document order, each rebuilt at once. A
        /// fifth child would index past FaderAss and throw; the exception is printed, and slots
        /// already rebuilt keep their new assignments.
        /// </summary>
        private void ActivateLayerFunction(UInt16 SvID)
        {

            StateVars SVToFind;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)SvID, out SVToFind);
            InputOutputMappingObj mapper = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj;
            Console.WriteLine("Activate Layer : {0}", ((StateVarsString)SVToFind).Data);
            String name = ((StateVarsString)SVToFind).Data;
            if (name != " ")
            {
                try
                {
                    foreach (XDocument FileDoc in ((MainSurfaceDm)MyDeviceManager).CachedLayerFileList)
                    {
                        bool active = Convert.ToBoolean(FileDoc.Root.Attribute("Active").Value);

                        string _name = FileDoc.Root.Attribute("Name").Value;
                        if ((name == _name) && (Convert.ToInt16(FileDoc.Root.Attribute("Type").Value)==1))
                        {
                            int i = 0;
                            foreach (XElement channel in FileDoc.Root.Elements())
                            {
                                MasterFaderAssignment.LayerType Type = (MasterFaderAssignment.LayerType)Convert.ToInt16(channel.Attribute("Type").Value);
                                string Name = channel.Attribute("Name").Value;
                                int number = Convert.ToInt16(channel.Attribute("Number").Value);
                                int num = number;
                                // Input numbers from the file are translated through the input
                                // mapper. Track-pair channels record mode 5 and right-hand
                                // track-pair channels mode 6, while other channels keep their
                                // previous mode code. The mapped number is recorded in every case.
                                if (Type == MasterFaderAssignment.LayerType.INPUT)
                                {
                                    num = mapper.getMappedInputIndex((UInt16)number);
                                    if (mapper.getMappedInputChannelFlag((UInt16)num) == ChannelModeTypeFlags.ChannelIsTrackPair)
                                    {
                                        PreviousMode[i, 0] = 5;
                                    }
                                    else if (mapper.getMappedInputChannelFlag((UInt16)num) == ChannelModeTypeFlags.ChannelIsTrackPairRight)
                                    {
                                        PreviousMode[i, 0] = 6;
                                    }
                                    PreviousMode[i, 1] = (Byte)num;
                                }
                                // FindName supplies the channel name for the slot. The slot's
                                // bindings are rebuilt straight after it is replaced, so faders
                                // switch over one at a time.
                                FaderAss[i] = new MasterFaderAssignment(FindName(Type, num, Name), Type, Name, num);
                                CreateMasterFaderAssigmentSet(i);
                                i++;
                            }
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            // Runs on every activation, whether or not a layer matched, so every master select
            // light ends off.
            ClearAllMasterSelects();
        }
        /// <summary>
        /// Reads every file in LayerFolderPath from disk rather than the cache, and takes each one
        /// that is Active and of Type 1. If several qualify, later files overwrite earlier slots.
        /// Only FaderAss is filled here; no assignment sets are built. A file that is not XML, or
        /// that lacks these attributes, throws out of the constructor, because nothing here
        /// catches.
        /// </summary>
        private void ActiveLayerStart()
        {
            bool ctl_Flag = false;
            string NewFilename = string.Empty;
            InputOutputMappingObj mapper = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj;
            if (Directory.Exists(LayerFolderPath))
            {
                foreach (string File in Directory.EnumerateFiles(LayerFolderPath))
                {
                    using (StreamReader sr = new StreamReader(System.IO.File.OpenRead(File)))
                    {
                        NewFilename = sr.ReadToEnd();
                    }

                    XDocument FileDoc = XDocument.Parse(NewFilename);

                    if ((Convert.ToBoolean(FileDoc.Root.Attribute("Active").Value)) && (Convert.ToInt16(FileDoc.Root.Attribute("Type").Value) == 1))
                    {
                        ctl_Flag = true;
                        int i = 0;
                        foreach (XElement channel in FileDoc.Root.Elements())
                        {
                            MasterFaderAssignment.LayerType Type = (MasterFaderAssignment.LayerType)Convert.ToInt16(channel.Attribute("Type").Value);
                            string Name = channel.Attribute("Name").Value;
                            int number = Convert.ToInt16(channel.Attribute("Number").Value);
                            int num = number;
                            if (Type == MasterFaderAssignment.LayerType.INPUT)
                            {
                                num = mapper.getMappedInputIndex((UInt16)number);
                                // Here the raw channel flag is stored as the mode code, whereas
                                // ActivateLayerFunction stores 5 or 6.
                                PreviousMode[i, 0] = (byte)mapper.getMappedInputChannelFlag((UInt16)num);
                                PreviousMode[i, 1] = (Byte)num;
                            }
                            FaderAss[i] = new MasterFaderAssignment(FindName(Type, num, Name), Type, Name, num);
                            i++;
                        }
                    }
                }
            }
            Console.WriteLine("XMLProcessing Finished");
            // With no folder or no active master layer, fader 0 gets the first monitor controller
            // entry. Faders 1 to 3 get the next three when mix channels exist, else blanks.
            if (!Directory.Exists(LayerFolderPath) || !ctl_Flag)
            {
                FaderAss[0] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, BaseObject.MonitorControllerNames[0], 0);
                if (BaseObject.MaxMixChannels != 0)
                {
                    FaderAss[1] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, BaseObject.MonitorControllerNames[1], 0);
                    FaderAss[2] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, BaseObject.MonitorControllerNames[2], 0);
                    FaderAss[3] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, BaseObject.MonitorControllerNames[3], 0);
                }
                else
                {
                    FaderAss[1] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, BaseObject.MonitorControllerNames[1], 0);
                    FaderAss[2] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, BaseObject.MonitorControllerNames[2], 0);
                    FaderAss[3] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, BaseObject.MonitorControllerNames[3], 0);
                }
            }
        }
        /// <summary>
        /// Reacts to one fader's mode update. The first update after an INPUT set is built is
        /// swallowed and only clears the flag. Mode 6 remaps the slot through the input mapper and
        /// rebuilds it. Leaving mode 5 or 6 restores the number from the active layer through
        /// FindPreviousInput and rebuilds. For example, previous 0 and new 6 remaps, and a
        /// following 0 with previous 6 restores. The new value is then kept as the previous mode.
        /// </summary>
        private void CheckModeChange(UInt16 SvID)
        {
            int index = SvID - (UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.Mode1Struct;
            StateVars SVToFind;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)SvID, out SVToFind);
            if (!LayerJustActivated[index])
            {
                if (((StateVarsSwitch)SVToFind).Data == 6)
                {
                    // Stored before the slot is replaced, so the number in use before the remap is
                    // kept.
                    PreviousMode[index, 1] = (byte)FaderAss[index].AssignmentNumber;
                    int num = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj.getMappedInputIndex((UInt16)FaderAss[index].ChannelIndex());
                    FaderAss[index] = new MasterFaderAssignment(FindName(FaderAss[index].Type, num, FaderAss[index].AssignmentName), FaderAss[index].Type, FaderAss[index].AssignmentName, num);
                    CreateMasterFaderAssigmentSet(index);
                }
                else if ((PreviousMode[index, 0] == 5) || (PreviousMode[index, 0] == 6))
                {

                    int num;
                    FindPreviousInput(FaderAss[index].AssignmentName, FaderAss[index].AssignmentNumber, out num);
                    FaderAss[index] = new MasterFaderAssignment(FindName(FaderAss[index].Type, num, FaderAss[index].AssignmentName), FaderAss[index].Type, FaderAss[index].AssignmentName, num);
                    CreateMasterFaderAssigmentSet(index);
                }
                PreviousMode[index, 0] = ((StateVarsSwitch)SVToFind).Data;
            }
            else
            {
                LayerJustActivated[index] = false;
            }
            return;
        }
        /// <summary>
        /// Applies one user button's option string. i is SVid - 0x7D: 0 to 7 belong to the first
        /// bank and 8 upward to the second. Updates for the bank not selected by ButtonFlipSv
        /// return at once.
        /// </summary>
        public void UserOption_UpdateMuteGroupOptions(UInt16 SVid)
        {
            UInt16 SvOptionForButton;
            int i = (int)SVid - 0x7D;
            UInt16 UserButtonStart = 3;
            if (((i > 7) && (ButtonFlipSv.Data == 0)) || ((i < 8) && (ButtonFlipSv.Data == 1)))
            {
                return;
            }
            String goTodata = "";

            StateVars _wop;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(byte)SVid, out _wop);
            string value = ((StateVarsString)_wop).Data;

            string actualvalue = value;
            // A value containing GoTo is split at its first comma into the option name and the
            // go-to target. Without a comma, reading the second part throws
            // IndexOutOfRangeException.
            if (value.Contains("GoTo"))
            {
                String[] temp = value.Split(',');
                actualvalue = temp[0];
                goTodata = temp[1];
            }

            dynamic SvID = UserOptionDataObj.GetSvidFromName(actualvalue);
            if (SvID == null)//this UserOp SV not implemented
            {
                // An option name with no ID is read as a layer option number. Values of 23 and
                // above select layer value - 23, and lower numbers change nothing. A non-numeric
                // value throws FormatException to the caller.
                int LayerNumber = Convert.ToUInt16(value);
                if (LayerNumber >= 23)
                {
                    UpdateButtontoLayer(i, (Byte)LayerNumber);
                }
                return;
            }

            String SvName = UserOptionDataObj.GetButtonNameFromSvid(SvID);
            System.Windows.Media.Color SvBgdColour = UserOptionDataObj.GetColorFromSvid(SvID);
            SwitchDrv.SwitchColours[] SvSwitchColour = UserOptionDataObj.GetSwitchDrvColorFromSvid(SvID);



            # region submaster
            // Options 8 and above show their name, plus any go-to target name, on the button's
            // display. The index is folded into one bank, then display 4 + button / 2 is used,
            // slot 17 for odd and 16 for even. With eight mute groups, i = 11 folds to 3 and
            // writes slot 17 of display 5. Mute-group options 0 to 7 instead offset
            // UserButtonStart, so group 2 gives 5.
            if (SvID >= (ushort)0x08)
            {
                int button = i;
                if (button >= BaseObject.MaxMuteGrps)
                {
                    button -= BaseObject.MaxMuteGrps;
                }
                if (IsOdd(button))
                {
                    OledArray[4 + (button / 2)].updateTextData(17, SvName + UserOptionDataObj.GoToNameButton(goTodata));
                }
                else
                {
                    OledArray[4 + (button / 2)].updateTextData(16, SvName + UserOptionDataObj.GoToNameButton(goTodata));
                }
            }
            else
            {
                UserButtonStart += (ushort)SvID;
            }
            // 3 + i gives 3 to 10 for the first bank and 11 upward for the second. The two tests
            // below recheck the bank against ButtonFlipSv before binding.
            SvOptionForButton = (ushort)(3 + i);

            if ((SvOptionForButton > 0x0a) && (ButtonFlipSv.Data == 0x01))
            {
                UserButtonAssignments(SvOptionForButton, MuteGroupSvID: UserButtonStart, OptionSVID: SvID, SwColour: SvSwitchColour, ButtonName: value, GoToData: goTodata);
                return;
            }
            if ((SvOptionForButton <= 0x0a) && (ButtonFlipSv.Data == 0x00))
            {
                UserButtonAssignments(SvOptionForButton, MuteGroupSvID: UserButtonStart, OptionSVID: SvID, SwColour: SvSwitchColour, ButtonName: value, GoToData: goTodata);
                return;
            }
            #endregion

        }
        /// <summary>
        /// Binds a button to a layer. The option number is the layer number plus 23, so option 25
        /// selects layer 2. The layer list is rebuilt from the cache, and the first layer with that
        /// number supplies the name and colour. The name goes to the button's display, and
        /// UserButtonAssignments takes its layer branch because the option is 23 or more. No
        /// matching layer changes nothing; exceptions are logged.
        /// </summary>
        private void UpdateButtontoLayer(int button, byte optionum)
        {
            int layerNumber = optionum - 23;
            CreateLayerList();
            foreach (var layer in layertolist)
            {
                if (layer.Number == layerNumber)
                {
                    try
                    {
                        string buttonName = layer.Name;
                        UInt16 j;
                        int layercolour = layer.Colour;
                        // Both switch states use the same colour, chosen by the layer's Colour
                        // index.
                        SwitchDrv.SwitchColours[] colours = new SwitchDrv.SwitchColours[2] { BaseObject.CustomLayerColourOrderSwitch[layercolour], BaseObject.CustomLayerColourOrderSwitch[layercolour] };
                        UInt16 total = 3;
                        j = (UInt16)(3 + button);
                        int i = button;
                        if (i >= BaseObject.MaxMuteGrps)
                        {
                            i -= BaseObject.MaxMuteGrps;
                        }
                        if (IsOdd(i))
                        {
                            OledArray[4 + (i / 2)].updateTextData(17, buttonName);
                        }
                        else
                        {
                            OledArray[4 + (i / 2)].updateTextData(16, buttonName);
                        }
                        if ((j > 0x0a) && (ButtonFlipSv.Data == 0x01))
                        {
                            UserButtonAssignments(j, total, optionum, colours, buttonName, "");
                            return;
                        }

                        if ((j <= 0x0a) && (ButtonFlipSv.Data == 0x00))
                        {
                            UserButtonAssignments(j, total, optionum, colours, buttonName, "");
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    }
                    break;
                }
            }

        }

        /// <summary>
        /// Clears the previous list, then adds one LayerLibItem per cached layer document. A
        /// document missing any of the five attributes throws.
        /// </summary>
        private void CreateLayerList()
        {
            layertolist.Clear();
            Directory.EnumerateFiles(_SettingsPath);
            foreach (XDocument FileDoc in ((MainSurfaceDm)MyDeviceManager).CachedLayerFileList)
            {
                LayerLibItem item = new LayerLibItem();
                item.Name = FileDoc.Root.Attribute("Name").Value;
                item.Type = (LayerLibItem.LayerType)(Int32)Convert.ToInt16(FileDoc.Root.Attribute("Type").Value);
                item.Colour = (Int32)Convert.ToInt16(FileDoc.Root.Attribute("Colour").Value);
                item.Active = Convert.ToBoolean(FileDoc.Root.Attribute("Active").Value);
                item.Number = (Int32)Convert.ToInt16(FileDoc.Root.Attribute("Number").Value);
                layertolist.Add(item);
            }
        }

        /// <summary>
        /// Reapplies every button of the bank just selected: UserButton1 onward for 0, UserButton9
        /// onward for 1, MaxMuteGrps IDs in a row. The IDs in each bank must therefore be
        /// consecutive.
        /// </summary>
        public void ButtonFlip_Update(UInt16 SVid)
        {

            #region Buttonflip
            StateVars _flipflopSv;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(byte)SVid, out _flipflopSv);
            byte value = ((StateVarsSwitch)_flipflopSv).Data;
            UInt16 UserOptStart = (UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton1;

            if (value == 0x01)
            {
                UserOptStart = (UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.UserButton9;
            }
            for (int i = 0; i < BaseObject.MaxMuteGrps; i++)
            {
                StateVariablesIds.StateVariableIDs.MasterLayerCtrl CurrentSv = (StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(byte)(UserOptStart + i);
                UserOption_UpdateMuteGroupOptions((UInt16)CurrentSv);
            }

            #endregion

        }


        /// <summary>
        /// True for odd values, negatives included, since -3 % 2 is -1 and so not 0.
        /// </summary>
        public bool IsOdd(int value)
        {
            if (value == 0x1)
                return true;
            else if (value == 0x00)
                return false;
            return value % 2 != 0;

        }

        /// <summary>
        /// Rebinds one physical user switch. UserButton is 3 plus the button index. k keeps the
        /// unfolded index for user control names and go-to variables, while SvOptionForButton folds
        /// it into one bank to pick the switch. With eight mute groups, button 11 drives switch 3.
        /// The static mutex serialises callers across all instances; a wait over five seconds
        /// throws TimeoutException, and the finally block always releases it.
        /// </summary>
        public void UserButtonAssignments(UInt16 UserButton, UInt16 MuteGroupSvID, UInt16 OptionSVID, SwitchDrv.SwitchColours[] SwColour, string ButtonName = "", string GoToData = "")
        {
            if (!MuteGroupAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
            }
            try
            {
                UInt16 SvOptionForButton = (ushort)(UserButton - 3);
                UInt16 k = SvOptionForButton;
                if (SvOptionForButton >= BaseObject.MaxMuteGrps)
                {
                    SvOptionForButton -= (UInt16)BaseObject.MaxMuteGrps;
                }

                BaseObject bo;
                ((MainSurfaceDm)MyDeviceManager).ObjectNameMap.TryGetValue(BaseObject.MuteControllerNames[2 + SvOptionForButton], out bo);
                SwitchObj swObj = (SwitchObj)bo;
                // The switch's subscriptions are dropped before any new binding, so it carries no
                // earlier routing.
                swObj.SurfaceUnSubscription(swObj.SvMap, 0x0000, base.Parent.DeviceServerID);

                int testforExsisting = 1;
                // Mute-group options bind the switch to group MuteGroupSvID of the first mute
                // controller and to parameter 0x04 of the chosen group's controller. The button's
                // display slot is then bound to that group's controller.
                if (OptionSVID < 0x08)
                {
                    while (testforExsisting == 1)
                    {
                        // Removal repeats until it stops returning 1, so every binding of this
                        // switch goes, however many there are.
                        testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton]);
                    }
                    ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.MuteControllerNames[0], MuteGroupSvID, 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.MuteControllerNames[2 + OptionSVID], 0x04, 5, 5, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    //need to update the display for the corresponding mute group
                    byte MuteGrp = (byte)SvOptionForButton;
                    testforExsisting = 1;
                    // An odd button n uses slot 17 of display (n - 1) / 2 and an even n uses slot
                    // 16 of display n / 2. Button 5 therefore binds MasterFaderNames[18], slot 17.
                    if (IsOdd(MuteGrp))
                    {
                        MuteGrp = (byte)((MuteGrp - 1) / 2);
                        while (testforExsisting == 1)
                        {
                            testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], 17);

                        }
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], BaseObject.MuteControllerNames[2 + OptionSVID], 0, 17, 17, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    }
                    else
                    {
                        MuteGrp = (byte)(MuteGrp / 2);
                        while (testforExsisting == 1)
                        {
                            testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], 16);
                        }
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], BaseObject.MuteControllerNames[2 + OptionSVID], 0, 16, 16, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                    }

                }
                else
                {
                    // Other options first drop the switch's own bindings and its display-slot
                    // binding in the same way, then bind according to the option.
                    while (testforExsisting == 1)
                    {
                        testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton]);
                    }
                    //need to update the display for the corresponding mute group
                    byte MuteGrp = (byte)SvOptionForButton;
                    testforExsisting = 1;
                    if (IsOdd(MuteGrp))
                    {
                        MuteGrp = (byte)((MuteGrp - 1) / 2);
                        while (testforExsisting == 1)
                        {
                            testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], 17);

                        }
                    }
                    else
                    {
                        MuteGrp = (byte)(MuteGrp / 2);
                        while (testforExsisting == 1)
                        {
                            testforExsisting = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(BaseObject.MasterFaderNames[MuteGrp + 16], 16);
                        }
                    }
                    // Option 8 binds two parameters of the user control object and sets the switch
                    // colours.
                    if (OptionSVID == 0x08)
                    {
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.UserControlObjNames[k], 0x08, 0, 0, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.UserControlObjNames[k], 0x28, 2, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                        swObj.SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID >= 0x17)
                    {
                        LayerActivatesStrings[SvOptionForButton] = ButtonName;
                        swObj.SurfaceUnSubscription(swObj.SvMap, 0x0000, base.Parent.DeviceServerID);
                        swObj.SurfaceSubscriptionNoNotify(swObj.SvMap, 0x0000, (UInt16)(0x9c + SvOptionForButton), Handle, base.Parent.DeviceServerID);
                        swObj.SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID == 0x16) //goto
                    {
                        // Computes the go-to target. The base is 0 for a Chan target, the monitor
                        // slot for a Mon target (whose digits are replaced by 0), and
                        // MaxInputChannels otherwise; the target's digits are then added. With 32
                        // inputs, Out5 gives 37 and Chan12 gives 12. A target with no digits
                        // leaves an empty string, which Convert.ToInt16 rejects.
                        UInt16 button = 0;
                        if (GoToData.Contains("Chan"))
                        {
                            button = 0;
                        }
                        else if (GoToData.Contains("Mon"))
                        {
                            GoToData = "0";
                            button = (UInt16)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels - BaseObject.NumberOfMultiChannelSlots + BaseObject.NumberOfExtraSlots
                        + BaseObject.MaxMixChannels);
                        }
                        else
                        {
                            button = (UInt16)(BaseObject.MaxInputChannels);
                        }
                        GoToData = new string(GoToData.Where(Char.IsDigit).ToArray());
                        button += (UInt16)Convert.ToInt16(GoToData);
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.UserControlObjNames[k], 0x16, 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                        swObj.SetupSwitchColours(SwColour[0], SwColour[1]);
                        StateVars SVToFind;
                        // The result is stored as a byte, so values above 255 wrap. Subscribers of
                        // go-to variable 0xa4 + k are then notified.
                        SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)(0xa4 + k), out SVToFind);
                        ((StateVarsSwitch)SVToFind).Data = (byte)button;
                        SVToFind.NotifySubscriber();
                    }
                    else
                    {
                        // Any other option binds that option's parameter of the user control
                        // object directly.
                        ButtonSurfaceAssignment.AddandActivateAssignment(BaseObject.MuteControllerNames[2 + SvOptionForButton], BaseObject.UserControlObjNames[k], OptionSVID, 0, 2, Message.eConnectionControlCodes.Add, Message.eEventMode.OnEvent);
                        swObj.SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                }
            }
            finally
            {
                MuteGroupAssignmentMutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Publishes, through RemoteActivateSv, the layer name stored for switch SvID - 0x9C. The
        /// variable's own value is read but then replaced by the stored name. A switch never set to
        /// a layer publishes null.
        /// </summary>
        private void UserLayerActivateFunction(UInt16 SvID)
        {
            StateVars SVToFind;
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MasterLayerCtrl)SvID, out SVToFind);
            int index = SvID - 0x9C;
            string name = ((StateVarsString)SVToFind).Data;
            name = LayerActivatesStrings[index];
            RemoteActivateSv.Data = name;

            RemoteActivateSv.NotifySubscriber();
        }
        /// <summary>
        /// Handles a select press on fader SvID - SelectPressed1, on the left-hand surface only.
        /// Input, output and monitor faders act only when their select is off; otherwise they
        /// return without touching the lights. Their action is a spoofed value sent to parameter
        /// 0x11 of the layer controller. The pressed select is then lit and the others cleared.
        /// </summary>
        private void SelectFunction(UInt16 SvID)
        {

            #region select
            int index = SvID - (UInt16)StateVariablesIds.StateVariableIDs.MasterLayerCtrl.SelectPressed1;
            bool causedeactivate = true;
            if (((MainSurfaceDm)MyDeviceManager).IsThistheLefthandSurface)
            {
                switch (FaderAss[index].Type)
                {
                    case MasterFaderAssignment.LayerType.INPUT:
                        // Off means this fader is not selected yet; pressing an already lit select
                        // does nothing.
                        if (SelectList[index].Data != (byte)StateVariablesIds.ToggleSwitches.Off)
                        {
                            return;
                        }
                        string chname = FaderAss[index].AudioChannelName;
                        int num = Array.IndexOf(BaseObject.SystemInputChannelNames, chname);
                        SpoofSwitch InsrtIn = new SpoofSwitch(((MainSurfaceDm)MyDeviceManager).LayerController);
                        InsrtIn.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, 0x11, base.Handle);
                        InsrtIn.Data = (Byte)num;
                        InsrtIn.SpoofData();
                        InsrtIn.SendSpoof();
                        break;
                    case MasterFaderAssignment.LayerType.OUTPUT:
                        if (SelectList[index].Data != (byte)StateVariablesIds.ToggleSwitches.Off)
                        {
                            return;
                        }
                        // Outputs are numbered after the inputs, so output 2 with 32 inputs sends
                        // 34. The byte cast wraps values above 255.
                        int outnum = BaseObject.getIndexOfSystemOutputNames(FaderAss[index].AudioChannelName) + BaseObject.MaxInputChannels;
                        SpoofSwitch InsrtOut = new SpoofSwitch(((MainSurfaceDm)MyDeviceManager).LayerController);
                        InsrtOut.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, 0x11, base.Handle);
                        InsrtOut.Data = (Byte)outnum;
                        InsrtOut.SpoofData();
                        InsrtOut.SendSpoof();
                        break;
                    case MasterFaderAssignment.LayerType.VCA:
                        // Toggles the VCA pop-out. When the light is off, it opens for the
                        // one-based VCA number minus one. Otherwise it sends 255 and leaves every
                        // select off.
                        if (SelectList[index].Data == (byte)StateVariablesIds.ToggleSwitches.Off)
                        {
                            ((MainSurfaceDm)MyDeviceManager).LayerController.processVcaPopouRequest((byte)(FaderAss[index].AssignmentNumber - 1));
                        }
                        else
                        {
                            ((MainSurfaceDm)MyDeviceManager).LayerController.processVcaPopouRequest(255);
                            causedeactivate = false;
                        }
                        break;
                    case MasterFaderAssignment.LayerType.MONITOR:
                        if (SelectList[index].Data != (byte)StateVariablesIds.ToggleSwitches.Off)
                        {
                            return;
                        }
                        string name = FaderAss[index].AssignmentName;
                        switch (name)
                        {
                            // LCR, and mix outputs below MaxMixChannels, call LayerProcessor(14).
                            // The other monitor names spoof the slot after the inputs, outputs,
                            // extra slots and mix channels.
                            case "LCR":
                           
                                ((MainSurfaceDm)MyDeviceManager).LayerController.LayerProcessor(14);
                                break;
                            case "Wedge":
                            case "Phones":
                            case "Monitor LR":
                                // Sent as a byte, so the sum must stay below 256 to arrive intact.
                                UInt16 temp = (UInt16)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots
                    + BaseObject.MaxMixChannels);
                                SpoofSwitch InsrtSOut = new SpoofSwitch(((MainSurfaceDm)MyDeviceManager).LayerController);
                                InsrtSOut.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, 0x11, base.Handle);
                                InsrtSOut.Data = (Byte)temp;
                                InsrtSOut.SpoofData();
                                InsrtSOut.SendSpoof();
                                break;
                            default:
                                if (FaderAss[index].AssignmentNumber < BaseObject.MaxMixChannels)
                                {
                                    ((MainSurfaceDm)MyDeviceManager).LayerController.LayerProcessor(14);
                                }
                               else
                                {
                                    UInt16 temp1 = (UInt16)(BaseObject.MaxInputChannels + BaseObject.MaxOutputChannels + BaseObject.NumberOfExtraSlots
                    + BaseObject.MaxMixChannels);
                                    SpoofSwitch InsrtSOut1 = new SpoofSwitch(((MainSurfaceDm)MyDeviceManager).LayerController);
                                    InsrtSOut1.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, 0x11, base.Handle);
                                    InsrtSOut1.Data = (Byte)temp1;
                                    InsrtSOut1.SpoofData();
                                    InsrtSOut1.SendSpoof();
                                }
                                break;
                        }
                        break;
                    // Blank faders send nothing but still light their select.
                    case MasterFaderAssignment.LayerType.BLANK:
                        break;
                }
                UpdateSelects(index, causedeactivate);
            }
            #endregion
        }
        /// <summary>
        /// Switches every select light off and notifies each one.
        /// </summary>
        public void ClearAllMasterSelects()
        {
            foreach (StateVarsSwitch sv in SelectList)
            {
                sv.Data = (byte)StateVariablesIds.ToggleSwitches.Off;
                sv.NotifySubscriber();
            }
        }
        /// <summary>
        /// Clears the first NumberofCentralFaders lights, then sets the chosen one to 4 to light
        /// it, or back to off. SelectList holds four entries, so NumberofCentralFaders must not
        /// exceed four.
        /// </summary>
        public void UpdateSelects(int SelectNumber, bool IsOn)
        {
            for (int i = 0; i < BaseObject.NumberofCentralFaders; i++)
            {
                SelectList[i].Data = (byte)StateVariablesIds.ToggleSwitches.Off;
                SelectList[i].NotifySubscriber();
            }
            if (IsOn)
            {
                SelectList[SelectNumber].Data = (byte)4;
                SelectList[SelectNumber].NotifySubscriber();
            }
            else
            {
                SelectList[SelectNumber].Data = (byte)StateVariablesIds.ToggleSwitches.Off;
                SelectList[SelectNumber].NotifySubscriber();
            }
        }
        /// <summary>
        /// Shared by all instances. It holds two header bytes followed by eight meter bytes, two
        /// per fader.
        /// </summary>
        public static byte[] MeterUsbOutputBuffer = new byte[10];
        private readonly StateVarsBlock Meterdata = new StateVarsBlock(new byte[] { Convert.ToByte(80) }, false, false);

        /// <summary>
        /// Levels for the four fader displays. HardwareCallback writes the New values, and
        /// ProcessFaderValues copies them to Current when they differ.
        /// </summary>
        private float[] CurrentFaderdBsValues = new float[4] { -90, -90, -90, -90 };
        private float[] NewFaderdBsValues = new float[4] { -90, -90, -90, -90 };

        /// <summary>
        /// Builds the meter report for the four faders, two bytes each for left and right. An
        /// unused half carries 0x80, which is -128 cast to a byte. Inputs and outputs read
        /// MeterBuffer, and monitors read the LCR or monitor buffers. The eight bytes follow header
        /// 0x4d 0x0a and are passed with 3 to CallUsbWriteFunction; the level text is then
        /// refreshed. Exceptions are logged with a stack dump.
        /// </summary>
        public void MeterData_Function(Byte[] MeterBuffer, Byte[] LCRMeterBuffer, Byte[] MonitorMeterBuffer)
        {
            try
            {
                Byte[] SendMeterData = new Byte[9];
                int i = 0;
                sbyte ZeroLevel = -128;
                foreach (MasterFaderAssignment fader in FaderAss)
                {
                    switch (fader.Type)
                    {
                        case MasterFaderAssignment.LayerType.INPUT:
                            InputOutputMappingObj _input_mapper = ((MainSurfaceDm)base.Parent).I_O_MappingObj;
                            int num = _input_mapper.getMappedInputIndex((ushort)fader.ChannelIndex());
                            // A track-pair channel meters itself and the next channel. A
                            // right-hand pair channel meters the previous channel and itself, so a
                            // right-hand channel at index 6 sends meters 5 and 6. A mono channel
                            // sends one meter and silence.
                            if (_input_mapper.getMappedInputChannelFlag((ushort)num) == ChannelModeTypeFlags.ChannelIsTrackPair)
                            {
                                SendMeterData[i++] = MeterBuffer[fader.ChannelIndex()];
                                SendMeterData[i++] = MeterBuffer[fader.ChannelIndex() + 1];
                            }
                            else if (_input_mapper.getMappedInputChannelFlag((ushort)num) == ChannelModeTypeFlags.ChannelIsTrackPairRight)
                            {
                                SendMeterData[i++] = MeterBuffer[fader.ChannelIndex() - 1];
                                SendMeterData[i++] = MeterBuffer[fader.ChannelIndex()];
                            }
                            else
                            {
                                SendMeterData[i++] = MeterBuffer[fader.ChannelIndex()];
                                SendMeterData[i++] = (Byte)ZeroLevel;
                            }
                            break;
                        case MasterFaderAssignment.LayerType.OUTPUT:
                            OutputOutputMappingObj _output_mapper = ((MainSurfaceDm)base.Parent).O_O_MappingObj;
                            // Outputs are offset past the mix channels, and their meters sit after
                            // the inputs and mixes. With 32 inputs, 8 mixes and index 13, num2 is
                            // 5 and the meter index is 45. Stereo is looked up for pair num2 / 2;
                            // an odd num2 pairs with the meter before it, so meters 44 and 45 are
                            // sent.
                            int num2 = fader.ChannelIndex() - BaseObject.MaxMixChannels;
                            int index = num2 + BaseObject.MaxInputChannels + BaseObject.MaxMixChannels;
                            if (_output_mapper.GetStereoMode((ushort)((ushort)num2 / 2)) == StateVariablesIds.StateVariableIDs.OutputChannelBusWidths.TwoChannel)
                            {
                                if (IsOdd(num2))
                                {
                                    SendMeterData[i++] = MeterBuffer[index - 1];
                                    SendMeterData[i++] = MeterBuffer[index];
                                }
                                else
                                {
                                    SendMeterData[i++] = MeterBuffer[index];
                                    SendMeterData[i++] = MeterBuffer[index + 1];
                                }
                            }
                            else
                            {
                                SendMeterData[i++] = MeterBuffer[index];
                                SendMeterData[i++] = (Byte)ZeroLevel;
                            }
                            break;
                        case MasterFaderAssignment.LayerType.VCA:
                            // VCAs have no audio of their own, so both halves carry the silence
                            // value.
                            SendMeterData[i++] = (Byte)ZeroLevel;
                            SendMeterData[i++] = (Byte)ZeroLevel;
                            break;
                        case MasterFaderAssignment.LayerType.MONITOR:
                            string name = fader.AssignmentName;
                            switch (name)
                            {
                                case "LCR":
                                    if (BaseObject.MaxMixChannels != 0)
                                    {
                                        SendMeterData[i++] = LCRMeterBuffer[0];
                                        SendMeterData[i++] = LCRMeterBuffer[1];
                                    }
                                    else
                                    {
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                    }
                                    break;
                                case "Wedge":
                                    if (BaseObject.MaxMixChannels != 0)
                                    {
                                        SendMeterData[i++] = MonitorMeterBuffer[2];
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                    }
                                    else
                                    {
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                    }
                                    break;
                                case "Phones":
                                    // For phones, the listed output counts choose between monitor
                                    // meters 0 and 1 or 3 and 4.
                                    switch (BaseObject.MaxOutputChannels)
                                    {
                                        case 24:
                                            SendMeterData[i++] = MonitorMeterBuffer[3];
                                            SendMeterData[i++] = MonitorMeterBuffer[4];
                                            break;
                                        case 30:
                                            SendMeterData[i++] = MonitorMeterBuffer[0];
                                            SendMeterData[i++] = MonitorMeterBuffer[1];
                                            break;
                                        case 48:
                                            SendMeterData[i++] = MonitorMeterBuffer[3];
                                            SendMeterData[i++] = MonitorMeterBuffer[4];
                                            break;
                                        case 54:
                                            SendMeterData[i++] = MonitorMeterBuffer[0];
                                            SendMeterData[i++] = MonitorMeterBuffer[1];
                                            break;
                                        case 56:
                                            SendMeterData[i++] = MonitorMeterBuffer[3];
                                            SendMeterData[i++] = MonitorMeterBuffer[4];
                                            break;
                                        case 62:
                                            SendMeterData[i++] = MonitorMeterBuffer[0];
                                            SendMeterData[i++] = MonitorMeterBuffer[1];
                                            break;
                                    }
                                    break;
                                case "Monitor LR":
                                    if (BaseObject.MaxMixChannels != 0)
                                    {
                                        SendMeterData[i++] = MonitorMeterBuffer[0];
                                        SendMeterData[i++] = MonitorMeterBuffer[1];
                                    }
                                    else
                                    {
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                        SendMeterData[i++] = (Byte)ZeroLevel;
                                    }
                                    break;
                                case "MixLeft":
                                    SendMeterData[i++] = LCRMeterBuffer[0];
                                    SendMeterData[i++] = (Byte)ZeroLevel;
                                    break;
                                case "MixRight":
                                    SendMeterData[i++] = LCRMeterBuffer[1];
                                    SendMeterData[i++] = (Byte)ZeroLevel;
                                    break;
                                case "MixCentre":
                                    SendMeterData[i++] = LCRMeterBuffer[2];
                                    SendMeterData[i++] = (Byte)ZeroLevel;
                                    break;
                                default:
                                    // For the other monitor names, 48 or 56 outputs read meter
                                    // AssignmentNumber - MaxMixChannels. With 54 or 62 outputs,
                                    // only names containing Phones L or Phones R get meters 0 and
                                    // 1.
                                    switch (BaseObject.MaxOutputChannels)
                                    {
                                        case 48:
                                            SendMeterData[i++] = MonitorMeterBuffer[fader.AssignmentNumber - BaseObject.MaxMixChannels];
                                            SendMeterData[i++] = (Byte)ZeroLevel;
                                            break;
                                        case 54:
                                            if (fader.AssignmentName.Contains("Phones L"))
                                            {
                                                SendMeterData[i++] = MonitorMeterBuffer[0];
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            else if (fader.AssignmentName.Contains("Phones R"))
                                            {
                                                SendMeterData[i++] = MonitorMeterBuffer[1];
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            else
                                            {
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            break;
                                        case 56:
                                            SendMeterData[i++] = MonitorMeterBuffer[fader.AssignmentNumber - BaseObject.MaxMixChannels];
                                            SendMeterData[i++] = (Byte)ZeroLevel;
                                            break;
                                        case 62:
                                            if (fader.AssignmentName.Contains("Phones L"))
                                            {
                                                SendMeterData[i++] = MonitorMeterBuffer[0];
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            else if (fader.AssignmentName.Contains("Phones R"))
                                            {
                                                SendMeterData[i++] = MonitorMeterBuffer[1];
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            else
                                            {
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                                SendMeterData[i++] = (Byte)ZeroLevel;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                        case MasterFaderAssignment.LayerType.BLANK:
                            SendMeterData[i++] = (Byte)ZeroLevel;
                            SendMeterData[i++] = (Byte)ZeroLevel;
                            break;
                    }
                }
                // Only eight bytes are copied, two for each of the four faders, placed after the
                // two header bytes.
                Buffer.BlockCopy(SendMeterData, 0, MeterUsbOutputBuffer, 2, 8);
                MeterUsbOutputBuffer[0] = 0x4d;
                MeterUsbOutputBuffer[1] = (Byte)0x0a;
                ((DeviceManager)MyDeviceManager).CallUsbWriteFunction(3, MeterUsbOutputBuffer);

                // With level display off, every fader gets the 10000 marker, which
                // ProcessFaderValues turns into blank text.
                if (((MainSurfaceDm)MyDeviceManager).UserOption_FaderDisplaySv.Data != 1)
                {
                    for (int i1 = 0; i1 < 4; i1++)
                    {
                        NewFaderdBsValues[i1] = 10000.0f;
                    }
                }
                ProcessFaderValues();
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
                dumpStack();
            }
        }
        /// <summary>
        /// Finds the input number a fader had in the active layer. Number starts as prevnum. It is
        /// then replaced, after input mapping, by every channel named name in any active Type 1
        /// cached document, so the last match wins.
        /// </summary>
        private void FindPreviousInput(string name, int prevnum, out int Number)
        {
            Number = prevnum;

            InputOutputMappingObj mapper = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj;
            if (Directory.Exists(LayerFolderPath))
            {

                foreach (XDocument FileDoc in ((MainSurfaceDm)MyDeviceManager).CachedLayerFileList)
                {
                    if ((Convert.ToBoolean(FileDoc.Root.Attribute("Active").Value)) && (Convert.ToInt16(FileDoc.Root.Attribute("Type").Value) == 1))
                    {
                        foreach (XElement channel in FileDoc.Root.Elements())
                        {
                            if (channel.Attribute("Name").Value == name)
                            {
                                int val = Convert.ToInt16(channel.Attribute("Number").Value);
                                Number = mapper.getMappedInputIndex((UInt16)val);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works out the channel name a slot shows; monitor names other than Phones count as BLANK
        /// without mix channels. Inputs use the mapped channel, and a right-hand track-pair channel
        /// takes the name of the channel before it, so mapped channel 7 shows
        /// SystemInputChannelNames[6]. Outputs map Number + MaxMixChannels in scroll order, and
        /// VCAs index VcaControllerNames. BLANK gives Dummy_Chan, and anything unmatched stays a
        /// single space.
        /// </summary>
        public string FindName(MasterFaderAssignment.LayerType Type, int Number, String name)
        {
            if ((BaseObject.MaxMixChannels == 0) && (Type == MasterFaderAssignment.LayerType.MONITOR) && (!name.Contains("Phones")))
            {
                Type = MasterFaderAssignment.LayerType.BLANK;
            }
            string nameout = " ";
            switch (Type)
            {
                case MasterFaderAssignment.LayerType.INPUT:
                    InputOutputMappingObj mapper_1 = ((MainSurfaceDm)base.Parent).I_O_MappingObj;
                    Int32 indexchannel;
                    if (mapper_1.getMappedInputChannelFlag((UInt16)(Number)) == ChannelModeTypeFlags.ChannelIsTrackPairRight)
                    {
                        indexchannel = (int)mapper_1.getMappedInputChannel((UInt16)Number);
                        nameout = BaseObject.SystemInputChannelNames[indexchannel - 1];

                    }
                    else
                    {
                        nameout = BaseObject.SystemInputChannelNames[(int)mapper_1.getMappedInputChannel((UInt16)Number)];
                    }
                    break;
                case MasterFaderAssignment.LayerType.OUTPUT:
                    OutputOutputMappingObj mapper = ((MainSurfaceDm)base.Parent).O_O_MappingObj;
                    nameout = base.getScrollOrderOutputChannelNames(mapper.getMappedOutputChannel((UInt16)(Number + BaseObject.MaxMixChannels)));
                    break;
                case MasterFaderAssignment.LayerType.VCA:
                    nameout = BaseObject.VcaControllerNames[Number];
                    break;
                case MasterFaderAssignment.LayerType.MONITOR:
                    // The four named monitors all show the monitor controller name. Without mix
                    // channels, only Phones L and Phones R resolve, to mapped outputs 54 and 55.
                    // With mix channels, numbers past the mix range are shifted by
                    // MaxOutputChannels before mapping.
                    if ((name == "LCR") || (name == "Wedge") || (name == "Phones") || (name == "Monitor LR"))
                    {
                        nameout = BaseObject.MonitorControllerName;
                    }
                    else
                    {
                        if (BaseObject.MaxMixChannels == 0)
                        {
                            switch (name)
                            {
                                case "Phones L":
                                    OutputOutputMappingObj outmapper = ((MainSurfaceDm)base.Parent).O_O_MappingObj;
                                    nameout = base.getScrollOrderOutputChannelNames(outmapper.getMappedOutputChannel((UInt16)54));
                                    break;
                                case "Phones R":
                                    OutputOutputMappingObj outmapper1 = ((MainSurfaceDm)base.Parent).O_O_MappingObj;
                                    nameout = base.getScrollOrderOutputChannelNames(outmapper1.getMappedOutputChannel((UInt16)55));
                                    break;
                            }

                        }
                        else
                        {

                            if (Number >= BaseObject.MaxMixChannels)
                            {
                                Number += BaseObject.MaxOutputChannels;
                            }
                            OutputOutputMappingObj mapper_2 = ((MainSurfaceDm)base.Parent).O_O_MappingObj;
                            nameout = base.getScrollOrderOutputChannelNames(mapper_2.getMappedOutputChannel((UInt16)Number));
                        }


                    }

                    break;
                case MasterFaderAssignment.LayerType.BLANK:
                    nameout = "Dummy_Chan";
                    break;
            }
            return nameout;
        }

        #region AssignmentStuff
        private delegate void UpdateSwitchStatus(Button Sw, UInt16 SvID);

        /// <summary>
        /// Signature of every SvFunctionMap handler; it receives the ID whose value changed.
        /// </summary>
        public delegate void CommandHandler(UInt16 SvID);

        /// <summary>
        /// Static, so one unnamed mutex serialises UserButtonAssignments across every instance in
        /// the process.
        /// </summary>
        private static readonly Mutex MuteGroupAssignmentMutex = new Mutex();
        /// <summary>
        /// Folder of layer files. ActiveLayerStart reads it from disk and FindPreviousInput checks
        /// that it exists. _SettingsPath names the same folder for CreateLayerList.
        /// </summary>
        private static string LayerFolderPath = @"C:\Galritra\GalritraLayers";
        private static String _SettingsPath = @"C:\Galritra\GalritraLayers";

        #endregion
    }
}
