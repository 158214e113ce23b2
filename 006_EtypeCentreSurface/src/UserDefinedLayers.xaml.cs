/*
 * Shows the saved user-defined layers as a panel of buttons and lets the operator switch, edit or
 * delete them. updatePage clears the panel and both lists, has the setup object find layers, and
 * then CheckforLayers turns each XML file in the settings folder into a UserLayerControl button
 * plus a matching LayerLibItem, linked only by name. Button presses go into a queue that a 10 ms
 * timer drains, and LayerSelect acts on each one: it requests a delete, opens the setup window for
 * editing, or switches active layers by writing a layer name into a state variable and notifying
 * its subscribers. ActivateLayerbyName applies the same switching rules to a layer given by name.
 * DeleteMode and EditMode exclude each other, and the click handlers restyle the border and
 * buttons to match.
 */
using Galritra.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using EcoIndependentWindows;
using System.IO;
using System.Xml.Linq;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;

namespace Etype_CentreSurface
{
    public partial class UserDefinedLayers : Window
    {
        #region Pre Defines
        /// <summary>
        /// The one window that Factory hands out; it is built on the first call and reused after
        /// that.
        /// </summary>
        private static UserDefinedLayers instance;
        private CentreSurfaceDm myCdm;
        /// <summary>
        /// Static queue of pressed buttons, created on the first press. The front entry is the
        /// press being handled, and it stays queued until the timer removes it.
        /// </summary>
        static Queue MyLayerList;
        /// <summary>
        /// Given a 10 ms interval in the constructor; only button presses and LayerSelect start it,
        /// and QueueTimerCallback stops it on every tick.
        /// </summary>
        readonly public System.Windows.Threading.DispatcherTimer QueueTimer = new System.Windows.Threading.DispatcherTimer();
        /// <summary>
        /// When false, CheckforLayers skips COM_LAYER files. The constructor clears it for two
        /// single-PC console type strings in the registry and for the CDC10s_CONT console type.
        /// </summary>
        public bool ControlTypeAllowed = true;



        /// <summary>
        /// Kept in step with ButtonsList: both are filled in CheckforLayers and cleared in
        /// updatePage. Entries are matched by Name against NameValue, so if two layers share a
        /// name, Find returns the first.
        /// </summary>
        public List<LayerLibItem> LayersList = new List<LayerLibItem>();
        public List<EcoIndependentWindows.UserLayerControl> ButtonsList = new List<EcoIndependentWindows.UserLayerControl>();
        /// <summary>
        /// Set to true by the active-layer setters before they raise their hardware events.
        /// </summary>
        public bool BtnLedOnlyUpdate = false;
        /// <summary>
        /// This layer can't be deleted, and it can't be edited unless the console is CDC10s_CONT.
        /// It is switched on when an active non-master layer is turned off.
        /// </summary>
        private const string STR_DefaultMaster = "Default Master";
        bool _DeleteMode = false;
        bool _EditMode = false;
        /// <summary>
        /// Every file in this folder is parsed as a layer XML document, whatever its extension.
        /// </summary>
        static string _SettingsPath = @"C:\Galritra\GalritraLayers";
        /// <summary>
        /// Set in CheckforLayers while reading a non-COM layer that has an OnLeftSide attribute. It
        /// decides whether the file's IsonLeftScreen value is kept or forced to true.
        /// </summary>
        bool IsDualScreen = false;


        /// <summary>
        /// The setter only shows or hides the delete-mode label. Callers restyle the buttons
        /// themselves through btnDelLayer_Click or ResetModeImages.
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
                if (value == true)
                {
                    DelModeText.Visibility = Visibility.Visible;
                }
                else
                {
                    DelModeText.Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Like DeleteMode, the setter only toggles the edit-mode label.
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
                if (value == true)
                {
                    EditModeText.Visibility = Visibility.Visible;
                }
                else
                {
                    EditModeText.Visibility = Visibility.Hidden;
                }
            }
        }




