/*
 * Connects to a named pipe as a client, on the local machine or on a remote server. Each message
 * read from the pipe is passed to the audio object in the attached surface device whose handle
 * matches the message's destination handle. GoRecieveThread blocks for the pipe's whole life: it
 * connects, has the surface device send an audio object request, then loops reading and
 * deserializing messages through a binder that limits which types are built. SendMessage writes in
 * the other direction. Remote traffic is gzip-compressed both ways, while local traffic (server
 * ".") is raw.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Threading;

namespace Galritra
{
    internal class SurfaceComms : IDisposable
    {
        /// <summary>
        /// Attached surface device that receives decoded messages and sends the opening request.
        /// setSurfaceDM must set it before GoRecieveThread runs, or the request step throws and the
        /// general catch only logs it.
        /// </summary>
        private SurfaceDevice m_SurfaceDM;
        /// <summary>
        /// Size of the single receive buffer. A read that fills it exactly is treated as a message
        /// too large to process and is skipped.
        /// </summary>
        private const int INT_RxBufferMessageSize = 8000;

        /// <summary>
        /// Used only for remote servers, with LOGON32_LOGON_NEW_CREDENTIALS. The credentials in the
        /// resulting token apply to outbound network access, while local access keeps the caller's
        /// identity.
        /// </summary>
        [DllImport("advapi32.dll")]
        public static extern bool LogonUser(
            string name, string domain, string pass,
            int logType, int logpv, out IntPtr pht);

        public NamedPipeClientStream m_pipeStream = null;
        /// <summary>
        /// Set true once Connect succeeds and set false when a send throws. SendMessage checks it
        /// before writing.
        /// </summary>
        public bool pipeconnected = false;
        private string m_pipeName = null;
        private string m_PipeServerName = null;

        /// <summary>
        /// Largest read seen so far. It is logged each time it grows, so the log shows the peak
        /// message size.
        /// </summary>
        private int MaxPacketSize = 0;
        private readonly Galritra.Messages.Message RxMessage = new Galritra.Messages.Message();
        private readonly BinaryFormatter bf = new BinaryFormatter();

        public string PipeName
        {
            get => m_pipeName;
            // The setter lowercases its value, so a null assignment throws NullReferenceException.
            set => m_pipeName = value.ToLower();
        }

        public string PipeServerName
        {
            get => m_PipeServerName;
            set => m_PipeServerName = value.ToLower();
        }

        internal static int GetMaxRXBufferSize { get => INT_RxBufferMessageSize; }

        /// <summary>
        /// Disposes only the pipe stream and leaves the surface device alone.
        /// </summary>
        public void Dispose()
        {
            m_pipeStream?.Dispose();
        }

        public SurfaceDevice getSurfaceDM() { return m_SurfaceDM; }

        /// <summary>
        /// Blocks the calling thread until an exception ends it. After a disconnect closes the
        /// stream, the next Read throws ObjectDisposedException, which is caught below and ends the
        /// loop.
        /// </summary>
        public void GoRecieveThread()
        {
            try
            {
                IntPtr tokenHandle;

                // "." names the local machine and needs no logon. Any other server name first
                // impersonates a token built from the configured account.
                if (m_PipeServerName != ".")
                {
                    LogonUser(CDC_Globals.CDC_Strings.STR_CDC_AdminName, m_PipeServerName, CDC_Globals.CDC_Strings.STR_CDC_AdminPassword,
                        (int)LogonType.LOGON32_LOGON_NEW_CREDENTIALS, 0, out tokenHandle);

                    WindowsIdentity newId = new WindowsIdentity(tokenHandle);
                    WindowsImpersonationContext impersonatedUser = newId.Impersonate();
                }

                m_pipeStream = new NamedPipeClientStream(m_PipeServerName, m_pipeName, PipeDirection.InOut,
                                                         PipeOptions.Asynchronous, TokenImpersonationLevel.Anonymous, HandleInheritability.None);

                Console.WriteLine("Trying to connect to Pipe [{0}]/[{1}]", m_PipeServerName, m_pipeName);

                // Waits up to 10000 ms. If no server answers, the TimeoutException catch below
                // handles it.
                m_pipeStream.Connect(10000);

                pipeconnected = true;

                // Message read mode can only be set after the pipe is connected. With it set, one
                // Read returns at most one whole message, so each buffer holds one message or part
                // of one.
                m_pipeStream.ReadMode = PipeTransmissionMode.Message;

                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Connected to Pipe");

                Console.WriteLine("There are currently {0} pipe server instances open.",
                                   m_pipeStream.NumberOfServerInstances);

                // Send out Audio Object Request message
                Galritra.Messages.AudioObjectReqMsg AOReqMsg = new Galritra.Messages.AudioObjectReqMsg
                {
                    SourceServerID = m_SurfaceDM.DeviceServerID,
                    SrcHandle = m_SurfaceDM.Handle,
                    DestHandle = 0
                };

                // Asks the surface device to send an audio object request with destination handle
                // 0, before any reply is read.
                m_SurfaceDM.DmSendMessage(AOReqMsg);

                // loop forever until pipe breaks; relaying any incoming messages on client pipe to the DAT_DM
                byte[] RxBuffer1 = new byte[INT_RxBufferMessageSize];
                int rsize;
                while (true)
                {
                    // Returns the byte count of the current message, up to 8000. Zero means the
                    // server side has closed.
                    rsize = m_pipeStream.Read(RxBuffer1, 0, INT_RxBufferMessageSize);
                    if (rsize > MaxPacketSize)
                    {
                        MaxPacketSize = rsize;
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format(">>>>>>>>> MaxPacket Size {0} <<<<<<<<<<<<<", MaxPacketSize), MelriRa.Properties.ClassSettings.Default.ProcessName);
                        if (rsize > INT_RxBufferMessageSize) { throw (new IndexOutOfRangeException()); }
                    }
                    // disconnected client
                    if (rsize < 0) { Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("rsize {0} for pipe on " + Thread.CurrentThread.Name, rsize)); }
                    else if (rsize == 0)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Pipe has Disconnected", MelriRa.Properties.ClassSettings.Default.ProcessName);
                        // Tells the device which server dropped, closes the stream and clears
                        // audio handles. Because the stream is closed, the loop's next Read throws
                        // and ends this method.
                        m_SurfaceDM.DisconnectedPipeServerName(m_PipeServerName);
                        m_pipeStream.Close();
                        Galritra.SurfaceDevice.ClearAudioHandles();
                    }
                    // rsize == INT_RxBufferMessageSize is a message that is too big for the RX Buffer and needs attention
                    if ((rsize != 0) && (rsize < INT_RxBufferMessageSize))
                    {
                        // Copies only the rsize bytes actually read, so leftover bytes from
                        // earlier, longer messages are not deserialized.
                        MemoryStream mem = new MemoryStream();
                        mem.Write(RxBuffer1, 0, rsize);
                        mem.Position = 0;
                        // Mirrors SendMessage: local messages arrive raw, remote ones as gzip
                        // data.
                        if (PipeServerName == ".")
                        {
                            processMessage(mem);
                            mem.Dispose();
                        }
                        else
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            using (GZipStream decompressionStream = new GZipStream(mem, CompressionMode.Decompress, true))
                            {
                                decompressionStream.CopyTo(memoryStream);
                                mem.Dispose();
                                memoryStream.Position = 0;
                                processMessage(memoryStream);
                                memoryStream.Dispose();
                            }
                        }
                    }
                }
            }
            catch (TimeoutException)
            {
                Console.WriteLine("Pipe Timeout Error [{0}]/[{1}]", m_PipeServerName, m_pipeName);
            }
            catch (ObjectDisposedException)
            {
                Console.WriteLine("Pipe Closing Error [{0}]/[{1}]", m_PipeServerName, m_pipeName);
            }
            catch (Exception GenErr)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Exception {0}", GenErr), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Returns the number of bytes handed to the pipe, or 0 when not connected or when an
        /// exception is caught. For remote servers, compression copies from the stream's current
        /// Position, so callers should rewind first. The local path uses ToArray, which takes the
        /// whole buffer regardless of Position.
        /// </summary>
        public int SendMessage(MemoryStream MessageStream)
        {
            try
            {
                if (pipeconnected)
                {
                    byte[] sendBuffer;
                    if (PipeServerName == ".")
                    {
                        sendBuffer = MessageStream.ToArray();
                    }
                    else
                    {
                        using (var memoryStream = new MemoryStream())
                        {
                            // The gzip stream must be disposed before reading the output so its
                            // final block and footer are written. leaveOpen keeps memoryStream
                            // usable afterwards.
                            using (var compressionStream = new GZipStream(memoryStream, CompressionLevel.Optimal, true))
                            {
                                MessageStream.CopyTo(compressionStream);
                            }
                            memoryStream.Seek(0, SeekOrigin.Begin);
                            sendBuffer = memoryStream.ToArray();
                        }
                    }
                    // The write is started but not awaited, so the returned length does not
                    // confirm delivery, and an error in the write itself does not reach this
                    // catch.
                    m_pipeStream.WriteAsync(sendBuffer, 0, sendBuffer.Length);
                    return sendBuffer.Length;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception genError)
            {
                pipeconnected = false;
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Exception {0}", genError), MelriRa.Properties.ClassSettings.Default.ProcessName);
                return 0;
            }
        }

        public void setSurfaceDM(SurfaceDevice sDM) { m_SurfaceDM = sDM; }

        /// <summary>
        /// BitConverter uses the machine's byte order, so both ends must share endianness.
        /// </summary>
        private static int BytesToInt32(byte[] FourByteArrToConvert)
        {
            return BitConverter.ToInt32(FourByteArrToConvert, 0);
        }
        private static byte[] Int32ToBytes(int int32Input)
        {
            return BitConverter.GetBytes(int32Input);
        }

        /// <summary>
        /// If deserialization fails, the error is logged and RxMessage stays a new empty Message,
        /// and routing still runs with its DestHandle.
        /// </summary>
        private void processMessage(System.IO.MemoryStream mem)
        {
            Galritra.Messages.Message RxMessage = new Galritra.Messages.Message();

            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter() { Binder = new MessageBinder() };
            // extract message from pipe
            try
            {
                RxMessage = (Galritra.Messages.Message)bf.Deserialize(mem); //read from mem
            }
            catch (Exception e)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format(" CommThreads.cs:processMessage Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
            // pass message on to the local device to handle the where a destination handle is for the Surface Device
            try
            {
                // When no object is registered for the handle, AudioObject1 is null and the next
                // line throws. The catch below logs this and the message is dropped.
                m_SurfaceDM.ObjectHandleMap.TryGetValue(RxMessage.DestHandle, out Galritra.Objects.BaseObject AudioObject1);

                String DeviceName = AudioObject1.Name;

                AudioObject1.EntryPointMessage(RxMessage);
            }
            catch (Exception Ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Audio Object for Handle {0} can be found", RxMessage.DestHandle), MelriRa.Properties.ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Exception {0}", Ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Lets the pipe's reader build only what a message holds: the messages themselves and a bulk
        /// message's list of links. Any other type in the stream is refused before it is built.
        /// </summary>
        private sealed class MessageBinder : SerializationBinder
        {
            /// <summary>
            /// assemblyName is ignored. ArrayList is resolved by its full name, and every other
            /// type is looked up in the assembly that defines Message. An unknown name yields null,
            /// IsAssignableFrom(null) is false, and the exception is thrown. For example,
            /// "System.Collections.ArrayList" binds to ArrayList, while a type from another
            /// assembly is refused.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = (typeName == typeof(ArrayList).FullName) ? typeof(ArrayList) : typeof(Galritra.Messages.Message).Assembly.GetType(typeName);
                if ((type == typeof(ArrayList)) || (type == typeof(Galritra.Messages.SingleAudioLink)) || typeof(Galritra.Messages.Message).IsAssignableFrom(type))
                    return type;
                throw new SerializationException(String.Format("{0} is not part of a pipe message", typeName));
            }
        }
    }
}
