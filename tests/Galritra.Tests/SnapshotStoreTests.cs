using System.IO;

using Galritra.Data;
using SharedResources;
using Xunit;

namespace Galritra.Tests
{
    /// <summary>
    /// The user snapshots as AutoSnapshots stores them: the store is pointed at the snapshot's own
    /// folder and every value goes straight into it.
    /// </summary>
    public class SnapshotStoreTests
    {
        [Fact]
        public void A_user_snapshot_is_written_into_its_folder_and_reads_back()
        {
            using (var temp = new TempConsoleFolder())
            {
                string user1 = Path.Combine(temp.Root, "User1");
                CueMaster cueMaster = CueMaster.Create();
                cueMaster.EType.CurrentCueLocation = user1;

                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.User1SnapShot, "Input1", null, "Fader", "Level", "-3", StaticCueData.ChannelType.Input));
                Assert.True(cueMaster.SaveCueData(StaticCueData.CueSaveType.User1SnapShot, "Input1", null, "Fader", "Mute", "1", StaticCueData.ChannelType.Input));

                string data;
                Assert.True(CueMaster.ReadCueValue(user1, null, "Input1", "Fader", "Level", out data));
                Assert.Equal("-3", data);
                Assert.True(CueMaster.ReadCueValue(user1, null, "Input1", "Fader", "Mute", out data));
                Assert.Equal("1", data);
            }
        }
    }
}
