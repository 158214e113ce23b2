using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using Galritra.Messages;
using Xunit;

namespace MelriRa.Tests
{
    public class MessageTests
    {
        /// <summary>
        /// As SurfaceComms: BinaryFormatter into a stream, GZip on a remote pipe, read back as a
        /// Message.
        /// </summary>
        private static Message RoundTrip(Message message, bool remote)
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream mem = new MemoryStream();
            bf.Serialize(mem, message);
            // Rewinds so the compressor, or the formatter, reads from the start.
            mem.Position = 0;
            if (remote)
            {
                MemoryStream zipped = new MemoryStream();
                // leaveOpen keeps zipped usable once the compressor is disposed. Disposing it
                // writes out the rest of the GZip data before anything is read back.
                using (GZipStream compression = new GZipStream(zipped, CompressionLevel.Optimal, true))
                {
                    mem.CopyTo(compression);
                }
                zipped.Position = 0;
                mem = new MemoryStream();
                using (GZipStream decompression = new GZipStream(zipped, CompressionMode.Decompress, true))
                {
                    decompression.CopyTo(mem);
                }
                mem.Position = 0;
            }
            // The same formatter reads back what it wrote, whether or not the bytes went through
            // GZip.
            return (Message)bf.Deserialize(mem);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_data_message_comes_back_with_its_header_flags_and_payload(bool remote)
        {
            // All four payload fields are set on one message, so each one is checked to survive on
            // its own, whatever the message type.
            DataMsg sent = new DataMsg(Message.eMsgType.DataFloatMsg)
            {
                DestHandle = 513, SrcHandle = 7, SvParamID = 300,
                DestServerID = Message.eServerIDs.MasterConsoleCentreServeID, SourceServerID = Message.eServerIDs.AudioServeID,
                AckFlag = true, AutomationFlag = false,
                DataFloat = -2.5f, DataInt32 = -2, DataBlock = new byte[] { 1, 2, 3 }, DataString = "Vocal"
            };

            DataMsg got = Assert.IsType<DataMsg>(RoundTrip(sent, remote));

            Assert.Equal(Message.eMsgType.DataFloatMsg, got.MessageType);
            Assert.Equal((ushort)513, got.DestHandle);
            Assert.Equal((ushort)7, got.SrcHandle);
            Assert.Equal((ushort)300, got.SvParamID);
            Assert.Equal(Message.eServerIDs.MasterConsoleCentreServeID, got.DestServerID);
            Assert.Equal(Message.eServerIDs.AudioServeID, got.SourceServerID);
            Assert.True(got.AckFlag);
            Assert.False(got.AutomationFlag);
            Assert.Equal(-2.5f, got.DataFloat);
            Assert.Equal(-2, got.DataInt32);
            Assert.Equal(new byte[] { 1, 2, 3 }, got.DataBlock);
            Assert.Equal("Vocal", got.DataString);
        }

        [Fact]
        public void A_subscription_message_keeps_its_block_and_an_ack_returns_to_the_sender()
        {
            SurfaceSubscriptionMsg sent = new SurfaceSubscriptionMsg
            {
                DestHandle = 9, SrcHandle = 1, SurfaceSubscriberSvID = 2, AudioSubscriberSvID = 17, AudioSubscriberHandle = 40,
                EventMode = Message.eEventMode.Fader_0dBs
            };
            SurfaceSubscriptionMsg got = Assert.IsType<SurfaceSubscriptionMsg>(RoundTrip(sent, false));
            // The message type comes from the class itself, and AudioServerID comes back as the
            // audio server even though it was never set.
            Assert.Equal(Message.eMsgType.SubscribeDestination, got.MessageType);
            Assert.Equal((ushort)2, got.SurfaceSubscriberSvID);
            Assert.Equal((ushort)17, got.AudioSubscriberSvID);
            Assert.Equal((ushort)40, got.AudioSubscriberHandle);
            Assert.Equal(Message.eServerIDs.AudioServeID, got.AudioServerID);
            Assert.Equal(Message.eEventMode.Fader_0dBs, got.EventMode);

            // The ack swaps the handles: dest 9 / src 1 becomes dest 1 / src 9, so the ack goes
            // back to the sender.
            got.ConvertToAckMessage();
            Assert.Equal(Message.eMsgType.AckMsg, got.MessageType);
            Assert.Equal((ushort)1, got.DestHandle);
            Assert.Equal((ushort)9, got.SrcHandle);
        }
    }
}
