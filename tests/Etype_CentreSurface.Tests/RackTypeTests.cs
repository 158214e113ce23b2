using System;
using System.Linq;
using Galritra.Objects;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class RackTypeTests
    {
        /// <summary>
        /// The engine reports each audio rack's type as its number (4: 32x16): both racks show as
        /// 32x16 (1) on the notification bar.
        /// </summary>
        [Fact]
        public void A_rack_type_of_4_reads_as_32x16()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            NotificationBarEnd bar = new NotificationBarEnd();
            dm.notifactionBar = bar;
            CentreSurfaceDeviceIDs[] racks = { CentreSurfaceDeviceIDs.Rack1Present, CentreSurfaceDeviceIDs.Rack2Present };
            // The rack SVs are shared device state. Their values are saved here and written back
            // in the finally.
            byte[] before = racks.Select(id => ((StateVarsSwitch)dm.SvMap[id]).Data).ToArray();
            try
            {
                foreach (CentreSurfaceDeviceIDs id in racks)
                {
                    // Sending 0 before 4 makes the 4 a change, whatever value the rack held before
                    // the test.
                    dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, id, 0));
                    dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, id, 4));
                }

                // Only connected racks count here, since entries with Item2 of 0 are dropped. Rack
                // 0 and rack 1 must both show type 1.
                Assert.Equal(new[] { Tuple.Create(0, 1), Tuple.Create(1, 1) }, bar.Connections.Where(c => c.Item2 != 0));
            }
            finally
            {
                for (int i = 0; i < racks.Length; i++)
                {
                    dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, racks[i], before[i]));
                }
            }
        }
    }
}
