/** MasterFader Object ************************************************************/
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Controls;
using System.Threading;
using System;

using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using static Galritra.Messages.Message;

using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra;
using Etype_MainSurface;

namespace Galritra.Objects
{
    using static BaseObject;
    using static SwitchDrv;
    using FaderCalData;

    /// <summary>
    /// Drives the four central master faders of the surface, with their on and solo switches, the
    /// per-fader OLED displays, and the user option buttons with their label displays. The
    /// constructor builds and registers the hardware objects and maps each MasterLayerCtrl state
    /// variable to a StateVars instance, and some of them to a handler. Incoming data messages
    /// arrive in EntryPointMessage, which decodes into the state variable and then calls the
    /// handler. The handlers rebuild per-slot assignment sets, rewire user buttons or spoof
    /// selections. MeterData_Function turns meter buffers into the USB meter packet and refreshes
    /// the fader dB text.
    /// </summary>
    public class MasterFaderObj : SurfaceObject
    {
        /// <summary>
        /// The reader and writer are kept as fields but are only used inside CreateFaderTables,
        /// which closes each one after use.
        /// </summary>
        private XmlReader Xmlreader;
        private XmlWriter Xmlwriter;

        /// <summary>
        /// Static, so one mutex is shared by every MasterFaderObj in the process.
        /// UserButtonAssignments holds it while it removes and re-adds button links, so rewiring
        /// calls from different threads run one at a time.
        /// </summary>
        private static readonly Mutex MuteGroupAssignmentMutex = new Mutex();

        /// <summary>
        /// Signature of every handler stored in SvFunctionMap. The handler receives the raw SvID,
        /// so one method can serve several IDs and derive a slot or button index from it.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);
        private delegate void UpdateSwitchStatus(Button Sw, ushort SvID);
        /// <summary>
        /// Maps an SvID to the handler that EntryPointMessage calls after a DataMsg has been
        /// decoded. IDs without an entry are decoded but trigger nothing.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap;

        /// <summary>
        /// Holds every state variable this object serves, keyed by MasterLayerCtrl.
        /// EntryPointMessage decodes into it and getSV reads from it. Dictionary.Add throws on a
        /// repeated key, so each ID can be registered only once.
        /// </summary>
        public Dictionary<StateVariableIDs.MasterLayerCtrl, StateVars> SvMap;

        /// <summary>
        /// Folder whose files ActiveLayerStart parses at construction to find the active control
        /// layer. FindPreviousInput consults the cached layer list only when this folder exists.
        /// </summary>
        private static string LayerFolderPath = @"C:\Galritra\GalritraLayers";
        /// <summary>
        /// Folder enumerated by CreateLayerList. It holds the same path as LayerFolderPath.
        /// </summary>
        private static string _SettingsPath = @"C:\Galritra\GalritraLayers";

        public DeviceManager MyDeviceManager { get; set; }

        public Dictionary<ushort, Button> WindObjMap
        {
            get { return windObjMap; }
            set { windObjMap = value; }
        }

        /// <summary>
        /// Index n of each of these arrays is master fader slot n. The objects are named from
        /// MasterFaderNames at offsets 0, 4 and 8 for on switches, solo switches and faders, and
        /// CreateMasterFaderAssigmentSet addresses them by those same offsets.
        /// </summary>
        private SwitchObj[] Generic_OnSWArray;
        private SwitchObj[] Generic_SoloSwArray;
        private FaderObj[] Generic_FaderArray;
        /// <summary>
        /// Four calibration tables, one per master fader. CreateFaderTables fills them from the XML
        /// file, and each FaderObj receives its table through CalibrateFader.
        /// </summary>
        public FaderCalData.faderDataTable[] FaderTableArray;
        /// <summary>
        /// Physical user option buttons, named from MuteControllerNames[2] onward.
        /// UserButtonAssignments looks them up by that name to rewire what a press does.
        /// </summary>
        private SwitchObj[] UserSw_Array;
        /// <summary>
        /// OLED displays named from MasterFaderNames[12] onward. Entries 0 to 3 sit above the
        /// master faders and show assignment and fader level. Entries from 4 on label the user
        /// buttons, two buttons per display: the even button writes ModeTxt and the odd one
        /// PointerTxt.
        /// </summary>
        private ColourOled96_96Obj[] OledArray;

        /// <summary>
        /// Current assignment of each of the four slots. ActiveLayerStart or a layer activation
        /// replaces entries, and CreateMasterFaderAssigmentSet, SelectFunction and
        /// MeterData_Function read them by slot index.
        /// </summary>
        public List<MasterFaderAssignment> FaderAss;
        /// <summary>
        /// Scratch list that CreateLayerList rebuilds from the cached layer documents on each call
        /// and that UpdateButtontoLayer searches.
        /// </summary>
        private List<LayerLibItem> layertolist;
        private MasterFaderAssignment FaderAss1;
        private MasterFaderAssignment FaderAss2;
        private MasterFaderAssignment FaderAss3;
        private MasterFaderAssignment FaderAss4;

        /// <summary>
        /// One string state variable per physical user button, registered at LayerAct1 plus the
        /// button index. A button subscribed to one of them reaches UserLayerActivateFunction when
        /// pressed.
        /// </summary>
        private StateVarsString[] LayerActivates;
        /// <summary>
        /// Name of the layer each physical button should activate. UserButtonAssignments stores it
        /// per button and UserLayerActivateFunction reads it back.
        /// </summary>
        private string[] LayerActivatesStrings;
        /// <summary>
        /// Target value per user control, registered at GoTo1 plus the button number. The Scene
        /// option writes its computed channel position here and notifies subscribers.
        /// </summary>
        private StateVarsSwitch[] GoToSvs;
        private Dictionary<ushort, Button> windObjMap;

        /// <summary>
        /// One assignment set per slot. Each set is created on first use and is cleared and
        /// refilled on every later CreateMasterFaderAssigmentSet call for that slot.
        /// </summary>
        private List<AssignmentSet> FaderSet;
        private AssignmentSet FaderAssignment1;
        private AssignmentSet FaderAssignment2;
        private AssignmentSet FaderAssignment3;
        private AssignmentSet FaderAssignment4;


        /// <summary>
        /// Created in AudioRackRunnin. Holds the links from the audio rack's central meter state
        /// variables to this object's state variables.
        /// </summary>
        private AssignmentSet ButtonAssignment;
        /// <summary>
        /// Also created in AudioRackRunnin, and filled only by UserButtonAssignments.
        /// AudioRackRunnin therefore has to run before any user option update reaches a button.
        /// </summary>
        private AssignmentSet ButtonSurfaceAssignment;

        /// <summary>
        /// String state variables holding the option chosen for each user button; the sixteen form
        /// two banks of eight, chosen by ButtonFlipSv. A value is an option name, a name and GoTo
        /// data separated by a comma, or a numeric option ID.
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
        /// Bank selector for the user buttons: 0 shows options 1 to 8 and 1 shows options 9 to 16.
        /// UserOption_UpdateMuteGroupOptions checks it, and ButtonFlip_Update uses it to pick which
        /// bank to reapply.
        /// </summary>
        private StateVarsSwitch ButtonFlipSv;


        /// <summary>
        /// Holds the four SelectStatus state variables in slot order, so select handling can clear
        /// or set a slot by index and notify its subscribers.
        /// </summary>
        private List<StateVarsSwitch> SelectList;

        /// <summary>
        /// Written through the audio rack links when a select is pressed for slot n. Their handler
        /// is SelectFunction, which derives the slot from the SvID.
        /// </summary>
        private StateVarsSwitch SelectPressed1_SV;
        private StateVarsSwitch SelectPressed2_SV;
        private StateVarsSwitch SelectPressed3_SV;
        private StateVarsSwitch SelectPressed4_SV;

        /// <summary>
        /// Select indication per slot: 0 when off and StatusSrvModes.Pulsing when selected.
        /// AudioRackRunnin links them to the rack's MuteGroupAssigns state.
        /// </summary>
        private StateVarsSwitch SelectStatus1_SV;
        private StateVarsSwitch SelectStatus2_SV;
        private StateVarsSwitch SelectStatus3_SV;
        private StateVarsSwitch SelectStatus4_SV;

        /// <summary>
        /// Name of the layer to activate, starting as "Master". A DataMsg for it runs
        /// ActivateLayerFunction, and a single space means no layer.
        /// </summary>
        private StateVarsString ActivateSv;
        /// <summary>
        /// Outbound layer name. UserLayerActivateFunction writes a button's layer name here and
        /// notifies subscribers; it has no handler of its own.
        /// </summary>
        private StateVarsString RemoteActivateSv;

        /// <summary>
        /// Channel mode of the input routed to slot n. It arrives through the INPUT assignment set
        /// and is handled by CheckModeChange.
        /// </summary>
        private StateVarsSwitch Mode1Sv;
        private StateVarsSwitch Mode2Sv;
        private StateVarsSwitch Mode3Sv;
        private StateVarsSwitch Mode4Sv;

        /// <summary>
        /// Static ten-byte packet shared by all instances. Byte 0 holds METERDATA, byte 1 holds 10,
        /// and bytes 2 to 9 hold the two meter bytes of each of the four slots.
        /// </summary>
        public static byte[] MeterUsbOutputBuffer = new byte[10];

        /// <summary>
        /// Set for a slot when its INPUT assignment set is built. CheckModeChange then ignores the
        /// next mode update for that slot and only clears the flag.
        /// </summary>
        private bool[] LayerJustActivated;
        /// <summary>
        /// Per slot, column 0 holds the last known channel mode and column 1 an input number.
        /// CheckModeChange compares the new mode with column 0 to decide whether the input must be
        /// remapped.
        /// </summary>
        private byte[,] PreviousMode;

        private readonly StateVarsBlock Meterdata;

        /// <summary>
        /// Last dB value shown per slot. ProcessFaderValues redraws a display only when
        /// NewFaderdBsValues differs from it.
        /// </summary>
        private float[] CurrentFaderdBsValues;
        /// <summary>
        /// Pending dB value per slot. HardwareCallback writes it, or MeterData_Function sets the
        /// 10000 sentinel when fader dB display is turned off.
        /// </summary>
        private float[] NewFaderdBsValues;

        /// <summary>
        /// Describes what one master fader slot controls: the audio channel name, the layer type,
        /// the assignment name and number, and thirteen connection IDs chosen by type.
        /// CreateMasterFaderAssigmentSet uses these IDs to link the slot's controls.
        /// </summary>
        public class MasterFaderAssignment
        {
            /// <summary>
            /// Kind of target a slot drives. BLANK leaves the slot on dummy links, and it also
            /// replaces monitor targets other than Phones when the system has no mix channels.
            /// </summary>
            public enum LayerType
            {
                INPUT,
                OUTPUT,
                VCA,
                MONITOR,
                BLANK
            }

            public string AudioChannelName { get; set; }
            public string AssignmentName { get; set; }
            public int AssignmentNumber { get; set; }
            public LayerType Type { get; set; }

            /// <summary>
            /// Each instance gets its own zeroed array, so entries a type does not set stay 0. In
            /// CreateMasterFaderAssigmentSet, entries 0 and 1 link the fader and the on switch, 2
            /// to 5 the on switch's PFL, select, solo and mute state, 6 to 10 the solo switch, and
            /// 11 and 12 the OLED and mode links. The four named monitor targets use only entries 0
            /// to 3.
            /// </summary>
            public ushort[] ConnectionIds = new ushort[13];

            /// <summary>
            /// AssignmentName and AssignmentNumber are stored before SetupforLayerType runs because
            /// that method reads both when it chooses connection IDs.
            /// </summary>
            public MasterFaderAssignment(string AudioCh, LayerType WhatType, string Name, int Number)
            {
                AudioChannelName = AudioCh;

                AssignmentName = Name;
                AssignmentNumber = Number;
                SetupforLayerType(WhatType);
            }

            /// <summary>
            /// Picks the layer type actually used and fills ConnectionIds for it. Type ends up
            /// holding the possibly downgraded value.
            /// </summary>
            private void SetupforLayerType(LayerType LType)
            {
                // With no mix channels, only Phones monitor targets stay MONITOR and every other
                // monitor assignment becomes BLANK. For example, "Wedge" with MaxMixChannels 0 is
                // stored as BLANK with the blank connection IDs.
                if (MaxMixChannels == 0) {
                    if (LType == LayerType.MONITOR) {
                        if (!(AssignmentName.Contains("Phones"))) {
                            LType = LayerType.BLANK;
                        }
                    }
                }

                Type = LType;
                switch (Type)
                {
                    // Input slots use the Fader1 and Source_1 IDs for every input.
                    // CreateMasterFaderAssigmentSet pairs these IDs with the slot's
                    // AudioChannelName.
                    case LayerType.INPUT:
                        ConnectionIds[0] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_On;
                        ConnectionIds[1] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1;
                        ConnectionIds[2] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_PFL;
                        ConnectionIds[3] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_Select;
                        ConnectionIds[4] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_Solo;
                        ConnectionIds[5] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_Mute;
                        ConnectionIds[6] = (ushort)MainSurfaceIDs1.MonCtrl_SrcMon_Fader1_On;
                        ConnectionIds[7] = (ushort)MainSurfaceIDs1.MonCtrl_SrcMon_Source_1_Solo;
                        ConnectionIds[8] = (ushort)MainSurfaceIDs1.MonCtrl_SrcMon_Source_1_Mute;
                        ConnectionIds[9] = (ushort)MainSurfaceIDs1.MonCtrl_SrcMon_Source_1_Fader;
                        ConnectionIds[10] = (ushort)MainSurfaceIDs1.SrcCtrl_Source_1_Select;
                        // Entry 11 feeds the OLED fader value link. Entry 12 feeds both the OLED
                        // display mode link and the mode change link back to this object.
                        ConnectionIds[11] = 0;
                        ConnectionIds[12] = 1;
                        break;
                    // Output slots follow the input layout with mix-output IDs. Entries 11 and 12,
                    // used for the OLED, are offset by AssignmentNumber.
                    case LayerType.OUTPUT:
                        ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_On;
                        ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1;
                        ConnectionIds[2] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_PFL;
                        ConnectionIds[3] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Select;
                        ConnectionIds[4] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Solo;
                        ConnectionIds[5] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Mute;

                        ConnectionIds[6] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Fader1_On;
                        ConnectionIds[7] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Solo;
                        ConnectionIds[8] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Mute;
                        ConnectionIds[9] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Fader;
                        ConnectionIds[10] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Select;
                        // The offset is per output: AssignmentNumber 2 gives MasterFader1Ass + 2
                        // here and Outputs31_170 + 2 in entry 12.
                        ConnectionIds[11] = (ushort)(MainSurfaceIDs1.MasterFader1Ass + AssignmentNumber);
                        ConnectionIds[12] = (ushort)(MainSurfaceIDs1.Outputs31_170 + AssignmentNumber);


                        break;
                    // VCA slots have no PFL, select or display mode entries, so entries 2, 3 and
                    // 12 stay 0; entry 11 is set to 0 explicitly.
                    case LayerType.VCA:
                        ConnectionIds[0] = (ushort)VcaCtrl.Fader1_On;
                        ConnectionIds[1] = (ushort)VcaCtrl.Fader1;
                        ConnectionIds[4] = (ushort)VcaCtrl.Fader1_Solo;
                        ConnectionIds[5] = (ushort)VcaCtrl.Fader1_Mute;
                        ConnectionIds[6] = (ushort)MainSurfaceIDs1.MonCtrl_VCAMon_Fader1_On;
                        ConnectionIds[7] = (ushort)MainSurfaceIDs1.MonCtrl_VCAMon_Source_1_Solo;
                        ConnectionIds[8] = (ushort)MainSurfaceIDs1.MonCtrl_VCAMon_Source_1_Mute;
                        ConnectionIds[9] = (ushort)MainSurfaceIDs1.MonCtrl_VCAMon_Source_1_Fader;
                        ConnectionIds[10] = (ushort)MainSurfaceIDs1.MonCtrl_Source_1_Select;
                        ConnectionIds[11] = 0;
                        break;
                    // Monitor slots are chosen by AssignmentName. The four named targets fill only
                    // entries 0 to 3, and any other name is set up like an output with optional
                    // monitor-side controls.
                    case LayerType.MONITOR:
                        switch (AssignmentName)
                        {
                            // LCR, Wedge and Monitor LR need mix channels. With none, they get
                            // spare blank IDs like the BLANK type.
                            case "LCR":
                                if (MaxMixChannels != 0)
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_LCR_Out_Fader_On;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_LCR_Out_Fader;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader_On;
                                    ConnectionIds[3] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader;
                                }
                                else
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.SpareBlank;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                }

                                break;
                            case "Wedge":
                                if (MaxMixChannels != 0)
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_Out5_Fader_On;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_Out5_Fader_PFL;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader_On;
                                    ConnectionIds[3] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader;
                                }
                                else
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.SpareBlank;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                }

