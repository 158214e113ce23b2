/*
 * Shows a "RIPPLE SELECT" frame whose menu items are ticked or cleared for each selectable ripple
 * parameter, using one set of menu lists for an input channel and another for an output channel.
 * Showing the frame takes two calls. UpdateandDisplayFrameWnd requests the channel's data from the
 * layer controller and stores the channel arguments. UpdateWithExistingSelection then displays the
 * base frame with those stored arguments and ticks the items named in a received selection. The
 * tick states are packed by SelectionArrayFromWindow into a fixed-order array of 0/1 bytes. That
 * array goes to the layer controller's CueRippleDataChanged both after a selection is loaded and
 * from SendFrameData.
 */
using Galritra;
using Galritra.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using SharedUserControls;
using LorroFen;

namespace Etype_MainSurface
{
   
    public class CueRippleSelectionFrameWnd : SelectionFrameWnd
    {
        
        #region private fields
        /// <summary>
        /// Channel arguments recorded by UpdateandDisplayFrameWnd and later passed back to the base
        /// display call in UpdateWithExistingSelection. _IsOutput also chooses whether the input or
        /// the output menu lists are read and written.
        /// </summary>
        private bool _IsOutput;
        private ushort _switchindex;
        private ushort _index;
        private bool _LeftScreen;
        /// <summary>
        /// Holds the result of the previous UpdateWithExistingSelection. It starts false, so the
        /// first call passes true as the base display's last flag. After that it passes true only
        /// when the previous selection was null.
        /// </summary>
        private bool _HavePrevSelection = false;
        #endregion private fields

        #region constants

        private const string STR_RippleSelect = "RIPPLE SELECT";

        #endregion

                //*********************************************************
        // Constructors and Destructors
        //*********************************************************

     
        #region Constructors and Destructors

        public CueRippleSelectionFrameWnd(DeviceManager Dm, FrameType Type = FrameType.CueRippleParams) : base(Dm, Type)
        {
            // UpdateWithExistingSelection casts this to MainSurfaceDm to read
            // CueRippleParameterSelectFlag, so the manager handed in must be of that type or the
            // cast throws there.
            MyDeviceManager = Dm;
        }

        #endregion Constructors and Destructors

        #region private properties

        /// <summary>
        /// Gives the base frame this class's fixed caption in place of its own text.
        /// </summary>
        protected override string FrameText
        {
            get { return STR_RippleSelect; }
        }


        #endregion private properties



        //********************************************************
        // Public Methods
        //********************************************************


        #region public methods



        public override void UpdateandDisplayFrameWnd(bool IsOutput, ushort switchindex, ushort index, bool LeftScreen, bool CueRippleSelUpdateflag)
        {
            // Nothing is displayed here. The channel data request goes out and the arguments are
            // kept for UpdateWithExistingSelection, so this call has to come first for that later
            // display to use the right channel.
            MainWindow.LargeScreenSurface.LayerController.CueRippleChannelDataReq(index, IsOutput);

            _IsOutput = IsOutput;
            _switchindex = switchindex;
            _index = index;
            _LeftScreen = LeftScreen;
        }

        public void UpdateWithExistingSelection(byte[] selection)
        {

            // A failed MainSurfaceDm cast, a menu update or the send can all throw here. Each is
            // caught below, logged and not rethrown.
            try
            {
                // Special code for showing on small screen so only MMS talks to CMS
                if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName) ||
                    (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName) ||
                    (((MainSurfaceDm)MyDeviceManager).CueRippleParameterSelectFlag == false))
                    return;
                
                // The flag reflects the previous selection because _HavePrevSelection is only
                // updated on the next line. First call: false, so true is passed. If that
                // selection is non-null, the next call passes false. A null selection makes the
                // call after it pass true again. An early return leaves the field unchanged.
                base.UpdateandDisplayFrameWnd(_IsOutput, _switchindex, _index, _LeftScreen, !_HavePrevSelection);

                // True for any non-null array, even an empty or one-byte one. In that case
                // GetSelectedParametersList returns null, the menus keep what the base display set
                // and nothing is sent.
                _HavePrevSelection = ((selection != null) || ((selection != null) && (selection.Length > 1)));

