/*
 * Builds every control on the layer-control section of the surface: on, solo and select switches,
 * sixteen-style fader strips each paired with a colour OLED, the layer and navigation switches,
 * and a Shift state variable on this object. Each created object takes the next value of the
 * device manager's currentHandle counter and is then added to ObjectHandleMap and ObjectNameMap.
 * Hardware binding is done through AddDriverFunction, with references chosen by CDC_Consoletype.
 * Fader calibration tables come from a per-bay XML file; when it is missing, a file is written
 * from FaderTableArray[0] and the faders keep the freshly constructed tables.
 */
using MelriRa;
using System;
using System.Text;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;
using OLedSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.OLedSvIds;
using LayerCtlSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.LayerCtlSvIds;


/// <summary>
/// Layer Control Surface Object Class
/// </summary>

using System.Xml;
using System.IO;
using System.Globalization;



namespace Galritra.Objects
{
    //Inheritance
    public partial class LayerControllerObj : SurfaceObject
    {
        #region Methods
  
        /// <summary>
        /// Method to create all the LayerController Objects.
        /// </summary>
        /// <param name="dm">Device manager for this object.</param>
        private void AttachSwitchObjects(DeviceManager dm)
        {
            // One loop counter shared by every loop below, including the XML writer loop; each
            // loop resets it before use.
            int i;

            // Create Switches
            SoloSwitchDriverArray = new byte[,]
            {
                {0,0},{0,2},{0,4},{0,6},{0,8},{0,10},{0,12},{0,14},
                {1,0},{1,2},{1,4},{1,6},{1,8},{1,10},{1,12},{1,14}
            };


            // Creation order fixes handle numbers, because each Factory call uses currentHandle
            // and then post-increments it; if currentHandle is 100 on entry, OnSwitchArray[0] gets
            // 100, [1] gets 101, and so on through solo, select, faders and OLEDs. Reordering
            // these blocks renumbers every later handle.
            for (i = 0; i < OnSwitchArray.Length; i++)
            {
                // LayerOnSwNames must be at least as long as OnSwitchArray, since it is indexed
                // with the same i.
                OnSwitchArray[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, LayerOnSwNames[i]);
                OnSwitchArray[i].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Off_marg);

                // On switches use 500 here while select switches use 200; the value is passed
                // straight to the switch object.
                OnSwitchArray[i].ChangeInterval(500);

                //Pass in own Multistate sv so no behaviour essentially
                OnSwitchArray[i].SvMap.TryGetValue(3, out StateVars onSvdm);
                ((StateVarsSwitch)onSvdm).Data = 3;

                ((MainSurfaceDm)dm).ObjectHandleMap.Add(OnSwitchArray[i].Handle, OnSwitchArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(OnSwitchArray[i].Name, OnSwitchArray[i]);
            }

            
            // Each solo switch i takes row i of SoloSwitchDriverArray, so SoloSwitchArray may hold
            // at most 16 entries. Rows 0–7 use first argument 0 and rows 8–15 use 1, with
            // references 0, 2, 4 … 14. The on switches later use the same first argument with the
            // odd reference one above, so SoloSwitchArray[3] gets (0, 6) and OnSwitchArray[3] gets
            // (0, 7).
            for (i = 0; i < SoloSwitchArray.Length; i++)
            {
                // Registration happens before configuration here, unlike the on switches; the maps
                // hold the object reference, so later changes still show through them.
                SoloSwitchArray[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, LayerSoloSwNames[i]);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(SoloSwitchArray[i].Handle, SoloSwitchArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(SoloSwitchArray[i].Name, SoloSwitchArray[i]);

                //Pass in own Multistate sv so no behaviour essentially
                SoloSwitchArray[i].SvMap.TryGetValue(3, out StateVars SSwsv);
                ((StateVarsSwitch)SSwsv).Data = 2;

                // Solo switches are the only group here that sets ColourStatusMode to false;
                // select and layer switches set it to true.
                SoloSwitchArray[i].ColourStatusMode = false;
                SoloSwitchArray[i].SetOffOnColours(SwitchDrv.SwitchColours.RED, SwitchDrv.SwitchColours.OFF);
                //Add Driver function
                SwitchDrv SoloSwitchDriverFunction = new SwitchDrv(dm, SoloSwitchDriverArray[i, 0], (BaseObject.FaderSwitchRef)SoloSwitchDriverArray[i, 1]);
                // The row's second byte is cast to FaderSwitchRef, so the values in
                // SoloSwitchDriverArray must be valid members of that enum.
                SoloSwitchArray[i].AddDriverFunction(2, SoloSwitchDriverFunction);
            }


            // The bound is SelectSwitchSvArray.Length, but the writes go to SelectSwitchArray and
            // LayerSelectSwNames, so both must be at least that long.
            for (i = 0; i < SelectSwitchSvArray.Length; i++)
            {
                SelectSwitchArray[i] = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++,  LayerSelectSwNames[i]);
                // Like the other switches in these loops, the select switch reads state variable 3
                // from SvMap. If the factory did not create key 3, the out value is null and the
                // cast assignment below throws.
                SelectSwitchArray[i].ChangeInterval(200);

                ((MainSurfaceDm)dm).ObjectHandleMap.Add(SelectSwitchArray[i].Handle, SelectSwitchArray[i]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(SelectSwitchArray[i].Name, SelectSwitchArray[i]);

                //Pass in own Multistate sv so no behaviour essentially
                SelectSwitchArray[i].SvMap.TryGetValue(3, out StateVars selectdm);
                ((StateVarsSwitch)selectdm).Data = 2;
  
                SelectSwitchArray[i].ColourStatusMode = true;
                SelectSwitchArray[i].SetOffOnColours( SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.chan_fadr_sw_marg);
                SwitchDrv SelectDrv;
                // The reference direction depends on the console: CDC5 counts up from 18 (i = 3
                // gives CDC5EncoderSwitchRef 21), while every other type counts down from 27 (i =
                // 3 gives EncoderSwitchRef 24).
                if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
                {
                    SelectDrv = new SwitchDrv(dm, (CDC5EncoderSwitchRef)(18 + i));
                    SelectSwitchArray[i].AddDriverFunction(2, SelectDrv);
                }
                else
                {
                    SelectDrv = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)(27 - i));
                    SelectSwitchArray[i].AddDriverFunction(2, SelectDrv);
                }
            }

