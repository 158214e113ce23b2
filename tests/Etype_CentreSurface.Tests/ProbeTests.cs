using System;
using System.Linq;
using System.Reflection;
using Etype_CentreSurface;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    public class ProbeTests
    {
        [Fact]
        public void Probe()
        {
            try { var dm = CentreSurfaceDm.DM; }
            catch (Exception)
            {
                var inst = (CentreSurfaceDm)typeof(CentreSurfaceDm).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var nulls = inst.SvMap.Where(kv => kv.Value == null).Select(kv => kv.Key.ToString());
                throw new Exception("NULLS: " + string.Join(",", nulls));
            }
        }
    }
}
