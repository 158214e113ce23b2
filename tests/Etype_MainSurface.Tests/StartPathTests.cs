using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Windows.Threading;
using Galritra.Objects;
using HarmonyLib;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The main surface's start as the launcher runs it (/Name:LeftMasterSurface /Server:local):
    /// the splash, the device as MainWindow.OnMainLoaded makes it, its surface objects
    /// (CreateSurfaceObjects) and, once the engine reports the audio rack, the start-up thread
    /// (GoStartupThread), each to its end. It runs in a domain of its own, whose WindowsBase is
    /// Mono's with the Dispatcher.Invoke(Action) that the start calls throughout and Mono lacks.
    /// There a dispatcher call runs at once on the caller's thread (no thread runs a message loop),
    /// as a Send-priority call on the UI thread does; what stands for the machine is set as a
    /// console gives it (its screens, its system folder, its licence), and the engine at the far
    /// end of the pipe, which does not run here, takes what the surface sends.
    /// </summary>
    public class StartPathTests
    {
        [Fact]
        public void The_start_makes_the_surface_objects_and_runs_the_start_up_thread_to_its_end()
        {
            string folder = Path.Combine(Path.GetTempPath(), "MainSurfaceStart-" + Guid.NewGuid().ToString("N"));
            AppDomain domain = null;
            try
            {
                // the test output (the runner may have shadow-copied this assembly elsewhere)
                string bin = Path.GetDirectoryName(new Uri(typeof(StartPathTests).Assembly.CodeBase).LocalPath);
                Directory.CreateDirectory(folder);
                foreach (string file in Directory.GetFiles(bin))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
                WriteWindowsBase(Path.Combine(folder, "WindowsBase.dll"));
                domain = AppDomain.CreateDomain("Main surface start", null, new AppDomainSetup { ApplicationBase = folder });
                var start = (Start)domain.CreateInstanceFromAndUnwrap(Path.Combine(folder, Path.GetFileName(typeof(Start).Assembly.Location)), typeof(Start).FullName);

                // the projects, whose XAML the test's WPF stand-in reads for each window's resources
                string[] objects = start.Run(Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "..")));

                Assert.True(start.Errors.Length == 0, string.Join(Environment.NewLine, start.Errors));
                Assert.Contains("SingleEq", objects);
                Assert.Contains("GEQ", objects);
                Assert.Contains("InputGainLeft", objects);
                Assert.Contains("Upper Encoder Controller", objects);
                Assert.Contains("Bottom Encoder Controller", objects);
                // GoStartupThread's last lines set up the window-create timer
                Assert.True(start.Finished);
                Assert.Equal(TimeSpan.FromSeconds(5), start.WindowCreateInterval);
            }
            finally
            {
                if (domain != null)
                {
                    AppDomain.Unload(domain);
                }
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Mono's WindowsBase with Dispatcher.Invoke(Action), which calls its
        /// Invoke(DispatcherPriority.Send, Delegate) as .NET's does.
        /// </summary>
        private static void WriteWindowsBase(string path)
        {
            using (AssemblyDefinition windowsBase = AssemblyDefinition.ReadAssembly(typeof(Dispatcher).Assembly.Location))
            {
                TypeDefinition dispatcher = windowsBase.MainModule.GetType(typeof(Dispatcher).FullName);
                MethodDefinition send = dispatcher.Methods.Single(m => m.Name == "Invoke" && m.Parameters.Count == 2
                    && m.Parameters[0].ParameterType.Name == "DispatcherPriority" && m.Parameters[1].ParameterType.Name == "Delegate");
                var invoke = new MethodDefinition("Invoke", Mono.Cecil.MethodAttributes.Public | Mono.Cecil.MethodAttributes.HideBySig, windowsBase.MainModule.TypeSystem.Void);
                invoke.Parameters.Add(new ParameterDefinition("callback", Mono.Cecil.ParameterAttributes.None, windowsBase.MainModule.ImportReference(typeof(Action))));
                ILProcessor il = invoke.Body.GetILProcessor();
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldc_I4, (int)DispatcherPriority.Send);
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Callvirt, send);
                il.Emit(OpCodes.Pop);
                il.Emit(OpCodes.Ret);
                dispatcher.Methods.Add(invoke);
                windowsBase.Write(path);
            }
        }

        /// <summary>
        /// Runs in the start's own domain.
        /// </summary>
        public sealed class Start : MarshalByRefObject
        {
            private readonly List<string> errors = new List<string>();

            public string[] Errors => errors.ToArray();

            public bool Finished { get; private set; }

            public TimeSpan WindowCreateInterval { get; private set; }

            /// <summary>
            /// Dispatcher.Invoke runs the delegate at once, on the caller's thread.
            /// </summary>
            private static bool RunNow(Delegate method, ref object __result)
            {
                try
                {
                    __result = method.DynamicInvoke();
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return false;
            }

            private static bool RunNowWithArgs(Delegate method, object[] args, ref object __result)
            {
                try
                {
                    __result = method.DynamicInvoke(args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return false;
            }

            // Mono has no display here (Windows Forms' Screen cannot load): the monitors, which
            // ScreenData and WindowPositions read, are the console's two 1920 by 1080 screens side
            // by side.
            private static bool ScreenCount(ref int __result)
            {
                __result = 2;
                return false;
            }

            private static bool ScreenX(int screen, ref int __result)
            {
                __result = screen * 1920;
                return false;
            }

            private static bool ScreenY(ref int __result)
            {
                __result = 0;
                return false;
            }

            private static bool ScreenWidth(ref int __result)
            {
                __result = 1920;
                return false;
            }

            private static bool ScreenHeight(ref int __result)
            {
                __result = 1080;
                return false;
            }

            /// <summary>
            /// The audio engine at the far end of the pipe does not run here: it takes what the
            /// surface sends.
            /// </summary>
            private static bool ToEngine(ref int __result)
            {
                __result = 1;
                return false;
            }

            /// <summary>
            /// A dependency property registered without a default reads as its type's default, as
            /// in WPF (Mono's WindowsBase gives null).
            /// </summary>
            private static void TypeDefault(System.Windows.DependencyProperty dp, ref object __result)
            {
                if ((__result == null) && dp.PropertyType.IsValueType)
                {
                    __result = Activator.CreateInstance(dp.PropertyType);
                }
            }

            /// <summary>
            /// Mono's WindowsBase leaves Freezable.OnPropertyChanged unimplemented (it throws): a
            /// freezable's change notifies no one here.
            /// </summary>
            private static bool NoFreezableNotice()
            {
                return false;
            }

            private static void AsOnTheConsole()
            {
                var harmony = new Harmony("StartPathTests");
                harmony.Patch(typeof(System.Windows.Freezable).GetMethod("OnPropertyChanged", BindingFlags.NonPublic | BindingFlags.Instance),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(NoFreezableNotice), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(Galritra.SurfaceClient).GetMethod(nameof(Galritra.SurfaceClient.SendClientMessage)),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(ToEngine), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(Environment).GetMethod("UnixGetFolderPath", BindingFlags.NonPublic | BindingFlags.Static),
                    new HarmonyMethod(typeof(CalibrationFileTests).GetMethod(nameof(CalibrationFileTests.WindowsSystemFolder), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(System.Windows.DependencyObject).GetMethod(nameof(System.Windows.DependencyObject.GetValue)),
                    postfix: new HarmonyMethod(typeof(Start).GetMethod(nameof(TypeDefault), BindingFlags.NonPublic | BindingFlags.Static)));
                foreach (var screens in new[] { Tuple.Create("Count", nameof(ScreenCount)), Tuple.Create("X", nameof(ScreenX)), Tuple.Create("Y", nameof(ScreenY)),
                    Tuple.Create("W", nameof(ScreenWidth)), Tuple.Create("H", nameof(ScreenHeight)) })
                {
                    harmony.Patch(typeof(SharedResources.ScreenData).GetMethod(screens.Item1),
                        new HarmonyMethod(typeof(Start).GetMethod(screens.Item2, BindingFlags.NonPublic | BindingFlags.Static)));
                }
                harmony.Patch(typeof(SharedResources.WindowPositions).GetProperty(nameof(SharedResources.WindowPositions.NumberofMonitors)).GetGetMethod(),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(ScreenCount), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(Dispatcher).GetMethod(nameof(Dispatcher.Invoke), new[] { typeof(DispatcherPriority), typeof(Delegate) }),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(RunNow), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(Dispatcher).GetMethod(nameof(Dispatcher.Invoke), new[] { typeof(Delegate), typeof(object[]) }),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(RunNowWithArgs), BindingFlags.NonPublic | BindingFlags.Static)));
            }

            /// <summary>
            /// What BaseObject.GetConsoleSize sets for the licence of a CDC8 with 128 channels, 48
            /// buses and the LRC mix (no licence is in this machine's registry, so the start's own
            /// calls leave these as they are), its output lookup tables included.
            /// </summary>
            private static void Licensed()
            {
                BaseObject.CDC_Consoletype = BaseObject.eCDC_ConsoleType.Console_Type_CDC8;
                BaseObject.ConsoletypeShortString = "CDC8";
                BaseObject.MaxInputChannels = 128;
                BaseObject.MaxMixChannels = 3;
                BaseObject.GlobalBusOffset = 0;
                BaseObject.MaxListenChannels = 5;
                BaseObject.NumberOfExtraSlots = 5;
                BaseObject.MaxOutputChannels = 48;
                BaseObject.MaxFpgaBuss = 48;
                BaseObject.MonitorOffsett = 8;
                BaseObject.OutputControlLookup = new ushort[255];
                BaseObject.RevOutputControlLookup = new ushort[255];
                for (ushort slot = 0, index = 0; slot < 255; index++)
                {
                    BaseObject.OutputControlLookup[slot++] = index;
                    if (slot == BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)
                    {
                        index += 25;
                    }
                }
                for (ushort i = 0; i < 255; i++)
                {
                    BaseObject.RevOutputControlLookup[i] = (ushort)Array.IndexOf(BaseObject.OutputControlLookup, i);
                }
            }

            public string[] Run(string projects)
            {
                AppDomain.CurrentDomain.SetData("XamlSourceRoot", projects);
                var log = new CalibrationFileTests.LogListener();
                Trace.Listeners.Add(log);
                MainSurfaceDm dm = null;
                try
                {
                    AsOnTheConsole();
                    Licensed();
                    App.CommandLineArgs = new Hashtable { ["/Name"] = "LeftMasterSurface", ["/Server"] = "local" };
                    MainWindow.SplashScreen = new Splash();

                    // MainWindow.OnMainLoaded, its window aside
                    var window = (MainWindow)FormatterServices.GetUninitializedObject(typeof(MainWindow));
                    window.ProcessParameters = MainWindow.SplashScreen.ProcessParameters;
                    dm = MainWindow.LargeScreenSurface = new MainSurfaceDm(null) { MyMainWindows = window };
                    dm.InitDm();
                    // the debug window (OnMainLoaded gives it a thread of its own)
                    MainWindow.MyDebugWindow = new DebugWindow();
                    dm.MyDebugWindows = MainWindow.MyDebugWindow;
                    MainWindow.MyDebugWindow.Show();
                    dm.DeviceServerID = window.ProcessParameters.DeviceServerID;
                    typeof(MainWindow).GetMethod("StartSurfaceClient", BindingFlags.NonPublic | BindingFlags.Static)
                        .Invoke(null, new object[] { window.ProcessParameters.IpProcessName, window.ProcessParameters.IpServerName, dm });
                    MainWindow.MultiChannelWindow = new MultiChannelView(dm) { Height = 1080, Width = 1920 };
                    dm.MyMultiChannelWindow = MainWindow.MultiChannelWindow;
                    dm.addExtraGUI_Opbjects();
                    dm.CreateSurfaceObjects();

                    // The engine reports its audio rack: AudioRackRunnin runs the start-up thread,
                    // here on this thread, so that what it throws reaches the test.
                    dm.GoStartupThread();
                    Finished = true;
                    WindowCreateInterval = dm.WindowCreateTimer.Interval;
                }
                catch (Exception e)
                {
                    errors.Add(e.ToString());
                }
                finally
                {
                    Trace.Listeners.Remove(log);
                }
                // no fader calibration file is on this machine (the master faders log its absence);
                // every link the start makes finds the SV it names
                errors.AddRange(log.Entries.Where(e => (e.Contains("Exception") && !e.Contains("FaderCal_")) || e.Contains("can't subscribe")));
                return dm == null ? new string[0] : dm.ObjectNameMap.Keys.ToArray();
            }
        }
    }
}
