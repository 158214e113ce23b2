using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using Tftp.Net;

namespace ConsoleLauncher
{
    /// <summary>
    /// Moves console XML files over TFTP. Every public call blocks the caller until its transfer
    /// ends, and reports failure as false instead of throwing.
    /// </summary>
    class ConsoleTftpClient
    {
        /// <summary>
        /// The rack-connection file is uploaded under this .txt name, but DownloadConnections reads
        /// the .xml name below.
        /// </summary>
        public static string STR_UploadMapInfoFileName = "IO_Racks.txt";
        public static string STR_DownloadMapInfoFileName = "IO_Racks.xml";
        public static string STR_ConsoleInfoFileName = "CDC_Config.xml";
        public static string STR_RouterMapFileName = "RouterMap.xml";

        /// <summary>
        /// Any exception is logged and returned as false.
        /// </summary>
        public static bool UploadConnections(string hostName, XDocument doc)
        {
            try
            {
                return BlowFile(hostName, STR_UploadMapInfoFileName, doc);
            }
            catch(Exception e)
            {
                Console.WriteLine("Exception while uploading map info file to {0} console: {1}",hostName, e);
                return false;
            }
        }

        /// <summary>
        /// timeOut is in milliseconds. -1 waits without limit and allows 5 retries; any other value
        /// allows 1. On any failure xmlDoc is null.
        /// </summary>
        public static bool DownloadConnections(string hostName, out XDocument xmlDoc, int timeOut = -1)
        {
            try
            {
                return SuckFile(hostName, STR_DownloadMapInfoFileName, out xmlDoc, timeOut);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception while downloading map info file from {0}: {1}", hostName, e);
                xmlDoc = null;
                return false;
            }
        }

        public static bool UploadMapFile(string hostName, XDocument doc)
        {
            try
            {
                return BlowFile(hostName, STR_RouterMapFileName, doc);
            }
            catch(Exception e)
            {
                Console.WriteLine("Exception while uploading router map file to {0} console: {1}", hostName, e);
                return false;
            }
        }

        public static bool DownloadMapFile(string hostName, out XDocument xmlDoc, int timeOut = -1)
        {
            try
            {
                return SuckFile(hostName, STR_RouterMapFileName, out xmlDoc, timeOut);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception while downloading router map file from {0}: {1}", hostName, e);
                xmlDoc = null;
                return false;
            }
        }

        public static bool DownloadConfigInfo(string hostName, out XDocument xmlDoc, int timeOut = -1)
        {
            try
            {
                return SuckFile(hostName, STR_ConsoleInfoFileName, out xmlDoc, timeOut);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception while downloading console info from {0}: {1}", hostName, e);
                xmlDoc = null;
                return false;
            }
        }

        /// <summary>
        /// Serialises xmlDoc in memory and uploads it, waiting with no time limit until OnFinished
        /// or OnError fires. Returns true only if OnFinished fired.
        /// </summary>
        private static bool BlowFile(string hostName, string destFileName, XDocument xmlDoc)
        {
            Console.WriteLine("Started uploading {0} file to {1}", destFileName, hostName);

            bool bSuccess = false;

            //create connection to server, don't specify port because cd3 console do not support it (9.7.17)
            TftpClient client = new TftpClient(hostName);
            
            ITftpTransfer transfer = client.Upload(destFileName);

            //using this event the transfer knows, when it's finished and if there were any errors
            AutoResetEvent transferFinishedEvent = new AutoResetEvent(false);

            //fired everytime the progress is updated
            transfer.OnProgress += delegate (ITftpTransfer t, TftpTransferProgress p)
            {
                Console.WriteLine("Transfer running. Progress: " + p);
            };

            //fired when transfer finishes, but not if there was an error
            transfer.OnFinished += delegate (ITftpTransfer t)
            {
                bSuccess = true;
                Console.WriteLine("Transfer succeeded.");
                //inform the waiting thread that we are done
                transferFinishedEvent.Set();
            };

            //fired whenever there's an error
            transfer.OnError += delegate (ITftpTransfer t, TftpTransferError e)
            {
                Console.WriteLine("Transfer failed: " + e);
                //inform the waiting thread that there was an error
                transferFinishedEvent.Set();
            };

            //start the transfer, the XML file in the XDocument has to be saved in an Stream
            //the transfer reads the data directly from the stream

            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    xmlDoc.WriteTo(writer);
                }