        LayerLibItem _leftActive;
        /// <summary>
        /// On MULTI_CONT consoles, setting this sends HID_UserDefinedLeftSideLayerActive twice,
        /// first with 0x01 and then with 0x00, reusing one array. On other console types only the
        /// field changes.
        /// </summary>
        public LayerLibItem LeftActiveLayer
        {
            get { return _leftActive; }
            set
            {
                _leftActive = value;
                if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.MULTI_CONT)
                {
                    BtnLedOnlyUpdate = true;
                    byte[] msg = new byte[1];
                    msg[0] = 0x01;
                    myCdm.HardwareEventFunction(msg, Galritra.Objects.BaseObject.HardwareEventIds.HID_UserDefinedLeftSideLayerActive);
                    msg[0] = 0x00;
                    myCdm.HardwareEventFunction(msg, Galritra.Objects.BaseObject.HardwareEventIds.HID_UserDefinedLeftSideLayerActive);
                }
            }
        }

        LayerLibItem _rightActive;
        /// <summary>
        /// Mirrors LeftActiveLayer for the right side. Unlike the left setter, BtnLedOnlyUpdate is
        /// set to true on every console type, not just MULTI_CONT.
        /// </summary>
        public LayerLibItem RightActiveLayer
        {
            get { return _rightActive; }
            set
            {
                _rightActive = value;
                BtnLedOnlyUpdate = true;
                if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.MULTI_CONT)
                {
                    byte[] msg = new byte[1];
                    msg[0] = 0x01;
                    myCdm.HardwareEventFunction(msg, Galritra.Objects.BaseObject.HardwareEventIds.HID_UserDefinedRightSideLayerActive);
                    msg[0] = 0x00;
                    myCdm.HardwareEventFunction(msg, Galritra.Objects.BaseObject.HardwareEventIds.HID_UserDefinedRightSideLayerActive);
                }
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// The window is sized to the central screen and placed on it, registers itself with cdm
        /// and decides whether COM layers may be shown. Then it loads the layers and prepares the
        /// queue timer.
        /// </summary>
        public UserDefinedLayers(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            // Adjust Central Screen size.
            Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            Width = Galritra.Objects.BaseObject.CentralScreenWidth;


            // Adjust Central screen viewbox size
            MetaContainer.Height = (Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight);
            // The container fills the screen below the notification bar: with a 1080 high screen
            // and a 40 high bar it is 1040 high and starts 40 from the top.
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);



            // Position the screen on the correct monitor.
            Top = App.CentralTop;
            Left = App.CentralLeft;

            // Set the window style.
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;


            BorderColourSV_Value = Brushes.White;
            BorderThicknessSV_Value = 2;
            myCdm = cdm;
            // myCdm must be set before updatePage runs, because loading layers calls
            // myCdm.UserLayerSetup and can set an active layer that calls
            // myCdm.HardwareEventFunction.
            myCdm.CentralWindows.Add(this);

            RegistryKey myKey;
            myKey = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
            if (myKey != null)
            {
                // A missing value reads as null, matches neither string and leaves
                // ControlTypeAllowed true.
                string ReadValue = (string)myKey.GetValue("CDC8_ConsoleType");
                if (ReadValue == "CDC8-16 Single PC" || ReadValue == "CDC8-32 Single PC")
                {
                    ControlTypeAllowed = false;
                }
            }



            // CDC10s only has 1 set of Faders, if we are running it, only 1 layer is allowed
            // As this is for sure CDC10s it is safe to use the BaseObject this way.
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC10s_CONT)
            {
                ControlTypeAllowed = false;
            }

            // Both checks that can clear ControlTypeAllowed run before this point, so
            // CheckforLayers filters COM layers with its final value.
            updatePage();


            // The timer is only configured here; the first button press is what starts it.
            QueueTimer.Interval = TimeSpan.FromMilliseconds(10);
            QueueTimer.Tick += new EventHandler(QueueTimerCallback);

        }

        /// <summary>
        /// Later calls ignore screenNumber and cdm and return the existing window, brought to the
        /// front by Activate.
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

        #endregion

        #region Events

        /// <summary>
        /// Opens the setup window for a new layer, depending on the USERMOD_EDIT_GETCONTROLS
        /// switch. With 0 or more than 1, the switch is reset to 0 and handed to the setup window,
        /// subscribers are notified, and the setup window is cleared, shown, slid to Top 0 over 0.2
        /// s and activated. With 1, subscribers are only notified. A negative value matches neither
        /// branch. In every case both modes end and the button images are reset.
        /// </summary>
        private void AddNewLayer_Click(object sender, RoutedEventArgs e)
        {
            StateVars myStatevar;
            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_EDIT_GETCONTROLS, out myStatevar);
            int GetFlag = ((StateVarsSwitch)myStatevar).Data;

            if (GetFlag == 0 || GetFlag > 1)
            {
                //Sets this Value to Off
                ((StateVarsSwitch)myStatevar).Data = 0;
                myCdm.UserLayerWndSetup.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)myStatevar;

                myStatevar.NotifySubscriber();

                myCdm.UserLayerWndSetup.ClearLayer(true);
                myCdm.UserLayerWndSetup.Show();
                DoubleAnimation animation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(.2)));
                myCdm.UserLayerWndSetup.BeginAnimation(Window.TopProperty, animation);
                myCdm.UserLayerWndSetup.Activate();

            }
            else if (GetFlag == 1)
            {
                myStatevar.NotifySubscriber();
            }

            DeleteMode = false;
            EditMode = false;
            ResetModeImages();
        }


        /// <summary>
        /// Every file must have Name, Type, Colour, Active and Number attributes on its root. The
        /// try wraps the whole loop, so an exception from any file is logged and ends the scan, and
        /// buttons already added stay in the panel.
        /// </summary>
        private void CheckforLayers()
        {
            try
            {

                // Buttons are added in the order the files are enumerated, which this call does
                // not sort.
                IEnumerable<string> files = Directory.EnumerateFiles(_SettingsPath);
                string xmlStr = string.Empty;
                foreach (string lib in files)
                {
                    // First, open and load the file
                    using (StreamReader sr = new StreamReader(lib))
                    {
                        xmlStr = sr.ReadToEnd();
                        sr.Close();
                        sr.Dispose();
                    }

                    // turn the XML inforamtion into a XDocument
                    XDocument xdoc = XDocument.Parse(xmlStr);

                    string name = xdoc.Root.Attribute("Name").Value;
                    // Type is read as an Int16 and cast to the enum. type2 is that enum's name,
                    // and its first letter becomes TypeValue, so MASTER_LAYER gives "M", which
                    // ClearModeImages matches.
                    LayerLibItem.LayerType type = (LayerLibItem.LayerType)Convert.ToInt16(xdoc.Root.Attribute("Type").Value);
                    string type2 = ((LayerLibItem.LayerType)(Convert.ToInt16(xdoc.Root.Attribute("Type").Value))).ToString();
                    // Colour indexes CustomLayerColourOrderColor, so a value outside that array
                    // throws and ends the scan.
                    int colour = Convert.ToInt16(xdoc.Root.Attribute("Colour").Value);
                    // Convert.ToBoolean accepts "True" or "False" in any letter case. Any other
                    // text throws.
                    bool active = Convert.ToBoolean(xdoc.Root.Attribute("Active").Value);

                    // Non-COM layers are always loaded; COM layers only when ControlTypeAllowed is
                    // true.
                    if (type != LayerLibItem.LayerType.COM_LAYER || ControlTypeAllowed)
                    {

                        // ModeValue comes from Active: true converts to 1 (ButtonModes.Active) and
                        // false to 0 (ButtonModes.NotActive).
                        EcoIndependentWindows.UserLayerControl layerImg = new EcoIndependentWindows.UserLayerControl()
                        {
                            NameValue = name,
                            TypeValue = type2.First<char>().ToString(),
                            ModeValue = Convert.ToInt16(active),
                            BackgroundColour = Galritra.Objects.BaseObject.CustomLayerColourOrderColor[colour],
                            Margin = new Thickness(10, 5, 5, 5),
                            Width = 120,
                            Height = 80,
                        };

                        


                        // Both flags default to true. COM layers, and files without OnLeftSide,
                        // keep these defaults.
                        bool Side = true;

                        bool LSode = true;
                        if (type != LayerLibItem.LayerType.COM_LAYER)
                        {
                            if (xdoc.Root.Attribute("OnLeftSide") != null)
                            {
                                Side = Convert.ToBoolean(xdoc.Root.Attribute("OnLeftSide").Value);
                                if (xdoc.Root.Attribute("IsonLeftScreen") != null)
                                {
                                    LSode = Convert.ToBoolean(xdoc.Root.Attribute("IsonLeftScreen").Value);
                                }

                                layerImg.SideValue = Side;
                                IsDualScreen = false;
                                RegistryKey myKey;
                                // The console type is read from the registry again for every file
                                // that has OnLeftSide.
                                myKey = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
                                if (myKey != null)
                                {
                                    string ReadValue = (string)myKey.GetValue("CDC8_ConsoleType");
                                    if (ReadValue != null)
                                    {
                                        // Only these three console type strings count as dual
                                        // screen. Then the button's ScreenValue and the item's
                                        // IsonLeftScreen take the file's IsonLeftScreen value,
                                        // which defaults to true.
                                        if (ReadValue == "CDC8-32 Single PC" || ReadValue == "CDC7-32 Single PC" || ReadValue == "CDC7s-32 Single PC")
                                        {
                                            layerImg.ScreenValue = LSode;
                                            IsDualScreen = true;
                                        }

                                    }
                                }


                            }
                              
                        }


                        // If the page is rebuilt during delete mode, inactive buttons other than
                        // the default master show Delete at once. Edit mode is not reapplied here.
                        if (DeleteMode == true && (Convert.ToInt16(active) != 1) && name != STR_DefaultMaster)
                        {
                            layerImg.ModeValue = (int)ButtonModes.Delete;
                        }

                        
                        // MouseDown feeds the selection queue; the preview handlers only drive the
                        // pressed look.
                        layerImg.MouseDown += new MouseButtonEventHandler(Btnadd_MouseDown);
                        layerImg.PreviewMouseDown += new MouseButtonEventHandler(Btnadd_PreviewMouseDown);
                        layerImg.PreviewMouseUp += new MouseButtonEventHandler(Btnadd_PreviewMouseUp);
                        LayerButtonPanel.Children.Add(layerImg);
                        ButtonsList.Add(layerImg);

                        LayerLibItem litem = new LayerLibItem();
                        litem.Name = name;
                        litem.Type = type;
                        litem.Colour = colour;
                        litem.Active = active;
                        litem.IsonLeftSide = Side;
                        if (IsDualScreen == true)
                        {
                            litem.IsonLeftScreen = LSode;
                        }
                        else
                        {
                            litem.IsonLeftScreen = true;
                        }

                        // Number is read last, so a file missing it throws after its button has
                        // already been added to the panel and to ButtonsList.
                        litem.Number = Convert.ToInt16(xdoc.Root.Attribute("Number").Value);
                        LayersList.Add(litem);

                        // Each active master layer found becomes the left or right active layer by
                        // its screen flag. On MULTI_CONT consoles this raises the hardware events
                        // during loading.
                        if (litem.Active == true && litem.Type == LayerLibItem.LayerType.MASTER_LAYER)
                        {
                            if (litem.IsonLeftScreen == false)
                            {
                                RightActiveLayer = litem;
                            }
                            else
                            {
                                LeftActiveLayer = litem;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Exception {0}", e), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }

        }


        /// <summary>
        /// Preview events tunnel before MouseDown, so the pressed look is set before the press is
        /// queued.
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
        /// Trace: press A on an empty queue, so the count is 1 and A is selected at once;
        /// LayerSelect then starts the timer. Press B within 10 ms: the count is 2 and the timer is
        /// already running. On the tick A is dequeued, the count is 1 and B is selected. On the
        /// next tick B is dequeued and the timer stays stopped.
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
                return;
            }
            else
            {
                if (QueueTimer.IsEnabled == false)
                {
                    QueueTimer.Start();
                }

                // A sixth waiting press empties the queue, so all six presses, including this one,
                // are dropped.
                if (MyLayerList.Count > 5)
                {
                    MyLayerList.Clear();
                }
            }
        }

        /// <summary>
        /// Each tick removes the press already handled. If exactly one press is left it is
        /// selected. If more remain, the timer restarts without selecting, so with three queued
        /// only the last is selected and the middle one is dropped.
        /// </summary>
        private void QueueTimerCallback(object sender, EventArgs e)
        {

            QueueTimer.Stop();

            if (MyLayerList.Count > 0)
            {
                MyLayerList.Dequeue();
                if (MyLayerList.Count == 1)
                {
                    LayerSelect(MyLayerList.Peek());
                    return;
                }
                else
                {
                    if (QueueTimer.IsEnabled == false)
                    {
                        QueueTimer.Start();
                    }

                }
            }
        }

        /// <summary>
        /// sender is the pressed UserLayerControl, and its item is found by name. Delete and edit
        /// mode act on that one layer. Otherwise the layer is switched, and other active layers of
        /// the same type on the same screen are unbound.
        /// </summary>
        void LayerSelect(object sender)
        {
            LayerLibItem litem;
            litem = LayersList.Find(x => x.Name == ((EcoIndependentWindows.UserLayerControl)sender).NameValue);



            if (DeleteMode)
            {
                // The default master and active layers can't be deleted. The other layers are only
                // requested for removal here: the name is written to USERMOD_REMOVE_LAYER, and the
                // lists are left unchanged.
                if (litem.Name == STR_DefaultMaster || litem.Active == true)
                {
                    return;
                }
                else
                {
                    StateVars mySV;
                    myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_REMOVE_LAYER, out mySV);
                    ((StateVarsString)mySV).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                    mySV.NotifySubscriber();
                }
            }
            else if (EditMode)
            {
                // On CDC10s_CONT consoles any layer, including the default master and active ones,
                // can be edited.
                if (Galritra.Objects.BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.CDC10s_CONT)
                {
                    if (litem.Name == STR_DefaultMaster || litem.Active == true)
                    {
                        return;
                    }
                }

                StateVars myStatevar;
                myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_EDIT_GETCONTROLS, out myStatevar);
                int GetFlag = ((StateVarsSwitch)myStatevar).Data;

                // Same switch handling as AddNewLayer_Click, except ChangeScreentoUpdate loads the
                // chosen layer's name after the setup window is cleared.
                if (GetFlag == 0 || GetFlag > 1)
                {
                    ((StateVarsSwitch)myStatevar).Data = 0;
                    myCdm.UserLayerWndSetup.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)myStatevar;

                    myStatevar.NotifySubscriber();

                    myCdm.UserLayerWndSetup.ClearLayer(true);
                    myCdm.UserLayerWndSetup.ChangeScreentoUpdate(((EcoIndependentWindows.UserLayerControl)sender).NameValue);
                    myCdm.UserLayerWndSetup.Show();
                    DoubleAnimation animation = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(.2)));
                    myCdm.UserLayerWndSetup.BeginAnimation(Window.TopProperty, animation);
                    myCdm.UserLayerWndSetup.Activate();
                }
                else if (GetFlag == 1)
                {
                    myStatevar.NotifySubscriber();
                }


                DeleteMode = false;
                EditMode = false;
                ResetModeImages();
            }
            else
            {


                //this is just to visually check all not active and only the one selected is
                foreach (LayerLibItem litem2 in LayersList)
                {
                    if (litem2 != litem)
                    {
                        // Only one active layer per type per screen is kept. For example,
                        // selecting one master on the left screen unbinds an active master on the
                        // left screen but leaves masters on the right screen alone. IsonLeftSide
                        // is not compared.
                        if (litem2.Type == litem.Type && litem2.IsonLeftScreen == litem.IsonLeftScreen && litem2.Active == true)
                        {
                            StateVars mySV;
                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out mySV);
                            ((StateVarsString)mySV).Data = litem2.Name;
                            mySV.NotifySubscriber();

                            litem2.Active = false;
                            //fetch correct one from image list
                            EcoIndependentWindows.UserLayerControl img2;
                            img2 = (EcoIndependentWindows.UserLayerControl)ButtonsList.Find(x => x.NameValue == litem2.Name);
                            img2.ModeValue = (int)ButtonModes.NotActive;



                        }
                    }
                    else
                    {
                        // An active COM layer other than the default master is unbound when it is
                        // pressed again. The branch below then switches it off and selects the
                        // default master.
                        if (litem2.Type == LayerLibItem.LayerType.COM_LAYER && litem2.Name != STR_DefaultMaster && litem2.Active == true)
                        {
                            StateVars mySV;
                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out mySV);
                            ((StateVarsString)mySV).Data = litem2.Name;
                            mySV.NotifySubscriber();
                        }
                    }
                }


                // A master layer toggles: an active one gets USERMOD_DEACTIVATE_LAYER and an
                // inactive one gets USERMOD_BIND_LAYER. Either way, it becomes the active layer
                // for its screen side, even when it has just been switched off.
                if (litem.Type == LayerLibItem.LayerType.MASTER_LAYER)
                {
                    if (litem.Active == true)
                    {
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_DEACTIVATE_LAYER, out mySV);
                        ((StateVarsString)mySV).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        mySV.NotifySubscriber();

                        litem.Active = false;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.NotActive;
                    }
                    else
                    {
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_BIND_LAYER, out mySV);
                        ((StateVarsString)mySV).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        mySV.NotifySubscriber();

                        litem.Active = true;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.Active;
                    }
                    if (litem.IsonLeftScreen == false)
                    {
                        RightActiveLayer = litem;
                    }
                    else
                    {
                        LeftActiveLayer = litem;
                    }
                }
                else
                {
                    // Pressing an active non-master layer switches it off and makes the default
                    // master active through USERMOD_AUTO_SELECT_MASTER. Pressing the active
                    // default master does nothing.
                    if (litem.Active == true)
                    {
                        if (litem.Name != STR_DefaultMaster)
                        {
                            StateVars mySV;

                            litem.Active = false;
                            ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.NotActive;

                            //fetch correct one from image list
                            EcoIndependentWindows.UserLayerControl img;
                            // litem now refers to the default master item, and the master is made
                            // active without unbinding any other active layers.
                            litem = LayersList.Find(x => x.Name == STR_DefaultMaster);
                            img = (EcoIndependentWindows.UserLayerControl)ButtonsList.Find(x => x.NameValue == STR_DefaultMaster);

                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out mySV);
                            ((StateVarsString)mySV).Data = STR_DefaultMaster;
                            mySV.NotifySubscriber();

                            litem.Active = true;
                            img.ModeValue = (int)ButtonModes.Active;
                        }
                    }
                    else
                    {
                        // An inactive non-master layer is selected by passing its own name to
                        // USERMOD_AUTO_SELECT_MASTER.
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out mySV);
                        ((StateVarsString)mySV).Data = ((EcoIndependentWindows.UserLayerControl)sender).NameValue;
                        mySV.NotifySubscriber();

                        litem.Active = true;
                        ((EcoIndependentWindows.UserLayerControl)sender).ModeValue = (int)ButtonModes.Active;
                    }
                }

            }
            // The early returns in delete and edit mode skip this, so that press stays in the
            // queue. The next press then makes the count 2 and is selected through the timer.
            if (QueueTimer.IsEnabled == false)
            {
                QueueTimer.Start();
            }

        }

        /// <summary>
        /// Applies LayerSelect's normal-mode switching to a layer given by name. It does not check
        /// DeleteMode or EditMode and does not touch the queue or timer. With an unknown name,
        /// litem is null, the first member access throws, and the catch logs it before any state
        /// changes.
        /// </summary>
        public void ActivateLayerbyName(string LName)
        {
            try
            {
                LayerLibItem litem;
                litem = LayersList.Find(x => x.Name == LName);


                //this is just to visually check all not active and only the one selected is
                foreach (LayerLibItem litem2 in LayersList)
                {
                    if (litem2 != litem)
                    {
                        if (litem2.Type == litem.Type && litem2.IsonLeftScreen == litem.IsonLeftScreen && litem2.Active == true)
                        {
                            StateVars mySV;
                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out mySV);
                            ((StateVarsString)mySV).Data = litem2.Name;
                            mySV.NotifySubscriber();

                            litem2.Active = false;
                            //fetch correct one from image list
                            EcoIndependentWindows.UserLayerControl img2;
                            img2 = (EcoIndependentWindows.UserLayerControl)ButtonsList.Find(x => x.NameValue == litem2.Name);
                            img2.ModeValue = (int)ButtonModes.NotActive;



                        }
                    }
                    else
                    {
                        if (litem2.Type == LayerLibItem.LayerType.COM_LAYER && litem2.Name != STR_DefaultMaster && litem2.Active == true)
                        {
                            StateVars mySV;
                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_UNBIND_LAYER, out mySV);
                            ((StateVarsString)mySV).Data = litem2.Name;
                            mySV.NotifySubscriber();
                        }
                    }
                }


                EcoIndependentWindows.UserLayerControl img;




                // The button is found by the same name. If the item exists but no button has that
                // name, img is null and the ModeValue update below throws into the catch after the
                // state variable has already been notified.
                img = (EcoIndependentWindows.UserLayerControl)ButtonsList.Find(x => x.NameValue == LName);



                if (litem.Type == LayerLibItem.LayerType.MASTER_LAYER)
                {
                    if (litem.Active == true)
                    {
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_DEACTIVATE_LAYER, out mySV);
                        ((StateVarsString)mySV).Data = LName;
                        mySV.NotifySubscriber();

                        litem.Active = false;
                        img.ModeValue = (int)ButtonModes.NotActive;
                    }
                    else
                    {
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_BIND_LAYER, out mySV);
                        ((StateVarsString)mySV).Data = LName;
                        mySV.NotifySubscriber();

                        litem.Active = true;
                        img.ModeValue = (int)ButtonModes.Active;
                    }
                    // As in LayerSelect, a master layer becomes its side's active layer whether it
                    // was just bound or deactivated.
                    if (litem.IsonLeftScreen == false)
                    {
                        RightActiveLayer = litem;
                    }
                    else
                    {
                        LeftActiveLayer = litem;
                    }
                }
                else
                {
                    if (litem.Active == true)
                    {
                        if (litem.Name != STR_DefaultMaster)
                        {
                            StateVars mySV;

                            litem.Active = false;
                            img.ModeValue = (int)ButtonModes.NotActive;

                            //fetch correct one from image list
                            EcoIndependentWindows.UserLayerControl img2;
                            // From here litem is the default master, so the activation below
                            // applies to that master, not to LName.
                            litem = LayersList.Find(x => x.Name == STR_DefaultMaster);
                            img2 = (EcoIndependentWindows.UserLayerControl)ButtonsList.Find(x => x.NameValue == STR_DefaultMaster);

                            myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out mySV);
                            ((StateVarsString)mySV).Data = STR_DefaultMaster;
                            mySV.NotifySubscriber();

                            litem.Active = true;
                            img2.ModeValue = (int)ButtonModes.Active;
                        }
                    }
                    else
                    {
                        StateVars mySV;
                        myCdm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.USERMOD_AUTO_SELECT_MASTER, out mySV);
                        ((StateVarsString)mySV).Data = LName;
                        mySV.NotifySubscriber();

                        litem.Active = true;
                        img.ModeValue = (int)ButtonModes.Active;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write(String.Format("Exception {0}", e), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        /// <summary>
        /// As a key handler, it swallows the key event by marking it handled so it goes no further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        #region Button Modes
        /// <summary>
        /// Border brush and thickness are dependency properties, so changing them updates any
        /// bindings. The constructor and ResetModeImages set white with thickness 2; the delete and
        /// edit modes raise the thickness to 5.
        /// </summary>
        public static readonly DependencyProperty BorderColourSV_Property =
         DependencyProperty.Register("BorderColourSV_Value", typeof(System.Windows.Media.Brush), typeof(UserDefinedLayers));

        public System.Windows.Media.Brush BorderColourSV_Value
        {
            get { return (System.Windows.Media.Brush)GetValue(BorderColourSV_Property); }
            set { SetValue(BorderColourSV_Property, value); }
        }


        public static readonly DependencyProperty BorderThicknessSV_Property =
            DependencyProperty.Register("BorderThicknessSV_Value", typeof(int), typeof(UserDefinedLayers));

        public int BorderThicknessSV_Value
        {
            get { return (int)GetValue(BorderThicknessSV_Property); }
            set { SetValue(BorderThicknessSV_Property, value); }
        }

        /// <summary>
        /// These integers are written straight into UserLayerControl.ModeValue. Active is 1 so that
        /// Convert.ToInt16(true) in CheckforLayers gives the same value.
        /// </summary>
        private enum ButtonModes
        {
            NotActive = 0,
            Active = 1,
            Delete = 2,
            Edit = 3

        }



        /// <summary>
        /// Edit mode ends first. Every button in Edit state is inactive and is not the default
        /// master, so it passes the test below and is switched to Delete when delete mode turns on.
        /// Turning delete mode off returns all non-active buttons to NotActive.
        /// </summary>
        private void btnDelLayer_Click(object sender, RoutedEventArgs e)
        {
            EditMode = false;
            if (DeleteMode == true)
            {
                DeleteMode = false;
                ResetModeImages();
            }
            else
            {
                DeleteMode = true;
                BorderColourSV_Value = Brushes.Red;
                BorderThicknessSV_Value = 5;
                //update all buttons with delete mode
                foreach (EcoIndependentWindows.UserLayerControl img in ButtonsList)
                {
                    if (img.ModeValue != (int)ButtonModes.Active && img.NameValue != STR_DefaultMaster)
                    {
                        img.ModeValue = (int)ButtonModes.Delete;
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of btnDelLayer_Click: delete mode ends, and turning edit mode on marks inactive
        /// buttons other than the default master as Edit, with the border set from the hex colour
        /// below.
        /// </summary>
        private void btnEditLayer_Click(object sender, RoutedEventArgs e)
        {
            DeleteMode = false;
            if (EditMode == true)
            {
                EditMode = false;
                ResetModeImages();
            }
            else
            {
                EditMode = true;
                BorderColourSV_Value = (SolidColorBrush)(new BrushConverter().ConvertFrom("#FFFDEB00"));
                BorderThicknessSV_Value = 5;
                //update all buttons with edit mode
                foreach (EcoIndependentWindows.UserLayerControl img in ButtonsList)
                {
                    if (img.ModeValue != (int)ButtonModes.Active && img.NameValue != STR_DefaultMaster)
                    {
                        img.ModeValue = (int)ButtonModes.Edit;
                    }
                }
            }
        }


        /// <summary>
        /// Any button not in Active state returns to NotActive, which clears both Delete and Edit
        /// marks. The border goes back to the values set in the constructor.
        /// </summary>
        private void ResetModeImages()
        {
            BorderColourSV_Value = Brushes.White;
            BorderThicknessSV_Value = 2;
            //reset all buttons that are not active
            foreach (EcoIndependentWindows.UserLayerControl img in ButtonsList)
            {
                if (img.ModeValue != (int)ButtonModes.Active)
                {
                    img.ModeValue = (int)ButtonModes.NotActive;

                }
            }

        }

        /// <summary>
        /// Sets every button whose TypeValue is "M" to NotActive, whatever its state, including
        /// Active. Only the buttons change; the Active flags in LayersList stay as they were.
        /// </summary>
        public void ClearModeImages()
        {
            //reset all monitoring buttons
            foreach (EcoIndependentWindows.UserLayerControl img in ButtonsList)
            {
                if (img.TypeValue == "M")
                {

                    img.ModeValue = (int)ButtonModes.NotActive;

                }
            }
        }

        /// <summary>
        /// Rebuilds everything: both lists and the panel are emptied, FindLayers runs with
        /// FromImport, and then CheckforLayers reloads from the folder. LeftActiveLayer and
        /// RightActiveLayer are not cleared, so they keep their old items unless an active master
        /// is loaded for that side.
        /// </summary>
        public void updatePage(bool FromImport = false)
        {

            ButtonsList.Clear();
            LayersList.Clear();
            LayerButtonPanel.Children.Clear();


            myCdm.UserLayerSetup.FindLayers(FromImport);

            CheckforLayers();
        }
        #endregion
    }
}
