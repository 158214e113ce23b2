using Etype_CentreSurface;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    public class ProbeTests
    {
        [Fact]
        public void Probe()
        {
            var dm = CentreSurfaceDm.DM;
            Assert.NotNull(dm.AutomationController);
        }
    }
}
