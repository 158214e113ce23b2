/*
 * Builds and runs the monitor section of a centre control surface. The constructor first loads
 * fader calibration tables from a per-bay XML file, writing a default file when none exists. It
 * then creates the monitor, talkback, LCR, master-select and remote-menu controls and registers
 * each with the device manager's handle and name maps. AudioRackRunnin later binds those controls
 * to the monitor controller and the "Audio Rack" through an AssignmentSet, while EntryPointMessage
 * decodes each incoming data message into the matching SvMap state variable and then runs the
 * SvFunctionMap handler under the same id. Handlers refresh the talkback window on the WPF
 * dispatcher, copy talk-to-bus switches into user-option state variables or forward remote menu
 * presses to the automation controller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using LorroFen;
using LorroFen.Properties;
using Galritra.Messages;
using Etype_CentreSurface;
using Galritra.Objects.StateVariablesIds;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using static Galritra.Objects.BaseObject;
using System.Windows.Controls;

namespace Galritra.Objects
{
    /// <summary>
    /// Owns the monitor controls and their state variables. SvMap and SvFunctionMap must share
    /// keys, because EntryPointMessage decodes into the SvMap entry before calling the
    /// SvFunctionMap handler for the same id. Every id given a handler in this class also has an
    /// SvMap entry, so a handler reached through EntryPointMessage always finds its state variable.
    /// </summary>
    public class MonitorObj : SurfaceObject
    { // monitor section
        #region Fields and properties

        /// <summary>
        /// Signature of every SvFunctionMap handler; the argument is the id of the state variable
        /// that was just decoded, which the handler uses to look its own value back up in SvMap.
        /// </summary>
        public delegate void CommandHandler(ushort SvID);
        public delegate void CallBackFunction(ushort offset);
        /// <summary>
        /// Shape of a hardware event handler that takes the raw data block and the event id, the
        /// same pair MuteHardwareEvent hands on to the mute-all switch.
        /// </summary>
        public delegate void HardwareCommandHandler(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent);
        /// <summary>
        /// Talkback switch states start at 0; updateTalkbackButtons reads them as booleans, where
        /// any nonzero value counts as on.
        /// </summary>
        private readonly StateVarsSwitch TB_OnSv = new(0);
        private readonly StateVarsSwitch TB_PhonesSv = new(0);
        private readonly StateVarsSwitch ExtTB_MonSv = new(0);
        private readonly StateVarsSwitch ExtTB_PhonesSv = new(0);
        private readonly StateVarsSwitch TB_busSv = new(0);
        private readonly StateVarsSwitch TB_busesSv = new(0);
        private readonly StateVarsSwitch TB_busUserOptionSv = new(0);
        private readonly StateVarsSwitch TB_busesUserOptionSv = new(0);
        /// <summary>
        /// Talkback level state variables start at DspDriver.Zero_dBs; updateTalkbackStrings turns
        /// their value into the "... dB" labels of the talkback window.
        /// </summary>
        private readonly StateVarsGain TB_levelSV = new(DspDriver.Zero_dBs);
        private readonly StateVarsGain ExtTB_levelSV = new(DspDriver.Zero_dBs);
        private readonly StateVarsGain PhonesTB_levelSV = new(DspDriver.Zero_dBs);

        /// <summary>
        /// The master selects, the talkback routing switches, Talkback_On_SW and MUTE_ALL_SW cannot
        /// be readonly, because AddButtonDrivers assigns them and a readonly field may only be set
        /// in a constructor or initialiser.
        /// </summary>
        private SwitchObj MasterSel1;
        private SwitchObj MasterSel2;
        private SwitchObj MasterSel3;
        private SwitchObj MasterSel4;
        private SwitchObj Talk_To_Buses_SW;
        private SwitchObj Talk_To_Bus_SW;
        private SwitchObj Ext_TB_To_Monitor_SW;
        private SwitchObj Ext_TB_To_Phones_SW;
        private SwitchObj Int_TB_To_Phones_SW;
        /// <summary>
        /// The remaining controls are readonly since the constructor assigns each one directly;
        /// each FaderObj is calibrated from FaderTableArray at the moment it is created.
        /// </summary>
        private readonly FaderObj Ext_TB_Trim;
        private readonly FaderObj LCR_Fader;
        private readonly SwitchObj LCR_On_SW;
        private readonly SwitchObj LCR_Sel_SW;
        private readonly SwitchObj MonitorDim_SW;
        private readonly FaderObj MonitorLR_Fader;
        private readonly SwitchObj MonitorMonoChk_SW;
        private readonly SwitchObj MonitorOn_SW;
        private readonly SwitchObj MonitorSourceC_SW;
        private readonly SwitchObj MonitorSourceLR_SW;
        private readonly FaderObj MonitorWedge_Fader;
        private SwitchObj MUTE_ALL_SW;
        private readonly SwitchObj PhonesOn_SW;
        private readonly FaderObj Phones_Fader;
        private readonly SwitchObj SoloClearSwitch;
        private readonly FaderObj Talkback_level;
        private SwitchObj Talkback_On_SW;
        private readonly FaderObj TB_to_Phones_Trim;
        /// <summary>
        /// Reader and writer for the calibration XML, used only while the constructor loads or
        /// creates that file.
        /// </summary>
        private XmlReader Xmlreader;
        private XmlWriter Xmlwriter;

        public CentreSurfaceDm MyDeviceManager { get; set; }
        /// <summary>
        /// One byte per output channel (MaxOutputChannels bytes). TalkToBusesGroupStatus_Function
        /// hands the status block to the talkback setup window, and
        /// TalkToBusesGroupChanged_Function re-notifies the subscribers of the changed block.
        /// </summary>
        readonly StateVarsBlock TalkToBusesGroupStatusSv = new(new byte[MaxOutputChannels]);
        readonly StateVarsBlock TalkToBusesGroupChangedSv = new(new byte[MaxOutputChannels]);

        #region MonitorObj remote buttons/artefacts
        StateVarsSwitch MenuSwitchSV = new(0);
        StateVarsSwitch BackSwitchSV = new(0);
        StateVarsSwitch CueSwitchSV = new(0);
        StateVarsSwitch CueSwitchPressandHoldSv = new(0);
        /// <summary>
        /// AddButtonDrivers creates these colour state variables with the values 32, 16 and 96.
        /// Those values match none of MenuOn, BackOn, CueOn or LedOff, so the first
        /// UpdateMenuButtonColours call writes and notifies all three.
        /// </summary>
        StateVarsSwitch MenuSwitchColourSV;
        StateVarsSwitch BackSwitchColourSV;
        StateVarsSwitch CueSwitchColourSV;
        /// <summary>
        /// Colour values written by UpdateMenuButtonColours. Each button has its own on value, and
        /// all three share LedOff (0) when dark.
        /// </summary>
        private byte MenuOn = 0x22;
        private byte BackOn = 0x11;
        private byte CueOn = 102;
        private byte LedOff = 0;
        #endregion

        /// <summary>
        /// Four calibration tables, filled in the order the XML file lists them. Slot 0 supplies
        /// LCR_Fader (its Table_10dBs) and the three talkback trims and levels (its Table_0dBs);
        /// slots 1 to 3 supply the phones, monitor LR and wedge faders.
        /// </summary>
        public FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[4];
        /// <summary>
        /// Set true only at the end of AudioRackRunnin, after the assignment set has been
        /// activated.
        /// </summary>
        public bool RunningFlag = false;

        /// <summary>
        /// Keyed by control id. EntryPointMessage decodes incoming data into these entries, getSV
        /// returns them, and the constructor sets this object as the Parent of each one.
        /// </summary>
        public Dictionary<StateVariableIDs.MonitorSurfaceCtrlIDs, StateVars> SvMap = new();
        /// <summary>
        /// Instance map of hardware handlers. It is a different map from the local of the same name
        /// in addHardwareEventsIn, which fills the device manager's map instead.
        /// </summary>
        public Dictionary<HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new();
        /// <summary>
        /// One handler per state variable id, keyed by ushort so that a message's SvParamID can be
        /// used for lookup without a cast.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new();

        #endregion
        #region constructors and initialisation

        /// <summary>
        /// Works in a fixed order: default tables, calibration load or creation, creation of the
        /// constructor's controls, the two group blocks, AddButtonDrivers, then the Parent link for
        /// every SvMap entry. Calibration must come first because each fader reads FaderTableArray
        /// when CalibrateFader is called. The Parent loop must come last because AddButtonDrivers
        /// adds most of the state variables.
        /// </summary>
        public MonitorObj(DeviceManager dm) : base(dm)
        {
            // A DeviceManager that is not a CentreSurfaceDm throws InvalidCastException here,
            // before anything is built.
            MyDeviceManager = (CentreSurfaceDm)dm;


            // Default tables make sure no slot is null, even when the file is missing, holds fewer
            // than four faders or fails part way through parsing.
            for (int x = 0; x < 4; x++)
            {
                FaderTableArray[x] = new FaderCalData.faderDataTable();
            }
            // setup the cal XML file reader and if there is no file create one
            var ProgramDataDir = new DirectoryInfo(Environment.SystemDirectory);
            // The bay name picks the calibration file. Monitor1 and Recorder1 share LeftBay, the
            // 2s share RightBay and the 3s share MiddleBay; any other server id keeps "No_Name"
            // and so uses FaderCal_No_Name.xml.
            string BayName = "No_Name";
            switch (Parent.DeviceServerID)
            {
                case Galritra.Messages.Message.eServerIDs.Monitor1ID:
                case Galritra.Messages.Message.eServerIDs.Recorder1ID:
                    BayName = "LeftBay";
                    break;
                case Galritra.Messages.Message.eServerIDs.Monitor2ID:
                case Galritra.Messages.Message.eServerIDs.Recorder2ID:
                    BayName = "RightBay";
                    break;
                case Galritra.Messages.Message.eServerIDs.Monitor3ID:
                case Galritra.Messages.Message.eServerIDs.Recorder3ID:
                    BayName = "MiddleBay";
                    break;
                default:
                    break;
            }

            // The folder is the system drive root joined with the ParentDirLocation setting. For
            // example, a system directory of C:\Windows gives the root "C:\", so the right bay
            // reads C:\<ParentDirLocation>\FaderCal_RightBay.xml.
            string FaderCalFilename = $"{Path.Combine(ProgramDataDir.Root.Name, Settings.Default.ParentDirLocation)}\\FaderCal_{BayName}.xml";

            // if folder does not exist then create it 
            if (!Directory.Exists(Path.Combine(ProgramDataDir.Root.Name, Settings.Default.ParentDirLocation)))
            {
                // The folder is created up front so that, when only the file is missing,
                // XmlWriter.Create in the FileNotFoundException branch has a folder to write into.
                Directory.CreateDirectory(Path.Combine(ProgramDataDir.Root.Name, Settings.Default.ParentDirLocation));
            }

            // A missing file leads to the FileNotFoundException branch, which writes defaults. Any
            // other failure is logged as critical, and construction goes on with whatever tables
            // FaderTableArray holds at that point.
            try
            {
                // see if the file exists
                var settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true };
                // Because comments and whitespace are skipped, each Read lands on the next element
                // or end element, which the TableEntry loop below relies on.
                Xmlreader = XmlReader.Create(FaderCalFilename, settings);

                // tableIndex counts fader elements in the order they appear, not by the number in
                // their name. So the first Fader_xx element found fills slot 0, whatever its
                // number.
                int tableIndex = 0;
                int dataEntryIndex = 0;

                // The outer loop visits every node, but only elements with a fader name do any
                // work. The inner loop uses up that fader's entries and stops on its end element,
                // so the next outer Read carries on after it.
                while (Xmlreader.Read())
                {
                    switch (Xmlreader.NodeType)
                    {
                        case XmlNodeType.Element: // The node is an element.
                            switch (Xmlreader.Name)
                            {
                                // Any element from Fader_01 to Fader_16 starts a new table; other
                                // element names, including the root, are passed over.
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
                                    {
                                        Console.WriteLine($"Read Cal Table for {Xmlreader.Name}");
                                        // The entry index restarts for each table, so every table
                                        // is stored from position 0.
                                        dataEntryIndex = 0;
                                        FaderTableArray[tableIndex] = new FaderCalData.faderDataTable();
                                        // read assume first is start of a cal table 

                                        // first entry in for a new table
                                        Xmlreader.Read();
                                        // read the fader cal table
                                        while (Xmlreader.Name.Equals("TableEntry"))
                                        {
                                            // For one entry, Read moves from <TableEntry> to its
                                            // first child. Each ReadElementContentAsFloat reads
                                            // one child and moves past it, which leaves the reader
                                            // on </TableEntry>. The final Read then moves to the
                                            // next <TableEntry> or to the fader's end element,
                                            // which ends the loop.
                                            Xmlreader.Read();
                                            // Children are taken by position, not by name: the
                                            // first is the bits value and the second the gain, the
                                            // same Bits-then-Gain order the default writer uses.
                                            // For example, <Bits>512</Bits><Gain>-10</Gain> stores
                                            // 512 and -10 at the current entry.
                                            float calBits = Xmlreader.ReadElementContentAsFloat();
                                            float calGain = Xmlreader.ReadElementContentAsFloat();
                                            // set the arrays 
                                            FaderTableArray[tableIndex].setData(dataEntryIndex, calBits, calGain);
                                            dataEntryIndex += 1;
                                            Xmlreader.Read(); // start of a new table entry
                                        }
                                        // Moves on to the next slot once this fader's entries have
                                        // been read.
                                        tableIndex += 1;
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;

                        case XmlNodeType.XmlDeclaration:
                            break;

                        case XmlNodeType.EndElement:
                            break;

                        default:
                            break;
                    }
                } // while (Xmlreader.Read())
                Xmlreader.Close();
            }
            catch (FileNotFoundException)
            { // no file then create a default
                // The default file is written as indented UTF-8.
                var settings = new XmlWriterSettings
                {
                    Encoding = Encoding.UTF8,
                    Indent = true
                };

                // Writes a FaderCalTable root holding four fader elements named from
                // LayerFaderNames. Each element holds getTableSize() TableEntry elements, and each
                // entry holds a Bits and a Gain child.
                Xmlwriter = XmlWriter.Create(FaderCalFilename, settings);
                Xmlwriter.WriteStartElement("FaderCalTable");
                for (int i = 0; i < 4; i++)
                {
                    // Each slot is reset to a fresh default table before its element is written.
                    FaderTableArray[i] = new FaderCalData.faderDataTable();
                    Xmlwriter.WriteStartElement(BaseObject.LayerFaderNames[i]);
                    // write th table
                    for (int j = 0; j < FaderTableArray[0].getTableSize(); j++)
                    {
                        Xmlwriter.WriteStartElement("TableEntry");
                        // For every fader, the values come from slot 0's Table_10dBs. They are
                        // formatted with InvariantCulture so that a decimal point, not a comma,
                        // reaches the file, and ReadElementContentAsFloat can parse them on the
                        // next start.
                        Xmlwriter.WriteElementString("Bits", ""+FaderTableArray[0].Table_10dBs[j,0].ToString(CultureInfo.InvariantCulture));
                        Xmlwriter.WriteElementString("Gain", "" + FaderTableArray[0].Table_10dBs[j, 1].ToString(CultureInfo.InvariantCulture));
                        Xmlwriter.WriteEndElement(); // Write out the element TableEntry 
                    }
                    Xmlwriter.WriteEndElement(); // Write out the element Fader 
                }
                Xmlwriter.WriteEndElement(); // Write out the element FaderCalTable
                Xmlwriter.WriteEndDocument(); // Write down the document
                Xmlwriter.Flush();
                Xmlwriter.Close();
            }
            catch (Exception ex)
            {
                // Logs the full exception text at Critical severity under the process name; the
                // constructor then goes on to build the controls.
                Logger.Write(string.Format("Exception {0}",ex), EcoProp.ProcessName, 0, 0, System.Diagnostics.TraceEventType.Critical);
            }
            // Each control is set up with the same steps: create it with the next handle from
            // CurrentHandle, set its off and on colours, register it by handle and by name, and
            // link it to its WPF button under key 2. The post-increment hands out the current
            // handle value and then advances the counter. The name string is what
            // addHardwareEventsIn maps hardware event ids to.
            MonitorSourceLR_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "Monitor_Source_LR");
            MonitorSourceLR_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrGrn);
            MyDeviceManager.ObjectHandleMap.Add(MonitorSourceLR_SW.Handle, MonitorSourceLR_SW);
            MyDeviceManager.ObjectNameMap.Add(MonitorSourceLR_SW.Name, MonitorSourceLR_SW);
            MonitorSourceLR_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.Monitor_Source_LR);

            MonitorSourceC_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "Monitor_Source_C");
            MonitorSourceC_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrGrn);
            MyDeviceManager.ObjectHandleMap.Add(MonitorSourceC_SW.Handle, MonitorSourceC_SW);
            MyDeviceManager.ObjectNameMap.Add(MonitorSourceC_SW.Name, MonitorSourceC_SW);
            MonitorSourceC_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.SelectC_Sw);

            PhonesOn_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "PhonesOn");
            PhonesOn_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrOrg);
            MyDeviceManager.ObjectHandleMap.Add(PhonesOn_SW.Handle, PhonesOn_SW);
            MyDeviceManager.ObjectNameMap.Add(PhonesOn_SW.Name, PhonesOn_SW);
            PhonesOn_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.PhonesOnSw);

            MonitorOn_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "MonitorOn");
            MonitorOn_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrOrg);
            MyDeviceManager.ObjectHandleMap.Add(MonitorOn_SW.Handle, MonitorOn_SW);
            MyDeviceManager.ObjectNameMap.Add(MonitorOn_SW.Name, MonitorOn_SW);
            MonitorOn_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.MonitorOnSw);

            Phones_Fader = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "Phones_Fader");
            // The phones fader uses slot 1's Table_0dBs; the monitor LR and wedge faders below use
            // slots 2 and 3.
            Phones_Fader.CalibrateFader(FaderTableArray[1].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(Phones_Fader.Handle, Phones_Fader);
            MyDeviceManager.ObjectNameMap.Add(Phones_Fader.Name, Phones_Fader);

            MonitorLR_Fader = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "MonitorLR_Fader");
            MonitorLR_Fader.CalibrateFader(FaderTableArray[2].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(MonitorLR_Fader.Handle, MonitorLR_Fader);
            MyDeviceManager.ObjectNameMap.Add(MonitorLR_Fader.Name, MonitorLR_Fader);

            MonitorWedge_Fader = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "MonitorWedge_Fader");
            MonitorWedge_Fader.CalibrateFader(FaderTableArray[3].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(MonitorWedge_Fader.Handle, MonitorWedge_Fader);
            MyDeviceManager.ObjectNameMap.Add(MonitorWedge_Fader.Name, MonitorWedge_Fader);

            MonitorDim_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "MonitorDim");
            MonitorDim_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrAmb);
            MyDeviceManager.ObjectHandleMap.Add(MonitorDim_SW.Handle, MonitorDim_SW);
            MyDeviceManager.ObjectNameMap.Add(MonitorDim_SW.Name, MonitorDim_SW);
            MonitorDim_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.MonitorDimSw);

            MonitorMonoChk_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "MonitorMonoChk");
            // The mono check is put into StandardToggle mode through its mode state variable.
            MonitorMonoChk_SW.SwitchModeSV.Data = (byte)(SwitchObj.SwitchModes.StandardToggle);
            MonitorMonoChk_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrAmb);
            MyDeviceManager.ObjectHandleMap.Add(MonitorMonoChk_SW.Handle, MonitorMonoChk_SW);
            MyDeviceManager.ObjectNameMap.Add(MonitorMonoChk_SW.Name, MonitorMonoChk_SW);
            MonitorMonoChk_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.MonoChkSw);

            LCR_On_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "LCR_On");
            LCR_On_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrOrg);
            MyDeviceManager.ObjectHandleMap.Add(LCR_On_SW.Handle, LCR_On_SW);
            MyDeviceManager.ObjectNameMap.Add(LCR_On_SW.Name, LCR_On_SW);
            LCR_On_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.OnSwLCR);

            LCR_Sel_SW = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "LCR_Sel");
            LCR_Sel_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(LCR_Sel_SW.Handle, LCR_Sel_SW);
            MyDeviceManager.ObjectNameMap.Add(LCR_Sel_SW.Name, LCR_Sel_SW);
            LCR_Sel_SW.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.SelectSwLCR);

            LCR_Fader = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "LCR_Fader");
            // LCR_Fader is the only fader here calibrated with Table_10dBs rather than Table_0dBs.
            LCR_Fader.CalibrateFader(FaderTableArray[0].Table_10dBs);
            MyDeviceManager.ObjectHandleMap.Add(LCR_Fader.Handle, LCR_Fader);
            MyDeviceManager.ObjectNameMap.Add(LCR_Fader.Name, LCR_Fader);
            
            // adding SVs to map
            SvMap.Add(MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus, TalkToBusesGroupStatusSv);
            // Both group blocks are registered here, before AddButtonDrivers adds the rest. Each
            // gets its handler under the same id so that EntryPointMessage can decode the block
            // and then dispatch.
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus, TalkToBusesGroupStatus_Function);
            SvMap.Add(MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, TalkToBusesGroupChangedSv);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, TalkToBusesGroupChanged_Function);

            Ext_TB_Trim = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "Ext_TB_Trim");
            // Ext_TB_Trim, TB_to_Phones_Trim and Talkback_level all share slot 0's Table_0dBs.
            Ext_TB_Trim.CalibrateFader(FaderTableArray[0].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(Ext_TB_Trim.Handle, Ext_TB_Trim);
            MyDeviceManager.ObjectNameMap.Add(Ext_TB_Trim.Name, Ext_TB_Trim);

            TB_to_Phones_Trim = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "TB_to_Phones_Trim");
            TB_to_Phones_Trim.CalibrateFader(FaderTableArray[0].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(TB_to_Phones_Trim.Handle, TB_to_Phones_Trim);
            MyDeviceManager.ObjectNameMap.Add(TB_to_Phones_Trim.Name, TB_to_Phones_Trim);

            Talkback_level = FaderObj.Factory(dm, MyDeviceManager.CurrentHandle++, "Talkback_level");
            Talkback_level.CalibrateFader(FaderTableArray[0].Table_0dBs);
            MyDeviceManager.ObjectHandleMap.Add(Talkback_level.Handle, Talkback_level);
            MyDeviceManager.ObjectNameMap.Add(Talkback_level.Name, Talkback_level);

            SoloClearSwitch = SwitchObj.Factory(dm, MyDeviceManager.CurrentHandle++, "SoloClearSwitch");
            // Solo clear uses SclrOff for both states, runs in Momentary mode and sets
            // ColourStatusMode. Its hardware driver is attached in AddButtonDrivers, so this
            // assignment must come before that call.
            SoloClearSwitch.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrOff);
            MyDeviceManager.ObjectHandleMap.Add(SoloClearSwitch.Handle, SoloClearSwitch);
            MyDeviceManager.ObjectNameMap.Add(SoloClearSwitch.Name, SoloClearSwitch);
            SoloClearSwitch.setSwitchMode((byte)SwitchObj.SwitchModes.Momentary);
            SoloClearSwitch.ColourStatusMode = true;
            SoloClearSwitch.WindObjMap.Add(2, (Button)((CentreSurfaceDm)dm).MyMainWindows.SoloClearSwitch);

            // Most state variables and the talkback, mute-all and master-select controls are
            // created inside this call.
            this.AddButtonDrivers();
            // Sets this object as the Parent of every state variable in SvMap. It comes after
            // AddButtonDrivers so that the entries added there are included.
            foreach (KeyValuePair<StateVariableIDs.MonitorSurfaceCtrlIDs, StateVars> sv in SvMap)
            {
                StateVars state = sv.Value;
                state.Parent = this;
            }

        }
        #endregion  

        /// <summary>
        /// Attaches the solo-clear driver and creates the talkback-on and mute-all buttons through
        /// the device manager. It also registers the talkback and remote-menu state variables with
        /// their handlers, and creates the talk-to-bus, talkback routing and master select
        /// switches. It uses SoloClearSwitch, so the constructor must assign that field first.
        /// </summary>
        private void AddButtonDrivers()
        {
            SwitchDrv driver;
            driver = new SwitchDrv(MyDeviceManager, MonitorSwitchRef.SoloClear);
            // The driver is attached under key 2, the same key the constructor uses in WindObjMap.
            SoloClearSwitch.AddDriverFunction(2, driver);
            Talkback_On_SW = MyDeviceManager.CreateSurfaceButton("Talkback_On", SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed, MonitorSwitchRef.Talkback_On,
                MyDeviceManager.MyMainWindows.Talkback_On, SwitchObj.SwitchModes.StandardToggle);
            Talkback_On_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;
            // Adds six talkback switches, three gain levels and two user-option switches. The user
            // options get no handler of their own; updateTalkbackButtons writes them from the
            // Talk_To_Bus and Talk_To_Buses switches.
            SvMap.Add(MonitorSurfaceCtrlIDs.Talkback_On_SW, TB_OnSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.Talk_To_Bus_SW, TB_busSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.Talk_To_Buses_SW, TB_busesSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.TalkbackOnPhones, TB_PhonesSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW, ExtTB_MonSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, ExtTB_PhonesSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.TABLevel, ExtTB_levelSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.Talkback_level, TB_levelSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.PhonesTB_level, PhonesTB_levelSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.TalktoBusUserOption, TB_busUserOptionSv);
            SvMap.Add(MonitorSurfaceCtrlIDs.TalktoBusesUserOption, TB_busesUserOptionSv);
            // add SVs for the remote menu and buttons
            MenuSwitchColourSV = new StateVarsSwitch(32);
            BackSwitchColourSV = new StateVarsSwitch(16);
            CueSwitchColourSV = new StateVarsSwitch(96);
            SvMap.Add(MonitorSurfaceCtrlIDs.MenuSwitchColour, MenuSwitchColourSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.BackSwitchColour, BackSwitchColourSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.CueListSwitchColour, CueSwitchColourSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.MenuSwitch, MenuSwitchSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.BackSwitch, BackSwitchSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.CueListSwitch, CueSwitchSV);
            SvMap.Add(MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, CueSwitchPressandHoldSv);

            // wire up the state vars in the map to the SW handlers
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Talkback_On_SW, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.TalkbackOnPhones, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, updateTalkbackButtons);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.PhonesTB_level, updateTalkbackStrings);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.Talkback_level, updateTalkbackStrings);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.TABLevel, updateTalkbackStrings);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.MenuSwitchColour, UpdateMenuButtonColoursSvs);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.BackSwitchColour, UpdateMenuButtonColoursSvs);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.CueListSwitchColour, UpdateMenuButtonColoursSvs);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.MenuSwitch, SendButtonPress);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.BackSwitch, SendButtonPress);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.CueListSwitch, SendButtonPress);
            SvFunctionMap.Add((ushort)MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, SendButtonPress);


            // The mute-all button is created in StandardToggle mode, then given a flash pair of
            // LED_FAST_PHASE_1 and LED_OFF.
            this.MUTE_ALL_SW = MyDeviceManager.CreateSurfaceButton("Mute_All", SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrAmb, MonitorSwitchRef.MUTE_ALL,
                MyDeviceManager.MyMainWindows.Mute_All, SwitchObj.SwitchModes.StandardToggle);
            this.MUTE_ALL_SW.SetupFlashOnOff(SwitchDrv.SwitchFlash.LED_FAST_PHASE_1, SwitchDrv.SwitchFlash.LED_OFF);
            // create the switches 
            Talk_To_Bus_SW = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Talk_To_Bus");
            Talk_To_Bus_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(Talk_To_Bus_SW.Handle, Talk_To_Bus_SW);
            MyDeviceManager.ObjectNameMap.Add(Talk_To_Bus_SW.Name, Talk_To_Bus_SW);
            Talk_To_Bus_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;

            Talk_To_Buses_SW = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Talk_To_Buses");
            Talk_To_Buses_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(Talk_To_Buses_SW.Handle, Talk_To_Buses_SW);
            MyDeviceManager.ObjectNameMap.Add(Talk_To_Buses_SW.Name, Talk_To_Buses_SW);
            Talk_To_Buses_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;

            Ext_TB_To_Monitor_SW = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Ext_TB_To_Monitor");
            Ext_TB_To_Monitor_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(Ext_TB_To_Monitor_SW.Handle, Ext_TB_To_Monitor_SW);
            MyDeviceManager.ObjectNameMap.Add(Ext_TB_To_Monitor_SW.Name, Ext_TB_To_Monitor_SW);
            Ext_TB_To_Monitor_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;

            Ext_TB_To_Phones_SW = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Ext_TB_To_Phones");
            Ext_TB_To_Phones_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(Ext_TB_To_Phones_SW.Handle, Ext_TB_To_Phones_SW);
            MyDeviceManager.ObjectNameMap.Add(Ext_TB_To_Phones_SW.Name, Ext_TB_To_Phones_SW);
            Ext_TB_To_Phones_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;

            Int_TB_To_Phones_SW = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Int_TB_To_Phones");
            Int_TB_To_Phones_SW.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrRed);
            MyDeviceManager.ObjectHandleMap.Add(Int_TB_To_Phones_SW.Handle, Int_TB_To_Phones_SW);
            MyDeviceManager.ObjectNameMap.Add(Int_TB_To_Phones_SW.Name, Int_TB_To_Phones_SW);

            Int_TB_To_Phones_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.StandardToggle;

            // Four master selects, yellow when on. Further down, each gets a SwitchDrv for its
            // MonitorSwitchRef and its WPF button under key 2.
            MasterSel1 = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Master_Sel1");
            MasterSel1.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrYel);
            MyDeviceManager.ObjectHandleMap.Add(MasterSel1.Handle, MasterSel1);
            MyDeviceManager.ObjectNameMap.Add(MasterSel1.Name, MasterSel1);
            MasterSel2 = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Master_Sel2");
            MasterSel2.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrYel);
            MyDeviceManager.ObjectHandleMap.Add(MasterSel2.Handle, MasterSel2);
            MyDeviceManager.ObjectNameMap.Add(MasterSel2.Name, MasterSel2);
            MasterSel3 = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Master_Sel3");
            MasterSel3.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrYel);
            MyDeviceManager.ObjectHandleMap.Add(MasterSel3.Handle, MasterSel3);
            MyDeviceManager.ObjectNameMap.Add(MasterSel3.Name, MasterSel3);
            MasterSel4 = SwitchObj.Factory(MyDeviceManager, MyDeviceManager.CurrentHandle++, "Master_Sel4");
            MasterSel4.SetOffOnColours(SwitchDrv.SwitchColours.SclrOff, SwitchDrv.SwitchColours.SclrYel);
            MyDeviceManager.ObjectHandleMap.Add(MasterSel4.Handle, MasterSel4);
            MyDeviceManager.ObjectNameMap.Add(MasterSel4.Name, MasterSel4);

            driver = new SwitchDrv(MyDeviceManager, MonitorSwitchRef.MasterFaderSEL1);
            MasterSel1.AddDriverFunction(2, driver);
            MasterSel1.WindObjMap.Add(2, (Button)MyDeviceManager.MyMainWindows.MasterSel1);

            driver = new SwitchDrv(MyDeviceManager, MonitorSwitchRef.MasterFaderSEL2);
            MasterSel2.AddDriverFunction(2, driver);
            MasterSel2.WindObjMap.Add(2, (Button)MyDeviceManager.MyMainWindows.MasterSel2);

            driver = new SwitchDrv(MyDeviceManager, MonitorSwitchRef.MasterFaderSEL3);
            MasterSel3.AddDriverFunction(2, driver);
            MasterSel3.WindObjMap.Add(2, (Button)MyDeviceManager.MyMainWindows.MasterSel3);

            driver = new SwitchDrv(MyDeviceManager, MonitorSwitchRef.MasterFaderSEL4);
            MasterSel4.AddDriverFunction(2, driver);
            MasterSel4.WindObjMap.Add(2, (Button)MyDeviceManager.MyMainWindows.MasterSel4);
        }
        /// <summary>
        /// Builds the "Monitor Startup Set", activates it and then raises RunningFlag. Surface
        /// controls are bound to MonitorControllerName events, the master selects and mute-all to
        /// "Audio Rack" events. The this.Name entries pair each source id with ids of this object's
        /// own SvMap. Fader bindings pass 1 and 2 after the id, and every binding to a
        /// CentSurfSoftwareSVs id on a control passes 5 and 5.
        /// </summary>
        public void AudioRackRunnin()
        {
            AssignmentSet AR = new AssignmentSet("Monitor Startup Set", MyDeviceManager);
            // set up to receive
            AR.AddAssignment(MonitorSourceLR_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorSourceLR_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorSourceC_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorSourceC_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(PhonesOn_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.PhonesOn_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorOn_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorOn_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Phones_Fader.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Phones_Fader,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorLR_Fader.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorLR_Fader,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorWedge_Fader.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorWedge_Fader,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorDim_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorDim_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MonitorMonoChk_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.MonitorMonoChk_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(LCR_On_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.LCR_On_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // LCR_Sel has two bindings: its controller id with 0 and 0, and the LCR_Source_St
            // software id.
            AR.AddAssignment(LCR_Sel_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.LCR_Sel_SW,
                0, 0, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(LCR_Sel_SW.Name, MonitorControllerName, (ushort)CentSurfSoftwareSVs.LCR_Source_St,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(LCR_Fader.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.LCR_Fader,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Talk_To_Bus_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Talk_To_Buses_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Talkback_On_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talkback_On_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Talkback_level.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talkback_level,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Ext_TB_To_Monitor_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Ext_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // Both external talkback switches also bind to the same TalkbackSource software id.
            AR.AddAssignment(Ext_TB_To_Monitor_SW.Name, MonitorControllerName, (ushort)CentSurfSoftwareSVs.TalkbackSource,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Ext_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)CentSurfSoftwareSVs.TalkbackSource,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Int_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(SoloClearSwitch.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.SoloClearSwitch_SW,
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(SoloClearSwitch.Name, MonitorControllerName, (ushort)CentSurfSoftwareSVs.TalkbackClearAll_St,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(Ext_TB_Trim.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_Trim,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(TB_to_Phones_Trim.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.TB_to_Phones_Trim,
                1, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // Listen for Audio Processing hardware events
            AR.AddAssignment(MUTE_ALL_SW.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.queryMaster, 
                0, 2, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);

            // Each master select is bound twice: here to the Audio Rack's MonitorSelect hardware
            // event with 0 and 0, and below to its MasterSel software id.
            AR.AddAssignment(MasterSel1.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MonitorSelect1_Hw,
                0, 0, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel2.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MonitorSelect2_Hw,
                0, 0, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel3.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MonitorSelect3_Hw,
                0, 0, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel4.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MonitorSelect4_Hw,
                0, 0, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // change back of Monitor selects
            AR.AddAssignment(MasterSel1.Name, "Audio Rack", (ushort)CentSurfSoftwareSVs.MasterSel1,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel2.Name, "Audio Rack", (ushort)CentSurfSoftwareSVs.MasterSel2,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel3.Name, "Audio Rack", (ushort)CentSurfSoftwareSVs.MasterSel3,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(MasterSel4.Name, "Audio Rack", (ushort)CentSurfSoftwareSVs.MasterSel4,
                5, 5, Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);

            // In the this.Name entries, both ids after the source are keys of this object's SvMap.
            // TalkToBusesGroup_St is paired with TalkToBusesGroupChanged and
            // TalkToBusesGroupStatus, the two blocks whose handlers are registered in the
            // constructor.
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)CentSurfSoftwareSVs.TalkToBusesGroup_St,
               (ushort)MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, (ushort)MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talkback_On_SW,
               (ushort)MonitorSurfaceCtrlIDs.Talkback_On_SW, (ushort)MonitorSurfaceCtrlIDs.Talkback_On_SW,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW,
               (ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW,
               (ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW, (ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW,
               (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Monitor_SW,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW,
               (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // Int_TB_To_Phones_SW is paired with the TalkbackOnPhones id, which is handled by
            // updateTalkbackButtons.
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW,
               (ushort)MonitorSurfaceCtrlIDs.TalkbackOnPhones, (ushort)MonitorSurfaceCtrlIDs.TalkbackOnPhones,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // Ext_TB_Trim is paired with TABLevel here, and TB_to_Phones_Trim below with
            // PhonesTB_level. Both are handled by updateTalkbackStrings.
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Ext_TB_Trim,
               (ushort)MonitorSurfaceCtrlIDs.TABLevel, (ushort)MonitorSurfaceCtrlIDs.TABLevel,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.Talkback_level,
               (ushort)MonitorSurfaceCtrlIDs.Talkback_level, (ushort)MonitorSurfaceCtrlIDs.Talkback_level,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, MonitorControllerName, (ushort)MonitorSurfaceCtrlIDs.TB_to_Phones_Trim,
               (ushort)MonitorSurfaceCtrlIDs.PhonesTB_level, (ushort)MonitorSurfaceCtrlIDs.PhonesTB_level,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            // talkback user options and remote menu buttons from the audio rack
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.TalkToBusUserOption,
               (ushort)MonitorSurfaceCtrlIDs.TalktoBusUserOption, (ushort)MonitorSurfaceCtrlIDs.TalktoBusUserOption,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.TalkToBusesUserOption,
               (ushort)MonitorSurfaceCtrlIDs.TalktoBusesUserOption, (ushort)MonitorSurfaceCtrlIDs.TalktoBusesUserOption,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MenuBtn,
               (ushort)MonitorSurfaceCtrlIDs.MenuSwitch, (ushort)MonitorSurfaceCtrlIDs.MenuSwitch,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.BackBtn,
               (ushort)MonitorSurfaceCtrlIDs.BackSwitch, (ushort)MonitorSurfaceCtrlIDs.BackSwitch,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.CueBtn,
               (ushort)MonitorSurfaceCtrlIDs.CueListSwitch, (ushort)MonitorSurfaceCtrlIDs.CueListSwitch,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.CueBtnPressandHold,
               (ushort)MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, (ushort)MonitorSurfaceCtrlIDs.CueListSwitchPressandHold,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.MenuBtnColour,
               (ushort)MonitorSurfaceCtrlIDs.MenuSwitchColour, (ushort)MonitorSurfaceCtrlIDs.MenuSwitchColour,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.BackBtnColour,
               (ushort)MonitorSurfaceCtrlIDs.BackSwitchColour, (ushort)MonitorSurfaceCtrlIDs.BackSwitchColour,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);
            AR.AddAssignment(this.Name, "Audio Rack", (ushort)AudioRackHardwareEvents.CueBtnColour,
               (ushort)MonitorSurfaceCtrlIDs.CueListSwitchColour, (ushort)MonitorSurfaceCtrlIDs.CueListSwitchColour,
              Message.eConnectionControlCodes.MidiD2HCtrlChg, Message.eEventMode.HardwareChange);

            // Activation comes after every assignment has been added, and RunningFlag is raised
            // only once it returns.
            AR.ActivateSet();
            RunningFlag = true;
        }

        #region Control surface handlers
        /// <summary>
        /// Reads the switch state variable for the given id, and queues an update of the matching
        /// button when the talkback window exists. For the two talk-to-bus switches, it also copies
        /// the value into the user-option state variable and notifies that variable's subscribers.
        /// For example, Talk_To_Buses_SW decoded as 1 sets TB_busesUserOptionSv to 1 and notifies.
        /// </summary>
        public void updateTalkbackButtons(ushort data)
        {
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)data, out state);
            // Convert.ToBoolean on the numeric value gives true for any nonzero value, so both 1
            // and 255 tick the button.
            bool Checked = Convert.ToBoolean(((StateVarsSwitch)state).Data);
            if (MyDeviceManager.MainMenu != null && MyDeviceManager.MainMenu.TalkbackWindow != null)
            {
                // BeginInvoke queues the UI change on this object's dispatcher without blocking
                // the message path. data and Checked are captured before queueing, so the window
                // sees the values from this call.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    // update checkbuttons on cloned talkback window 
                    this.MyDeviceManager.MainMenu.TalkbackWindow.updatePageButtons(data, Checked);
                });
            }
            
            // send messages to inform listeners of the talk to bus user options
            if (data == (ushort)MonitorSurfaceCtrlIDs.Talk_To_Bus_SW)
            {
                // The user-option state variable takes the same value as the switch, then pushes
                // it to its subscribers.
                TB_busUserOptionSv.Data = ((StateVarsSwitch)state).Data;
                TB_busUserOptionSv.NotifySubscriber();
            }
            else if (data == (ushort)MonitorSurfaceCtrlIDs.Talk_To_Buses_SW)
            {
                TB_busesUserOptionSv.Data = ((StateVarsSwitch)state).Data;
                TB_busesUserOptionSv.NotifySubscriber();
            }
        }
        /// <summary>
        /// Formats the gain state variable as its value followed by " dB" and queues that text to
        /// the talkback window label for the id. For example, a value of -6 becomes "-6 dB".
        /// </summary>
        public void updateTalkbackStrings(ushort data)
        {
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)data, out state);
            // Convert.ToString uses the current culture, so any fractional part is shown with that
            // culture's decimal separator.
            string label = Convert.ToString(((StateVarsGain)state).Data) + " dB";
            if (MyDeviceManager.MainMenu != null && MyDeviceManager.MainMenu.TalkbackWindow != null)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)delegate ()
                {
                    this.MyDeviceManager.MainMenu.TalkbackWindow.updatePageLabels(data, label);
                });
            }
        }
        public void UpdateMenuButtonColoursSvs(ushort data)
        {

        }
        /// <summary>
        /// Forwards a remote menu, back or cue-list press as a spoofed switch message. SetServer is
        /// given the automation controller's handle and the device manager's handle, the id picks
        /// the MenuButtonOffsets parameter, and the value is copied from the switch state variable.
        /// SpoofData is called after Data is set and before SendSpoof.
        /// </summary>
        public void SendButtonPress(ushort data)
        {
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)data, out state);
            // A new SpoofSwitch is built for every press.
            SpoofSwitch spoof = new SpoofSwitch(MyDeviceManager.AutomationController);
            // Set up the message.
            spoof.SetServer(MyDeviceManager.AutomationController.Handle, MyDeviceManager.Handle);
            switch (data)
            {
                case (ushort)MonitorSurfaceCtrlIDs.MenuSwitch:
                    spoof.SvParamID = (ushort)MenuButtonOffsets.MenuBtnPress;
                    break;
                case (ushort)MonitorSurfaceCtrlIDs.BackSwitch:
                    spoof.SvParamID = (ushort)MenuButtonOffsets.BackBtnPress;
                    break;
                case (ushort)MonitorSurfaceCtrlIDs.CueListSwitch:
                    spoof.SvParamID = (ushort)MenuButtonOffsets.CueListBtnPress;
                    break;
                case (ushort)MonitorSurfaceCtrlIDs.CueListSwitchPressandHold:
                    spoof.SvParamID = (ushort)MenuButtonOffsets.CueListBtnPressandHold;
                    break;
                // The switch statement sets SvParamID only for the four button ids, and those are
                // the only ids registered for this handler.
                default: break;
            }
            spoof.Data = ((StateVarsSwitch)state).Data;
            spoof.SpoofData();
            spoof.SendSpoof();
        }
        /// <summary>
        /// While the menu is shown, each button's colour follows its CentreScreenStatus flag: its
        /// on value when the flag is set, LedOff (0) when it is clear. Otherwise Back is turned off
        /// while Menu and Cue take their on values. A state variable is written and notified only
        /// when its value changes, so repeat calls with the same status send nothing.
        /// </summary>
        public void UpdateMenuButtonColours()
        {
            // The null-conditional operator together with ?? false treats a missing MenuEx the
            // same as a hidden one.
            if (MyDeviceManager.MenuEx?.IShown ?? false)
            {
                if (MyDeviceManager.CentreScreenStatus.MenuDisplay)
                {
                    if (MenuSwitchColourSV.Data != MenuOn)
                    {
                        this.MenuSwitchColourSV.Data = this.MenuOn;
                        this.MenuSwitchColourSV.NotifySubscriber();
                    }

                }
                else
                {
                    if (MenuSwitchColourSV.Data != LedOff)
                    {
                        this.MenuSwitchColourSV.Data = this.LedOff;
                        this.MenuSwitchColourSV.NotifySubscriber();
                    }
                }
                if (MyDeviceManager.CentreScreenStatus.Back)
                {
                    if (BackSwitchColourSV.Data != BackOn)
                    {
                        this.BackSwitchColourSV.Data = this.BackOn;
                        this.BackSwitchColourSV.NotifySubscriber();
                    }

                }
                else
                {
                    if (BackSwitchColourSV.Data != LedOff)
                    {
                        this.BackSwitchColourSV.Data = this.LedOff;
                        this.BackSwitchColourSV.NotifySubscriber();
                    }
                }
                if (MyDeviceManager.CentreScreenStatus.CueListDisplay)
                {
                    if (CueSwitchColourSV.Data != CueOn)
                    {
                        this.CueSwitchColourSV.Data = this.CueOn;
                        this.CueSwitchColourSV.NotifySubscriber();
                    }

                }
                else
                {
                    if (CueSwitchColourSV.Data != LedOff)
                    {
                        this.CueSwitchColourSV.Data = this.LedOff;
                        this.CueSwitchColourSV.NotifySubscriber();
                    }
                }

            }
            else
            {
                // Starting from the initial values with the menu hidden, Back goes from 16 to 0,
                // Cue from 96 to 102 and Menu from 32 to 34, giving three notifications. A second
                // call finds all three already equal and sends none.
                if (BackSwitchColourSV.Data != LedOff)
                {
                    this.BackSwitchColourSV.Data = this.LedOff;
                    this.BackSwitchColourSV.NotifySubscriber();
                }
                if (CueSwitchColourSV.Data != CueOn)
                {
                    this.CueSwitchColourSV.Data = this.CueOn;
                    this.CueSwitchColourSV.NotifySubscriber();
                }
                if (MenuSwitchColourSV.Data != MenuOn)
                {
                    this.MenuSwitchColourSV.Data = this.MenuOn;
                    this.MenuSwitchColourSV.NotifySubscriber();
                }
            }
        }
        public void MenuClosedUpdateLeds(bool IsShown)
        {
            
        }

        /// <summary>
        /// The getter reads the mute-all switch status; the setter ignores the value it is given.
        /// </summary>
        public byte GetMasterMuteProperty
        {
            get
            {
                return this.MUTE_ALL_SW.getSwitchStatus();
            }
            set
            {
            }
        }
        public void MuteHardwareEvent(byte[] DataBlock, BaseObject.HardwareEventIds HardwareEvent)
        {
            // Passes the data block and the event id unchanged to the mute-all switch's
            // HardwareEvent.
            this.MUTE_ALL_SW.HardwareEvent(DataBlock, HardwareEvent); // update the button!
        }


        #endregion Control surface handlers
        #region Defined functions

        /// <summary>
        /// Maps hardware event ids to control names in the device manager's map; the local variable
        /// hides the field of the same name. Each string must equal the Name the control was
        /// created with, for example Hardware_MonitorDim_SW to "MonitorDim". Dictionary.Add throws
        /// ArgumentException on an id already present, so this may run only once per device
        /// manager.
        /// </summary>
        public void addHardwareEventsIn()
        {
            Dictionary<HardwareEventIds, string> HardwareEventMap = MyDeviceManager.HardwareEventMap;
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorSourceLR_SW, "Monitor_Source_LR");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorSourceC_SW, "Monitor_Source_C");
            HardwareEventMap.Add(HardwareEventIds.Hardware_PhonesOn_SW, "PhonesOn");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorOn_SW, "MonitorOn");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Phones_Fader, "Phones_Fader");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorLR_Fader, "MonitorLR_Fader");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorWedge_Fader, "MonitorWedge_Fader");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorDim_SW, "MonitorDim");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MonitorMonoChk_SW, "MonitorMonoChk");
            HardwareEventMap.Add(HardwareEventIds.Hardware_LCR_On_SW, "LCR_On");
            HardwareEventMap.Add(HardwareEventIds.Hardware_LCR_Sel_SW, "LCR_Sel");
            HardwareEventMap.Add(HardwareEventIds.Hardware_LCR_Fader, "LCR_Fader");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Talk_To_Bus_SW, "Talk_To_Bus");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Talk_To_Buses_SW, "Talk_To_Buses");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Talkback_On_SW, "Talkback_On");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Talkback_level, "Talkback_level");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Ext_TB_To_Monitor_SW, "Ext_TB_To_Monitor");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Ext_TB_To_Phones_SW, "Ext_TB_To_Phones");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Int_TB_To_Phones_SW, "Int_TB_To_Phones");
            HardwareEventMap.Add(HardwareEventIds.Hardware_S_I_P_SW, "S_I_P");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MUTE_ALL_SW, "Mute_All");
            HardwareEventMap.Add(HardwareEventIds.Hardware_Ext_TB_Trim, "Ext_TB_Trim");
            HardwareEventMap.Add(HardwareEventIds.Hardware_TB_to_Phones_Trim, "TB_to_Phones_Trim");
            HardwareEventMap.Add(HardwareEventIds.HardwareSoloClear, "SoloClearSwitch");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MasterSel1, "Master_Sel1");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MasterSel2, "Master_Sel2");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MasterSel3, "Master_Sel3");
            HardwareEventMap.Add(HardwareEventIds.Hardware_MasterSel4, "Master_Sel4");
        }
        public void DummyFunction(ushort data)
        {
        }
        /// <summary>
        /// Integer and float data messages take the same path: decode into the SvMap entry for
        /// SvParamID, then run the handler for that id, which therefore reads the value just
        /// written. Ids with no handler are only decoded. Other message types go to the base class.
        /// Exceptions are reported with a stack dump instead of being passed on, and the return
        /// value is always 0.
        /// </summary>
        public override ushort EntryPointMessage(Message message)
        { // switched here from eventmessage
            ushort SVID = 0;
            try
            {

                // work with incoming messages
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    SVID = message.SvParamID;
                    StateVars sv;
                    // TryGetValue leaves sv null for an id outside SvMap, and DecodeMessage is
                    // called in that case too.
                    SvMap.TryGetValue((MonitorSurfaceCtrlIDs)SVID, out sv);
                    DecodeMessage(message, sv);
                    CommandHandler function;
                    SvFunctionMap.TryGetValue(SVID, out function);
                    if (function != null)
                    {
                        // The handler runs only after DecodeMessage, so its SvMap lookup returns
                        // the updated value.
                        function(SVID);
                    }
                }
                else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                {
                    SVID = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((MonitorSurfaceCtrlIDs)SVID, out sv);
                    DecodeMessage(message, sv);
                    CommandHandler function;
                    SvFunctionMap.TryGetValue(SVID, out function);
                    if (function != null)
                    {
                        function(SVID);
                    }
                }
                else
                {
                    // The base class handles every message type other than the two data types; its
                    // return value is discarded.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and the stack is dumped, and the caller still receives 0.
                Globals.ReportMsgError(ex);
                BaseObject.dumpStack();
            }

            return 0;
        }

        /// <summary>
        /// Hands the decoded status block to the talkback setup window when one is open; otherwise
        /// the block is only kept in its state variable.
        /// </summary>
        public void TalkToBusesGroupStatus_Function(ushort data)
        {
            EcoReportData("TalkToBusesGroupStatus_Function");
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)data, out state);
            if (MyDeviceManager.TalkBackSetupWnd != null)
            {
                MyDeviceManager.TalkBackSetupWnd.setupTalkbackGroup(((StateVarsBlock)state).Data);
            }
        }
        /// <summary>
        /// Passes on a group change by notifying the subscribers of the changed block once it has
        /// been decoded.
        /// </summary>
        public void TalkToBusesGroupChanged_Function(ushort data)
        {
            EcoReportData("TalkToBusesGroupChanged_Function");
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)data, out state);
            state.NotifySubscriber();
        }

        /// <summary>
        /// Returns the state variable for an id. When SvMap has no entry, it logs and returns null.
        /// </summary>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars state;
            SvMap.TryGetValue((MonitorSurfaceCtrlIDs)SvNumber, out state);
            if (state == null)
            {
                Logger.Write(string.Format("Can't find SV "), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            return state;
        }

        public override void InitObject() { }
        #endregion
    }
}
