using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Galritra;
using Galritra.Messages;
using HarmonyLib;
using LorroFen.Properties;
using AudioDeviceStatus = Galritra.Globals.AudioDeviceStatus;
using CentreSurfaceDeviceIDs = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

namespace Etype_CentreSurface.Tests
{
    /// <summary>
    /// The centre's start as the program runs it: the engine's audio-rack reply reaches the device,
    /// whose AudioRackRunnin starts the start thread; it links the surface, runs
    /// AutomationCtrlObj.AudioRackRunning and waits for the engine's rack status (113) and
    /// automation data ready (381), which the engine sends once the links are made. It runs once a
    /// test process (the device is the program's single instance). What Mono lacks stands in while
    /// a Harness is open (Lib.Harmony):
    /// - the pipe to the engine (SurfaceClient.SendClientMessage), which takes every message;
    /// - the dispatcher: Mono's WindowsBase has no Invoke(Action), so a method calling it can't be
    ///   compiled: the centre's methods that do and that these tests reach run as copies whose
    ///   Invoke calls go to Inline; BeginInvoke(Delegate, ...), which Mono does not implement,
    ///   runs at once too. The work runs on the calling thread; where it fails because Mono has
    ///   no WPF (the windows it builds), the caller goes on;
    /// - the system folder, which Mono leaves empty, reads as Windows gives it; the console folders
    ///   (the ParentDirLocation setting) are beside the test assembly, made anew each run.
    /// </summary>
    internal static class CentreStart
    {
        public static readonly List<string> Log = new List<string>();
        public static bool Finished;

        private static CentreSurfaceDm started;
        private static readonly object StartLock = new object();
        private static Dictionary<MethodBase, MethodInfo> copies;

        /// <summary>
        /// The device after its start thread has ended.
        /// </summary>
        public static CentreSurfaceDm Started()
        {
            lock (StartLock)
            {
                if (started == null)
                {
                    started = Run();
                }
                return started;
            }
        }