            //-------------------------------------------------------------------- Faders
            // Create C# fader lookup table Instances
            for (i = 0; i < FaderTableArray.Length; i++)
            {
                // A fresh table is placed in every slot before the file is read, so slots not
                // filled from XML, or all slots when the file is missing, still hold a constructed
                // table when the faders are calibrated below.
                FaderTableArray[i] = new FaderCalData.faderDataTable();
            }

            //Read Xml calibration file
            // Get directory where xml file exists
            DirectoryInfo dir = new DirectoryInfo(Environment.SystemDirectory);
            // Used when the parent's DeviceServerID matches none of the cases, giving the file
            // name FaderCal_No_Name.xml.
            string bayname = "No_Name";

            // Each bay name is shared by one Tx and one Rx server ID, so both IDs of a pair read
            // and write the same calibration file.
            switch (this.Parent.DeviceServerID)
            {
                case (Galritra.Messages.Message.eServerIDs.ControlMasterTx3):
                case (Galritra.Messages.Message.eServerIDs.ControlMasterRx0):
                    bayname = "LeftBay";
                    break;
                case (Galritra.Messages.Message.eServerIDs.ControlMasterTx7):
                case (Galritra.Messages.Message.eServerIDs.ControlMasterRx4):
                    bayname = "RightBay";
                    break;
                case (Galritra.Messages.Message.eServerIDs.ControlMasterTx2):
                case (Galritra.Messages.Message.eServerIDs.ControlMasterRx1):
                    bayname = "MiddleBay";
                    break;
                default:
                    break;
            }
            // The path is built from the root of the system directory's drive, not the system
            // directory itself. For example, a root of "C:\" combined with ParentDirLocation, plus
            // bay LeftBay, ends in "\FaderCal_LeftBay.xml".
            string xmlfilename = string.Format("{0}\\FaderCal_{1}.xml", Path.Combine(dir.Root.Name, LorroFen.EcoProp.ParentDirLocation), bayname);

            //Check if directory exists

            if (!Directory.Exists(Path.Combine(dir.Root.Name, LorroFen.EcoProp.ParentDirLocation)))
            {
            
                // The directory is created before the try so that XmlWriter.Create in the
                // FileNotFoundException branch can create the file. Without a parent directory,
                // that call would fail with a different exception that is not caught here.
                Directory.CreateDirectory(Path.Combine(dir.Root.Name, LorroFen.EcoProp.ParentDirLocation));
            }

