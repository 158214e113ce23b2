using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Galritra.Data;
using Galritra.Messages;
using Galritra.Objects;
using Ionic.Zip;
using SharedResources;
using Xunit;
using AutoIpGainIds = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoIpGainIds;
using AutoInpFaderIDs = Galritra.Objects.StateVariableAuto.StateVariableAutoIDs.AutoInpFaderIDs;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

// The device's handlers run on the thread that made it (other threads only queue them on its
// dispatcher, which no loop runs under Mono): every test runs on one thread.
[assembly: CollectionBehavior(MaxParallelThreads = 1)]

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// Stands where the notification bar window sits (CentreSurfaceDm.notifactionBar); keeps the
    /// rack connections the device reports to it. (No window can open under Mono.)
    /// </summary>
    public sealed class NotificationBarEnd
    {
        public readonly List<Tuple<int, int>> Connections = new List<Tuple<int, int>>();

        public void UpdateConnections(int Rack, int RackType)
        {
            Connections.Add(Tuple.Create(Rack, RackType));
        }
    }

    /// <summary>
    /// Stands where AutomationCtrlObj stands in a cue store (its constructor needs MainWindow): it
    /// holds the store's CueMaster, on which the channel's document is saved after each object of
    /// the channel has stored into it.
    /// </summary>
    public sealed class CueStoreEnd : AutomationSurfaceObject
    {
        public CueStoreEnd(DeviceManager dm) : base(dm)
        {
        }

        public CueMaster StoreCueMaster(StaticCueData.CueSaveType saveType)
        {
            return GetThreadLocalCueMaster(saveType);
        }
    }

    [Collection("CentreSurfaceDm")]
    public class CentreSurfaceDmTests
    {
        /// <summary>
        /// The device as App creates it (CentreSurfaceDm.DM). Its constructor ends by opening the
        /// MIDI in/out devices through winmm, which Mono lacks: the first read throws there, after
        /// the instance and all its objects are made, and the next read returns that instance. The
        /// objects are then created as MainWindow creates them.
        /// </summary>
        internal static CentreSurfaceDm Device()
        {
            lock (DeviceLock)
            {
                if (device == null)
                {
                    // The monitor object reads the system folder (CentreStart.Harness).
                    using (new CentreStart.Harness())
                    {
                        try
                        {
                            device = CentreSurfaceDm.DM;
                        }
                        catch (DllNotFoundException)
                        {
                            device = CentreSurfaceDm.DM;
                        }
                        // What GetConsoleSize builds behind the licence check: output slot n is output n.
                        if (BaseObject.OutputControlLookup == null)
                        {
                            BaseObject.OutputControlLookup = BaseObject.RevOutputControlLookup = Enumerable.Range(0, 255).Select(i => (ushort)i).ToArray();
                        }
                        // MainWindow's start (OnMainLoaded): the device gets the window, whose buttons
                        // the automation controller takes, then creates the surface objects.
                        device.MyMainWindows = MainWindowButtons();
                        device.CreateSurfaceObjects();
                    }
                }
                return device;
            }
        }

        private static CentreSurfaceDm device;

        /// <summary>
        /// The main window as far as the surface objects read it: its touch buttons and those of
        /// its number pad (no window opens under Mono, so neither constructor runs).
        /// </summary>
        private static MainWindow MainWindowButtons()
        {
            MainWindow window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
            NumberPadCtl pad = (NumberPadCtl)FormatterServices.GetUninitializedObject(typeof(NumberPadCtl));
            foreach (object part in new object[] { window, pad })
            {
                foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Where(f => f.FieldType == typeof(EcoWpfButton)))
                {
                    field.SetValue(part, new EcoWpfButton());
                }
            }
            typeof(MainWindow).GetField("NumberPad", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(window, pad);
            return window;
        }

        private static readonly object DeviceLock = new object();

        internal static DataMsg EngineSwitchData(CentreSurfaceDm dm, CentreSurfaceDeviceIDs id, byte value)
        {
            return new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)id,
                DataBlock = new[] { value }
            };
        }

        [Fact]
        public void An_engine_message_sets_the_sv_and_runs_its_handler()
        {
            CentreSurfaceDm dm = Device();
            NotificationBarEnd bar = new NotificationBarEnd();
            dm.notifactionBar = bar;
            byte madi = (byte)BaseObject.eMegCommsRackTypes.GalritraMadi;

            // The engine reports rack 1: Rack1Present_Function tells the bar the rack type (MADI = 2).
            dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.Rack1Present, madi));
            Assert.Equal(madi, ((StateVarsSwitch)dm.SvMap[CentreSurfaceDeviceIDs.Rack1Present]).Data);
            Assert.Equal(new[] { Tuple.Create(0, 2) }, bar.Connections);

            // The same rack again: the bar is only told of a change.
            dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.Rack1Present, madi));
            Assert.Single(bar.Connections);
        }

        [Fact]
        public void A_message_for_an_sv_the_surface_does_not_hold_is_dropped()
        {
            CentreSurfaceDm dm = Device();
            NotificationBarEnd bar = new NotificationBarEnd();
            dm.notifactionBar = bar;
            int count = dm.SvMap.Count;

            Assert.Equal(0, dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = ushort.MaxValue,
                DataBlock = new byte[] { 1 }
            }));
            Assert.Equal(count, dm.SvMap.Count);
            Assert.Empty(bar.Connections);
        }

        /// <summary>
        /// The engine's data message for an SV that the AES controller does not hold (it holds the
        /// four ports' sample rates and clock sources, ids 0 to 7): the controller logs it, and the
        /// message thread goes on.
        /// </summary>
        [Fact]
        public void A_message_for_an_sv_the_aes_controller_does_not_hold_is_dropped()
        {
            CentreSurfaceDm dm = Device();

            Assert.Equal(0, dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.DataMsg,
                DestHandle = dm.AesController.Handle,
                SvParamID = 8,
                DataBlock = new byte[] { 1 }
            }));
        }

        [Fact]
        public void A_lock_command_from_the_engine_holds_back_the_handlers_until_it_is_lifted()
        {
            CentreSurfaceDm dm = Device();
            NotificationBarEnd bar = new NotificationBarEnd();
            dm.notifactionBar = bar;
            byte madi = (byte)BaseObject.eMegCommsRackTypes.kMadi;
            try
            {
                dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.CmdLockSurface, 1));
                dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.Rack2Present, madi));
                // Locked: the value is kept, the bar is not told.
                Assert.Equal(madi, ((StateVarsSwitch)dm.SvMap[CentreSurfaceDeviceIDs.Rack2Present]).Data);
                Assert.Empty(bar.Connections);
            }
            finally
            {
                dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.CmdLockSurface, 0));
            }

            dm.EntryPointMessage(EngineSwitchData(dm, CentreSurfaceDeviceIDs.Rack2Present, madi));
            Assert.Equal(new[] { Tuple.Create(1, 2) }, bar.Connections);
        }

        /// <summary>
        /// The engine's meter block (a 16-byte header, then five bytes a meter) is sorted into the
        /// raw blocks by the console's meter map; the selected slice (the LCR block) goes out
        /// behind the two header bytes of the USB meter packet.
        /// </summary>
        [Fact]
        public void The_meter_feed_puts_the_lcr_levels_behind_the_usb_header()
        {
            CentreSurfaceDm dm = Device();
            Assert.Equal(56, BaseObject.MaxOutputChannels);   // the 56 meter map: records 8 to 10 are L, C, R
            byte[] packet = (byte[])typeof(CentreSurfaceDm).GetField("MeterUsbOutputBuffer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

            // Records 0 to 10: Dsp, MasterType, BusMaster, BusOffset, level. The LCR meters take BusMaster.
            byte[] block = new byte[16 + 11 * 5];
            for (int record = 0; record < 11; record++)
            {
                block[16 + record * 5] = 200;
                block[16 + record * 5 + 2] = (byte)(10 * record);
            }
            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)CentreSurfaceDeviceIDs.MeterData,
                DataBlock = block
            });

            Assert.Equal(new byte[] { 77, 8, 80, 90, 100, 129 }, packet.Take(6));

            // A block with no meter records after the header leaves the packet as it is.
            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)CentreSurfaceDeviceIDs.MeterData,
                DataBlock = new byte[16]
            });
            Assert.Equal(new byte[] { 77, 8, 80, 90, 100, 129 }, packet.Take(6));
        }

        /// <summary>
        /// An update of the current cue as AutomationCtrlObj.StoreCue runs it for one input channel
        /// (the channel's objects store into one document, saved as the channel's file), then the
        /// recall that AutomationCtrlObj.RecallCue makes of each object.
        /// </summary>
        [Fact]
        public void An_input_gain_stored_in_a_cue_comes_back_on_recall()
        {
            CentreSurfaceDm dm = Device();
            string cueFolder = Path.Combine(Path.GetTempPath(), "CentreCue_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(cueFolder);
            try
            {
                AutoIpGainObj gain = new AutoIpGainObj(dm, 0);
                AutoStateVarsGain trim = (AutoStateVarsGain)gain.RecallSvMap[AutoIpGainIds.A_Trim];
                AutoStateVarsGain micGain = (AutoStateVarsGain)gain.RecallSvMap[AutoIpGainIds.A_MicGain];
                trim.DataFromAudio = -6.5f;
                micGain.DataFromAudio = 30f;

                CueMaster cueMaster = new CueStoreEnd(dm).StoreCueMaster(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.CurrentCueLocation = cueFolder;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;
                cueMaster.EType.EtypeLoadFlag = true;
                gain.CurrentCueLocation = cueFolder;
                gain.StoreCue(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.SaveEtype(BaseObject.SystemInputChannelNames[0]);

                // The mic gain is recalled but never stored.
                string data;
                Assert.True(CueMaster.ReadCueValue(cueFolder, null, BaseObject.SystemInputChannelNames[0], "InputGain", "A_MicGain", out data));
                Assert.Null(data);

                trim.DataFromAudio = 0f;
                trim.DataToAudio = 0f;
                gain.RecallCue(cueFolder, 64);
                Assert.Equal(-6.5f, trim.DataToAudio);
            }
            finally
            {
                DeleteCueFolder(cueFolder);
            }
        }

        /// <summary>
        /// The started device's backup thread may still be writing into the folder: what it
        /// leaves is only a temporary folder.
        /// </summary>
        private static void DeleteCueFolder(string cueFolder)
        {
            try
            {
                Directory.Delete(cueFolder, true);
            }
            catch (IOException)
            {
            }
        }

        [Fact]
        public void A_cue_without_the_objects_element_or_file_recalls_nothing()
        {
            CentreSurfaceDm dm = Device();
            string cueFolder = Path.Combine(Path.GetTempPath(), "CentreCue_" + Guid.NewGuid().ToString("N"));
            string emptyCue = Path.Combine(cueFolder, "empty");
            Directory.CreateDirectory(emptyCue);
            try
            {
                // Only the channel's pan object stored into this cue: its file has no InputGain element.
                AutoIpPanObj pan = new AutoIpPanObj(dm, 1);
                CueMaster cueMaster = new CueStoreEnd(dm).StoreCueMaster(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.CurrentCueLocation = cueFolder;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;
                cueMaster.EType.EtypeLoadFlag = true;
                pan.CurrentCueLocation = cueFolder;
                pan.StoreCue(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.SaveEtype(BaseObject.SystemInputChannelNames[1]);
                Assert.True(File.Exists(Path.Combine(cueFolder, "EType_" + BaseObject.SystemInputChannelNames[1] + ".xml")));

                AutoIpGainObj gain = new AutoIpGainObj(dm, 1);
                AutoStateVarsGain trim = (AutoStateVarsGain)gain.RecallSvMap[AutoIpGainIds.A_Trim];
                trim.DataToAudio = 4f;
                gain.RecallCue(cueFolder, 64);
                Assert.Equal(4f, trim.DataToAudio);

                // A cue folder with no file for the channel.
                gain.RecallCue(emptyCue, 64);
                Assert.Equal(4f, trim.DataToAudio);
            }
            finally
            {
                DeleteCueFolder(cueFolder);
            }
        }

        /// <summary>
        /// A recall of a cue whose channel file holds the mute (off) but no fader level, then of a
        /// full cue (0 dB, on): the full cue's level and mute go out as its own pair.
        /// </summary>
        [Fact]
        public void After_a_cue_without_a_fader_level_the_next_cue_recalls_its_own_fader_and_mute()
        {
            CentreSurfaceDm dm = Device();
            string cueFolder = Path.Combine(Path.GetTempPath(), "CentreCue_" + Guid.NewGuid().ToString("N"));
            string muteOnly = Path.Combine(cueFolder, "A");
            string full = Path.Combine(cueFolder, "B");
            string channel = BaseObject.SystemInputChannelNames[2];
            try
            {
                AutoInputFaderObj fader = new AutoInputFaderObj(dm, 2);
                AutoStateVarsGain level = (AutoStateVarsGain)fader.SvMap[AutoInpFaderIDs.Fader];
                AutoStateVarsSwitch mute = (AutoStateVarsSwitch)fader.SvMap[AutoInpFaderIDs.Mute];
                level.DataFromAudio = 0f;
                mute.DataFromAudio = 1;

                CueMaster cueMaster = new CueStoreEnd(dm).StoreCueMaster(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.CurrentCueLocation = full;
                cueMaster.EType.EtypeSaveCueEntryFlag = false;
                cueMaster.EType.EtypeLoadFlag = true;
                fader.CurrentCueLocation = full;
                fader.StoreCue(StaticCueData.CueSaveType.SaveEdit);
                cueMaster.EType.SaveEtype(channel);
                cueMaster.EType.CurrentCueLocation = muteOnly;
                cueMaster.EType.EtypeLoadFlag = true;
                cueMaster.EType.ModifyEtype(channel, null, fader.XmlAutoObjTag, mute.XmlTag, "0", StaticCueData.ChannelType.Input);
                cueMaster.EType.SaveEtype(channel);

                level.DataFromAudio = -20f;
                fader.RecallCue(muteOnly, 3);
                fader.RecallCue(full, 3);
                Assert.Equal(0f, level.DataToAudio);
                Assert.Equal(1, mute.DataToAudio);
            }
            finally
            {
                DeleteCueFolder(cueFolder);
            }
        }

        /// <summary>
        /// Export, import and the project commands reach their folders through
        /// Environment.SystemDirectory (empty under Mono); the USB stick listing and the shows list
        /// of a project are handed their folder.
        /// </summary>
        [Fact]
        public void The_usb_listing_shows_each_export_with_its_platform_and_extras()
        {
            string root = Path.Combine(Path.GetTempPath(), "CentreUsb_" + Guid.NewGuid().ToString("N"));
            string exports = Path.Combine(root, UsbImportExport.GalritraExportFolderName);
            string project = Path.Combine(root, "Gala");
            Directory.CreateDirectory(exports);
            Directory.CreateDirectory(Path.Combine(project, "Act1"));
            Directory.CreateDirectory(Path.Combine(project, "Act2"));
            try
            {
                File.WriteAllText(Path.Combine(project, "Act1", "Act1.xml"), "<Show Name=\"Act1\" />");
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(project);
                    zip.Comment = string.Format("V{0} CDC7 generated @ Timestamp {1}", "1.0", DateTime.Now);
                    zip.Save(Path.Combine(exports, "Gala.cpf"));
                }
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddDirectory(Path.Combine(project, "Act1"));
                    zip.Save(Path.Combine(exports, "Act1.csf"));
                }
                File.WriteAllText(Path.Combine(exports, "Gala.cpfl"), string.Empty);
                File.WriteAllText(Path.Combine(exports, "Broken.csf"), "not an archive");
                File.WriteAllText(Path.Combine(exports, "Notes.txt"), string.Empty);

                XElement listing = new XElement("USBKey");
                object[] args = { new DirectoryInfo(exports), listing };
                Assert.True((bool)typeof(CentreSurfaceDm).GetMethod("BuildUsbGalritraExportsList", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args));

                // The export that is no archive is left out.
                Assert.Equal(new[] { "Act1 CDC  False", "Gala CDC7 True" },
                    listing.Elements("File").Select(f => (string)f.Attribute("Name") + " " + (string)f.Attribute("SourcePlatform") + " " + (string)f.Attribute("HasSettingsLib")).OrderBy(f => f));

                Assert.Equal(new[] { "Act1", "Act2" }, Project.BuildShowsList(project).Split(',').OrderBy(n => n));
                Assert.Equal(string.Empty, Project.BuildShowsList(Path.Combine(project, "NoSuchProject")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// The operator cancels an import from the stick after its first file: the project
        /// already on the console stays as it was.
        /// </summary>
        [Fact]
        public void An_import_cancelled_partway_leaves_the_existing_project_as_it_was()
        {
            CentreStart.Started();
            string root = Path.Combine(Path.GetTempPath(), "CentreImport_" + Guid.NewGuid().ToString("N"));
            string project = Path.Combine(root, "Gala");
            Directory.CreateDirectory(project);
            try
            {
                File.WriteAllText(Path.Combine(project, "Act1.xml"), "<Show Name=\"Act1\" />");
                using (ZipFile zip = new ZipFile())
                {
                    zip.AddEntry("Act2.xml", "<Show Name=\"Act2\" />");
                    zip.AddEntry("Act3.xml", "<Show Name=\"Act3\" />");
                    zip.Save(Path.Combine(root, "Gala.cpf"));
                }
                var worker = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                worker.ProgressChanged += (sender, e) => worker.CancelAsync();
                var import = new UsbImportExport();
                typeof(UsbImportExport).GetField("_myBackgroundWorker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(import, worker);
                using (new CentreStart.Harness())
                {
                    object status = typeof(UsbImportExport).GetMethod("UnZipIt", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(import, new object[] { Path.Combine(root, "Gala.cpf"), project, 0, UsbImportExport.ImportType.Directory });
                    Assert.NotEqual(UsbImportExport.ReturnStatus.Success, status);
                }
                Assert.Equal(new[] { "Act1.xml" }, Directory.GetFiles(project).Select(Path.GetFileName));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }
    }
}
