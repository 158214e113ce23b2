using System.Xml.Linq;
using Galritra.Messages;
using Galritra.Objects;
using MelriRa.Utils;
using Xunit;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    [Collection("CentreSurfaceDm")]
    public class RemoteCueTests
    {
        /// <summary>
        /// A remote cue-list client sends its cue-list change on the delta block (compressed, as
        /// XmlByteSplitter packs it, the way the centre sends it the cues); the centre handles the
        /// complete message, answers on CUE_LIST_GO and empties the block for the next one.
        /// </summary>
        [Fact]
        public void A_remote_cue_list_message_is_handled_and_acknowledged()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            dm.SetSwitchValue(CentreSurfaceDeviceIDs.XCALSW_CUE_LIST_GO, 0);
            XmlByteSplitter splitter = new XmlByteSplitter();
            splitter.TxMessage(new XElement("XCueList", new XAttribute("Project", "Gala"), new XAttribute("Show", "Act1"), new XAttribute("Command", "CueDisplay")).ToString());
            Assert.Single(splitter.MsgPartsToSend);

            dm.EntryPointMessage(new DataMsg
            {
                MessageType = Message.eMsgType.e_DM_HW_SVITCH_DATA,
                DestHandle = dm.Handle,
                SvParamID = (ushort)CentreSurfaceDeviceIDs.XCALBV_CUE_LIST_DELTA_CUES_RECEIVED,
                DataBlock = splitter.MsgPartsToSend[0]
            });

            Assert.Equal(1, dm.GetSwitchValue(CentreSurfaceDeviceIDs.XCALSW_CUE_LIST_GO));
            Assert.Empty(dm.GetBlockValue(CentreSurfaceDeviceIDs.XCALBV_CUE_LIST_DELTA_CUES_RECEIVED));
        }
    }
}
