using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Linq;
using Etype_CentreSurface.ViewModel;
using Galritra.Data;
using HarmonyLib;
using LorroFen;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// The cue window's show model (ShowViewModel), as CueObj.GetCueWindow makes it for a show.
    /// </summary>
    [Collection("CentreSurfaceDm")]
    public class ShowTests
    {
        /// <summary>
        /// A show opened while the stored current cue (EcoProp.CurrentCueNumber, as the last
        /// selection left it) is not its first cue: that cue is selected again.
        /// </summary>
        [Fact]
        public void Opening_a_show_selects_the_stored_current_cue()
        {
            CentreSurfaceDm dm = CentreStart.Started();
            string show = Path.Combine(EcoProp.GalritraProjectsLocation, "Tour", "Act1", "Act1.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(show));
            CueMaster.CreateShowFile(show, "Act1");
            XDocument file = XDocument.Load(show);
            XElement first = file.Descendants("Cue").Single();
            XElement second = new XElement(first);
            second.SetAttributeValue("Number", "2");
            first.AddAfterSelf(second);
            file.Save(show);
            EcoProp.CurrentCueNumber = "2";

            // Mono's DependencyObject has no GetHashCode or Equals, which the view model's
            // property-name check (TypeDescriptor) calls: object identity stands in.
            Harmony harmony = new Harmony("ShowTests");
            harmony.Patch(typeof(DependencyObject).GetMethod(nameof(GetHashCode)), Own(nameof(IdentityHash)));
            harmony.Patch(typeof(DependencyObject).GetMethod(nameof(Equals), new[] { typeof(object) }), Own(nameof(IdentityEquals)));
            try
            {
                using (new CentreStart.Harness())
                {
                    Assert.Equal("2", ShowViewModel.Create(show, dm).SelectedCue.Number);
                }
            }
            finally
            {
                harmony.UnpatchAll("ShowTests");
            }
        }

        private static HarmonyMethod Own(string name)
        {
            return new HarmonyMethod(typeof(ShowTests).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static));
        }

        private static bool IdentityHash(object __instance, ref int __result)
        {
            __result = RuntimeHelpers.GetHashCode(__instance);
            return false;
        }

        private static bool IdentityEquals(object __instance, object __0, ref bool __result)
        {
            __result = ReferenceEquals(__instance, __0);
            return false;
        }
    }
}
