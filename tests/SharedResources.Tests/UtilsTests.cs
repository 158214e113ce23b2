using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using Xunit;

namespace SharedResources.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void GetFriendlyVersion_turns_build_and_revision_into_the_build_time()
        {
            // Build 100 = days after 1 Jan 2000, Revision 21600 = seconds after midnight / 2.
            AssemblyName name = new AssemblyName("FriendlyVersionProbe") { Version = new Version(3, 7, 100, 21600) };
            // A run-only dynamic assembly carries the chosen version without writing any file.
            Assembly assembly = AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);

            // 1 January 2000 plus 100 days is 10 April, since 2000 is a leap year; 21600 × 2 =
            // 43200 seconds is noon. No field is zero-padded.
            Assert.Equal("v3.7 2000-4-10 12:0:0", Utils.GetFriendlyVersion(assembly));
        }

        [Fact]
        public void ItemCount_counts_the_files_of_the_whole_tree_and_zero_for_a_missing_folder()
        {
            // A fresh folder per run, so files left by other runs never change the count.
            string root = Path.Combine(Path.GetTempPath(), "ItemCount_" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(root, "sub", "deeper"));
                File.WriteAllText(Path.Combine(root, "a.xml"), "");
                File.WriteAllText(Path.Combine(root, "sub", "b.xml"), "");
                File.WriteAllText(Path.Combine(root, "sub", "deeper", "c.xml"), "");

                Assert.Equal(3, Utils.ItemCount(root));
                Assert.Equal(0, Utils.ItemCount(Path.Combine(root, "missing")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void IsOdd_and_CheckForIllegalXmlChars_rules()
        {
            Assert.True(Utils.IsOdd(-3));
            Assert.False(Utils.IsOdd(4));

            Assert.False(Utils.CheckForIllegalXmlChars("<Cue Name=\"Intro 1\"/>"));
            Assert.True(Utils.CheckForIllegalXmlChars("Intro\u0001"));
        }
    }
}