                if (_HavePrevSelection)
                {

                    List<SelectedRippleParams.SelectableParams> selectionList = null;

                    // The first byte of selection is skipped and each later byte becomes a
                    // parameter code. So {0, 3, 7} gives the list 3, 7.
                    if ((selectionList = GetSelectedParametersList(selection)) != null)
                    {


                        // Update the menu selection
                        if (_IsOutput == false)
                        {
                            // Left hand Column
                            ABs[0].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.SigGen_Offset) >= 0);
                            // FindIndex(...) >= 0 is a membership test: an item is ticked if its
                            // code appears anywhere in selectionList and cleared otherwise.
                            // Duplicate codes change nothing. ABs[0] to ABs[2] are fixed
                            // positions, not enum offsets.
                            ABs[1].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Rm_Offset) >= 0);
                            ABs[2].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Linear_Trim) >= 0);
                            // Each section list is indexed by the parameter's enum value minus the
                            // section's first enum value. A section's members must therefore be
                            // consecutive in SelectableParams and in the same order as its menu
                            // items. If VCA_GainDB directly follows HPF_Posn, for example, it maps
                            // to item 1.
                            int baseOffset1 = (int)SelectedRippleParams.SelectableParams.HPF_Posn;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.HPF_Posn - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.HPF_Posn) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_GainDB - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.VCA_GainDB) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_Offset - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.VCA_Offset) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.Rm_Send - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Rm_Send) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.On_Off - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.On_Off) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_Linked - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.VCA_Linked) >= 0;
                            GainSectionList[(int)SelectedRippleParams.SelectableParams.Cust_Off_Function - baseOffset1].IsChecked = selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Cust_Off_Function) >= 0;
                            // Recolours only after every item in the section has its final check
                            // state, so the colours match the ticks.
                            SetMenuTextColour(GainSectionList);

                            // Middle Column
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_On - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_On) >= 0);
                            // The EQ section is offset from EQ_On, so EQ_On itself is item 0 and
                            // the six bands follow it.
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band1 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band1) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band2 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band2) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band3 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band3) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band4 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band4) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band5 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band5) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band6 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band6) >= 0);
                            SetMenuTextColour(EQSectionList);

 
                            // Right column
                            DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.Gate_Thres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Gate_Thres) >= 0);
                            // The dynamics section is offset from Gate_Thres: gate, compressor and
                            // limiter thresholds take items 0 to 2 if declared in that order.
                            DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.Comp_Thres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Comp_Thres) >= 0);
                            DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.LimiterThres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.LimiterThres) >= 0);
                            SetMenuTextColour(DynamicsSectionList);
                            // The bus section is offset from FB_Send, so Bus_2 and Bus_1 land at
                            // their own enum distance from it, whatever their declared order.
                            BusSectionList[(int)SelectedRippleParams.SelectableParams.FB_Send - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.FB_Send) >= 0);
                            BusSectionList[(int)SelectedRippleParams.SelectableParams.Bus_2 - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Bus_2) >= 0);
                            BusSectionList[(int)SelectedRippleParams.SelectableParams.Bus_1 - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Bus_1) >= 0);
                            SetMenuTextColour(BusSectionList);

                            // Internal
                            PanSectionList[(int)SelectedRippleParams.SelectableParams.Pan - (int)SelectedRippleParams.SelectableParams.Pan].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Pan) >= 0);
                            SetMenuTextColour(PanSectionList);

                            // The misc section is offset from UserButton. Its "Mode" item is
                            // renamed "Mute" in SetupLists, which changes the caption but not its
                            // index.
                            MiscSectionList[(int)SelectedRippleParams.SelectableParams.UserButton - (int)SelectedRippleParams.SelectableParams.UserButton].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.UserButton) >= 0);
                            MiscSectionList[(int)SelectedRippleParams.SelectableParams.CM_Off - (int)SelectedRippleParams.SelectableParams.UserButton].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.CM_Off) >= 0);
                            SetMenuTextColour(MiscSectionList);
                        }
                        else
                        {
                            // OUTPUTS
                            GainSectionListOut[(int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out - (int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.VCA_GainDB_Out) >= 0);
                            // Output channels use the *_Out codes. Each output section is offset
                            // from its own first code, in the same way as the input sections.
                            GainSectionListOut[(int)SelectedRippleParams.SelectableParams.On_Off_Out - (int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.On_Off_Out) >= 0);
                            SetMenuTextColour(MiscSectionList);

                            // The output EQ codes are written into EQSectionList, indexed from
                            // EQ_On_Out, so the same EQ menu items serve both channel kinds.
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_On_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_On_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band1_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band1_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band2_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band2_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band3_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band3_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band4_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band4_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band5_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band5_Out) >= 0);
                            EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band6_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.EQ_Band6_Out) >= 0);
                            SetMenuTextColour(GainSectionListOut);

                            // The output dynamics section has two items, compressor and limiter,
                            // offset from CompThres_Out.
                            DynamicsSectionListOut[(int)SelectedRippleParams.SelectableParams.CompThres_Out - (int)SelectedRippleParams.SelectableParams.CompThres_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.CompThres_Out) >= 0);
                            DynamicsSectionListOut[(int)SelectedRippleParams.SelectableParams.LimThres_Out - (int)SelectedRippleParams.SelectableParams.CompThres_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.LimThres_Out) >= 0);
                            SetMenuTextColour(DynamicsSectionListOut);

                            // The matrix section has a single item, so Bus_OnOff always maps to
                            // index 0.
                            MatrixSectionList[(int)SelectedRippleParams.SelectableParams.Bus_OnOff - (int)SelectedRippleParams.SelectableParams.Bus_OnOff].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Bus_OnOff) >= 0);
                            SetMenuTextColour(MatrixSectionList);

                            PanSectionListOut[(int)SelectedRippleParams.SelectableParams.Pan_Out - (int)SelectedRippleParams.SelectableParams.Pan_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Pan_Out) >= 0);
                            PanSectionListOut[(int)SelectedRippleParams.SelectableParams.Bal - (int)SelectedRippleParams.SelectableParams.Pan_Out].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Bal) >= 0);
                            SetMenuTextColour(PanSectionListOut);


                            // The output misc section is offset from Mute. Its "Source" item is
                            // collapsed in SetupLists but keeps its list position, so these
                            // indices stay valid.
                            MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.Mute - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.Mute) >= 0);
                            MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.OnAir - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.OnAir) >= 0);
                            MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.UserButton1 - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.UserButton1) >= 0);
                            MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.UserButton2 - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked = (selectionList.FindIndex(x => x == SelectedRippleParams.SelectableParams.UserButton2) >= 0);
                            SetMenuTextColour(MiscSectionListOut);
                        }

                        UpdateColour();

                        // Rebuilds the outgoing flags from the menus just set, writing into the
                        // existing NewDatatoSend buffer in place. That buffer must hold at least
                        // 26 bytes for inputs or 18 for outputs.
                        SelectionArrayFromWindow(NewDatatoSend.Data, _IsOutput);

                        // Sends the refreshed block straight away, so the receiver sees the loaded
                        // selection in the same flag layout SendFrameData uses.
                        MainWindow.LargeScreenSurface.LayerController.CueRippleDataChanged(NewDatatoSend);
                        

                    }
                }
            }
            catch (Exception Ex)
            {
                // Records the method name, the line reported by ExceptionHelper and the full
                // exception text. Menus already updated before the failure stay as they are.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                         MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(Ex), Ex.ToString()));
            }
        }

        /// <summary>
        /// Gives ticked items yellow text and cleared items red, for whichever list is passed in.
        /// </summary>
        private void SetMenuTextColour(List<MenuItem> MenuItems)
        {
            foreach (MenuItem M in MenuItems)
            {
                M.Foreground = (M.IsChecked) ? Brushes.Yellow : Brushes.Red;
            }
        }

           


        /// <summary>
        /// Writes one byte per menu item, 1 if ticked and 0 if not, in a fixed order the receiver
        /// must match. Inputs take 26 bytes: 3 ABs, 7 gain, 7 EQ, 3 dynamics, 3 bus, 1 pan and 2
        /// misc. Outputs take 18 bytes: 2 gain, 7 EQ, 2 dynamics, 1 matrix, 2 pan and 4 misc. A
        /// shorter buffer throws, and bytes past the layout are left unchanged. The incoming
        /// selection lists codes, whereas this output holds one flag per position.
        /// </summary>
        private void SelectionArrayFromWindow(byte[] buffer, bool isOutput)
        {
            // Running write position; each assignment below advances it by one.
            int index = 0;

            if (isOutput == false)
            {
                // .Value requires the ABs check state to be set. The section lists' IsChecked is a
                // plain bool and needs no unwrapping.
                buffer[index++] = (ABs[0].IsChecked.Value) ? (byte)1 : (byte)0;
                buffer[index++] = (ABs[1].IsChecked.Value) ? (byte)1 : (byte)0;
                buffer[index++] = (ABs[2].IsChecked.Value) ? (byte)1 : (byte)0;

                // Uses the same enum-offset indexing as UpdateWithExistingSelection, so loading
                // and saving touch the same item for each parameter.
                int baseOffset = (int)SelectedRippleParams.SelectableParams.HPF_Posn;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.HPF_Posn - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_GainDB - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_Offset - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.Rm_Send - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.On_Off - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.VCA_Linked - baseOffset].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionList[(int)SelectedRippleParams.SelectableParams.Cust_Off_Function - baseOffset].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_On - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band1 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band2 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band3 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band4 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band5 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band6 - (int)SelectedRippleParams.SelectableParams.EQ_On].IsChecked) ? (byte)1 : (byte)0;


                buffer[index++] = (DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.Gate_Thres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.Comp_Thres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (DynamicsSectionList[(int)SelectedRippleParams.SelectableParams.LimiterThres - (int)SelectedRippleParams.SelectableParams.Gate_Thres].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (BusSectionList[(int)SelectedRippleParams.SelectableParams.FB_Send - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (BusSectionList[(int)SelectedRippleParams.SelectableParams.Bus_2 - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (BusSectionList[(int)SelectedRippleParams.SelectableParams.Bus_1 - (int)SelectedRippleParams.SelectableParams.FB_Send].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (PanSectionList[(int)SelectedRippleParams.SelectableParams.Pan - (int)SelectedRippleParams.SelectableParams.Pan].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (MiscSectionList[(int)SelectedRippleParams.SelectableParams.UserButton - (int)SelectedRippleParams.SelectableParams.UserButton].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (MiscSectionList[(int)SelectedRippleParams.SelectableParams.CM_Off - (int)SelectedRippleParams.SelectableParams.UserButton].IsChecked) ? (byte)1 : (byte)0;
               
            }
            else
            {
                // The output layout starts at byte 0 as well, so input and output flags share
                // positions and are told apart only by _IsOutput.
                buffer[index++] = (GainSectionListOut[(int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out - (int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (GainSectionListOut[(int)SelectedRippleParams.SelectableParams.On_Off_Out - (int)SelectedRippleParams.SelectableParams.VCA_GainDB_Out].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_On_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band1_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band2_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band3_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band4_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band5_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (EQSectionList[(int)SelectedRippleParams.SelectableParams.EQ_Band6_Out - (int)SelectedRippleParams.SelectableParams.EQ_On_Out].IsChecked) ? (byte)1 : (byte)0;


                buffer[index++] = (DynamicsSectionListOut[(int)SelectedRippleParams.SelectableParams.CompThres_Out - (int)SelectedRippleParams.SelectableParams.CompThres_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (DynamicsSectionListOut[(int)SelectedRippleParams.SelectableParams.LimThres_Out - (int)SelectedRippleParams.SelectableParams.CompThres_Out].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (MatrixSectionList[(int)SelectedRippleParams.SelectableParams.Bus_OnOff - (int)SelectedRippleParams.SelectableParams.Bus_OnOff].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (PanSectionListOut[(int)SelectedRippleParams.SelectableParams.Pan_Out - (int)SelectedRippleParams.SelectableParams.Pan_Out].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (PanSectionListOut[(int)SelectedRippleParams.SelectableParams.Bal - (int)SelectedRippleParams.SelectableParams.Pan_Out].IsChecked) ? (byte)1 : (byte)0;

                buffer[index++] = (MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.Mute - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.OnAir - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.UserButton1 - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked) ? (byte)1 : (byte)0;
                buffer[index++] = (MiscSectionListOut[(int)SelectedRippleParams.SelectableParams.UserButton2 - (int)SelectedRippleParams.SelectableParams.Mute].IsChecked) ? (byte)1 : (byte)0;

            }
        }


        /// <summary>
        /// Does nothing unless updateFlag is true. Otherwise it builds a fresh flag block from the
        /// current ticks and sends it.
        /// </summary>
        protected override void SendFrameData(bool updateFlag = false)
        {
            if (updateFlag)
            {
                bool Firstvalue = true;
                // The block size is the total length of the six FrameDatatoSend blocks. For
                // example, lengths 10, 4, 4, 4, 2 and 2 give 26, exactly the input layout. A total
                // below 26 for inputs or 18 for outputs makes the fill below throw.
                int Arraysize = FrameDatatoSend[0].Length + FrameDatatoSend[1].Length + FrameDatatoSend[2].Length + FrameDatatoSend[3].Length
                                + FrameDatatoSend[4].Length + FrameDatatoSend[5].Length;
                byte[] RippleSelectData = new byte[Arraysize];

                SelectionArrayFromWindow(RippleSelectData, _IsOutput);

                // Replaces NewDatatoSend with a block of the same size.
                // UpdateWithExistingSelection later refills this object in place.
                NewDatatoSend = new StateVarsBlock(new byte[Arraysize], false, false);
                // Copies every byte, including the zero padding beyond the layout, so the sent
                // block always has the full computed length.
                for (int i = 0; i < RippleSelectData.Length; i++)
                {
                    NewDatatoSend.Data[i] = RippleSelectData[i];

                    if ((Firstvalue) && (RippleSelectData[i] > 0))
                    {
                        Firstvalue = false;
                    }
                }

                // The new block goes to the layer controller only after the copy is complete.
                MainWindow.LargeScreenSurface.LayerController.CueRippleDataChanged(NewDatatoSend);              
            }
        }

        /// <summary>
        /// Returns null for a null, empty or one-byte array. Otherwise it returns every byte after
        /// the first, cast to SelectableParams, in order and with duplicates kept. The cast does
        /// not check that the byte names a defined member.
        /// </summary>
        private List<SelectedRippleParams.SelectableParams> GetSelectedParametersList(byte[] selection)
        {
            List<SelectedRippleParams.SelectableParams> parameters = null;

            if ((selection != null) && (selection.Count() > 1))
            {
                parameters = new List<SelectedRippleParams.SelectableParams>();

                // Starts at 1 because byte 0 is not a parameter code.
                for (int index = 1; index < selection.Count(); index++)
                {
                    parameters.Add((SelectedRippleParams.SelectableParams)selection[index]);
                }
            }

            return parameters;
        }

        protected override void SetupLists(FrameType Type)
        {
            // The base lists must be built first so the caption changes below can find their
            // items.
            base.SetupLists(Type);

            // Items are matched by header text. If none reads "Mode", FindIndex returns -1 and the
            // list is left as it is.
            int iEntry = MiscSectionList.FindIndex(x => x.Header.ToString() == "Mode");
            if (iEntry >= 0)
                MiscSectionList[iEntry].Header = "Mute";

            iEntry = MiscSectionListOut.FindIndex(x => x.Header.ToString() == "Mode");
            if (iEntry >= 0)
                MiscSectionListOut[iEntry].Header = "Mute";

            // Collapsing rather than removing the "Source" item keeps every other item's index,
            // which the enum-offset indexing depends on.
            iEntry = MiscSectionListOut.FindIndex(x => x.Header.ToString() == "Source");
            if (iEntry >= 0)
                MiscSectionListOut[iEntry].Visibility = Visibility.Collapsed;
        }

        #endregion public methods

        
    }
}
