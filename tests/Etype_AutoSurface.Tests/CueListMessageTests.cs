using System.Xml.Linq;
using Etype_AutoSurface;
using LorroFen.DataAccess;
using SharedResources;
using Xunit;

namespace Etype_AutoSurface.Tests
{
    /// <summary>
    /// The header of the cue list each editor sends back to the host (cue list editor: sequence,
    /// filter settings: filters, event settings: events), read back by the host's own parser.
    /// </summary>
    public class CueListMessageTests
    {
        private static ConstStrings.RemoteCueCommand SendAndParse(ConstStrings.RemoteCueCommand sent, out bool reload, out string project, out string show)
        {
            string message = new CueList().GetXCues("Tour", "Night 1", true, sent);
            CueRepository.GetXCueListHeaderInfo(XElement.Parse(message), out ConstStrings.RemoteCueCommand received, out reload, out project, out show);
            return received;
        }

        [Fact]
        public void EachEditorsCommandReachesTheHostUnderItsOwnName()
        {
            Assert.Equal(ConstStrings.RemoteCueCommand.CueListSeqUpdate, SendAndParse(ConstStrings.RemoteCueCommand.CueListSeqUpdate, out bool reload, out string project, out string show));
            Assert.True(reload);
            Assert.Equal("Tour", project);
            Assert.Equal("Night 1", show);

            Assert.Equal(ConstStrings.RemoteCueCommand.CueListFilterUpdate, SendAndParse(ConstStrings.RemoteCueCommand.CueListFilterUpdate, out reload, out project, out show));
            Assert.Equal(ConstStrings.RemoteCueCommand.CueListEventsUpdate, SendAndParse(ConstStrings.RemoteCueCommand.CueListEventsUpdate, out reload, out project, out show));
        }
    }
}