                                break;
                            // Phones is the one monitor target linked even when MaxMixChannels is
                            // 0, which is why SetupforLayerType keeps names containing "Phones" as
                            // MONITOR.
                            case "Phones":
                                ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_Phones_Fader_On;
                                ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_Phones_Fader;
                                ConnectionIds[2] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader_On;
                                ConnectionIds[3] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader;
                                break;
                            case "Monitor LR":
                                if (MaxMixChannels != 0)
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_MonLR_Fader_On;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_MonLR_Fader;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader_On;
                                    ConnectionIds[3] = (ushort)MainSurfaceIDs1.MonCtrl_LS_LCR_Fader;
                                }
                                else
                                {
                                    ConnectionIds[0] = (ushort)MainSurfaceIDs1.SpareBlank;
                                    ConnectionIds[1] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                    ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                                }

                                break;
                            // Other monitor names are individual outputs and take the mix-output
                            // fader IDs. Only those whose AssignmentNumber is below MaxMixChannels
                            // also get the monitor-side controls and entry 11.
                            default:
                                ConnectionIds[0] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_On;
                                ConnectionIds[1] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1;
                                ConnectionIds[2] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_PFL;
                                ConnectionIds[3] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Select;
                                ConnectionIds[4] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Solo;
                                ConnectionIds[5] = (ushort)MainSurfaceIDs1.MixCtrl_Out_Fader1_Mute;

                                if (AssignmentNumber < MaxMixChannels)
                                {
                                    ConnectionIds[6] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Fader1_On;
                                    ConnectionIds[7] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Solo;
                                    ConnectionIds[8] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Mute;
                                    ConnectionIds[9] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Fader;
                                    ConnectionIds[10] = (ushort)MainSurfaceIDs1.MonCtrl_MixOutMon_Source_1_Select;
                                    // Entry 11 is the fixed base 197 offset by AssignmentNumber,
                                    // so assignment 3 yields 200.
                                    ConnectionIds[11] = (ushort)(197 + AssignmentNumber);
                                }
                                else
                                {
                                    // Past the mix range only entry 6 is set, and
                                    // CreateMasterFaderAssigmentSet links it to the solo switch's
                                    // solo state.
                                    ConnectionIds[6] = (ushort)MainSurfaceIDs1.SrcCtrl_Fader1_Mute;
                                }

