/*
 * Starts a receive thread on a SurfaceComms pipe object built from this object's pipe and device
 * settings, then loops, checking every ten seconds and rebuilding both the comms object and the
 * thread once that thread has stopped. Outgoing messages are binary-serialised and sent through
 * the same comms object. A failed send aborts the receive thread, which the loop then replaces.
 * The settings must be assigned before RunPipeThread is called.
 */
using Galritra.Messages;
using System;
using System.Threading;

namespace Galritra
{
    public sealed class SurfaceClient : IDisposable
    {
        private Thread SurfaceRxThread;
        private SurfaceComms SurfaceTD = null;

        /// <summary>
        /// Releases only the current comms object; the loop in RunPipeThread is not stopped here.
        /// </summary>
        public void Dispose()
        {
            SurfaceTD.Dispose();
        }

        /// <summary>
        /// These four settings are copied onto each new comms object, so a change takes effect at
        /// the next rebuild.
        /// </summary>
        public string PipeName { get; set; }
        public string PipeServerName { get; set; }
        public SurfaceDevice SurfaceDM { get; set; }
        public string ThreadName { get; set; }

        public void RunPipeThread()
        {
            try
            {
                SurfaceTD = new SurfaceComms();
                SurfaceTD.setSurfaceDM(SurfaceDM);
                SurfaceTD.PipeName = PipeName;
                SurfaceTD.PipeServerName = PipeServerName;
                // The thread runs GoRecieveThread on the comms object and carries ThreadName as
                // its name.
                SurfaceRxThread = new Thread(SurfaceTD.GoRecieveThread) { Name = ThreadName };
                SurfaceRxThread.Start();

                // The wait happens only when the pipe reports connected: it polls every 100 ms
                // until the receive thread reaches WaitSleepJoin, meaning it is blocked or
                // sleeping.
                if (SurfaceTD.pipeconnected)
                {
                    do
                    {
                        Console.WriteLine("Wait for thread to start {0}", SurfaceRxThread.ThreadState);
                        Thread.Sleep(100);
                    } while (SurfaceRxThread.ThreadState !=  ThreadState.WaitSleepJoin);
                }
            }
            catch (Exception Ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Exception {0}", Ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            // Every 10 s, a receive thread found Stopped triggers disposal of its comms object and
            // a rebuild with the same steps as the startup path.
            while (true)
            {
                if (SurfaceRxThread.ThreadState == ThreadState.Stopped)
                {
                    try
                    {
                        SurfaceTD.Dispose();
                        SurfaceTD = null;
                        SurfaceTD = new SurfaceComms();
                        SurfaceTD.setSurfaceDM(SurfaceDM);
                        SurfaceTD.PipeName = PipeName;
                        SurfaceTD.PipeServerName = PipeServerName;
                        SurfaceRxThread = new Thread(SurfaceTD.GoRecieveThread) { Name = ThreadName };
                        SurfaceRxThread.Start();
                        if (SurfaceTD.pipeconnected)
                        {
                            do
                            {
                                Console.WriteLine("RX {1} Wait for thread to Restart {0}", SurfaceRxThread.ThreadState, SurfaceTD.PipeName);
                                Thread.Sleep(100);
                            } while (SurfaceRxThread.ThreadState != ThreadState.WaitSleepJoin);
                        }
                    }
                    catch (Exception Ex)
                    {
                        Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Exception {0}", Ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    }
                }
                Thread.Sleep(10000);
            }
        }

        public int SendClientMessage(Message message)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();

            // The stream is rewound after serialising so that SendMessage reads the message from
            // its first byte.
            System.IO.MemoryStream m_mem = new System.IO.MemoryStream(); 
            // Sending message to server 
            m_mem.Position = 0; 
            bf.Serialize(m_mem, message); 
            m_mem.Position = 0; 
            int bytes_sent = SurfaceTD.SendMessage(m_mem); 
            // A zero byte count aborts the receive thread, so the loop in RunPipeThread finds it
            // Stopped and rebuilds the connection on a later check.
            if (bytes_sent != 0) 
            {
                return bytes_sent;
            } 
            else 
            { 
                SurfaceRxThread.Abort();

                return 0;
            }
        }
    }
}