            // Only FileNotFoundException is handled. Malformed XML (XmlException), a bad number
            // (FormatException) or access errors leave this method before any fader, OLED or layer
            // switch is created.
            try
            {
                //open xml reader
                XmlReaderSettings ReaderSettings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true };
                // XmlReader.Create throws FileNotFoundException for a missing local file, which is
                // what sends control to the default-file writer in the catch block.
                Xmlreader = XmlReader.Create(xmlfilename, ReaderSettings);
                // index counts Fader_xx elements in document order, so the first fader element
                // found fills slot 0 whatever its number; a file listing Fader_03 first puts that
                // table in slot 0. arrayposition is the row within the current table.
                int index = 0;
                int arrayposition = 0;
                //Read all nodes (note whitespace and comments are ignored when reading)
                while (Xmlreader.Read())
                {

                    // Only start elements do any work; the empty EndElement and XmlDeclaration
                    // cases only show that those node types are skipped.
                    switch (Xmlreader.NodeType)
                    {
                        //Open Element handling
                        case XmlNodeType.Element:

                            // Only element names Fader_01 to Fader_16 are recognised. Any other
                            // name, including the FaderCalTable root, falls to default and is
                            // stepped into by the next outer Read.
                            switch (Xmlreader.Name)
                            {
                                //Fader_xx where xx = 01..16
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
                                    // The row counter restarts for each fader, so each table is
                                    // filled from row 0.
                                    arrayposition = 0;
                                    // Replaces the slot's table with a new instance, so rows
                                    // beyond those listed in the file keep whatever the
                                    // constructor sets rather than values from an earlier fader.
                                    FaderTableArray[index] = new FaderCalData.faderDataTable();
                                    // With IgnoreWhitespace set, this single Read lands directly
                                    // on the first child element. If the fader has no TableEntry
                                    // children, the loop body never runs and the table stays as
                                    // constructed.
                                    Xmlreader.Read(); //read open tag <TableEntry>
                                    // The loop relies on exact reader positions. Read moves to
                                    // Bits. The first ReadElementContentAsFloat returns its
                                    // content and leaves the reader on Gain. The second leaves it
                                    // on the TableEntry end tag. The final Read reaches either the
                                    // next TableEntry or the fader's own end tag, whose name stops
                                    // the loop.
                                    while(Xmlreader.Name == "TableEntry")
                                    {
                                        Xmlreader.Read(); //read open tag <Bits>
                                        // Bits must come before Gain inside each entry.
                                        // ReadElementContentAsFloat parses the XML number format,
                                        // so a file written with InvariantCulture, such as "0.5",
                                        // reads back regardless of the machine's locale.
                                        float bitNum = Xmlreader.ReadElementContentAsFloat(); //read content and go to closing tag <\Bits>
                                        float gainNum = Xmlreader.ReadElementContentAsFloat(); //read position and go to closing tag <\Gain>

                                        // For an entry such as <Bits>512</Bits><Gain>-10</Gain> at
                                        // row 0, this stores (0, 512, -10) in the current fader's
                                        // table.
                                        FaderTableArray[index].setData(arrayposition, (float)bitNum, (float)gainNum);
                                        arrayposition++;

                                        Xmlreader.Read(); // read next open tag  <TableEntry>
                                    }
                                    // Moves to the next slot only after a whole fader element has
                                    // been consumed.
                                    index++;
                                    
                                    break;

                                default:
                                    break;
                            }

                            // After the inner loop, the reader sits on the fader's end tag; the
                            // outer Read then steps past it to the next fader element.
                            break;
                        //Closing Element handling
                        case XmlNodeType.EndElement:

                            break;

                        case XmlNodeType.XmlDeclaration:

                            break;

                        default:
                            break;
                    }

                }

                // Reached only when the whole document has been read without an exception.
                Xmlreader.Close();
            }