                                break;
                        }

                        break;
                    // Blank slots use spare IDs for the fader, on switch and solo switch links
                    // that CreateMasterFaderAssigmentSet still makes for BLANK.
                    case LayerType.BLANK:
                        ConnectionIds[0] = (ushort)MainSurfaceIDs1.SpareBlank;
                        ConnectionIds[1] = (ushort)MainSurfaceIDs1.SpareBlank1;
                        ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                        ConnectionIds[2] = (ushort)MainSurfaceIDs1.SpareBlank1;
                        break;
                }
            }

            /// <summary>
            /// Returns the slot's position in the system channel name lists. INPUT searches
            /// SystemInputChannelNames and yields -1 when the name is absent. OUTPUT and MONITOR
            /// use getIndexOfSystemOutputNames, and VCA and BLANK return 0.
            /// </summary>
            public int ChannelIndex()
            {
                var index = 0;
                if (Type == LayerType.INPUT)
                {
                    index = Array.IndexOf(SystemInputChannelNames, AudioChannelName);
                }
                else if (Type == LayerType.OUTPUT || Type == LayerType.MONITOR)
                {
                    index = getIndexOfSystemOutputNames(AudioChannelName);
                }

                return index;
            }

            /// <summary>
            /// Converts an output name to its output index and then passes that through
            /// RevOutputControlLookup, so the result is the looked-up control position rather than
            /// the raw name index.
            /// </summary>
            public int ChannelIndex(string Name)
            {
                var index = getIndexOfSystemOutputNames(Name);
                index = RevOutputControlLookup[index];
                return index;
            }
        }

        /// <summary>
        /// Builds every hardware object in a fixed order. Handles come from incrementing the device
        /// manager's currentHandle, and each object goes into ObjectHandleMap and ObjectNameMap.
        /// Fader tables are loaded before the faders because CalibrateFader reads them. The Parent
        /// loop at the end must stay after the last SvMap entry.
        /// </summary>
        public MasterFaderObj(DeviceManager dm) : base(dm)
        {
            SvFunctionMap = new Dictionary<ushort, CommandHandler>();

            SvMap = new Dictionary<StateVariableIDs.MasterLayerCtrl, StateVars>();


            // Sized by NumberofCentralFaders; the SwitchDrv wiring further down fills indexes 0 to
            // 3.
            Generic_OnSWArray = new SwitchObj[BaseObject.NumberofCentralFaders]; 
            Generic_SoloSwArray = new SwitchObj[BaseObject.NumberofCentralFaders]; 
            Generic_FaderArray = new FaderObj[BaseObject.NumberofCentralFaders]; 
            FaderTableArray = new faderDataTable[4];
            // User buttons and OLEDs share the MaxMuteGrps size, so the OLED loop below can run
            // over UserSw_Array.Length.
            UserSw_Array = new SwitchObj[BaseObject.MaxMuteGrps]; 
            OledArray = new ColourOled96_96Obj[BaseObject.MaxMuteGrps]; 

            FaderAss = new List<MasterFaderAssignment>();
            layertolist = new List<LayerLibItem>();

            LayerActivates = new StateVarsString[BaseObject.MaxMuteGrps];
            LayerActivatesStrings = new string[BaseObject.MaxMuteGrps];
            GoToSvs = new StateVarsSwitch[BaseObject.MaxUserButtons];
            windObjMap = new Dictionary<ushort, Button>();

            MyDeviceManager = dm;
            FaderSet = new List<AssignmentSet>();

            // The four slot sets start as null placeholders so FaderSet can be indexed by slot.
            // CreateMasterFaderAssigmentSet creates each set on first use.
            FaderSet.Add(FaderAssignment1);
            FaderSet.Add(FaderAssignment2);
            FaderSet.Add(FaderAssignment3);
            FaderSet.Add(FaderAssignment4);

            // Likewise four null slots, which ActiveLayerStart fills before anything reads them.
            FaderAss.Add(FaderAss1);
            FaderAss.Add(FaderAss2);
            FaderAss.Add(FaderAss3);
            FaderAss.Add(FaderAss4);

            // Each user button state variable starts with the name of a mute group user option.
            // UserOption_UpdateMuteGroupOptions later resolves that format with GetSvidFromName.
            UserBtn1Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup1_UserOption), false, false);
            UserBtn2Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup2_UserOption), false, false);
            UserBtn3Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup3_UserOption), false, false);
            UserBtn4Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup4_UserOption), false, false);
            UserBtn5Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup5_UserOption), false, false);
            UserBtn6Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup6_UserOption), false, false);
            UserBtn7Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup7_UserOption), false, false);
            UserBtn8Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup8_UserOption), false, false);
            UserBtn9Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup1_UserOption), false, false);
            UserBtn10Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup2_UserOption), false, false);
            UserBtn11Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup3_UserOption), false, false);
            UserBtn12Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup4_UserOption), false, false);
            UserBtn13Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup5_UserOption), false, false);
            UserBtn14Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup6_UserOption), false, false);
            UserBtn15Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup7_UserOption), false, false);
            UserBtn16Sv = new StateVarsString(UserOptionDataObj.GetNameFromSvid(StateVariableIDs.MuteGroupUserOptions.MuteGroup8_UserOption), false, false);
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

            // Both layer strings start as "Master".
            ActivateSv = new StateVarsString("Master", false, false);

            RemoteActivateSv = new StateVarsString("Master", false, false);


            Mode1Sv = new StateVarsSwitch(0, false, false);

            Mode2Sv = new StateVarsSwitch(0, false, false);

            Mode3Sv = new StateVarsSwitch(0, false, false);

            Mode4Sv = new StateVarsSwitch(0, false, false);

            // One flag and one mode pair per master fader slot.
            LayerJustActivated = new bool[4];

            PreviousMode = new byte[4, 2];

            Meterdata = new StateVarsBlock(new byte[] { 80 }, false, false);


            // Both arrays start at -90, so ProcessFaderValues redraws nothing until a different
            // value arrives.
            CurrentFaderdBsValues = new float[] { -90f, -90f, -90f, -90f };
            NewFaderdBsValues = new float[] { -90f, -90f, -90f, -90f };


            //Setup Master Fader 1 ..4 SWs and Faders
            for (var ctr = 0; ctr < Generic_OnSWArray.Length; ctr++)
            {
                // On switches take MasterFaderNames[0..3], with MasterFaderSelected as on colour
                // and a Flashing initial status. The InitialStatus state variable is fetched and
                // cast without a check, so the factory-made switch has to provide it.
                Generic_OnSWArray[ctr] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, MasterFaderNames[ctr]);
                Generic_OnSWArray[ctr].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.MasterFaderSelected);
                Generic_OnSWArray[ctr].ChangeInterval(500);
                StateVars sv;
                Generic_OnSWArray[ctr].SvMap.TryGetValue((ushort)StateVariableIDs.SwitchCtrl.InitialStatus, out sv);
                ((StateVarsSwitch)sv).Data = (byte)CS3D.StatusSrvModes.Flashing;
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_OnSWArray[ctr].Handle, Generic_OnSWArray[ctr]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_OnSWArray[ctr].Name, Generic_OnSWArray[ctr]);
            }

            for (var ctr = 0; ctr < Generic_SoloSwArray.Length; ctr++)
            {
                // Solo switches take MasterFaderNames[4..7] and start solid, with ColourStatusMode
                // off and grey as their off colour.
                Generic_SoloSwArray[ctr] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, MasterFaderNames[ctr + 4]);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_SoloSwArray[ctr].Handle, Generic_SoloSwArray[ctr]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_SoloSwArray[ctr].Name, Generic_SoloSwArray[ctr]);
                StateVars sv;
                Generic_SoloSwArray[ctr].SvMap.TryGetValue((ushort)StateVariableIDs.SwitchCtrl.InitialStatus, out sv);
                ((StateVarsSwitch)sv).Data = (byte)CS3D.StatusSrvModes.Solid;
                Generic_SoloSwArray[ctr].ColourStatusMode = false;
                Generic_SoloSwArray[ctr].SetOffOnColours(SwitchColours.Solo1IsoGrey, SwitchColours.SwitchOffColour);
            }


            // Must run before the fader loop, which calibrates each fader from
            // FaderTableArray[ctr].
            CreateFaderTables();


            for (ushort ctr = 0; ctr < Generic_FaderArray.Length; ctr++)
            {
                // Faders take MasterFaderNames[8..11] and are given their slot index and this
                // object.
                Generic_FaderArray[ctr] = FaderObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, MasterFaderNames[ctr + 8], ctr, this);
                // Each fader is calibrated from its own table's Table_10dBs data.
                Generic_FaderArray[ctr].CalibrateFader(FaderTableArray[ctr].Table_10dBs, 0);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(Generic_FaderArray[ctr].Handle, Generic_FaderArray[ctr]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(Generic_FaderArray[ctr].Name, Generic_FaderArray[ctr]);
                // The fader driver is registered under key 2, the key the BLANK case of
                // CreateMasterFaderAssigmentSet uses to fetch it from DriverObjMap.
                var dA = new FaderDrv(dm, 3, ctr);
                Generic_FaderArray[ctr].AddDriverFunction(2, dA);
            }

            //user option switches
            for (var ctr = 0; ctr < UserSw_Array.Length; ctr++)
            {
                // User buttons take MuteControllerNames starting at index 2. addHardwareEventsIn
                // maps the MuteGroupOptions hardware events to these same names, and
                // UserButtonAssignments looks them up by name.
                UserSw_Array[ctr] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, MuteControllerNames[ctr + 2]);
                UserSw_Array[ctr].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.FlashingGreen);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(UserSw_Array[ctr].Handle, UserSw_Array[ctr]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(UserSw_Array[ctr].Name, UserSw_Array[ctr]);

            }

            //user option user labels User1 ..8
            for (var ctr = 0; ctr < UserSw_Array.Length; ctr++)
            {
                // Each OLED wraps display ctr of MasterfaderOledDisplay and is named
                // MasterFaderNames[12 + ctr]. OledArray[4 + k] therefore carries
                // MasterFaderNames[16 + k], the name UserButtonAssignments targets for label
                // display k.
                OledArray[ctr] = ColourOled96_96Obj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, MasterFaderNames[ctr + 12],
                    ref ((MainSurfaceDm)dm).MasterfaderOledDisplay.getDisplay(ctr));
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(OledArray[ctr].Handle, OledArray[ctr]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(OledArray[ctr].Name, OledArray[ctr]);

                // The Init state variable selects the screen layout: fader assignment for the
                // first four displays and user option assignment for the rest.
                var Sv1 = OledArray[ctr].getSV((ushort)OLedSvIds.Init);
                var tempof = new OLEDDrv(dm, 3, ctr, "MasterFader");
                OledArray[ctr].AddDriverFunction(1, tempof);
                // Fader displays register the area, follower, switch, user data and fader data
                // text fields. CreateMasterFaderAssigmentSet and ProcessFaderValues write to these
                // fields.
                if (ctr < 4)
                {
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.AreaTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.FollowerTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.SwitchTxt, null);
                    ((StateVarsSwitch)Sv1).Data = (byte)Language.OLEDConstants.MFaderAssignment;
                    OledArray[ctr].updateTextColours((ushort)OLedSvIds.FollowerTxt, (byte)Language.OLEDConstants.Empty);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.UserDataTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.FaderDataTxt, null);
                }
                else
                {
                    // User label displays register mode and pointer text for the two buttons they
                    // label, plus the inter and assign data fields.
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.ModeTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.PointerTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.InterTxt, null);
                    OledArray[ctr].WindObjMap.Add(OLedSvIds.AssignDataTxt, null);
                    ((StateVarsSwitch)Sv1).Data = (byte)Language.OLEDConstants.UOAssignment;
                    OledArray[ctr].updateTextColours((ushort)OLedSvIds.InterTxt, (byte)Language.OLEDConstants.Green);
                }
            }

            // Fills FaderAss from the active layer file or from defaults. No assignment set exists
            // yet at this point.
            ActiveLayerStart();

            // Sixteen user option state variables, one per button per bank.
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup1, UserBtn1Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup2, UserBtn2Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup3, UserBtn3Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup4, UserBtn4Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup5, UserBtn5Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup6, UserBtn6Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup7, UserBtn7Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup8, UserBtn8Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup9, UserBtn9Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup10, UserBtn10Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup11, UserBtn11Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup12, UserBtn12Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup13, UserBtn13Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup14, UserBtn14Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup15, UserBtn15Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserOption_MuteGroup16, UserBtn16Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.ButtonFlip_UserButton, ButtonFlipSv);

            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectPressed1, SelectPressed1_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectPressed2, SelectPressed2_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectPressed3, SelectPressed3_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectPressed4, SelectPressed4_SV);

            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectStatus1, SelectStatus1_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectStatus2, SelectStatus2_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectStatus3, SelectStatus3_SV);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.SelectStatus4, SelectStatus4_SV);

            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.UserLayer_Activate, ActivateSv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.RemoteLayer_Activate, RemoteActivateSv);

            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.InputChannel_ModeChange1, Mode1Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.InputChannel_ModeChange2, Mode2Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.InputChannel_ModeChange3, Mode3Sv);
            SvMap.Add((MasterLayerCtrl)MasterLayerCtrl.InputChannel_ModeChange4, Mode4Sv);

            // SelectList order must match slot order because SelectFunction and UpdateSelects
            // index it by slot.
            SelectList.Add(SelectStatus1_SV);
            SelectList.Add(SelectStatus2_SV);
            SelectList.Add(SelectStatus3_SV);
            SelectList.Add(SelectStatus4_SV);


            // All sixteen user option IDs share one handler, which derives the button index from
            // the SvID.
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup9), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup10), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup11), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup12), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup13), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup14), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup15), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup16), UserOption_UpdateMuteGroupOptions);

            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup1), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup2), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup3), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup4), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup5), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup6), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup7), UserOption_UpdateMuteGroupOptions);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup8), UserOption_UpdateMuteGroupOptions);


            // A change of bank reapplies the options of the bank that is now visible.
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.ButtonFlip_UserButton), ButtonFlip_Update);

            // The four select IDs share SelectFunction, which derives the slot from the SvID.
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.SelectPressed1), SelectFunction);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.SelectPressed2), SelectFunction);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.SelectPressed3), SelectFunction);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.SelectPressed4), SelectFunction);

            // Only the local activation has a handler; RemoteLayer_Activate is outbound only.
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.UserLayer_Activate), ActivateLayerFunction);

            // The four mode IDs share CheckModeChange, which derives the slot from the SvID.
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange1), CheckModeChange);

            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange2), CheckModeChange);

            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange3), CheckModeChange);
            SvFunctionMap.Add((ushort)(StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange4), CheckModeChange);


            // Each LayerAct ID gets a state variable and UserLayerActivateFunction as handler. The
            // IDs are LayerAct1 plus the button index, matching the subscription
            // UserButtonAssignments makes for layer buttons.
            for (var ctr = 0; ctr < MaxMuteGrps; ctr++)
            {
                LayerActivates[ctr] = new StateVarsString("", false, false);
                SvMap.Add((MasterLayerCtrl)((int)StateVariableIDs.MasterLayerCtrl.LayerAct1 + ctr), LayerActivates[ctr]);
                SvFunctionMap.Add((ushort)((int)StateVariableIDs.MasterLayerCtrl.LayerAct1 + ctr), UserLayerActivateFunction);
            }

            // GoTo IDs get state variables only. The Scene option in UserButtonAssignments writes
            // to them.
            for (var ctr = 0; ctr < MaxUserButtons; ctr++)
            {
                GoToSvs[ctr] = new StateVarsSwitch(0, false, false);
                SvMap.Add((MasterLayerCtrl)((int)StateVariableIDs.MasterLayerCtrl.GoTo1 + ctr), GoToSvs[ctr]);
            }

            //Add Fader and Switch Drivers

            var dD = new SwitchDrv(dm, MasterSwitchRef.MasterFaderOn1);
            // Each switch gets a SwitchDrv for its MasterSwitchRef under driver key 2.
            Generic_OnSWArray[0].AddDriverFunction(2, dD);
            dD = new SwitchDrv(dm, MasterSwitchRef.MasterFaderOn2);
            Generic_OnSWArray[1].AddDriverFunction(2, dD);
            dD = new SwitchDrv(dm, MasterSwitchRef.MasterFaderOn3);
            Generic_OnSWArray[2].AddDriverFunction(2, dD);
            dD = new SwitchDrv(dm, MasterSwitchRef.MasterFaderOn4);
            Generic_OnSWArray[3].AddDriverFunction(2, dD);
            var dt = new SwitchDrv(dm, MasterSwitchRef.MasterFaderSolo1);
            Generic_SoloSwArray[0].AddDriverFunction(2, dt);
            dt = new SwitchDrv(dm, MasterSwitchRef.MasterFaderSolo2);
            Generic_SoloSwArray[1].AddDriverFunction(2, dt);
            dt = new SwitchDrv(dm, MasterSwitchRef.MasterFaderSolo3);
            Generic_SoloSwArray[2].AddDriverFunction(2, dt);
            dt = new SwitchDrv(dm, MasterSwitchRef.MasterFaderSolo4);
            Generic_SoloSwArray[3].AddDriverFunction(2, dt);

            var dt1 = new SwitchDrv(dm, MasterSwitchRef.User_1);
            UserSw_Array[0].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_2);
            UserSw_Array[1].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_3);
            UserSw_Array[2].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_4);
            UserSw_Array[3].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_5);
            UserSw_Array[4].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_6);
            UserSw_Array[5].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_7);
            UserSw_Array[6].AddDriverFunction(2, dt1);
            dt1 = new SwitchDrv(dm, MasterSwitchRef.User_8);
            UserSw_Array[7].AddDriverFunction(2, dt1);

            // The status of each switch is mirrored to a button in the debug window.
            Generic_OnSWArray[0].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMOnSw1);
            Generic_OnSWArray[1].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMOnSw2);
            Generic_OnSWArray[2].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMOnSw3);
            Generic_OnSWArray[3].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMOnSw4);

            Generic_SoloSwArray[0].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMSoloSw1);
            Generic_SoloSwArray[1].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMSoloSw2);
            Generic_SoloSwArray[2].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMSoloSw3);
            Generic_SoloSwArray[3].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.CMSoloSw4);

            UserSw_Array[0].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn1);
            UserSw_Array[1].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn2);
            UserSw_Array[2].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn3);
            UserSw_Array[3].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn4);
            UserSw_Array[4].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn5);
            UserSw_Array[5].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn6);
            UserSw_Array[6].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn7);
            UserSw_Array[7].WindObjMap.Add((ushort)StateVariableIDs.SwitchSvIds.Status, ((MainSurfaceDm)dm).MyDebugWindows.Userbtn8);

            // Gives every registered state variable this object as Parent. It runs last so every
            // entry added above is covered.
            foreach (var Sv1 in SvMap)
            {
                var Sv = Sv1.Value;
                Sv.Parent = this;
            }
        }

        /// <summary>
        /// Loads the four master fader calibration tables from FaderCal_MiddleBay.xml, or writes a
        /// default file when that file does not exist. The tables begin as fresh faderDataTable
        /// instances, so on any failure the tables not yet read keep those defaults.
        /// </summary>
        private void CreateFaderTables()
        {
            for (var ctr = 0; ctr < 4; ctr++)
            {
                FaderTableArray[ctr] = new faderDataTable();
            }

            // Path.Combine returns its second argument when that argument is rooted, so path1 is
            // the fixed Galritra folder whatever the system drive.
            var root = (new DirectoryInfo(System.Environment.SystemDirectory)).Root; 
            var path1 = Path.Combine(root.Name, @"C:\Galritra\");

            // The file name carries the bay name MiddleBay.
            string path2 = string.Format(@"{0}\FaderCal_{1}.xml", path1, "MiddleBay");

            try
            {
                // Comments and whitespace are skipped so the reader moves straight from element to
                // element in the TableEntry loop below.
                var settings = new XmlReaderSettings();
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;

                Xmlreader = XmlReader.Create(path2, settings);

                var faderCount = 0;
                var entryCount = 0;

                // Any element named Fader_01 to Fader_16 starts the next table in order.
                // faderCount counts tables rather than using the number in the name, so the first
                // Fader element fills table 0 whatever its number.
                while (Xmlreader.Read())
                {
                    switch (Xmlreader.NodeType)
                    {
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
                                    entryCount = 0;
                                    FaderTableArray[faderCount] = new faderDataTable();
                                    // Moves onto the first TableEntry start element.
                                    Xmlreader.Read(); // start element for TableEntry

                                    // Each pass reads one entry. Read steps to the Bits element,
                                    // and the two ReadElementContentAsFloat calls read Bits and
                                    // then Gain, leaving the reader on the TableEntry end tag. The
                                    // final Read moves to the next TableEntry or to the Fader end
                                    // tag, which ends the loop.
                                    while (Xmlreader.Name == "TableEntry")  // loop until end of this table
                                    {
                                        Xmlreader.Read();
                                        // Values are read in document order, so Bits must come
                                        // before Gain in each entry.
                                        var Bits = Xmlreader.ReadElementContentAsFloat();
                                        var Gain = Xmlreader.ReadElementContentAsFloat();
                                        // entryCount restarts at 0 for each Fader element, so
                                        // entry 0 of every table is the first TableEntry under it.
                                        FaderTableArray[faderCount].setData(entryCount, Bits, Gain);
                                        entryCount++;
                                        Xmlreader.Read(); // End Element for TableEntry;
                                    }

                                    // A fifth Fader element would index past the four tables; the
                                    // resulting exception reaches the general handler below and is
                                    // logged.
                                    faderCount++;
                                    break;
                                default:
                                    break;
                            }

                            break;
                        case XmlNodeType.XmlDeclaration:
                            break;

                        case XmlNodeType.EndElement:
                            break;
                    }
                }

                Xmlreader.Close();
            }
            catch (FileNotFoundException)
            {
                // A missing file is replaced by one holding four default tables, one element per
                // LayerFaderNames[0..3]. Each table has TableEntry elements carrying Bits and Gain
                // in the layout the reader expects.
                var settings = new XmlWriterSettings();
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;

                Xmlwriter = XmlWriter.Create(path2, settings);

                Xmlwriter.WriteStartElement("FaderCalTable");
                for (var ctr = 0; ctr < 4; ctr++)
                {
                    // The tables in memory stay at their defaults, so the calibration used in this
                    // run matches what is written.
                    FaderTableArray[ctr] = new faderDataTable();
                    Xmlwriter.WriteStartElement(LayerFaderNames[ctr]);
                    // Entries are taken from table 0's Table_10dBs for every fader. All four
                    // tables are fresh defaults at this point, so the written tables are
                    // identical.
                    for (var tabex = 0; tabex < FaderTableArray[0].getTableSize(); tabex++)
                    {
                        Xmlwriter.WriteStartElement("TableEntry");
                        Xmlwriter.WriteElementString("Bits", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[tabex, 0]));
                        Xmlwriter.WriteElementString("Gain", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[tabex, 1]));
                        Xmlwriter.WriteEndElement(); // TableEntry
                    }

                    Xmlwriter.WriteEndElement(); // LayerFaderNames[ctr]
                }

                Xmlwriter.WriteEndElement(); // FaderCalTable
                Xmlwriter.WriteEndDocument();
                Xmlwriter.Flush();
                Xmlwriter.Close();
            }
            catch (Exception Ex)
            {
                // Other failures, such as a missing folder or malformed XML, are logged as
                // critical, and the tables already set keep their values.
                Logger.Write(String.Format("Exception {0}", Ex), LorroFen.EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
        }

        /// <summary>
        /// Receives driver data. Only the SwitchDriver type is acted on: when the fader dB display
        /// option is on, Data is stored as the pending dB value for the slot given by Index, which
        /// must be 0 to 3.
        /// </summary>
        public override void HardwareCallback(int Type, int Index, float Data)
        {
            switch (Type)
            {
                case (int)DriverObj.HardwareInterfaceTypeEnum.APIConnections: // Switch
                    break;
                case (int)DriverObj.HardwareInterfaceTypeEnum.SwitchDriver: // Fader
                    // With the option off, values are dropped here and MeterData_Function sets the
                    // 10000 sentinel instead.
                    if (((MainSurfaceDm) MyDeviceManager).UserOption_FaderDisplaySv.Data == 1)
                    {
                        NewFaderdBsValues[Index] = Data;
                    }

                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates each fader display's dB text, but only for slots whose pending value differs
        /// from the one last shown.
        /// </summary>
        public void ProcessFaderValues()
        {
            for (var ctr = 0; ctr < 4; ctr++)
            {
                if (NewFaderdBsValues[ctr] != CurrentFaderdBsValues[ctr])
                {
                    CurrentFaderdBsValues[ctr] = NewFaderdBsValues[ctr];
                    // 10000 is the sentinel MeterData_Function sets when the display option is
                    // off, and it clears the text.
                    if (CurrentFaderdBsValues[ctr] == 10000.0f)
                    {
                        OledArray[ctr].updateTextData((ushort)OLedSvIds.FaderDataTxt, "");
                    }
                    else if (CurrentFaderdBsValues[ctr] < -70.0)
                    {
                        // Anything below -70 is shown as infinite attenuation rather than as a
                        // number.
                        OledArray[ctr].updateTextData((ushort)OLedSvIds.FaderDataTxt, "∞ dBs");
                    }
                    else
                    {
                        // Otherwise the value is shown with one decimal place, so -12.34 appears
                        // as "-12.3dBs".
                        OledArray[ctr].updateTextData((ushort)OLedSvIds.FaderDataTxt, String.Format("{0:0.0}dBs", CurrentFaderdBsValues[ctr]));
                    }
                }
            }
        }

        /// <summary>
        /// Clears every display, both fader and user label displays.
        /// </summary>
        public void InitOleds()
        {
            for (var ctr = 0; ctr < UserSw_Array.Length; ctr++)
            {
                OledArray[ctr].ClearScreen();
            }
        }

        /// <summary>
        /// Registers the pairs of hardware event ID and object name for the master fader on
        /// switches, solo switches and faders, and for the eight user buttons.
        /// </summary>
        public void addHardwareEventsIn()
        {
            var h = ((MainSurfaceDm)MyDeviceManager).HardwareEventMap;
            h.Add(HardwareEventIds.Hardware_MasterFaderOn1, "MasterFader1_On");
            h.Add(HardwareEventIds.Hardware_MasterFaderOn2, "MasterFader2_On");
            h.Add(HardwareEventIds.Hardware_MasterFaderOn3, "MasterFader3_On");
            h.Add(HardwareEventIds.Hardware_MasterFaderOn4, "MasterFader4_On");
            h.Add(HardwareEventIds.Hardware_MasterFaderSolo1, "MasterFader1_Solo");
            h.Add(HardwareEventIds.Hardware_MasterFaderSolo2, "MasterFader2_Solo");
            h.Add(HardwareEventIds.Hardware_MasterFaderSolo3, "MasterFader3_Solo");
            h.Add(HardwareEventIds.Hardware_MasterFaderSolo4, "MasterFader4_Solo");
            h.Add(HardwareEventIds.Hardware_MasterFader1, "MasterFader1");
            h.Add(HardwareEventIds.Hardware_MasterFader2, "MasterFader2");
            h.Add(HardwareEventIds.Hardware_MasterFader3, "MasterFader3");
            h.Add(HardwareEventIds.Hardware_MasterFader4, "MasterFader4");
            // The user buttons map to MuteControllerNames[2..9], the names the constructor gave to
            // UserSw_Array.
            h.Add(HardwareEventIds.MuteGroupOptions1, MuteControllerNames[2]);
            h.Add(HardwareEventIds.MuteGroupOptions2, MuteControllerNames[3]);
            h.Add(HardwareEventIds.MuteGroupOptions3, MuteControllerNames[4]);
            h.Add(HardwareEventIds.MuteGroupOptions4, MuteControllerNames[5]);
            h.Add(HardwareEventIds.MuteGroupOptions5, MuteControllerNames[6]);
            h.Add(HardwareEventIds.MuteGroupOptions6, MuteControllerNames[7]);
            h.Add(HardwareEventIds.MuteGroupOptions7, MuteControllerNames[8]);
            h.Add(HardwareEventIds.MuteGroupOptions8, MuteControllerNames[9]);
        }

        /// <summary>
        /// Once the audio rack runs, creates both button assignment sets and links the rack's
        /// central meter state variables to this object's MasterLayerCtrl state variables, then
        /// activates the set. Calling it again replaces both sets with new ones.
        /// </summary>
        public void AudioRackRunnin()
        {
            ButtonAssignment = new AssignmentSet("Button Assignments", MyDeviceManager);
            // Left empty here. UserButtonAssignments fills it and activates its entries per
            // button.
            ButtonSurfaceAssignment = new AssignmentSet("Button Surface Assignments", MyDeviceManager);
            // The rack's MuteGrpSelPressed1..8 are linked to user options 9 to 16, and
            // MuteGroupOptions1..8 below to options 1 to 8.
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed1, (ushort) MasterLayerCtrl.UserOption_MuteGroup9, (ushort) MasterLayerCtrl.UserOption_MuteGroup9);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed2, (ushort) MasterLayerCtrl.UserOption_MuteGroup10, (ushort) MasterLayerCtrl.UserOption_MuteGroup10);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed3, (ushort) MasterLayerCtrl.UserOption_MuteGroup11, (ushort) MasterLayerCtrl.UserOption_MuteGroup11);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed4, (ushort) MasterLayerCtrl.UserOption_MuteGroup12, (ushort) MasterLayerCtrl.UserOption_MuteGroup12);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed5, (ushort) MasterLayerCtrl.UserOption_MuteGroup13, (ushort) MasterLayerCtrl.UserOption_MuteGroup13);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed6, (ushort) MasterLayerCtrl.UserOption_MuteGroup14, (ushort) MasterLayerCtrl.UserOption_MuteGroup14);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed7, (ushort) MasterLayerCtrl.UserOption_MuteGroup15, (ushort) MasterLayerCtrl.UserOption_MuteGroup15);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGrpSelPressed8, (ushort) MasterLayerCtrl.UserOption_MuteGroup16, (ushort) MasterLayerCtrl.UserOption_MuteGroup16);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions1, (ushort) MasterLayerCtrl.UserOption_MuteGroup1, (ushort) MasterLayerCtrl.UserOption_MuteGroup1);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions2, (ushort) MasterLayerCtrl.UserOption_MuteGroup2, (ushort) MasterLayerCtrl.UserOption_MuteGroup2);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions3, (ushort) MasterLayerCtrl.UserOption_MuteGroup3, (ushort) MasterLayerCtrl.UserOption_MuteGroup3);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions4, (ushort) MasterLayerCtrl.UserOption_MuteGroup4, (ushort) MasterLayerCtrl.UserOption_MuteGroup4);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions5, (ushort) MasterLayerCtrl.UserOption_MuteGroup5, (ushort) MasterLayerCtrl.UserOption_MuteGroup5);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions6, (ushort) MasterLayerCtrl.UserOption_MuteGroup6, (ushort) MasterLayerCtrl.UserOption_MuteGroup6);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions7, (ushort) MasterLayerCtrl.UserOption_MuteGroup7, (ushort) MasterLayerCtrl.UserOption_MuteGroup7);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupOptions8, (ushort) MasterLayerCtrl.UserOption_MuteGroup8, (ushort) MasterLayerCtrl.UserOption_MuteGroup8);


            // Mute presses from the rack are linked to SelectPressed, which runs SelectFunction
            // for that slot.
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MutePressed1, (ushort) MasterLayerCtrl.SelectPressed1, (ushort) MasterLayerCtrl.SelectPressed1);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MutePressed2, (ushort) MasterLayerCtrl.SelectPressed2, (ushort) MasterLayerCtrl.SelectPressed2);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MutePressed3, (ushort) MasterLayerCtrl.SelectPressed3, (ushort) MasterLayerCtrl.SelectPressed3);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MutePressed4, (ushort) MasterLayerCtrl.SelectPressed4, (ushort) MasterLayerCtrl.SelectPressed4);

            // The rack's mute group assign state is linked to each slot's select status.
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupAssigns1, (ushort) MasterLayerCtrl.SelectStatus1, (ushort) MasterLayerCtrl.SelectStatus1);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupAssigns2, (ushort) MasterLayerCtrl.SelectStatus2, (ushort) MasterLayerCtrl.SelectStatus2);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupAssigns3, (ushort) MasterLayerCtrl.SelectStatus3, (ushort) MasterLayerCtrl.SelectStatus3);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.MuteGroupAssigns4, (ushort) MasterLayerCtrl.SelectStatus4, (ushort) MasterLayerCtrl.SelectStatus4);

            // Layer activation from the rack is linked to UserLayer_Activate, which runs
            // ActivateLayerFunction; the flip button is linked to ButtonFlip_Update.
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.LayerActivate, (ushort) MasterLayerCtrl.UserLayer_Activate, (ushort) MasterLayerCtrl.UserLayer_Activate);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.RemoteLayerActivate, (ushort) MasterLayerCtrl.RemoteLayer_Activate, (ushort) MasterLayerCtrl.RemoteLayer_Activate);
            ButtonAssignment.AddAssignment(Name, "AudioRack", (ushort) StateVariableIDs.CentralMeter.AdvanceFlipControlBtn, (ushort) MasterLayerCtrl.ButtonFlip_UserButton, (ushort) MasterLayerCtrl.ButtonFlip_UserButton);

            // Each user control object is linked to its GoTo state variable. GoTo1 + ctr matches
            // the numbering used when the constructor registered those variables.
            for (var ctr = 0; ctr < MaxUserButtons; ctr++)
            {
                var temp = ctr + (ushort)StateVariableIDs.MasterLayerCtrl.GoTo1;
                ButtonAssignment.AddandActivateAssignment(Name, UserControlObjNames[ctr], (ushort)StateVariableIDs.ModeCtrl.StartModeCtrlSvGroups, (ushort)temp, (ushort)temp);
            }

            // Activates the links added with AddAssignment; the GoTo links were activated as they
            // were added.
            ButtonAssignment.ActivateSet();
        }


        /// <summary>
        /// Rebuilds the assignment set for slot Set (0 to 3) from FaderAss[Set]. The set is created
        /// or cleared, links are added per layer type between the slot's surface objects and its
        /// audio channel, displays and switch colours are set up, and the set is activated. The
        /// objects are MasterFaderNames[Set] for the on switch, Set + 4 for solo, Set + 8 for the
        /// fader and Set + 12 for the OLED; for slot 2 that is names 2, 6, 10 and 14.
        /// </summary>
        public void CreateMasterFaderAssigmentSet(int Set)
        {
            // An existing set is deactivated before it is cleared, so its old links are dropped
            // before the new ones are added.
            if (FaderSet[Set] == null)
            {
                FaderSet[Set] = new AssignmentSet(" Master Fader Assignments", MyDeviceManager);
            }
            else
            {
                FaderSet[Set].DeActivateSet();
                FaderSet[Set].ClearSet();
            }

            var AssNumber = FaderAss[Set].AssignmentNumber;

            // Repeats the no-mix downgrade on the stored assignment. A MONITOR slot not named
            // Phones is handled as BLANK below and keeps that Type afterwards.
            if (MaxMixChannels == 0)
            {
                if (FaderAss[Set].Type == MasterFaderAssignment.LayerType.MONITOR)
                {
                    if (!(FaderAss[Set].AssignmentName.Contains("Phones")))
                    {
                        FaderAss[Set].Type = MasterFaderAssignment.LayerType.BLANK;
                    }
                }
            }

            switch (FaderAss[Set].Type)
            {
                // Input slots link the full strip, the monitor-side controls on the solo switch,
                // the OLED, and the channel's mode back to this object.
                case MasterFaderAssignment.LayerType.INPUT:
                    // The fader touch link is the one made with eSubscribe and eNotifyOnConnect;
                    // the other links use the default arguments.
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                        (ushort)StateVariableIDs.InputFader.FaderValue, eConnectionControlCodes.eSubscribe, eEventMode.eNotifyOnConnect);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                        (ushort)StateVariableIDs.ModeCtrl.PFLState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[3], (ushort)StateVariableIDs.ModeCtrl.SelectState,
                        (ushort)StateVariableIDs.ModeCtrl.SelectState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[4], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[5], (ushort)StateVariableIDs.ModeCtrl.MuteState,
                        (ushort)StateVariableIDs.ModeCtrl.MuteState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[6], (ushort)StateVariableIDs.SwitchCtrl.Illumination,
                        (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[7], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[8], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                        (ushort)StateVariableIDs.ModeCtrl.PFLState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[9], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[10], (ushort)StateVariableIDs.SwitchCtrl.StatusSrv,
                        (ushort)StateVariableIDs.SwitchCtrl.StatusSrv);
                    // Entry 12 links the channel's display mode to the OLED, and entry 11 below
                    // links its fader value.
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[12], (ushort)StateVariableIDs.DisplayCtrl.Mode,
                        (ushort)StateVariableIDs.DisplayCtrl.Mode);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[11], (ushort)StateVariableIDs.InputFader.FaderValue,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    // The same entry 12 is linked to this object's InputChannel_ModeChange state
                    // variable for the slot. This is how a channel mode change reaches
                    // CheckModeChange.
                    FaderSet[Set].AddAssignment(Name, FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[12], (ushort)((ushort)StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange1 + Set),
                        (ushort)((ushort)StateVariableIDs.MasterLayerCtrl.InputChannel_ModeChange1 + Set));
                    // Marks the rebuild so CheckModeChange skips the next mode update for this
                    // slot.
                    LayerJustActivated[Set] = true;

                    break;
                // Output slots link the same strip and monitor-side controls as inputs, but the
                // OLED links go to the audio device rather than to the channel.
                case MasterFaderAssignment.LayerType.OUTPUT:
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                        (ushort)StateVariableIDs.ModeCtrl.PFLState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[3], (ushort)StateVariableIDs.ModeCtrl.SelectState,
                        (ushort)StateVariableIDs.ModeCtrl.SelectState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[4], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[5], (ushort)StateVariableIDs.ModeCtrl.MuteState,
                        (ushort)StateVariableIDs.ModeCtrl.MuteState);

                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[6], (ushort)StateVariableIDs.SwitchCtrl.Illumination,
                        (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[7], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[8], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                        (ushort)StateVariableIDs.ModeCtrl.PFLState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[9], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[10], (ushort)StateVariableIDs.SwitchCtrl.StatusSrv,
                        (ushort)StateVariableIDs.SwitchCtrl.StatusSrv);
                    // Entry 12 carries the switch text and entry 11 the fader value, both from
                    // Globals.STR_AudioDeviceName.
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName,
                        FaderAss[Set].ConnectionIds[12], (ushort)OLedSvIds.SwitchTxt,
                        (ushort)OLedSvIds.SwitchTxt);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName,
                        FaderAss[Set].ConnectionIds[11], (ushort)StateVariableIDs.InputFader.FaderValue,
                        (ushort)StateVariableIDs.InputFader.FaderValue);

                    break;
                // VCA slots have no PFL, select or display mode links; instead the OLED follower
                // text is coloured from the VCA tables.
                case MasterFaderAssignment.LayerType.VCA:
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[4], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[5], (ushort)StateVariableIDs.ModeCtrl.MuteState,
                        (ushort)StateVariableIDs.ModeCtrl.MuteState);

                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[6], (ushort)StateVariableIDs.SwitchCtrl.Illumination,
                        (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[7], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                        (ushort)StateVariableIDs.ModeCtrl.SoloState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[8], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                        (ushort)StateVariableIDs.ModeCtrl.PFLState);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[9], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[10], (ushort)StateVariableIDs.SwitchCtrl.StatusSrv,
                        (ushort)StateVariableIDs.SwitchCtrl.StatusSrv);
                    // AssignmentNumber is 1-based here, so VCA 3 takes colour entry 2. The user
                    // option picks between the coloured and the plain tables.
                    if (((MainSurfaceDm)MyDeviceManager).UserOption_VCAColour == 1)
                        OledArray[Set].updateVCATextColours((ushort)OLedSvIds.FollowerTxt,
                            (byte)Language.OLEDConstants.Yellow, VCAColour[FaderAss[Set].AssignmentNumber - 1],
                            VCATextColour[FaderAss[Set].AssignmentNumber - 1], System.Windows.Media.Brushes.Black);
                    else
                        OledArray[Set].updateVCATextColours((ushort)OLedSvIds.FollowerTxt,
                            (byte)Language.OLEDConstants.Yellow, VCANoColour[FaderAss[Set].AssignmentNumber - 1],
                            VCATextNoColour[FaderAss[Set].AssignmentNumber - 1],
                            System.Windows.Media.Brushes.Black);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], FaderAss[Set].AudioChannelName,
                        FaderAss[Set].ConnectionIds[11], (ushort)StateVariableIDs.InputFader.FaderValue,
                        (ushort)StateVariableIDs.InputFader.FaderValue);

                    break;
                // Monitor slots are split by name. The four named targets get a reduced link set
                // and a green area label, and other names are handled like outputs.
                case MasterFaderAssignment.LayerType.MONITOR:
                    switch (FaderAss[Set].AssignmentName)
                    {
                        // Phones links the fader, the on switch's lit and solo state, and the solo
                        // switch's solo state; the area text shows the assignment name.
                        case "Phones":
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                                (ushort)StateVariableIDs.InputFader.FaderValue);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                (ushort)StateVariableIDs.InputFader.FaderValue);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                (ushort)StateVariableIDs.ModeCtrl.SoloState);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[3], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                (ushort)StateVariableIDs.ModeCtrl.SoloState);
                            //Set up Display Only
                            OledArray[Set].updateTextColours((ushort)OLedSvIds.FollowerTxt,
                                (byte)Language.OLEDConstants.Green);
                            OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, FaderAss[Set].AssignmentName);
                            OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.AreaTxt);

                            break;
                        case "LCR":
                        case "Wedge":
                        case "Monitor LR":

                            // With mix channels, these targets are wired like Phones and the area
                            // text shows the target name.
                            if (MaxMixChannels != 0)
                            {
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                                    (ushort)StateVariableIDs.InputFader.FaderValue);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                    (ushort)StateVariableIDs.InputFader.FaderValue);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                    (ushort)StateVariableIDs.ModeCtrl.SoloState);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[3], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                    (ushort)StateVariableIDs.ModeCtrl.SoloState);
                                //Set up Display Only
                                OledArray[Set].updateTextColours((ushort)OLedSvIds.FollowerTxt,
                                    (byte)Language.OLEDConstants.Green);
                                OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, FaderAss[Set].AssignmentName);
                                OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.AreaTxt);
                                break;
                            }

                            // MaxMix =0 all other layers blank
                            Generic_OnSWArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                            Generic_SoloSwArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                            Generic_OnSWArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                            Generic_SoloSwArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                            Generic_OnSWArray[Set].updateSwitchStatus(Switch_OFF);
                            Generic_SoloSwArray[Set].updateSwitchStatus(Switch_OFF);
                            // Without mix channels the slot behaves as blank. Both switches are
                            // turned off, the fader touch link passes 65535 instead of FaderTouch,
                            // and the area text is a single space.
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[0], (ushort)65535, (ushort)StateVariableIDs.InputFader.FaderValue);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                (ushort)StateVariableIDs.InputFader.FaderValue);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                (ushort)StateVariableIDs.InputFader.FaderValue);

                            //Set up Empty area, no connections
                            OledArray[Set].updateTextColours((ushort)OLedSvIds.FollowerTxt,
                                (byte)Language.OLEDConstants.Empty);
                            OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, " ");
                            OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.FollowerTxt);
                            break;

                        default:
                            // MonOutNot decides whether a slot is blanked when there are no mix
                            // channels. It stays true for names without "Phones"; for Phones
                            // outputs it is true only when AssignmentNumber is below 3, so "Phones
                            // L" with number 5 is wired in full.
                            var MonOutNot = true;
                            if (MaxMixChannels == 0) //Maxmix = 0
                            {
                                if (FaderAss[Set].AssignmentName.Contains("Phones"))
                                {
                                    MonOutNot = (FaderAss[Set].AssignmentNumber < 3);
                                }

                                if (MonOutNot)
                                {
                                    Generic_OnSWArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                                    Generic_SoloSwArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                                    Generic_OnSWArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                                    Generic_SoloSwArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                                    Generic_OnSWArray[Set].updateSwitchStatus(Switch_OFF);
                                    Generic_SoloSwArray[Set].updateSwitchStatus(Switch_OFF);
                                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                                       FaderAss[Set].ConnectionIds[0], (ushort)65535, (ushort)StateVariableIDs.InputFader.FaderValue);
                                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                        FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                        (ushort)StateVariableIDs.InputFader.FaderValue);
                                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                        FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                        (ushort)StateVariableIDs.InputFader.FaderValue);
                                    //Set up Empty area, no connections
                                    OledArray[Set].updateTextColours((ushort)OLedSvIds.FollowerTxt,
                                        (byte)Language.OLEDConstants.Empty);
                                    OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, " ");
                                    OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.FollowerTxt);
                                    break;
                                }
                            }

                            // The full strip link set, as for outputs.
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                                (ushort)StateVariableIDs.InputFader.FaderValue);

                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[1], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                (ushort)StateVariableIDs.InputFader.FaderValue);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[2], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                                (ushort)StateVariableIDs.ModeCtrl.PFLState);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[3], (ushort)StateVariableIDs.ModeCtrl.SelectState,
                                (ushort)StateVariableIDs.ModeCtrl.SelectState);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[4], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                (ushort)StateVariableIDs.ModeCtrl.SoloState);
                            FaderSet[Set].AddAssignment(MasterFaderNames[Set], FaderAss[Set].AudioChannelName,
                                FaderAss[Set].ConnectionIds[5], (ushort)StateVariableIDs.ModeCtrl.MuteState,
                                (ushort)StateVariableIDs.ModeCtrl.MuteState);
                            // Only outputs within the mix range get the monitor-side controls and
                            // the OLED fader value. Others get a single solo link on the solo
                            // switch and the name in the area text.
                            if (FaderAss[Set].AssignmentNumber < MaxMixChannels)
                            {
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[6], (ushort)StateVariableIDs.SwitchCtrl.Illumination,
                                    (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[7], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                    (ushort)StateVariableIDs.ModeCtrl.SoloState);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[8], (ushort)StateVariableIDs.ModeCtrl.PFLState,
                                    (ushort)StateVariableIDs.ModeCtrl.PFLState);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[9], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                                    (ushort)StateVariableIDs.SwitchCtrl.ButtonLit);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[10], (ushort)StateVariableIDs.SwitchCtrl.StatusSrv,
                                    (ushort)StateVariableIDs.SwitchCtrl.StatusSrv);

                                OledArray[Set].updateTextColours((ushort)OLedSvIds.SwitchTxt,
                                    (byte)Language.OLEDConstants.Yellow);
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 12], Globals.STR_AudioDeviceName,
                                    FaderAss[Set].ConnectionIds[11],
                                (ushort)StateVariableIDs.InputFader.FaderValue,
                                (ushort)StateVariableIDs.InputFader.FaderValue);
                                OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.SwitchTxt);
                            }
                            else
                            {
                                FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], FaderAss[Set].AudioChannelName,
                                    FaderAss[Set].ConnectionIds[6], (ushort)StateVariableIDs.ModeCtrl.SoloState,
                                    (ushort)StateVariableIDs.ModeCtrl.SoloState);
                                //switches off
                                OledArray[Set].updateTextColours((ushort)OLedSvIds.SwitchTxt,
                                    (byte)Language.OLEDConstants.Yellow);
                                OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, FaderAss[Set].AssignmentName);
                                OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.SwitchTxt);
                            }

                            break;
                    }

                    break;
                // Blank slots turn both switches off, set the fader driver status off, and link
                // the fader, on switch and solo switch to "Dummy_Chan" through entries 0 to 2.
                case MasterFaderAssignment.LayerType.BLANK:
                    Generic_OnSWArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                    Generic_SoloSwArray[Set].SetupSwitchColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                    Generic_OnSWArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                    Generic_SoloSwArray[Set].SetOffOnColours(SwitchColours.SwitchOffColour, SwitchColours.SwitchOffColour);
                    Generic_OnSWArray[Set].updateSwitchStatus(Switch_OFF);
                    Generic_SoloSwArray[Set].updateSwitchStatus(Switch_OFF);

                    // Key 2 is where the constructor registered each fader's FaderDrv. dT is used
                    // without a null check, so that driver has to be present.
                    FaderDrv dT;
                    Generic_FaderArray[Set].DriverObjMap.TryGetValue(2, out dT);
                    dT.UpdateStatus((ushort)Switch_OFF);

                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 8],
                        "Dummy_Chan", FaderAss[Set].ConnectionIds[0], (ushort)StateVariableIDs.InputFader.FaderTouch,
                        (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set], "Dummy_Chan", FaderAss[Set].ConnectionIds[1],
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit, (ushort)StateVariableIDs.InputFader.FaderValue);
                    FaderSet[Set].AddAssignment(MasterFaderNames[Set + 4], "Dummy_Chan", FaderAss[Set].ConnectionIds[2],
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit, (ushort)StateVariableIDs.InputFader.FaderValue);

                    //Set up Empty area, no connections
                    OledArray[Set].updateTextColours((ushort)OLedSvIds.FollowerTxt, (byte)Language.OLEDConstants.Empty);
                    OledArray[Set].updateTextData((ushort)OLedSvIds.AreaTxt, " ");
                    OledArray[Set].updateRenderwhenIdle((ushort)OLedSvIds.FollowerTxt);

                    break;
            }

            // Activation follows the links of whichever branch ran, so each rebuild ends with a
            // live set.
            FaderSet[Set].ActivateSet();
        }

        /// <summary>
        /// Routes an incoming message. A DataMsg is decoded into the matching state variable and
        /// then passed to its handler, a DataFloatMsg is only decoded, and other types go to the
        /// base class. Any exception is logged with this object's Name and swallowed, and the
        /// method returns 0 in every case.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == eMsgType.DataMsg)
                {
                    var Sv = message.SvParamID;

                    StateVars Param;
                    // An SvID missing from SvMap leaves Param null, and DecodeMessage still
                    // receives it.
                    SvMap.TryGetValue((MasterLayerCtrl)Sv, out Param);
                    DecodeMessage(message, Param);

                    CommandHandler p;
                    // The handler runs after decoding, so it reads the new value from the state
                    // variable.
                    SvFunctionMap.TryGetValue(Sv, out p);

                    if (p != null) p(Sv);
                }
                else if (message.MessageType == eMsgType.DataFloatMsg)
                {
                    // Float data updates the state variable without running any handler.
                    var Sv = message.SvParamID;

                    StateVars Param;
                    SvMap.TryGetValue((MasterLayerCtrl)Sv, out Param);
                    DecodeMessage(message, Param);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch(Exception ex)
            {
                Logger.Write(String.Format("Can't find SV in this MasterFader object {0}", Name), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Logger.Write(String.Format("Exception {0}", ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Returns the state variable for the ID, or null when the ID is not registered.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars Param;
            SvMap.TryGetValue((MasterLayerCtrl)SvNumber, out Param);

            return Param;
        }

        /// <summary>
        /// Applies the layer named in the activation string. It finds the cached layer with that
        /// Name, and if it is a COM_LAYER, each child element in document order becomes the
        /// assignment of slot 0, 1 and so on, with that slot's set rebuilt at once. Errors are
        /// printed and swallowed, and the master selects are cleared in every case.
        /// </summary>
        private void ActivateLayerFunction(ushort SvID)
        {
            StateVars Param;
            SvMap.TryGetValue((MasterLayerCtrl)SvID, out Param);

            var I_O_Mapping = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj;

            Console.WriteLine("Activate Layer : {0}", ((StateVarsString)Param).Data);
            var layer = ((StateVarsString)Param).Data;


            var newname = string.Empty;
            // A single space is the no-layer value and skips the search.
            if (layer != " ")
            {
                try
                {
                    // The search walks the device manager's cached layer documents. A name match
                    // of another layer type does not stop it; only an applied COM_LAYER does.
                    foreach (var l in ((MainSurfaceDm) MyDeviceManager).CachedLayerFileList)
                    {
                        var act1 = Convert.ToBoolean(l.Root.Attribute("Active").Value);
                        var name = l.Root.Attribute("Name").Value;
                        if (layer == name)
                        {
                            var type = (LayerLibItem.LayerType) Convert.ToInt16(l.Root.Attribute("Type").Value);

                            if (type == LayerLibItem.LayerType.COM_LAYER)
                            {
                                var eltctr = 0;
                                foreach (var elt in l.Root.Elements())
                                {
                                    var atype = (MasterFaderAssignment.LayerType) Convert.ToInt16(elt.Attribute("Type").Value);
                                    var aname = elt.Attribute("Name").Value;
                                    int anumber = Convert.ToInt16(elt.Attribute("Number").Value);
                                    var Number2 = anumber;
                                    // Input numbers in the file are mapped through I_O_Mapping.
                                    // When the mapped channel is the left or right half of a pair,
                                    // the matching mono mode is recorded so CheckModeChange knows
                                    // the slot started in mono.
                                    if (atype == MasterFaderAssignment.LayerType.INPUT)
                                    {
                                        Number2 = I_O_Mapping.getMappedInputIndex((ushort) anumber);
                                        if (I_O_Mapping.getMappedInputChannelFlag((ushort)Number2) == ChannelModeTypeFlags.ChanLeft)
                                        {
                                            PreviousMode[eltctr, 0] = (byte) CS3D.UserModeId.mode_mono1; // Mono mode Pre Activate
                                        }
                                        else if (I_O_Mapping.getMappedInputChannelFlag((ushort)Number2) == ChannelModeTypeFlags.ChanRight)
                                        {
                                            PreviousMode[eltctr, 0] = (byte) CS3D.UserModeId.mode_mono2; // Mono mode Pre Activate
                                        }

                                        // Column 1 keeps the mapped input index; column 0 is left
                                        // unchanged when the channel is neither left nor right.
                                        PreviousMode[eltctr, 1] = (byte) Number2;
                                    }

                                    // FindName turns the type and number into the audio channel
                                    // name the assignment links to.
                                    FaderAss[eltctr] = new MasterFaderAssignment(FindName(atype, Number2, aname), atype, aname,
                                        Number2);

                                    // Each slot's set is rebuilt as soon as its assignment is
                                    // replaced. Slots past the layer's last element keep their
                                    // previous assignment and set.
                                    CreateMasterFaderAssigmentSet(eltctr);
                                    eltctr++;
                                }

                                // Stops at the first applied COM_LAYER, so later documents with
                                // the same name are not used.
                                break;
                            }
                        }
                    }
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }

            // Any slot select lit before the call is turned off, even when no layer was applied.
            ClearAllMasterSelects();
        }

        /// <summary>
        /// Sets the startup assignments before any set is built. Every file in LayerFolderPath is
        /// parsed, and each active COM_LAYER fills slots from its child elements, so a later active
        /// file overwrites slots that an earlier one filled. A file that is not XML, or lacks the
        /// attributes read, throws out of this method and so out of the constructor.
        /// </summary>
        private void ActiveLayerStart()
        {
            var Active = false;
            var newname = string.Empty;

            var I_O_Mapping = ((MainSurfaceDm)MyDeviceManager).I_O_MappingObj;

            // Without the folder nothing is read and the defaults below apply.
            if (Directory.Exists(LayerFolderPath))
            {
                var files = Directory.EnumerateFiles(LayerFolderPath);

                foreach (var currentFile in files)
                {
                    using (var reader = new StreamReader(File.OpenRead(currentFile)))
                    {
                        newname = reader.ReadToEnd();
                    }

                    // Every file in the folder is parsed, whatever its extension.
                    var l = XDocument.Parse(newname);

                    var act1 = Convert.ToBoolean(l.Root.Attribute("Active").Value);
                    // Only files whose root Active attribute is true are used.
                    if (act1)
                    {
                        var type = (LayerLibItem.LayerType) Convert.ToInt16(l.Root.Attribute("Type").Value);

                        if (type == LayerLibItem.LayerType.COM_LAYER)
                        {
                            Active = true;
                            var eltctr = 0;
                            foreach (var elt in l.Root.Elements())
                            {
                                var atype = (MasterFaderAssignment.LayerType) Convert.ToInt16(elt.Attribute("Type").Value);
                                var aname = elt.Attribute("Name").Value;
                                int anumber = Convert.ToInt16(elt.Attribute("Number").Value);
                                var Number2 = anumber;
                                // For input slots this stores the mapped channel flag itself in
                                // column 0 and the mapped input index in column 1.
                                if (atype == MasterFaderAssignment.LayerType.INPUT)
                                {
                                    Number2 = I_O_Mapping.getMappedInputIndex((ushort) anumber);
                                    PreviousMode[eltctr, 0] = (byte) I_O_Mapping.getMappedInputChannelFlag((ushort) Number2);
                                    PreviousMode[eltctr, 1] = (byte) Number2;
                                }

                                // Only FaderAss is set here; no assignment set is created.
                                FaderAss[eltctr] = new MasterFaderAssignment(FindName(atype, Number2, aname), atype, aname,
                                    Number2);
                                eltctr++;
                            }
                        }
                    }
                }
            }

            // With no folder or no active control layer, slot 0 defaults to Phones, and the other
            // slots default to Monitor LR, Wedge and LCR only when mixes exist. Otherwise they
            // are blank.
            if (!Directory.Exists(LayerFolderPath) || !(Active))
            {
                FaderAss[0] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, "Phones", 0);
                if (MaxMixChannels != 0)
                {
                    FaderAss[1] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, "Monitor LR", 0);
                    FaderAss[2] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, "Wedge", 0);
                    FaderAss[3] = new MasterFaderAssignment(BaseObject.MonitorControllerName, MasterFaderAssignment.LayerType.MONITOR, "LCR", 0);
                }
                else
                {
                    FaderAss[1] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, "Monitor LR", 0);
                    FaderAss[2] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, "Wedge", 0);
                    FaderAss[3] = new MasterFaderAssignment("Dummy_Chan", MasterFaderAssignment.LayerType.BLANK, "LCR", 0);
                }
            }
        }

        /// <summary>
        /// Handles a channel mode change for slot SvID - 152. The first update after a rebuild is
        /// skipped. Otherwise a switch to mono2 remaps the slot to the mapped input of its channel,
        /// and leaving a mono mode restores the input stored in the active layer. Both remaps call
        /// CreateMasterFaderAssigmentSet, which marks the slot as just activated again, so the mode
        /// update after that rebuild is skipped too.
        /// </summary>
        private void CheckModeChange(ushort SvID)
        {
            // Subtracting 152 turns the SvID into the slot index used with the four-element
            // arrays.
            var SwNum = SvID - 152;
            StateVars Param;

            SvMap.TryGetValue((StateVariableIDs.MasterLayerCtrl) SvID, out Param);

            if (!LayerJustActivated[SwNum])
            {
                // Mono2 is the right half of a pair, so the slot is rebuilt on the input index
                // mapped from its current channel, after the old number is saved in column 1.
                if (((StateVarsSwitch) Param).Data == (byte) CS3D.UserModeId.mode_mono2)
                {
                    // Right in Mono so remap input
                    PreviousMode[SwNum, 1] = (byte) FaderAss[SwNum].AssignmentNumber;
                    var myi_o_mapping = ((MainSurfaceDm) MyDeviceManager).I_O_MappingObj;
                    var tempnum = myi_o_mapping.getMappedInputIndex((ushort) FaderAss[SwNum].ChannelIndex());

                    FaderAss[SwNum] = new MasterFaderAssignment(FindName(FaderAss[SwNum].Type, tempnum, FaderAss[SwNum].AssignmentName),
                        FaderAss[SwNum].Type, FaderAss[SwNum].AssignmentName,
                        tempnum);

                    CreateMasterFaderAssigmentSet(SwNum);
                }
                else if (PreviousMode[SwNum, 0] == (byte) CS3D.UserModeId.mode_mono1 ||
                         PreviousMode[SwNum, 0] == (byte) CS3D.UserModeId.mode_mono2)
                {
                    // Leaving Mono mode but were in Mono so find previous data for connections
                    FindPreviousInput(FaderAss[SwNum].AssignmentName, FaderAss[SwNum].AssignmentNumber, out var Number2);
                    // Leaving a mono mode: FindPreviousInput looks up the number stored for this
                    // assignment name in the active layer and maps it, keeping the current number
                    // when none is found.
                    FaderAss[SwNum] = new MasterFaderAssignment(FindName(FaderAss[SwNum].Type, Number2, FaderAss[SwNum].AssignmentName),
                        FaderAss[SwNum].Type, FaderAss[SwNum].AssignmentName,
                        Number2);

                    CreateMasterFaderAssigmentSet(SwNum);
                }

                // The new mode is stored whether or not a remap happened, so the next update
                // compares against it.
                PreviousMode[SwNum, 0] = ((StateVarsSwitch) Param).Data;
            }
            else
            {
                // Consumes the skip set by CreateMasterFaderAssigmentSet without touching
                // PreviousMode.
                LayerJustActivated[SwNum] = false;
            }
        }

        /// <summary>
        /// Applies the user option chosen for one button to the surface. The button index is SVid -
        /// 125, and only buttons of the visible bank are handled: 0 to 7 when ButtonFlipSv is 0,
        /// and 8 to 15 when it is 1. A numeric value at or above MaxUserOptions_NoNA becomes a
        /// layer button. A named option updates the label display and is passed to
        /// UserButtonAssignments with the matching connection offset.
        /// </summary>
        public void UserOption_UpdateMuteGroupOptions(ushort SVid)
        {
            ushort ScnSVid;
            var MuteGrpIndex = SVid - 125;
            ushort Offset = 3;
            // Skips buttons in the hidden bank. For example, index 9 with ButtonFlipSv 0 is
            // ignored.
            if (!(MuteGrpIndex > 7 && ButtonFlipSv.Data == 0) &&
                !(MuteGrpIndex < 8 && ButtonFlipSv.Data == 1))
            {
                var GoTo = "";
                StateVars Param;

                SvMap.TryGetValue((StateVariableIDs.MasterLayerCtrl) SVid, out Param);
                var SVdata = ((StateVarsString) Param).Data;
                var SVname = SVdata;

                // A value holding "GoTo" is split at the comma: the part before is the option name
                // and the part after is the GoTo data.
                if (SVdata.Contains("GoTo"))
                {
                    var SVNameSplit = SVdata.Split(',');
                    SVname = SVNameSplit[0];
                    GoTo = SVNameSplit[1];
                }

                // A null result means the name is not a known option, so the value is read as a
                // number instead.
                var OptionSvid = UserOptionDataObj.GetSvidFromName(SVname);

                if (OptionSvid == null)
                {
                    // Convert.ToUInt16 throws on a non-numeric value and the exception propagates
                    // to the caller. Numbers below MaxUserOptions_NoNA fall through and nothing
                    // changes.
                    int temp = Convert.ToUInt16(SVdata);
                    if (temp >= (ushort) StateVariableIDs.UserOption.MaxUserOptions_NoNA)
                    {
                        UpdateButtontoLayer(MuteGrpIndex, (byte) temp);
                        return;
                    }
                }
                else
                {
                    string OptionLabel = UserOptionDataObj.GetButtonNameFromSvid(OptionSvid);
                    System.Windows.Media.Color UserBtnDispColour = UserOptionDataObj.GetColorFromSvid(OptionSvid);
                    SwitchColours[] SwDisp = UserOptionDataObj.GetSwitchDrvColorFromSvid(OptionSvid);

                    // Options at or above NA are GoTo options. Their label combines the option's
                    // button name with GoToNameButton of the GoTo data.
                    if ((ushort)OptionSvid >= (ushort)StateVariableIDs.UserOption.NA) // User Layer Go to
                    {
                        var tempctr = MuteGrpIndex;
                        // Buttons of the second bank wrap back to the same physical button and
                        // display; with eight groups, index 11 becomes 3.
                        if (tempctr >= MaxMuteGrps) tempctr -= MaxMuteGrps;
                        // Two buttons share a label display: button 3 writes PointerTxt and button
                        // 2 writes ModeTxt, both on OledArray[4 + 1].
                        if (IsOdd(tempctr))
                        {
                            OledArray[4 + tempctr / 2].updateTextData((ushort)OLedSvIds.PointerTxt, OptionLabel + UserOptionDataObj.GoToNameButton(GoTo));
                        }
                        else
                        {
                            OledArray[4 + tempctr / 2].updateTextData((ushort)OLedSvIds.ModeTxt, OptionLabel + UserOptionDataObj.GoToNameButton(GoTo));
                        }
                    }
                    else
                    {
                        // For ordinary options, the connection ID passed on is 3 plus the option
                        // SvID, so option 2 gives 5.
                        Offset += (ushort)OptionSvid;
                    }


                    // ScnSVid is 3 plus the button index, which UserButtonAssignments subtracts
                    // again; values above 10 belong to the second bank.
                    ScnSVid = (ushort)(3 + MuteGrpIndex);

                    // Repeats the bank check on ScnSVid: index 9 (ScnSVid 12) is applied only when
                    // ButtonFlipSv is 1.
                    if (ScnSVid > 10 && ButtonFlipSv.Data == 1)
                    {
                        UserButtonAssignments(ScnSVid, MuteGroupSvID: Offset, OptionSVID: (ushort)OptionSvid, SwColour: SwDisp, ButtonName: SVdata, GoToData: GoTo);
                    }
                    else if (ScnSVid <= 10 && ButtonFlipSv.Data == 0)
                    {
                        UserButtonAssignments(ScnSVid, MuteGroupSvID: Offset, OptionSVID: (ushort)OptionSvid, SwColour: SwDisp, ButtonName: SVdata, GoToData: GoTo);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a user button into a layer button. The option number minus MaxUserOptions_NoNA
        /// gives the layer Number, and the freshly built layer list is searched for it. The layer's
        /// name is shown on the label display and the button is wired with the layer's colour.
        /// Failures are logged, and an unmatched number changes nothing.
        /// </summary>
        private void UpdateButtontoLayer(int button, byte optionum)
        {
            // For example, an option of MaxUserOptions_NoNA + 2 selects the layer whose Number
            // attribute is 2.
            var layernum = optionum - (int)StateVariableIDs.UserOption.MaxUserOptions_NoNA;
            CreateLayerList();
            foreach (var l in layertolist)
            {
                if (l.Number == layernum)
                {
                    try
                    {
                        var name = l.Name;
                        ushort bus;
                        var Colournum = l.Colour;
                        // The off and on colours are both the layer's colour from
                        // CustomLayerColourOrderSwitch, indexed by its Colour attribute.
                        var colour = new[]
                        {
                           CustomLayerColourOrderSwitch[Colournum],
                           CustomLayerColourOrderSwitch[Colournum],
                        };

                        ushort OffSet = 3;
                        // Same encoding as ScnSVid: 3 plus the button index.
                        bus = (ushort)(3 + button);

                        var datactr = button;
                        // Same wrap and odd/even display rule as in
                        // UserOption_UpdateMuteGroupOptions.
                        if (datactr >= MaxMuteGrps) datactr -= MaxMuteGrps;

                        if (IsOdd(datactr))
                        {
                            OledArray[4 + datactr / 2].updateTextData((ushort)OLedSvIds.PointerTxt, name);
                        }
                        else
                        {
                            OledArray[4 + datactr / 2].updateTextData((ushort)OLedSvIds.ModeTxt, name);
                        }

                        // The layer name is passed as ButtonName, which UserButtonAssignments
                        // stores for UserLayerActivateFunction.
                        if (bus > 10 && ButtonFlipSv.Data == 1)
                        {
                            UserButtonAssignments(bus, OffSet, optionum, colour, name);
                        }
                        else if (bus <= 10 && ButtonFlipSv.Data == 0)
                        {
                            UserButtonAssignments(bus, OffSet, optionum, colour, name);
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
        /// Rebuilds layertolist from the device manager's cached layer documents, reading Name,
        /// Type, Colour, Active and Number from each root. A missing attribute makes the read
        /// throw.
        /// </summary>
        private void CreateLayerList()
        {
            layertolist.Clear();

            var files = Directory.EnumerateFiles(_SettingsPath);
            var newname = string.Empty;

            // The list comes from the cache, not from the files just enumerated, so it reflects
            // the documents the device manager last loaded.
            foreach (var l in ((MainSurfaceDm) MyDeviceManager).CachedLayerFileList)
            {
                var tempL = new LayerLibItem();
                tempL.Name = l.Root.Attribute("Name").Value;
                tempL.Type = (LayerLibItem.LayerType) Convert.ToInt16(l.Root.Attribute("Type").Value);
                tempL.Colour = Convert.ToInt16(l.Root.Attribute("Colour").Value);
                tempL.Active = Convert.ToBoolean(l.Root.Attribute("Active").Value);
                tempL.Number = Convert.ToInt16(l.Root.Attribute("Number").Value);
                layertolist.Add(tempL);
            }
        }

        /// <summary>
        /// Reapplies the options of every button in the bank chosen by the flip state variable:
        /// from UserOption_MuteGroup9 when it is 1, and from MuteGroup1 otherwise. The counter is
        /// added to that ID, so the bank's IDs must be consecutive.
        /// </summary>
        public void ButtonFlip_Update(ushort SVid)
        {
            //Control Switch touch of button
            StateVars Param;

            SvMap.TryGetValue((StateVariableIDs.MasterLayerCtrl) SVid, out Param);

            var ctrmode = ((StateVarsSwitch) Param).Data;

            ushort ctrl;
            ctrl = (ushort) StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup1;
            if (ctrmode == 1)
            {
                ctrl = (ushort) StateVariableIDs.MasterLayerCtrl.UserOption_MuteGroup9;
            }

            // For flip values 0 and 1 the bank start matches ButtonFlipSv, so each call passes the
            // visibility check in UserOption_UpdateMuteGroupOptions.
            for (var ctr = 0; ctr < MaxMuteGrps; ctr++)
            {
                UserOption_UpdateMuteGroupOptions((ushort) (ctrl + ctr));
            }
        }

        /// <summary>
        /// True for odd values, including negatives, since -3 % 2 is -1. The first two tests only
        /// short-cut 1 and 0.
        /// </summary>
        public bool IsOdd(int value)
        {
            return value == 1 ? true : value == 0 ? false : value % 2 != 0;
        }

        /// <summary>
        /// Rewires one physical user button and its label display on ButtonSurfaceAssignment
        /// according to the option, while holding the shared mutex. UserButton is 3 plus the button
        /// index. The wrapped index picks the physical switch and display; the unwrapped index
        /// picks the user control object and the GoTo variable. Mute group options (below 8) link
        /// the switch to the mute controller and the chosen group; other options clear the old
        /// links and add option-specific ones.
        /// </summary>
        public void UserButtonAssignments(ushort UserButton, ushort MuteGroupSvID, ushort OptionSVID, SwitchColours[] SwColour, string ButtonName = "", string GoToData = "")
        {
            // Waits at most five seconds. On timeout a TimeoutException is thrown and nothing is
            // changed.
            if (!MuteGroupAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
            }

            try
            {
                // For example, UserButton 12 gives buttonNum 9 and, with eight groups, tempof 1,
                // so the physical switch is MuteControllerNames[3].
                var tempof = (ushort)(UserButton - 3);
                var buttonNum = tempof;
                if (tempof >= MaxMuteGrps) tempof -= (ushort) MaxMuteGrps;

                // bb is cast without a null check, so the name must be registered. The switch's
                // existing surface subscription is dropped first.
                BaseObject bb;
                ((MainSurfaceDm)MyDeviceManager).ObjectNameMap.TryGetValue(MuteControllerNames[2 + tempof], out bb);

                ((SwitchObj)bb).SurfaceUnSubscription(((SwitchObj)bb).SvMap, (ushort)0, Parent.DeviceServerID);

                // RemoveandDeactivateAssignment is called until it stops returning 1, which
                // removes every assignment for that name rather than just one.
                var AssignmentDeleted = 1;
                // Options below 8 are mute groups. MuteGroupSvID is 3 plus the group, and the
                // group controller is MuteControllerNames[2 + OptionSVID].
                if (OptionSVID < 8) // Mute Groups
                {
                    while (AssignmentDeleted == 1)
                    {
                        AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MuteControllerNames[2 + tempof]);
                    }

                    // Two links are made: the switch's lit state to the mute controller through
                    // MuteGroupSvID, and its solo state to the chosen group's PFL state.
                    ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], MuteControllerNames[0], MuteGroupSvID,
                        (ushort)StateVariableIDs.SwitchCtrl.ButtonLit, (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                    ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], MuteControllerNames[2 + OptionSVID],
                        (ushort)StateVariableIDs.ModeCtrl.PFLState, (ushort)StateVariableIDs.ModeCtrl.SoloState, (ushort)StateVariableIDs.ModeCtrl.SoloState);

                    // The label display is the switch index halved. Odd indexes use PointerTxt at
                    // (index - 1) / 2 and even ones ModeTxt at index / 2, so switches 4 and 5 both
                    // land on MasterFaderNames[18].
                    var displayIndex = (int)tempof;
                    AssignmentDeleted = 1;
                    if (IsOdd(displayIndex))
                    {
                        displayIndex = (displayIndex - 1) / 2;
                        while (AssignmentDeleted == 1)
                        {
                            AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MasterFaderNames[displayIndex + 16], (ushort)StateVariableIDs.OLedSvIds.PointerTxt);
                        }

                        ButtonSurfaceAssignment.AddandActivateAssignment(MasterFaderNames[displayIndex + 16], MuteControllerNames[2 + OptionSVID], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                            (ushort)StateVariableIDs.OLedSvIds.PointerTxt, (ushort)StateVariableIDs.OLedSvIds.PointerTxt);
                    }
                    else
                    {
                        displayIndex = displayIndex / 2;
                        while (AssignmentDeleted == 1)
                        {
                            AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MasterFaderNames[displayIndex + 16], (ushort)StateVariableIDs.OLedSvIds.ModeTxt);
                        }

                        ButtonSurfaceAssignment.AddandActivateAssignment(MasterFaderNames[displayIndex + 16], MuteControllerNames[2 + OptionSVID], (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                            (ushort)StateVariableIDs.OLedSvIds.ModeTxt, (ushort)StateVariableIDs.OLedSvIds.ModeTxt);
                    }
                }
                else
                {
                    // Other options first remove the switch and label links in the same way, then
                    // add the links for the option type.
                    while (AssignmentDeleted == 1)
                    {
                        AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MuteControllerNames[2 + tempof]);
                    }

                    var displayIndex = (int)tempof;
                    AssignmentDeleted = 1;
                    if (IsOdd(displayIndex))
                    {
                        displayIndex = (displayIndex - 1) / 2;
                        while (AssignmentDeleted == 1)
                        {
                            AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MasterFaderNames[displayIndex + 16], (ushort)StateVariableIDs.OLedSvIds.PointerTxt);
                        }
                    }
                    else
                    {
                        displayIndex = displayIndex / 2;
                        while (AssignmentDeleted == 1)
                        {
                            AssignmentDeleted = ButtonSurfaceAssignment.RemoveandDeactivateAssignment(MasterFaderNames[displayIndex + 16], (ushort)StateVariableIDs.OLedSvIds.ModeTxt);
                        }
                    }

                    // NA links the switch to the user control object's NA and OptionStatus state
                    // variables for lit state and illumination.
                    if (OptionSVID == (int) StateVariableIDs.UserOption.NA)
                    {
                        ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], UserControlObjNames[buttonNum],
                            (ushort)StateVariableIDs.UserOption.NA, (ushort)StateVariableIDs.SwitchCtrl.ButtonLit,
                            (ushort)StateVariableIDs.SwitchCtrl.ButtonLit);
                        ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], UserControlObjNames[buttonNum],
                            (ushort)StateVariableIDs.ModeCtrl.OptionStatus, (ushort)StateVariableIDs.SwitchCtrl.Illumination,
                            (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                        ((SwitchObj)bb).SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID >= (int)StateVariableIDs.UserOption.MaxUserOptions_NoNA)
                    {
                        // Layer options store the name for UserLayerActivateFunction. The switch
                        // is subscribed without notification to this object's LayerAct1 + tempof,
                        // so its data reaches that state variable and its handler.
                        LayerActivatesStrings[tempof] = ButtonName;
                        ((SwitchObj)bb).SurfaceUnSubscription(((SwitchObj)bb).SvMap, (ushort)0, Parent.DeviceServerID);
                        ((SwitchObj)bb).SurfaceSubscriptionNoNotify(((SwitchObj)bb).SvMap, (ushort)0,
                            (ushort)((int)StateVariableIDs.MasterLayerCtrl.LayerAct1 + tempof), Handle, Parent.DeviceServerID);
                        ((SwitchObj)bb).SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                    else if (OptionSVID == (int)StateVariableIDs.UserOption.Scene) // Layer Monitor Control
                    {
                        // Scene options compute a channel position from the GoTo data: "Chan"
                        // starts at 0, "Mon" at the monitor position, and anything else after the
                        // inputs. The digits of the GoTo data are then added.
                        ushort OptionArg1 = 0;

                        if (GoToData.Contains("Chan"))
                        {
                            OptionArg1 = 0;
                        }
                        else if (GoToData.Contains("Mon"))
                        {
                            GoToData = "0";
                            OptionArg1 = (ushort)(MaxInputChannels + MaxOutputChannels - NumberOfMultiChannelSlots + NumberOfExtraSlots + MaxMixChannels);
                        }
                        else
                        {
                            OptionArg1 = (ushort)MaxInputChannels;
                        }

                        // Only digit characters are kept, so "Out12" becomes "12", and with
                        // MaxInputChannels 32 the result is 44.
                        GoToData = new string(GoToData.Where(char.IsDigit).ToArray());
                        OptionArg1 = (ushort)(OptionArg1 + Convert.ToInt16(GoToData));

                        ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], UserControlObjNames[buttonNum], (ushort)StateVariableIDs.UserOption.Scene,
                            (ushort)StateVariableIDs.SwitchCtrl.ButtonLit, (ushort)StateVariableIDs.SwitchCtrl.Illumination); 
                        ((SwitchObj)bb).SetupSwitchColours(SwColour[0], SwColour[1]);

                        StateVars temparg1;
                        // The result is written to the GoTo state variable of the unwrapped button
                        // number and sent to subscribers.
                        SvMap.TryGetValue((StateVariableIDs.MasterLayerCtrl)(int)((ushort)StateVariableIDs.MasterLayerCtrl.GoTo1 + (ushort)buttonNum), out temparg1);
                        ((StateVarsSwitch)temparg1).Data = (byte) OptionArg1;
                        temparg1.NotifySubscriber();
                    }
                    else
                    {
                        // Any other option links the switch to that option's state variable on the
                        // user control object.
                        ButtonSurfaceAssignment.AddandActivateAssignment(MuteControllerNames[2 + tempof], UserControlObjNames[buttonNum], OptionSVID,
                            (ushort)StateVariableIDs.SwitchCtrl.ButtonLit, (ushort)StateVariableIDs.SwitchCtrl.Illumination);
                        ((SwitchObj)bb).SetupSwitchColours(SwColour[0], SwColour[1]);
                    }
                }
            }

            finally
            {
                // Released in finally, so an exception during the rewire does not leave the mutex
                // held.
                MuteGroupAssignmentMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Runs when a layer button subscribed to LayerAct1 + n is pressed. The stored layer name
        /// for button n is copied to RemoteActivateSv and sent to its subscribers.
        /// </summary>
        private void UserLayerActivateFunction(ushort SvID)
        {
            StateVars Param;

            SvMap.TryGetValue((MasterLayerCtrl) SvID, out Param);

            //Take data from MasterLayerCtrl.ActivateMute1 +..SvID - 156
            var Actctr = SvID - 156;

            var Data = ((StateVarsString) Param).Data;
            // The value sent is the name stored by UserButtonAssignments, not the data carried by
            // the message.
            Data = LayerActivatesStrings[Actctr];

            RemoteActivateSv.Data = Data;
            RemoteActivateSv.NotifySubscriber();
        }

        /// <summary>
        /// Handles a select press for slot SvID - 142, on the left-hand surface only. By the slot's
        /// type, it spoofs a LayerSelect to the layer controller with the channel's display
        /// position, toggles a VCA popout, or switches the layer controller to monitor control. It
        /// then marks this slot's select and clears the others. Except for VCA, a press on an
        /// already selected slot returns without change.
        /// </summary>
        private void SelectFunction(ushort SvID)
        {
            var selnumber = SvID - 142;
            var Direction = true;
            // On any other surface the press is ignored.
            if (((MainSurfaceDm) MyDeviceManager).IsThistheLefthandSurface)
            {
                switch (FaderAss[selnumber].Type)
                {
                    case MasterFaderAssignment.LayerType.INPUT:
                        // An already selected input slot stays selected and nothing is sent.
                        if (SelectList[selnumber].Data != 0) return;
                        var inputname = FaderAss[selnumber].AudioChannelName;
                        var AudioIndex = Array.IndexOf(SystemInputChannelNames, inputname);

                        // The spoof acts as a press from this object on the layer controller's
                        // LayerSelect, carrying the input's position in SystemInputChannelNames.
                        SpoofSwitch tempSel = new SpoofSwitch(((MainSurfaceDm) MyDeviceManager).LayerController);
                        tempSel.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, (ushort)StateVariableIDs.SwitchCtrl.LayerSelect, Handle);
                        tempSel.Data = (byte)AudioIndex;
                        tempSel.SpoofData();
                        tempSel.SendSpoof();
                        break;
                    case MasterFaderAssignment.LayerType.OUTPUT:
                        if (SelectList[selnumber].Data != 0) return;
                        var Outputname = FaderAss[selnumber].AudioChannelName;
                        var AudioIndex1 = getIndexOfSystemOutputNames(Outputname);
                        // Outputs are displayed after the inputs, so output index 3 with 32 inputs
                        // is position 35.
                        var DisplayIndex = AudioIndex1 + MaxInputChannels;
                        SpoofSwitch tempSel1 = new SpoofSwitch(((MainSurfaceDm) MyDeviceManager).LayerController);
                        tempSel1.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, (ushort)StateVariableIDs.SwitchCtrl.LayerSelect, Handle);
                        tempSel1.Data = (byte)DisplayIndex;
                        tempSel1.SpoofData();
                        tempSel1.SendSpoof();
                        break;
                    case MasterFaderAssignment.LayerType.VCA:
                        // VCA select toggles. When unselected it opens the popout for VCA
                        // AssignmentNumber - 1; when selected it sends 255, and the select is
                        // turned off below.
                        if (SelectList[selnumber].Data == 0)
                        {
                            ((MainSurfaceDm) MyDeviceManager).LayerController.processVcaPopouRequest((byte) (
                                FaderAss[selnumber].AssignmentNumber - 1));
                        }
                        else
                        {
                            ((MainSurfaceDm) MyDeviceManager).LayerController.processVcaPopouRequest(255);
                            Direction = false;
                        }

                        break;
                    case MasterFaderAssignment.LayerType.MONITOR:
                        if (SelectList[selnumber].Data != 0) return;
                        switch (FaderAss[selnumber].AssignmentName)
                        {
                            case "LCR":
                                ((MainSurfaceDm) MyDeviceManager).LayerController.LayerProcessor((ushort) ModeCtrl.MControlMode);
                                break;
                            case "Wedge":
                            case "Phones":
                            case "Monitor LR":
                                // Named monitor targets select the position after the inputs,
                                // outputs, extra slots and mixes.
                                var DisplayIndex2 = (ushort) (MaxInputChannels + MaxOutputChannels +
                                                              NumberOfExtraSlots + MaxMixChannels);
                                SpoofSwitch tempSel2 = new SpoofSwitch(((MainSurfaceDm) MyDeviceManager).LayerController);
                                tempSel2.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, (ushort)StateVariableIDs.SwitchCtrl.LayerSelect, Handle);
                                tempSel2.Data = (byte)DisplayIndex2;
                                tempSel2.SpoofData();
                                tempSel2.SendSpoof();
                                break;
                            default:
                                // Monitor outputs within the mix range switch the layer controller
                                // to monitor control mode. Others select the monitor position like
                                // the named targets.
                                if (FaderAss[selnumber].AssignmentNumber < MaxMixChannels)
                                {
                                    ((MainSurfaceDm) MyDeviceManager).LayerController.LayerProcessor((ushort) ModeCtrl.MControlMode);
                                    break;
                                }
                                else
                                {
                                    var DisplayIndex1 = (ushort) ( MaxInputChannels + MaxOutputChannels +
                                                                   NumberOfExtraSlots + MaxMixChannels);
                                    SpoofSwitch tempSel3 = new SpoofSwitch(((MainSurfaceDm) MyDeviceManager).LayerController);
                                    tempSel3.SetServer(((MainSurfaceDm)MyDeviceManager).LayerController.Handle, (ushort)StateVariableIDs.SwitchCtrl.LayerSelect, Handle);
                                    tempSel3.Data = (byte)DisplayIndex1;
                                    tempSel3.SpoofData();
                                    tempSel3.SendSpoof();
                                    break;
                                }

                        }

                        break;
                    // Blank slots send nothing but are still marked selected below.
                    case MasterFaderAssignment.LayerType.BLANK:

                        break;
                }

                // Direction is false only after a VCA popout has been closed.
                UpdateSelects(selnumber, Direction);
            }
        }

        /// <summary>
        /// Turns off every slot's select indication and notifies subscribers.
        /// </summary>
        public void ClearAllMasterSelects()
        {
            foreach (var sel1 in SelectList)
            {
                sel1.Data = 0;
                ((StateVars) sel1).NotifySubscriber();
            }
        }

        /// <summary>
        /// Keeps at most one slot selected. All slots are cleared and notified, and then the chosen
        /// slot is set to Pulsing when IsOn, or left at 0 with a second notification.
        /// </summary>
        public void UpdateSelects(int SelectNumber, bool IsOn)
        {
            for (var ctr = 0; ctr < NumberofCentralFaders; ctr++)
            {
                SelectList[ctr].Data = 0;
                ((StateVars) SelectList[ctr]).NotifySubscriber();
            }

            if (IsOn)
            {
                SelectList[SelectNumber].Data = (byte) CS3D.StatusSrvModes.Pulsing;
                ((StateVars) SelectList[SelectNumber]).NotifySubscriber();
            }
            else
            {
                SelectList[SelectNumber].Data = 0;
                ((StateVars) SelectList[SelectNumber]).NotifySubscriber();
            }
        }

        /// <summary>
        /// Builds the four-slot meter packet, sends it to the EXMeters HID device, and then
        /// refreshes the fader dB text. Each slot adds two bytes in slot order, chosen by type from
        /// MeterBuffer, LCRMeterBuffer or MonitorMeterBuffer, with the ZeroLevel byte where there
        /// is no signal. Exceptions are logged and the stack is dumped.
        /// </summary>
        public void MeterData_Function(byte[] MeterBuffer, byte[] LCRMeterBuffer, byte[] MonitorMeterBuffer)
        {
            // Two bytes per slot fill the first eight positions, and only those eight are copied
            // out.
            var UsbMeterUpdateBuffer = new byte[8 + 1];

            var UsbMetercount = 0;

            // Cast to byte, -128 becomes 128, the level written for an empty meter.
            sbyte ZeroLevel = -128;

            try
            {
                // FaderAss holds four slots, so eight bytes are expected.
                foreach (var fader in FaderAss)
                {
                    switch (fader.Type)
                    {
                        case MasterFaderAssignment.LayerType.INPUT:
                            var input_output_mapping = ((MainSurfaceDm) Parent).I_O_MappingObj;
                            var tempInputMappingStore = input_output_mapping.getMappedInputIndex((ushort) fader.ChannelIndex());
                            // An input paired as left sends its own meter and the next one, a
                            // right half sends the previous meter and its own, and a mono input
                            // sends its meter plus ZeroLevel.
                            if (input_output_mapping.getMappedInputChannelFlag((ushort)tempInputMappingStore) == ChannelModeTypeFlags.ChanLeft)
                            {
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[fader.ChannelIndex()];
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[fader.ChannelIndex() + 1];
                            }
                            else if (input_output_mapping.getMappedInputChannelFlag((ushort)tempInputMappingStore) == ChannelModeTypeFlags.ChanRight)
                            {
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[fader.ChannelIndex() - 1];
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[fader.ChannelIndex()];
                            }
                            else
                            {
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[fader.ChannelIndex()];
                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            }

                            break;
                        case MasterFaderAssignment.LayerType.OUTPUT:
                            var output_output_mapping = ((MainSurfaceDm) Parent).O_O_MappingObj;
                            // Output meters follow the inputs and mixes in MeterBuffer. For
                            // example, ChannelIndex 9 with 4 mixes and 32 inputs gives RevOutNum 5
                            // and MtrIndex 41. If output pair 2 is stereo, RevOutNum 5 is odd, so
                            // meters 40 and 41 are sent.
                            var RevOutNum = fader.ChannelIndex() - MaxMixChannels;
                            var MtrIndex = RevOutNum + MaxInputChannels + MaxMixChannels;
                            if (output_output_mapping.GetStereoMode((ushort) ((ushort) RevOutNum / 2)) == StateVariableIDs.OutputChannelBusWidths.StereoBus)
                            {
                                if (IsOdd(RevOutNum))
                                {
                                    UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[MtrIndex - 1];
                                    UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[MtrIndex];
                                }
                                else
                                {
                                    UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[MtrIndex];
                                    UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[MtrIndex + 1];
                                }
                            }
                            else
                            {
                                UsbMeterUpdateBuffer[UsbMetercount++] = MeterBuffer[MtrIndex];
                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            }

                            break;
                        case MasterFaderAssignment.LayerType.VCA:
                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            break;
                        // Monitor targets read the LCR or monitor meter buffers. LCR, Wedge and
                        // Monitor LR send ZeroLevel when there are no mixes.
                        case MasterFaderAssignment.LayerType.MONITOR:
                            switch (fader.AssignmentName)
                            {
                                case "LCR":
                                    if (MaxMixChannels != 0)
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = LCRMeterBuffer[0];
                                        UsbMeterUpdateBuffer[UsbMetercount++] = LCRMeterBuffer[1];
                                    }
                                    else
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    }

                                    break;
                                case "Wedge":
                                    if (MaxMixChannels != 0)
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[2];
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    }
                                    else
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    }

                                    break;
                                case "Phones":
                                    // Phones takes monitor meters 3 and 4, or 0 and 1, according
                                    // to the output configuration.
                                    switch (MaxOutputChannels)
                                    {
                                        case (int) StateVariableIDs.NoOfOutputs.Surround5_1RetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[3];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[4];
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._5_1_wPhonesRetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs.Surround7_1RetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[3];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[4];
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._7_1_wPhonesRetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._7_1_wPhonesRetMatD:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[3];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[4];
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._9_1_wPhonesRetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                            break;
                                    }

                                    break;
                                case "Monitor LR":
                                    if (MaxMixChannels != 0)
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                        UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                    }
                                    else
                                    {
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                        UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    }

                                    break;
                                case "MixLeft":
                                    UsbMeterUpdateBuffer[UsbMetercount++] = LCRMeterBuffer[0];
                                    UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    break;
                                case "MixRight":
                                    UsbMeterUpdateBuffer[UsbMetercount++] = LCRMeterBuffer[1];
                                    UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    break;
                                case "MixCentre":
                                    UsbMeterUpdateBuffer[UsbMetercount++] = LCRMeterBuffer[2];
                                    UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                    break;
                                default:
                                    // Other monitor outputs depend on the configuration. Some
                                    // index MonitorMeterBuffer by AssignmentNumber -
                                    // MaxMixChannels, while others send the Phones L or Phones R
                                    // meter, chosen by name.
                                    switch (MaxOutputChannels)
                                    {
                                        case (int) StateVariableIDs.NoOfOutputs.Surround7_1RetMat:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[fader.AssignmentNumber - MaxMixChannels];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._7_1_wPhonesRetMat:
                                            if (fader.AssignmentName.Contains("Phones L"))
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }
                                            else if (fader.AssignmentName.Contains("Phones R"))
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }
                                            else
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }

                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._7_1_wPhonesRetMatD:
                                            UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[fader.AssignmentNumber - MaxMixChannels];
                                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            break;
                                        case (int) StateVariableIDs.NoOfOutputs._9_1_wPhonesRetMat:
                                            if (fader.AssignmentName.Contains("Phones L"))
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[0];
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }
                                            else if (fader.AssignmentName.Contains("Phones R"))
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = MonitorMeterBuffer[1];
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }
                                            else
                                            {
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                                UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                                            }

                                            break;
                                    }

                                    break;
                            }

                            break;
                        case MasterFaderAssignment.LayerType.BLANK:
                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            UsbMeterUpdateBuffer[UsbMetercount++] = (byte)ZeroLevel;
                            break;
                    }
                }

                // The payload goes to bytes 2 to 9, behind the two header bytes.
                Buffer.BlockCopy(UsbMeterUpdateBuffer, 0, MeterUsbOutputBuffer, 2, 8);
                MeterUsbOutputBuffer[0] = METERDATA;
                MeterUsbOutputBuffer[1] = 10;
                MyDeviceManager.CallUsbWriteFunction((byte) HIDType.EXMeters, MeterUsbOutputBuffer);

                // When fader dB display is off, the sentinel makes ProcessFaderValues clear each
                // fader's dB text.
                if (((MainSurfaceDm) MyDeviceManager).UserOption_FaderDisplaySv.Data != 1)
                {
                    for (var ctr = 0; ctr < 4; ctr++)
                    {
                        NewFaderdBsValues[ctr] = 10000.0f;
                    }
                }

                // The dB text is refreshed on every meter update.
                ProcessFaderValues();
            }

            catch (Exception Ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(Ex.ToString(),
                    MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Returns in Number the mapped input index stored under the given assignment name in the
        /// active COM layers, or prevnum when none is found. Every matching element overwrites the
        /// result, so the last match wins. The search is skipped when the layer folder is missing.
        /// </summary>
        private void FindPreviousInput(string name, int prevnum, out int Number)
        {
            // Search through Layers and when find name parse the XML and extract previous values
            Number = prevnum;
            var newname = string.Empty;
            var I_O_Mapping = ((MainSurfaceDm) MyDeviceManager).I_O_MappingObj;
            if (Directory.Exists(LayerFolderPath))
            {
                foreach (var l in ((MainSurfaceDm) MyDeviceManager).CachedLayerFileList)
                {
                    var actc = Convert.ToBoolean(l.Root.Attribute("Active").Value);
                    if (actc)
                    {
                        var type = (LayerLibItem.LayerType) Convert.ToInt16(l.Root.Attribute("Type").Value);
                        if (type == LayerLibItem.LayerType.COM_LAYER)
                        {
                            foreach (var elt in l.Root.Elements())
                            {
                                if (elt.Attribute("Name").Value == name)
                                {
                                    var anumber = Convert.ToInt16(elt.Attribute("Number").Value);
                                    Number = I_O_Mapping.getMappedInputIndex((ushort) anumber);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns a layer type and number into the audio channel name used by the assignment links.
        /// With no mix channels, a monitor name without "Phones" is treated as BLANK and yields
        /// "Dummy_Chan". Names no case handles return a single space.
        /// </summary>
        public string FindName(MasterFaderAssignment.LayerType Type, int Number, string name)
        {
        if (MaxMixChannels == 0)
        {
            if (Type == MasterFaderAssignment.LayerType.MONITOR)
            {
                    if (!name.Contains("Phones"))
                    {
                       Type = MasterFaderAssignment.LayerType.BLANK;
                    }
                }
            }


            var AudioName = " ";
            switch (Type)
            {
                case MasterFaderAssignment.LayerType.INPUT:
                    var I_O_Mapping = ((MainSurfaceDm)Parent).I_O_MappingObj;
                    // A right-half input shows the channel before its mapped one, so mapped
                    // channel 6 gives SystemInputChannelNames[5] instead of [6].
                    if (I_O_Mapping.getMappedInputChannelFlag((ushort) Number) == ChannelModeTypeFlags.ChanRight)
                    {// We are in Mono2, display Mono2 rather then channel as default mapping
                        Number = I_O_Mapping.getMappedInputChannel((ushort) Number);
                        AudioName = SystemInputChannelNames[Number - 1];
                    }
                    else
                    {
                        AudioName = SystemInputChannelNames[(ushort) I_O_Mapping.getMappedInputChannel((ushort) Number)];
                    }

                    break;
                case MasterFaderAssignment.LayerType.OUTPUT:
                    var O_O_Mapping = ((MainSurfaceDm)Parent).O_O_MappingObj;
                    // Outputs are numbered after the mixes in the output mapping, so Number 2 with
                    // 4 mixes looks up mapped output 6.
                    AudioName = getScrollOrderOutputChannelNames(O_O_Mapping.getMappedOutputChannel((ushort) (Number + MaxMixChannels)));
                    break;
                case MasterFaderAssignment.LayerType.VCA:
                    // The VCA number indexes VcaControllerNames directly.
                    AudioName = VcaControllerNames[Number];
                    break;
                case MasterFaderAssignment.LayerType.MONITOR:
                    switch (name)
                    {
                        case "LCR":
                        case "Wedge":
                        case "Phones":
                        case "Monitor LR":
                            AudioName = MonitorControllerName;
                            break;
                        default:
                            if (MaxMixChannels != 0)
                            {
                                O_O_Mapping = ((MainSurfaceDm) Parent).O_O_MappingObj;
                                // Monitor outputs at or past the mix range skip the output
                                // channels in the mapping; with 4 mixes and 8 outputs, Number 5
                                // becomes 13.
                                if (Number >= MaxMixChannels) Number += MaxOutputChannels;
                                AudioName = getScrollOrderOutputChannelNames(O_O_Mapping.getMappedOutputChannel((ushort) Number));
                            }
                            else
                            {
                                switch (name)
                                {
                                    // Without mixes, Phones L and Phones R use the fixed output
                                    // positions 54 and 55 in the mapping, and other names keep the
                                    // single space.
                                    case "Phones L":
                                        O_O_Mapping = ((MainSurfaceDm) Parent).O_O_MappingObj;
                                        AudioName =
                                            getScrollOrderOutputChannelNames(
                                                O_O_Mapping.getMappedOutputChannel((ushort) 54));
                                        break;
                                    case "Phones R":
                                        O_O_Mapping = ((MainSurfaceDm) Parent).O_O_MappingObj;
                                        AudioName =
                                            getScrollOrderOutputChannelNames(
                                                O_O_Mapping.getMappedOutputChannel((ushort) 55));
                                        break;
                                }
                            }

                            break;
                    }


                    break;
                case MasterFaderAssignment.LayerType.BLANK:
                    AudioName = "Dummy_Chan";
                    break;
            }

            return AudioName;
        }
    }
}
