/*
 * Starts the console's separate executables for one master or sidecar setup and reports each stage
 * as status text in the window. Every launcher posts messages through the dispatcher and disposes
 * the window's USB update fields. It then calls Process.Start with a path made from the system
 * drive root plus a path field, and keeps each handle in a shared field such as AudioProcess or
 * LeftSurfaceProcess. Master launchers start audio, then surfaces in a fixed order, and stop at
 * the first failure without stopping what already runs. Sidecar launchers skip audio and start one
 * slave surface aimed at the lowercased CDC_ServerName.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Threading;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Tftp.Net;


namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts, in order, the audio process, the left surface, the right surface when the
        /// console type is CDC6 or CDC5, the centre surface and the auto surface. Each stage runs
        /// only if every earlier Process.Start returned without throwing. Progress is reported only
        /// through status text, not a return value, so a caller cannot tell from the call itself
        /// how far it got.
        /// </summary>
        private void Launch_Master_CDC6_16()
         {
           
            // BeginInvoke queues UpdateTextStatus on the window's dispatcher and returns at once,
            // so these lines are shown later, in the order they were posted, while this method
            // keeps starting processes.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC6 Master Single PC\n");

            // Nothing in this method waits on the DSP; this message only comes before the audio
            // start.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for DSP to Boot\n");

            // Only the root of the system directory is used. With a system directory of
            // C:\Windows\system32, di.Root.Name is "C:\", and each path field below is appended to
            // it, so those fields are expected to be relative to the drive root.
            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);

            // backplainupdate is disposed before the audio process starts, while the other USB
            // update fields are disposed only after the audio start succeeds; if the audio start
            // throws, those others stay undisposed.
            backplainupdate.Dispose();


            // Start up Audio
            try
            {
                string loc = di.Root.Name + AudioProcessPath;
                Logger.Write(string.Format("Starting New CDC6 Audio Process"), "General");
                // Process.Start returns as soon as the process is created and does not wait for
                // audio to be ready, so the surface stages follow immediately. /NumDSP:16 is the
                // only argument passed.
                AudioProcess = System.Diagnostics.Process.Start(loc, "/NumDSP:16");
            }

            catch (Exception f)
            {
                // Any exception from building the path or starting the process lands here, for
                // example when no file exists at loc. The full exception is logged under the
                // General category, the user is told to reload, and the method returns, so no
                // surface process is started.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "********Can't Start Audio Process*********\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }



            // Close all Unused Usb Connections

            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();


            // Posted only after audio started and every update field was disposed. The Dispose
            // calls sit outside any try, so an exception from one of them leaves this method
            // before any surface starts.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Audio Started\n");
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Left Surface\n");

            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");

                // The left surface gets CDC_ServerName as given: a server name of CONSOLE1
                // produces "/Name:LeftMasterSurface /Server:CONSOLE1 /ScreenNumber:1". A null
                // CDC_ServerName is treated as empty by the concatenation, giving "/Server:
                // /ScreenNumber:1".
                string Name = "/Name:LeftMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:1";

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                // A failure here leaves the audio process running; the method returns without
                // stopping it, and AudioProcess still holds its handle.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start LeftSurface Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }  

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Surface Started\n");
            // The status already says it is waiting for the centre surface, but on CDC6 and CDC5
            // consoles the right surface is started first.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Centre Surface\n");


            // Start up Rightsurface if CDC6 or CDC5
            if ((BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC6) || (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5))
            {

                // Reached only when BaseObject.CDC_Consoletype is CDC6 or CDC5; for any other
                // console type the right surface is skipped and the method goes straight on to the
                // centre surface.
                try
                {
                    string loc = di.Root.Name + MainSurfaceProcessPath;
                    Logger.Write(string.Format("Starting New Right Surface Process"), "General");

                    // Same executable and server as the left surface, but named RightMasterSurface
                    // and placed on screen 3, leaving screen 2 for the centre surface.
                    string Name = "/Name:RightMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:3";

                    RightSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
                }
                catch (Exception f)
                {
                    Logger.Write(f.ToString(), "General");
                    Logger.Write(string.Format("Press any key to exit"), "General");
                    Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start RightSurface Process*******\n");
                    Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                    return;
                }
            }

            // Start up Centre Surface
            try
            {
                string loc = di.Root.Name + CentreSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Centre Surface Process"), "General");
                // The centre surface always connects to "local" rather than CDC_ServerName, uses
                // its own executable path, and is placed on screen 2.
                CentreSurfaceProcess = System.Diagnostics.Process.Start(loc, "/Name:CentreMasterSurface /Server:local /ScreenNumber:2");
                // CheckSurfaceTimer starts only if the centre Process.Start did not throw, and
                // before the auto surface is launched, so the timer keeps running even if the auto
                // surface start fails afterwards.
                CheckSurfaceTimer.Start();
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Centre Surface*****\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            // Posted before the auto surface start; no separate line reports that the right
            // surface started.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Centre Surface Started\n");
           

            // Start up Autosurface
            try
            {
                string loc = di.Root.Name + AutoSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Auto Surface Process"), "General");
                // The auto surface gets no /Name switch, connects to the local server and shares
                // screen 1 with the left surface.
                AutoSurfaceProcess = System.Diagnostics.Process.Start(loc, "/Server:local /ScreenNumber:1");
            }
            catch (Exception f)
            {
                // A failure here still leaves audio, left, right (if it was started) and centre
                // processes running with the surface timer active; only the final status line is
                // skipped.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Auto Surface*****\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Auto Surface Started\n");

        }

        /// <summary>
        /// Same sequence as the CDC6 launcher but with no right surface step at all, whatever
        /// BaseObject.CDC_Consoletype holds: audio, left, centre, then auto surface.
        /// </summary>
        private void Launch_Master_CDC8_16()
        {

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC8 Master Single PC\n");

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for DSP to Boot\n");

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);

            // As in the CDC6 launcher, backplainupdate is the only update field disposed before
            // the audio start; the others are disposed only if that start succeeds.
            backplainupdate.Dispose();


            // Start up Audio
            try
            {
                string loc = di.Root.Name + AudioProcessPath;
                Logger.Write(string.Format("Starting New Audio Process"), "General");
                // Only the log text differs from the CDC6 audio start; the executable path and the
                // /NumDSP:16 argument are the same.
                AudioProcess = System.Diagnostics.Process.Start(loc, "/NumDSP:16");
            }

            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "********Can't Start Audio Process*********\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            // Close all Unused Usb Connections

            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Audio Started\n");
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Left Surface\n");

            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");

                string Name = "/Name:LeftMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:1";

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start LeftSurface Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }


            // The left surface handle is now in LeftSurfaceProcess; if the centre start below
            // fails, this process and the audio process stay running.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Surface Started\n");
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Centre Surface\n");

            // Start up Centre Surface
            try
            {
                string loc = di.Root.Name + CentreSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Centre Surface Process"), "General");
                CentreSurfaceProcess = System.Diagnostics.Process.Start(loc, "/Name:CentreMasterSurface /Server:local /ScreenNumber:2");
                // Started inside the try, so the timer runs only when the centre surface process
                // was created.
                CheckSurfaceTimer.Start();
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Centre Surface*****\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Centre Surface Started\n");


            // Start up Autosurface
            try
            {
                string loc = di.Root.Name + AutoSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Auto Surface Process"), "General");
             
                AutoSurfaceProcess = System.Diagnostics.Process.Start(loc, "/Server:local /ScreenNumber:1");


                
            }
            catch (Exception f)
            {
                // Returning here skips only the final status line; the timer and every earlier
                // process keep running.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Auto Surface*****\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Auto Surface Started\n");

        }


        /// <summary>
        /// Starts a single slave surface for a sidecar PC and no audio process. Every USB update
        /// field, backplainupdate included, is disposed first, and the surface is told to connect
        /// to CDC_ServerName in lower case.
        /// </summary>
        private void Launch_Master_CDC8_16_Sidecar_A()
        {


            // Load Master Sidecar with Left Slave Surface

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC8 Sidecar\n");

            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);


            // Close all Usb Connections
            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            // Here backplainupdate is disposed within the group rather than first; nothing is
            // started until all the update fields have been disposed.
            backplainupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();


            // No error handling surrounds the Dispose calls, so an exception from any of them
            // leaves this method before this message is posted.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Sidecar Surface\n");


            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");

                string Name = "/Name:LeftSlaveSurface /PC:2 /ScreenNumber:1 /Server:" ;

                // ToLower uses the current culture; a server name of MIXER-A becomes mixer-a,
                // giving "/Name:LeftSlaveSurface /PC:2 /ScreenNumber:1 /Server:mixer-a". A null
                // CDC_ServerName throws NullReferenceException here, inside the try, so it is
                // reported as a failed sidecar start.
                Name += CDC_ServerName.ToLower();

                // The slave surface handle goes into LeftSurfaceProcess, the same field the master
                // launchers use for the left master surface.
                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                // On failure this method has started nothing else, so the only lasting effect is
                // that the USB update fields are already disposed.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start Sidecar Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Sidecar Started\n");
     
        }

        /// <summary>
        /// Same steps as the CDC8 sidecar A launcher, but the argument string for the left slave
        /// surface carries no /PC switch.
        /// </summary>
        private void Launch_Master_CDC6_Sidecar_A()
        {


            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC6 Sidecar A\n");


            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);


            // Close all Usb Connections

            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            backplainupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();

    
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Sidecar Surface\n");



            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");

                // With a server name of MIXER-A the full argument becomes "/Name:LeftSlaveSurface
                // /ScreenNumber:1 /Server:mixer-a".
                string Name = "/Name:LeftSlaveSurface /ScreenNumber:1 /Server:";
                Name += CDC_ServerName.ToLower();

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start Sidecar Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Sidecar Started\n");

        }

        /// <summary>
        /// Starts the right slave surface for a sidecar PC with /PC:2 and keeps its handle in
        /// RightSurfaceProcess; disposal and error handling match the sidecar A launchers.
        /// </summary>
        private void Launch_Master_CDC6_Sidecar_B()
        {

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC6 Sidecar B\n");


            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);


            // Close all Usb Connections

            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            backplainupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();


            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Sidecar Surface\n");



            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Right Surface Process"), "General");

                string Name = "/Name:RightSlaveSurface /PC:2 /ScreenNumber:1 /Server:";
                Name += CDC_ServerName.ToLower();

                RightSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start Sidecar Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Sidecar Started\n");

        }



        /// <summary>
        /// Posts a single-PC loading message but starts only one process: it disposes every USB
        /// update field, beginning with backplainupdate, then launches a left slave surface and
        /// stores it in LeftSurfaceProcess.
        /// </summary>
        private void Launch_Master_CDC5_Sidecar_A()
        {

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC5 Master Single PC\n");


            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);


            // Close all Usb Connections

            backplainupdate.Dispose();



            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();
            // Posted right after the last Dispose; if any Dispose throws, the exception leaves the
            // method uncaught and this message never appears.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Surface\n");



            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Surface Process"), "General");

                string Name = "/Name:LeftSlaveSurface /PC:2 /ScreenNumber:1 //Server:";
                // The lowercased server name is appended directly after the fixed prefix above,
                // with no separator added.
                Name += CDC_ServerName.ToLower();

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start LeftSurface Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Surface Started\n");

        }

        /// <summary>
        /// Same as the CDC5 sidecar A launcher except the slave surface is named RightSlaveSurface;
        /// its handle is still stored in LeftSurfaceProcess.
        /// </summary>
        private void Launch_Master_CDC5_Sidecar_B()
        {

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC5 Master Single PC\n");


            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);


            // Close all Usb Connections

            backplainupdate.Dispose();



            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Surface\n");



            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Surface Process"), "General");

                string Name = "/Name:RightSlaveSurface /PC:2 /ScreenNumber:1 //Server:";
                Name += CDC_ServerName.ToLower();

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                // Any failure, including a null CDC_ServerName reaching ToLower, is logged and
                // reported, and the method returns with the USB update fields already disposed.
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start LeftSurface Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Surface Started\n");

        }

        /// <summary>
        /// Starts the right slave surface for a CDC8 sidecar with the same disposal order and error
        /// handling as the CDC8 sidecar A launcher; the handle is kept in LeftSurfaceProcess.
        /// </summary>
        private void Launch_Master_CDC8_16_Sidecar_B()
        {


            // Load Master Sidecar with Right Slave Surface

            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC8 Sidecar\n");

            // Update Path String

            DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);





            // Close all Usb Connections
            FaderUpdate.Dispose();

            encoderupdate.Dispose();

            masterupdate.Dispose();

            RightFaderUpdate.Dispose();

            RLeftFaderUpdate.Dispose();

            RRightFaderUpdate.Dispose();

            Rencoderupdate.Dispose();

            backplainupdate.Dispose();

            PwrSwUpdate.Dispose();

            WavesIOUpdate.Dispose();

            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();

            RightUserDefUpdate.Dispose();


            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Sidecar Surface\n");



            // Start up Mastersurface
            try
            {
                string loc = di.Root.Name + MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");

                // The prefix matches the CDC5 sidecar B launcher exactly; only the log and status
                // texts differ between the two.
                string Name = "/Name:RightSlaveSurface /PC:2 /ScreenNumber:1 //Server:";
                Name += CDC_ServerName.ToLower();

                LeftSurfaceProcess = System.Diagnostics.Process.Start(loc, Name);
            }
            catch (Exception f)
            {
                Logger.Write(f.ToString(), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start Sidecar Process*******\n");
                Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            // Posted only when Process.Start returned, which means the process was created, not
            // that the surface has finished starting.
            Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Sidecar Started\n");

        }
    }

}
