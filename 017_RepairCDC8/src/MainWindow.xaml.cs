using System;
using System.IO;
using Microsoft.Win32;
using System.Reflection;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using CDC_Globals;
		
namespace RepairCDC8
{
    public partial class MainWindow : Window
    {
        private readonly string DriveLetter;  //store the DriveLetter of the USB Drive
        private string SimpleDriveLetter;
       
        private const string LauncherProgramDestinationPath = "C:\\Launcher";  //store Launcher Destination Path

        private const string ProgramDestinationPath = "C:\\CDC8-TEMP";  //store Main Program Destination Path

        private const string ProgramCDC8Path = "C:\\CDC8"; //store Main Program Path
        private const string DsPDestinationPath = "C:\\CDC8-TEMP\\DspData";  //store DSP Destination Path
        private const string FirmwareDestinationPath = "C:\\CDC8-TEMP\\Firmware";   //store Firmware Destination Path
        
        private const string AppdataDir = @"\Galritra_Holdings_LTD"; //Directory created in Application Data folder 
        private const string UserSetingsDir = @"C:\GalritraUserSettings"; //Directory created in Application Data folder 
        

        /// <summary>
        /// This touches the TextBox, so it must run on the UI thread. Worker code reaches it only
        /// through Dispatcher.BeginInvoke.
        /// </summary>
        public void LoaderUpdateTextWindow(string st)  // this used to update the status window
        
        {
            StatusTextBox.AppendText(st); 
                                          
			StatusTextBox.ScrollToEnd();  // scroll the text box to end
            StatusTextBox.UpdateLayout(); // this makes sure this line is happen straith away

        }
        



        private string LauncherDebugSourceProgram = "Launcher";    // store the Launcher to Directory path

        private string DebugSourceProgram = "debug";

        private string ReleaseSourceProgram = "release";

        private string DspSource = "DspData";

        private string FirmwareSource = "Firmware";



        
        /// <summary>
        /// This matches LoaderUpdateTextWindow so the method can be handed to
        /// Dispatcher.BeginInvoke with one string argument.
        /// </summary>
        public delegate void LoaderUpdateProgressStatus(string s); //declare a delegate


        public MainWindow() // main that calls initiliserection function
        {
            InitializeComponent();
			
        }
     
		
		
		
        private void RunRepair_Click(object sender, RoutedEventArgs e) // fucntion that is executed when the Run Repair button is clicked
        {
            // The repair runs on a separate thread so the window stays responsive. That thread
            // must not touch StatusTextBox directly, so every status line goes through
            // Dispatcher.BeginInvoke.
            Thread update = new Thread(() => ProcessRepair());// create thread
		    // This is queued on the dispatcher before the thread starts, so it appears ahead of
		    // the thread's own "Starting Repair" message.
		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "launching Repair\n"); //call delegate
		    update.Start(); // start thread

        }
		


        private void ProcessRepair() // fucntion that is executed when a Button is pressed

        {

		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Starting Repair\n"); //call delegate

            string Drive_Letter = Assembly.GetExecutingAssembly().Location; // get current USB drive letter
            Console.WriteLine("Drive letter {0}", Drive_Letter);
            // GetPathRoot returns the root with its trailing backslash (e.g. "E:\" for
            // "E:\Tools\RepairCDC8.exe"), so later code appends "clean.bat" and "Launcher" to it
            // directly.
            string d = Path.GetPathRoot(Drive_Letter);
            Console.WriteLine("Drive letter {0}", d);

            // The order matters: the programs are killed first so they no longer hold files open,
            // which would otherwise make the Directory.Delete calls throw IOException.
            // Clean_Program deletes C:\Launcher, so CopyLauncher has to come last to put it back.
            Kill_All_processes(); // Kill all running processes
            CleanPowerDownSpanshot();
            Clean_Program(); // Remove all old Programs
            DeleteRegistryKeys();
            Clear_FailSafe(d); // reset PC configuration
            CopyLauncher(d);

		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Ending Repair\n"); //call delegate

        }

        private void CopyLauncher(string Path)
        {

		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Coping Launcher\n"); //call delegate
            string LauncherSource = Path + LauncherDebugSourceProgram; //create Launcher Source Path
            if (!Directory.Exists(LauncherSource))
            {
                Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("ERROR Can't Find {0}\n", LauncherSource)); //call delegate
                return;
            }


            Directory.CreateDirectory(LauncherProgramDestinationPath); //create destination path on PC 

