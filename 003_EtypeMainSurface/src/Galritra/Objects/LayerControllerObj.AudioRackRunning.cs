/*
 * Registers the surface's layer-control switches with the device server and builds the assignment
 * sets that link this controller to the audio rack. It then lights the bank switches for the side
 * this process runs on and queues the layer start. AudioRackRunnin does all of this in one fixed
 * pass. Splash progress steps are interleaved with SurfaceSubscriptionNoNotify calls, each pairing
 * a switch's SvMap with a numeric id under this object's Handle and the parent's DeviceServerID.
 * Three AssignmentSet objects are filled and activated, and the LED states and
 * LocalStartingChannel are chosen by process name. StartLayers is not called directly; it is
 * queued on the dispatcher and runs after this method has set up all the state above.
 */
using System;
using System.Windows;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using System.Windows.Threading;
using Etype_MainSurface;
using static Etype_MainSurface.Splash;


namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Marshals splash updates to the splash screen's dispatcher and queues StartLayers on this
        /// object's Dispatcher. startup is left as it was until every subscription and assignment
        /// set below is done, and is cleared only just before the LED states are set.
        /// </summary>
        public void AudioRackRunnin()
        {

            // Dispatcher.Invoke is synchronous, so this thread waits until UpdateBarStatus has run
            // on the splash screen's thread. Each of the three calls therefore advances the bar
            // once before the next group of subscriptions starts.
            MainWindow.SplashScreen.Dispatcher.Invoke(new UpdateProgressStatus
                (MainWindow.SplashScreen.UpdateBarStatus));

            // Output layer switches take ids 11, 12 and 13, and the VCA layer switch takes 25.
            // Every call here passes Parent.DeviceServerID, so Parent must be set before this
            // method runs, or the first call throws NullReferenceException.
            OutputLayerSw1_16.SurfaceSubscriptionNoNotify
                (OutputLayerSw1_16.SvMap, 0, 11, Handle, Parent.DeviceServerID);

            OutputLayerSw17_32.SurfaceSubscriptionNoNotify
                (OutputLayerSw17_32.SvMap, 0, 12, Handle, Parent.DeviceServerID);

            OutputLayerSw33_48.SurfaceSubscriptionNoNotify
                (OutputLayerSw33_48.SvMap, 0, 13, Handle, Parent.DeviceServerID);

            VcaLayerSw.SurfaceSubscriptionNoNotify
                (VcaLayerSw.SvMap, 0, 25, Handle, Parent.DeviceServerID);

            // Second progress step, taken once the output and VCA layer switches are subscribed.
            MainWindow.SplashScreen.Dispatcher.Invoke(new UpdateProgressStatus
                (MainWindow.SplashScreen.UpdateBarStatus));

            // Input banks are subscribed from highest to lowest, and their ids count down with
            // them. Bank k of sixteen channels (k = 1 for 1–16 up to 8 for 113–128) takes id k +
            // 2, so 113–128 gets 10 and 1–16 gets 3. Call order does not matter for the ids.
            InputLayerSw113_128.SurfaceSubscriptionNoNotify
                (InputLayerSw113_128.SvMap, 0, 10, Handle, Parent.DeviceServerID);

            InputLayerSw97_112.SurfaceSubscriptionNoNotify
                (InputLayerSw97_112.SvMap, 0, 9, Handle, Parent.DeviceServerID);

            InputLayerSw81_96.SurfaceSubscriptionNoNotify
                (InputLayerSw81_96.SvMap, 0, 8, Handle, Parent.DeviceServerID);

            InputLayerSw65_80.SurfaceSubscriptionNoNotify
                (InputLayerSw65_80.SvMap, 0, 7, Handle, Parent.DeviceServerID);

            InputLayerSw49_64.SurfaceSubscriptionNoNotify
                (InputLayerSw49_64.SvMap, 0, 6, Handle, Parent.DeviceServerID);

            InputLayerSw33_48.SurfaceSubscriptionNoNotify
                (InputLayerSw33_48.SvMap, 0, 5, Handle, Parent.DeviceServerID);

            InputLayerSw17_32.SurfaceSubscriptionNoNotify
                (InputLayerSw17_32.SvMap, 0, 4, Handle, Parent.DeviceServerID);

            InputLayerSw1_16.SurfaceSubscriptionNoNotify
                (InputLayerSw1_16.SvMap, 0, 3, Handle, Parent.DeviceServerID);

            // Third and last progress step, taken after all eight input bank switches are
            // subscribed.
            MainWindow.SplashScreen.Dispatcher.Invoke(new UpdateProgressStatus
                (MainWindow.SplashScreen.UpdateBarStatus));

            // Navigation and mode switches take ids 29, 30, 33, 31 and 35. These ids do not follow
            // the call order, so each pairing has to be read from its own line.
            ScrollLeftSw.SurfaceSubscriptionNoNotify
                (ScrollLeftSw.SvMap, 0, 29, Handle, Parent.DeviceServerID);

            ScrollRightSw.SurfaceSubscriptionNoNotify
                (ScrollRightSw.SvMap, 0, 30, Handle, Parent.DeviceServerID);

            FollowSw.SurfaceSubscriptionNoNotify
                (FollowSw.SvMap, 0, 33, Handle, Parent.DeviceServerID);

            GEQSw.SurfaceSubscriptionNoNotify
                (GEQSw.SvMap, 0, 31, Handle, Parent.DeviceServerID);

            // SwapSw is subscribed here, but none of the LED branches near the end of this method
            // set its state, unlike the other switches in this group.
            SwapSw.SurfaceSubscriptionNoNotify
                (SwapSw.SvMap, 0, 35, Handle, Parent.DeviceServerID);

            // The rack set holds a single assignment, 511 paired with 49, and is activated right
            // away. This happens before the LCR and switch sets are even built.
            var RackAssingments = new AssignmentSet("Update Rack Assignments", MySurfaceDM);

            RackAssingments.AddAssignment(Name, "Audio Rack",
            (ushort)511,
                (ushort)49, (ushort)49, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            RackAssingments.ActivateSet();

            AssignmentSet lcrSelectSet;

            // Only the two left surfaces build the LCR select set. It binds 96 to 14 and 111 to 16
            // against BaseObject.MonitorControllerName instead of "Audio Rack". On every other
            // surface lcrSelectSet stays unassigned and is not read again in this method.
            if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName) ||
               (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName))
            {
                lcrSelectSet = new AssignmentSet("LCRSelect Assignment", MySurfaceDM);

                lcrSelectSet.AddAssignment(Name,
                 BaseObject.MonitorControllerName,
                (ushort)96,
                    (ushort)14, (ushort)14, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

                lcrSelectSet.AddAssignment(Name,
                 BaseObject.MonitorControllerName,
                (ushort)111,
                    (ushort)16, (ushort)16, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

                lcrSelectSet.ActivateSet(); 
            }


            // This set collects sixteen rack entries plus any C_Type_5 extras. It stays inactive
            // until ActivateSet is called after all switch subscriptions are made. The pairings
            // are not a plain offset: 497 goes to 40 but 498 to 42 and 499 to 41, and 506 to 51,
            // 507 to 50 and 508 to 52. Keep each pair as written rather than deriving it from a
            // formula.
            var switchAssignments = new AssignmentSet("Assign Switch Assignments", MySurfaceDM);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)497,
                    (ushort)40, (ushort)40, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)499,
                    (ushort)41, (ushort)41, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)498,
                    (ushort)42, (ushort)42, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)500,
                    (ushort)43, (ushort)43, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)501,
                    (ushort)44, (ushort)44, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)502,
                    (ushort)45, (ushort)45, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)503,
                    (ushort)46, (ushort)46, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)504,
                    (ushort)47, (ushort)47, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)505,
                    (ushort)48, (ushort)48, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)506,
                    (ushort)51, (ushort)51, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)508,
                    (ushort)52, (ushort)52, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)507,
                    (ushort)50, (ushort)50, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)509,
                    (ushort)53, (ushort)53, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)510,
                    (ushort)27, (ushort)27, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            // The last two entries lie outside the 497–510 run: 648 maps to 36 and 619 to 17.
            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)648,
                    (ushort)36, (ushort)36, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            switchAssignments.AddAssignment(Name, "Audio Rack",
                (ushort)619,
                    (ushort)17, (ushort)17, AssignmentSet.ASSIGNMENT_SERVER_CONNECT, 0);

            // On a C_Type_5 console AddCDC5SwitchAssignements adds its entries to this same set
            // before activation, so they go live in the same ActivateSet call as the entries
            // above. Other console types get only the sixteen listed here.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.C_Type_5)
            {
                AddCDC5SwitchAssignements(switchAssignments);
            }


            ///////////////////layer SELECT SWITCHES/////////////////
            SelectSwitchArray[0].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[0].SvMap, 0,57, Handle, Parent.DeviceServerID);

            // Select switch i takes id 57 + i, so the sixteen calls cover 57 to 72, with element 0
            // just above taking 57. These same select switches are subscribed a second time in the
            // slot loop further down.
            SelectSwitchArray[1].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[1].SvMap, 0,58, Handle, Parent.DeviceServerID);

            SelectSwitchArray[2].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[2].SvMap, 0,59, Handle, Parent.DeviceServerID);

            SelectSwitchArray[3].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[3].SvMap, 0,60, Handle, Parent.DeviceServerID);

            SelectSwitchArray[4].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[4].SvMap, 0,61, Handle, Parent.DeviceServerID);

            SelectSwitchArray[5].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[5].SvMap, 0,62, Handle, Parent.DeviceServerID);

            SelectSwitchArray[6].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[6].SvMap, 0,63, Handle, Parent.DeviceServerID);

            SelectSwitchArray[7].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[7].SvMap, 0,64, Handle, Parent.DeviceServerID);

            SelectSwitchArray[8].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[8].SvMap, 0,65, Handle, Parent.DeviceServerID);

            SelectSwitchArray[9].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[9].SvMap, 0,66, Handle, Parent.DeviceServerID);

            SelectSwitchArray[10].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[10].SvMap, 0,67, Handle, Parent.DeviceServerID);

            SelectSwitchArray[11].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[11].SvMap, 0,68, Handle, Parent.DeviceServerID);

            SelectSwitchArray[12].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[12].SvMap, 0,69, Handle, Parent.DeviceServerID);

            SelectSwitchArray[13].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[13].SvMap, 0, 70, Handle, Parent.DeviceServerID);

            SelectSwitchArray[14].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[14].SvMap, 0,71, Handle, Parent.DeviceServerID);

            SelectSwitchArray[15].SurfaceSubscriptionNoNotify
                (SelectSwitchArray[15].SvMap, 0,72, Handle, Parent.DeviceServerID);

            ///////////////////channel INFO SWITCHES/////////////////
            InfoSwitchArray[0].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[0].SvMap, 0,73, Handle, Parent.DeviceServerID);

            // Info switches follow the same scheme in the next block: id 73 + i, from 73 for
            // element 0 up to 88 for element 15.
            InfoSwitchArray[1].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[1].SvMap, 0,74, Handle, Parent.DeviceServerID);

            InfoSwitchArray[2].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[2].SvMap, 0,75, Handle, Parent.DeviceServerID);

            InfoSwitchArray[3].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[3].SvMap, 0,76, Handle, Parent.DeviceServerID);

            InfoSwitchArray[4].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[4].SvMap, 0,77, Handle, Parent.DeviceServerID);

            InfoSwitchArray[5].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[5].SvMap, 0, 78, Handle, Parent.DeviceServerID);

            InfoSwitchArray[6].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[6].SvMap, 0,79, Handle, Parent.DeviceServerID);

            InfoSwitchArray[7].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[7].SvMap, 0,80, Handle, Parent.DeviceServerID);

            InfoSwitchArray[8].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[8].SvMap, 0,81, Handle, Parent.DeviceServerID);

            InfoSwitchArray[9].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[9].SvMap, 0,82, Handle, Parent.DeviceServerID);

            InfoSwitchArray[10].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[10].SvMap, 0,83, Handle, Parent.DeviceServerID);

            InfoSwitchArray[11].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[11].SvMap, 0,84, Handle, Parent.DeviceServerID);

            InfoSwitchArray[12].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[12].SvMap, 0,85, Handle, Parent.DeviceServerID);

            InfoSwitchArray[13].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[13].SvMap, 0,86, Handle, Parent.DeviceServerID);

            InfoSwitchArray[14].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[14].SvMap, 0, 87, Handle, Parent.DeviceServerID);

            InfoSwitchArray[15].SurfaceSubscriptionNoNotify
                (InfoSwitchArray[15].SvMap, 0,88, Handle, Parent.DeviceServerID);

            ///////////////////channel VCA INFO SWITCHES/////////////////
            VcaInfoSwitchArray[0].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[0].SvMap, 0,89, Handle, Parent.DeviceServerID);

            // VCA info switches continue at 89 + i and end at 104 for element 15. Ids 57 through
            // 104 thus form three back-to-back blocks of sixteen: select, info and VCA info.
            VcaInfoSwitchArray[1].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[1].SvMap, 0, 90, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[2].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[2].SvMap, 0,91, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[3].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[3].SvMap, 0,92, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[4].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[4].SvMap, 0,93, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[5].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[5].SvMap, 0,94, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[6].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[6].SvMap, 0,95, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[7].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[7].SvMap, 0,96, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[8].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[8].SvMap, 0,97, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[9].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[9].SvMap, 0,98, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[10].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[10].SvMap, 0,99, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[11].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[11].SvMap, 0,100, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[12].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[12].SvMap, 0,101, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[13].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[13].SvMap, 0, 102, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[14].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[14].SvMap, 0,103, Handle, Parent.DeviceServerID);

            VcaInfoSwitchArray[15].SurfaceSubscriptionNoNotify
                (VcaInfoSwitchArray[15].SvMap, 0,104, Handle, Parent.DeviceServerID);

            ///////////////////USER GROUP SWITCHES/////////////////
            for (int i = 0; i < 16; i++)
            {
                // Each array uses its own base plus the loop index, giving five contiguous blocks
                // of sixteen ids. User groups take 201–216, row A 217–232, row B 233–248, row C
                // 249–264 and row D 265–280. For example, i = 3 yields 204, 220, 236, 252 and 268.
                // Each base is the previous one plus 16, so raising the loop bound without moving
                // the bases would make the blocks overlap. All five arrays need at least sixteen
                // elements.
                UserGroupSwitchArray[i].SurfaceSubscriptionNoNotify
                    (UserGroupSwitchArray[i].SvMap, 0, (ushort)(201 + i), Handle, Parent.DeviceServerID);

                ///////////////////MULTI BUS SWITCHES/////////////////
                MultiBusRowA_SwitchArray[i].SurfaceSubscriptionNoNotify
                    (MultiBusRowA_SwitchArray[i].SvMap, 0, (ushort)(217 + i), Handle, Parent.DeviceServerID);

                MultiBusRowB_SwitchArray[i].SurfaceSubscriptionNoNotify
                    (MultiBusRowB_SwitchArray[i].SvMap, 0, (ushort)(233 + i), Handle, Parent.DeviceServerID);

                MultiBusRowC_SwitchArray[i].SurfaceSubscriptionNoNotify
                    (MultiBusRowC_SwitchArray[i].SvMap, 0, (ushort)(249 + i), Handle, Parent.DeviceServerID);

                MultiBusRowD_SwitchArray[i].SurfaceSubscriptionNoNotify
                    (MultiBusRowD_SwitchArray[i].SvMap, 0, (ushort)(265 + i), Handle, Parent.DeviceServerID);
            }

            // Multi-bus control switches take 281 to 290 in call order, except that no switch here
            // takes 287; BusGEQ takes 288 and the two GEQ switches after it take 289 and 290.
            MultiBus_CollaspedSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_CollaspedSwitch.SvMap, 0, 281, Handle, Parent.DeviceServerID);
            MultiBus_CopyFromMainSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_CopyFromMainSwitch.SvMap, 0, 282, Handle, Parent.DeviceServerID);

            MultiBus_CopyFromBusSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_CopyFromBusSwitch.SvMap, 0, 283, Handle, Parent.DeviceServerID);

            MultiBus_PasteSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_PasteSwitch.SvMap, 0, 284, Handle, Parent.DeviceServerID);
            MultiBus_SoloFollowSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_SoloFollowSwitch.SvMap, 0, 285, Handle, Parent.DeviceServerID);
            MultiBus_BusVCASwitch.SurfaceSubscriptionNoNotify
                (MultiBus_BusVCASwitch.SvMap, 0, 286, Handle, Parent.DeviceServerID);
            MultiBus_BusGEQSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_BusGEQSwitch.SvMap, 0, 288, Handle, Parent.DeviceServerID);
            MultiBus_FreqGEQSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_FreqGEQSwitch.SvMap, 0, 289, Handle, Parent.DeviceServerID);
            MultiBus_DoneGEQSwitch.SurfaceSubscriptionNoNotify
                (MultiBus_DoneGEQSwitch.SvMap, 0, 290, Handle, Parent.DeviceServerID);

            // For each multichannel slot, the solo switch and the select switch are both
            // subscribed with 4 and 26 instead of 0 and a per-switch id. Every slot therefore
            // shares id 26, and each select switch covered here ends up with two subscriptions.
            // SelectSwitchArray and SoloSwitchArray must each hold at least
            // BaseObject.NumberOfMultiChannelSlots entries, or the indexing throws
            // IndexOutOfRangeException.
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                SoloSwitchArray[i].SurfaceSubscriptionNoNotify
                    (SoloSwitchArray[i].SvMap, (ushort)4, (ushort)26,
                            Handle, Parent.DeviceServerID);
                SelectSwitchArray[i].SurfaceSubscriptionNoNotify
                    (SelectSwitchArray[i].SvMap, (ushort)4, (ushort)26,
                            Handle, Parent.DeviceServerID);
            }

            // The switch set is activated only now, after every switch above has its subscription.
            // This comes before select mode is turned off and before the custom assignments are
            // added.
            switchAssignments.ActivateSet();


            //Turn off Select and Solo Button Assignments

            SelectModeDeactivation(false);

            ///////////////////Custom Layer Switches
            AddCustomAssignments();
            ////////////////////////////////////////

            startup = false;

            //Convert to Process Name because Surface Applications do not have
            //a Surface.Surface.Name
            //Devices managed by Surface.Surface.Managers do have a Name.
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName ==
                                        Globals.STR_LeftMasterSurfaceName)
            {
                // On the left master both scroll switches are off and input 1–16 is the lit bank.
                // Every other bank, the output and VCA layers, Follow and GEQ are set to
                // OffSingleColour. The left slave matches none of these branches, so this method
                // sets no LED state for it.
                ScrollLeftSw.updateSwitchStatus((byte)SwitchDrv.SwitchColours.SWITCH_OFF);
                ScrollRightSw.updateSwitchStatus((byte)SwitchDrv.SwitchColours.SWITCH_OFF);
                InputLayerSw1_16.updateSwitchStatus((byte)OnSingleColour);
                InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);

                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);

                FollowSw.updateSwitchStatus((byte)OffSingleColour);
                GEQSw.updateSwitchStatus((byte)OffSingleColour);
            }
            else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName ==
                                                       Globals.STR_RightMasterSurfaceName)
            {
                // The right master lights both scroll switches and makes input 17–32 the lit bank.
                // This matches the 0x10 starting channel set a few lines below.
                ScrollLeftSw.updateSwitchStatus((byte)OnSingleColour);
                ScrollRightSw.updateSwitchStatus((byte)OnSingleColour);

                InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);

                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);

                FollowSw.updateSwitchStatus((byte)OffSingleColour);
                GEQSw.updateSwitchStatus((byte)OffSingleColour);
            }
            else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName ==
                                                       Globals.STR_RightSlaveSurfaceName)
            {
                // The right slave gets exactly the same LED states as the right master branch
                // above, through a separate but identical list of calls.
                ScrollLeftSw.updateSwitchStatus((byte)OnSingleColour);
                ScrollRightSw.updateSwitchStatus((byte)OnSingleColour);
                InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);

                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);
                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);
                FollowSw.updateSwitchStatus((byte)OffSingleColour);
                GEQSw.updateSwitchStatus((byte)OffSingleColour);
            }


            if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName) || (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName))
            {
                // 0x10 is 16, so the right surfaces start on the second bank of sixteen channels,
                // the one lit through InputLayerSw17_32 above.
                LocalStartingChannel = 0x10;
            }

            // The left surfaces start at 0, the input 1–16 bank. A process name outside these
            // four leaves LocalStartingChannel as it was.
            if ((MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName) || (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName))
            {
                LocalStartingChannel = 0x00;
            }

            // LayerStart holds the delegate passed to BeginInvoke and is reassigned to StartLayers
            // on every call.
            LayerStart = StartLayers;
            // BeginInvoke queues StartLayers at Normal priority on this object's Dispatcher and
            // returns at once, so StartLayers runs later rather than inside this call. By then
            // LocalStartingChannel, startup and the LED states set above are already in place.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, LayerStart);
        }
    }//LayerControllerObj
}//namespace