            catch (FileNotFoundException)
            {


                // UTF-8 with indentation; the file is then laid out as root, fader elements,
                // TableEntry, Bits and Gain, which is the nesting the reader above walks.
                XmlWriterSettings XMLWriterSettings = new XmlWriterSettings { Encoding = Encoding.UTF8, Indent = true };

                //Create file if parent directory (xml file) doesnt exist
                Xmlwriter = XmlWriter.Create(xmlfilename, XMLWriterSettings);
                // FaderCalTable is the root element; the reader ignores it because its name is not
                // one of the Fader_xx cases.
                Xmlwriter.WriteStartElement("FaderCalTable");

                
                // Writes a fixed 16 fader elements named from LayerFaderNames, independent of
                // faderArray.Length. Every fader gets identical rows taken from
                // FaderTableArray[0].
                for (i = 0; i < 16; i++)
                {
                    // The reader matches only Fader_01 to Fader_16, so values from this file are
                    // picked up on a later run only where LayerFaderNames uses those names.
                    Xmlwriter.WriteStartElement(LayerFaderNames[i]);

                    // One TableEntry per row of slot 0's Table_10dBs: column 0 is written as Bits
                    // and column 1 as Gain, matching the order the reader expects.
                    for (int j = 0; j < FaderTableArray[0].getTableSize(); j++)
                    {
                        Xmlwriter.WriteStartElement("TableEntry");

                        // InvariantCulture keeps the decimal point as "." so
                        // ReadElementContentAsFloat can parse the value on any locale.
                        Xmlwriter.WriteElementString("Bits", FaderTableArray[0].Table_10dBs[j, 0].ToString(CultureInfo.InvariantCulture));
                        Xmlwriter.WriteElementString("Gain", FaderTableArray[0].Table_10dBs[j, 1].ToString(CultureInfo.InvariantCulture));

                        Xmlwriter.WriteEndElement();
                    }

                    Xmlwriter.WriteEndElement();
                }
                Xmlwriter.WriteEndElement();
                // WriteEndDocument closes anything still open; Flush and Close then write the file
                // to disk. The tables in memory are unchanged, so this run's faders use the
                // constructed defaults.
                Xmlwriter.WriteEndDocument();
                Xmlwriter.Flush();
                Xmlwriter.Close();
            }

            // n indexes faderArray, FaderTableArray, LayerFaderNames, OledArray and
            // InputLayerOledNames together, so each of them must be at least as long as
            // faderArray. The ushort type suits FaderObj.Factory's index argument.
            for (ushort n = 0; n < faderArray.Length; n++)
            {
                // The fader receives this object as its parent SurfaceObject and its position n,
                // in addition to the usual handle and name.
                faderArray[n] = FaderObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, LayerFaderNames[n], n, (SurfaceObject)this);
                // calibrate faders
                faderArray[n].CalibrateFader(FaderTableArray[n].Table_10dBs, 0);
                // Each fader is calibrated twice from the same slot: Table_10dBs with argument 0
                // and GEQGainTable with argument 1. Only the first of these tables passes through
                // the XML reader's setData calls above.
                faderArray[n].CalibrateFader(FaderTableArray[n].GEQGainTable, 1);

                ((MainSurfaceDm)dm).ObjectHandleMap.Add(faderArray[n].Handle, faderArray[n]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(faderArray[n].Name, faderArray[n]);


                // Each OLED takes the next handle right after its fader, so fader and OLED handles
                // alternate. It is bound by ref to display n of the device manager's
                // InputLayerOledDisplay.
                OledArray[n] = ColourOled96_96Obj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, InputLayerOledNames[n], ref ((MainSurfaceDm)dm).InputLayerOledDisplay.getDisplay(n));
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(OledArray[n].Handle, OledArray[n]);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(OledArray[n].Name, OledArray[n]);
                // Ten OLED state IDs are entered in WindObjMap with null values. A second Add of
                // the same key on the same map would fail, so this block runs once per OLED.
                OledArray[n].WindObjMap.Add(OLedSvIds.DisplayBuffId, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.ControlID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.ObjectNameID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.NumericId, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.LayerID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.DescID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.GainID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.ChanNumID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.ColourID, null);
                OledArray[n].WindObjMap.Add(OLedSvIds.ModeID, null);

