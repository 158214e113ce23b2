/*
 * Splits outgoing messages into numbered XML parts and reassembles incoming parts into whole
 * messages. XmlMsgSplitter works on text: TxMessage fills MsgPartsToSend with either the message
 * itself or Parts elements carrying PartNo, TotalNoParts and a CDATA slice. RxMessage parses one
 * received item per call, keeps parts in a dictionary that persists between calls, and returns
 * true once ReceivedMessage holds a full message. XmlByteSplitter follows the same protocol on
 * GZip-compressed bytes, using the static Compress and Decompress helpers with Base64 text for the
 * slices. At construction, each class cuts the part limit to fit the comms receive buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.IO;
using System.IO.Compression;
using System.Reflection;

namespace MelriRa.Utils
{
    public class XmlMsgSplitter
    {
        /// <summary>
        /// Received parts keyed by PartNo; the dictionary persists across RxMessage calls until a
        /// message completes or an exception clears it.
        /// </summary>
        private Dictionary<int, string> _MessageParts;
        /// <summary>
        /// The limit is compared against string Length, so here it counts characters of the text,
        /// not encoded bytes.
        /// </summary>
        int MAX_MSG_LENGTH = 3400; // bytes - maximum length of a message part
        private StringBuilder _ReceivedMessage = new StringBuilder(string.Empty);
  
        /// <summary>
        /// Constructor.
        /// </summary>
        public XmlMsgSplitter()
        {
            // Reserves 512 of the receive buffer for the Parts wrapper. For example, a 3000 buffer
            // gives a limit of 2488, while any buffer of 3912 or more keeps the limit at 3400.
            if( Galritra.SurfaceComms.GetMaxRXBufferSize < MAX_MSG_LENGTH + 512 )
                MAX_MSG_LENGTH = Galritra.SurfaceComms.GetMaxRXBufferSize - 512;
            MsgPartsToSend = new List<string>();
            _ReceivedMessage = new StringBuilder(string.Empty);
            _MessageParts = new Dictionary<int, string>();
        }

        /// <summary>
        /// (Re-)Constructed message from the message parts
        /// returned from the server.
        /// </summary>
        public string ReceivedMessage
        {
            get
            {
               return _ReceivedMessage.ToString();
            }
            private set
            {
                _ReceivedMessage.Clear();
                _ReceivedMessage.Append(value);  
            }
           
        }


        public List<string> MsgPartsToSend { get; private set; }



        public void TxMessage(string inputMessage)
        {
            MsgPartsToSend.Clear(); // clear any previous message transmissions
            // Puts the outgoing text into ReceivedMessage. RxMessage later replaces it with each
            // received message.
            ReceivedMessage = inputMessage;
            // Example with a limit of 3400: 8000 characters need ceil(2.35) = 3 parts of 3400,
            // 3400 and 1200. A message of exactly 3400 takes the else branch and is sent as one
            // wrapped part.
            int iHowMessagesNeeded = (int)Math.Ceiling( ((float)inputMessage.Length / (float)MAX_MSG_LENGTH) );
            // Shorter messages, including an empty one, go out unwrapped, and the receiver
            // recognises them by the missing PartNo attribute.
            if (inputMessage.Length < MAX_MSG_LENGTH)
            {
               MsgPartsToSend.Add(inputMessage);
            }
            else
            {
                int iStart = 0;
                int iCopyLen = MAX_MSG_LENGTH;
                for (int iTxCnt = 1; iTxCnt <= iHowMessagesNeeded; iTxCnt++)
                {
                    XElement TxMessage = new XElement("Parts", new XAttribute("PartNo", iTxCnt.ToString()), new XAttribute("TotalNoParts", iHowMessagesNeeded.ToString()));
                    // Only the last part is shorter; it takes the remainder left after all the
                    // earlier full parts.
                    if (iTxCnt == iHowMessagesNeeded)
                        iCopyLen = inputMessage.Length - (MAX_MSG_LENGTH * (iTxCnt - 1));
                    string sPayLoad = inputMessage.Substring(iStart, iCopyLen);
                    iStart += iCopyLen;
                    // CDATA keeps markup inside the slice from being parsed as child elements;
                    // RxMessage reads the slice back through Value.
                    TxMessage.Add(new XCData(sPayLoad));
                    MsgPartsToSend.Add(TxMessage.ToString());
                }
            }
        }


        /// <summary>
        /// RxMessage is passed a 'part' of a message which could have been split
        /// when passing it to Tx and NOT split here - yet.
        /// </summary>
        /// <param name="MessagePart"></param>
        /// <returns></returns>
        public bool RxMessage(string MessagePart)
        {

            bool bMsgComplete = false;


            try
            {
                // Every item, wrapped or not, must parse as XML; anything else throws into the
                // catch block, and the method returns false.
                XElement RxElement = XElement.Parse( MessagePart );
                if (RxElement.Attribute("PartNo") == null)  // we have received a complete message - with no 'parts' element
                {
                    bMsgComplete = true;
                    // Replaces anything already in the buffer with this message.
                    ReceivedMessage = MessagePart; 
                }
                else
                {
                    int iPartNo = Int32.Parse((string)RxElement.Attribute("PartNo"));
                    int iTotalNoOfMessages = Int32.Parse((string)RxElement.Attribute("TotalNoParts"));

                    // A repeated PartNo keeps the first copy stored, and the completion check
                    // below still runs.
                    if (_MessageParts.ContainsKey(iPartNo))
                        Logger.Write("Duplicate message part number received in XmlMsgSplitter.RxMessage - ignored, Message Part: " + MessagePart + " ");
                    else
                    {
                        string sMessagePart = RxElement.Value.ToString();
                        _MessageParts.Add(iPartNo, sMessagePart);
                    }

                    // Completion is judged by count alone, against the TotalNoParts of the part
                    // just received. Parts are not tied to a particular message, so leftover parts
                    // count toward whichever message comes next.
                    if (_MessageParts.Count == iTotalNoOfMessages)
                    {
                        // Sorting by PartNo restores order however the parts arrived; for example,
                        // parts arriving as 3, 1, 2 are joined as 1, 2, 3.
                        var ordered = from part in _MessageParts
                                      orderby part.Key
                                      select part;
                        _ReceivedMessage.Clear();
                        foreach (var entry in ordered)
                        {
                            _ReceivedMessage.Append(entry.Value);
                        }
                        // Emptying the dictionary readies it for the next split message.
                        _MessageParts.Clear();
                        bMsgComplete = true;
                    }
                }

            }
            catch (Exception ex)
            {
                // Any failure discards all buffered parts, so a message can then be rebuilt only
                // from parts received after the failure.
                _MessageParts?.Clear();
                Logger.Write(
                     String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     System.Reflection.MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString()));
            }

            // True only when ReceivedMessage has just been set to a whole message.
            return bMsgComplete;
        }



      



        public static byte[] Compress(string text)
        {
            // Encoding.Unicode (UTF-16) is used here and in Decompress; both must match for the
            // text to round-trip.
            byte[] buffer = Encoding.Unicode.GetBytes(text);
            using (MemoryStream memory = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray so that its final block and trailer
                // are written into memory first.
                using (GZipStream gzip = new GZipStream(memory, CompressionMode.Compress))
                {
                    gzip.Write(buffer, 0, buffer.Length);
                }
                return memory.ToArray();
            }
        }





        public static string Decompress(byte[] data)
        {
            string ReturnString = string.Empty;
            // An empty array returns an empty string without reaching GZipStream.
            if (data.Length != 0)
            {
                byte[] decompressed;
                using (MemoryStream memory = new MemoryStream(data))
                {
                    using (GZipStream gzip = new GZipStream(memory, CompressionMode.Decompress))
                    {
                        using (MemoryStream output = new MemoryStream())
                        {
                            gzip.CopyTo(output);
                            decompressed = output.ToArray();
                        }
                    }
                }
                ReturnString = Encoding.Unicode.GetString(decompressed);
            }
            return ReturnString;
        }


    }


    public class XmlByteSplitter
    {
        /// <summary>
        /// Holds Base64-decoded slices of one compressed message, keyed by PartNo, across calls to
        /// RxMessage.
        /// </summary>
        private Dictionary<int, byte[]> _RxMessageParts;
        int MAX_MSG_LENGTH = 3400; // bytes - maximum length of a message part

        /// <summary>
        /// Constructor.
        /// </summary>
        public XmlByteSplitter()
        {
            if (Galritra.SurfaceComms.GetMaxRXBufferSize < MAX_MSG_LENGTH + 512)
                MAX_MSG_LENGTH = Galritra.SurfaceComms.GetMaxRXBufferSize - 512;
            MsgPartsToSend = new List<byte[]>();
            _RxMessageParts = new Dictionary<int, byte[]>();
        }

        /// <summary>
        /// (Re-)Constructed message from the message parts
        /// returned from the server.
        /// </summary>
        public string ReceivedMessage {get; private set;}
 


        public List<byte[]> MsgPartsToSend { get; private set; }




        /// <summary>
        /// Compresses the string passed to this method and splits it into the parts to send.
        /// </summary>
        /// <param name="txMessage"></param>
        /// <returns></returns>
        public void TxMessage(string txMessage)
        {
            MsgPartsToSend.Clear(); // clear any previous message transmissions

            byte[] cmpBytes = XmlMsgSplitter.Compress(txMessage);
            // Small results go out as the compressed message itself. RxMessage decompresses and
            // parses it, so txMessage must be XML whose root lacks a PartNo attribute for it to be
            // taken as whole.
            if (cmpBytes.Length < MAX_MSG_LENGTH)
            {
                MsgPartsToSend.Add( cmpBytes );
            }
            else
            {
                // Base64 lets the binary data sit inside CDATA but lengthens it by a third; for
                // example, 6000 compressed bytes become 8000 characters, which need 3 parts.
                string compressedString = Convert.ToBase64String(cmpBytes);

                int iHowMessagesNeeded = (int)Math.Ceiling(((float)compressedString.Length / (float)MAX_MSG_LENGTH));
                int iStart = 0;
                int iCopyLen = MAX_MSG_LENGTH;
                for (int iTxCnt = 1; iTxCnt <= iHowMessagesNeeded; iTxCnt++)
                {
                    XElement TxMessage = new XElement("Parts", new XAttribute("PartNo", iTxCnt.ToString()), new XAttribute("TotalNoParts", iHowMessagesNeeded.ToString()));
                    if (iTxCnt == iHowMessagesNeeded)
                        iCopyLen = compressedString.Length - (MAX_MSG_LENGTH * (iTxCnt - 1));
                    string sPayLoad = compressedString.Substring(iStart, iCopyLen);
                    iStart += iCopyLen;
                    TxMessage.Add(new XCData(sPayLoad));
                    // Each wrapper is compressed as well, so every sent item is GZip data that
                    // RxMessage decompresses the same way.
                    MsgPartsToSend.Add(XmlMsgSplitter.Compress(TxMessage.ToString()));
                }
            }
        }





        /// <summary>
        /// RxMessage is passed a 'part' of a message which could have been split
        /// when passing it to Tx and NOT split here - yet.
        /// </summary>
        /// <param name="inputArray"></param>
        /// <returns></returns>
        public bool RxMessage(byte[] inputArray)
        {
            bool bMsgComplete = false;
            try
            {
                // Decompression comes first because TxMessage compressed every item, wrapped or
                // not.
                string inputMessage = XmlMsgSplitter.Decompress(inputArray); 
                XElement RxElement = XElement.Parse( inputMessage );
                if (RxElement.Attribute("PartNo") == null)  // we have received a complete message - with no 'parts' element
                {
                    bMsgComplete = true;
                    ReceivedMessage = inputMessage;

                }
                else
                {
                    int iPartNo = Int32.Parse((string)RxElement.Attribute("PartNo"));
                    int iTotalNoOfMessages = Int32.Parse((string)RxElement.Attribute("TotalNoParts"));

                    if (_RxMessageParts.ContainsKey(iPartNo))
                        Logger.Write("Duplicate message part number received in XmlMsgSplitter.RxMessage - ignored, Message Part: " + inputMessage + " ");
                    else
                    {
                        string sMessagePart = RxElement.Value.ToString();
                        // Decoding slices one at a time works when each full slice is a multiple
                        // of four characters long, as 3400 is; only the last slice carries the
                        // padding.
                        byte[] inputArrayBytes = Convert.FromBase64String( sMessagePart );
                        _RxMessageParts.Add(iPartNo, inputArrayBytes);
                    }

                    if (_RxMessageParts.Count == iTotalNoOfMessages)
                    {
                        // Sort the parts
                        var ordered = from part in _RxMessageParts
                                      orderby part.Key
                                      select part;
                        // Find the total length of all parts
                        int TotalLen = 0;
                        foreach (KeyValuePair<int, byte[]> entry in ordered)
                        {
                            TotalLen += entry.Value.Length;
                        }
          
                        // Now create the output array at total length
                        byte[] OutputArray = new byte[TotalLen];
                        // insertPoint advances by each slice length; for example, slices of 2550,
                        // 2550 and 900 bytes land at offsets 0, 2550 and 5100.
                        int insertPoint = 0;
                        foreach (KeyValuePair<int, byte[]> entry in ordered)
                        {
                            entry.Value.CopyTo(OutputArray, insertPoint);
                            insertPoint += entry.Value.Length;
                        }

                        // The joined bytes are the sender's compressed message, so decompressing
                        // them yields the original text.
                        ReceivedMessage = XmlMsgSplitter.Decompress(OutputArray); 
                        _RxMessageParts.Clear();
                        bMsgComplete = true;
                    }
                }
            
            }
            catch (Exception ex)
            {
                // As in XmlMsgSplitter, a failure drops all buffered parts.
                _RxMessageParts?.Clear();
                Logger.Write(
                     String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     System.Reflection.MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString()));
            }

            return bMsgComplete;
        }
    


    }




}
