using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects;
using Xunit;

namespace MelriRa.Tests
{
    /// <summary>
    /// A surface object that only names its SVs through getSV and leaves every other message to
    /// SurfaceObject, as the setup windows' objects do.
    /// </summary>
    public class SurfaceObjectSubscriptionTests
    {
        private sealed class SetupObj : SurfaceObject
        {
            public readonly Dictionary<ushort, StateVars> Svs = new Dictionary<ushort, StateVars>();

            public SetupObj(TestSurface dm, string name) : base(dm)
            {
                Handle = dm.CurrentHandle++;
                Name = name;
                Svs.Add(3, new StateVarsSwitch() { Parent = this });
            }

            public override StateVars getSV(ushort SvNumber)
            {
                Svs.TryGetValue(SvNumber, out StateVars sv);
                return sv;
            }
        }

        [Fact]
        public void An_object_with_only_getSV_is_subscribed_by_its_assignment_and_sends_its_changes()
        {
            TestSurface surface = new TestSurface();
            SetupObj setup = surface.Add(new SetupObj(surface, "BusSetup"));
            surface.EngineNames("Bus 1", 40);
            AssignmentSet set = new AssignmentSet("Setup", surface);
            set.AddAssignment("BusSetup", "Bus 1", 21, 3);
            set.ActivateSet();
            surface.ToEngine.Clear();

            var mode = (StateVarsSwitch)setup.getSV(3);
            mode.Data = 2;
            mode.NotifySubscriber();

            DataMsg sent = Assert.IsType<DataMsg>(Assert.Single(surface.ToEngine));
            Assert.Equal((ushort)40, sent.DestHandle);
            Assert.Equal((ushort)21, sent.SvParamID);
            Assert.Equal(new byte[] { 2 }, sent.DataBlock);

            // an SV the object does not hold is logged and skipped
            set.AddandActivateAssignment("BusSetup", "Bus 1", 22, 9, 9);
        }
    }
}
