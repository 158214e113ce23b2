/*
 * Checks that console messages survive the path the surface comms put them through:
 * BinaryFormatter into a stream, GZip compression and decompression when the pipe is remote, and
 * deserialization back into a Message. RoundTrip runs that path in memory, and the data and
 * subscription tests compare each field after it. FromPipe instead hands a serialized stream to
 * the surface client's own reader through reflection, and a TestSurface holding a Receiver shows
 * what that reader delivered. NotAMessage records in a static flag whether the reader ever built
 * an object of a type that is not a message.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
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
            // Rewinds to the first byte; otherwise the copy into the zip stream, or Deserialize,
            // would start at the end and read nothing.
            mem.Position = 0;
            if (remote)
            {
                MemoryStream zipped = new MemoryStream();
                // leaveOpen is true so that zipped can still be read once the GZipStream is
                // disposed, and the using has to close before zipped is rewound, because disposing
                // the stream writes out the last compressed block.
                using (GZipStream compression = new GZipStream(zipped, CompressionLevel.Optimal, true))
                {
                    mem.CopyTo(compression);
                }
                zipped.Position = 0;
                // A fresh stream takes the decompressed bytes in place of the serialized copy, so
                // Deserialize reads what came out of the zip.
                mem = new MemoryStream();
                using (GZipStream decompression = new GZipStream(zipped, CompressionMode.Decompress, true))
                {
                    decompression.CopyTo(mem);
                }
                mem.Position = 0;
            }
            return (Message)bf.Deserialize(mem);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void A_data_message_comes_back_with_its_header_flags_and_payload(bool remote)
        {
            // Each value is easy to tell apart once it comes back: 513 needs both bytes of a
            // ushort, the float and the int are negative, and AckFlag and AutomationFlag differ,
            // so swapped flags would show.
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
            // The initializer never sets the type, so SubscribeDestination comes from the message
            // class itself.
            Assert.Equal(Message.eMsgType.SubscribeDestination, got.MessageType);
            Assert.Equal((ushort)2, got.SurfaceSubscriberSvID);
            Assert.Equal((ushort)17, got.AudioSubscriberSvID);
            Assert.Equal((ushort)40, got.AudioSubscriberHandle);
            // AudioServerID is not set in the initializer either, so AudioServeID is the value the
            // message carries of its own.
            Assert.Equal(Message.eServerIDs.AudioServeID, got.AudioServerID);
            Assert.Equal(Message.eEventMode.Fader_0dBs, got.EventMode);

            // Turns the copy into an ack addressed back to its sender: the handles swap, so
            // DestHandle becomes 1 and SrcHandle becomes 9.
            got.ConvertToAckMessage();
            Assert.Equal(Message.eMsgType.AckMsg, got.MessageType);
            Assert.Equal((ushort)1, got.DestHandle);
            Assert.Equal((ushort)9, got.SrcHandle);
        }

        /// <summary>
        /// An object on the surface that keeps the last message the pipe's reader hands it.
        /// </summary>
        private sealed class Receiver : SurfaceObject
        {
            public Message Got;

            public Receiver(TestSurface dm) : base(dm)
            {
                // Takes the next handle from the surface's counter, so it cannot clash with the
                // surface's own handle.
                Handle = dm.CurrentHandle++;
                Name = "Receiver";
            }

            public override ushort EntryPointMessage(Message message)
            {
                Got = message;
                return 0;
            }
        }

        /// <summary>
        /// A type of no message, which the far end of the pipe could put in the stream.
        /// </summary>
        [Serializable]
        private sealed class NotAMessage : ISerializable
        {
            public static bool Built;

            public NotAMessage() { }

            /// <summary>
            /// BinaryFormatter builds an ISerializable type through this constructor, not the
            /// public one, so Built turns true only if a reader creates the object from a stream.
            /// </summary>
            private NotAMessage(SerializationInfo info, StreamingContext context)
            {
                Built = true;
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context) { }
        }

        /// <summary>
        /// What the far end of the pipe sends, read by the surface client's receive path
        /// (SurfaceComms.processMessage) as a local pipe hands it on.
        /// </summary>
        private static void FromPipe(TestSurface surface, object sent)
        {
            MemoryStream pipe = new MemoryStream();
            new BinaryFormatter().Serialize(pipe, sent);
            pipe.Position = 0;
            // SurfaceComms is looked up by name in SurfaceClient's assembly, and Activator is
            // passed true so that a non-public constructor can create it.
            Type comms = typeof(SurfaceClient).Assembly.GetType("Galritra.SurfaceComms");
            object reader = Activator.CreateInstance(comms, true);
            // The reader is given the surface before processMessage runs, so that it has a device
            // to deliver to.
            comms.GetMethod("setSurfaceDM").Invoke(reader, new object[] { surface });
            comms.GetMethod("processMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(reader, new object[] { pipe });
        }

        [Fact]
        public void The_pipe_reader_hands_on_the_engines_messages_and_builds_no_other_type()
        {
            TestSurface surface = new TestSurface();
            Receiver receiver = surface.Add(new Receiver(surface));

            // An ack naming the audio rack goes to the surface's AudioRackRunnin, which the test
            // surface counts in RackStarts.
            FromPipe(surface, new AudioObjectAckMsg { ObjectName = Globals.STR_AudioRackName, ObjectHandle = 7, DestHandle = surface.Handle });
            Assert.Equal(1, surface.RackStarts);

            FromPipe(surface, new DataMsg { DestHandle = receiver.Handle, SvParamID = 12, DataBlock = new byte[] { 4 }, DataString = "Vocal" });
            DataMsg data = Assert.IsType<DataMsg>(receiver.Got);
            Assert.Equal(new byte[] { 4 }, data.DataBlock);
            Assert.Equal("Vocal", data.DataString);

            BulkAudioSubscriptionMsg bulk = new BulkAudioSubscriptionMsg { DestHandle = receiver.Handle };
            // The link's arguments become AudioSubscriberSvID 21, SurfaceSubscriberHandle 3 and
            // SurfaceSubscriberSvID 5, as the asserts below show.
            bulk.addedAudioChannelIn(new SingleAudioLink(21, 3, 5));
            FromPipe(surface, bulk);
            SingleAudioLink link = Assert.IsType<SingleAudioLink>(Assert.Single(Assert.IsType<BulkAudioSubscriptionMsg>(receiver.Got).BulkMessage));
            Assert.Equal((ushort)21, link.AudioSubscriberSvID);
            Assert.Equal((ushort)3, link.SurfaceSubscriberHandle);
            Assert.Equal((ushort)5, link.SurfaceSubscriberSvID);

            // If the reader had deserialized this object, the private constructor would have set
            // Built to true.
            FromPipe(surface, new NotAMessage());
            Assert.False(NotAMessage.Built);
        }
    }
}