            // The Launcher folder on the drive was checked above, so GetDirectories can read it.
            foreach (string dirPath in Directory.GetDirectories(LauncherSource, "*", SearchOption.AllDirectories)) //Now Create all of the directories
            {
                // The source prefix is swapped for the destination, e.g. "E:\Launcher\sub" becomes
                // "C:\Launcher\sub". Replace changes every occurrence of the prefix, not only the
                // leading one.
                Directory.CreateDirectory(dirPath.Replace(LauncherSource, LauncherProgramDestinationPath));
            }
            //Copy all the files & Replaces any files with the same name

            foreach (string newPath in Directory.GetFiles(LauncherSource, "*.*", SearchOption.AllDirectories)) // copy all files from source to destenation
            {

			    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Copying Files {0} to {1}\n", newPath, newPath.Replace(LauncherSource, LauncherProgramDestinationPath))); //call delegate

                // Attributes are cleared on the source file. If that fails, the file is skipped
                // without a message, and a file that is copied overwrites any existing one.
                if (RemoveReadOnly(newPath)) // remove any read olny attributes
                    File.Copy(newPath, newPath.Replace(LauncherSource, LauncherProgramDestinationPath), true);

            }
        }



        /// <summary>
        /// Returns true when the file had nothing to clear or was cleared, and false on any
        /// exception.
        /// </summary>
        private bool RemoveReadOnly(string filePath)  //remove any read olny attributes
        {
            try
            {

                bool isReadonly = (File.GetAttributes(filePath) &
                                  FileAttributes.ReadOnly) == FileAttributes.ReadOnly; //if it has readonly or archive swicth it off
                bool isArchive = (File.GetAttributes(filePath) & FileAttributes.Archive) == FileAttributes.Archive;
                
                if ( isArchive |isReadonly)

                {
                    // Only ReadOnly and Archive are masked out; all other attributes are kept.
                    File.SetAttributes(filePath, File.GetAttributes(filePath) & ~(FileAttributes.ReadOnly | FileAttributes.Archive));
                    Console.WriteLine("Archive or read only Attributes removed from " + filePath);
                }
                return (true);
            }
            catch (Exception)
            {
                Console.WriteLine("RemoveReadOnly Method error");
                return (false);
            }

        }


        private void DeleteRegistryKeys() //remove log info from registry 
        {
		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Deleting Registry Keys\n"); //call delegate

            try
            {
                // The key is opened only to test that it exists, because DeleteSubKeyTree throws
                // when the subkey is missing.
                RegistryKey ckey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, false);
                if (ckey != null)
                {
                    var rkey = Registry.CurrentUser;
                    rkey.DeleteSubKeyTree(CDC_Strings.STR_CDC_InfoKey);

                }

            }
            catch (Exception ex)
            {
                // The exception text is written without a trailing newline, so the next status
                // line follows on the same line.
                Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ex.ToString()); //call delegate

            }

        }



        private void Kill_All_processes() // function that kills the Etype prossess on the PC
        {
		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Getting Process List\n"); //call delegate

            // This is a snapshot, so a process that starts after this call is not seen here.
            Process[] processlist = Process.GetProcesses(); // get a lost of all the running pros on the PC
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), "Killing Process\n"); //call delegate

            
            foreach (Process theprocess in processlist)
            {
                try
                {
                // ProcessName has no ".exe" extension. Both sides are lowercased so the match
                // ignores case.
                if (theprocess.ProcessName.ToLower() == "Etype_MainSurface".ToLower()) // testfor etype
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();// kill it
                    // This is a fixed two-second wait per killed process rather than a wait for
                    // exit. Kill throws if the process has already exited or access is denied, and
                    // the catch below reports it and moves on to the next process.
                    System.Threading.Thread.Sleep(2000); // wait for process to die

                }
                if (theprocess.ProcessName.ToLower() == "Etype_AudioRack".ToLower()) //etype
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();// etype
                    System.Threading.Thread.Sleep(2000);

                }
                if (theprocess.ProcessName.ToLower() == "ConsoleLauncher".ToLower()) // Launcher
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();//  Launcher
                    System.Threading.Thread.Sleep(2000);

                }
                if (theprocess.ProcessName.ToLower() == "Etype_AutoSurface".ToLower()) //etype
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();// kill it
                    System.Threading.Thread.Sleep(2000);

                }
                if (theprocess.ProcessName.ToLower() == "Etype_centresurface".ToLower()) //etype
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();// kill it
                    System.Threading.Thread.Sleep(2000);

                }
                if (theprocess.ProcessName.ToLower() == "Etype_SamSurface".ToLower()) //etype
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing [{0}]\n", theprocess.ProcessName.ToLower())); //call delegate
                    theprocess.Kill();// kill it
                    System.Threading.Thread.Sleep(2000);

                }
                }
                catch (Exception ex)
                {
                    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("{0}\n", ex.Message)); //call delegate
                }

            }

        }


        /// <summary>
        /// The parameter hides the DriveLetter field, and it must end in a backslash, as
        /// Path.GetPathRoot gives.
        /// </summary>
        private void Clear_FailSafe(string DriveLetter) // clean up the mess my launcher makes
        {
		    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Starting Running lodctr /R\n")); //call delegate
            ProcessStartInfo processStartInfo = new ProcessStartInfo(); // fetup batof file run
            try
            {
                // With d = "E:\" this gives "E:\clean.bat".
                string processPath = DriveLetter + "clean.bat";

                if (File.Exists(processPath))
                {
                    {
                        processStartInfo.FileName = processPath;
                        // A .bat file is not an executable image, so it has to be started through
                        // the shell.
                        processStartInfo.UseShellExecute = true;
                        // The batch file is not waited on. The five-second sleep is the only delay
                        // before CopyLauncher starts.
                        Process.Start(processStartInfo); // Run Batch
                        System.Threading.Thread.Sleep(5000);
                    }
                }
                else
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("ERROR Can't Find {0}\n",processPath)); //call delegate
                }
            }
            catch (Exception pro)
            {
			    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("{0}", pro)); //call delegate
            }



        }

		
		
		private void CleanPowerDownSpanshot()
		{
		    try
            {
                // With a profile of C:\Users\Name this becomes C:\Users\Name\Documents\Galritra.
                string PowerDownDir = System.IO.Path.Combine(System.Environment.ExpandEnvironmentVariables("%userprofile%"), "Documents");

                PowerDownDir += @"\Galritra";
                Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", PowerDownDir)); //call delegate



                // Checking first avoids DirectoryNotFoundException. Only IOException is caught
                // inside, and the outer catch handles the rest.
                if (Directory.Exists(PowerDownDir)) //I prefer to catch the exception that is thrown
                {
                    try
                    {
                        Directory.Delete(PowerDownDir, true);
                    }
                    catch (System.IO.IOException ioe)
                    {
					    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                    }
                }
            }
            catch (Exception e)
            {
			    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), e.ToString()); //call delegate
                Console.WriteLine(e);
            }

		}
        private void Clean_Program()//remove any old main programms from hard drive
        {
            string dir = "";
            // Combine with a single element just returns that path. AppdataDir starts with a
            // backslash so it can be appended directly.
            string fullPath = System.IO.Path.Combine(new string[] {
            System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData)});

            fullPath += AppdataDir;
         Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", fullPath)); //call delegate
            dir = fullPath;
            // Any exception from Delete is caught and reported, so Clean_Program goes on to the
            // next folder.
            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }
           

            // This is the Galritra folder under My Documents, and it is deleted again further down.
            fullPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Galritra");
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", fullPath)); //call delegate

            dir = fullPath;
            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }


            dir = UserSetingsDir;
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate


            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }


            dir = @"C:\Galritra";
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate

            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }

            dir = ProgramDestinationPath;
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate

            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }




            dir = ProgramCDC8Path;
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate

            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }


            dir = "C:\\DspData";
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate

            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }


            // This is the same folder deleted above. If it is already gone, Exists is false and
            // nothing happens.
            dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Galritra");
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate
            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
				    Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }





            // ConsoleLauncher is killed again just before C:\Launcher is deleted so its files are
            // not held open. Unlike Kill_All_processes, there is no wait after Kill here.
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Killing ConsoleLauncher \n")); //call delegate

            Process[] processlist = Process.GetProcesses(); // get a lost of all the running pros on the PC

            foreach (Process theprocess in processlist)
            {
                if (theprocess.ProcessName.ToLower() == "ConsoleLauncher".ToLower()) // Launcher
                {
                    Console.WriteLine("Killing [{0}]", theprocess.ProcessName.ToLower());
                    try
                    {
                        theprocess.Kill();//  Launcher
                    }
                    catch (Exception ex)
                    {
                        Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("{0}\n", ex.Message)); //call delegate
                    }

                }

            }


            dir = LauncherProgramDestinationPath;
            Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), String.Format("Delete [{0}]\n", dir)); //call delegate
            if (Directory.Exists(dir)) //I prefer to catch the exception that is thrown
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch (Exception ioe)
                {
					Dispatcher.BeginInvoke(new LoaderUpdateProgressStatus(LoaderUpdateTextWindow), ioe.ToString()); //call delegate

                }
            }
 
        }

        private void Exit_Click(object sender, RoutedEventArgs e) //Exit Button Function
        {
             // Exit ends the whole process immediately, even if the repair thread is still
             // deleting or copying.
             Environment.Exit(0);
        }

    }
}
