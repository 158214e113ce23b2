/*
 * Builds the surface's object model at start-up and links it to the GUI. CreateSurfaceObjects
 * gives the surface and then each processing, controller and channel object the next value of
 * currentHandle. It registers each one under that handle in ObjectHandleMap and under its name in
 * ObjectNameMap, and fills WindObjMap entries that tie state variable ids to the GUI controls
 * showing them. Along the way it creates the extended, setup and selection windows and the info
 * bars, most of them parked at off-screen positions, and moves the splash screen's progress bar
 * between steps. ShowInfoBar is the shared helper that places, shows and raises each info bar.
 */
using System;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

namespace Etype_MainSurface
{
    public partial class MainSurfaceDm
    {
        /// <summary>
        /// Handles are handed out strictly in creation order: the surface takes the first value and
        /// every object below takes the next one. Inserting, removing or moving a creation step
        /// therefore shifts the handle of every object created after it. Each object is added to
        /// both maps, so no handle or name may already be present there.
        /// </summary>
        public void CreateSurfaceObjects()
        {
            Handle = currentHandle++;
            // The surface registers itself in ObjectNameMap under the client/server pipe name
            // rather than a fixed literal.
            Name = ClientServer.PipeName;

            ObjectHandleMap.Add(Handle, this);
            ObjectNameMap.Add(Name, this);

            // All remaining setup runs inside one try block. An exception at any step skips every
            // later step, while objects already added to the maps and windows already shown stay
            // as they are.
            try
            {
                // Default settings are set up before the first sub-object is constructed and
                // before the first progress step.
                CreateDefaultSettings();

                // Dispatcher.Invoke runs UpdateBarStatus synchronously on the splash screen's own
                // dispatcher, so this thread waits until that call finishes. Each such call in
                // this method counts as one more progress step.
                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                
                #region Sockets

                // Socket Remapper
                SocketRemapper = new SocketRemapperObj(this)
                {
                    Handle = currentHandle++,
                    Name = "SocketRemapper"
                };

                // Like every object below, the remapper goes into both maps straight after its
                // handle and name are set by the initializer.
                ObjectHandleMap.Add(SocketRemapper.Handle, SocketRemapper);
                ObjectNameMap.Add(SocketRemapper.Name, SocketRemapper);
                // The remapper's hardware event hookup runs only after it has been registered in
                // both maps.
                SocketRemapper.addHardwareEventsIn();

                // The socket assign controller is created right after the remapper, so its handle
                // is always the remapper's plus one.
                SocketAssignController = new SocketAssignObj(this)
                {
                    Handle = currentHandle++,
                    Name = "SocketAssignCtl"
                };

                ObjectHandleMap.Add(SocketAssignController.Handle, SocketAssignController);
                ObjectNameMap.Add(SocketAssignController.Name, SocketAssignController);

                #endregion


                #region Layer Control
                // Layer Control
                LayerController = new LayerControllerObj(this)
                {
                    Handle = currentHandle++,
                    Name = "LayerController"
                };

                // The layer controller is the only object built in this region; it follows the two
                // socket objects in handle order.
                ObjectHandleMap.Add(LayerController.Handle, LayerController);
                ObjectNameMap.Add(LayerController.Name, LayerController);

                #endregion

                #region Single FX
                // The four single-FX objects take their names from BaseObject constants instead of
                // literals, so any lookup of them in ObjectNameMap must use those same constants.
                SingleFXUnit = new SingleFxUnitSurfaceObj(this)
                {
                    Handle = currentHandle++,
                    Name = Galritra.Objects.BaseObject.SingleFxUnitName
                };

                ObjectHandleMap.Add(SingleFXUnit.Handle, SingleFXUnit);
                ObjectNameMap.Add(SingleFXUnit.Name, SingleFXUnit);

                SingleFXDelay = new SingleFxDelaySurfaceObj(this)
                {
                    Handle = currentHandle++,
                    Name = Galritra.Objects.BaseObject.SingleFxDelayName
                };

                ObjectHandleMap.Add(SingleFXDelay.Handle, SingleFXDelay);
                ObjectNameMap.Add(SingleFXDelay.Name, SingleFXDelay);

                SingleFXReverb = new SingleFxReverbSurfaceObj(this)
                {
                    Handle = currentHandle++,
                    Name = Galritra.Objects.BaseObject.SingleFxReverbName
                };

                ObjectHandleMap.Add(SingleFXReverb.Handle, SingleFXReverb);
                ObjectNameMap.Add(SingleFXReverb.Name, SingleFXReverb);

                SingleFXModulation = new SingleFxModulationSurfaceObj(this)
                {
                    Handle = currentHandle++,
                    Name = Galritra.Objects.BaseObject.SingleFxModulationName
                };

                ObjectHandleMap.Add(SingleFXModulation.Handle, SingleFXModulation);
                ObjectNameMap.Add(SingleFXModulation.Name, SingleFXModulation);


                // The unit can only be wired to its delay, modulation and reverb objects once all
                // three exist. The reverse links are not set here. Further down, all four objects
                // receive the same extended FX window as baseWindow.
                SingleFXUnit.FxDelaySurfaceObj = SingleFXDelay;
                SingleFXUnit.FXModulation = SingleFXModulation;
                SingleFXUnit.FxReverbSurfaceObj = SingleFXReverb;
                #endregion

                #region AheadDetails

                // Creates one fader controller per layer fader and names it from
                // FaderControllerNames at the same index. Both InputFaderControlArray and that
                // name array need at least NumberOfLayerFaders entries, or indexing throws and the
                // catch ends the build.
                for (var i = 0; i < Galritra.Objects.BaseObject.NumberOfLayerFaders; i++)
                {
                    InputFaderControlArray[i] = new Galritra.Objects.InputFaderCtrlObj(this)
                    {
                        Handle = currentHandle++,
                        Name = Galritra.Objects.BaseObject.FaderControllerNames[i]
                    };

                    ObjectHandleMap.Add(InputFaderControlArray[i].Handle, InputFaderControlArray[i]);
                    ObjectNameMap.Add(InputFaderControlArray[i].Name, InputFaderControlArray[i]);
                }

                // The assign controller is created after all layer fader controllers, so its
                // handle depends on NumberOfLayerFaders.
                AssignController = new AssignControllerObj(this)
                {
                    Handle = currentHandle++,
                    Name = "AssignController"
                };

                ObjectHandleMap.Add(AssignController.Handle, AssignController);
                ObjectNameMap.Add(AssignController.Name, AssignController);

                #endregion

                #region Make Input Channel Control Object

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // Make single EQ object
                SingleEq = new SingleEqObj(this, false) //input EQ - add parameter to indicate input(false)/output EQ(true)
                {
                    Handle = currentHandle++,
                    Name = "SingleEq"
                };

                // The input EQ registers as SingleEq. The output EQ built further down uses the
                // same class with the flag set the other way and registers as SingleEqOutput.
                ObjectHandleMap.Add(SingleEq.Handle, SingleEq);
                ObjectNameMap.Add(SingleEq.Name, SingleEq);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action(
                    MainWindow.SplashScreen.UpdateBarStatus));

                // The graphic EQ object registers as GEQ. The follow object that comes next
                // registers as FollowGEQ.
                GEQobj = new GraphicEQObj(this)
                {
                    Handle = currentHandle++,
                    Name = "GEQ"
                };

                ObjectHandleMap.Add(GEQobj.Handle, GEQobj);
                ObjectNameMap.Add(GEQobj.Name, GEQobj);


                FollowGEQobj = new FollowGEQObj(this)
                {
                    Handle = currentHandle++,
                    Name = "FollowGEQ"
                };

                ObjectHandleMap.Add(FollowGEQobj.Handle, FollowGEQobj);
                ObjectNameMap.Add(FollowGEQobj.Name, FollowGEQobj);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action(
                    MainWindow.SplashScreen.UpdateBarStatus));

