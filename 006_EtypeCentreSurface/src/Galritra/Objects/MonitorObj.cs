/*
 * Builds and wires the monitor section of a centre control surface. At construction it loads fader
 * calibration tables from a per-bay XML file, or writes a default file when none exists. It then
 * creates the monitor, talkback, mute-all and master-select switch and fader objects, registers
 * them in the device manager's handle and name maps, and fills SvMap and SvFunctionMap with its
 * own state variables and their handlers. AudioRackRunnin depends on every field the constructor
 * set: it binds these objects and variables to controller references through one AssignmentSet,
 * then raises RunningFlag. Incoming state-variable messages go through EntryPointMessage, which
 * decodes each value into its SvMap entry and calls the matching handler, while
 * UpdateMenuButtonColours keeps the three menu-button colour variables in step with the menu
 * status.
 */
namespace Galritra.Objects
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;
    using System.Xml;
    using Galritra;
    using Galritra.Data;
	using LorroFen;
	using Galritra.Messages;	
	using Galritra.Objects;
	using LorroFen.Properties;
	using Microsoft.Practices.EnterpriseLibrary.Logging;
	using static Galritra.Objects.BaseObject;

    /// <summary>
    /// Monitor object.
    /// </summary>
    public class MonitorObj : SurfaceObject
    {
        #region Declarations

        #region delegated functions

        /// <summary>
        /// CommandHandler
        /// </summary>
        /// <param name="SvID">state variable ID</param>
        public delegate void CommandHandler(ushort SvID);

        /// <summary>
        /// CallBackFunction
        /// </summary>
        /// <param name="offset">The offset</param>
        public delegate void CallBackFunction(ushort offset);

        /// <summary>
        /// hardware command handler delegate
        /// </summary>
        /// <param name="DataBlock">Contains the message data from ecc</param>
        /// <param name="HardwareEvent">current event</param>        
        public delegate void HardwareCommandHandler(byte[] DataBlock, HardwareEventIds HardwareEvent);

        #endregion delegated functions

        #region state variables   

        /// <summary>
        /// Selects the master mute group sel1 switch object.
        /// </summary>
        private SwitchObj MasterSel1;

        /// <summary>
        /// Selects the master mute group sel2 switch object.
        /// </summary>
        private SwitchObj MasterSel2;

        /// <summary>
        /// Selects the master mute group sel3 switch object
        /// </summary>
        private SwitchObj MasterSel3;

        /// <summary>
        /// Selects the master mute group sel4 switch object
        /// </summary>
        private SwitchObj MasterSel4;

        /// <summary>
        /// Talks to buses switch object.
        /// </summary>
        private SwitchObj Talk_To_Buses_SW;

        /// <summary>
        /// Talks to bus switch object.
        /// </summary>
        private SwitchObj Talk_To_Bus_SW;

        /// <summary>
        /// Extt_tbs to monitor switch object.
        /// </summary>
        private SwitchObj Ext_TB_To_Monitor_SW;

        /// <summary>
        /// Extt_tbs to phones switch object.
        /// </summary>
        private SwitchObj Ext_TB_To_Phones_SW;

        /// <summary>
        /// Intt_tbs to phones switch object.
        /// </summary>
        private SwitchObj Int_TB_To_Phones_SW;

        /// <summary>
        /// Menu switch colour state variable.
        /// Only set by parent function UpdateMenuButtonColours so
        /// the colours are set from the parents correct function.
        /// </summary>
        private StateVarsSwitch MenuSwitchColourSV = null;

        /// <summary>
        /// Back switch colour state variable.
        /// Only set by parent function UpdateMenuButtonColours so
        /// the colours are set from the parents correct function.
        /// </summary>
        private StateVarsSwitch BackSwitchColourSV = null;

        /// <summary>
        /// Cue switch colour state variable.
        /// Only set by parent function UpdateMenuButtonColours so
        /// the colours are set from the parents correct function.
        /// </summary>
        private StateVarsSwitch CueSwitchColourSV = null;

        #endregion state variables

        #region private variables

        /// <summary>
        /// LED state for off
        /// </summary>
        private byte LedOff = 0;

        #region public variables

        /// <summary>
        /// Running flag.
        /// </summary>
        public bool RunningFlag = false;

        #endregion public variables

        #region variables initialised at startup

        /// <summary>
        /// External talkback trim fader.
        /// </summary>
        private FaderObj Ext_TB_Trim;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj LCR_Fader;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj LCR_On_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj LCR_Sel_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj MonitorDim_SW;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj MonitorLR_Fader;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj MonitorMonoChk_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj MonitorOn_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj MonitorSourceC_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj MonitorSourceLR_SW;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj MonitorWedge_Fader;

        /// <summary>
        /// Mute All Switch, this is a hardware switch, that is driving
        /// the MuteAll switch in the ECC.
        /// </summary>
        private SwitchObj MUTE_ALL_SW;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj PhonesOn_SW;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj Phones_Fader;

        /// <summary>
        /// Switch to clear solo.
        /// </summary>
        private SwitchObj SoloClearSwitch;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj Talkback_level;

        /// <summary>
        /// Switch key.
        /// </summary>
        private SwitchObj Talkback_On_SW;

        /// <summary>
        /// Fader key.
        /// </summary>
        private FaderObj TB_to_Phones_Trim;

        /// <summary>
        /// Instance of XmlReader
        /// </summary>
        private XmlReader Xmlreader;

        /// <summary>
        /// Instance of XmlWriter
        /// </summary>
        private XmlWriter Xmlwriter;               

        #endregion variables initialised at startup

        #endregion private variables

        #region public variables

        /// <summary>
        /// Gets or sets the MyEccManager.
        /// </summary>
        public Etype_CentreSurface.CentreSurfaceDm MyDeviceManager { get; set; }

        #region state variable declarations

        /// <summary>
        /// Talkback On Monitor state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_OnSv = new StateVarsSwitch(0);        

        /// <summary>
        /// TB to PhonesOn state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_PhonesSv = new StateVarsSwitch(0);

        /// <summary>
        /// Ext TalkbackOn Monitor state variable.
        /// </summary>
        private readonly StateVarsSwitch ExtTB_MonSv = new StateVarsSwitch(0);

        /// <summary>
        /// Ext TB to PhonesOn state variable.
        /// </summary>
        private readonly StateVarsSwitch ExtTB_PhonesSv = new StateVarsSwitch(0);

        /// <summary>
        /// Bus pair to Talkback state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_busSv = new StateVarsSwitch(0);

        /// <summary>
        /// All Busses to Talkback state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_busesSv = new StateVarsSwitch(0);

        /// <summary>
        /// Bus pair to Talkback state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_busUserOptionSv = new StateVarsSwitch(0);

        /// <summary>
        /// All Busses to Talkback state variable.
        /// </summary>
        private readonly StateVarsSwitch TB_busesUserOptionSv = new StateVarsSwitch(0);

        /// <summary>
        /// Talkback to Monitor LR level state variable (modes 3, 4, and 5)
        /// </summary>
        private readonly StateVarsGain TB_levelSV = new StateVarsGain(DspDriver.Zero_dBs);

        /// <summary>
        /// ExtTalkback to Monitor LR level state variable (modes 3, 4, and 5)
        /// </summary>
        private readonly StateVarsGain ExtTB_levelSV = new StateVarsGain(DspDriver.Zero_dBs);

        /// <summary>
        /// Phones Talkback level state variable (modes 3, 4, and 5)
        /// </summary>
        private readonly StateVarsGain PhonesTB_levelSV = new StateVarsGain(DspDriver.Zero_dBs);

        /// <summary>
        /// Menu switch state variable.
        /// This var just needs to flag a change and then
        /// go back to the update method.
        /// </summary>
        private StateVarsSwitch MenuSwitchSV = new StateVarsSwitch(0);

        /// <summary>
        /// Back switch state variable.
        /// This var just needs to flag a change and then
        /// go back to the update method.
        /// </summary>
        private StateVarsSwitch BackSwitchSV = new StateVarsSwitch(0);

        /// <summary>
        /// Cue switch state variable.
        /// This var just needs to flag a change and then
        /// go back to the update method.
        /// </summary>
        private StateVarsSwitch CueSwitchSV = new StateVarsSwitch(0);

        /// <summary>
        /// For backing up the menu button functions state variable.
        /// This var just needs to flag a change and then
        /// go back to the update method.
        /// </summary>
        private StateVarsSwitch CueSwitchPressandHoldSv = new StateVarsSwitch(0);

        #region LED ON and OFF value

        /// <summary>
        /// The MenuOn value is used in comparison for updating led.
        /// </summary>
        private byte MenuOn = 34;

        /// <summary>
        /// The BackOn value is used to update led. 
        /// </summary>
        private byte BackOn = 17;

        /// <summary>
        /// The CueOn value is used in comparison for update led. 
        /// </summary>
        private byte CueOn = 102;

        /// <summary>
        /// Monitor Group Status
        /// </summary>
        private readonly StateVarsBlock TalkToBusesGroupStatusSv = new StateVarsBlock(new byte[BaseObject.MaxOutputChannels]);

        /// <summary>
        /// TalkToBusesGroupChanged
        /// </summary>
        private readonly StateVarsBlock TalkToBusesGroupChangedSv = new StateVarsBlock(new byte[BaseObject.MaxOutputChannels]);        

        #endregion LED ON and OFF value

        #endregion state variable declarations

        /// <summary>
        /// Gets or sets the fader calibration table
        /// </summary>
        public FaderCalData.faderDataTable[] FaderTableArray = new FaderCalData.faderDataTable[4];

        #region CALLBACK FUNCTION HOOK UP

        /// <summary>
        /// Creates a dictionary of the command handlers called on receipt of a state variable value.
        /// </summary>
        public Dictionary<StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs, StateVars> SvMap = new Dictionary<StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs, StateVars>();

        /// <summary>
        /// Creates a dictionary of the command handlers called on receipt of a state variable value.
        /// </summary>
        public Dictionary<ushort, CommandHandler> SvFunctionMap = new Dictionary<ushort, CommandHandler>();

        /// <summary>
        /// Creates a dictionary of the command handlers called on receipt of a hardware change
        /// </summary>
        public Dictionary<HardwareEventIds, HardwareCommandHandler> HardwareEventMap = new Dictionary<HardwareEventIds, HardwareCommandHandler>();

        #endregion CALLBACK FUNCTION HOOK UP

        #endregion Public variables

        #endregion Declarations

        /// <summary>
        /// Initializes a new instance of the <see cref="MonitorObj"/> class
        /// </summary>
        /// <param name="dm">Parent device manager instance</param>
        public MonitorObj(DeviceManager dm) : base(dm)
        {
            // The explicit cast requires the owning device manager to be a CentreSurfaceDm; any
            // other DeviceManager type throws InvalidCastException before a single control is
            // built. Every later step uses this typed reference for CurrentHandle, the object maps
            // and the main window.
            this.MyDeviceManager = (Etype_CentreSurface.CentreSurfaceDm)dm;
            
            // Filling all four slots up front means every later CalibrateFader call finds a table.
            // This holds even when the file has fewer than four fader sections or reading fails
            // part way; slots the file does supply are replaced by freshly built tables while it
            // is read.
            for (var i = 0; i < 4; i++)
            {
                this.FaderTableArray[i] = new FaderCalData.faderDataTable();
            }

            // Read in XML Dictionary
            DirectoryInfo directoryInfo = new DirectoryInfo(Environment.SystemDirectory);
            // Server IDs outside the three pairs below keep this default, so such a device reads
            // and writes FaderCal_No_Name.xml.
            string bay = "No_Name";
            // Two server IDs share each bay name; for example MIU_3_SERVER and MIU_8_SERVER both
            // select LeftBay and therefore the same calibration file.
            switch (this.Parent.DeviceServerID)
            {
                case Message.eServerIDs.MIU_3_SERVER:
                case Message.eServerIDs.MIU_8_SERVER:
                    {
                        bay = "LeftBay";
                        break;
                    }

                case Message.eServerIDs.MIU_4_SERVER:
                case Message.eServerIDs.MIU_9_SERVER:
                    {
                        bay = "RightBay";
                        break;
                    }

                case Message.eServerIDs.MIU_2_SERVER:
                case Message.eServerIDs.MIU_7_SERVER:
                    {
                        bay = "MiddleBay";
                        break;
                    }
            }

            // Only the drive root of the system directory is used, not the system directory
            // itself. Example: with the system directory on drive C the root name is C:\, so a
            // LeftBay device uses FaderCal_LeftBay.xml inside the ParentDirLocation folder under
            // C:\.
            string filename = string.Format("{0}\\FaderCal_{1}.xml", Path.Combine(directoryInfo.Root.Name, Settings.Default.ParentDirLocation), bay);

            // Creating the folder first means a calibration file that does not exist surfaces as
            // FileNotFoundException, the case handled by writing defaults. Without it the error
            // would be DirectoryNotFoundException, which falls to the generic logging handler
            // instead.
            if (!Directory.Exists(Path.Combine(directoryInfo.Root.Name, Settings.Default.ParentDirLocation)))
            {
                Directory.CreateDirectory(Path.Combine(directoryInfo.Root.Name, Settings.Default.ParentDirLocation));
            }            

            // The try covers only reading or creating the calibration file; the control objects
            // below are built whatever the outcome.
            try
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // Skipping comments and whitespace lets each Read land directly on the next
                // element or end tag, which the TableEntry walk below depends on.
                settings.IgnoreComments = true;
                settings.IgnoreWhitespace = true;
                this.Xmlreader = XmlReader.Create(filename, settings);
                // tableCount is the FaderTableArray slot for the next fader section in file order;
                // tempCount is the row being filled within the current table.
                int tableCount = 0;
                int tempCount = 0;

                // Read returns false at end of document, ending the loop; malformed XML throws
                // XmlException, which the generic catch logs.
                while (this.Xmlreader.Read())
                {
                    switch (this.Xmlreader.NodeType)
                    {
                        case XmlNodeType.Element:
                            {
                                switch (this.Xmlreader.Name)
                                {
                                    // Any of the sixteen section names starts a new table. The
                                    // slot is chosen by order of appearance, not by the number in
                                    // the name: the first Fader_ section read fills slot 0, and
                                    // the second fills slot 1, the table Phones_Fader is later
                                    // calibrated from.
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
                                            // Writes the section name to the console as each table
                                            // starts being read.
                                            System.Console.WriteLine("Read Cal Table for {0}", this.Xmlreader.Name);
                                            // Row numbering restarts at 0, and a fresh table
                                            // replaces whatever this slot held before.
                                            tempCount = 0;
                                            this.FaderTableArray[tableCount] = new FaderCalData.faderDataTable();
                                            // Moves from the Fader_ start tag to its first child,
                                            // normally the first TableEntry start tag; a section
                                            // with no entries leaves the reader on the section's
                                            // end tag, so the while loop is skipped.
                                            this.Xmlreader.Read();

                                            // Each pass consumes one TableEntry group. Read steps
                                            // onto Bits, and each ReadElementContentAsFloat reads
                                            // one element's text and moves past its end tag,
                                            // leaving the reader on the TableEntry end tag. The
                                            // last Read then reaches the next TableEntry or the
                                            // section end tag, whose different name stops the
                                            // loop.
                                            while (this.Xmlreader.Name == "TableEntry")
                                            {
                                                this.Xmlreader.Read();
                                                // ReadElementContentAsFloat parses the XML number
                                                // format, which matches the invariant-culture text
                                                // the default writer produces; Bits must come before
                                                // Gain because the two reads are positional.
                                                var Bits = this.Xmlreader.ReadElementContentAsFloat();
                                                var Gain = this.Xmlreader.ReadElementContentAsFloat();
                                                // Row tempCount receives the pair; for example the
                                                // third TableEntry of a section is stored as row 2.
                                                this.FaderTableArray[tableCount].setData(tempCount, Bits, Gain);
                                                tempCount++;
                                                this.Xmlreader.Read();
                                            }

                                            // The next fader section goes into the following slot.
                                            tableCount++;
                                            break;
                                        }

                                    // Other elements, including the FaderCalTable root, are passed
                                    // over and reading continues into their children.
                                    default:
                                        {
                                            break;
                                        }
                                }

                                break;
                            }

                        // End tags outside a table walk, such as a closing Fader_ tag, need no
                        // action.
                        case XmlNodeType.EndElement:
                            break;
                        case XmlNodeType.XmlDeclaration:
                            {
                                break;
                            }
                    }
                }

                this.Xmlreader.Close();
            }
            catch (FileNotFoundException)
            {
                // Reached only when the calibration file does not exist: a default file is written
                // in its place so that the next start-up can read it, while the in-memory tables
                // keep their constructed values.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.Indent = true;
                // Creates the file at the same path the reader tried, inside the folder ensured
                // above.
                this.Xmlwriter = XmlWriter.Create(filename, settings);
                this.Xmlwriter.WriteStartElement("FaderCalTable");
               
                // Writes four sections, each named by the matching LayerFaderNames entry, and
                // gives each slot a freshly constructed table as it goes.
                for (int i = 0; i < 4; i++)
                {
                    this.FaderTableArray[i] = new FaderCalData.faderDataTable();
                    this.Xmlwriter.WriteStartElement(LayerFaderNames[i]);

                    // Every section gets the rows of slot 0's Table_10dBs, one TableEntry per row
                    // up to getTableSize; column 0 is written as Bits and column 1 as Gain, the
                    // order the reader expects.
                    for (var j = 0; j < this.FaderTableArray[0].getTableSize(); j++)
                    {
                        this.Xmlwriter.WriteStartElement("TableEntry");
                        // Invariant culture keeps a dot as the decimal separator whatever the
                        // machine's locale, so ReadElementContentAsFloat can parse the values
                        // back.
                        this.Xmlwriter.WriteElementString("Bits", string.Empty + this.FaderTableArray[0].Table_10dBs[j, 0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        this.Xmlwriter.WriteElementString("Gain", string.Empty + this.FaderTableArray[0].Table_10dBs[j, 1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                        this.Xmlwriter.WriteEndElement();
                    }
                    this.Xmlwriter.WriteEndElement();
                }

                // Closes the FaderCalTable root before ending the document; Flush and Close then
                // push the buffered text to disk and release the file.
                this.Xmlwriter.WriteEndElement();
                this.Xmlwriter.WriteEndDocument();
                this.Xmlwriter.Flush();
                this.Xmlwriter.Close();
            }
            catch (Exception e)
            {
                // Any other failure while reading or writing, such as a parse error, is logged as
                // Critical. Construction then carries on with whatever tables FaderTableArray
                // holds at that point.
                Logger.Write(
                  string.Format("Exception {0}", e),
                  EcoProp.ProcessName,
                  0,
                  0,
                  System.Diagnostics.TraceEventType.Critical);
            }

            // mw is the main window whose controls the surface objects are tied to through
            // WindObjMap.
            var dm2 = (Etype_CentreSurface.CentreSurfaceDm)dm;
            var mw = dm2.MyMainWindows;

            #region Monitor_Source_LRObject

            // Each control follows the same pattern. Factory takes the current CurrentHandle value
            // and the post-increment moves the counter on, so every object gets a distinct handle.
            // The object is then registered under that handle and under its name, and the name is
            // what addHardwareEventsIn and AudioRackRunnin use to reach it.
            this.MonitorSourceLR_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Monitor_Source_LR");
            // SetOffOnColours takes the off colour first, so this switch shows black when off and
            // red when on.
            this.MonitorSourceLR_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.RED);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorSourceLR_SW.Handle, this.MonitorSourceLR_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorSourceLR_SW.Name, this.MonitorSourceLR_SW);
            // Ties a Click on this switch to its main-window control.
            this.MonitorSourceLR_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.Monitor_Source_LR);

            #endregion Monitor_Source_LROject

            #region Monitor_Source_COject

            this.MonitorSourceC_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Monitor_Source_C");
            this.MonitorSourceC_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.RED);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorSourceC_SW.Handle, this.MonitorSourceC_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorSourceC_SW.Name, this.MonitorSourceC_SW);
            this.MonitorSourceC_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.SelectC_Sw);

            #endregion Monitor_Source_COject

            #region PhonesOnObject
            // PhonesOn, MonitorOn and LCR_On use amber as their on colour; LCR_Sel uses green,
            // MonitorDim and MonitorMonoChk use yellow, and the two source switches use red.
            this.PhonesOn_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "PhonesOn");
            this.PhonesOn_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.Amber);
            this.MyDeviceManager.ObjectHandleMap.Add(this.PhonesOn_SW.Handle, this.PhonesOn_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.PhonesOn_SW.Name, this.PhonesOn_SW);
            this.PhonesOn_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.PhonesOnSw);

            #endregion PhonesOnObject

            #region MonitorOnObject
            this.MonitorOn_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "MonitorOn");
            this.MonitorOn_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.Amber);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorOn_SW.Handle, this.MonitorOn_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorOn_SW.Name, this.MonitorOn_SW);
            this.MonitorOn_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MonitorOnSw);

            #endregion MonitorOnObject

            #region Monitor_Fader

            // Faders get a calibration table instead of colours and no window link; the 0 passed
            // with the table is the same for every fader in this class.
            this.Phones_Fader = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Phones_Fader");
            // Phones_Fader uses slot 1, MonitorLR_Fader slot 2 and MonitorWedge_Fader slot 3,
            // while LCR_Fader, the two trims and the talkback level use slot 0. The order of
            // sections in the XML file therefore decides which fader gets which curve.
            this.Phones_Fader.CalibrateFader(this.FaderTableArray[1].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Phones_Fader.Handle, this.Phones_Fader);
            this.MyDeviceManager.ObjectNameMap.Add(this.Phones_Fader.Name, this.Phones_Fader);

            #endregion Monitor_Fader

            #region MonitorLR_Fader

            this.MonitorLR_Fader = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "MonitorLR_Fader");
            this.MonitorLR_Fader.CalibrateFader(this.FaderTableArray[2].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorLR_Fader.Handle, this.MonitorLR_Fader);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorLR_Fader.Name, this.MonitorLR_Fader);

            #endregion MonitorLR_Fader

            #region MonitorWedge_Fader

            this.MonitorWedge_Fader = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "MonitorWedge_Fader");
            this.MonitorWedge_Fader.CalibrateFader(this.FaderTableArray[3].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorWedge_Fader.Handle, this.MonitorWedge_Fader);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorWedge_Fader.Name, this.MonitorWedge_Fader);

            #endregion MonitorWedge_Fader

            #region MonitorDimObject

            this.MonitorDim_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "MonitorDim");
            this.MonitorDim_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.YELLOW);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorDim_SW.Handle, this.MonitorDim_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorDim_SW.Name, this.MonitorDim_SW);
            this.MonitorDim_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MonitorDimSw);

            #endregion MonitorDimObject

            #region MonitorMonoChkObject

            this.MonitorMonoChk_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "MonitorMonoChk");
            // Writing SwitchModeSV directly puts this switch into CcMomentaryToggle; the other
            // monitor switches built before it keep the mode Factory gave them.
            this.MonitorMonoChk_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;
            this.MonitorMonoChk_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.YELLOW);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MonitorMonoChk_SW.Handle, this.MonitorMonoChk_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.MonitorMonoChk_SW.Name, this.MonitorMonoChk_SW);
            this.MonitorMonoChk_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MonoChkSw);

            #endregion MonitorMonoChkObject

            #region LCR_OnObject

            this.LCR_On_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "LCR_On");
            this.LCR_On_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.Amber);
            this.MyDeviceManager.ObjectHandleMap.Add(this.LCR_On_SW.Handle, this.LCR_On_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.LCR_On_SW.Name, this.LCR_On_SW);
            this.LCR_On_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.OnSwLCR);

            #endregion LCR_OnObject

            #region LCR_SelObject

            this.LCR_Sel_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "LCR_Sel");
            this.LCR_Sel_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.LCR_Sel_SW.Handle, this.LCR_Sel_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.LCR_Sel_SW.Name, this.LCR_Sel_SW);
            this.LCR_Sel_SW.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.SelectSwLCR);

            #endregion LCR_SelObject

            #region LCR_Fader

            this.LCR_Fader = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "LCR_Fader");
            // LCR_Fader is the only fader calibrated from Table_10dBs, the same table the default
            // XML file is written from; every other fader here uses Table_0dBs.
            this.LCR_Fader.CalibrateFader(this.FaderTableArray[0].Table_10dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.LCR_Fader.Handle, this.LCR_Fader);
            this.MyDeviceManager.ObjectNameMap.Add(this.LCR_Fader.Name, this.LCR_Fader);

            #endregion LCR_Fader

            #region Talk_To_Monitor

            // The two talk-to-buses block variables are registered here, before AddButtonDrivers
            // adds the talkback ones. Both maps are Dictionaries, so an ID added a second time, in
            // either place, throws ArgumentException and aborts construction.
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus, this.TalkToBusesGroupStatusSv);
            // SvFunctionMap is keyed by the plain ushort value of the same ID, which is what
            // EntryPointMessage looks up from message.SvParamID.
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus, this.TalkToBusesGroupStatus_Function);

            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, this.TalkToBusesGroupChangedSv);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, this.TalkToBusesGroupChanged_Function);

            #endregion Talk_To_Monitor

            #region Ext_Tbs_Trim

            // The two trims and the talkback level fader share slot 0's Table_0dBs.
            this.Ext_TB_Trim = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Ext_TB_Trim");
            this.Ext_TB_Trim.CalibrateFader(this.FaderTableArray[0].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Ext_TB_Trim.Handle, this.Ext_TB_Trim);
            this.MyDeviceManager.ObjectNameMap.Add(this.Ext_TB_Trim.Name, this.Ext_TB_Trim);

            #endregion Ext_Tbs_Trim

            #region Talk_Bo_2_P_2_Trim

            this.TB_to_Phones_Trim = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "TB_to_Phones_Trim");
            this.TB_to_Phones_Trim.CalibrateFader(this.FaderTableArray[0].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.TB_to_Phones_Trim.Handle, this.TB_to_Phones_Trim);
            this.MyDeviceManager.ObjectNameMap.Add(this.TB_to_Phones_Trim.Name, this.TB_to_Phones_Trim);

            #endregion Talk_Bo_2_P_2_Trim

            #region Talkback_Level_Fader

            this.Talkback_level = FaderObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Talkback_level");
            this.Talkback_level.CalibrateFader(this.FaderTableArray[0].Table_0dBs, 0);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Talkback_level.Handle, this.Talkback_level);
            this.MyDeviceManager.ObjectNameMap.Add(this.Talkback_level.Name, this.Talkback_level);

            #endregion Talkback_Level_Fader            

            #region SoloClearSwitch

            // This switch is black both off and on; its LED driver is attached later, in
            // AddButtonDrivers.
            this.SoloClearSwitch = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "SoloClearSwitch");
            this.SoloClearSwitch.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.Black);
            this.MyDeviceManager.ObjectHandleMap.Add(this.SoloClearSwitch.Handle, this.SoloClearSwitch);
            this.MyDeviceManager.ObjectNameMap.Add(this.SoloClearSwitch.Name, this.SoloClearSwitch);            
            this.SoloClearSwitch.setSwitchMode((byte)SwitchObj.SwitchModes.CcMomentary);
            this.SoloClearSwitch.ColourStatusMode = true;
            this.SoloClearSwitch.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.SoloClearSwitch);

            #endregion

            // Must run after SoloClearSwitch exists, because AddButtonDrivers attaches a driver to
            // it. It must also run before the loop below, so the state variables it adds get their
            // Parent set too.
            this.AddButtonDrivers();

            // Runs last so every SvMap entry, whether added in the constructor or in
            // AddButtonDrivers, points back to this object as Parent.
            foreach (var item in this.SvMap)
            {
                item.Value.Parent = this;
            }
        }

        #region Public Functions

        /// <summary>
        /// Main event ProcessAudioRackStartup
        /// Initialising Driver Functions
        /// Initialising Assignments
        /// </summary>
		public void AudioRackRunnin()
		{
			// Requires the constructor to have completed, because every control below is
			// dereferenced for its Name. That includes Talk_To_Bus_SW, the external and internal
			// talkback switches, MUTE_ALL_SW and MasterSel1 to MasterSel4, which AddButtonDrivers
			// creates.
			AssignmentSet startupAssignmentSet = new AssignmentSet("Monitor Startup Set", MyDeviceManager);

			// Each AddAssignment names a source object, a target controller name, a controller
			// reference, two further IDs and a transition code. Most switches pass MonitorSourceNo
			// as the first ID, and faders pass MonitorSeln, with Click as the second.
			startupAssignmentSet.AddAssignment(MonitorSourceLR_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MONITOR_LR, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorSourceC_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MONITOR_C, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(PhonesOn_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.PHONES_ON, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorOn_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MONITORMODULE_ONOFF, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Phones_Fader.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LEVELLER_PHONES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorLR_Fader.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LEVELLER_MONITOR_LR, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorWedge_Fader.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LEVELLER_MONITOR_WEDGE, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorDim_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MONITOR_DIM, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MonitorMonoChk_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MONITOR_MONITOR_BUSSING, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(LCR_On_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LCR_ON, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// LCR_Sel_SW gets two assignments: one to MON_LCR_BUSSING_CHANGE and one to
			// LCR_FADER_CHANGE with ButtonNormal in both ID positions. The same two-entry pattern
			// appears for SoloClearSwitch (switch and LED references) and for each master select
			// (GetMuteSelState and UpdateMuteSelLed).
			startupAssignmentSet.AddAssignment(LCR_Sel_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MON_LCR_BUSSING_CHANGE, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(LCR_Sel_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LCR_FADER_CHANGE, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(LCR_Fader.Name, MonitorControllerName, (ushort)MonitorSwitchRef.LEVELLER_C, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Talk_To_Bus_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALK_TO_BUS, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Talk_To_Buses_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALK_TO_BUSES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Talkback_On_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.Talkback_On, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Talkback_level.Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALKBACK_LEVEL, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
            startupAssignmentSet.AddAssignment(Ext_TB_To_Monitor_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TO_MONITOR, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Ext_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TO_PHONES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// Ext_TB_To_Monitor_SW and Ext_TB_To_Phones_SW are also both assigned to the shared
			// MON_TB reference, in addition to their own references above.
			startupAssignmentSet.AddAssignment(Ext_TB_To_Monitor_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MON_TB, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Ext_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MON_TB, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Int_TB_To_Phones_SW.Name, MonitorControllerName, (ushort)MonitorSwitchRef.INT_TB_TO_PHONES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(SoloClearSwitch.Name, MonitorControllerName, (ushort)MonitorSwitchRef.SOLOLED_RESET_SWITCH, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)SwitchObj.SwitchModes.CcMomentary, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(SoloClearSwitch.Name, MonitorControllerName, (ushort)MonitorSwitchRef.SOLOLED_RESET_LED, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Ext_TB_Trim.Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TRIM, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(TB_to_Phones_Trim.Name, MonitorControllerName, (ushort)MonitorSwitchRef.MON_TB_TO_P_TRIM, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSeln, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// MUTE_ALL_SW and the four master selects target "Audio Rack" instead of
			// MonitorControllerName, with LcdCommands and MasterSelSwitch values as their
			// references.
			startupAssignmentSet.AddAssignment(MUTE_ALL_SW.Name, "Audio Rack", (ushort)LcdObj.LcdCommands.PatchMuteAll, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)ButtonPressTypes.Click, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel1.Name, "Audio Rack", (ushort)MasterSelSwitch.GetMuteSelState1, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel2.Name, "Audio Rack", (ushort)MasterSelSwitch.GetMuteSelState2, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel3.Name, "Audio Rack", (ushort)MasterSelSwitch.GetMuteSelState3, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel4.Name, "Audio Rack", (ushort)MasterSelSwitch.GetMuteSelState4, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MonitorSourceNo, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel1.Name, "Audio Rack", (ushort)MasterSelSwitch.UpdateMuteSelLed1, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel2.Name, "Audio Rack", (ushort)MasterSelSwitch.UpdateMuteSelLed2, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel3.Name, "Audio Rack", (ushort)MasterSelSwitch.UpdateMuteSelLed3, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(MasterSel4.Name, "Audio Rack", (ushort)MasterSelSwitch.UpdateMuteSelLed4, (ushort)LcdObj.LcdCommands.ButtonNormal, (ushort)LcdObj.LcdCommands.ButtonNormal, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// From here on the source is this object's own Name, which binds controller references
			// to IDs held in SvMap. The TALKBACK_BUS_GROUP entry pairs TalkToBusesGroupChanged
			// with TalkToBusesGroupStatus, while every later entry gives the same ID twice.
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALKBACK_BUS_GROUP, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupChanged, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkToBusesGroupStatus, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.Talkback_On, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkbackOnOff, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkbackOnOff, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALK_TO_BUS, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Bus_Src, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Bus_Src, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALK_TO_BUSES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Buses_Src, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Buses_Src, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TO_MONITOR, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTBtoMonSw, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTBtoMonSw, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TO_PHONES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.INT_TB_TO_PHONES, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.EXT_TB_TRIM, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTB_level, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTB_level, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.TALKBACK_LEVEL, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Talkback_level, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Talkback_level, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, MonitorControllerName, (ushort)MonitorSwitchRef.MON_TB_TO_P_TRIM, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.PhonesTB_level, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.PhonesTB_level, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// These two entries carry the user-option variables that updateTalkbackButtons fills
			// when it receives IDs 12 and 13.
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.TB_bus_UserOption, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusUserOption, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusUserOption, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.TB_buses_UserOption, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusesUserOption, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusesUserOption, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// Menu, back and cue presses arrive on these four IDs, and SendButtonPress turns each
			// into a spoofed switch press.
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.MenuSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitch, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.BackSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitch, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.CueSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitch, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitch, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.CueSwitchPressandHold, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// The three colour variables that UpdateMenuButtonColours maintains are bound to the
			// matching LcdCommands colour references on "Audio Rack".
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.MenuSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitchColour, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.BackSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitchColour, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			startupAssignmentSet.AddAssignment(Name, "Audio Rack", (ushort)LcdObj.LcdCommands.CueSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchColour, (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchColour, Message.eConnectionControlCodes.e_OnTransition, Message.eEventMode.Same);
			// None of the assignments above takes effect until ActivateSet runs. RunningFlag is
			// set only after it returns, so a true flag means activation finished without
			// throwing.
			startupAssignmentSet.ActivateSet();
			RunningFlag = true;
		}
		#endregion

		#region Private Functions

        /// <summary>
        /// Creates the talkback, mute all and master mute select switches,
        /// adds their drivers and registers the state variables and handlers.
        /// </summary>
        private void AddButtonDrivers()
        {
            // switchDriver is reused: each new SwitchDrv is handed to one switch before the
            // variable is reassigned.
            SwitchDrv switchDriver;
            SwitchDrv.SwitchColours onColour = SwitchDrv.SwitchColours.YELLOW;
            SwitchDrv.SwitchColours offColour = SwitchDrv.SwitchColours.Black;
            var mw = this.MyDeviceManager.MyMainWindows;

            // Attaches the SOLO_CLEAR_LED driver to the SoloClearSwitch built in the constructor,
            // on Click.
            switchDriver = new SwitchDrv(this.MyDeviceManager, MonitorSwitchRef.SOLO_CLEAR_LED);
            this.SoloClearSwitch.AddDriverFunction((ushort)BaseObject.ButtonPressTypes.Click, switchDriver);

            // CreateSurfaceButton is given the name, off colour, on colour, LED reference, window
            // control and mode in a single call, instead of the Factory and map steps used for the
            // other switches.
            this.Talkback_On_SW = this.MyDeviceManager.CreateSurfaceButton("Talkback_On", SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN, MonitorSwitchRef.TALKBACK_ON_LED, mw.Talkback_On, SwitchObj.SwitchModes.CcToggle);
            // Replaces the CcToggle passed just above with CcMomentaryToggle, the same mode the
            // five talkback routing switches below receive.
            this.Talkback_On_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            // The six talkback switch IDs map to StateVarsSwitch objects and the three level IDs
            // to StateVarsGain objects. updateTalkbackButtons and updateTalkbackStrings cast to
            // exactly these types, so changing a variable's type here means changing the matching
            // handler as well.
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkbackOnOff, this.TB_OnSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Bus_Src, this.TB_busSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Buses_Src, this.TB_busesSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW, this.TB_PhonesSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTBtoMonSw, this.ExtTB_MonSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, this.ExtTB_PhonesSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTB_level, this.ExtTB_levelSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Talkback_level, this.TB_levelSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.PhonesTB_level, this.PhonesTB_levelSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusUserOption, this.TB_busUserOptionSv);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalktoBusesUserOption, this.TB_busesUserOptionSv);

            // The colour variables start at 32, 16 and 96. None of these equals MenuOn 34, BackOn
            // 17, CueOn 102 or LedOff 0, so the first UpdateMenuButtonColours call always writes
            // and notifies all three.
            this.MenuSwitchColourSV = new StateVarsSwitch(32);
            this.BackSwitchColourSV = new StateVarsSwitch(16);
            this.CueSwitchColourSV = new StateVarsSwitch(96);

            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitchColour, this.MenuSwitchColourSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitchColour, this.BackSwitchColourSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchColour, this.CueSwitchColourSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitch, this.MenuSwitchSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitch, this.BackSwitchSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitch, this.CueSwitchSV);
            this.SvMap.Add(StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, this.CueSwitchPressandHoldSv);

            // Six switch IDs share updateTalkbackButtons, three level IDs share
            // updateTalkbackStrings and four press IDs share SendButtonPress. Each handler
            // receives the ID and looks up its variable itself, which is what lets one handler
            // serve several IDs.
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TalkbackOnOff, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Bus_Src, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.TB_Buses_Src, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Int_TB_To_Phones_SW, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTBtoMonSw, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Ext_TB_To_Phones_SW, this.updateTalkbackButtons);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.PhonesTB_level, this.updateTalkbackStrings);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.Talkback_level, this.updateTalkbackStrings);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.ExtTB_level, this.updateTalkbackStrings);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitchColour, this.UpdateMenuButtonColoursSvs);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitchColour, this.UpdateMenuButtonColoursSvs);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchColour, this.UpdateMenuButtonColoursSvs);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitch, this.SendButtonPress);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitch, this.SendButtonPress);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitch, this.SendButtonPress);
            this.SvFunctionMap.Add((ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchPressandHold, this.SendButtonPress);

            // MUTE_ALL_SW takes the shared colour pair, black off and yellow on, and keeps
            // CcToggle mode, unlike Talkback_On_SW.
            this.MUTE_ALL_SW = this.MyDeviceManager.CreateSurfaceButton("Mute_All", offColour, onColour, MonitorSwitchRef.MUTE_ALL_LED, mw.Mute_All, SwitchObj.SwitchModes.CcToggle);
            // Flash settings are passed as FlashFast followed by NoFlash.
            this.MUTE_ALL_SW.SetupFlashOnOff(SwitchDrv.SwitchFlash.FlashFast, SwitchDrv.SwitchFlash.NoFlash);

            // The five talkback routing switches use the Factory pattern, show green when on and
            // are each set to CcMomentaryToggle; none gets a WindObjMap link here.
            this.Talk_To_Bus_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Talk_To_Bus");
            this.Talk_To_Bus_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Talk_To_Bus_SW.Handle, this.Talk_To_Bus_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.Talk_To_Bus_SW.Name, this.Talk_To_Bus_SW);
            this.Talk_To_Bus_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            this.Talk_To_Buses_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Talk_To_Buses");
            this.Talk_To_Buses_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Talk_To_Buses_SW.Handle, this.Talk_To_Buses_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.Talk_To_Buses_SW.Name, this.Talk_To_Buses_SW);
            this.Talk_To_Buses_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            this.Ext_TB_To_Monitor_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Ext_TB_To_Monitor");
            this.Ext_TB_To_Monitor_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Ext_TB_To_Monitor_SW.Handle, this.Ext_TB_To_Monitor_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.Ext_TB_To_Monitor_SW.Name, this.Ext_TB_To_Monitor_SW);
            this.Ext_TB_To_Monitor_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            this.Ext_TB_To_Phones_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Ext_TB_To_Phones");
            this.Ext_TB_To_Phones_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Ext_TB_To_Phones_SW.Handle, this.Ext_TB_To_Phones_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.Ext_TB_To_Phones_SW.Name, this.Ext_TB_To_Phones_SW);
            this.Ext_TB_To_Phones_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            this.Int_TB_To_Phones_SW = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Int_TB_To_Phones");
            this.Int_TB_To_Phones_SW.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.GREEN);
            this.MyDeviceManager.ObjectHandleMap.Add(this.Int_TB_To_Phones_SW.Handle, this.Int_TB_To_Phones_SW);
            this.MyDeviceManager.ObjectNameMap.Add(this.Int_TB_To_Phones_SW.Name, this.Int_TB_To_Phones_SW);
            this.Int_TB_To_Phones_SW.SwitchModeSV.Data = (byte)SwitchObj.SwitchModes.CcMomentaryToggle;

            // The four master select switches show blue when on; their LED drivers and window
            // links are added in a second pass further down, once all four exist.
            this.MasterSel1 = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Master_Sel1");
            this.MasterSel1.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.BLUE);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MasterSel1.Handle, this.MasterSel1);
            this.MyDeviceManager.ObjectNameMap.Add(this.MasterSel1.Name, this.MasterSel1);

            this.MasterSel2 = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Master_Sel2");
            this.MasterSel2.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.BLUE);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MasterSel2.Handle, this.MasterSel2);
            this.MyDeviceManager.ObjectNameMap.Add(this.MasterSel2.Name, this.MasterSel2);

            this.MasterSel3 = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Master_Sel3");
            this.MasterSel3.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.BLUE);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MasterSel3.Handle, this.MasterSel3);
            this.MyDeviceManager.ObjectNameMap.Add(this.MasterSel3.Name, this.MasterSel3);

            this.MasterSel4 = SwitchObj.Factory(this.MyDeviceManager, this.MyDeviceManager.CurrentHandle++, "Master_Sel4");
            this.MasterSel4.SetOffOnColours(SwitchDrv.SwitchColours.Black, SwitchDrv.SwitchColours.BLUE);
            this.MyDeviceManager.ObjectHandleMap.Add(this.MasterSel4.Handle, this.MasterSel4);
            this.MyDeviceManager.ObjectNameMap.Add(this.MasterSel4.Name, this.MasterSel4);

            // Each master select gets its own LED driver on Click together with its main-window
            // control.
            switchDriver = new SwitchDrv(this.MyDeviceManager, MonitorSwitchRef.MASTER_SEL1_LED);
            this.MasterSel1.AddDriverFunction((ushort)BaseObject.ButtonPressTypes.Click, switchDriver);
            this.MasterSel1.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MasterSel1);

            switchDriver = new SwitchDrv(this.MyDeviceManager, MonitorSwitchRef.MASTER_SEL2_LED);
            this.MasterSel2.AddDriverFunction((ushort)BaseObject.ButtonPressTypes.Click, switchDriver);
            this.MasterSel2.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MasterSel2);

            switchDriver = new SwitchDrv(this.MyDeviceManager, MonitorSwitchRef.MASTER_SEL3_LED);
            this.MasterSel3.AddDriverFunction((ushort)BaseObject.ButtonPressTypes.Click, switchDriver);
            this.MasterSel3.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MasterSel3);

            switchDriver = new SwitchDrv(this.MyDeviceManager, MonitorSwitchRef.MASTER_SEL4_LED);
            this.MasterSel4.AddDriverFunction((ushort)BaseObject.ButtonPressTypes.Click, switchDriver);
            this.MasterSel4.WindObjMap.Add((ushort)BaseObject.ButtonPressTypes.Click, mw.MasterSel4);
        }

        #region TALKBACK

        /// <summary>
        /// updates Talkback buttons with switch states
        /// </summary>
        /// <param name="data">data</param>        
        public void updateTalkbackButtons(ushort data)
        {
            StateVars tsv;
            // TryGetValue leaves tsv null for an unknown ID. Every ID registered to this handler
            // has a StateVarsSwitch in SvMap, so the cast below succeeds for calls made through
            // SvFunctionMap.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)data, out tsv);
            // Any nonzero switch byte counts as checked; for example 1 gives true and 0 gives
            // false.
            bool Checked = Convert.ToBoolean(((StateVarsSwitch)tsv).Data);

            // update SetupTalkback pop up menu if the window is open
            if (this.MyDeviceManager.MainMenu != null && this.MyDeviceManager.MainMenu.TalkbackWindow != null)
            {
                // BeginInvoke queues the window update on the object's dispatcher and returns at
                // once. data and Checked are captured as values, so the update shows this call's
                // state even if the variable changes before the queued action runs.
                this.Dispatcher.BeginInvoke(
                       DispatcherPriority.Normal,
                       new Action(
                    () =>
                        MyDeviceManager.MainMenu.TalkbackWindow.updatePageButtons(data, Checked)));
            }

            // Only IDs 12 and 13 are mirrored. Their raw switch byte is copied into the
            // talk-to-bus or talk-to-buses user-option variable and pushed to subscribers, which
            // AudioRackRunnin binds to the TB_bus_UserOption and TB_buses_UserOption references.
            if (data == 12)
            {
                TB_busUserOptionSv.Data = ((StateVarsSwitch)tsv).Data;
                TB_busUserOptionSv.NotifySubscriber();
            }
            else if (data == 13)
            {
                TB_busesUserOptionSv.Data = ((StateVarsSwitch)tsv).Data;
                TB_busesUserOptionSv.NotifySubscriber();
            }
        }

        /// <summary>
        /// updates Talkback buttons with string values
        /// </summary>
        /// <param name="data">data</param>
        public void updateTalkbackStrings(ushort data)
        {
            StateVars tsv;
            // Every ID registered to this handler maps to a StateVarsGain, which the cast below
            // relies on.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)data, out tsv);

            // The label is the gain value's default string form, formatted by Convert.ToString
            // with the current culture, followed by " dB"; for example a Data value of -6 yields
            // "-6 dB".
            string label = Convert.ToString(((StateVarsGain)tsv).Data) + " dB";

            // update SetupTalkback pop up menu if the window is open
            if (this.MyDeviceManager.MainMenu != null && this.MyDeviceManager.MainMenu.TalkbackWindow != null)
            {
                // Queued on the dispatcher in the same way as in updateTalkbackButtons, passing
                // the captured ID and label to updatePageLabels.
                this.Dispatcher.BeginInvoke(
                       DispatcherPriority.Normal,
                       new Action(
                    () =>
                        MyDeviceManager.MainMenu.TalkbackWindow.updatePageLabels(data, label)));
            }
        }

        #endregion

        /// <summary>
        /// Handler for the menu switch colour state variables.
        /// </summary>
        /// <param name="data">data</param>
        public void UpdateMenuButtonColoursSvs(ushort data)
        {
        }

        /// <summary>
        /// Send Button Press function will simply press the
        /// corresponding mouse button in the Eco Devices to
        /// trigger the menu functionality.
        /// </summary>
        /// <param name="data">Data of button being pressed</param>
        public void SendButtonPress(ushort data)
        {
            StateVars sv;
            // sv holds the press value that EntryPointMessage has just decoded.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)data, out sv);

            // A new SpoofSwitch is built on each call and set up with the automation controller's
            // handle and this device manager's handle.
            SpoofSwitch sp = new SpoofSwitch(this.MyDeviceManager.AutomationController);
            sp.SetServer(this.MyDeviceManager.AutomationController.Handle, this.MyDeviceManager.Handle);
            // The four registered IDs map to parameter IDs 0 to 3: MenuSwitch 0, BackSwitch 1,
            // CueListSwitch 2 and CueListSwitchPressandHold 3. These are the only IDs this handler
            // is registered for, so the default branch is not reached through SvFunctionMap.
            switch (data)
            {
                case (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.MenuSwitch:
                    sp.SvParamID = 0;
                    break;

                case (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.BackSwitch:
                    sp.SvParamID = 1;
                    break;

                case (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitch:
                    sp.SvParamID = 2;
                    break;

                case (ushort)StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs.CueListSwitchPressandHold:
                    sp.SvParamID = 3;
                    break;

                default:
                    break;
            }

            // The spoof carries the received switch byte unchanged; SpoofData and then SendSpoof
            // are called in that order.
            sp.Data = ((StateVarsSwitch)sv).Data;
            sp.SpoofData();
            sp.SendSpoof();
        }

        /// <summary>
        /// This function updates the menu buttons
        /// using hardware buttons. It should only
        /// be called when the menu is shown or when
        /// no menu is shown. To ensure this the
        /// parent is only calling this function
        /// from its own 1ms function after a check
        /// has been placed to determine whether
        /// the menu is shown.
        /// </summary>
        public void UpdateMenuButtonColours()
        {
            // With no MenuEx object the menu counts as hidden, so the hidden-menu branch below
            // applies.
            bool MenuShown = false;

            if (this.MyDeviceManager.MenuEx != null)
            {
                MenuShown = this.MyDeviceManager.MenuEx.IShown;
            }

            // Each button compares before writing, so subscribers are notified only on a real
            // change; repeated calls with unchanged status send nothing.
            if (MenuShown == true)
            {
                // Menu Button
                if (this.MyDeviceManager.CentreScreenStatus.MenuDisplay == true)
                {
                    // Example: with the menu shown, MenuDisplay true and the variable at 0, the
                    // value 34 is written and subscribers are notified; the next identical call
                    // finds 34 and does nothing.
                    if (this.MenuSwitchColourSV.Data != this.MenuOn)
                    {
                        this.MenuSwitchColourSV.Data = this.MenuOn;
                        this.MenuSwitchColourSV.NotifySubscriber();
                    }
                }
                else
                {
                    // When the matching status flag is false the button goes to LedOff, again
                    // notifying only if the value changed.
                    if (this.MenuSwitchColourSV.Data != this.LedOff)
                    {
                        this.MenuSwitchColourSV.Data = this.LedOff;
                        this.MenuSwitchColourSV.NotifySubscriber();
                    }
                }

                // Back Button
                if (this.MyDeviceManager.CentreScreenStatus.Back == true)
                {
                    if (this.BackSwitchColourSV.Data != this.BackOn)
                    {
                        this.BackSwitchColourSV.Data = this.BackOn;
                        this.BackSwitchColourSV.NotifySubscriber();
                    }
                }
                else
                {
                    if (this.BackSwitchColourSV.Data != this.LedOff)
                    {
                        this.BackSwitchColourSV.Data = this.LedOff;
                        this.BackSwitchColourSV.NotifySubscriber();
                    }
                }

                // Cue Button
                if (this.MyDeviceManager.CentreScreenStatus.CueListDisplay == true)
                {
                    if (this.CueSwitchColourSV.Data != this.CueOn)
                    {
                        this.CueSwitchColourSV.Data = this.CueOn;
                        this.CueSwitchColourSV.NotifySubscriber();
                    }
                }
                else
                {
                    if (this.CueSwitchColourSV.Data != this.LedOff)
                    {
                        this.CueSwitchColourSV.Data = this.LedOff;
                        this.CueSwitchColourSV.NotifySubscriber();
                    }
                }
            }
            else
            {
                // With the menu hidden the buttons take fixed values whatever CentreScreenStatus
                // says: Back goes to LedOff, Cue to CueOn and Menu to MenuOn.
                if (this.BackSwitchColourSV.Data != this.LedOff)
                {
                    this.BackSwitchColourSV.Data = this.LedOff;
                    this.BackSwitchColourSV.NotifySubscriber();
                }

                if (this.CueSwitchColourSV.Data != this.CueOn)
                {
                    this.CueSwitchColourSV.Data = this.CueOn;
                    this.CueSwitchColourSV.NotifySubscriber();
                }

                if (this.MenuSwitchColourSV.Data != this.MenuOn)
                {
                    this.MenuSwitchColourSV.Data = this.MenuOn;
                    this.MenuSwitchColourSV.NotifySubscriber();
                }
            }
        }

        #region Mute All Switch 

        /// <summary>
        /// Gets the status of the master mute switch.
        /// </summary>        
        public byte GetMasterMuteProperty
        {
            get
            {
                // Returns MUTE_ALL_SW's current status byte as reported by getSwitchStatus.
                return this.MUTE_ALL_SW.getSwitchStatus();
            }

            set
            {
            }
        }

        /// <summary>
        /// MuteHardwareEvent handles the hardware event for the master mute switch
        /// </summary>        
        /// <param name="DataBlock">Contains the message data from ecc</param>
        /// <param name="HardwareEvent">current event</param>
        public void MuteHardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            // Passes the raw hardware block and event ID unchanged to MUTE_ALL_SW; the signature
            // matches HardwareCommandHandler, so the method can be stored in a HardwareEventMap.
            this.MUTE_ALL_SW.HardwareEvent(DataBlock, HardwareEvent);
		}

		#endregion

		#region public functions

		/// <summary>
		/// Menu Closed Leds
		/// </summary>
		/// <param name="IsShown">True if shown</param>
		public void MenuClosedUpdateLeds(bool IsShown)
        {
		}		

        #endregion     

        /// <summary>
        /// addHardwareEventsIn
        /// register the fader in the Centre_Surface Device Driver
        /// </summary>
        public void addHardwareEventsIn()
        {
            var devMan = this.MyDeviceManager;
            //// Control data from External devices to device drivers
            System.Collections.Generic.Dictionary<HardwareEventIds, string> HardwareMap = devMan.HardwareEventMap;
            // Each hardware event ID maps to an object name string. Most match names given to
            // Factory or CreateSurfaceButton in this class, such as "Monitor_Source_LR" and
            // "Mute_All", so renaming a control means changing the string here too.
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorSourceLR_SW, "Monitor_Source_LR");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorSourceC_SW, "Monitor_Source_C");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_PhonesOn_SW, "PhonesOn");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorOn_SW, "MonitorOn");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Phones_Fader, "Phones_Fader");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorLR_Fader, "MonitorLR_Fader");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorWedge_Fader, "MonitorWedge_Fader");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorDim_SW, "MonitorDim");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MonitorMonoChk_SW, "MonitorMonoChk");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_LCR_On_SW, "LCR_On");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_LCR_Sel_SW, "LCR_Sel");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_LCR_Fader, "LCR_Fader"); 
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Talk_To_Bus_SW, "Talk_To_Bus");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Talk_To_Buses_SW, "Talk_To_Buses");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Talkback_On_SW, "Talkback_On");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Talkback_level, "Talkback_level");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Monitor_SW, "Ext_TB_To_Monitor");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Ext_TB_To_Phones_SW, "Ext_TB_To_Phones");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Int_TB_To_Phones_SW, "Int_TB_To_Phones");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_S_I_P_SW, "S_I_P");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MUTE_ALL_SW, "Mute_All");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_Ext_TB_Trim, "Ext_TB_Trim");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_TB_to_Phones_Trim, "TB_to_Phones_Trim");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.HardwareSoloClear, "SoloClearSwitch");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MasterSel1, "Master_Sel1");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MasterSel2, "Master_Sel2");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MasterSel3, "Master_Sel3");
            HardwareMap.Add((HardwareEventIds)(ushort)BaseObject.HardwareEventIds.Hardware_MasterSel4, "Master_Sel4");           
        }

        /// <summary>
        /// dummy callback function
        /// </summary>
        /// <param name="data">the data passed to the function</param>
        public void DummyFunction(ushort data)
        {
        }

        /// <summary>
        /// Process EntryPointMessages
        /// </summary>
        /// <param name="message">The message.</param>
        /// <returns>return 0</returns>
        public override ushort EntryPointMessage(Message message)
        {
            // fsv stays 0 for message types passed on to the base class.
            ushort fsv = 0;

            try
            {
                // State Variable Data
                if (message.MessageType == Message.eMsgType.StateVariableValue)
                {
                    fsv = message.SvParamID;
                    StateVars tsv;
                    // An ID that is not in SvMap leaves tsv null, and that null is what
                    // DecodeMessage receives.
                    SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)fsv, out tsv);
                    this.DecodeMessage(message, tsv);
                    CommandHandler ch;
                    SvFunctionMap.TryGetValue(fsv, out ch);

                    // SvFunctionMap.TryGetValue leaves ch null when no handler is registered. IDs
                    // such as TalktoBusUserOption, which have a variable but no handler, are
                    // therefore only decoded.
                    if (ch != null)
                    {
                        // Handlers receive the ID rather than the value, and read the freshly
                        // decoded value back from SvMap.
                        ch(fsv);
                    }

                    // State Variable Change
                }
                else if (message.MessageType == Message.eMsgType.StateVariableChangeValue)
                {
                    fsv = message.SvParamID;
                    StateVars tsv;
                    SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)fsv, out tsv);
                    this.DecodeMessage(message, tsv);
                    CommandHandler ch;
                    SvFunctionMap.TryGetValue(fsv, out ch);

                    if (ch != null)
                    {
                        ch(fsv);
                    }
                }
                else
                {
                    // Any other message type is handled by SurfaceObject's EntryPointMessage.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                // An exception from decoding or from a handler is reported and the stack dumped;
                // the message is then dropped and 0 is still returned.
                Globals.ReportMsgError(e);
                dumpStack();
            }

            // Every path returns 0, whether or not the message was handled.
            return 0;
        }

        /// <summary>
        /// TalkToBusesGroupStatus_Function
        /// </summary>
        /// <param name="data">state variable ID</param>
        public void TalkToBusesGroupStatus_Function(ushort data)
        {
            // EcoReportData receives the handler's name on each call.
            EcoReportData("TalkToBusesGroupStatus_Function");
            StateVars tSV;
            // TalkToBusesGroupStatus maps to the StateVarsBlock sized by MaxOutputChannels, so the
            // cast below yields that byte array.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)data, out tSV);

            // update group string for ROT language
            if (this.MyDeviceManager.TalkBackSetupWnd != null)
            {
                // When the talkback setup window exists it receives the whole status byte array;
                // otherwise the decoded value simply stays in the variable until it is read later.
                this.MyDeviceManager.TalkBackSetupWnd.setupTalkbackGroup(((StateVarsBlock)tSV).Data);
            }
        }

        /// <summary>
        /// TalkToBusesGroupChanged_Function
        /// </summary>
        /// <param name="data">state variable ID</param>
        public void TalkToBusesGroupChanged_Function(ushort data)
        {
            EcoReportData("TalkToBusesGroupChanged_Function");

            StateVars tSV;
            // Registered only for TalkToBusesGroupChanged, whose block DecodeMessage has already
            // updated by the time this runs.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)data, out tSV);

            // NotifySubscriber pushes the changed block to whatever subscribes to
            // TalkToBusesGroupChangedSv.
            tSV.NotifySubscriber();
        }      

        /// <summary>
        /// Gets the state variable of the given ID
        /// </summary>
        /// <param name="SvNumber">State variable ID</param>
        /// <returns>State variable; null if ID not found</returns>
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars tSv;
            // Any ushort is cast to the ID enum without a range check; TryGetValue returns null
            // for IDs not registered in the constructor or in AddButtonDrivers.
            SvMap.TryGetValue((StateVariablesIds.StateVariableIDs.MonitorSurfaceCtrlIDs)SvNumber, out tSv);
            return tSv;
        }

        /// <summary>
        /// InitObject
        /// </summary>
        public override void InitObject()
        {
        }

		#endregion
	}
}