                //Add driver functions (order is essentially arbitary)
                if (n < 8)//first 8 faders are left bay
                {
                    // Faders 0–7 use first argument 0 and their own index; faders 8–15 use 1 and n
                    // − 8. For example, n = 10 gives FaderDrv(dm, 1, 2) and an OLEDDrv on
                    // "MainFaderRight" with index 2.
                    FaderDrv faderfunc = new FaderDrv(dm, 0, (int)n);
                    faderArray[n].AddDriverFunction(2, faderfunc);
                    OLEDDrv screenfunc = new OLEDDrv(dm, 0, (int)n, "MainFaderLeft");
                    // OLEDs register their driver under 1, while faders and switches use 2.
                    OledArray[n].AddDriverFunction(1, screenfunc);

                }
                else
                {

                    // n - 8 is an int here because ushort arithmetic is promoted to int, so no
                    // cast is needed.
                    FaderDrv faderfunc = new FaderDrv(dm, 1, n - 8);
                    faderArray[n].AddDriverFunction(2, faderfunc);
                    OLEDDrv screenfunc = new OLEDDrv(dm, 1, n - 8, "MainFaderRight");
                    OledArray[n].AddDriverFunction(1, screenfunc);
                }


            }

            // The eight input-layer switches, three output-layer switches and the VCA switch are
            // all created on every console type with OFF/YELLOW colours and ColourStatusMode true.
            // Only some of them get a driver below, depending on the console type.
            InputLayerSw1_16 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++,IpLayerNames[0]);
            InputLayerSw1_16.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw1_16.Handle, InputLayerSw1_16);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw1_16.Name, InputLayerSw1_16);
            // Set after registration; the maps hold the same object, so lookups see this setting.
            InputLayerSw1_16.ColourStatusMode = true;

            InputLayerSw17_32 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[1]);
            InputLayerSw17_32.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw17_32.Handle, InputLayerSw17_32);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw17_32.Name, InputLayerSw17_32);
            InputLayerSw17_32.ColourStatusMode = true;

            InputLayerSw33_48 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[2]);
            InputLayerSw33_48.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw33_48.Handle, InputLayerSw33_48);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw33_48.Name, InputLayerSw33_48);
            InputLayerSw33_48.ColourStatusMode = true;

            InputLayerSw49_64 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[3]);
            InputLayerSw49_64.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw49_64.Handle, InputLayerSw49_64);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw49_64.Name, InputLayerSw49_64);
            InputLayerSw49_64.ColourStatusMode = true;

            InputLayerSw65_80 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[4]);
            InputLayerSw65_80.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw65_80.Handle, InputLayerSw65_80);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw65_80.Name, InputLayerSw65_80);
            InputLayerSw65_80.ColourStatusMode = true;

            InputLayerSw81_96 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++,  IpLayerNames[5]);
            InputLayerSw81_96.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw81_96.Handle, InputLayerSw81_96);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw81_96.Name, InputLayerSw81_96);
            InputLayerSw81_96.ColourStatusMode = true;

            InputLayerSw97_112 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[6]);
            InputLayerSw97_112.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw97_112.Handle, InputLayerSw97_112);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw97_112.Name, InputLayerSw97_112);
            InputLayerSw97_112.ColourStatusMode = true;

            InputLayerSw113_128 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, IpLayerNames[7]);
            InputLayerSw113_128.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(InputLayerSw113_128.Handle, InputLayerSw113_128);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(InputLayerSw113_128.Name, InputLayerSw113_128);
            InputLayerSw113_128.ColourStatusMode = true;

            OutputLayerSw1_16 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, OpLayerNames[0]);
            OutputLayerSw1_16.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(OutputLayerSw1_16.Handle, OutputLayerSw1_16);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(OutputLayerSw1_16.Name, OutputLayerSw1_16);
            OutputLayerSw1_16.ColourStatusMode = true;

            OutputLayerSw17_32 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, OpLayerNames[1]);
            OutputLayerSw17_32.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(OutputLayerSw17_32.Handle, OutputLayerSw17_32);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(OutputLayerSw17_32.Name, OutputLayerSw17_32);
            OutputLayerSw17_32.ColourStatusMode = true;

            OutputLayerSw33_48 = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, OpLayerNames[2]);
            OutputLayerSw33_48.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(OutputLayerSw33_48.Handle, OutputLayerSw33_48);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(OutputLayerSw33_48.Name, OutputLayerSw33_48);
            OutputLayerSw33_48.ColourStatusMode = true;

            // The VCA switch takes its name from OpLayerNames[3], the entry after the three
            // output-layer names.
            VcaLayerSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, OpLayerNames[3]);
            VcaLayerSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(VcaLayerSw.Handle, VcaLayerSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(VcaLayerSw.Name, VcaLayerSw);
            VcaLayerSw.ColourStatusMode = true;


            // Scroll, GEQ, Follow and Swap switches are created for every console type but, unlike
            // the layer switches, leave ColourStatusMode unset.
            ScrollLeftSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[0]);
            ScrollLeftSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(ScrollLeftSw.Handle, ScrollLeftSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(ScrollLeftSw.Name, ScrollLeftSw);
            ScrollLeftSw.ColourStatusMode = true;

            ScrollRightSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[1]);
            ScrollRightSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(ScrollRightSw.Handle, ScrollRightSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(ScrollRightSw.Name, ScrollRightSw);
            ScrollRightSw.ColourStatusMode = true;

            GEQSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[2]);
            GEQSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.chan_fadr_sw_marg);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(GEQSw.Handle, GEQSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(GEQSw.Name, GEQSw);

            FollowSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[3]);
            FollowSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Mid_marg);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(FollowSw.Handle, FollowSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(FollowSw.Name, FollowSw);

            SwapSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[4]);
            SwapSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Mid_marg);
            ((MainSurfaceDm)dm).ObjectHandleMap.Add(SwapSw.Handle, SwapSw);
            ((MainSurfaceDm)dm).ObjectNameMap.Add(SwapSw.Name, SwapSw);

            // These switches exist only on CDC5. On other consoles the fields are not assigned
            // here, so the matching driver block below must test the same CDC5 condition.
            if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
            {
                MenuSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, AutomationControlNames[0]);
                MenuSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Off_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(MenuSw.Handle, MenuSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(MenuSw.Name, MenuSw);

                BackSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, AutomationControlNames[1]);
                BackSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.On_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(BackSw.Handle, BackSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(BackSw.Name, BackSw);

                CueSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, AutomationControlNames[2]);
                CueSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.go_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(CueSw.Handle, CueSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(CueSw.Name, CueSw);
                // Only CueSw sets a switch mode here, with value 3.
                CueSw.setSwitchMode(3);

                // Mute_All and Talkback_On are named by literal strings; the others in this block
                // take names from AutomationControlNames or ScrollNames.
                MuteAllSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "Mute_All");
                MuteAllSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.On_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(MuteAllSw.Handle, MuteAllSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(MuteAllSw.Name, MuteAllSw);

                // SoloClearSw takes AutomationControlNames[8], skipping indices 3–7.
                SoloClearSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, AutomationControlNames[8]);
                SoloClearSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.On_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(SoloClearSw.Handle, SoloClearSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(SoloClearSw.Name, SoloClearSw);

                TB_OnSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, "Talkback_On");
                TB_OnSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Group_marg);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(TB_OnSw.Handle, TB_OnSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(TB_OnSw.Name, TB_OnSw);

                ShiftSw = SwitchObj.Factory(dm, ((MainSurfaceDm)dm).currentHandle++, ScrollNames[5]);
                ShiftSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
                ((MainSurfaceDm)dm).ObjectHandleMap.Add(ShiftSw.Handle, ShiftSw);
                ((MainSurfaceDm)dm).ObjectNameMap.Add(ShiftSw.Name, ShiftSw);

            }

            //driver funcs for switches
            SwitchDrv NewSwitchDrvr;

            // Fixed on-switch bindings: on switch k uses first argument 0 for k < 8 and 1
            // otherwise, with reference 2·(k mod 8) + 1. For example, OnSwitchArray[9] gets (1,
            // 3). These are the odd references next to the even ones used by the solo switches.
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(0 + 1));
            OnSwitchArray[0].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(2 + 1));
            OnSwitchArray[1].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(4 + 1));
            OnSwitchArray[2].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(6 + 1));
            OnSwitchArray[3].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(8 + 1));
            OnSwitchArray[4].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(10 + 1));
            OnSwitchArray[5].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(12 + 1));
            OnSwitchArray[6].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(14 + 1));
            OnSwitchArray[7].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(0 + 1));
            OnSwitchArray[8].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(2 + 1));
            OnSwitchArray[9].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(4 + 1));
            OnSwitchArray[10].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(6 + 1));
            OnSwitchArray[11].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(8 + 1));
            OnSwitchArray[12].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(10 + 1));
            OnSwitchArray[13].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(12 + 1));
            OnSwitchArray[14].AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)(14 + 1));
            OnSwitchArray[15].AddDriverFunction(2, NewSwitchDrvr);

            // Which input-layer switches get hardware depends on the console. CDC6 binds the first
            // four to Input_Layer1–4. CDC7 and CDC8 bind six, mapping the first two to
            // Input_Layer5 and 6 and the next four to 1–4. CDC9 binds all eight as 7, 8, 5, 6, 1,
            // 2, 3, 4. CDC5 and other types bind none.
            if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC6)
            {
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer1);
                    InputLayerSw1_16.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer2);
                    InputLayerSw17_32.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer3);
                    InputLayerSw33_48.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer4);
                    InputLayerSw49_64.AddDriverFunction(2, NewSwitchDrvr);
            }
            else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC8)
            {
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer5);
                    InputLayerSw1_16.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer6);
                    InputLayerSw17_32.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer1);
                    InputLayerSw33_48.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer2);
                    InputLayerSw49_64.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer3);
                    InputLayerSw65_80.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer4);
                    InputLayerSw81_96.AddDriverFunction(2, NewSwitchDrvr);
            }
            else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC9)
            {
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer7);
                    InputLayerSw1_16.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer8);
                    InputLayerSw17_32.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer5);
                    InputLayerSw33_48.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer6);
                    InputLayerSw49_64.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer1);
                    InputLayerSw65_80.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer2);
                    InputLayerSw81_96.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer3);
                    InputLayerSw97_112.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer4);
                    InputLayerSw113_128.AddDriverFunction(2, NewSwitchDrvr);
            }
            else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC7)
            {
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer5);
                    InputLayerSw1_16.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer6);
                    InputLayerSw17_32.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer1);
                    InputLayerSw33_48.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer2);
                    InputLayerSw49_64.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer3);
                    InputLayerSw65_80.AddDriverFunction(2, NewSwitchDrvr);
                    NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Input_Layer4);
                    InputLayerSw81_96.AddDriverFunction(2, NewSwitchDrvr);
            }


            // On CDC5, the side and encoder references for the automation, talkback, solo-clear,
            // scroll, swap, GEQ, follow, VCA, mute-all and shift switches come from the CDC5
            // enums. This relies on the CDC5-only switches created above.
            if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
            {
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.AutoMenu);
                MenuSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.AutoBack);
                BackSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.AutoCue);
                CueSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.SoloClear);
                SoloClearSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.Talkback_On);
                TB_OnSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5EncoderSwitchRef.MoveLeft);
                ScrollLeftSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5EncoderSwitchRef.MoveRight);
                ScrollRightSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5EncoderSwitchRef.EncoderSwap);
                SwapSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.GEQ);
                GEQSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.Fader_Follow);
                FollowSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.VCA);
                VcaLayerSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5SideSwitchRef.MUTE_ALL);
                MuteAllSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, CDC5EncoderSwitchRef.Shift);
                ShiftSw.AddDriverFunction(2, NewSwitchDrvr);
            }
            else
            {
                // On non-CDC5 consoles, scrolling uses fader-switch references on first argument
                // 0: 24 + 1 = 25 for left and 25 + 1 = 26 for right. The remaining switches use
                // EncoderSwitchRef members.
                NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(24 + 1));
                ScrollLeftSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)(25 + 1));
                ScrollRightSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.GEQ);
                GEQSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Fader_Follow);
                FollowSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.EncoderSwap);
                SwapSw.AddDriverFunction(2, NewSwitchDrvr);
                NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.VCA);
                VcaLayerSw.AddDriverFunction(2, NewSwitchDrvr);
            }

            // The three output-layer switches are bound the same way on every console type.
            NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer1);
            OutputLayerSw1_16.AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer2);
            OutputLayerSw17_32.AddDriverFunction(2, NewSwitchDrvr);
            NewSwitchDrvr = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer3);
            OutputLayerSw33_48.AddDriverFunction(2, NewSwitchDrvr);

            // The Shift state variable and its handler are registered on this layer controller for
            // every console type, although a ShiftSw switch is created only on CDC5. SvFunctionMap
            // is keyed by the same ID cast to ushort, linking the state variable to ShiftFunction.
            ShiftSv = new StateVarsSwitch(0, false, false);
            SvMap.Add(LayerCtlSvIds.Shift_ID, (StateVars)ShiftSv);
            SvFunctionMap.Add((ushort)LayerCtlSvIds.Shift_ID, new CommandHandler(this.ShiftFunction));

        }
        #endregion
    }
}