                // Setting Lib
                SettingsLibObj = new SettingsLibCtlObj(this)
                {
                    Handle = currentHandle++,
                    Name = "SettingsLib"
                };

                // The settings library controller registers as SettingsLib, between the EQ objects
                // and Dynamics.
                ObjectHandleMap.Add(SettingsLibObj.Handle, SettingsLibObj);
                ObjectNameMap.Add(SettingsLibObj.Name, SettingsLibObj);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                Dynamics = new DynamicsObj(this)
                {
                    Handle = currentHandle++,
                    Name = "Dynamics"
                };

                // The input-side Dynamics object. Its output-side counterpart is a separate
                // DynamicsObjOutput registered as DynamicsOutput.
                ObjectHandleMap.Add(Dynamics.Handle, Dynamics);
                ObjectNameMap.Add(Dynamics.Name, Dynamics);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action(
                    MainWindow.SplashScreen.UpdateBarStatus));


                // InputGainLeft and InputGainRight are two instances of the same class, told apart
                // only by handle and name. The VCA display window and its object are created
                // between them, so the right gain's handle is not the left one plus one.
                InputGainLeft = new InputGainObj(this)
                {
                    Handle = currentHandle++,
                    Name = "InputGainLeft"
                };

                ObjectHandleMap.Add(InputGainLeft.Handle, InputGainLeft);
                ObjectNameMap.Add(InputGainLeft.Name, InputGainLeft);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                // VCA Display
                vcaDisplayWnd = new VCADisplayWnd(this);
                // The VCA display window is aligned with the multi-channel window's left edge and
                // placed at the Way_OffscreenTop height. It is then shown, made topmost and
                // activated, and its state object is created afterwards.
                vcaDisplayWnd.Left = MyMultiChannelWindow.Left;
                vcaDisplayWnd.Top = Galritra.MainScreen.Way_OffscreenTop;
                vcaDisplayWnd.Show();
                vcaDisplayWnd.Topmost = true;
                vcaDisplayWnd.Activate();

                vcadisplayObj = new VCADisplayObj(this)
                {
                    Handle = currentHandle++,
                    Name = "VCADisplayObj"
                };
                // The VCA display object registers as VCADisplayObj and takes the handle after
                // InputGainLeft.
                ObjectHandleMap.Add(vcadisplayObj.Handle, vcadisplayObj);
                ObjectNameMap.Add(vcadisplayObj.Name, vcadisplayObj);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                InputGainRight = new InputGainObj(this)
                {
                    Handle = currentHandle++,
                    Name = "InputGainRight"
                };

                // Right input gain registration; its handle comes after the VCA display object's.
                ObjectHandleMap.Add(InputGainRight.Handle, InputGainRight);
                ObjectNameMap.Add(InputGainRight.Name, InputGainRight);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                #region Bus Objs and below
                // Left Bus
                BusLeft = new BusObj(this)
                {
                    Handle = currentHandle++,
                    Name = "BusLeft"
                };
                // BusLeft and BusRight are two BusObj instances that differ only in handle and
                // name. BusLeftOutput and BusRightOutput below follow the same pattern with
                // BusObjOutput.
                ObjectHandleMap.Add(BusLeft.Handle, BusLeft);
                ObjectNameMap.Add(BusLeft.Name, BusLeft);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // Right Bus
                BusRight = new BusObj(this)
                {
                    Handle = currentHandle++,
                    Name = "BusRight"
                };
                ObjectHandleMap.Add(BusRight.Handle, BusRight);
                ObjectNameMap.Add(BusRight.Name, BusRight);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                // Left/Right pan swtich
                PanLeftRight = new PanLeftRightObj(this)
                {
                    Handle = currentHandle++,
                    Name = "PanLeftRight"
                };
                // The left/right pan object is built after both input-side buses and before the
                // output EQ.
                ObjectHandleMap.Add(PanLeftRight.Handle, PanLeftRight);
                ObjectNameMap.Add(PanLeftRight.Name, PanLeftRight);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                SingleEqOutput = new SingleEqObj(this, true) //output EQ - add parameter to indicate input(false)/output EQ(true)
                {
                    Handle = currentHandle++,
                    Name = "SingleEqOutput"
                };

