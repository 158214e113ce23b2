using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Etype_AutoSurface;
using Galritra.Messages;
using Galritra.Objects;
using LorroFen.DataAccess;
using MelriRa.Utils;
using SharedResources;
using Xunit;
using AutoSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.AutoSurfaceDeviceIDs;

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// Stands where the audio engine subscribes to the surface's variables and keeps what the device
    /// sends it. (The engine is a device and is not rebuilt.)
    /// </summary>
    internal sealed class EngineEnd : SurfaceObject
    {
        public readonly List<DataMsg> Received = new List<DataMsg>();

        public EngineEnd(DeviceManager dm) : base(dm) { }

        public override ushort EntryPointMessage(Message message)
        {
            Received.Add((DataMsg)message);
            return 0;
        }
    }

    /// <summary>
    /// The device as MainWindow and the startup thread set it up. Mono's DispatcherObject has no
    /// Dispatcher for the SV handlers, so the test writes what the view-models write: names on the
    /// project/show commands, cue lists in chunks.
    /// </summary>
    public class AutoSurfaceDmTests
    {
        private static EngineEnd engine;

        /// <summary>
        /// The device is one per process, so the engine end is made and subscribed once.
        /// </summary>
        internal static EngineEnd Engine()
        {
            if (engine == null)
            {
                AutoSurfaceDm dm = AutoSurfaceDm.DM;
                dm.DeviceServerID = Message.eServerIDs.eSurface;
                dm.Parent = dm;
                engine = new EngineEnd(dm) { Handle = 90, Name = "Engine" };
                dm.ObjectHandleMap[engine.Handle] = engine;
                // the engine subscribes as the host does
                foreach (AutoSurfaceDeviceIDs id in new[] { AutoSurfaceDeviceIDs.CmdProjActivate, AutoSurfaceDeviceIDs.XCueListUpdateData })
                {
                    dm.EntryPointMessage(new SurfaceSubscriptionMsg
                    {
                        MessageType = Message.eMsgType.SURFACE_SUBSCRIPTION_MSG, DestHandle = dm.Handle,
                        SurfaceSubscriberSvID = (ushort)id, AudioSubscriberSvID = (ushort)id, AudioSubscriberHandle = engine.Handle, AudioServerID = dm.DeviceServerID
                    });
                }
            }
            engine.Received.Clear();
            return engine;
        }

        /// <summary>
        /// The cue list the engine gets, joined from its blocks as the host joins them.
        /// </summary>
        internal static XElement ReceivedCueList(EngineEnd engine)
        {
            XmlByteSplitter joined = new XmlByteSplitter();
            Assert.Equal(new[] { true }, engine.Received.Select(m => joined.RxMessage(m.DataBlock)).Where(done => done));
            return XElement.Parse(joined.ReceivedMessage);
        }

        [Fact]
        public void WhatTheEditorsWriteReachesTheEngine()
        {
            AutoSurfaceDm dm = AutoSurfaceDm.DM;
            EngineEnd engine = Engine();

            // AutomationVM.ProjectActivate
            dm.SetStringValue(AutoSurfaceDeviceIDs.CmdProjActivate, "Tour");
            Assert.Equal("Tour", engine.Received.Single().DataString);
            engine.Received.Clear();

            // CueListEditorVM: the edited list, split into chunks on the cue-list update block
            Random random = new Random(5);
            string show = new string(Enumerable.Range(0, 12000).Select(i => (char)('a' + random.Next(26))).ToArray());
            XmlByteSplitter splitter = new XmlByteSplitter();
            splitter.TxMessage(new CueList().GetXCues("Tour", show, true, ConstStrings.RemoteCueCommand.CueListSeqUpdate));
            foreach (byte[] chunk in splitter.MsgPartsToSend)
                dm.SetBlockValue(AutoSurfaceDeviceIDs.XCueListUpdateData, chunk);

            Assert.True(engine.Received.Count > 1);
            CueRepository.GetXCueListHeaderInfo(ReceivedCueList(engine), out ConstStrings.RemoteCueCommand command, out bool reload, out string project, out string receivedShow);
            Assert.Equal(ConstStrings.RemoteCueCommand.CueListSeqUpdate, command);
            Assert.Equal(show, receivedShow);
        }
    }
}
