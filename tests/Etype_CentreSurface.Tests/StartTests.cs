using System.Reflection;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class StartTests
    {
        /// <summary>
        /// The start from the engine's audio-rack reply on a console with no projects (CentreStart):
        /// the start thread makes the surface links (none to an SV the device lacks), runs
        /// AutomationCtrlObj.AudioRackRunning with its switch subscriptions, passes both waits on
        /// the engine's answers, makes the default project and show and ends by releasing the
        /// hardware boot lock.
        /// </summary>
        [Fact]
        public void The_start_thread_gets_past_both_engine_waits_and_releases_the_boot_lock()
        {
            CentreStart.Started();

            Assert.True(CentreStart.Finished);
            Assert.False((bool)typeof(CentreSurfaceDm).GetProperty("HardwareBootLocked", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
            Assert.DoesNotContain("Can't find SV in this SurfaceDm object", CentreStart.Log);
            Assert.EndsWith("Project", LorroFen.EcoProp.ProjectActiveLocation);
        }
    }
}
