/*
 * Builds the layer controller's surface objects (on, solo and select switches, faders with their
 * OLEDs, layer, scroll and utility switches) and binds each to a hardware driver. Every object
 * takes the next dm.currentHandle value and is added to both dm.ObjectHandleMap and
 * dm.ObjectNameMap, so the order of creation fixes the handle numbers. Fader calibration is read
 * from a per-bay XML file; if that file does not exist, a file of default tables is written
 * instead and the defaults stay in use. Console type (CDC5, CDC16, CDC32, CDC64, CDC16S) decides
 * which switch references, and which switches at all, are created and bound. The method ends by
 * registering the Shift state variable and its handler.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using Galritra.Properties;
using System.IO;
using System.Xml;
using Microsoft.Surface.Presentation;
using Microsoft.Surface.Presentation.Controls;
using LorroFen;

namespace Galritra.Objects
{
	public partial class LayerControllerObj : SurfaceObject
	{
		/// <summary>
		/// Expects OnSwitchArray, SoloSwitchArray, SelectSwitchArray, FaderTableArray, faderArray
		/// and OledArray to be allocated already, because the loops only fill existing slots and
		/// take their counts from the array lengths.
		/// </summary>
		private void AttachSwitchObjects(DeviceManager dm)
		{
			// One local driver variable is reused for every binding; each new SwitchDrv is handed
			// to AddDriverFunction before o is overwritten.
			SwitchDrv o = null;

			// Row i gives the (bank, fader switch ref) pair for solo switch i: rows 0 to 7 use
			// bank 0 and rows 8 to 15 use bank 1, with even refs 0 to 14. For example, i = 9 gives
			// bank 1, ref 2. The on switches bound further down use the odd refs 1 to 15 on the
			// same banks, so solo and on switches alternate across each bank. The table has 16
			// rows, so SoloSwitchArray can hold at most 16 entries.
			SoloSwitchDriverArray = new byte[,]
			{
				{0, 0}, {0, 2}, {0, 4}, { 0, 6 }, { 0, 8 }, { 0, 10 }, { 0, 12 }, { 0, 14 }, 
				{ 1, 0 }, { 1, 2 }, { 1, 4 }, { 1, 6 }, { 1, 8 }, { 1, 10 }, { 1, 12 }, { 1, 14 }
			};


			// On switches are latching (ON_OFF), go green when on, and use an interval of 500.
			// Their drivers are attached near the end of the method, once the other objects exist.
			for (int i = 0; i < OnSwitchArray.Length; i++)
			{
				OnSwitchArray[i] = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.LayerOnSwNames[i]);
				OnSwitchArray[i].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN);
				OnSwitchArray[i].ChangeInterval(500);
				// The factory-made switch is expected to hold a SwitchMode entry of type
				// StateVarsSwitch. Writing its Data selects the switch behaviour.
				StateVars l; OnSwitchArray[i].SvMap.TryGetValue((byte)StateVariableIDs.SwitchSvIds.SwitchMode, out l);
				((StateVarsSwitch)l).Data = (byte)SwitchObj.SwitchModes.ON_OFF;
				dm.ObjectHandleMap.Add(OnSwitchArray[i].Handle, OnSwitchArray[i]);
				dm.ObjectNameMap.Add(OnSwitchArray[i].Name, OnSwitchArray[i]);
			}

			// Solo switches are momentary with ColourStatusMode off. They are passed YELLOW as the
			// off colour and OFF as the on colour, and are bound to the driver pair taken from row
			// i of the table above.
			for (int i = 0; i < SoloSwitchArray.Length; i++)
			{
				SoloSwitchArray[i] = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.LayerSoloSwNames[i]);
				dm.ObjectHandleMap.Add(SoloSwitchArray[i].Handle, SoloSwitchArray[i]);
				dm.ObjectNameMap.Add(SoloSwitchArray[i].Name, SoloSwitchArray[i]);

				StateVars sv; SoloSwitchArray[i].SvMap.TryGetValue((byte)StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
				((StateVarsSwitch)sv).Data = (byte)SwitchObj.SwitchModes.MOMENTARY;
				SoloSwitchArray[i].ColourStatusMode = false;
				SoloSwitchArray[i].SetOffOnColours(SwitchDrv.SwitchColours.YELLOW, SwitchDrv.SwitchColours.OFF);

				o = new SwitchDrv(dm, SoloSwitchDriverArray[i, 0], (BaseObject.FaderSwitchRef)SoloSwitchDriverArray[i, 1]);
				SoloSwitchArray[i].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			}

			// Select switches are momentary, use interval 200, show blue when on and use
			// ColourStatusMode on. The loop index is a short so that 18 + i and 27 - i stay small
			// integer expressions before the enum cast.
			for (short i = 0; i < SelectSwitchArray.Length; i++)
			{
				SelectSwitchArray[i] = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.LayerSelectSwNames[i]);
				SelectSwitchArray[i].ChangeInterval(200);
				dm.ObjectHandleMap.Add(SelectSwitchArray[i].Handle, SelectSwitchArray[i]);
				dm.ObjectNameMap.Add(SelectSwitchArray[i].Name, SelectSwitchArray[i]);

				StateVars tg; SelectSwitchArray[i].SvMap.TryGetValue((byte)StateVariableIDs.SwitchSvIds.SwitchMode, out tg);
				((StateVarsSwitch)tg).Data = (byte)SwitchObj.SwitchModes.MOMENTARY;
				SelectSwitchArray[i].ColourStatusMode = true;
				SelectSwitchArray[i].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.BLUE);
				// CDC5 maps select switch i to encoder switch ref 18 + i (i = 2 gives 20). Every
				// other console type counts down from 27 (i = 2 gives 25).
				if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
				{
					o = new SwitchDrv(dm, (BaseObject.CDC5EncoderSwitchRef)(18 + i));
					SelectSwitchArray[i].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
				}
				else
				{
					o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)(27 - i));
					SelectSwitchArray[i].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
				}
			}


			//
			// Fader and OLED Objects
			//
			for (int i = 0; i < FaderTableArray.Length; i++)
			{
				// Each table starts from its default contents, so any fader the XML file does not
				// describe, or every fader when the file is missing, keeps the default
				// calibration.
				FaderTableArray[i] = new FaderCalData.faderDataTable();
			}
			// Only the root of the system directory's drive is used; the calibration folder is
			// placed under that root.
			DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);
			String BayName = "No_Name";
			// The three bay server IDs of each console family share a file name. Any other server
			// ID falls back to "No_Name", giving FaderCal_No_Name.xml.
			switch (Parent.DeviceServerID)
			{
			case Message.eServerIDs.LeftBay:
			case Message.eServerIDs.CDC8LeftBay:
				BayName = "LeftBay";
				break;
			case Message.eServerIDs.RightBay:
			case Message.eServerIDs.CDC8RightBay:
				BayName = "RightBay";
				break;
			case Message.eServerIDs.MiddleBay:
			case Message.eServerIDs.CDC8MiddleBay:
				BayName = "MiddleBay";
				break;
			default:
				break;
			}

			// The path is <drive root>\<EcoProp.ParentDirLocation>\FaderCal_<BayName>.xml; for
			// example, a right bay reads FaderCal_RightBay.xml.
			String Filename = string.Format("{0}\\FaderCal_{1}.xml", Path.Combine(di.Root.Name, EcoProp.ParentDirLocation), BayName);
			// The folder is created first so that, if the file is missing, the writer in the catch
			// block can create it.
			if(!Directory.Exists(Path.Combine(di.Root.Name, EcoProp.ParentDirLocation)))
			{
				Directory.CreateDirectory(Path.Combine(di.Root.Name, EcoProp.ParentDirLocation));
			}
			try
			{
				// Comments and whitespace are skipped so that each Read lands on the next element
				// or end tag. The parsing below depends on this, because it steps through child
				// elements by position.
				XmlReaderSettings set = new XmlReaderSettings();

				set.IgnoreComments = true;
				set.IgnoreWhitespace = true;

				Xmlreader = XmlReader.Create(Filename, set);

				// i counts fader elements in document order, not by the number in their name. If
				// Fader_05 comes first in the file, it fills FaderTableArray[0].
				// FaderTableArrCount is the row index within the current fader's table.
				int FaderTableArrCount = 0;
				int i = 0;
				while(Xmlreader.Read())
				{
					switch(Xmlreader.NodeType)
					{
						case XmlNodeType.Element:
						{
							switch(Xmlreader.Name)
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
								{
									FaderTableArrCount = 0;
									FaderTableArray[i] = new FaderCalData.faderDataTable();
									// Moves onto the fader element's first child. Entries are read
									// only while that node is a TableEntry element.
									Xmlreader.Read();
									while(Xmlreader.Name == "TableEntry") //<TableEntry>
									{
										// Steps into the TableEntry onto its first value element.
										// Each ReadElementContentAsFloat reads one element and
										// moves past it, so the two calls take the first and
										// second child (written as Bits, then Gain) without
										// checking their names.
										Xmlreader.Read();
										float tmp1 = Xmlreader.ReadElementContentAsFloat();
										float tmp2 = Xmlreader.ReadElementContentAsFloat();
										// Stores row FaderTableArrCount as (bits, gain). For
										// example, the third TableEntry of a fader fills row 2.
										FaderTableArray[i].setData(FaderTableArrCount, tmp1, tmp2);
										FaderTableArrCount++;
										// Steps past the TableEntry end tag. When the next node is
										// not a TableEntry (for example, the fader's end tag), the
										// inner loop stops.
										Xmlreader.Read();
									}
									// Each matched fader element takes the next slot, so the file
									// must not contain more Fader_xx elements than FaderTableArray
									// has slots.
									i++;
									break;
								}
								default:
									break;
							}
							break;
						}
						case XmlNodeType.XmlDeclaration:
						{
							// XML declarations and end tags are only traced to the console; they
							// do not affect the tables.
							Console.WriteLine("XmlDeclaration");
							break;
						}
						case XmlNodeType.EndElement:
						{
							Console.WriteLine("EndElement");
							break;
						}
					}
				}
				Xmlreader.Close();
			}
			catch(FileNotFoundException)
			{
				
				XmlWriterSettings sett = new XmlWriterSettings();
				sett.Encoding = Encoding.UTF8;
				sett.Indent = true;

				// The default file has the layout the reader expects: a FaderCalTable root, one
				// element per LayerFaderNames entry, and TableEntry children each holding Bits
				// then Gain. A later read loads only those elements whose names match Fader_01 to
				// Fader_16.
				Xmlwriter = XmlWriter.Create(Filename, sett);

				Xmlwriter.WriteStartElement("FaderCalTable");
				for (int i = 0; i < 16; i++)
				{

					Xmlwriter.WriteStartElement(BaseObject.LayerFaderNames[i]);
					// All 16 fader elements are written with the rows of FaderTableArray[0], which
					// at this point still holds the default table built above.
					for (int j = 0; j < FaderTableArray[0].getTableSize(); j++)
					{
						Xmlwriter.WriteStartElement("TableEntry");
						// XmlConvert writes numbers in the culture-independent XML format, which
						// is the format ReadElementContentAsFloat parses on the next start-up.
						Xmlwriter.WriteElementString("Bits", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[j, 0]));
						Xmlwriter.WriteElementString("Gain", XmlConvert.ToString(FaderTableArray[0].Table_10dBs[j, 1]));
						Xmlwriter.WriteEndElement();
					}
					Xmlwriter.WriteEndElement();
				}
				Xmlwriter.WriteEndElement();
				// The root is closed first, then the document is ended, flushed and closed, so the
				// file is complete on disk before the fader objects use the in-memory tables.
				Xmlwriter.WriteEndDocument();
				Xmlwriter.Flush();
				Xmlwriter.Close();
				
				
			}


			// Each fader takes a handle, then its OLED takes the next one, so fader and OLED
			// handles alternate. Fader j is calibrated from FaderTableArray[j], which holds either
			// loaded or default data.
			for (ushort j = 0; j < faderArray.Length; j++)
			{
				faderArray[j] = FaderObj.Factory(dm, dm.currentHandle++, BaseObject.LayerFaderNames[j], j, this);
				// Two calibration tables are installed per fader: Table_10dBs as the main table
				// and GEQGainTable as the GEQ table.
				faderArray[j].CalibrateFader(FaderTableArray[j].Table_10dBs, (byte)eFaderTableMode.MAIN_TABLE); //Initialise the fader calibration table
				faderArray[j].CalibrateFader(FaderTableArray[j].GEQGainTable, (byte)eFaderTableMode.GEQ_TABLE); //Initialise the gain calibration table
				dm.ObjectHandleMap.Add(faderArray[j].Handle, faderArray[j]);
				dm.ObjectNameMap.Add(faderArray[j].Name, faderArray[j]);

				// The OLED object is given a reference to display j of the device manager's input
				// layer OLED display.
				OledArray[j] = ColourOled96_96Obj.Factory(dm, dm.currentHandle++, BaseObject.InputLayerOledNames[j], ref dm.InputLayerOledDisplay.getDisplay(j));
				dm.ObjectHandleMap.Add(OledArray[j].Handle, OledArray[j]);
				dm.ObjectNameMap.Add(OledArray[j].Name, OledArray[j]);

				// Seventeen OLED state variable IDs are added as keys with null values, so the map
				// has an entry for each ID but none is tied to a window object.
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.IDENTIFIER, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.EC_LABEL, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.INPUT_LABEL, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.SOURCE, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.SOURCE_PANEL, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.SPEAKER, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.USER_LABEL, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.VCA, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_COMPRESSOR, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_DELAY_FADER, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_EQ, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_GAIN, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_X_DELAY_FADER, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_AUX_CHANNEL_OUTPUTS, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_MONO_PAN, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_AUX_ON, null);
				OledArray[j].WindObjMap.Add(StateVariableIDs.OLedSvIds.MODULE_DIRECT_OUTPUT, null);


				// Faders 0 to 7 go to bank 0 with index j, and 8 to 15 go to bank 1 with index j -
				// 8. For example, j = 10 uses bank 1, index 2, and the "MainFaderRight" OLED
				// driver. The OLED driver is added under the CONTROL slot, while faders use
				// PRIMARY.
				if (j < 8)
				{
					FaderDrv y = new FaderDrv(dm, 0, j);
					faderArray[j].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, y);

					OLEDDrv oled = new OLEDDrv(dm, 0, j, "MainFaderLeft");
					OledArray[j].AddDriverFunction((byte)eDriverFuncIndex.CONTROL, oled);
				}
				else
				{
					FaderDrv y = new FaderDrv(dm, 1, j - 8);
					faderArray[j].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, y);

					OLEDDrv oled = new OLEDDrv(dm, 1, j - 8, "MainFaderRight");
					OledArray[j].AddDriverFunction((byte)eDriverFuncIndex.CONTROL, oled);
				}
			}


			// The eight input layer switches, the three output layer switches, the VCA switch and
			// the scroll switches are all pink when on with ColourStatusMode set. Their drivers
			// are attached further down, depending on console type.
			InputLayerSw1_16 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[0]);
			InputLayerSw1_16.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw1_16.Handle, InputLayerSw1_16);
			dm.ObjectNameMap.Add(InputLayerSw1_16.Name, InputLayerSw1_16);
			InputLayerSw1_16.ColourStatusMode = true;


			InputLayerSw17_32 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[1]);
			InputLayerSw17_32.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw17_32.Handle, InputLayerSw17_32);
			dm.ObjectNameMap.Add(InputLayerSw17_32.Name, InputLayerSw17_32);
			InputLayerSw17_32.ColourStatusMode = true;

			InputLayerSw33_48 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[2]);
			InputLayerSw33_48.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw33_48.Handle, InputLayerSw33_48);
			dm.ObjectNameMap.Add(InputLayerSw33_48.Name, InputLayerSw33_48);
			InputLayerSw33_48.ColourStatusMode = true;

			InputLayerSw49_64 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[3]);
			InputLayerSw49_64.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw49_64.Handle, InputLayerSw49_64);
			dm.ObjectNameMap.Add(InputLayerSw49_64.Name, InputLayerSw49_64);
			InputLayerSw49_64.ColourStatusMode = true;

			InputLayerSw65_80 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[4]);
			InputLayerSw65_80.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw65_80.Handle, InputLayerSw65_80);
			dm.ObjectNameMap.Add(InputLayerSw65_80.Name, InputLayerSw65_80);
			InputLayerSw65_80.ColourStatusMode = true;

			InputLayerSw81_96 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[5]);
			InputLayerSw81_96.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw81_96.Handle, InputLayerSw81_96);
			dm.ObjectNameMap.Add(InputLayerSw81_96.Name, InputLayerSw81_96);
			InputLayerSw81_96.ColourStatusMode = true;

			InputLayerSw97_112 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[6]);
			InputLayerSw97_112.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw97_112.Handle, InputLayerSw97_112);
			dm.ObjectNameMap.Add(InputLayerSw97_112.Name, InputLayerSw97_112);
			InputLayerSw97_112.ColourStatusMode = true;

			InputLayerSw113_128 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.IpLayerNames[7]);
			InputLayerSw113_128.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(InputLayerSw113_128.Handle, InputLayerSw113_128);
			dm.ObjectNameMap.Add(InputLayerSw113_128.Name, InputLayerSw113_128);
			InputLayerSw113_128.ColourStatusMode = true;

			OutputLayerSw1_16 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.OpLayerNames[0]);
			OutputLayerSw1_16.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(OutputLayerSw1_16.Handle, OutputLayerSw1_16);
			dm.ObjectNameMap.Add(OutputLayerSw1_16.Name, OutputLayerSw1_16);
			OutputLayerSw1_16.ColourStatusMode = true;

			OutputLayerSw17_32 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.OpLayerNames[1]);
			OutputLayerSw17_32.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(OutputLayerSw17_32.Handle, OutputLayerSw17_32);
			dm.ObjectNameMap.Add(OutputLayerSw17_32.Name, OutputLayerSw17_32);
			OutputLayerSw17_32.ColourStatusMode = true;

			OutputLayerSw33_48 = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.OpLayerNames[2]);
			OutputLayerSw33_48.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(OutputLayerSw33_48.Handle, OutputLayerSw33_48);
			dm.ObjectNameMap.Add(OutputLayerSw33_48.Name, OutputLayerSw33_48);
			OutputLayerSw33_48.ColourStatusMode = true;

			// The VCA layer switch takes its name from the fourth output layer name.
			VcaLayerSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.OpLayerNames[3]);
			VcaLayerSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(VcaLayerSw.Handle, VcaLayerSw);
			dm.ObjectNameMap.Add(VcaLayerSw.Name, VcaLayerSw);
			VcaLayerSw.ColourStatusMode = true;


			ScrollLeftSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[0]);
			ScrollLeftSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(ScrollLeftSw.Handle, ScrollLeftSw);
			dm.ObjectNameMap.Add(ScrollLeftSw.Name, ScrollLeftSw);
			ScrollLeftSw.ColourStatusMode = true;


			ScrollRightSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[1]);
			ScrollRightSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
			dm.ObjectHandleMap.Add(ScrollRightSw.Handle, ScrollRightSw);
			dm.ObjectNameMap.Add(ScrollRightSw.Name, ScrollRightSw);
			ScrollRightSw.ColourStatusMode = true;


			// The GEQ, follow and swap switches keep the default ColourStatusMode and use blue or
			// green for their on colour.
			GEQSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[2]);
			GEQSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.BLUE);
			dm.ObjectHandleMap.Add(GEQSw.Handle, GEQSw);
			dm.ObjectNameMap.Add(GEQSw.Name, GEQSw);

			FollowSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[3]);
			FollowSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN);
			dm.ObjectHandleMap.Add(FollowSw.Handle, FollowSw);
			dm.ObjectNameMap.Add(FollowSw.Name, FollowSw);

			SwapSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[4]);
			SwapSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.GREEN);
			dm.ObjectHandleMap.Add(SwapSw.Handle, SwapSw);
			dm.ObjectNameMap.Add(SwapSw.Name, SwapSw);

			// The menu, back, cue, mute-all, solo-clear, talkback and shift switches are created
			// only on CDC5. On other console types these fields are not assigned here, which is
			// why their driver bindings sit inside the CDC5 branch further down.
			if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
			{
				/////MENU
				MenuSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.AutomationControlNames[0]);
				MenuSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.YELLOW);
				dm.ObjectHandleMap.Add(MenuSw.Handle, MenuSw);
				dm.ObjectNameMap.Add(MenuSw.Name, MenuSw);

				/////BACK
				BackSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.AutomationControlNames[1]);
				BackSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED);
				dm.ObjectHandleMap.Add(BackSw.Handle, BackSw);
				dm.ObjectNameMap.Add(BackSw.Name, BackSw);

				/////CUE
				CueSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.AutomationControlNames[2]);
				CueSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.BLUE);
				dm.ObjectHandleMap.Add(CueSw.Handle, CueSw);
				dm.ObjectNameMap.Add(CueSw.Name, CueSw);
				// Cue is the only switch here that is set to TOGGLE, through setSwitchMode rather
				// than by writing the state variable directly.
				CueSw.setSwitchMode((byte)SwitchObj.SwitchModes.TOGGLE);

				/////MUTE ALL
				MuteAllSw = SwitchObj.Factory(dm, dm.currentHandle++, "Mute_All");
				MuteAllSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED);
				dm.ObjectHandleMap.Add(MuteAllSw.Handle, MuteAllSw);
				dm.ObjectNameMap.Add(MuteAllSw.Name, MuteAllSw);

				/////SOLO CLEAR
				SoloClearSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.AutomationControlNames[8]);
				SoloClearSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.RED);
				dm.ObjectHandleMap.Add(SoloClearSw.Handle, SoloClearSw);
				dm.ObjectNameMap.Add(SoloClearSw.Name, SoloClearSw);

				/////TALKBACK ON
				TB_OnSw = SwitchObj.Factory(dm, dm.currentHandle++, "Talkback_On");
				TB_OnSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.Magenta);
				dm.ObjectHandleMap.Add(TB_OnSw.Handle, TB_OnSw);
				dm.ObjectNameMap.Add(TB_OnSw.Name, TB_OnSw);

				////SHIFT
				ShiftSw = SwitchObj.Factory(dm, dm.currentHandle++, BaseObject.ScrollNames[5]);
				ShiftSw.SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.PINK);
				dm.ObjectHandleMap.Add(ShiftSw.Handle, ShiftSw);
				dm.ObjectNameMap.Add(ShiftSw.Name, ShiftSw);

				// Each CDC5 utility switch's DATA state variable is tied to a button on the debug
				// windows.
				MenuSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.Menubtn);
				BackSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.Backbtn);
				CueSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.Cuebtn);
				MuteAllSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.MuteAllbtn);
				SoloClearSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.SoloClrbtn);
				TB_OnSw.WindObjMap.Add(StateVariableIDs.OnOffSvIds.DATA, MySurfaceDM.MyDebugWindows.Tb_enbtn);
			}

			// On switch k uses bank k / 8 and odd fader switch ref 2 * (k % 8) + 1. For example, k
			// = 10 gives bank 1, ref 5. These sit between the even refs used by the solo switches.
			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)1);
			OnSwitchArray[0].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)3);
			OnSwitchArray[1].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)5);
			OnSwitchArray[2].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)7);
			OnSwitchArray[3].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)9);
			OnSwitchArray[4].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)11);
			OnSwitchArray[5].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)13);
			OnSwitchArray[6].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)15);
			OnSwitchArray[7].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)1);
			OnSwitchArray[8].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)3);
			OnSwitchArray[9].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)5);
			OnSwitchArray[10].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)7);
			OnSwitchArray[11].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)9);
			OnSwitchArray[12].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)11);
			OnSwitchArray[13].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)13);
			OnSwitchArray[14].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, 1, (BaseObject.FaderSwitchRef)15);
			OnSwitchArray[15].AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			// The number of input layer switches given a driver depends on console type: four on
			// CDC16, six on CDC32 and CDC16S (with identical mappings), and all eight on CDC64. On
			// any other type, including CDC5, none are bound, and the 97_112 and 113_128 switches
			// are bound only on CDC64.
			if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC16)
			{
				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)0);
				InputLayerSw1_16.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)1);
				InputLayerSw17_32.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)2);
				InputLayerSw33_48.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)3);
				InputLayerSw49_64.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}
			else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC32)
			{
				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.LAYER_SWITCH_1_16);
				InputLayerSw1_16.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.LAYER_SWITCH_17_32);
				InputLayerSw17_32.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)0);
				InputLayerSw33_48.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)1);
				InputLayerSw49_64.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)2);
				InputLayerSw65_80.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)3);
				InputLayerSw81_96.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}
			else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC64)
			{
				// CDC64 uses encoder refs 59, 60, 57 and 58 for the first four layers, then refs 0
				// to 3 for layers 65 to 128.
				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)59);
				InputLayerSw1_16.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)60);
				InputLayerSw17_32.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)57);
				InputLayerSw33_48.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)58);
				InputLayerSw49_64.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)0);
				InputLayerSw65_80.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)1);
				InputLayerSw81_96.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)2);
				InputLayerSw97_112.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)3);
				InputLayerSw113_128.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}
			else if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC16S)
			{
				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.LAYER_SWITCH_1_16);
				InputLayerSw1_16.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.LAYER_SWITCH_17_32);
				InputLayerSw17_32.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)0);
				InputLayerSw33_48.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)1);
				InputLayerSw49_64.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)2);
				InputLayerSw65_80.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, (BaseObject.EncoderSwitchRef)3);
				InputLayerSw81_96.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}

			//
			// Setup Utility and Paging DRIVER messages
			//
			if (CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
			{
				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.AutoMenu);
				MenuSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.AutoBack);
				BackSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.AutoCue);
				CueSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.SoloClear);
				SoloClearSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.Talkback_On);
				TB_OnSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.MoveLeft);
				ScrollLeftSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.MoveRight);
				ScrollRightSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.EncoderSwap);
				SwapSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.GEQ);
				GEQSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.Fader_Follow);
				FollowSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.VCA);
				VcaLayerSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5SideSwitchRef.MUTE_ALL);
				MuteAllSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.CDC5EncoderSwitchRef.Shift);
				ShiftSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}
			else
			{
				o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)25);
				ScrollLeftSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, 0, (BaseObject.FaderSwitchRef)26);
				ScrollRightSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.GEQ); //GEQ
				GEQSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Fader_Follow); //Follower
				FollowSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.EncoderSwap);
				SwapSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

				o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.VCA);
				VcaLayerSw.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);
			}

			// The three output layer switches are bound the same way on every console type.
			o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer1);
			OutputLayerSw1_16.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer2);
			OutputLayerSw17_32.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			o = new SwitchDrv(dm, BaseObject.EncoderSwitchRef.Output_Layer3);
			OutputLayerSw33_48.AddDriverFunction((byte)eDriverFuncIndex.PRIMARY, o);

			// The Shift state variable is added to SvMap, and ShiftFunction is registered in
			// SvFunctionMap under the same ID cast to a byte, as the handler for that variable.
			ShiftSv = new StateVarsSwitch(0, false, false);
			SvMap.Add(StateVariableIDs.LayerCtlSvIds.Shift, ShiftSv);
			SvFunctionMap.Add((byte)StateVariableIDs.LayerCtlSvIds.Shift, ShiftFunction);
		}
	}

}
