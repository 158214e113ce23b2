/*
 * Shows a grid of 64 socket buttons grouped into eight cards of eight, with six rack tabs and a
 * row of function buttons, and sends every click to
 * SocketAssigner_Property.VirtualSocketEventHandler. Each click handler reads the three-digit
 * number at the end of the clicked control's name and sends it with a SocketAssignIds value. Other
 * code pushes state back in through public methods that may run on any thread. Each checks
 * Dispatcher.CheckAccess and either updates directly or queues a private Gui_ method.
 * ActiveSocketArray, AvailableSocketArray, SelectedPatch, SelectCustomName and CopyProperty hold
 * the state the redraws read. The control arrays are filled only in OnWindowLoaded, so the update
 * methods depend on that having run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Galritra;
using Galritra.Objects;

using System.Timers;


namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SocketAssignWindow.xaml
    /// </summary>
    public partial class SocketAssignWindow : Window
    {

        public MainSurfaceDm MainSurfaceDm_Property { get; set; }
        /// <summary>
        /// Receives every user action in this window, including the exit button, so it must be set
        /// before any control is clicked.
        /// </summary>
        public SocketAssignObj SocketAssigner_Property { get; set; }
        /// <summary>
        /// Socket controls Socket_001 to Socket_064, found by name in OnWindowLoaded. Index i holds
        /// Socket_(i+1), and each run of eight indexes belongs to one card title in
        /// testForSocketNames.
        /// </summary>
        SocketDisplayBoxControl[] SocketsArray = new SocketDisplayBoxControl[64];
        /// <summary>
        /// Holds the same six tab controls as RackTabButtons. It is indexed by rack number for
        /// selection, rack names and the active flag.
        /// </summary>
        SocketDisplayBox2Control[] RackArray = new SocketDisplayBox2Control[6];
        Galritra.Objects.BaseObject.TabMode[] RackIdent = new Galritra.Objects.BaseObject.TabMode[] 
        { 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_0, 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_1, 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_2, 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_3, 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_4, 
                                            Galritra.Objects.BaseObject.TabMode.Out_Rack_5, 
        };

        /// <summary>
        /// One title per group of eight sockets. testForSocketNames sets its visibility and
        /// Gui_ProcessSlotName sets its text.
        /// </summary>
        TextBlock[] CardTitles = new TextBlock[8];
        /// <summary>
        /// Panels shown only while the matching card title has non-empty text.
        /// </summary>
        StackPanel[] CardSlots = new StackPanel[8];
        SocketDisplayBox2Control[] RackTabButtons = new SocketDisplayBox2Control[6];
        public bool IsShown { get; set; } = false;
        /// <summary>
        /// Zero-based socket index that the redraw draws in the purple style when that socket is
        /// active.
        /// </summary>
        public ushort SelectedPatch { get; set; }
        /// <summary>
        /// A nonzero entry marks a socket as in use. It is kept so ReProcessInputs and
        /// ReProcessOutputs can redraw for a new patch without new data.
        /// </summary>
        public byte[] ActiveSocketArray { get; set; }
        /// <summary>
        /// An entry of 255 marks a socket as available. The redraw does nothing unless this array
        /// holds exactly 64 entries.
        /// </summary>
        public byte[] AvailableSocketArray { get; set; }
        /// <summary>
        /// When true, sockets show only text B. Clicking a rack tab that is already selected flips
        /// it.
        /// </summary>
        public bool SelectCustomName { get; set; }
        SocketDisplayBoxControl[] DanDuganButtons = new SocketDisplayBoxControl[8];

        public SocketAssignWindow()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Fills the control lookup arrays and writes the fixed labels. Until this runs, the
        /// SocketsArray, CardTitles and CardSlots entries are null and the Gui_ methods that index
        /// them would fail.
        /// </summary>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            RackType_000.Displayed_String_Value = "Local I/O";
            RackType_001.Displayed_String_Value = "Rack 1";
            RackType_002.Displayed_String_Value = "Rack 2";
            RackType_003.Displayed_String_Value = "Local Fx";
            RackType_004.Displayed_String_Value = "Waves";
            RackType_005.Displayed_String_Value = "Aux";

            RackTabButtons[0] = RackType_000;
            RackTabButtons[1] = RackType_001;
            RackTabButtons[2] = RackType_002;
            RackTabButtons[3] = RackType_003;
            RackTabButtons[4] = RackType_004;
            RackTabButtons[5] = RackType_005;



             // The arrows stay hidden until SetAttachedToLeftArrows runs. On any console type
             // other than Apollo_Elo both are painted transparent, so showing them later draws
             // nothing visible.
             LeftArrow.Visibility = Visibility.Hidden;
             RightArrow.Visibility = Visibility.Hidden;
             if (BaseObject.CDC_Consoletype != Galritra.Objects.BaseObject.eCDC_ConsoleType.Apollo_Elo)
             {
                 LeftArrow.Fill = Brushes.Transparent;
                 LeftArrow.Stroke = Brushes.Transparent; 
                 RightArrow.Fill = Brushes.Transparent;
                 RightArrow.Stroke = Brushes.Transparent; 
             }

            DanDuganButtons[0] = DanDugan_001;
            DanDuganButtons[1] = DanDugan_002;
            DanDuganButtons[2] = DanDugan_003;
            DanDuganButtons[3] = DanDugan_004;
            DanDuganButtons[4] = DanDugan_005;
            DanDuganButtons[5] = DanDugan_006;
            DanDuganButtons[6] = DanDugan_007;
            DanDuganButtons[7] = DanDugan_008;

            // Fetches DanDugan_001 to DanDugan_008 again by name, replacing the entries set just
            // above, and clears each lower text line.
            for (int i = 0; i < DanDuganButtons.Length; i++)
            {
                // The {0:000} format pads to three digits, so i = 0 gives "DanDugan_001".
                // DanDuganFunctionDown depends on this width when it parses the number back.
                string ButtonName = string.Format("DanDugan_{0:000}", i + 1);
                DanDuganButtons[i] = (SocketDisplayBoxControl)FindName(ButtonName);
                DanDuganButtons[i].DisplayTextB.Text = "";

            }
            DanDuganButtons[0].DisplayTextA.Text = "Dugan 1-8";
            DanDuganButtons[1].DisplayTextA.Text = "Dugan 9-16";
            DanDuganButtons[2].DisplayTextA.Text = "Dugan 17-24";
            DanDuganButtons[3].DisplayTextA.Text = "Dugan 25-32";
            DanDuganButtons[4].DisplayTextA.Text = "Dugan 33-40";
            DanDuganButtons[5].DisplayTextA.Text = "Dugan 41-48";
            DanDuganButtons[6].DisplayTextA.Text = "Dugan 49-56";
            DanDuganButtons[7].DisplayTextA.Text = "Dugan 57-62";

            DanDuganSelects.Visibility = Visibility.Collapsed;
            Function_004.Visibility = Visibility.Collapsed;
            Function_004.Style_Value = "BlueOff";
            // Create an array for the sockets so that I can assign it depending on what is read back
            // Find each Socket
            for (int i = 0; i < SocketsArray.Length; i++)
            {
                // Text A defaults to "Socket n" with n one-based, and text B starts empty. The
                // RenameReal methods later overwrite A and the Rename methods overwrite B.
                string ButtonName = string.Format("Socket_{0:000}", i + 1);
                SocketsArray[i] = (SocketDisplayBoxControl)FindName(ButtonName);
                SocketsArray[i].DisplayTextA.Text = string.Format("Socket {0}", i + 1);
                SocketsArray[i].DisplayTextB.Text = "";
            }
            RackArray[0] = RackType_000;
            RackArray[1] = RackType_001;
            RackArray[2] = RackType_002;
            RackArray[3] = RackType_003;
            RackArray[4] = RackType_004;
            RackArray[5] = RackType_005;


            CardTitles[0] = txtCard0;
            CardTitles[1] = txtCard1;
            CardTitles[2] = txtCard2;
            CardTitles[3] = txtCard3;
            CardTitles[4] = txtCard4;
            CardTitles[5] = txtCard5;
            CardTitles[6] = txtCard6;
            CardTitles[7] = txtCard7;

            CardSlots[0] = stckPanel1;
            CardSlots[1] = stckPanel2;
            CardSlots[2] = stckPanel3;
            CardSlots[3] = stckPanel4;
            CardSlots[4] = stckPanel5;
            CardSlots[5] = stckPanel6;
            CardSlots[6] = stckPanel7;
            CardSlots[7] = stckPanel8;

            // Because this starts true, every socket shows only its text B until a selected rack
            // tab is clicked.
            SelectCustomName = true;
            
            // Only Function_001 to Function_003 stay visible. A click on any of them reaches
            // AuxFunctionDown with its one-based number.
            Function_001.DisplayTextA.Text = "Clear Rack";
            Function_001.DisplayTextB.Text = "Rack";

            Function_002.DisplayTextA.Text = "Clear All";
            Function_002.DisplayTextB.Text = "Rack";

            Function_003.DisplayTextA.Text = "1:1";
            Function_003.DisplayTextB.Text = "Assignment";

            Function_004.DisplayTextA.Text = "Select";
            Function_004.DisplayTextB.Text = "Dan Dugan";
            Function_004.Visibility = Visibility.Hidden;

            Function_005.Visibility = Visibility.Hidden;
            Function_006.Visibility = Visibility.Hidden;
            Function_007.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// The modulo turns any index into a valid tab, so 7 gives 7 % 6 = 1, which is
        /// RackType_001.
        /// </summary>
        public SocketDisplayBox2Control GetRackTab(ushort Index)
        {
            return RackTabButtons[Index % RackTabButtons.Length];
        }


        /// <summary>
        /// Tells VirtualSocketEventHandler which kind of control raised the event. The second
        /// argument it receives is the number parsed from that control's name.
        /// </summary>
        public enum SocketAssignIds
        {
            CloseWindow_Event,
            SocketDown_Event,
            AuxFunctionDown_Event,
            RackSelect_Event,
            DanDugan_Event,
        }


        private delegate void UpdateGui2Delegate(ushort socket, bool IsInput);
        private delegate void UpdateGuiDelegate(ushort socket);

        /// <summary>
        /// The enum's numeric value becomes the rack index. GuiUpdate_SelectMode compares it with 0
        /// to 5, so a value of 6 or more deselects every tab.
        /// </summary>
        public void SelectMode(Galritra.Objects.BaseObject.TabMode newMode, bool IsInput)

        {
            if (this.Dispatcher.CheckAccess())
            {
                GuiUpdate_SelectMode((ushort)newMode, IsInput);
            }
            else
            {
                // BeginInvoke only queues the work, so this method returns before the tabs change.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new UpdateGui2Delegate(GuiUpdate_SelectMode), (ushort)newMode, IsInput);

            }
        }

        /// <summary>
        /// Marks exactly the tab at RackNo with 1 and every other tab with 255. For example, RackNo
        /// = 2 selects RackType_002. RackSelectDown checks for the value 1 to detect a click on the
        /// tab that is already selected.
        /// </summary>
        void GuiUpdate_SelectMode(ushort RackNo, bool IsInput)
        {
            for (ushort i = 0; i < RackArray.Length; i++)
            {
                if ((ushort) RackNo == i)
                {
                    RackArray[i].Selected_Value = 1;
                }
                else
                {
                    RackArray[i].Selected_Value = 255;
                }
            }
        }


        /// <summary>
        /// For "Socket_017", Substring(7, 3) gives "017", which parses to the one-based value 17.
        /// The current CopyProperty goes with each press, so presses made in copy mode carry the
        /// copy value.
        /// </summary>
        private void SocketDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl toggle = (SocketDisplayBoxControl)sender;
            string RTP = toggle.Name;
            RTP = RTP.Substring("Socket_".Length, 3);
            int aitoVal = Convert.ToInt32(RTP);

            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.SocketDown_Event, (ushort) aitoVal, CopyProperty);

        }


        /// <summary>
        /// "RackType_003" parses to 3, so rack numbers here are zero-based (000 to 005). Flipping
        /// SelectCustomName does not redraw the sockets by itself; Gui_LookForNameDiff does that
        /// when LookForNameDiff is called.
        /// </summary>
        private void RackSelectDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBox2Control toggle = (SocketDisplayBox2Control)sender;
            string RTP = toggle.Name;
            RTP = RTP.Substring("RackType_".Length, 3);
            int aitoVal = Convert.ToInt32(RTP);

            if (toggle.Selected_Value == 1)
            {
                SelectCustomName = !SelectCustomName;
            }
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.RackSelect_Event, (ushort)aitoVal, 0);

        }

        /// <summary>
        /// For example, "Function_002" parses to 2 and is sent as an AuxFunctionDown_Event.
        /// </summary>
        private void AuxFunctionDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl toggle = (SocketDisplayBoxControl)sender;
            string RTP = toggle.Name;
            RTP = RTP.Substring("Function_".Length, 3);
            int aitoVal = Convert.ToInt32(RTP);

            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.AuxFunctionDown_Event, (ushort)aitoVal, 0);

        }

        /// <summary>
        /// "DanDugan_008" parses to 8, so these numbers run from 1 to 8.
        /// </summary>
        private void DanDuganFunctionDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl toggle = (SocketDisplayBoxControl)sender;
            string RTP = toggle.Name;
            RTP = RTP.Substring("DanDugan_".Length, 3);
            int aitoVal = Convert.ToInt32(RTP);

            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.DanDugan_Event, (ushort)aitoVal, 0);

        }


        private delegate void Gui_DelegateNoPrams();
        /// <summary>
        /// Applies the current SelectCustomName setting to all 64 sockets. It is needed after that
        /// flag changes, because changing the flag does not redraw anything.
        /// </summary>
        public void LookForNameDiff()
        {

            if (this.Dispatcher.CheckAccess())
            {
                Gui_LookForNameDiff();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_DelegateNoPrams(Gui_LookForNameDiff));
            }
        }

        /// <summary>
        /// In custom mode only text B is shown. Otherwise a socket whose B equals A shows only A,
        /// so the same name is not shown twice, and any other socket shows both. For example, A
        /// "Kick" and B "Kick" shows A only, while A "Socket 5" and an empty B shows both.
        /// </summary>
        private void Gui_LookForNameDiff()
        {

            for (int x = 0; x < SocketsArray.Length; x++)
            {
                if (SelectCustomName)
                {
                    SocketsArray[x].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
                }
                else
                {
                    if (SocketsArray[x].DisplayTextB.Text == SocketsArray[x].DisplayTextA.Text)
                    {
                        SocketsArray[x].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;

                    }
                    else
                    {
                        SocketsArray[x].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                    }
                }
 

            }
        }

        /// <summary>
        /// Shared by every wrapper that passes a string and a socket number to the UI thread.
        /// </summary>
        private delegate void Gui_RenameInputDelegate(string name, ushort SocketNo);
        /// <summary>
        /// SocketNo here is a zero-based index into SocketsArray (0 to 63), unlike the one-based
        /// number that SocketDown sends. A value of 64 or more throws when the queued update runs.
        /// </summary>
        public void RenameInput(string name, ushort SocketNo)
        {
            
            if (this.Dispatcher.CheckAccess())
            {
                Gui_RenameInput(name, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_RenameInput), name, SocketNo);
            }
        }

        /// <summary>
        /// Writes the name into text B, then applies the same display-mode rule as
        /// Gui_LookForNameDiff to this one socket.
        /// </summary>
        private void Gui_RenameInput(string name, ushort SocketNo)
        {

            SocketsArray[SocketNo].DisplayTextB.Text = name;

            if (SelectCustomName)
            {
                SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
            }
            else
            {
                if (SocketsArray[SocketNo].DisplayTextB.Text == SocketsArray[SocketNo].DisplayTextA.Text)
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;

                }
                else
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                }
            }
        }


        /// <summary>
        /// Sets the socket's upper text A, where Rename sets the lower text B.
        /// </summary>
        public void RenameRealInput(string name, ushort SocketNo)
        {

            if (this.Dispatcher.CheckAccess())
            {
                Gui_RenameRealInput(name, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_RenameRealInput), name, SocketNo);
            }
        }

        /// <summary>
        /// The mode is computed after A changes, so a new A equal to the existing B switches the
        /// socket to A only.
        /// </summary>
        private void Gui_RenameRealInput(string name, ushort SocketNo)
        {

            SocketsArray[SocketNo].DisplayTextA.Text = name;

            if (SelectCustomName)
            {
                SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
            }
            else
            {
                if (SocketsArray[SocketNo].DisplayTextB.Text == SocketsArray[SocketNo].DisplayTextA.Text)
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;

                }
                else
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                }
            }
        }


        /// <summary>
        /// Uses the same socket controls and the same text B as RenameInput. The input and output
        /// views share one grid.
        /// </summary>
        public void RenameOutput(string name, ushort SocketNo)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_RenameOutput(name, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_RenameOutput), name, SocketNo);
            }
        }

        private void Gui_RenameOutput(string name, ushort SocketNo)
        {

            SocketsArray[SocketNo].DisplayTextB.Text = name;

            if (SelectCustomName)
            {
                SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
            }
            else
            {
                if (SocketsArray[SocketNo].DisplayTextB.Text == SocketsArray[SocketNo].DisplayTextA.Text)
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;

                }
                else
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                }
            }
        }

        /// <summary>
        /// Writes text A of the shared grid, just as RenameRealInput does.
        /// </summary>
        public void RenameRealOutput(string name, ushort SocketNo)
        {

            if (this.Dispatcher.CheckAccess())
            {
                Gui_RenameRealOutput(name, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_RenameRealOutput), name, SocketNo);
            }
        }

        private void Gui_RenameRealOutput(string name, ushort SocketNo)
        {

            SocketsArray[SocketNo].DisplayTextA.Text = name;

            if (SelectCustomName)
            {
                SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
            }
            else
            {
                if (SocketsArray[SocketNo].DisplayTextB.Text == SocketsArray[SocketNo].DisplayTextA.Text)
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;

                }
                else
                {
                    SocketsArray[SocketNo].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                }
            }
        }

        private delegate void Gui_ActiveDelegate(byte[] Data);
        /// <summary>
        /// Shows each socket whose entry is 255 and hides every other one, then updates which card
        /// titles are visible.
        /// </summary>
        public void ProcessActiveInputs(byte[] data)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessActiveInputs(data);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_ActiveDelegate(Gui_ProcessActiveInputs), data);
            }
        }


        /// <summary>
        /// Walks data.Length entries. A shorter array leaves the remaining sockets unchanged, and
        /// one longer than 64 throws.
        /// </summary>
        private void Gui_ProcessActiveInputs(byte[] data)
        {

            for (ushort j = 0; j < data.Length; j++)
            {
                if (data[j] == 255)
                {
                    SocketsArray[j].Visibility = Visibility.Visible;
                }
                else
                {
                    SocketsArray[j].Visibility = Visibility.Hidden;
                }

            }

            // Runs after the visibility loop, so each card title reflects the sockets just shown
            // or hidden.
            testForSocketNames();
        }


        /// <summary>
        /// Applies the same visibility rule as ProcessActiveInputs to the same grid.
        /// </summary>
        public void ProcessActiveOutputs(byte[] data)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessActiveOutputs(data);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_ActiveDelegate(Gui_ProcessActiveOutputs), data);
            }
        }


        private void Gui_ProcessActiveOutputs(byte[] data)
        {

            for (ushort j = 0; j < data.Length; j++)
            {
                if (data[j] == 255)
                {
                    SocketsArray[j].Visibility = Visibility.Visible;
                }
                else
                {
                    SocketsArray[j].Visibility = Visibility.Hidden;
                }

            }
            testForSocketNames();
            
        }


        /// <summary>
        /// Walks the 64 sockets in eight groups of eight, with iterator running from 0 to 63 across
        /// both loops. A card title is shown if any socket in its group is visible. For example, if
        /// only index 12 is visible among indexes 8 to 15, CardTitles[1] is shown.
        /// </summary>
        private void testForSocketNames()
        {
            ushort SCount = 0;
            ushort iterator = 0;
            bool Flip = false;
            for (ushort j = 0; j < 8; j++)
            {
                for (ushort i = 0; i < 8; i++)
                {
                    if (SocketsArray[iterator++].Visibility == Visibility.Visible)
                    {
                        Flip = true;
                    }
                }
                if (Flip)
                {
                    CardTitles[SCount].Visibility = Visibility.Visible;
                }
                else
                {
                    CardTitles[SCount].Visibility = Visibility.Hidden;
                }

                SCount++;
                // Resetting Flip after each group keeps one card's visible socket from showing the
                // next card's title.
                Flip = false;
            }
        }


        /// <summary>
        /// The arrays go into fields before dispatching, so the queued redraw reads them. If
        /// another call lands first, the queued redraw sees the newer arrays.
        /// </summary>
        public void ProcessInputs(byte[] IpSocketData, byte[] AvaSocketData)
        {
            // capture for delegate when patch changes
            ActiveSocketArray = IpSocketData;
            AvailableSocketArray = AvaSocketData;

            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessInputs();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_SocketInputDelegate(Gui_ProcessInputs));
            }
        }

        /// <summary>
        /// Writes the same two fields as ProcessInputs, so whichever of the two was called last
        /// decides what any later redraw shows.
        /// </summary>
        public void ProcessOutputs(byte[] OpSocketData, byte[] AvaSocketData)
        {
            // capture for delegate when patch changes
            ActiveSocketArray = OpSocketData;
            AvailableSocketArray = AvaSocketData;
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessOutputs();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_SocketInputDelegate(Gui_ProcessOutputs));
            }
        }

        /// <summary>
        /// Changes only the highlighted patch and redraws from the arrays already stored.
        /// </summary>
        public void ReProcessOutputs(ushort NewPatch)
        {
            // capture for delegate when patch changes
            SelectedPatch = NewPatch;

            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessOutputs();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_SocketInputDelegate(Gui_ProcessOutputs));
            }
        }


        /// <summary>
        /// Same as ReProcessOutputs, but redraws through Gui_ProcessInputs.
        /// </summary>
        public void ReProcessInputs(ushort NewPatch)
        {
            // capture for delegate when patch changes
            SelectedPatch = NewPatch;
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessInputs();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_SocketInputDelegate(Gui_ProcessInputs));
            }
        }


        private delegate void Gui_SocketInputDelegate();
        /// <summary>
        /// Styles each socket. An available socket (255) gets Xoff cleared, then PurpleWithGreen if
        /// active and equal to SelectedPatch, GreenWithGreen if active otherwise, or Grayoff if
        /// inactive. Any other value gives UnAvailable with Xoff set. For example, with
        /// SelectedPatch 3, Available[3] = 255 and Active[3] = 1, socket 3 is drawn purple.
        /// </summary>
        private void Gui_ProcessInputs()
        {

            if ((ActiveSocketArray != null) && (AvailableSocketArray != null))
            {
                for (ushort i = 0; i < SocketsArray.Length; i++)
                {
                    if (AvailableSocketArray.Length == SocketsArray.Length)
                    {
                        if (AvailableSocketArray[i] == 255)
                        {
                            
                            SocketsArray[i].Xoff_Value = false;
                            if (ActiveSocketArray[i] != 0)
                            {
                                if (i == SelectedPatch)
                                {
                                    SocketsArray[i].Style_Value = "PurpleWithGreen";
                                }
                                else
                                {
                                    SocketsArray[i].Style_Value = "GreenWithGreen";
                                }
                            }
                            else
                            {
                                SocketsArray[i].Style_Value = "Grayoff";
                            }
                        }
                        else
                        {
                            SocketsArray[i].Style_Value = "UnAvailable";
                            SocketsArray[i].Xoff_Value = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the same styling rules as Gui_ProcessInputs. Both read the shared
        /// ActiveSocketArray and AvailableSocketArray.
        /// </summary>
        private void Gui_ProcessOutputs()
        {
            if ((ActiveSocketArray != null) && (AvailableSocketArray != null))
            {
                for (ushort i = 0; i < SocketsArray.Length; i++)
                {
                    if (AvailableSocketArray.Length == SocketsArray.Length)
                    {
                        if (AvailableSocketArray[i] == 255)
                        {
                            SocketsArray[i].Xoff_Value = false;
                            if (ActiveSocketArray[i] != 0)
                            {
                                if (i == SelectedPatch)
                                {
                                    SocketsArray[i].Style_Value = "PurpleWithGreen";
                                }
                                else
                                {
                                    SocketsArray[i].Style_Value = "GreenWithGreen";
                                }

                            }
                            else
                            {
                                SocketsArray[i].Style_Value = "Grayoff";
                            }
                        }
                        else
                        {
                            SocketsArray[i].Style_Value = "UnAvailable";
                            SocketsArray[i].Xoff_Value = true;
                        }

                    }
                }
            }
        }




        /// <summary>
        /// SocketNo here is a card index from 0 to 7. An empty name hides that card's slot panel.
        /// </summary>
        public void ProcessSlotName(string data, ushort SocketNo)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessSlotName(data, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_ProcessSlotName), data, SocketNo);
            }
        }

        /// <summary>
        /// This sets the panel's visibility from the title text, while testForSocketNames sets the
        /// title's own visibility from its sockets.
        /// </summary>
        private void Gui_ProcessSlotName(string data, ushort SocketNo)
        {
            CardTitles[SocketNo].Text = data;
            if (CardTitles[SocketNo].Text == "")
            {
                CardSlots[SocketNo].Visibility = Visibility.Hidden;
            }
            else
            {
                CardSlots[SocketNo].Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// SocketNo here is a rack tab index from 0 to 5, which changes that tab's displayed text.
        /// </summary>
        public void ProcessRackName(string data, ushort SocketNo)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessRackName(data, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RenameInputDelegate(Gui_ProcessRackName), data, SocketNo);
            }
        }

        /// <summary>
        /// The array itself is created with the window and is not null. The entry check skips names
        /// that arrive before OnWindowLoaded has filled it, but an index of 6 or more still throws.
        /// </summary>
        private void Gui_ProcessRackName(string data, ushort SocketNo)
        {
            if (RackArray != null)
            {
                if (RackArray[SocketNo] != null)
                {
                    RackArray[SocketNo].DisplayText.Text = data;
                }
            }
        }


        private delegate void Gui_RackActiveDelegate(bool Active, ushort SocketNumber);
        /// <summary>
        /// Sets a rack tab's ActiveRack_Property using the same index and guard rules as
        /// ProcessRackName.
        /// </summary>
        public void ProcessRackActive(bool RackActive, ushort SocketNo)
        {
            if (this.Dispatcher.CheckAccess())
            {
                Gui_ProcessRackActive(RackActive, SocketNo);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_RackActiveDelegate(Gui_ProcessRackActive), RackActive, SocketNo);
            }
        }

        private void Gui_ProcessRackActive(bool RackActive, ushort SocketNo)
        {
            if (RackArray != null)
            {
                if (RackArray[SocketNo] != null)
                {
                    RackArray[SocketNo].ActiveRack_Property = RackActive;

                }
            }
        }

        /// <summary>
        /// Setting Handled stops the key event from being treated as unhandled further along its
        /// route.
        /// </summary>
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
           
            e.Handled = true;
            Key key = e.Key;

        }

       /// <summary>
       /// Zero means normal mode. Any other value turns on copy mode in Gui_AssignMulti and goes
       /// along with every socket press.
       /// </summary>
       public ushort CopyProperty { get; set; }

        /// <summary>
        /// The byte is widened into CopyProperty before dispatch, so the queued redraw reads the
        /// value given here.
        /// </summary>
        public void AssignMulti(byte data)
        {
            CopyProperty = data;
            if (this.Dispatcher.CheckAccess())
            {
                Gui_AssignMulti();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_DelegateNoPrams(Gui_AssignMulti));
            }
        }

        /// <summary>
        /// true shows only the left arrow and false shows only the right one. On consoles whose
        /// arrows were made transparent, neither can be seen.
        /// </summary>
        public void SetAttachedToLeftArrows(bool Left)
        {
            if (this.Dispatcher.CheckAccess())
            {
                GUI_SetAttachedToLeft(Left);
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                                new Gui_BoolPrams(GUI_SetAttachedToLeft), Left);
            }
        }
        private delegate void Gui_BoolPrams(bool data);
        /// <summary>
        /// This method is public but touches controls directly, so callers off the UI thread must
        /// go through SetAttachedToLeftArrows.
        /// </summary>
        public void GUI_SetAttachedToLeft(bool side)
        {
            if (side)
            {
                LeftArrow.Visibility = Visibility.Visible;
                RightArrow.Visibility = Visibility.Hidden;
            }
            else
            {
                LeftArrow.Visibility = Visibility.Hidden;
                RightArrow.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// In copy mode CopyToStack is shown and all six rack tabs are disabled and dimmed to 0.3
        /// opacity, so the rack cannot change mid-copy. A value of zero collapses the panel and
        /// restores the tabs to enabled and full opacity.
        /// </summary>
        private void Gui_AssignMulti()
        {
            
            if (CopyProperty == 0)
            {
                CopyToStack.Visibility = Visibility.Collapsed;
                RackType_000.IsEnabled = true;
                RackType_001.IsEnabled = true;
                RackType_002.IsEnabled = true;
                RackType_003.IsEnabled = true;
                RackType_004.IsEnabled = true;
                RackType_005.IsEnabled = true;

                RackType_000.Opacity = 1;
                RackType_001.Opacity = 1;
                RackType_002.Opacity = 1;
                RackType_003.Opacity = 1;
                RackType_004.Opacity = 1;
                RackType_005.Opacity = 1;
            }
            else
            {

                CopyToStack.Visibility = Visibility.Visible;
                RackType_000.IsEnabled = false;
                RackType_001.IsEnabled = false;
                RackType_002.IsEnabled = false;
                RackType_003.IsEnabled = false;
                RackType_004.IsEnabled = false;
                RackType_005.IsEnabled = false;

                RackType_000.Opacity = .3;
                RackType_001.Opacity = .3;
                RackType_002.Opacity = .3;
                RackType_003.Opacity = .3;
                RackType_004.Opacity = .3;
                RackType_005.Opacity = .3;

            }
        }

        /// <summary>
        /// The window does not close itself here. It sends CloseWindow_Event with both numbers zero
        /// and leaves closing to the handler.
        /// </summary>
        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.CloseWindow_Event, 0, 0);
        }
    }
}
