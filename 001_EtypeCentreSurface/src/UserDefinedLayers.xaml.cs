/*
 * Shows the user-defined layers as a panel of buttons and lets the operator bind, unbind, edit or
 * delete them. updatePage empties both lists and the panel, asks myCdm.UserLayerSetup to find
 * layers, then CheckforLayers turns each XML file in the settings folder into a LayerLibItem and a
 * matching UserLayerControl button; the two lists are paired by layer name. A button press is
 * queued in a static queue and drained by a 10 ms DispatcherTimer, and LayerSelect then acts on
 * the pressed layer. Every action is sent out by writing a layer name or switch value into a state
 * variable from myCdm.SvMap and calling NotifySubscriber. Delete and edit modes switch each other
 * off, and change the border and the button modes until ResetModeImages restores them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml.Linq;

using Galritra;
using Galritra.Objects;
using CDC_Globals;
using GalritraObjects = Galritra.Objects;
using Microsoft.Win32;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Diagnostics;

namespace Etype_CentreSurface 
{
    /// <summary>
    /// Interaction logic for UserDefinedLayers.xaml
    /// </summary>
    public partial class UserDefinedLayers : Window
    {

        /// <summary>
        /// Folder of layer definitions, one XML file per layer; every file in it is read and parsed
        /// by CheckforLayers.
        /// </summary>
        private static string _SettingsPath = "C:\\Galritra\\GalritraLayers";
        private bool _DeleteMode = false;
        /// <summary>
        /// Setting this also shows or hides the DelModeText label, so the label always matches the
        /// flag.
        /// </summary>
        private bool DeleteMode
        {
            get
            {
                return _DeleteMode;
            }
            set
            {
                _DeleteMode = value;
                if (value)
                {
                    DelModeText.Visibility = Visibility.Visible;
                }
                else
                {
                    DelModeText.Visibility = Visibility.Hidden;
                }
            }
        }

        private bool _EditMode = false;
        /// <summary>
        /// Setting this also shows or hides the EditModeText label, in the same way as DeleteMode.
        /// </summary>
        private bool EditMode
        {
            get
            {
                return _EditMode;
            }
            set
            {
                _EditMode = value;
                if (value)
                {
                   EditModeText.Visibility = Visibility.Visible;
                }
                else
                {
                    EditModeText.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Cleared by the constructor on single-PC console types; while false, CheckforLayers
        /// leaves out COM_LAYER files, so those layers get no button and no list entry.
        /// </summary>
        public bool ControlTypeAllowed = true;
        /// <summary>
        /// Set per file inside CheckforLayers, and true only when the registry names one of the
        /// 32-channel single-PC consoles listed there.
        /// </summary>
        private bool IsDualScreen = false;
        private static UserDefinedLayers instance;
        /// <summary>
        /// LayersList and ButtonsList are filled together, one entry each per loaded file, and are
        /// paired by Name and NameValue through List.Find; with two layers of the same name, only
        /// the first one is ever found.
        /// </summary>
        public List<LayerLibItem> LayersList = new List<LayerLibItem>();
        public List<EcoIndependentWindows.UserLayerControl> ButtonsList = new List<EcoIndependentWindows.UserLayerControl>();
        /// <summary>
        /// These values are stored as ints in UserLayerControl.ModeValue: 0 NotActive, 1 Active, 2
        /// Delete, 3 Edit. A loaded file's Active flag converts straight to 0 or 1 here.
        /// </summary>
        private enum ButtonModes
        {
            NotActive,
            Active,
            Delete,
            Edit,
        }
        private CentreSurfaceDm myCdm;
        /// <summary>
        /// Static FIFO of pressed buttons; its front entry is the one being selected, and
        /// QueueTimerCallback removes entries one tick at a time.
        /// </summary>
        private static Queue MyLayerList;
        private LayerLibItem _leftActive = null;
        /// <summary>
        /// Its setter also pulses the left-screen button-light event on the CDC8 3840x1080
        /// single-PC console, so the button lights can be refreshed after a change.
        /// </summary>
        public LayerLibItem LeftActiveLayer
        {
            get { return _leftActive; }
            set
            {
                _leftActive = value;
                if (GalritraObjects.BaseObject.CDC_Consoletype == GalritraObjects.BaseObject.eCDC_ConsoleType.CDC8_3840x1080_SinglePC)
                {
                    BtnLedOnlyUpdate = true;
                    // The same one-byte buffer is sent first with 0x01 and then with 0x00, which
                    // makes a pulse in two calls.
                    byte[] Data = new byte[1];
                    Data[0] = 0x01;
                    myCdm.HardwareEventFunction(Data, GalritraObjects.BaseObject.HardwareEventIds.UserAllButtonLightDetect_LeftScreen);

                    Data[0] = 0x00;
                    myCdm.HardwareEventFunction(Data, GalritraObjects.BaseObject.HardwareEventIds.UserAllButtonLightDetect_LeftScreen);
                }
            }
        }

        private LayerLibItem _rightActive = null;
        /// <summary>
        /// Unlike the left setter, this one sets BtnLedOnlyUpdate on every console type; it sends
        /// the light pulse only on the CDC8 3840x1080 single-PC console.
        /// </summary>
        public LayerLibItem RightActiveLayer
        {
            get { return _rightActive; }
            set
            {
                _rightActive = value;
                BtnLedOnlyUpdate = true;
                if (GalritraObjects.BaseObject.CDC_Consoletype == GalritraObjects.BaseObject.eCDC_ConsoleType.CDC8_3840x1080_SinglePC)
                {
                    byte[] Data = new byte[1];
                    Data[0] = 0x01;
                    myCdm.HardwareEventFunction(Data, GalritraObjects.BaseObject.HardwareEventIds.UserAllButtonLightDetect_RightScreen);

                    Data[0] = 0x00;
                    myCdm.HardwareEventFunction(Data, GalritraObjects.BaseObject.HardwareEventIds.UserAllButtonLightDetect_RightScreen);
                }
            }
        }

        /// <summary>
        /// Runs every 10 ms once started, and each tick removes one queued press; see
        /// Btnadd_MouseDown and QueueTimerCallback.
        /// </summary>
        public readonly DispatcherTimer QueueTimer = new DispatcherTimer();
        private const string STR_DefaultMaster = "Default Master";

        public bool BtnLedOnlyUpdate = false;

        /// <summary>
        /// Fills the central screen below the notification bar, adds itself to
        /// myCdm.CentralWindows, decides ControlTypeAllowed from the registry and the console type,
        /// and loads the layers. The timer is set up last, after updatePage, and is not started
        /// here.
        /// </summary>
        public UserDefinedLayers(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            this.Height = GalritraObjects.BaseObject.CentralScrenHeight;
            this.Width = GalritraObjects.BaseObject.CentralScreenWidth;
            // The content area is the screen height minus the notification bar and is pushed down
            // by the same amount, so it sits just below the bar.
            this.MetaContainer.Height = GalritraObjects.BaseObject.CentralScrenHeight- GalritraObjects.BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = GalritraObjects.BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, GalritraObjects.BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = System.Windows.ResizeMode.NoResize;
            this.BorderColourSV_Value = Brushes.White;
            this.BorderThicknessSV_Value = 2;
            this.myCdm = cdm;
            myCdm.CentralWindows.Add(this);
            RegistryKey rk;
            // If the CDC info key cannot be opened, ControlTypeAllowed keeps its value from this
            // check; only the console-type check below can still clear it.
            if ((rk = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                string s = (string)rk.GetValue("CDC8_ConsoleType");
                if (s == "CDC8-16 Single PC" || s == "CDC8-32 Single PC")
                {
                    ControlTypeAllowed = false;
                }
            }
            if (GalritraObjects.BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC7_3840x1080_SinglePC)
            {
                ControlTypeAllowed = false;
            }

            updatePage();
            this.QueueTimer.Interval = TimeSpan.FromMilliseconds(10);
            this.QueueTimer.Tick += new EventHandler(QueueTimerCallback);
        }

        /// <summary>
        /// Keeps one window in the static instance field. The arguments are only used on the first
        /// call, and later calls just bring the existing window forward.
        /// </summary>
        public static UserDefinedLayers Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new UserDefinedLayers(screenNumber, cdm);
            }

            instance.Activate();
            return instance;
        }


        /// <summary>
        /// Border brush for this window: white in normal mode, red in delete mode and yellow in
        /// edit mode.
        /// </summary>
        public static readonly DependencyProperty BorderColourSV_Property = DependencyProperty.Register(
            "BorderColourSV_Value", typeof(System.Windows.Media.Brush),
            typeof(UserDefinedLayers));

        public System.Windows.Media.Brush BorderColourSV_Value
        {
            get { return (System.Windows.Media.Brush)this.GetValue(BorderColourSV_Property); }
            set { this.SetValue(BorderColourSV_Property, value); }
        }

        /// <summary>
        /// Border thickness: 2 in normal mode and 5 in delete or edit mode.
        /// </summary>
        public static readonly DependencyProperty BorderThicknessSV_Property = DependencyProperty.Register(
            "BorderThicknessSV_Value", typeof(int), typeof(UserDefinedLayers));

        public int BorderThicknessSV_Value
        {
            get { return (int)this.GetValue(BorderThicknessSV_Property); }
            set { this.SetValue(BorderThicknessSV_Property, value); }
        }

        /// <summary>
        /// Opens the layer setup window for a new layer, depending on the USERMOD_EDIT_GETCONTROLS
        /// switch. A value of 0 or above 1 resets the switch, hands it to the setup window, clears
        /// that window and slides it in. A value of 1 only notifies the subscribers again. Either
        /// way, delete and edit modes end.
        /// </summary>
        private void AddNewLayer_Click(object sender, RoutedEventArgs e)
        {
            StateVars SvTemp;
            bool success = myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_EDIT_GETCONTROLS, out SvTemp);
            int saction = ((StateVarsSwitch)SvTemp).Data;
            if (saction == 0 || saction > 1)
            {
                ((StateVarsSwitch)SvTemp).Data = 0;
                myCdm.UserLayerWndSetup.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)SvTemp;
                SvTemp.NotifySubscriber();
                myCdm.UserLayerWndSetup.ClearLayer(true);
                myCdm.UserLayerWndSetup.Show();
                // Animates the setup window's Top to 0 over 0.2 s, so it slides to the top of the
                // screen.
                DoubleAnimation anim = new DoubleAnimation(0, TimeSpan.FromSeconds(0.2));
                myCdm.UserLayerWndSetup.BeginAnimation(TopProperty, anim);
                myCdm.UserLayerWndSetup.Activate();
            }
            else if (saction == 1)
            {
                SvTemp.NotifySubscriber();
            }
            DeleteMode = false;
            EditMode = false;
            ResetModeImages();
        }


        /// <summary>
        /// Builds one button and one LayerLibItem from each file in _SettingsPath. Any exception
        /// (missing folder, unreadable XML, missing attribute, colour index out of range) ends the
        /// whole loop. It is logged as critical, and the layers read before it stay loaded.
        /// </summary>
        private void CheckforLayers()
        {
            try
            {
                IEnumerable<string> Files = Directory.EnumerateFiles(_SettingsPath);
                string result = string.Empty;
                foreach (string s in Files)
                {
                    using (var sr = new StreamReader(s))
                    {
                        result = sr.ReadToEnd();
                        sr.Close();
                        sr.Dispose();
                    }

                    XDocument xdoc = XDocument.Parse(result);
                    string name = xdoc.Root.Attribute("Name").Value;
                    // The enum name of the type is kept so that its first letter becomes the
                    // button's TypeValue; for example MASTER_LAYER gives "M", which
                    // ClearModeImages checks for.
                    string et = ((LayerLibItem.LayerType)Convert.ToInt16(xdoc.Root.Attribute("Type").Value)).ToString();
                    // Colour is an index into CustomLayerColourOrderColor, not a colour value.
                    int colour = Convert.ToInt16(xdoc.Root.Attribute("Colour").Value);
                    bool actived = Convert.ToBoolean(xdoc.Root.Attribute("Active").Value);
                    LayerLibItem.LayerType ltype = (LayerLibItem.LayerType)Convert.ToInt16(xdoc.Root.Attribute("Type").Value);
                    if (ltype == LayerLibItem.LayerType.COM_LAYER && !this.ControlTypeAllowed)
                    {
                         continue;
                    }

                    EcoIndependentWindows.UserLayerControl homeBtn = new EcoIndependentWindows.UserLayerControl()
                    {
                        NameValue = name,
                        TypeValue = et.First().ToString(),
                        ModeValue = Convert.ToInt16(actived),
                        BackgroundColour = GalritraObjects.BaseObject.CustomLayerColourOrderColor[colour],
                        Margin = new Thickness(10, 5, 5, 5),
                        Width = 120,
                        Height = 80
                    };

                    // Both start as true for every file; for example a COM_LAYER file always ends
                    // up with IsonLeftSide and IsonLeftScreen set to true.
                    bool onLeftSide = true;
                    bool onLeftScreen = true;
                    if (ltype != LayerLibItem.LayerType.COM_LAYER)
                    {
                        // Common layers and files without OnLeftSide (or IsonLeftScreen) keep
                        // these values true, set afresh for each file.
                        if (xdoc.Root.Attribute("OnLeftSide") != null)
                        {
                            onLeftSide = Convert.ToBoolean(xdoc.Root.Attribute("OnLeftSide").Value);
                            if (xdoc.Root.Attribute("IsonLeftScreen") != null)
                            {
                                onLeftScreen = Convert.ToBoolean(xdoc.Root.Attribute("IsonLeftScreen").Value);
                            }
                            homeBtn.SideValue = onLeftSide;
                            // Reset for each file that has OnLeftSide, so a file's screen setting
                            // is used only when the registry names a 32-channel single-PC console;
                            // on other consoles IsonLeftScreen is forced to true below.
                            IsDualScreen = false;
                            RegistryKey rk;
                            if ((rk = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
                            {
                                string consoleType = (string)rk.GetValue("CDC8_ConsoleType");
                                if (consoleType == "CDC8-32 Single PC" || consoleType == "CDC7-32 Single PC" || consoleType == "CDC7s-32 Single PC")
                                {
                                    homeBtn.ScreenValue = onLeftScreen;
                                    IsDualScreen = true;
                                }
                            }
                        }
                    }

                    // After a reload in delete mode, inactive buttons other than Default Master
                    // come back already marked for deletion, as btnDelLayer_Click would mark them.
                    if (DeleteMode)
                    {
                        if (Convert.ToInt16(actived) != 1 && name != STR_DefaultMaster)
                        {
                            homeBtn.ModeValue = (int)ButtonModes.Delete;
                        }
                    }

                    // MouseDown does the selection through the queue, and the Preview handlers
                    // only set the pressed look of the button.
                    homeBtn.MouseDown += new MouseButtonEventHandler(Btnadd_MouseDown);
                    homeBtn.PreviewMouseDown += new MouseButtonEventHandler(Btnadd_PreviewMouseDown);
                    homeBtn.PreviewMouseUp += new MouseButtonEventHandler(Btnadd_PreviewMouseUp);

                    LayerButtonPanel.Children.Add(homeBtn);
                    ButtonsList.Add(homeBtn);
                    LayerLibItem newLayer = new LayerLibItem();
                    newLayer.Name = name;
                    newLayer.Type = ltype;
                    newLayer.Colour = colour;
                    newLayer.Active = actived;
                    newLayer.IsonLeftSide = onLeftSide;
                    if (IsDualScreen)
                    {
                        newLayer.IsonLeftScreen = onLeftScreen;
                    }
                    else
                    {
                        newLayer.IsonLeftScreen = true;
                    }
                    // Number is read last, so a file without it still adds its button to the panel
                    // before the exception drops the layer from LayersList.
                    newLayer.Number = Convert.ToInt16(xdoc.Root.Attribute("Number").Value);
                    LayersList.Add(newLayer);

                    // An active master layer becomes the active layer of its screen, and this
                    // setter sends the light pulse on the CDC8 single-PC console.
                    if (newLayer.Active)
                    {
                        if (newLayer.Type == LayerLibItem.LayerType.MASTER_LAYER)
                        {
                            if (newLayer.IsonLeftScreen)
                            {
                                LeftActiveLayer = newLayer;
                            }
                            else
                            {
                                RightActiveLayer = newLayer;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Logger.Write($"Exception {ex}", EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Clears the pressed look of the button when the mouse is released.
        /// </summary>
        private void Btnadd_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            ((EcoIndependentWindows.UserLayerControl)sender).ButtonPressValue = false;
        }

        private void Btnadd_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ((EcoIndependentWindows.UserLayerControl)sender).ButtonPressValue = true;
        }

        /// <summary>
        /// Queues the press. With an empty queue the press is acted on at once; otherwise the timer
        /// drains the queue. Example: A is pressed and selected, then B and C arrive before the
        /// next tick. The first tick drops A and leaves two entries, so it restarts. The second
        /// tick drops B and selects C, so presses between the first and the last are skipped.
        /// </summary>
        private void Btnadd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MyLayerList == null)
            {
                MyLayerList = new Queue();
            }

            MyLayerList.Enqueue(sender);
            if (MyLayerList.Count == 1)
            {
                LayerSelect(MyLayerList.Peek());
            }
            else
            {
                if (!QueueTimer.IsEnabled)
                {
                    QueueTimer.Start();
                }

                // More than five pending presses throws all of them away, so nothing is selected
                // from that burst.
                if (MyLayerList.Count > 5)
                {
                    MyLayerList.Clear();
                }
            }

        }

        /// <summary>
        /// Stops the timer, drops the front entry (the one already handled) and selects the next
        /// entry only when it is the last one left; otherwise it restarts the timer to drop another
        /// entry. With an empty queue the timer stays stopped.
        /// </summary>
        private void QueueTimerCallback(object sender, System.EventArgs e)
        {
            QueueTimer.Stop();
            if (MyLayerList.Count>0)
            {
                MyLayerList.Dequeue();
                if (MyLayerList.Count == 1)
                {
                    LayerSelect(MyLayerList.Peek());
                }
                else
                {
                    if (!QueueTimer.IsEnabled)
                    {
                        QueueTimer.Start();
                    }
                }

            }
        }

        /// <summary>
        /// This function selects the layer, based upon the button pressed
        /// </summary>
        /// <param name="sender"></param>
        private void LayerSelect(Object sender)
        {
            // Finds the layer by the button's name; the first match in LayersList is used.
            LayerLibItem layerFind = LayersList.Find(x => x.Name == ((EcoIndependentWindows.UserLayerControl)sender).NameValue);

            //are we deleting the layer?
            StateVars SvTemp;
            // In delete mode a return leaves the press queued with the timer stopped; the next
            // press then starts the timer, which drops this stale entry before selecting the new
            // one.
            if (DeleteMode)
            {
                //don't delete this layer if it is active or the default master layer, because they will need to be reloaded.
                if ( layerFind.Name == STR_DefaultMaster || layerFind.Active)
                    return;

                // Sends the layer name as a USERMOD_REMOVE_LAYER request; delete mode stays on, so
                // more layers can be removed one after another.
                myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_REMOVE_LAYER, out SvTemp);
                ((StateVarsString)SvTemp).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                SvTemp.NotifySubscriber();
            }
            //are we editing the layer?
            else if (EditMode)
            {
                // On the CDC7 3840x1080 single-PC console, active layers and Default Master can
                // also be edited.
                if (GalritraObjects.BaseObject.CDC_Consoletype != GalritraObjects.BaseObject.eCDC_ConsoleType.CDC7_3840x1080_SinglePC)
                {
                    //don't edit this layer if it is active or the default master layer
                    if (layerFind.Name == STR_DefaultMaster || layerFind.Active)
                        return;
                }

                myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_EDIT_GETCONTROLS, out SvTemp);
                int saction = ((StateVarsSwitch)SvTemp).Data;
                if (saction == 0 || saction > 1)
                {
                    ((StateVarsSwitch)SvTemp).Data = 0;
                    myCdm.UserLayerWndSetup.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)SvTemp;
                    SvTemp.NotifySubscriber();
                    myCdm.UserLayerWndSetup.ClearLayer(true);
                    // Unlike AddNewLayer_Click, this tells the setup window which layer it is
                    // updating before the window is shown.
                    myCdm.UserLayerWndSetup.ChangeScreentoUpdate(((EcoIndependentWindows.UserLayerControl)sender).NameValue);
                    myCdm.UserLayerWndSetup.Show();
                    DoubleAnimation anim = new DoubleAnimation(0, TimeSpan.FromSeconds(0.2));
                    myCdm.UserLayerWndSetup.BeginAnimation(TopProperty, anim);
                    myCdm.UserLayerWndSetup.Activate();
                }
                else if (saction == 1)
                {
                    SvTemp.NotifySubscriber();
                }

                DeleteMode = false;
                EditMode = false;
                ResetModeImages();
            }
            else
            {
                // Before switching, every other active layer of the same type on the same screen
                // is unbound and set inactive. Example: masters A and B are both on the left
                // screen and A is active; pressing B unbinds A, then binds B below.
                foreach (var litem in LayersList)
                {
                    if (litem != layerFind)
                    {
                        //If we discover an active layer of the same type on the same screen as the 'new'
                        //layer then we must turn that off!
                        if (litem.Type == layerFind.Type)
                        {
                            if (litem.IsonLeftScreen == layerFind.IsonLeftScreen)
                            {
                                if (litem.Active)
                                {
                                    myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out SvTemp);
                                    ((StateVarsString)SvTemp).Data = litem.Name;
                                    SvTemp.NotifySubscriber();
                                    litem.Active = false;
                                    EcoIndependentWindows.UserLayerControl LoadedBtns = ButtonsList.Find(x => x.NameValue == litem.Name);
                                    LoadedBtns.ModeValue = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A COM layer that is active and not Default Master is unbound here but
                        // stays marked active, so the branch below turns it off and falls back to
                        // Default Master.
                        if (litem.Type == LayerLibItem.LayerType.COM_LAYER && litem.Name != STR_DefaultMaster)
                        {
                            if (litem.Active)
                            {
                                myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out SvTemp);
                                ((StateVarsString)SvTemp).Data = litem.Name;
                                SvTemp.NotifySubscriber();
                            }
                        }
                    }

                }

                //Now do whatever this layer actually wants us to
                if (layerFind.Type == LayerLibItem.LayerType.MASTER_LAYER)
                {
                    if (layerFind.Active)
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_DEACTIVATE_LAYER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = false;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.NotActive;
                    }
                    else
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_BIND_LAYER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = true;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.Active;
                    }

                    if (layerFind.IsonLeftScreen)
                    {
                        LeftActiveLayer = layerFind;
                    }
                    else
                    {
                        RightActiveLayer = layerFind;
                    }
                }
                else
                {
                    // Any other type never toggles to an empty state: turning one off selects
                    // Default Master instead, and pressing Default Master while it is active does
                    // nothing.
                    if (layerFind.Active)
                    {
                        if (layerFind.Name != STR_DefaultMaster)
                        {
                            //Turn this layer off and fall back to the default master layer
                            layerFind.Active = false;
                            ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.NotActive;
                            // layerFind now refers to Default Master, so the lines below mark that
                            // layer and its button as active.
                            layerFind = LayersList.Find(x => x.Name == STR_DefaultMaster);
                            EcoIndependentWindows.UserLayerControl defaultBtn = ButtonsList.Find(x => x.NameValue == STR_DefaultMaster);
                            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out SvTemp);
                            ((StateVarsString)SvTemp).Data = STR_DefaultMaster;
                            SvTemp.NotifySubscriber();
                            layerFind.Active = true;
                            defaultBtn.ModeValue = (int)ButtonModes.Active;
                        }
                    }
                    else
                    {
                        // An inactive layer of any type other than master is turned on through the
                        // same USERMOD_AUTO_SELECT_MASTER request, carrying its own name.
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = true;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.Active;
                    }
                }

            }

            // Starting the timer here lets the next tick remove this press from the queue.
            if (!QueueTimer.IsEnabled)
            {
                QueueTimer.Start();
            }
        }

        /// <summary>
        /// Same selection logic as the normal branch of LayerSelect, but by name and without the
        /// queue or timer. An unknown name leaves layerFind null; the resulting exception is caught
        /// and logged, and only unbinds already sent for other layers take effect.
        /// </summary>
        public void ActivateLayerbyName(string LName)
        {
            try
            {
                LayerLibItem layerFind = LayersList.Find(x => x.Name == LName);
                StateVars SvTemp;
                foreach (var litem in LayersList)
                {
                    if (litem != layerFind)
                    {
                        if (litem.Type == layerFind.Type)
                        {
                            if (litem.IsonLeftScreen == layerFind.IsonLeftScreen)
                            {
                                if (litem.Active)
                                {
                                    myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out SvTemp);
                                    ((StateVarsString)SvTemp).Data = litem.Name;
                                    SvTemp.NotifySubscriber();
                                    litem.Active = false;
                                    EcoIndependentWindows.UserLayerControl LoadedBtns = ButtonsList.Find(x => x.NameValue == litem.Name);
                                    LoadedBtns.ModeValue = 0;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (litem.Type == LayerLibItem.LayerType.COM_LAYER && litem.Name != STR_DefaultMaster)
                        {
                            if (litem.Active)
                            {
                                myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out SvTemp);
                                ((StateVarsString)SvTemp).Data = litem.Name;
                                SvTemp.NotifySubscriber();
                            }
                        }
                    }

                }

                // The button is looked up once by name and reused for every mode change below.
                EcoIndependentWindows.UserLayerControl LoadedBtn = ButtonsList.Find(x => x.NameValue == LName);
                if (layerFind.Type == LayerLibItem.LayerType.MASTER_LAYER)
                {
                    if (layerFind.Active)
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_DEACTIVATE_LAYER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = LName;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = false;
                        LoadedBtn.ModeValue = (int)ButtonModes.NotActive;
                    }
                    else
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_BIND_LAYER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = LName;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = true;
                        LoadedBtn.ModeValue = (int)ButtonModes.Active;
                    }

                    if (layerFind.IsonLeftScreen)
                    {
                        LeftActiveLayer = layerFind;
                    }
                    else
                    {
                        RightActiveLayer = layerFind;
                    }
                }
                else
                {
                    if (layerFind.Active)
                    {
                        if (layerFind.Name != STR_DefaultMaster)
                        {
                            layerFind.Active = false;
                            LoadedBtn.ModeValue = (int)ButtonModes.NotActive;
                            layerFind = LayersList.Find(x => x.Name == STR_DefaultMaster);
                            EcoIndependentWindows.UserLayerControl defaultBtn = ButtonsList.Find(x => x.NameValue == STR_DefaultMaster);
                            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out SvTemp);
                            ((StateVarsString)SvTemp).Data = STR_DefaultMaster;
                            SvTemp.NotifySubscriber();
                            layerFind.Active = true;
                            defaultBtn.ModeValue = (int)ButtonModes.Active;
                        }
                    }
                    else
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out SvTemp);
                        ((StateVarsString)SvTemp).Data = LName;
                        SvTemp.NotifySubscriber();
                        layerFind.Active = true;
                        LoadedBtn.ModeValue = (int)ButtonModes.Active;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write($"Exception {ex}", ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// Marks every key event as handled, so it goes no further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key temp = e.Key;
        }

        /// <summary>
        /// Toggles delete mode and always ends edit mode first. Turning it on marks every button
        /// that is not active and not Default Master as deletable, so those are the only layers
        /// LayerSelect will offer for removal; turning it off restores the normal look.
        /// </summary>
        private void btnDelLayer_Click(object sender, RoutedEventArgs e)
        {
            EditMode = false;
            if (DeleteMode)
            {
                DeleteMode = false;
                ResetModeImages();
            }
            else
            {
                DeleteMode = true;
                BorderColourSV_Value = Brushes.Red;
                BorderThicknessSV_Value = 5;

                foreach (var btn in ButtonsList)
                {
                    if (btn.ModeValue != (int)ButtonModes.Active)
                    {
                        if (btn.NameValue != STR_DefaultMaster)
                        {
                            btn.ModeValue = (int)ButtonModes.Delete;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Works like btnDelLayer_Click but for edit mode: a yellow 5 px border, and buttons marked
        /// Edit instead of Delete.
        /// </summary>
        private void btnEditLayer_Click(object sender, RoutedEventArgs e)
        {
            DeleteMode = false;
            if (EditMode)
            {
                EditMode = false;
                ResetModeImages();
            }
            else
            {
                EditMode = true;
                BorderColourSV_Value = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFDEB00");
                BorderThicknessSV_Value = 5;

                foreach (var btn in ButtonsList)
                {
                    if (btn.ModeValue != (int)ButtonModes.Active)
                    {
                        if (btn.NameValue != STR_DefaultMaster)
                        {
                            btn.ModeValue = (int)ButtonModes.Edit;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the white 2 px border and returns every button that is not active to NotActive,
        /// which clears the Delete and Edit marks and keeps the active layers lit.
        /// </summary>
        private void ResetModeImages()
        {
            BorderColourSV_Value = Brushes.White;
            BorderThicknessSV_Value = 2;
            foreach (var btn in ButtonsList)
            {
               if( btn.ModeValue != (int)ButtonModes.Active)
               {
                    btn.ModeValue = (int)ButtonModes.NotActive;
               }
            }
        }

        /// <summary>
        /// Sets every button of a type starting with "M" to NotActive, even active ones. Only the
        /// buttons change; the Active flags in LayersList stay as they are.
        /// </summary>
        public void ClearModeImages()
        {
            foreach (var btn in ButtonsList)
            {
                if (btn.TypeValue == "M")
                {
                    btn.ModeValue = (int)ButtonModes.NotActive;
                }
            }
        }

        /// <summary>
        /// Rebuilds the page from scratch. Clearing both lists and the panel first stops a reload
        /// from adding every layer twice. FindLayers runs before CheckforLayers reads the folder,
        /// and FromImport is passed straight to it.
        /// </summary>
        public void updatePage(bool FromImport = false)
        {
            ButtonsList.Clear();
            LayersList.Clear();
            LayerButtonPanel.Children.Clear();
            myCdm.UserLayerSetup.FindLayers(FromImport);
            CheckforLayers();
        }
    }
}
