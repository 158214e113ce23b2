using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Etype_AutoSurface;
using Xunit;

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// The cue event definitions the program falls back to when no override file exists: the
    /// embedded copy that xmlCueEvents reads (assembly name + ".CueEventDefinitions.xml"), checked
    /// against the rules CueEventDefList applies when it builds the definitions. (Under Mono
    /// Environment.SystemDirectory is empty, so xmlCueEvents itself cannot run here.)
    /// </summary>
    public class CueEventDefinitionsTests
    {
        private static XDocument EmbeddedDefinitions()
        {
            Assembly program = typeof(CueEventCode).Assembly;
            using (Stream stream = program.GetManifestResourceStream(program.GetName().Name + ".CueEventDefinitions.xml"))
            {
                Assert.NotNull(stream);
                return XDocument.Load(stream);
            }
        }

        [Fact]
        public void EveryDefinitionReadsAndTheCueLightHasItsCode()
        {
            XElement[] events = EmbeddedDefinitions().Element("CueEventDefs").Descendants("CueEvent").ToArray();
            Assert.NotEmpty(events);

            foreach (XElement ev in events)
            {
                Convert.ToUInt32(ev.Attribute("Code").Value, 16);
                Assert.False(string.IsNullOrEmpty(ev.Attribute("Name").Value));
                Assert.False(string.IsNullOrEmpty(ev.Attribute("Color").Value));
                int.Parse(ev.Attribute("NoOfChannels").Value);
                int noParams = int.Parse(ev.Attribute("NoParams").Value);
                Assert.Equal(noParams, ev.Elements("Param").Count());
                foreach (XElement param in ev.Elements("Param"))
                {
                    Assert.Contains(param.Attribute("Type").Value, new[] { "NOTE", "INT" });
                    Assert.True(int.Parse(param.Attribute("Min").Value) <= int.Parse(param.Attribute("Max").Value));
                }
            }

            // AppendNewEventToListCommand / OnCustomInsertEventArgs allow one cue-light event per
            // cue by comparing with this code.
            Assert.Single(events, ev => Convert.ToUInt32(ev.Attribute("Code").Value, 16) == (uint)CueEventCode.CUELIGHT_TRIGGER);
        }
    }
}