        private static CentreSurfaceDm Run()
        {
            CentreSurfaceDm dm = CentreSurfaceDmTests.Device();
            // A console's first start: the default settings (each read once, so that Mono's
            // settings provider writes them all back on Save), and no projects yet.
            Settings.Default.Reset();
            foreach (SettingsProperty property in Settings.Default.Properties)
            {
                object unused = Settings.Default[property.Name];
            }
            string console = Path.Combine(Path.GetDirectoryName(new Uri(typeof(CentreStart).Assembly.CodeBase).LocalPath), "CentreConsole");
            if (Directory.Exists(console))
            {
                Directory.Delete(console, true);
            }
            Settings.Default.ParentDirLocation = console;
            Settings.Default.PerformanceCounterCheck = false;
            dm.ClientServer = new SurfaceClient { SurfaceDM = dm };
            // The number pad display as far as the start reads it, its text box included (its constructor
            // builds its window).
            object pad = FormatterServices.GetUninitializedObject(typeof(NumberPadDisplay));
            typeof(NumberPadDisplay).GetField("NumberPadText", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pad, new System.Windows.Controls.TextBox());
            typeof(NumberPadDisplay).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, pad);
            using (new Harness())
            {
                // The engine names the audio rack: the device starts.
                dm.EntryPointMessage(new AudioObjectAckMsg { DestHandle = dm.Handle, ObjectName = Globals.STR_AudioRackName, ObjectHandle = 1 });
                Thread start = (Thread)typeof(CentreSurfaceDm).GetField("startupThread", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dm);

                // Once the links are made the engine reports the rack ready and the automation data.
                var watch = Stopwatch.StartNew();
                while (dm.GetSwitchValue(CentreSurfaceDeviceIDs.AudioRuningCountSV) != 1 && start.IsAlive && watch.Elapsed < TimeSpan.FromMinutes(2))
                {
                    Thread.Sleep(50);
                }
                dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, (CentreSurfaceDeviceIDs)113, (byte)AudioDeviceStatus.Ready));
                dm.EntryPointMessage(CentreSurfaceDmTests.EngineSwitchData(dm, (CentreSurfaceDeviceIDs)381, 1));
                Finished = start.Join(TimeSpan.FromMinutes(2));
                // The default snapshot the start saves at its end, on a task of its own.
                ((Task)typeof(CentreSurfaceDm).Assembly.GetType("Etype_CentreSurface.AutoSnapshots").GetField("_snapShotTask", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))?.Wait(TimeSpan.FromMinutes(2));
            }
            return dm;
        }

        /// <summary>
        /// The stand-ins, from its making until it is disposed.
        /// </summary>
        public sealed class Harness : IDisposable
        {
            private readonly Harmony harmony = new Harmony("CentreStart");
            private readonly LogListener log = new LogListener();

            public Harness()
            {
                harmony.Patch(typeof(Module).Assembly.GetType("System.Reflection.RuntimeModule").GetMethod("ResolveMethod", new[] { typeof(int), typeof(Type[]), typeof(Type[]) }),
                    finalizer: Own(nameof(MissingInvoke)));
                copies = new[] { "GoStartupThread", "CreateNumberPadDisplay", "InitialiseExtraSurfaceObjects", "ProjectActivate", "ShowActivate" }.ToDictionary(
                    name => (MethodBase)typeof(CentreSurfaceDm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance), name => typeof(CentreStart).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static));
                foreach (KeyValuePair<MethodBase, MethodInfo> copy in copies)
                {
                    Harmony.ReversePatch(copy.Key, new HarmonyMethod(copy.Value), typeof(CentreStart).GetMethod(nameof(Compilable), BindingFlags.NonPublic | BindingFlags.Static));
                }
                foreach (string caller in new[] { "AudioRackRunnin", "CommandProjActivate", "CommandShowActivate" })
                {
                    harmony.Patch(typeof(CentreSurfaceDm).GetMethod(caller, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance), transpiler: Own(nameof(Compilable)));
                }
                harmony.Patch(typeof(Dispatcher).GetMethod("BeginInvoke", new[] { typeof(Delegate), typeof(object[]) }), Own(nameof(BeginInvokeNow)));
                harmony.Patch(typeof(SurfaceClient).GetMethod(nameof(SurfaceClient.SendClientMessage)), Own(nameof(Engine)));
                harmony.Patch(typeof(Environment).GetMethod("UnixGetFolderPath", BindingFlags.NonPublic | BindingFlags.Static), Own(nameof(WindowsSystemFolder)));
                Trace.Listeners.Add(log);
            }

            public void Dispose()
            {
                Trace.Listeners.Remove(log);
                harmony.UnpatchAll("CentreStart");
            }

            private static HarmonyMethod Own(string name)
            {
                return new HarmonyMethod(typeof(CentreStart).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static));
            }
        }

        private sealed class LogListener : TraceListener
        {
            public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
            {
                lock (Log)
                {
                    Log.Add(((Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry)data).Message);
                }
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
            }
        }

        // The copies of the centre's methods that call Dispatcher.Invoke(Action) (their instance first).
        private static void GoStartupThread(CentreSurfaceDm dm) => throw new InvalidOperationException();
        private static void CreateNumberPadDisplay(CentreSurfaceDm dm) => throw new InvalidOperationException();
        private static void InitialiseExtraSurfaceObjects(CentreSurfaceDm dm) => throw new InvalidOperationException();
        private static void ProjectActivate(CentreSurfaceDm dm, string projectName, bool activateFirstShow) => throw new InvalidOperationException();
        private static void ShowActivate(CentreSurfaceDm dm, string projectLocation, string showName) => throw new InvalidOperationException();

        /// <summary>
        /// The start thread's body: the copy of GoStartupThread.
        /// </summary>
        private static ThreadStart StartBody(CentreSurfaceDm dm)
        {
            return () => GoStartupThread(dm);
        }

        /// <summary>
        /// Dispatcher.Invoke(Action), run on the calling thread.
        /// </summary>
        public static void Inline(Dispatcher dispatcher, Action action)
        {
            RunHere(action, null);
        }

        private static bool BeginInvokeNow(Delegate __0, object[] __1, ref DispatcherOperation __result)
        {
            RunHere(__0, __1);
            __result = null;
            return false;
        }

        private static void RunHere(Delegate work, object[] args)
        {
            try
            {
                work.DynamicInvoke(args);
            }
            catch (TargetInvocationException e) when (e.InnerException is TypeLoadException || e.InnerException is BadImageFormatException || e.InnerException is MissingMemberException || e.InnerException is NotSupportedException || e.InnerException is System.Windows.ResourceReferenceKeyNotFoundException)
            {
                // A window: the test-only WPF stand-ins hold no more than the tested paths touch (nor
                // the program's styles).
            }
        }

        private static Exception MissingInvoke(Exception __exception, ref MethodBase __result)
        {
            if (__exception is MissingMethodException && __exception.Message.Contains("System.Windows.Threading.Dispatcher.Invoke(System.Action)"))
            {
                __result = typeof(CentreStart).GetMethod(nameof(Inline));
                return null;
            }
            return __exception;
        }

        /// <summary>
        /// Points the calls of Dispatcher.Invoke(Action) at Inline, and those of the methods that
        /// make them at their copies.
        /// </summary>
        private static IEnumerable<CodeInstruction> Compilable(IEnumerable<CodeInstruction> instructions)
        {
            MethodInfo inline = typeof(CentreStart).GetMethod(nameof(Inline));
            bool threadStart = false;
            foreach (CodeInstruction instruction in instructions)
            {
                if (Equals(instruction.operand, inline))
                {
                    instruction.opcode = OpCodes.Call;
                }
                else if (instruction.operand is MethodBase method && copies.ContainsKey(method))
                {
                    if (instruction.opcode == OpCodes.Ldftn)
                    {
                        // new ThreadStart(GoStartupThread)
                        instruction.operand = typeof(CentreStart).GetMethod(nameof(StartBody), BindingFlags.NonPublic | BindingFlags.Static);
                        threadStart = true;
                    }
                    else
                    {
                        instruction.operand = copies[method];
                    }
                    instruction.opcode = OpCodes.Call;
                }
                else if (threadStart && instruction.opcode == OpCodes.Newobj)
                {
                    instruction.opcode = OpCodes.Nop;
                    instruction.operand = null;
                    threadStart = false;
                }
                yield return instruction;
            }
        }

        private static bool Engine(ref int __result)
        {
            __result = 1;
            return false;
        }

        private static bool WindowsSystemFolder(Environment.SpecialFolder folder, ref string __result)
        {
            if (folder != Environment.SpecialFolder.System)
            {
                return true;
            }
            __result = @"C:\Windows\system32";
            return false;
        }
    }
}
