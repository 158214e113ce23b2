/*
 * Drives a WPF panel that shows one row of virtual sockets and two racks of 64 output sockets, and
 * shows which outputs each source feeds. The constructor looks up each socket control by its
 * numbered XAML name and fills in default labels. Each public update method checks
 * Dispatcher.CheckAccess and either runs its private worker at once or queues it on the UI thread.
 * The workers set opacity, the Selected_Value marker, label text and visibility, routing socket
 * numbers below 64 to rack 1 and the rest to rack 2. Mouse handlers read the socket number back
 * out of the control name and pass an event id to SocketReMapper_Property.
 */
using System;
using Galritra.Objects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for OutputSocketMapper.xaml
    /// </summary>
    public partial class OutputSocketMapper 
    {
        //  Various properties

        public MainSurfaceDm MainSurfaceDm_Property { get; set; }

        /// <summary>
        /// Supplies the per-source assignment data read by GuiUpdateRacks and receives every mouse
        /// event, so it must be set before UpdateRacks runs or any socket is clicked.
        /// </summary>
        public SocketRemapperObj SocketReMapper_Property { get; set; }
        
        /// <summary>
        /// Starts at Byte.MaxValue (255), which is the same 0xFF value the code uses as the
        /// unassigned marker in rack data and in Selected_Value.
        /// </summary>
        public int SelectedProperty { get; set; }

        public bool ClearRack1_Property { get; set; }

        public bool ClearRack2_Property { get; set; }

        private void InitAudioArrays()
        {
            // This call comes before MaxInputChannels is read, and that value sets the length of
            // the virtual socket array.
            BaseObject.GetConsoleSize();
            VirtualSocketsArray = new SocketDisplayBox2Control[BaseObject.MaxInputChannels];
        }

        /// <summary>
        /// The rack arrays have a fixed size of 64, while the virtual array is sized at run time.
        /// Rack 1 covers socket numbers 0–63 and rack 2 covers 64–127.
        /// </summary>
        public SocketDisplayBoxControl[] Rack1SocketsArray = new SocketDisplayBoxControl[64];
        public SocketDisplayBoxControl[] Rack2SocketsArray = new SocketDisplayBoxControl[64];
        public SocketDisplayBox2Control[] VirtualSocketsArray;

        public OutputSocketMapper()
        {
            // InitializeComponent has to run first, because FindName below can only find controls
            // that the XAML has already created.
            this.InitializeComponent();

            this.InitAudioArrays();

            this.SelectedProperty = Byte.MaxValue;
            this.ClearRack1_Property = false;
            this.ClearRack2_Property = false;

            // Starts at the same 0.5 opacity that marks an inactive socket elsewhere in this code.
            RenameSocket.Opacity = 0.5;

            //  populating arrays during init

            for (int i = 0; i < VirtualSocketsArray.Length; i++)
            {
                // The names are numbered from 1 and padded to three digits. For example, i = 0
                // gives "VirtSocket_001". The XAML must declare every name up to MaxInputChannels,
                // or FindName returns null and the next line throws.
                String SocketName = (String.Format("VirtSocket_{0:000}", i + 1));

                VirtualSocketsArray[i] = (SocketDisplayBox2Control)this.FindName(SocketName);

                // SystemOutPutSocketNames is read from index 1, so entry i + 1 labels array slot
                // i.
                VirtualSocketsArray[i].DisplayText.Text = BaseObject.SystemOutPutSocketNames[i + 1];
            }
            for (int i = 0; i < Rack1SocketsArray.Length; i++)
            {
                String SocketName = (String.Format("Rack1Socket_{0:000}", i + 1));

                Rack1SocketsArray[i] = (SocketDisplayBoxControl)this.FindName(SocketName);

                Rack1SocketsArray[i].DisplayTextA.Text = BaseObject.SystemOutPutSocketNames[i + 1];
                // The second text line holds the name of the assigned source. It starts blank and
                // is filled in by UpdateSelectRackSocket.
                Rack1SocketsArray[i].DisplayTextB.Text = "";
                Rack1SocketsArray[i].Opacity = 0.5;
            }

            for (int i = 0; i < Rack2SocketsArray.Length; i++)
            {
                String SocketName = (String.Format("Rack2Socket_{0:000}", i + 1));

                Rack2SocketsArray[i] = (SocketDisplayBoxControl)this.FindName(SocketName);

                // Rack 2 continues the shared name list after rack 1. For example, Rack2Socket_001
                // (i = 0) takes name index 65, so the list needs at least 129 entries.
                Rack2SocketsArray[i].DisplayTextA.Text = BaseObject.SystemOutPutSocketNames[i + 65];
                Rack2SocketsArray[i].DisplayTextB.Text = "";
                Rack2SocketsArray[i].Opacity = 0.5;
            }
        }



        public void UsedVirtualSocket(UInt16 SocketNo, bool Used)
        {
            // Every public method in this class uses this pattern. On the UI thread the worker
            // runs at once. Otherwise BeginInvoke queues it and returns without waiting, passing
            // the first argument on its own and the rest in the object array in the order of the
            // delegate's parameters.
            if (Dispatcher.CheckAccess())
            {
                UpdateUsedVirtualSocket(SocketNo, Used);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksVirtDelegate(this.UpdateUsedVirtualSocket),
                  SocketNo, new object[] { Used });
            }
        }




        private void UpdateUsedVirtualSocket(UInt16 SocketNo, bool Used)
        {
            Console.WriteLine("UpdateUsedVirtualSocket");
            // SocketNo is used directly as a zero-based index into the virtual socket array.
            VirtualSocketsArray[SocketNo].HasOutputs_Property = Used;
        }





        public void UpdateRacks()
        {
            if (Dispatcher.CheckAccess())
            {
                GuiUpdateRacks();
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new GuiUpdateRacksDelegate(this.GuiUpdateRacks));
            }
        }

        /// <summary>
        /// Rebuilds both racks from the remapper's data. It first resets every rack socket to
        /// dimmed and unassigned (0xFF), then marks each output that any of the 128 sources feeds.
        /// </summary>
        private void GuiUpdateRacks()
        {
            Byte[] AssignedOutputsRackArray;
            String SocketSrcName = "";
            Boolean AssignedToMixer = false;

            this.GuiRefreshDisplayRack1(false);
            this.GuiRefreshDisplayRack2(false);

            for (UInt16 i = 0; i < 128; i++)
            {
                // Each source returns a list of rack socket numbers in the range 0–127, where 0xFF
                // marks an empty slot. For example, {5, 70, 0xFF} marks rack 1 index 5 and rack 2
                // index 6.
                AssignedOutputsRackArray = this.SocketReMapper_Property.get_AssignedOutputsRackArray(i);
                SocketSrcName = this.SocketReMapper_Property.get_CustomNameArray(i);
                AssignedToMixer  = this.SocketReMapper_Property.get_AssignedToMixer(i);

                // A source is skipped when its list is empty or its first entry is 0xFF. Empty
                // slots later in the list are filtered out one by one inside the loop.
                if ((AssignedOutputsRackArray.Length >= 1) && (AssignedOutputsRackArray[0] != 0xff))
                {
                    for (UInt16 index = 0; index < AssignedOutputsRackArray.Length; index++)
                    {
                        if (AssignedOutputsRackArray[index] != 0xff)
                        {
                            // Passing InEditMode as false sets the committed value 0x02. The
                            // source's custom name goes on the socket, and AssignedToMixer decides
                            // whether the socket is shown at full or half opacity.
                            UpdateSelectRackSocket(AssignedOutputsRackArray[index], false, AssignedToMixer, true, SocketSrcName);
                        }
                    }
                }
            }
        }


        // Refresh Display Rack
        //

        public void refreshDisplayRack1(bool InEditMode)
        {
            if (Dispatcher.CheckAccess())
            {
                GuiRefreshDisplayRack1(InEditMode);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateGUIDelegate(this.GuiRefreshDisplayRack1), InEditMode);
            }
        }



        public void refreshDisplayRack2(bool InEditMode)
        {
            if (Dispatcher.CheckAccess())
            {
                GuiRefreshDisplayRack2(InEditMode);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateGUIDelegate(this.GuiRefreshDisplayRack2), InEditMode);
            }
        }




        /// <summary>
        /// Resets each rack 1 socket to dimmed and to the 0xFF unassigned marker. InEditMode does
        /// not affect the result.
        /// </summary>
        private void GuiRefreshDisplayRack1(Boolean InEditMode)
        {
            for (UInt16 i = 0; i < 64; i++)
            {
                Rack1SocketsArray[i].Opacity = 0.5;
                Rack1SocketsArray[i].Selected_Value = 0xFF;
            }
        }



        private void GuiRefreshDisplayRack2(Boolean InEditMode)
        {
            for (UInt16 i = 0; i < 64; i++)
            {
                Rack2SocketsArray[i].Opacity = 0.5;
                Rack2SocketsArray[i].Selected_Value = 0xFF;
            }
        }



        // Deselect Display Rack
        //

        public void DeSelectDisplayRack1(bool InEditMode)
        {
            if (Dispatcher.CheckAccess())
            {
                GuiDeSelectDisplayRack1(InEditMode);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                  new UpdateGUIDelegate(this.GuiDeSelectDisplayRack1),
                  InEditMode);
            }
        }




        public void DeSelectDisplayRack2(bool InEditMode)
        {
            if (Dispatcher.CheckAccess())
            {
                GuiDeSelectDisplayRack2(InEditMode);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                  new UpdateGUIDelegate(this.GuiDeSelectDisplayRack2),
                  InEditMode);
            }
        }



        /// <summary>
        /// Outside edit mode, any socket still marked 0x01 (selected while editing) becomes 0x02
        /// (committed). In both modes every socket is dimmed.
        /// </summary>
        private void GuiDeSelectDisplayRack1(Boolean InEditMode)
        {
            for (UInt16 i = 0; i < 64; i++)
            {
                if (!InEditMode)
                {
                    if (Rack1SocketsArray[i].Selected_Value == 0x01)
                    {
                        Rack1SocketsArray[i].Selected_Value = 0x02;
                    }
                }
                Rack1SocketsArray[i].Opacity = 0.5;
            }
        }



        /// <summary>
        /// Only opacity changes here, and Selected_Value is left as it is for every InEditMode
        /// value.
        /// </summary>
        private void GuiDeSelectDisplayRack2(Boolean InEditMode)
        {
            for (UInt16 i = 0; i < 64; i++)
            {
                Rack2SocketsArray[i].Opacity = 0.5;
            }
        }


        public void VirtUpdateSocketSelection(UInt16 SocketNo, Boolean State)
        {
            if (Dispatcher.CheckAccess())
            {
                updateVirtSockets(SocketNo, State);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksVirtDelegate(this.updateVirtSockets),
                  SocketNo, new object[] { State });
            }
        }






        /// <summary>
        /// This method is public but touches controls directly, so callers that are not on the UI
        /// thread should go through VirtUpdateSocketSelection. It shows full opacity for true and
        /// dims for false.
        /// </summary>
        public void updateVirtSockets(UInt16 SocketNo, Boolean State)
        {
            if (State)
            {
                VirtualSocketsArray[SocketNo].Opacity = 1.0;
            }
            else
            {
                VirtualSocketsArray[SocketNo].Opacity = 0.5;
            }
        }






        public void AssignedUsedVirtualSocket(UInt16 SocketNo, Boolean State)
        {
            if (Dispatcher.CheckAccess())
            {
                updateUsedVirtSockets(SocketNo, State);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksVirtDelegate(this.updateUsedVirtSockets),
                  SocketNo, new object[] { State });
            }
        }





        /// <summary>
        /// Works on rack sockets, not virtual ones. Numbers 0–63 go to rack 1, and higher numbers
        /// go to rack 2 at SocketNo − 64, so 70 maps to rack 2 index 6. Any number of 128 or more
        /// is past the end of rack 2.
        /// </summary>
        private void updateUsedVirtSockets(UInt16 SocketNo, Boolean State)
        {
            if (SocketNo < 64)
            {
                if (State)
                {
                    Rack1SocketsArray[SocketNo].Opacity = 1.0;
                }
                else
                {
                    Rack1SocketsArray[SocketNo].Opacity = 0.5;
                }
            }
            else

            {
                if (State)
                {
                    Rack2SocketsArray[SocketNo - 64].Opacity = 1.0;
                }
                else
                {
                    Rack2SocketsArray[SocketNo - 64].Opacity = 0.5;
                }

            }
        }






        public void updateVirtualSocketsName(UInt16 SocketNo, String Name)
        {
            if (Dispatcher.CheckAccess())
            {
                localUpdateVirtualSocketsName(SocketNo, Name);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateVsocketNameDelegate(this.localUpdateVirtualSocketsName),
                  SocketNo, new object[] { Name });
            }
        }



        private void localUpdateVirtualSocketsName(UInt16 SocketNo, String Name)
        {
            VirtualSocketsArray[SocketNo].DisplayText.Text = Name;
        }







        public void SelectRackSocket(UInt16 SocketNo, Boolean InEditMode, Boolean AssignedToMixer, Boolean Used, string SocketSrcName)
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateSelectRackSocket(SocketNo, InEditMode, AssignedToMixer, Used, SocketSrcName);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksVirtCellsDelegate(this.UpdateSelectRackSocket),
                        SocketNo, new object[] { InEditMode, AssignedToMixer, Used, SocketSrcName });
            }
        }




        /// <summary>
        /// Selected_Value becomes 0x01 for a socket that is used while editing, 0x02 for one that
        /// is used outside edit mode, and 0xFF for an unused socket. The label is overwritten with
        /// SocketSrcName in every case. Opacity then follows AssignedToMixer through
        /// updateUsedVirtSockets, which does the same split at 64.
        /// </summary>
        private void UpdateSelectRackSocket(UInt16 SocketNo, Boolean InEditMode, Boolean AssignedToMixer, Boolean Used, string SocketSrcName)
        {
            if (SocketNo < 64)
            {
                if (Used)
                {
                    if (InEditMode)
                    {
                        Rack1SocketsArray[SocketNo].Selected_Value = 0x01;
                        Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;
                    }
                    else
                    {
                        Rack1SocketsArray[SocketNo].Selected_Value = 0x02;
                        Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;
                    }
                }
                else
                {
                    Rack1SocketsArray[SocketNo].Selected_Value = 0xFF;
                    Rack1SocketsArray[SocketNo].DisplayTextB.Text = SocketSrcName;
                }

                if (AssignedToMixer)
                {
                    updateUsedVirtSockets(SocketNo, true);
                }
                else
                {
                    updateUsedVirtSockets(SocketNo, false);
                }
            }
            else
            {
                if (Used)
                {
                    if (InEditMode)
                    {
                        // Rack 2 is indexed by subtracting 64 from the global socket number, so 64
                        // maps to index 0.
                        Rack2SocketsArray[SocketNo - 64].Selected_Value = 0x01;
                        Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
                    }
                    else
                    {
                        Rack2SocketsArray[SocketNo - 64].Selected_Value = 0x02;
                        Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
                    }
                }
                else
                {
                    Rack2SocketsArray[SocketNo - 64].Selected_Value = 0xFF;
                    Rack2SocketsArray[SocketNo - 64].DisplayTextB.Text = SocketSrcName;
                }

                if (AssignedToMixer)
                {
                    updateUsedVirtSockets(SocketNo, true);
                }
                else
                {
                    updateUsedVirtSockets(SocketNo, false);
                }
            }
        }






        public void RenameRack1(String[] RackNames, UInt16 MaxoutputSocketsRack)
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateRack1(RackNames, MaxoutputSocketsRack);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksDelegate(this.UpdateRack1),
                  RackNames, new object[] { MaxoutputSocketsRack });
            }
        }




        public void RenameRack2(String[] RackNames, UInt16 MaxoutputSocketsRack)
        {
            if (Dispatcher.CheckAccess())
            {
                UpdateRack2(RackNames, MaxoutputSocketsRack);
            }
            else
            {
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateRacksDelegate(this.UpdateRack2),
                  RackNames, new object[] { MaxoutputSocketsRack });
            }
        }



        /// <summary>
        /// RackNames is read from index 1, so it needs at least 65 entries. Sockets at or past
        /// MaxoutputSocketsRack are collapsed together with the virtual socket at the same index.
        /// For example, with 32 the indexes 32–63 are hidden and 0–31 are shown.
        /// </summary>
        private void UpdateRack1(String[] RackNames, UInt16 MaxoutputSocketsRack)
        {
            for (int i = 0; i < this.Rack1SocketsArray.Length; i++)
            {
                Rack1SocketsArray[i].DisplayTextA.Text = RackNames[i + 1];

                if (i >= MaxoutputSocketsRack)
                {
                    Rack1SocketsArray[i].Visibility = System.Windows.Visibility.Collapsed;
                    // This relies on the virtual socket array holding at least 64 entries, one for
                    // each rack 1 slot.
                    VirtualSocketsArray[i].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Rack1SocketsArray[i].Visibility = System.Windows.Visibility.Visible;
                    VirtualSocketsArray[i].Visibility = System.Windows.Visibility.Visible;
                }
            }
        }



        /// <summary>
        /// RackNames is also read from index 1 here, so it holds rack 2's own names rather than the
        /// combined list used by the constructor. Rack 2 slot i is paired with virtual socket i +
        /// 64, so the virtual array needs at least 128 entries.
        /// </summary>
        private void UpdateRack2(String[] RackNames, UInt16 MaxoutputSocketsRack)
        {
            for (int i = 0; i < this.Rack2SocketsArray.Length; i++)
            {
                Rack2SocketsArray[i].DisplayTextA.Text = RackNames[i + 1];

                if (i >= MaxoutputSocketsRack)
                {
                    Rack2SocketsArray[i].Visibility = System.Windows.Visibility.Collapsed;
                    VirtualSocketsArray[i + 64].Visibility = System.Windows.Visibility.Collapsed;
                }
                else
                {
                    Rack2SocketsArray[i].Visibility = System.Windows.Visibility.Visible;
                    VirtualSocketsArray[i + 64].Visibility = System.Windows.Visibility.Visible;
                }
            }
        }







        void VirtualSocketDown(object sender, MouseButtonEventArgs e)
        {
            // The number is the three digits after the name prefix. For example, "VirtSocket_012"
            // gives 12. The names start at 001, so this value is one more than the control's array
            // index.
            UInt16 SocketNo = Convert.ToUInt16((((SocketDisplayBox2Control)sender).Name).Substring("VirtSocket_".Length, 3));

            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.SptVirtualDown, SocketNo);
        }






        void Rack1SocketDown(object sender, MouseButtonEventArgs e)
        {
            // The number is parsed the same way from "Rack1Socket_NNN". It is numbered from 1
            // within rack 1, not the 0–127 global index used by the update methods.
            UInt16 SocketNo = Convert.ToUInt16((((SocketDisplayBoxControl)sender).Name).Substring("Rack1Socket_".Length, 3));

            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Rack1SocketsDown, SocketNo);
        }



        void Rack2SocketDown(object sender, MouseButtonEventArgs e)
        {
            // Rack 2 names also restart at 001, so the number sent here is local to rack 2 and the
            // event id tells the remapper which rack was clicked.
            UInt16 SocketNo = Convert.ToUInt16((((SocketDisplayBoxControl)sender).Name).Substring("Rack2Socket_".Length, 3));

            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Rack2SocketsDown, SocketNo);
        }




        void DefaultRack1Map_Event(object sender, MouseButtonEventArgs e)
        {
            // The default-map and clear commands act on a whole rack, so the socket number is sent
            // as 0.
            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.DefMap1LineDown, SocketNo: 0);
        }

        void DefaultRack2Map_Event(object sender, MouseButtonEventArgs e)
        {
            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.DefMap2LineDown, SocketNo: 0);
        }

        void ClearRack1_Event(object sender, MouseButtonEventArgs e)
        {
            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Clear1LineDown, SocketNo: 0);
        }

        void ClearRack2_Event(object sender, MouseButtonEventArgs e)
        {
            SocketReMapper_Property.VirtualSocketEventHandler(BaseObject.SocketMapperEventIds.Clear2LineDown, SocketNo: 0);
        }

        void RenameSocket_Event(object sender, MouseButtonEventArgs e)
        {

        }
        /// <summary>
        /// Marking the key event as handled stops it from being routed further, so key presses have
        /// no effect through this handler.
        /// </summary>
        void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Each delegate's parameter types match its target worker, so BeginInvoke can bind the
        /// queued arguments in order.
        /// </summary>
        private delegate void GuiUpdateRacksDelegate();
        private delegate void UpdateGUIDelegate(bool InEditMode);
        private delegate void UpdateRacksCellsDelegate(UInt16 socket, bool master, bool deassign);
        private delegate void UpdateRacksDelegate(String[] names, UInt16 MaxoutputSocketsRack);
        /// <summary>
        /// The parameter names here differ from UpdateSelectRackSocket's, but the types and order
        /// match, which is all that binding the queued arguments requires.
        /// </summary>
        private delegate void UpdateRacksVirtCellsDelegate(UInt16 socket, bool selected, bool State, bool used, string SocketSrcName);
        private delegate void UpdateRacksVirtDelegate(UInt16 socket, bool State);
        private delegate void UpdateVsocketNameDelegate(UInt16 socket, string name);

    }
}
