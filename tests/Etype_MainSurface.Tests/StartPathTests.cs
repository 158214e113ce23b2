using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Threading;
using Galritra.Objects;
using HarmonyLib;
using Mono.Cecil;
using Mono.Cecil.Cil;
using Xunit;
using OutputChannelSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelSvIds;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The main surface's start as the launcher runs it (/Name:LeftMasterSurface /Server:local):
    /// the splash, the device as MainWindow.OnMainLoaded makes it, its surface objects
    /// (CreateSurfaceObjects) and, once the engine reports the audio rack, the start-up thread
    /// (GoStartupThread), each to its end, then the work the start queued on the main thread's
    /// dispatcher (the layer start), the engine's status reply to the first layer set included.
    /// It runs in a domain of its own, whose WindowsBase is Mono's with the
    /// Dispatcher.Invoke(Action) that the start calls throughout and Mono lacks. There a dispatcher
    /// call runs at once on the caller's thread, as a Send-priority call on the UI thread does,
    /// and a queued call when the test runs the dispatcher; what stands for the machine is set as
    /// a console gives it (its screens, its system folder, its licence), and the engine at the far
    /// end of the pipe, which does not run here, takes what the surface sends.
    /// </summary>
    public class StartPathTests : IClassFixture<StartPathTests.StartedSurface>
    {
        private readonly StartedSurface started;

        public StartPathTests(StartedSurface started)
        {
            this.started = started;
        }

        [Fact]
        public void The_start_makes_the_surface_objects_and_runs_the_start_up_thread_and_the_queued_layer_start_to_their_ends()
        {
            Start start = started.Start;
            string[] objects = started.Objects;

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

        /// <summary>
        /// After the start, the output layer 1-16 key and the VCA key (linked to the layer
        /// controller's SVs 11 and 25, which take LayerProcessor) each load their layer. The output
        /// layer's lower encoders take the pan (AddPanControl), whose roll each output strip keeps.
        /// Before the engine's VCA data each VCA reads as unassigned, so the VCA layer's set ends and
        /// frees the fader layer mutex: the engine's GoTo after it re-links the faders.
        /// </summary>
        [Fact]
        public void An_output_layer_key_and_the_vca_key_load_their_layers_and_a_goto_after_them_relinks_the_faders()
        {
            Start start = started.Start;
            // the start's custom layer activation makes no set for the engine to answer: it waits
            // in the layer queue until the fader lockup timer clears the queue
            start.FaderLockupTimerTicks();

            string[] logged = start.PressLayerKey(BaseObject.OpLayerNames[0], BaseObject.HardwareEventIds.HardwareOpLayer1_16);
            // the outputs from bus 1: output strip 3, after the 128 inputs
            Assert.Equal(3 + 128, start.StripIndex);
            Assert.DoesNotContain(logged, e => e.Contains("Exception"));
            // its fader 1 sets Output_CH001's bus fader level (002's copy of the layer set: 425)
            Assert.Equal(Tuple.Create(Start.Output1, (ushort)425), Assert.Single(start.MoveLayerFader(0, 767)));
            Assert.False(start.VcaLayer);
            logged = start.PressLayerKey(BaseObject.OpLayerNames[3], BaseObject.HardwareEventIds.HardwareOpLayerVCA);
            Assert.True(start.VcaLayer);
            // the VCA set's catch logs what it throws
            Assert.DoesNotContain(logged, e => e.Contains("createAssignmentAndRunVcaFaderSet"));
            start.EngineSends(619, 40);
            Assert.Equal(Tuple.Create(Start.Input41, (ushort)592), Assert.Single(start.MoveLayerFader(0, 767)));
        }

        /// <summary>
        /// After the start, the first input layer's fader 1 (the input layer 1-16 key's layer, which
        /// the start loads) sets Input_CH001's fader level, the engine SV 002's copy of the layer set
        /// links (592).
        /// </summary>
        [Fact]
        public void The_first_input_layers_fader_1_moves_the_fader_of_input_1()
        {
            Start start = started.Start;
            start.FaderLockupTimerTicks();
            start.PressLayerKey(BaseObject.IpLayerNames[0], BaseObject.HardwareEventIds.HardwareIpLayer1_16);

            Assert.Equal(Tuple.Create(Start.Input1, (ushort)592), Assert.Single(start.MoveLayerFader(0, 767)));
        }

        /// <summary>
        /// An output layer change links each output strip to its output channel's pan state, the
        /// routing the pan encoder's FindOutputPanType reads: with the engine's Route_LCR (10) on
        /// output channel 1, the next output layer change links the first lower encoder to that
        /// channel's pan (Mix_Pan), not to Dummy, and no link names an SV its strip lacks.
        /// </summary>
        [Fact]
        public void An_output_strip_takes_its_channels_routing_for_the_pan_encoder()
        {
            Start start = started.Start;
            start.FaderLockupTimerTicks();

            string[] logged = start.PressLayerKey(BaseObject.OpLayerNames[0], BaseObject.HardwareEventIds.HardwareOpLayer1_16);
            start.EngineSetsChannelSv(Start.Output1, (ushort)OutputChannelSvIds.Pan_State, (byte)BaseObject.Pan_States.Route_LCR);
            logged = logged.Concat(start.PressLayerKey(BaseObject.OpLayerNames[0], BaseObject.HardwareEventIds.HardwareOpLayer1_16)).ToArray();

            Assert.DoesNotContain(logged, e => e.Contains("can't subscribe"));
            Assert.Equal((ushort)OutputChannelSvIds.Mix_Pan, start.LinkedSv(BaseObject.LowerEncoderNames[0], Start.Output1, 8));
        }

        /// <summary>
        /// After the start, a multi-bus row key (row B's third, linked to the layer controller's
        /// SV 235, which takes LayerProcessor) pops out its bus, the 19th (row A holds buses 1-16).
        /// </summary>
        [Fact]
        public void A_multi_bus_row_key_pops_out_its_bus()
        {
            Start start = started.Start;
            start.FaderLockupTimerTicks();

            start.PressLayerKey(BaseObject.MultiBusSw_B_Names[2], BaseObject.HardwareEventIds.Hardware_MultiBus_B_SW3);
            Assert.Equal(16 + 2, start.PopoutBus);
        }

        /// <summary>
        /// After the start, the engine's GoTo (its rack SV 619, which AudioRackRunnin links to the
        /// layer controller's SV 17, which takes LayerProcessor) moves the input strips to the
        /// channel it names.
        /// </summary>
        [Fact]
        public void The_engines_goto_moves_the_input_strips_to_its_channel()
        {
            Start start = started.Start;
            start.FaderLockupTimerTicks();

            string[] logged = start.EngineSends(619, 40);
            Assert.DoesNotContain(logged, e => e.Contains("Invalid Layer Case"));
            Assert.Equal(40, start.StripIndex);
        }

        /// <summary>
        /// The engine's custom input layout (its rack SV 601, which the system assignments link to
        /// surface SV 274) with a slot past the inputs after a valid first slot, then its switch to
        /// that layout (602 to 275): the out-of-range slot moves behind the inputs, and no input
        /// slot takes it as a channel.
        /// </summary>
        [Fact]
        public void A_custom_layout_with_a_slot_past_the_inputs_maps_only_inputs()
        {
            Start start = started.Start;
            start.FaderLockupTimerTicks();

            byte[] layout = new byte[] { 0, 200 }.Concat(Enumerable.Range(1, 127).Select(i => (byte)i)).ToArray();
            Assert.Equal(Enumerable.Range(0, 128).Select(i => (byte)i), start.EngineSwitchesToCustomLayout(layout));
        }

        /// <summary>
        /// The left master's layer sets ask the engine for the left surface's assignment-set
        /// status (AddAssignment_Status_to_Set: the audio device's SV 100), the status whose reply
        /// ends a layer change.
        /// </summary>
        [Fact]
        public void The_left_masters_layer_set_asks_for_the_left_surfaces_status()
        {
            Assert.Equal((ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.AudioDeviceIDs.AssignMentSet_Status_Left, started.Start.LayerSetStatusSv);
        }

        /// <summary>
        /// The start, once for the class, in a domain of its own.
        /// </summary>
        public sealed class StartedSurface : IDisposable
        {
            private readonly string folder = Path.Combine(Path.GetTempPath(), "MainSurfaceStart-" + Guid.NewGuid().ToString("N"));
            private readonly AppDomain domain;

            public Start Start { get; }

            public string[] Objects { get; }

            public StartedSurface()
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
                Start = (Start)domain.CreateInstanceFromAndUnwrap(Path.Combine(folder, Path.GetFileName(typeof(Start).Assembly.Location)), typeof(Start).FullName);

                // the projects, whose XAML the test's WPF stand-in reads for each window's resources
                Objects = Start.Run(Path.GetFullPath(Path.Combine(bin, "..", "..", "..", "..", "..")));
            }

            public void Dispose()
            {
                AppDomain.Unload(domain);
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
            // the engine's handles of its first input and output channel
            public const ushort Input1 = 71;
            public const ushort Input41 = 111;
            public const ushort Output1 = 301;

            private readonly List<string> errors = new List<string>();
            private MainSurfaceDm dm;
            // how many of the messages the surface sent come before the next layer set to answer
            private int replied;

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

            /// <summary>
            /// Dispatcher.BeginInvoke(Delegate, [priority,] args), which Mono's WindowsBase leaves
            /// unimplemented, queues the call with its arguments as its other BeginInvoke forms do.
            /// </summary>
            private static bool Queue(Dispatcher __instance, Delegate method, object[] args, ref DispatcherOperation __result)
            {
                return QueueAt(__instance, method, DispatcherPriority.Normal, args, ref __result);
            }

            private static bool QueueAt(Dispatcher __instance, Delegate method, DispatcherPriority priority, object[] args, ref DispatcherOperation __result)
            {
                __result = ((args == null) || (args.Length == 0)) ? __instance.BeginInvoke(priority, method)
                    : __instance.BeginInvoke(priority, method, args[0], args.Skip(1).ToArray());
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

            private static readonly List<Galritra.Messages.Message> toEngine = new List<Galritra.Messages.Message>();

            /// <summary>
            /// The audio engine at the far end of the pipe does not run here: it takes what the
            /// surface sends.
            /// </summary>
            private static bool ToEngine(Galritra.Messages.Message message, ref int __result)
            {
                lock (toEngine)
                {
                    toEngine.Add(message);
                }
                __result = 1;
                return false;
            }

            /// <summary>
            /// The main thread's dispatcher runs the work queued on it (BeginInvoke) and the work
            /// that queues in turn, until only idle work is left.
            /// </summary>
            private static void RunQueuedWork()
            {
                var frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.SystemIdle, new Action(() => frame.Continue = false));
                Dispatcher.PushFrame(frame);
            }

            /// <summary>
            /// The engine's status reply to the next layer set the surface sent, if it sent one: a
            /// set's status link (AddAssignment_Status_to_Set) subscribes the device's
            /// AssignMentSet_Status SV, and the reply reaches the surface client's receive path as
            /// the pipe hands it on.
            /// </summary>
            private bool EngineRepliesToNextLayerSet()
            {
                int at;
                lock (toEngine)
                {
                    at = toEngine.FindIndex(replied, m => (m is Galritra.Messages.AudioSubscriptionMsg link) && (link.SurfaceSubscriberHandle == dm.Handle)
                        && (link.SurfaceSubscriberSvID == (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.AssignMentSet_Status));
                }
                if (at < 0)
                {
                    return false;
                }
                replied = at + 1;
                FromEngine(dm.Handle, (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.AssignMentSet_Status, 1);
                return true;
            }

            /// <summary>
            /// The engine's data message to a surface SV, as the pipe hands it to the surface
            /// client's receive path.
            /// </summary>
            private void FromEngine(ushort handle, ushort sv, params byte[] data)
            {
                FromEngine(new Galritra.Messages.DataMsg
                {
                    DestHandle = handle, DestServerID = dm.DeviceServerID, DataBlock = data, SvParamID = sv
                });
            }

            /// <summary>
            /// An engine message, handed to the surface client's receive path as the pipe hands it on.
            /// </summary>
            private void FromEngine(Galritra.Messages.Message message)
            {
                var pipe = new MemoryStream();
                new BinaryFormatter().Serialize(pipe, message);
                pipe.Position = 0;
                Type comms = typeof(Galritra.SurfaceClient).Assembly.GetType("Galritra.SurfaceComms");
                object client = Activator.CreateInstance(comms, true);
                comms.GetMethod("setSurfaceDM").Invoke(client, new object[] { dm });
                comms.GetMethod("processMessage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, new object[] { pipe });
            }

            /// <summary>
            /// Layer fader n's move to a raw position (low byte first), as its board's receive thread
            /// hands it to the device; returns the engine handle and SV of each message it sends.
            /// </summary>
            public Tuple<ushort, ushort>[] MoveLayerFader(int n, int raw)
            {
                int from = toEngine.Count;
                dm.HardwareEventFunction(new[] { (byte)(raw & 0xFF), (byte)(raw >> 8) },
                    (BaseObject.HardwareEventIds)((int)BaseObject.HardwareEventIds.AnalogFader1 + n));
                lock (toEngine)
                {
                    return toEngine.Skip(from).Select(m => Tuple.Create(m.DestHandle, m.SvParamID)).ToArray();
                }
            }

            /// <summary>
            /// The engine's value of an SV of one of its channels, sent as the engine sends it: to
            /// each surface SV that a link of the surface subscribed to it.
            /// </summary>
            public void EngineSetsChannelSv(ushort audioHandle, ushort svId, byte value)
            {
                List<Galritra.Messages.AudioSubscriptionMsg> links;
                lock (toEngine)
                {
                    links = toEngine.OfType<Galritra.Messages.AudioSubscriptionMsg>().Where(l => (l.DestHandle == audioHandle) && (l.AudioSubscriberSvID == svId)).ToList();
                }
                foreach (var link in links)
                {
                    FromEngine(link.SurfaceSubscriberHandle, link.SurfaceSubscriberSvID, value);
                }
            }

            /// <summary>
            /// The channel's SV that the surface object's last link to that channel subscribed its
            /// status SV to.
            /// </summary>
            public ushort LinkedSv(string surfaceObject, ushort audioHandle, ushort statusSv)
            {
                lock (toEngine)
                {
                    return toEngine.OfType<Galritra.Messages.AudioSubscriptionMsg>().Last(l => (l.DestHandle == audioHandle)
                        && (l.SurfaceSubscriberHandle == dm.ObjectNameMap[surfaceObject].Handle) && (l.SurfaceSubscriberSvID == statusSv)).AudioSubscriberSvID;
                }
            }

            /// <summary>
            /// The layer controller's fader lockup timer ticks (4 s after a layer change that no
            /// status reply ends): its handler clears the layer queue.
            /// </summary>
            public void FaderLockupTimerTicks()
            {
                dm.LayerController.FaderDisableCallback(null, EventArgs.Empty);
            }

            /// <summary>
            /// A layer key's press (the switch of that name), which the switch sends on to the
            /// layer controller's SV that AudioRackRunnin links it to, the queued work, and the
            /// engine's status reply to the layer set the press makes. Returns what they logged.
            /// </summary>
            public string[] PressLayerKey(string key, BaseObject.HardwareEventIds id)
            {
                return LayerChange(() => ((SurfaceObject)dm.ObjectNameMap[key]).HardwareEvent(new byte[] { 1 }, id));
            }

            /// <summary>
            /// The engine's update of one of its rack SVs that AudioRackRunnin links to the layer
            /// controller, the queued work, and the engine's status reply to the layer set it
            /// makes. Returns what they logged.
            /// </summary>
            public string[] EngineSends(ushort rackSv, byte data)
            {
                Galritra.Messages.AudioSubscriptionMsg link = RackLink(rackSv, dm.LayerController.Handle);
                return LayerChange(() => FromEngine(link.SurfaceSubscriberHandle, link.SurfaceSubscriberSvID, data));
            }

            /// <summary>
            /// The engine's updates of its rack SVs 601 (the custom input layout) and 602 (the
            /// switch to it), sent to the surface's SVs that the system assignments link them to;
            /// returns the input mapping they leave.
            /// </summary>
            public byte[] EngineSwitchesToCustomLayout(byte[] layout)
            {
                Galritra.Messages.AudioSubscriptionMsg layoutLink = RackLink(601, dm.Handle);
                Galritra.Messages.AudioSubscriptionMsg switchLink = RackLink(602, dm.Handle);
                LayerChange(() =>
                {
                    FromEngine(layoutLink.SurfaceSubscriberHandle, layoutLink.SurfaceSubscriberSvID, layout);
                    FromEngine(switchLink.SurfaceSubscriberHandle, switchLink.SurfaceSubscriberSvID, 1);
                });
                return dm.I_O_MappingObj.InputMapping.ToArray();
            }

            /// <summary>
            /// The last link the start asked for from the engine's rack SV to a surface object.
            /// </summary>
            private Galritra.Messages.AudioSubscriptionMsg RackLink(ushort rackSv, ushort surfaceHandle)
            {
                lock (toEngine)
                {
                    return toEngine.OfType<Galritra.Messages.AudioSubscriptionMsg>().Last(m => (m.AudioSubscriberSvID == rackSv)
                        && (m.SurfaceSubscriberHandle == surfaceHandle));
                }
            }

            private string[] LayerChange(Action change)
            {
                var log = new CalibrationFileTests.LogListener();
                Trace.Listeners.Add(log);
                replied = toEngine.Count;
                change();
                RunQueuedWork();
                EngineRepliesToNextLayerSet();
                RunQueuedWork();
                Trace.Listeners.Remove(log);
                return log.Entries.ToArray();
            }

            /// <summary>
            /// The engine SV that the last layer set's status link asks for.
            /// </summary>
            public ushort LayerSetStatusSv
            {
                get
                {
                    lock (toEngine)
                    {
                        return toEngine.OfType<Galritra.Messages.AudioSubscriptionMsg>().Last(m => (m.SurfaceSubscriberHandle == dm.Handle)
                            && (m.SurfaceSubscriberSvID == (ushort)Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.AssignMentSet_Status)).AudioSubscriberSvID;
                    }
                }
            }

            /// <summary>
            /// The strip the layer faders start at (the inputs first, then the outputs).
            /// </summary>
            public ushort StripIndex => dm.LayerController.CurrentStripIndex;

            public bool VcaLayer => dm.LayerController.VcaLayerActive;

            public ushort PopoutBus => dm.LayerController.BUS_PopoutChannel;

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
                harmony.Patch(typeof(Dispatcher).GetMethod(nameof(Dispatcher.BeginInvoke), new[] { typeof(Delegate), typeof(object[]) }),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(Queue), BindingFlags.NonPublic | BindingFlags.Static)));
                harmony.Patch(typeof(Dispatcher).GetMethod(nameof(Dispatcher.BeginInvoke), new[] { typeof(Delegate), typeof(DispatcherPriority), typeof(object[]) }),
                    new HarmonyMethod(typeof(Start).GetMethod(nameof(QueueAt), BindingFlags.NonPublic | BindingFlags.Static)));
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

                    // The engine's replies to the surface client's audio object request name its
                    // objects, then its audio rack: AudioRackRunnin runs the start-up thread, here on
                    // this thread, so that what it throws reaches the test.
                    foreach (var channel in new[] { Tuple.Create("Input_CH001", Input1), Tuple.Create("Input_CH041", Input41), Tuple.Create("Output_CH001", Output1) })
                    {
                        FromEngine(new Galritra.Messages.AudioObjectAckMsg { ObjectName = channel.Item1, ObjectHandle = channel.Item2,
                            DestHandle = dm.Handle, DestServerID = dm.DeviceServerID });
                    }
                    dm.GoStartupThread();
                    Finished = true;
                    WindowCreateInterval = dm.WindowCreateTimer.Interval;

                    // The main thread's queued work: the layer start (StartLayers) with its first
                    // layer change, then the engine's status reply to that change's set and what
                    // the reply queues. What a queued call throws reaches the dispatcher (the
                    // program's App.UnhandledExHandler), here the catch below.
                    replied = toEngine.Count;
                    RunQueuedWork();
                    if (!EngineRepliesToNextLayerSet())
                    {
                        errors.Add("The layer start sent no layer set");
                    }
                    RunQueuedWork();
                    // the pop-out windows that the window-create timer's ticks build need WPF
                    dm.WindowCreateTimer.Stop();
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
                // every link the start makes finds the SV it names, every layer change its case
                errors.AddRange(log.Entries.Where(e => (e.Contains("Exception") && !e.Contains("FaderCal_")) || e.Contains("can't subscribe")
                    || e.Contains("Invalid Layer Case")));
                return dm == null ? new string[0] : dm.ObjectNameMap.Keys.ToArray();
            }
        }
    }
}
