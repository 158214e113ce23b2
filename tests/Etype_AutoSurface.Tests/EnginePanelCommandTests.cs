using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using Etype_AutoSurface.ViewModel;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Utils;
using Xunit;
using AudioDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// Stands where the audio rack sits at the far end of the pipe: it keeps the device's
    /// subscriptions to its SVs and what the device writes to them, and puts a value on one of its
    /// SVs to the surface SVs subscribed to it. (The engine is a device and is not rebuilt.)
    /// </summary>
    internal sealed class RackEnd : SurfaceObject
    {
        public readonly List<AudioSubscriptionMsg> Subscriptions = new List<AudioSubscriptionMsg>();
        public readonly List<DataMsg> Received = new List<DataMsg>();

        public RackEnd(DeviceManager dm) : base(dm) { }

        public override ushort EntryPointMessage(Message message)
        {
            if (message is AudioSubscriptionMsg subscription)
                Subscriptions.Add(subscription);
            else if (message is DataMsg data)
                Received.Add(data);
            return 0;
        }

        public void Put(AutoSurfaceDm dm, AudioDeviceIDs sv, byte[] data, string text = null)
        {
            // A subscriber that asks twice is held once, as the surface's own SVs hold theirs.
            foreach (var subscription in Subscriptions.Where(s => s.AudioSubscriberSvID == (ushort)sv).Select(s => new { s.SurfaceSubscriberHandle, s.SurfaceSubscriberSvID }).Distinct().ToList())
            {
                dm.EntryPointMessage(new DataMsg(Message.eMsgType.PUT_SV_VALUE_MSG)
                {
                    DestHandle = subscription.SurfaceSubscriberHandle, DestServerID = dm.DeviceServerID, SvParamID = subscription.SurfaceSubscriberSvID,
                    DataBlock = data, DataString = text
                });
            }
        }

        public IEnumerable<DataMsg> On(AudioDeviceIDs sv)
        {
            return Received.Where(m => m.SvParamID == (ushort)sv);
        }
    }

    /// <summary>
    /// The engine's panel commands, through the device's own start: a device made as MainWindow
    /// makes it on its window's thread (which has a dispatcher, so the SV handlers run there), with
    /// its surface objects (the selector windows can't be built under Mono); the rack's report runs
    /// AudioRackRunnin, whose startup thread links the SVs in AssignAutomation. The engine's server
    /// is the device's own, so the pipe's far end sits in this process. Each test has its own
    /// device and puts the shared one back after.
    /// </summary>
    public partial class EnginePanelCommandTests : IDisposable
    {
        private static readonly FieldInfo Instance = typeof(AutoSurfaceDm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
        private readonly object shared = Instance.GetValue(null);
        private readonly AutoSurfaceDm dm;
        private readonly RackEnd rack;

        public EnginePanelCommandTests()
        {
            Dispatcher.CurrentDispatcher.GetType();
            AutoSurfaceDm.DM = null;
            dm = AutoSurfaceDm.DM;
            dm.DeviceServerID = Message.eServerIDs.AudioServeID;
            dm.ClientServer = new SurfaceClient { PipeName = "AutoSurface" };
            dm.CreateSurfaceObjects();
            rack = new RackEnd(dm) { Handle = 95, Name = Globals.STR_AudioRackName };
            dm.ObjectHandleMap[rack.Handle] = rack;
            dm.EntryPointMessage(new AudioObjectAckMsg { ObjectName = Globals.STR_AudioRackName, ObjectHandle = rack.Handle, DestHandle = dm.Handle });
            ((Thread)typeof(AutoSurfaceDm).GetField("startupThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dm)).Join();
            rack.Received.Clear();
        }

        public void Dispose()
        {
            Instance.SetValue(null, shared);
        }

        /// <summary>
        /// A panel window as far as its view-model reads it: no window opens under Mono, so its
        /// constructor does not run.
        /// </summary>
        private static T PanelOf<T>(string field) where T : Window
        {
            FieldInfo instance = typeof(T).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
            if (instance.GetValue(null) == null)
                instance.SetValue(null, FormatterServices.GetUninitializedObject(typeof(T)));
            T panel = (T)instance.GetValue(null);
            panel.Visibility = Visibility.Hidden;
            return panel;
        }

        [Fact]
        public void TheEnginesCueSelectionRequestOpensTheSelectorAndThePickedCuesGoBackOnItsAnswer()
        {
            CueSelectorPanel panel = PanelOf<CueSelectorPanel>("_Instance");
            rack.Put(dm, AudioDeviceIDs.ProjectActiveName, null, "Tour");
            rack.Put(dm, AudioDeviceIDs.ShowActiveName, null, "Night");

            // The centre's cue ripple asks the engine for cues; the selector takes the request and
            // writes it back to 0.
            rack.Put(dm, AudioDeviceIDs.CmdSelectCueRippleCues, new byte[] { 1 });
            Assert.Equal(Visibility.Visible, panel.Visibility);
            Assert.Equal(new byte[] { 0 }, rack.On(AudioDeviceIDs.CmdSelectCueRippleCues).Single().DataBlock);

            // The show's cues as the engine sends them; the operator picks Finale and closes.
            XmlByteSplitter cues = new XmlByteSplitter();
            cues.TxMessage("<XCueList Project=\"Tour\" Show=\"Night\" Command=\"CueDisplay\" Reload=\"no\">" +
                           "<Cue Number=\"1\" Name=\"Intro\" Status=\"Active\"/><Cue Number=\"2\" Name=\"Finale\" Status=\"Active\"/></XCueList>");
            foreach (byte[] block in cues.MsgPartsToSend)
                rack.Put(dm, AudioDeviceIDs.XCueListData, block);
            CueSelectorVM.instance.CueListItems.Single(c => c.CueName == "Finale").IsSelected = true;
            CueSelectorVM.instance.CommandExit.Execute(null);

            // The centre joins the parts it reads on the answer SV.
            XmlMsgSplitter answer = new XmlMsgSplitter();
            Assert.Single(rack.On(AudioDeviceIDs.XCueRippleSelectionCues), m => answer.RxMessage(m.DataString));
            XElement selected = XElement.Parse(answer.ReceivedMessage);
            Assert.Equal("Night", (string)selected.Attribute("Show"));
            Assert.Equal(new[] { "2" }, selected.Elements("Cue").Select(c => (string)c.Attribute("Number")));
        }

        [Fact]
        public void TheEnginesNewProjectCommandOpensTheEditorOnTheNewProjectKeyboard()
        {
            ProjectShowManager panel = PanelOf<ProjectShowManager>("instance");

            rack.Put(dm, AudioDeviceIDs.CmdProjectNewPanel, new byte[] { 1 });

            // The editor opens in its new-project branch: the display switch to the automation
            // start-up, held modal, before the new-project keyboard (a window) opens.
            Assert.Equal(Visibility.Visible, panel.Visibility);
            Assert.True(dm.KeepModal);
            Assert.Equal((byte)Galritra.EnumState.OpenDisplaySwitch.AUTOMATION_STARTUP, ((StateVarsSwitch)dm.SvMap[AutoSurfaceDeviceIDs.DevEcoSwAuto]).Data);
            Assert.Equal(new byte[] { 0 }, rack.On(AudioDeviceIDs.CmdProjectNewPanel).Single().DataBlock);
        }
    }
}
