/*
 * The test writes two layer files into a fresh temporary folder and points the page's static
 * settings path at it. It then runs the private CheckforLayers on a page created without its
 * constructor, and checks each name and side in LayersList in the order the files were read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Controls;
using LorroFen;
using Xunit;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class UserLayersTests
    {
        /// <summary>
        /// The layers page reads each file of the layers folder: a layer file that names no side
        /// stands on the left, whatever the file read before it named.
        /// </summary>
        [Fact]
        public void A_layer_file_without_a_side_is_on_the_left_after_one_on_the_right()
        {
            // A Guid in "N" format (32 hex digits) gives each run its own folder.
            string folder = Path.Combine(Path.GetTempPath(), "CentreLayers_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            FieldInfo settingsPath = typeof(UserDefinedLayers).GetField("_SettingsPath", BindingFlags.NonPublic | BindingFlags.Static);
            object savedPath = settingsPath.GetValue(null);
            try
            {
                File.WriteAllText(Path.Combine(folder, "A.xml"), string.Empty);
                File.WriteAllText(Path.Combine(folder, "B.xml"), string.Empty);
                // The file read first is on the right side; the one read next names no side.
                string[] files = Directory.EnumerateFiles(folder).ToArray();
                // Contents are given in the order EnumerateFiles yields the files, not by name, so
                // "Right" goes to whichever file comes first.
                File.WriteAllText(files[0], "<Layer Name=\"Right\" Type=\"0\" Colour=\"0\" Active=\"False\" Number=\"1\" OnLeftSide=\"False\" />");
                File.WriteAllText(files[1], "<Layer Name=\"Plain\" Type=\"0\" Colour=\"0\" Active=\"False\" Number=\"2\" />");

                // The constructor is skipped, so the two lists and the button panel are given
                // empty instances, the ones that CheckforLayers needs.
                var page = (UserDefinedLayers)FormatterServices.GetUninitializedObject(typeof(UserDefinedLayers));
                page.LayersList = new List<LayerLibItem>();
                page.ButtonsList = new List<EcoIndependentWindows.UserLayerControl>();
                typeof(UserDefinedLayers).GetField("LayerButtonPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, new WrapPanel());
                settingsPath.SetValue(null, folder);
                typeof(UserDefinedLayers).GetMethod("CheckforLayers", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);

                // "Plain True" shows that the second file's missing side defaults to the left and
                // does not carry over the first file's False.
                Assert.Equal(new[] { "Right False", "Plain True" }, page.LayersList.Select(l => l.Name + " " + l.IsonLeftSide));
            }
            finally
            {
                // The static path is shared by the whole test run, so it is put back before the
                // folder is deleted recursively.
                settingsPath.SetValue(null, savedPath);
                Directory.Delete(folder, true);
            }
        }
    }
}