                // The writer's using block has to end first so its buffered output reaches ms. The
                // stream is then left at its end, and without rewinding the transfer would send no
                // data.
                ms.Position = 0;

                transfer.Start(ms);

                //wait until the transfer has finished or failed
                transferFinishedEvent.WaitOne();                    
            }
            Console.WriteLine("Finished uploading {0} file to {1}", destFileName,hostName);

            //if everthing went right, it should have changed to true
            return bSuccess;
        }

        /// <summary>
        /// Downloads into memory and parses the result as XML. Returns false with xmlDoc null on
        /// timeout, transfer error or unparsable data. Only a SocketException from creating the
        /// client is caught here; other exceptions reach the public wrappers.
        /// </summary>
        private static bool SuckFile(string hostName, string srcFileName, out XDocument xmlDoc, int timeOut)
        {
            //create tftp client which connects to server IP Address
            TftpClient client = null;

            try
            {
                //don't specify port because cd3 console does not support it (9.7.17)
                client = new TftpClient(hostName);
            }
            catch(SocketException e)
            {
                // A SocketException while creating the client is reported as a failed transfer
                // instead of being thrown.
                Console.WriteLine("Error requesting {0} file from {1}: {2}", srcFileName, hostName, e.Message);
                xmlDoc = null;
                return false;
            }            
         
            //tells the server which file we require 
            ITftpTransfer transfer = client.Download(srcFileName);

            //using this event the transfer knows, when it's finished and if there were any errors
            AutoResetEvent transferFinishedEvent = new AutoResetEvent(false);
            bool bSuccess = false;

            //fired everytime the progress is updated
            transfer.OnProgress += delegate(ITftpTransfer t, TftpTransferProgress p)
            {
                Console.WriteLine("Transfer running. Progress: " + p);
            };

            //fired when transfer finishes, but not if there was an error
            transfer.OnFinished += delegate(ITftpTransfer t)
            {
                bSuccess = true;
                Console.WriteLine("Transfer succeeded.");
                //inform the waiting thread that we are done
                transferFinishedEvent.Set();
            };

            //fired whenever there's an error
            transfer.OnError += delegate(ITftpTransfer t, TftpTransferError e)
            {
                Console.WriteLine("Transfer failed: " + e);
                //inform the waiting thread that there was an error
                transferFinishedEvent.Set();
            };

            // -1 (wait without limit) allows 5 retries; any finite timeout allows only 1.
            transfer.RetryCount = (timeOut == -1) ? 5 : 1;

            //start the transfer, the data has to be read from a Stream
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                //transfer the data is written directly to the stream
                transfer.Start(ms);

                //wait until there's data available or a timeout
                if(!transferFinishedEvent.WaitOne(timeOut))
                {
                    //transfer timed out, notify the server
                    transfer.Cancel(new TftpErrorPacket((ushort)0, "Client timed out waiting for the response"));
                    // After cancelling, this falls through to return false with xmlDoc null.
                    Console.WriteLine("Timed out waiting for data from {0}", hostName);
                }
                else
                {                     
                    // OnError also signals the event, so a signalled wait by itself does not mean
                    // success.
                    if (bSuccess)
                    {
                        try
                        {
                            //stream's position has to be changed to the beginning
                            ms.Position = 0;

                            //read the data from stream
                            xmlDoc = XDocument.Load(ms);

                            // Parsing happens inside the using block because the stream is
                            // disposed when the block ends.
                            return true;
                        }
                        catch (Exception e)
                        {
                            // Malformed XML is handled like a failed transfer.
                            Console.WriteLine("Error parsing data received from {0}: {1}",hostName,e);
                        }
                    }
                }
            }
            //reset the state
            xmlDoc = null;
            return false;
         }        
    }
}
