/*
 * Runs a WPF window that shows 64 socket boxes grouped into eight cards of eight, six rack tabs, a
 * row of function buttons and eight DanDugan buttons. Mouse presses on these controls read a
 * number from the pressed control's XAML name and pass it to
 * SocketAssigner_Property.VirtualSocketEventHandler together with a SocketAssignIds value.
 * Incoming updates arrive through public methods that run at once on the UI thread, or else queue
 * a matching private Gui_ method with Dispatcher.BeginInvoke. The controls are gathered into
 * arrays in OnWindowLoaded, so those arrays hold null until the window has loaded. Socket
 * colouring reads the shared state ActiveSocketArray, AvailableSocketArray and SelectedPatch, name
 * display reads SelectCustomName, and the copy mode reads CopyProperty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Expression.Shapes;
using Galritra.Objects;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for SocketAssignWindow.xaml
    /// </summary>
    public partial class SocketAssignWindow : Window
    {
        /// <summary>
        /// Each delegate type matches the signature of a Gui_ method so that method can be handed
        /// to Dispatcher.BeginInvoke along with its arguments.
        /// </summary>
        private delegate void Gui_ActiveDelegate(Byte[] Data);
        private delegate void UpdateGuiDelegate(UInt16 socket);
        private delegate void UpdateGui2Delegate(UInt16 socket, Boolean IsInput);
        private delegate void Gui_SocketInputDelegate();
        /// <summary>
        /// Also used to queue Gui_ProcessSlotName and Gui_ProcessRackName, because they take the
        /// same string and UInt16 pair.
        /// </summary>
        private delegate void Gui_RenameInputDelegate(String names, UInt16 SocketNumber);
        private delegate void Gui_RackActiveDelegate(Boolean Active, UInt16 SocketNumber);
        private delegate void Gui_DelegateNoPrams();
        private delegate void Gui_BoolPrams(Boolean data);

        /// <summary>
        /// Every mouse handler in this window sends one of these identifiers to
        /// VirtualSocketEventHandler, so the receiver can tell which kind of control was pressed.
        /// </summary>
        public enum SocketAssignIds
        {
            /// <summary>
            /// Numbering starts at 0 here and the later members follow as 1 to 4, so inserting a
            /// member would change the number of every member after it.
            /// </summary>
            CloseWindow_Event = 0,
            SocketDown_Event,
            AuxFunctionDown_Event,
            RackSelect_Event,
            DanDugan_Event
        }

        /// <summary>
        /// Index i holds the control named Socket_{i+1:000}, so slot 0 is Socket_001. The update
        /// methods use SocketNo directly as a 0-based index into this array.
        /// </summary>
        private SocketDisplayBoxControl[] SocketsArray = new SocketDisplayBoxControl[64];
        /// <summary>
        /// The socket display tabs in tab order. Selection, rack names and the rack active state
        /// are written through this array.
        /// </summary>
        private SocketDisplayBox2Control[] RackArray = new SocketDisplayBox2Control[6];
        /// <summary>
        /// Holds the same six controls as RackArray and is read only by GetRackTab.
        /// </summary>
        private SocketDisplayBox2Control[] RackTabButtons = new SocketDisplayBox2Control[6];
        /// <summary>
        /// Lists the six module slot modes in the same order as the rack tabs.
        /// </summary>
        private BaseObject.TabMode[] RackIdent = new BaseObject.TabMode[] {BaseObject.TabMode.Ctype_ModSlots_00,
                                                                                                 BaseObject.TabMode.Ctype_ModSlots_01,
                                                                                                 BaseObject.TabMode.Ctype_ModSlots_02,     
                                                                                                 BaseObject.TabMode.Ctype_ModSlots_03,
                                                                                                 BaseObject.TabMode.Ctype_ModSlots_04,
                                                                                                 BaseObject.TabMode.Ctype_ModSlots_05};
        /// <summary>
        /// Card c titles sockets 8c to 8c+7 in SocketsArray. testForSocketNames and
        /// Gui_ProcessSlotName both rely on that grouping.
        /// </summary>
        private TextBlock[] CardTitles = new TextBlock[8];
        /// <summary>
        /// One panel per card, at the same index as the card's entry in CardTitles.
        /// Gui_ProcessSlotName hides a panel when its title is empty.
        /// </summary>
        private StackPanel[] CardSlots = new StackPanel[8];
        private SocketDisplayBoxControl[] DanDuganButtons = new SocketDisplayBoxControl[8];
        
        public MainSurfaceDm MainSurfaceDm_Property { get; set; }
        public Galritra.Objects.SocketAssignObj SocketAssigner_Property { get; set; }

        /// <summary>
        /// Compared with the 0-based socket index in Gui_ProcessInputs and Gui_ProcessOutputs. The
        /// socket at this index is drawn with the PurpleWithGreen style.
        /// </summary>
        public UInt16 SelectedPatch { get; set; }

        public SocketDisplayBox2Control GetRackTab(UInt16 Index)
        {
            // The modulo wraps any index into range. For example, Index 7 gives 7 % 6 = 1 and
            // returns the Rack 1 tab, so no index can throw.
            return RackTabButtons[Index % RackTabButtons.Length];
        }

        /// <summary>
        /// Holds the last array passed to ProcessInputs or ProcessOutputs. A non-zero entry marks
        /// the socket as active.
        /// </summary>
        public Byte[] ActiveSocketArray { get; set; }
        /// <summary>
        /// An entry of 255 marks a socket as available. The rendering step does nothing unless this
        /// array has exactly 64 entries.
        /// </summary>
        public Byte[] AvailableSocketArray { get; set; }

        /// <summary>
        /// When true, each socket shows only its custom name (text B). When false, it shows both
        /// names or only the real name, depending on whether they differ.
        /// </summary>
        public Boolean SelectCustomName { get; set; }

        public Boolean IsShown { get; set; }
      
        public SocketAssignWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds the named XAML controls into the arrays and sets the button captions. Every update
        /// method that indexes these arrays needs this to have run first.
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
            // Both arrows start hidden. GUI_SetAttachedToLeft later makes exactly one of them
            // visible.
            LeftArrow.Visibility = Visibility.Hidden;
            RightArrow.Visibility = Visibility.Hidden;

            // On any console type other than DALRIVIK_MD4 the arrows are painted transparent, so
            // they draw nothing even after GUI_SetAttachedToLeft makes one visible.
            if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_MD4)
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

            // Looks each button up again by its generated XAML name, for example i = 0 gives
            // DanDugan_001, then clears its second text line.
            for (int i = 0; i < DanDuganButtons.Length; i++)
            {
                //form a string for a named object
                String ControlName = string.Format("DanDugan_{0:000}", (i+1));
                DanDuganButtons[i] = (SocketDisplayBoxControl)this.FindName(ControlName);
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

            // The DanDugan button group starts collapsed. This file has no code that shows it
            // again.
            DanDuganSelects.Visibility = Visibility.Collapsed;
            Function_004.Visibility = Visibility.Collapsed;
            Function_004.Style_Value = "BlueOff";

            // Builds each name with a three-digit number, for example i = 9 gives Socket_010. The
            // handlers later parse that number back out of the name, so the naming format and the
            // parsing must stay in step.
            for (int i = 0; i < SocketsArray.Length; i++)
            {
              //form a string for a named object
                String ControlName = string.Format("Socket_{0:000}", (i+1));
                SocketsArray[i] = (SocketDisplayBoxControl)this.FindName(ControlName);
                SocketsArray[i].DisplayTextA.Text = string.Format("Socket {0}", (i+1));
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

            // Default name mode at load: each socket shows only its custom name until the user
            // taps the tab that is already selected.
            SelectCustomName = true;

            Function_001.DisplayTextA.Text = "Clear Rack";
            Function_001.DisplayTextB.Text = "Rack";
            Function_002.DisplayTextA.Text = "Clear All";
            Function_002.DisplayTextB.Text = "Rack";
            Function_003.DisplayTextA.Text = "1:1";
            Function_003.DisplayTextB.Text = "Assignment";
            Function_004.DisplayTextA.Text = "Select";
            Function_004.DisplayTextB.Text = "Dan Dugan";
            // Function_004 ends up Hidden rather than the Collapsed set above, so it keeps its
            // layout space while invisible.
            Function_004.Visibility = Visibility.Hidden;
            Function_005.Visibility = Visibility.Hidden;
            Function_006.Visibility = Visibility.Hidden;
            Function_007.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// May be called from any thread. The mode's numeric value is used as the rack index to
        /// highlight.
        /// </summary>
        public void SelectMode(BaseObject.TabMode newMode, Boolean IsInput)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.GuiUpdate_SelectMode((UInt16)(int)(newMode), IsInput);
            }
            else
            {
                // The enum is cast through int to UInt16 so it fits the UpdateGui2Delegate
                // signature. The IsInput value is passed along but GuiUpdate_SelectMode does not
                // read it.
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateGui2Delegate(this.GuiUpdate_SelectMode), (UInt16)(int)(newMode), IsInput);
            }         
        }

        /// <summary>
        /// Selects at most one tab: the tab whose 0-based position equals RackNo gets
        /// Selected_Value 1 and every other tab gets 255. A RackNo outside 0 to 5 leaves all six
        /// tabs deselected.
        /// </summary>
        private void GuiUpdate_SelectMode(UInt16 RackNo, Boolean IsInput)
        {                       
           
            for (UInt16 i = 0; i < RackArray.Length; i++)
            {
                if (RackNo == i)
                {
                    RackArray[i].Selected_Value =  1;
                }
                else
                {
                    RackArray[i].Selected_Value = 255;
                }
                
            }
           
        }

        /// <summary>
        /// Socket_012 gives Substring(7, 3) = "012", so DataIndex is 12. The number sent is
        /// therefore 1-based, while the rename methods index SocketsArray from 0.
        /// </summary>
        private void SocketDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl singleTab = (SocketDisplayBoxControl)sender;
            string NumberIndex = singleTab.Name.Substring("Socket_".Length, 3);
            int DataIndex = Convert.ToInt32(NumberIndex);

            // The current CopyProperty is sent with every socket press, so the receiver can tell a
            // normal assignment from a copy.
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.SocketDown_Event, (UInt16)DataIndex, this.CopyProperty);
        }

        /// <summary>
        /// RackType names start at 000, so unlike the socket, function and DanDugan buttons, the
        /// rack index sent here is 0-based.
        /// </summary>
        private void RackSelectDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBox2Control singleTab = (SocketDisplayBox2Control)sender;
            string NumberIndex = singleTab.Name.Substring("RackType_".Length, 3);
            int DataIndex = Convert.ToInt32(NumberIndex);
            // Pressing the tab that is already selected toggles the name display mode. The toggle
            // happens before the event is sent, and the event is sent in both cases.
            if (singleTab.Selected_Value == 1)
            {
                SelectCustomName = !SelectCustomName;
            }
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.RackSelect_Event, (UInt16)DataIndex, 0);
        }

        private void AuxFunctionDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl singleTab = (SocketDisplayBoxControl)sender;
            // Function_003 gives DataIndex 3, so the function buttons send their 1-based number
            // from the control name.
            string NumberIndex = singleTab.Name.Substring("Function_".Length, 3);
            int DataIndex = Convert.ToInt32(NumberIndex);
            
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.AuxFunctionDown_Event, (UInt16)DataIndex, 0);
        }

        private void DanDuganFunctionDown(object sender, MouseButtonEventArgs e)
        {
            SocketDisplayBoxControl singleTab = (SocketDisplayBoxControl)sender;
            // DanDugan_001 to DanDugan_008 send 1 to 8.
            string NumberIndex = singleTab.Name.Substring("DanDugan_".Length, 3);
            int DataIndex = Convert.ToInt32(NumberIndex);
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.DanDugan_Event, (UInt16)DataIndex, 0);
        }

        public void LookForNameDiff()
        {           
            if (Dispatcher.CheckAccess())
            {
                Gui_LookForNameDiff();
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_DelegateNoPrams(Gui_LookForNameDiff));
            }
        }

        /// <summary>
        /// Applies the name display rule to all 64 sockets, for example after SelectCustomName has
        /// toggled. The Rename methods apply the same rule to one socket at a time.
        /// </summary>
        private void Gui_LookForNameDiff()
        {
            for (int i = 0; i < SocketsArray.Length; i++)
            {
                if (SelectCustomName == true)
                {
                    SocketsArray[i].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.B_Text_BottomOnly;
                }
                else
                {
                    // With the custom name mode off, a socket whose custom name equals its real
                    // name (for example both "Socket 3") shows only the upper text. A different
                    // custom name, such as "Vox", shows both lines.
                    if (SocketsArray[i].DisplayTextB.Text == SocketsArray[i].DisplayTextA.Text)
                    {
                        SocketsArray[i].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.A_Text_UpperOnly;
                    }
                    else
                    {
                        SocketsArray[i].Text_Status_Value = SocketDisplayBoxControl.DisplayModes.Both_A_and_B;
                    }
                }
            }
        }
       
        public void RenameInput(String name, UInt16 SocketNo)
        {        
            if (Dispatcher.CheckAccess())
            {
                Gui_RenameInput(name, SocketNo);
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_RenameInput), name, SocketNo);
            }
        }

        /// <summary>
        /// Writes the custom name into text B, then sets the display mode from the new pair of
        /// names. SocketNo must be between 0 and 63.
        /// </summary>
        private void Gui_RenameInput(String name, UInt16 SocketNo)
        {
            SocketsArray[SocketNo].DisplayTextB.Text = name;
            if (SelectCustomName == true)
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
       
        public void RenameRealInput(String name, UInt16 SocketNo)
        {        
            if (Dispatcher.CheckAccess())
            {
                Gui_RenameRealInput(name, SocketNo);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_RenameRealInput), name, SocketNo);
            }
        }

        /// <summary>
        /// Same rule as Gui_RenameInput, but this writes the real name into text A, so the
        /// comparison is against the existing custom name.
        /// </summary>
        private void Gui_RenameRealInput(String name, UInt16 SocketNo)
        {
            SocketsArray[SocketNo].DisplayTextA.Text = name; 
            if (SelectCustomName == true)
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

        public void RenameOutput(String name, UInt16 SocketNo)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_RenameOutput(name, SocketNo);
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_RenameOutput), name, SocketNo);
            }
        }
        
        /// <summary>
        /// Same as Gui_RenameInput. Inputs and outputs share the same 64 socket controls, and only
        /// the caller's choice of method differs.
        /// </summary>
        private void Gui_RenameOutput(String name, UInt16 SocketNo)
        {
            SocketsArray[SocketNo].DisplayTextB.Text = name;
            if (SelectCustomName == true)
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

         public void RenameRealOutput(String name, UInt16 SocketNo)
        {           
            if (Dispatcher.CheckAccess())
            {
                Gui_RenameRealOutput(name, SocketNo);
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_RenameRealOutput), name, SocketNo);
            }
        }

        /// <summary>
        /// Writes the real output name into text A, then applies the same three-way display rule.
        /// </summary>
        private void Gui_RenameRealOutput(String name, UInt16 SocketNo)
        {
            SocketsArray[SocketNo].DisplayTextA.Text = name; 
            if (SelectCustomName == true)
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

        public void ProcessActiveInputs(Byte[] data)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessActiveInputs(data);
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_ActiveDelegate(Gui_ProcessActiveInputs), data);
            }
        }

        /// <summary>
        /// Shows each socket whose entry is 255 and hides any other value. A shorter array leaves
        /// the remaining sockets as they were; more than 64 entries would index past SocketsArray
        /// and throw.
        /// </summary>
        private void Gui_ProcessActiveInputs(Byte[] data)
        {            
            for (UInt16 i = 0; i < data.Length; i++)
            {
                if (data[i] == 255)
                {
                    SocketsArray[i].Visibility = Visibility.Visible;
                }
                else
                {
                    SocketsArray[i].Visibility = Visibility.Hidden;
                }
            }

            // Card titles depend on socket visibility, so they are recomputed after the visibility
            // pass.
            testForSocketNames();
        }

        public void ProcessActiveOutputs(Byte[] data)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessActiveOutputs(data);
            }
            else
            {               
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_ActiveDelegate(Gui_ProcessActiveOutputs), data);
            }
        }

        /// <summary>
        /// Same visibility pass as Gui_ProcessActiveInputs, applied to the shared socket controls.
        /// </summary>
        private void Gui_ProcessActiveOutputs(Byte[] data)
        {
            
            for (UInt16 i = 0; i < data.Length; i++)
            {
                if (data[i] == 255)
                {
                    SocketsArray[i].Visibility = Visibility.Visible;
                }
                else
                {
                    SocketsArray[i].Visibility = Visibility.Hidden;
                }
            }
            
            testForSocketNames();
        }

        /// <summary>
        /// SocketNo runs from 0 to 63 across both loops, so card 2 checks sockets 16 to 23. A card
        /// title is shown if at least one of its eight sockets is visible, and hidden otherwise.
        /// </summary>
        private void testForSocketNames()
        {
            UInt16 CardNumber = 0;
            UInt16 SocketNo = 0;
            Boolean Visible = false;

            for (UInt16 Cards = 0; Cards < 8; Cards++)
            {
                for (UInt16 Sockets = 0; Sockets < 8; Sockets++)
                {
                    if (SocketsArray[SocketNo++].Visibility == Visibility.Visible)
                    {
                        Visible = true;
                    }
                }

                if (Visible)
                {
                    CardTitles[CardNumber].Visibility = Visibility.Visible;
                }
                else
                {
                    CardTitles[CardNumber].Visibility = Visibility.Hidden;
                }

                CardNumber++;
                // Reset before the next card so one card's visible socket does not show the title
                // of the card after it.
                Visible = false;
            }
        }

        /// <summary>
        /// The arrays are stored before dispatching because Gui_ProcessInputs reads the fields, not
        /// parameters. If another call replaces them before a queued update runs, that update
        /// renders the newer arrays.
        /// </summary>
        public void ProcessInputs(Byte[] IpSocketData, Byte[] AvaSocketData)
        {
            ActiveSocketArray = IpSocketData;
            AvailableSocketArray = AvaSocketData;
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessInputs();
            }
            else
            {               
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_SocketInputDelegate(Gui_ProcessInputs));
            }
        }

        public void ProcessOutputs(Byte[] OpSocketData, Byte[] AvaSocketData) 
        {
            ActiveSocketArray = OpSocketData;
            AvailableSocketArray = AvaSocketData;
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessOutputs();
            }
            else
            {               
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_SocketInputDelegate(Gui_ProcessOutputs));
            }
        }

        /// <summary>
        /// Changes only the highlighted socket and redraws using the last stored arrays, so
        /// ProcessInputs or ProcessOutputs must have supplied them before anything is drawn.
        /// </summary>
        public void ReProcessOutputs(UInt16 NewPatch) 
        {
            SelectedPatch = NewPatch;
            
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessOutputs();
            }
            else
            {                
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_SocketInputDelegate(Gui_ProcessOutputs));
            }
        }

        public void ReProcessInputs(UInt16 NewPatch)
        {
            SelectedPatch = NewPatch;
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessInputs();
            }
            else
            {                
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_SocketInputDelegate(Gui_ProcessInputs));
            }
        }
       
        /// <summary>
        /// Does nothing unless both arrays are set and AvailableSocketArray has exactly 64 entries.
        /// ActiveSocketArray is indexed up to 63 with no length check of its own.
        /// </summary>
        private void Gui_ProcessInputs()
        {
            if (ActiveSocketArray != null && AvailableSocketArray != null)
            {
                for (UInt16 i = 0; i < SocketsArray.Length; i++)
                {
                    if (AvailableSocketArray.Length == SocketsArray.Length)
                    {
                        // Example: with SelectedPatch 5, Available[5] = 255 and Active[5] = 1,
                        // socket 5 gets PurpleWithGreen. With Active[5] = 0 it gets Grayoff. Any
                        // available value other than 255 gives UnAvailable with the X mark on.
                        if (AvailableSocketArray[i] == 255)
                        {
                            // The X mark is cleared here so a socket that becomes available again
                            // loses the mark set in the else branch.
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
        }//end of ProcessInputs

        /// <summary>
        /// Applies the same availability, activity and selected-patch rules as Gui_ProcessInputs to
        /// the output arrays.
        /// </summary>
        private void Gui_ProcessOutputs()
        {
            if (ActiveSocketArray != null && AvailableSocketArray != null)
            {
                for (UInt16 i = 0; i < SocketsArray.Length; i++)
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
        }//end of ProcessOutputs
           
       
        public void ProcessSlotName(String data, UInt16 SocketNo)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessSlotName(data, SocketNo);
            }
            else
            {              
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_ProcessSlotName), data, SocketNo);
            }
        }
                
        /// <summary>
        /// SocketNo here is a card index from 0 to 7, not a socket index. An empty title hides that
        /// card's socket panel, and any other text shows it.
        /// </summary>
        private void Gui_ProcessSlotName(String data, UInt16 SocketNo)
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

        public void ProcessRackName(String data, UInt16 SocketNo)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessRackName(data, SocketNo);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RenameInputDelegate(Gui_ProcessRackName), data, SocketNo);
            }
        }

        /// <summary>
        /// RackArray entries stay null until the window has loaded, so a rack name that arrives
        /// earlier is dropped instead of throwing. An index of 6 or more would still throw.
        /// </summary>
        private void Gui_ProcessRackName(String data, UInt16 SocketNo)
        {
            if ((RackArray != null) && (RackArray[SocketNo] != null))
            {
               RackArray[SocketNo].DisplayText.Text = data;
            }
        }

        public void ProcessRackActive(Boolean RackActive, UInt16 SocketNo)
        {
            if (Dispatcher.CheckAccess())
            {
                Gui_ProcessRackActive(RackActive, SocketNo);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_RackActiveDelegate(Gui_ProcessRackActive), RackActive, SocketNo);
            }
        }

        /// <summary>
        /// Uses the same load guard as Gui_ProcessRackName, and SocketNo is a rack index from 0 to
        /// 5.
        /// </summary>
        private void Gui_ProcessRackActive(Boolean RackActive, UInt16 SocketNo)
        {
            if ((RackArray != null) && (RackArray[SocketNo] != null))
            {
                RackArray[SocketNo].ActiveRack_Property = RackActive;
            }
        }

        /// <summary>
        /// Marking each key event handled stops it from routing on to other elements.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

       

        /// <summary>
        /// Zero means normal assignment. Any other value turns on the copy mode handled in
        /// Gui_AssignMulti and is sent with each socket press.
        /// </summary>
        public UInt16 CopyProperty { get; set; }
       
        /// <summary>
        /// The byte is widened and stored before dispatching, so a queued Gui_AssignMulti reads
        /// whatever value is current when it runs.
        /// </summary>
        public void AssignMulti(Byte data)
        {
            CopyProperty = data;

            if (Dispatcher.CheckAccess())
            {
                Gui_AssignMulti();
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_DelegateNoPrams(Gui_AssignMulti));
            }
        }

        public void SetAttachedToLeftArrows(Boolean Left)
        {
            if (this.Dispatcher.CheckAccess())
            {
                GUI_SetAttachedToLeft(Left);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Gui_BoolPrams(GUI_SetAttachedToLeft), Left);
            }
        }


        //Left = true = arrow pointing Left
        public void GUI_SetAttachedToLeft(Boolean side)
        {
            if (side == true)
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
        /// A non-zero CopyProperty shows CopyToStack and disables the six rack tabs, dimmed to 0.3
        /// opacity, so the rack cannot be changed during a copy. Zero hides the panel and restores
        /// all six tabs.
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
                RackType_000.Opacity = 1.0;
                RackType_001.Opacity = 1.0;
                RackType_002.Opacity = 1.0;
                RackType_003.Opacity = 1.0;
                RackType_004.Opacity = 1.0;
                RackType_005.Opacity = 1.0;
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
                RackType_000.Opacity = 0.3;
                RackType_001.Opacity = 0.3;
                RackType_002.Opacity = 0.3;
                RackType_003.Opacity = 0.3;
                RackType_004.Opacity = 0.3;
                RackType_005.Opacity = 0.3;
            }
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Only reports the close request with zero values. The window itself is not closed or
            // hidden by this handler.
            SocketAssigner_Property.VirtualSocketEventHandler(SocketAssignIds.CloseWindow_Event, 0, 0);
        }
    }
}
