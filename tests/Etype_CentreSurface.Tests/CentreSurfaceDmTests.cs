using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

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
                    try
                    {
                        device = CentreSurfaceDm.DM;
                    }
                    catch (DllNotFoundException)
                    {
                        device = CentreSurfaceDm.DM;
                    }
                    // MainWindow's start: the surface objects, the automation among them.
                    device.CreateSurfaceObjects();
                }
                return device;
            }
        }

        private static CentreSurfaceDm device;

        private static readonly object DeviceLock = new object();

        private static DataMsg EngineSwitchData(CentreSurfaceDm dm, CentreSurfaceDeviceIDs id, byte value)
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
    }
}