                // Output EQ registration; the true flag is the only constructor difference from
                // SingleEq.
                ObjectHandleMap.Add(SingleEqOutput.Handle, SingleEqOutput);
                ObjectNameMap.Add(SingleEqOutput.Name, SingleEqOutput);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // Left Bus
                BusLeftOutput = new BusObjOutput(this)
                {
                    Handle = currentHandle++,
                    Name = "BusLeftOutput"
                };
                // The output-side buses are built only after the output EQ.
                ObjectHandleMap.Add(BusLeftOutput.Handle, BusLeftOutput);
                ObjectNameMap.Add(BusLeftOutput.Name, BusLeftOutput);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // Right Bus
                BusRightOutput = new BusObjOutput(this)
                {
                    Handle = currentHandle++,
                    Name = "BusRightOutput"
                };
                ObjectHandleMap.Add(BusRightOutput.Handle, BusRightOutput);
                ObjectNameMap.Add(BusRightOutput.Name, BusRightOutput);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                DynamicsOutput = new DynamicsObjOutput(this)
                {
                    Handle = currentHandle++,
                    Name = "DynamicsOutput"
                };

                // Output dynamics registration; it sits between the output buses and the output
                // pan object in handle order.
                ObjectHandleMap.Add(DynamicsOutput.Handle, DynamicsOutput);
                ObjectNameMap.Add(DynamicsOutput.Name, DynamicsOutput);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                // create output pan object
                outputPanObj = new OutputPanObj(this)
                {
                    Handle = currentHandle++,
                    Name = "OutputPan"
                };
                // The output pan state object registers as OutputPan. Its extended window is
                // created further down as Outputpanwnd.
                ObjectHandleMap.Add(outputPanObj.Handle, outputPanObj);
                ObjectNameMap.Add(outputPanObj.Name, outputPanObj);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));


                inputTrimObjLeft = new BusInputTrimObj(this)
                {
                    Handle = currentHandle++,
                    Name = "InputTrimLeft"
                };
                // InputTrimLeft and InputTrimRight are two BusInputTrimObj instances created back
                // to back, so their handles are consecutive.
                ObjectHandleMap.Add(inputTrimObjLeft.Handle, inputTrimObjLeft);
                ObjectNameMap.Add(inputTrimObjLeft.Name, inputTrimObjLeft);


                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                inputTrimObjRight = new BusInputTrimObj(this)
                {
                    Handle = currentHandle++,
                    Name = "InputTrimRight"
                };
                ObjectHandleMap.Add(inputTrimObjRight.Handle, inputTrimObjRight);
                ObjectNameMap.Add(inputTrimObjRight.Name, inputTrimObjRight);

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                #endregion

                // Each encoder controller takes one handle for itself. It then passes the counter
                // and a name prefix to setupSubObjects and continues from the value that call
                // returns, so handles used for its sub-objects are not handed out again. These
                // controllers set Handle and Name by plain assignment, which works the same as the
                // initializers above.
                UpperEncoderCtrl = new UpperEncoderCtrlObj(this);
                UpperEncoderCtrl.Handle = currentHandle++;
                UpperEncoderCtrl.Name = "Upper Encoder Controller";
                ObjectHandleMap.Add(UpperEncoderCtrl.Handle, UpperEncoderCtrl);
                ObjectNameMap.Add(UpperEncoderCtrl.Name, UpperEncoderCtrl);
                currentHandle = UpperEncoderCtrl.setupSubObjects(currentHandle, "EncoderU");

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                // Clears the EQ section window flag on the top control of strip 0 only, after the
                // upper encoder controller and before the lower one.
                MyMultiChannelWindow.myStripController.SingleTopControl(0).EQSectionWndExists = false;

                // The lower encoder controller uses the EncoderB prefix and picks up the counter
                // where the upper controller's sub-objects stopped.
                LowerEncoderCtrl = new LowerEncoderCtrlObj(this);
                LowerEncoderCtrl.Handle = currentHandle++;
                LowerEncoderCtrl.Name = "Bottom Encoder Controller";
                ObjectHandleMap.Add(LowerEncoderCtrl.Handle, LowerEncoderCtrl);
                ObjectNameMap.Add(LowerEncoderCtrl.Name, LowerEncoderCtrl);
                currentHandle = LowerEncoderCtrl.setupSubObjects(currentHandle, "EncoderB");

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // The vertical left encoder controller uses the EncoderLV prefix and follows the
                // same handle hand-off as the two above.
                LeftEncoderCtrl = new VerticalLeftEncoderCtrlObj(this);
                LeftEncoderCtrl.Handle = currentHandle++;
                LeftEncoderCtrl.Name = "Left Encoder Controller";
                ObjectHandleMap.Add(LeftEncoderCtrl.Handle, LeftEncoderCtrl);
                ObjectNameMap.Add(LeftEncoderCtrl.Name, LeftEncoderCtrl);
                currentHandle = LeftEncoderCtrl.setupSubObjects(currentHandle, "EncoderLV");

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // The vertical right encoder controller uses the EncoderRV prefix and is the last
                // one in the chain.
                RightEncoderCtrl = new VerticalRightEncoderCtrlObj(this);
                RightEncoderCtrl.Handle = currentHandle++;
                RightEncoderCtrl.Name = "Right Encoder Controller";
                ObjectHandleMap.Add(RightEncoderCtrl.Handle, RightEncoderCtrl);
                ObjectNameMap.Add(RightEncoderCtrl.Name, RightEncoderCtrl);
                currentHandle = RightEncoderCtrl.setupSubObjects(currentHandle, "EncoderRV");

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                                    (MainWindow.SplashScreen.UpdateBarStatus));
                #region ChannelsSetup

                // The channels setup object is named from the STR_ChannelsSetup constant, not a
                // literal.
                channelsSetup = new EcoIndependentWindows.ChannelsSetupObjIW(this)
                {
                    Handle = currentHandle++,
                    Name = STR_ChannelsSetup
                };
                ObjectHandleMap.Add(channelsSetup.Handle, channelsSetup);
                ObjectNameMap.Add(channelsSetup.Name, channelsSetup);

                // The main channels setup window is constructed with true. It is placed at
                // LeftOfCurrentScreen and the OffScreenPositionTop height, made topmost and
                // activated.
                channelsSetupWndMain = new EcoIndependentWindows.ChannelsSetupWndIW(this, true);
                channelsSetupWndMain.Left = LeftOfCurrentScreen;
                channelsSetupWndMain.Topmost = true;
                channelsSetupWndMain.Top = Galritra.MainScreen.OffScreenPositionTop;
                channelsSetupWndMain.Activate();
                #endregion
                #region VcaSetup

                // VCA Setup
                vcaSetup = new EcoIndependentWindows.AssignVCAObjIW(this);
                // The VCA setup object sets Handle and Name by plain assignment before it is
                // registered as VCASetup.
                vcaSetup.Handle = currentHandle++;
                vcaSetup.Name = "VCASetup";
                ObjectHandleMap.Add(vcaSetup.Handle, vcaSetup);
                ObjectNameMap.Add(vcaSetup.Name, vcaSetup);


                // The window is built through VcaSetupWindowIW.Create, not a constructor. It
                // receives the vcaSetup object created just above, so that object must exist
                // first. The caption comes from STR_VCASetup.
                vcaSetupWndMain =
                            EcoIndependentWindows.VcaSetupWindowIW.Create(
                                                        EcoIndependentWindows.VcaSetupWindowIW.VCAMuteType.VCA,
                                                        vcaSetup, this,
                                                        (BaseObject.HardwareEventIds)590, STR_VCASetup, 40);
                vcaSetupWndMain.Left = LeftOfCurrentScreen;
                vcaSetupWndMain.Topmost = true;
                vcaSetupWndMain.Top = Galritra.MainScreen.OffScreenPositionTop;
                vcaSetupWndMain.Activate();
                #endregion
                #region BusSetup


                // The buses setup object is named from STR_BusesSetup and registered like the
                // others.
                busesSetup = new EcoIndependentWindows.BusesSetupObjIW(this)
                {
                    Handle = currentHandle++,
                    Name = STR_BusesSetup
                };
                ObjectHandleMap.Add(busesSetup.Handle, busesSetup);
                ObjectNameMap.Add(busesSetup.Name, busesSetup);

                // The buses setup window gets the same placement, topmost and activate steps as
                // the channels and VCA setup windows.
                busesSetupWndMain = new EcoIndependentWindows.BusesSetupWndIW(this);
                busesSetupWndMain.Left = LeftOfCurrentScreen;
                busesSetupWndMain.Topmost = true;
                busesSetupWndMain.Top = Galritra.MainScreen.OffScreenPositionTop;
                busesSetupWndMain.Activate();
                #endregion
                #region CopyParamsSetup
                // The copy, cue ripple and recall-safe selection frames are all placed at Top 1300
                // and Left -900, then shown and made topmost. The cue ripple frame is a
                // CueRippleSelectionFrameWnd; the other two are SelectionFrameWnd with different
                // frame types.
                cpwnd = new SelectionFrameWnd(this, SelectionFrameWnd.FrameType.Copy);
                cpwnd.Top = 1300;
                cpwnd.Left = -900;
                cpwnd.Show();
                cpwnd.Topmost = true;
                #endregion

                #region SelectionFrameWnd
                // This frame uses the CueRippleParams frame type and keeps the same fixed position
                // as the copy frame.
                CueRippleParamsWnd = new CueRippleSelectionFrameWnd(this, SelectionFrameWnd.FrameType.CueRippleParams);
                CueRippleParamsWnd.Top = 1300;
                CueRippleParamsWnd.Left = -900;
                CueRippleParamsWnd.Show();
                CueRippleParamsWnd.Topmost = true;
                #endregion


                #region SelectionFrameControllerWnd
                // The recall-safe frame uses the Safe frame type and the same fixed position.
                RecallSafeWnd = new SelectionFrameWnd(this, SelectionFrameWnd.FrameType.Safe);
                RecallSafeWnd.Top = 1300;
                RecallSafeWnd.Left = -900;
                RecallSafeWnd.Show();
                RecallSafeWnd.Topmost = true;
                #endregion

                #region OutputPan
                // The output pan, input pan and dynamics extended output windows are only
                // constructed here. Unlike the windows above, they are not positioned, shown or
                // made topmost at this point.
                Outputpanwnd = new OutputPanExtendedWnd(this);
                #endregion

                #region LeftRightPan
                InputPanWnd = new LeftRightPanExtendedWnd(this);
                #endregion

                #region Dynamics Extended Output
                dynextoutput = new DynamicsExtendedOutput(this);
                #endregion

                #region GEQExtendedWnd
                // The GEQ extended window is built around the top controls of output strip 0.
                var topcontrolsoutabusGEQ = MyMultiChannelWindow.myStripController.SingleTopControlOutput(0);


                GEQExtendedWnd = new GraphicEQExtendedWnd(topcontrolsoutabusGEQ);
                // Centres the window horizontally on the primary screen. For example, with a
                // 1920-wide screen and an 800-wide window, Left = 960 - 400 = 560.
                GEQExtendedWnd.Left = (System.Windows.SystemParameters.PrimaryScreenWidth / 2)
                                    - (GEQExtendedWnd.Width / 2);
                GEQExtendedWnd.Top = Galritra.MainScreen.GEQWindowOffScreen;
                GEQExtendedWnd.Show();
                GEQExtendedWnd.Topmost = true;
                // IsShown is cleared even though Show was just called. The window stays at the
                // GEQWindowOffScreen height until it is moved.
                GEQExtendedWnd.IsShown = false;



                #endregion

                #region FxUnitExtended
                // Uses the same horizontal centring as the GEQ window, but at a fixed Top of 2000.
                FxExtendedWnd = new FxUnitExtendedWnd();
                FxExtendedWnd.Left = (System.Windows.SystemParameters.PrimaryScreenWidth / 2) - (FxExtendedWnd.Width / 2);
                FxExtendedWnd.Top = 2000;
                FxExtendedWnd.Show();
                FxExtendedWnd.Topmost = true;
                FxExtendedWnd.IsShown = false;

                // All four single-FX objects share this one window as their baseWindow.
                SingleFXUnit.baseWindow = FxExtendedWnd;
                SingleFXDelay.baseWindow = FxExtendedWnd;
                SingleFXReverb.baseWindow = FxExtendedWnd;
                SingleFXModulation.baseWindow = FxExtendedWnd;
                #endregion

                #region LeftRightSwapWnd

                // The swap windows are not top-level windows. They are four SwapWindow controls
                // added as children of two canvases, mainframe and mainframecustom. On each canvas
                // one sits at Top -300 and one at Top 1400, both at Left 0, set through the Canvas
                // attached properties the parent canvas reads during layout.
                topswapwnd = new SwapWindow(this);
                MyMultiChannelWindow.mainframe.Children.Add(topswapwnd);
                System.Windows.Controls.Canvas.SetLeft(topswapwnd, 0);
                System.Windows.Controls.Canvas.SetTop(topswapwnd, -300);

                bottomswapwnd = new SwapWindow(this);
                MyMultiChannelWindow.mainframe.Children.Add(bottomswapwnd);
                System.Windows.Controls.Canvas.SetLeft(bottomswapwnd, 0);
                System.Windows.Controls.Canvas.SetTop(bottomswapwnd, 1400);

                topswapwndCustom = new SwapWindow(this);
                MyMultiChannelWindow.mainframecustom.Children.Add(topswapwndCustom);
                System.Windows.Controls.Canvas.SetLeft(topswapwndCustom, 0);
                System.Windows.Controls.Canvas.SetTop(topswapwndCustom, -300);

                bottomswapwndCustom = new SwapWindow(this);
                MyMultiChannelWindow.mainframecustom.Children.Add(bottomswapwndCustom);
                System.Windows.Controls.Canvas.SetLeft(bottomswapwndCustom, 0);
                System.Windows.Controls.Canvas.SetTop(bottomswapwndCustom, 1400);

                #endregion

                #region InfoBars
                // The info bars wait off screen; Display/Hide...PopOutgroup move them. The fader
                // data pop-ups sit above the faders and show while enabled.
                BusBarMultiInfo = ShowInfoBar(new MultiBusInfoBar(this), Galritra.MainScreen.OffScreenPositionTop);
                // VcaInfoBar and BusInfoBar are two plain InformationBar instances.
                // FaderDataPopupInfo is placed at VcaInfoBarPositionTop instead of the off-screen
                // height.
                VcaInfoBar = ShowInfoBar(new InformationBar(), Galritra.MainScreen.OffScreenPositionTop);
                BusInfoBar = ShowInfoBar(new InformationBar(), Galritra.MainScreen.OffScreenPositionTop);
                FaderDataPopupInfo = ShowInfoBar(new DataPopupInfoBar(), Galritra.MainScreen.VcaInfoBarPositionTop);
                #endregion

                #region BusPanController Object
                // The bus pan controller is registered first. It then builds its sub-objects and
                // maps its state variable ids to the multi-bus info bar, so BusBarMultiInfo must
                // already exist when this runs.
                BusPanControllerObject = new BusPanControlObj(this)
                {
                    Handle = currentHandle++,
                    Name = "BusesPanController"
                };
                ObjectHandleMap.Add(BusPanControllerObject.Handle, BusPanControllerObject);
                ObjectNameMap.Add(BusPanControllerObject.Name, BusPanControllerObject);
                BusPanControllerObject.CreateSubObjects();
                BusPanControllerObject.MapSVIdsToWndObjMap(BusBarMultiInfo);
                #endregion

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                #endregion

                // Three progress steps in a row with no work between them.
                MainWindow.SplashScreen.Dispatcher.Invoke(new Action(
                    MainWindow.SplashScreen.UpdateBarStatus));

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // Fixes the output bus area width at 8 × 63 = 504.
                MyMultiChannelWindow.OutputBuses_Width = 8 * 63;

                MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));

                // SwitchObj.Factory takes the handle and name as arguments instead of an
                // initializer. The result is registered from its own Handle and Name.
                var fsw = SwitchObj.Factory(this, currentHandle++, "LeftFaderCal");
                ObjectHandleMap.Add(fsw.Handle, fsw);
                ObjectNameMap.Add(fsw.Name, fsw);

                // Extra objects are added after the switch and before any channel object, so their
                // handles come between the two.
                AddExtraObjects();
                // allocate flip objs
                var myflip = new InputChannelCtrlObjBus[BaseObject.MaxInputChannels];

                // The start time is taken just before the input channel loops. The duration
                // reported after both of them covers both loops, including every progress step
                // they trigger.
                DateTime startime = DateTime.Now;
                MainWindow.SplashScreen.Dispatcher.Invoke(new Action(
                    MainWindow.SplashScreen.UpdateBarStatus));
                #region VCAFix
                // Runs from MinInputChannels up to MaxInputChannels - 1, indexing IpCtlObjArray
                // and the name table directly by channel number. Slots below MinInputChannels are
                // left untouched.
                for (int i=Galritra.Objects.BaseObject.MinInputChannels;i< Galritra.Objects.BaseObject.MaxInputChannels;i++)
                {
                    IpCtlObjArray[i] = new InputChannelCtrlObj(this, i,false,0);
                    IpCtlObjArray[i].Handle = currentHandle++;
                    IpCtlObjArray[i].Name = Galritra.Objects.BaseObject.InputChannelCltrNames[i];
                    ObjectHandleMap.Add(IpCtlObjArray[i].Handle, IpCtlObjArray[i]);
                    ObjectNameMap.Add(IpCtlObjArray[i].Name, IpCtlObjArray[i]);

                    // Fetches strip i's top, bottom and middle controls and hands them to the
                    // channel object before its map is filled.
                    TopControls ctrl = MyMultiChannelWindow.myStripController.SingleTopControl(i);
                    BottomControls bot = MyMultiChannelWindow.myStripController.SingleBottomControl(i);
                    MiddleControls mid = MyMultiChannelWindow.myStripController.SingleMiddleControl(i);
                    IpCtlObjArray[i].setupGuiObjects(ctrl, mid, bot);

                    // After this progress step, the channel's own WindObjMap receives its entries.
                    // The keys are the same for every channel, but each channel object has its own
                    // map, so they do not collide. Filter, EQ band, input selection, gain mode,
                    // trim and dynamics status ids all point at the strip's top control.
                    MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                        (MainWindow.SplashScreen.UpdateBarStatus));

                    // top Controls
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HPF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HPF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.EQ_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LF_GainStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LF_QStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LF_ShelfStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_GainStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_QStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LMF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_GainStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_QStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HMF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HF_GainStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HF_QStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.HF_ShelfStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LPF_FreqStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LPF_BypassStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.LeftInputStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.RightInputStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.DanDuganSwStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MicGainRightStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlMode, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.InputGainControlModeRight, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MainInputTypeLeft, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MainInputTypeRight, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.FilterSwStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.FilterFrequency, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Compressor_GainReduction, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Gate_InOut, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Compressor_InOut, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.GateState, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStatus, ctrl);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.TrimStatusRight, ctrl);

                    // bottom control
                    bot = MyMultiChannelWindow.myStripController.SingleBottomControl(i);

                    // Pan, sub-pan, width, routing, pan-to-group, both meters, balance, VCA, mute,
                    // open status, name and safe indicator ids point at the strip's bottom
                    // control.
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_PanStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_SubPanStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_WidthStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_Routing_Status, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.PanToGrpStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MeterLeft, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.MeterRight, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mix_BalanceStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.VCA_Status, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.Mute_Status, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.ChannelOpenStatus, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.ChannelName, bot);
                    IpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.InputChannelCtlSvIds.SafeIndicator, bot);

                }
                // firsttime starts false and is set true at the end of the first pass, so the
                // blocks guarded by !firsttime run only for channel MinInputChannels. Those blocks
                // write to the surface's own WindObjMap, whose keys do not depend on i. Running
                // them on later channels would add the same keys again.
                bool firsttime = false;
                for (int i = Galritra.Objects.BaseObject.MinInputChannels; i < Galritra.Objects.BaseObject.MaxInputChannels; i++)
                {
                    MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                    // The bus object for channel i is stored in myflip at index i. It registers
                    // under the name from InputChannelBusCltrNames[i].
                    myflip[i] = new InputChannelCtrlObjBus(this, i);

                    myflip[i].Handle = currentHandle++;
                    myflip[i].Name = Galritra.Objects.BaseObject.InputChannelBusCltrNames[i];
                    ObjectHandleMap.Add(myflip[i].Handle, myflip[i]);
                    ObjectNameMap.Add(myflip[i].Name, myflip[i]);

                    // The middle control supplies the bus controls. The top control supplies the
                    // dynamics control mapped just below.
                    MiddleControls midctrl = MyMultiChannelWindow.myStripController.SingleMiddleControl(i);
                    TopControls ctrl = MyMultiChannelWindow.myStripController.SingleTopControl(i);

                    if (!firsttime)
                    {
                        // The surface-level gate state and meter data ids are bound to the first
                        // channel's dynamics control only.
                        WindObjMap.Add(StateVariableIDs.SurfaceDeviceIDs.GateState, ctrl.TopControls_DynamicsControl);
                        WindObjMap.Add(StateVariableIDs.SurfaceDeviceIDs.MeterData, ctrl.TopControls_DynamicsControl);
                    }

                    // The stereo buttons and the panning values must map to each of the 24 channels
                    StateVarsString stv;
                    StateVarsSwitch sv;
                    int index;
                    MelriRa.GUIControls.BusControlSmall bsc;
                    // All these counters restart for each channel, so every channel reads the same
                    // names, modes and stereo values and uses the same busMin ids, in its own map.
                    // For each bus control j, the loop uses two name indices, one PannerMin id,
                    // two stereoMin ids, two panningMin ids, two captionMin ids, one stereo offset
                    // and five busMin ids.
                    int idx_stringMax = 0;
                    int idx_offsetMax = 1;
                    // These are the caption text values       
                    int panningMin = 124;
                    int stereoMin = 52;
                    // These are the panning values
                    int PannerMin = 196;
                    int captionMin = 124;
                    int busMin = 64;
                    // Each bus control holds a left/right pair, so there are MaxOutputChannels / 2
                    // of them. Trace for j = 0: names 0 and 1, panner 196, stereo 52 and 53,
                    // labels 124 and 125, modes from 124 and 125, stereo key 1, bus ids 64 to 68.
                    // For j = 1: names 2 and 3, panner 197, stereo 54 and 55, labels 126 and 127,
                    // stereo key 2, bus ids 69 to 73.
                    for (var j = 0; j < BaseObject.MaxOutputChannels / 2; j++)
                    {
                        bsc = midctrl.getBusControl(j);
                        // The TryGetValue result is not checked, so every name index from 0 to
                        // MaxOutputChannels - 1 is expected to be present in MapIndexName.
                        MapIndexName.TryGetValue(idx_stringMax++, out stv);
                        bsc.BusA_LeftName_Value = stv.Data;

                        if (!firsttime)
                        {
                            // Only the first channel's bus controls are bound here: one panner id,
                            // two stereo ids and two panning label ids per pair, each counter
                            // moving up by the amount it uses.
                            WindObjMap.Add((StateVariableIDs.SurfaceDeviceIDs)PannerMin++, bsc);

                            WindObjMap.Add((StateVariableIDs.SurfaceDeviceIDs)stereoMin++, bsc);
                            WindObjMap.Add((StateVariableIDs.SurfaceDeviceIDs)stereoMin++, bsc);

                            // The panning Labels

                            WindObjMap.Add((StateVariableIDs.SurfaceDeviceIDs)panningMin++, bsc);
                            WindObjMap.Add((StateVariableIDs.SurfaceDeviceIDs)panningMin++, bsc);

                        }
                        // captionMin starts at the same 124 as panningMin. So the mode lookups for
                        // pair j use the same surface ids (124 + 2j and 125 + 2j) that the first
                        // channel binds as panning labels.
                        SvMapBusControlIndex.TryGetValue(
                            (StateVariableIDs.SurfaceDeviceIDs)captionMin++, out index);
                        bsc.BusA_LeftMode_Value = index;

                        MapIndexName.TryGetValue(idx_stringMax++, out stv);
                        bsc.BusA_RightName_Value = stv.Data;

                        SvMapBusControlIndex.TryGetValue(
                            (StateVariableIDs.SurfaceDeviceIDs)captionMin++, out index);
                        bsc.BusA_RightMode_Value = index;

                        // MapBusOffsetToStereoValue is read from key 1 upward, so pair j reads key
                        // j + 1. Its Data is cast to int for the stereo value.
                        MapBusOffsetToStereoValue.TryGetValue(idx_offsetMax++, out sv);
                        bsc.BusAStereo_Value = (int)sv.Data;

                        // Five consecutive input channel ids per pair go into this channel's own
                        // map, all pointing at the same bus control. For example, pair 0 uses 64
                        // to 68 and pair 3 uses 79 to 83.
                        myflip[i].WindObjMap.Add(
                            (StateVariableIDs.InputChannelCtlSvIds)busMin++, bsc);
                        myflip[i].WindObjMap.Add(
                            (StateVariableIDs.InputChannelCtlSvIds)busMin++, bsc);
                        myflip[i].WindObjMap.Add(
                            (StateVariableIDs.InputChannelCtlSvIds)busMin++, bsc);
                        myflip[i].WindObjMap.Add(
                            (StateVariableIDs.InputChannelCtlSvIds)busMin++, bsc);
                        myflip[i].WindObjMap.Add(
                            (StateVariableIDs.InputChannelCtlSvIds)busMin++, bsc);
                    }
                    // Set at the end of every pass, but it only changes something after the first
                    // one.
                    firsttime = true;
                }

                DateTime donetime = DateTime.Now;
                TimeSpan TimeDiff = donetime - startime;
                // The TimeSpan is written in its default format, for example "Duration
                // 00:00:01.2345678".
                base.EcoReportData(String.Format("Duration {0}", TimeDiff));
                #endregion
                #region VCAFix
                // Output strips number MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots.
                // OpCtlObjArray and the strip controller must cover that many indices. Names come
                // from getOutputChannelCltrNames with the index cast to ushort.
                for (int i = 0; i < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots; i++)
                {
                    MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                    OpCtlObjArray[i] = new OutputChannelCtrlObj(this, i, false, 0);
                    OpCtlObjArray[i].Handle = currentHandle++;
                    OpCtlObjArray[i].Name = Galritra.Objects.BaseObject.getOutputChannelCltrNames((ushort)i);
                    ObjectHandleMap.Add(OpCtlObjArray[i].Handle, OpCtlObjArray[i]);
                    ObjectNameMap.Add(OpCtlObjArray[i].Name, OpCtlObjArray[i]);

                    // Gate, Q and GQ controls, plus every dynamics filter frequency and Q id,
                    // point at the top strip's FGQ control.
                    TopControlsOutputChannels ctrl = MyMultiChannelWindow.myStripController.SingleTopControlOutput(i);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICGQControl,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICGateControl,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICQControl,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterACFFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterACTFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterCompFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterDeessFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterExpFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterLFFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterHFFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterLMFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterHMFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterHPFFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterLPFFrequency,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterACFQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterACTQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterCompQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterDeessQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterExpandQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterLFQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterHFQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterLMQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICFilterHMQ,
                                                    ctrl.TopControlsOutputChannels_FGQControl);


                    // Trim input gain and phase invert point at the top strip's trim control.
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.TRIMInputGain,
                                                    ctrl.TopControlsOutputChannels_TrimControl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.TRIMPhaseInverted,
                                                    ctrl.TopControlsOutputChannels_TrimControl);

                    // DYNAMICOutputControl is the one id bound to the whole top control rather
                    // than to one of its children.
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICOutputControl,
                                                    ctrl);

                    // Bottom controls
                    BottomControlsOutputChannels bot = MyMultiChannelWindow.myStripController.SingleBottomControlOutput(i);
                    // Dynamics on, pan preset, automixer, gain ramp time, stereo enabled,
                    // dynamics-is-on and complement pair ids point at the bottom strip's output
                    // pan control.
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DynamicsIsOn,
                                                    bot.OutputPanCtrl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICPanPresetValue,
                                                    bot.OutputPanCtrl);
                    OpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.OutputChannelCtlSvIds.AUTOMixerIsOn,
                                                    bot.OutputPanCtrl);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICGainRampTime,
                                                    bot.OutputPanCtrl);
                    OpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.OutputChannelCtlSvIds.DYNAMICStereoEnabled,
                                                    bot.OutputPanCtrl);
                    OpCtlObjArray[i].WindObjMap.Add(StateVariableIDs.OutputChannelCtlSvIds.DYNAMICDynamicsIsOn,
                                                    bot.OutputPanCtrl);

                    // Current output value, level gain and VU scale ids point at the bottom strip
                    // itself.
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICCurrentOutputValue,
                                                    bot);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.OutputLevelGain,
                                                    bot);
                    // Although it sits among the bottom entries, the compressor level id points at
                    // the top strip's compressor control.
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.OutputCompLevel,
                                                    ctrl.topctrlOutputCompressor);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.TrimVUScale,
                                                    bot);
                    OpCtlObjArray[i].WindObjMap.Add(
                                                    StateVariableIDs.OutputChannelCtlSvIds.DYNAMICComplementPairIsEnabled,
                                                    bot.OutputPanCtrl);
                }
                #endregion
                #region VCAFix
                // flip2 has one slot per output strip, the same count as the loop above.
                var flip2 = new OutputChannelCtrlObjBus[Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots];

                // botFlip and midFlip are declared once outside the loop and reassigned for each
                // strip.
                BottomControlsOutputChannels botFlip=null;
                MiddleControlsOutputChannels midFlip=null;

                for (int i = 0; i < Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + Galritra.Objects.BaseObject.NumberOfExtraSlots; i++)
                {
                    MainWindow.SplashScreen.Dispatcher.Invoke(new Action
                    (MainWindow.SplashScreen.UpdateBarStatus));
                    flip2[i] = new OutputChannelCtrlObjBus(this, i);

                    flip2[i].Handle = currentHandle++;
                    flip2[i].Name = Galritra.Objects.BaseObject.getOutputChannelBusCltrNames((ushort)i);
                    ObjectHandleMap.Add(flip2[i].Handle, flip2[i]);
                    ObjectNameMap.Add(flip2[i].Name, flip2[i]);

                    botFlip = MyMultiChannelWindow.myStripController.SingleBottomControlOutput(i);
                    midFlip = MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(i);
                    // Strip indices fall into three ranges: mix strips first, then output buses,
                    // then extra slots. Say there are 3 mix channels, 16 outputs and 5 extra
                    // slots: strips 0 to 2 are mix strips, 3 to 18 are buses named from
                    // MapIndexName[i - 3] (0 to 15), and 19 to 23 are extra slots.
                    if (i < Galritra.Objects.BaseObject.MaxMixChannels)
                    {
                        // Only strips 0, 1 and 2 are named from the three mix bus name state
                        // variables. Any further mix strip gets no name here.
                        if (i == 0)
                            botFlip.StripeChannelNameOutput.TextValue_Value = BusLMixLeftBusName.Data.ToString();
                        if (i == 1)
                            botFlip.StripeChannelNameOutput.TextValue_Value = BusRMixRightBusName.Data.ToString();
                        if (i == 2)
                            botFlip.StripeChannelNameOutput.TextValue_Value = BusCMixLeftBusName.Data.ToString();
                    }
                    else if (i < Galritra.Objects.BaseObject.MaxOutputChannels+Galritra.Objects.BaseObject.MaxMixChannels)
                    {
                        StateVarsString CharTextData;
                        // The MapIndexName index is the strip index minus MaxMixChannels, so the
                        // first bus strip reads entry 0. This result is also not checked.
                        MapIndexName.TryGetValue(i- Galritra.Objects.BaseObject.MaxMixChannels, out CharTextData);
                        botFlip.StripeChannelNameOutput.TextValue_Value = CharTextData.Data.ToString();
                    }
                    else
                    {
                        // In extra-slot strips every bus control is hidden, and both the middle
                        // and bottom controls are flagged as monitor strips.
                        for (int ch = 0; ch < Galritra.Objects.BaseObject.MaxOutputChannels; ch++)
                            midFlip.getBusControl(ch).Visibility = System.Windows.Visibility.Hidden;
                        midFlip.MonitorStrip = true;
                        botFlip.MonitorStrip = true;
                        // Names follow the offset from the first extra slot. With more than two
                        // listen channels, offsets 0 to 4 become Monitor L, Monitor R, Monitor C,
                        // Phone L and Phone R. Otherwise only offsets 0 and 1 are named, Phone L
                        // and Phone R. Higher offsets get no name here.
                        if(Galritra.Objects.BaseObject.MaxListenChannels>2)
                        {
                            if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Monitor L";
                            else if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + 1))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Monitor R";
                            else if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + 2))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Monitor C";
                            else if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + 3))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Phone L";
                            else if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + 4))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Phone R";
                        }
                        else
                        {
                            if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Phone L";
                            else if (i == (Galritra.Objects.BaseObject.MaxOutputChannels + Galritra.Objects.BaseObject.MaxMixChannels + 1))
                                botFlip.StripeChannelNameOutput.TextValue_Value = "Phone R";
                        }
                    }
                    MelriRa.GUIControls.BusControlSmallOutput bsc;
                    var idx_stringMax = 0;
                    // The ids start at 45 and step by 4 per bus control, for every strip including
                    // the monitor strips. j = 0 binds 45, 47 and 48; j = 1 binds 49, 51 and 52.
                    // The third id, 48 + 4j, always equals idx_offsetMax + 3 before the step. The
                    // id at idx_offsetMax + 1 (46, 50, …) is not bound here.
                    var idx_offsetMax = 45;
                    for (var j = 0; j < BaseObject.MaxOutputChannels; j++)
                    {
                        bsc = midFlip.getBusControl(j);
                        StateVarsString stv;
                        // The left name on bus control j comes from MapIndexName[j], the same
                        // entry the bus strip for output j was named from above.
                        MapIndexName.TryGetValue(idx_stringMax++, out stv);
                        bsc.BusA_LeftName_Value = stv.Data;

                        flip2[i].WindObjMap.Add(
                            (StateVariableIDs.OutputChannelCtlSvIds)idx_offsetMax, bsc);
                        flip2[i].WindObjMap.Add(
                            (StateVariableIDs.OutputChannelCtlSvIds)(idx_offsetMax + 2), bsc);
                        flip2[i].WindObjMap.Add(
                            (StateVariableIDs.OutputChannelCtlSvIds)(48 + j * 4), bsc);

                        idx_offsetMax += 4;
                    }

                    // Each output bus strip advances the counter twice: once for its own handle
                    // and once here. The second value goes to no object in this method.
                    currentHandle++;
                }
                #endregion
                // Custom objects are created last. This runs only if nothing above threw, and
                // their handles continue after everything built here.
                CreateCustomObjects();


            }
            catch (Exception ex)
            {
                // The exception text is logged under the ProcessName category and a stack dump
                // follows. It is not rethrown, so the caller sees a normal return even when setup
                // stopped part way.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(
String.Format(ex.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Shows an info bar at the multi-channel window's left edge and the given height, on top.
        /// </summary>
        private T ShowInfoBar<T>(T bar, double top) where T : System.Windows.Window
        {
            // Reads MyMultiChannelWindow.Left at call time, so that window has to be positioned
            // before any info bar is created.
            bar.Left = MyMultiChannelWindow.Left;
            bar.Top = top;
            bar.Show();
            bar.Topmost = true;
            // Returns the same instance typed as T, so each call site can assign it straight to a
            // field of the specific bar type.
            return bar;
        }
    }
}
