/*
 * Runs the layer controller's start-up sequence on a control surface. It subscribes each layer,
 * scroll, select, info, group and bus switch object to a numbered surface state variable, builds
 * and activates assignment sets against MySurfaceDM, and then sets the first lamp states and
 * starting channel according to the process name. Progress is reported to the splash screen at
 * three points through synchronous dispatcher calls. The switch assignment set is filled across
 * most of the method, including by AddCDC5SwitchAssignements on one console type, and is activated
 * only after every switch subscription has been made. The startup field is cleared once
 * subscriptions and assignments are done, and StartLayers is queued on the dispatcher last, so it
 * runs later rather than inside this call.
 */
using Galritra.Data.StateVariable;
using Galritra.EventHandlers;
using Galritra.Objects.BaseClasses;
using Galritra.Objects.StateVariablesIds;
using Galritra.Properties;
using Etype_MainSurface;
using System;
using System.Windows.Controls;


namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region (The Startup)
        /// <summary>
        /// Performs the whole start sequence in one pass with no return value. It reads this
        /// object's Handle, Name and Parent.DeviceServerID throughout, so Parent must be non-null
        /// when it is called or the first subscription throws.
        /// </summary>
        public void AudioRackRunnin()
        {
            // Invoke runs UpdateBarStatus on the splash screen's own dispatcher thread and waits
            // for it, so the bar moves before the first group of subscriptions starts; the same
            // call recurs twice more to mark later stages.
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            // Each call passes the switch's own SvMap, a second argument of 0, a state variable
            // ID, this object's Handle and the parent's device server ID; the output layer
            // switches take consecutive IDs 11, 12 and 13 in bank order.
            OutputLayerSw1_16.SurfaceSubscriptionNoNotify(OutputLayerSw1_16.SvMap, 0, 11, Handle, Parent.DeviceServerID);                  //Output Layer Switch
            OutputLayerSw17_32.SurfaceSubscriptionNoNotify(OutputLayerSw17_32.SvMap, 0, 12, Handle, Parent.DeviceServerID);                //Output Layer Switch
            OutputLayerSw33_48.SurfaceSubscriptionNoNotify(OutputLayerSw33_48.SvMap, 0, 13, Handle, Parent.DeviceServerID);                //Output Layer Switch
            // The VCA layer switch uses ID 25, apart from the layer-switch ranges; VcaLayerSw is
            // also one of the lamps written near the end of this method.
            VcaLayerSw.SurfaceSubscriptionNoNotify(VcaLayerSw.SvMap, 0, 25, Handle, Parent.DeviceServerID);                                //VCA Layer Switch
            // Second progress step, between the output and VCA layer subscriptions and the input
            // layer ones.
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            // Input banks are subscribed from the highest bank down, and each ID is the bank
            // number plus two: bank 8 (channels 113 to 128) gets 10, falling to 3 for bank 1
            // (channels 1 to 16). Reordering these lines does not change which ID a switch gets.
            InputLayerSw113_128.SurfaceSubscriptionNoNotify(InputLayerSw113_128.SvMap, 0, 10, Handle, Parent.DeviceServerID);                //Input Layer Switch
            InputLayerSw97_112.SurfaceSubscriptionNoNotify(InputLayerSw97_112.SvMap, 0, 9, Handle, Parent.DeviceServerID);                  //Input Layer Switch
            InputLayerSw81_96.SurfaceSubscriptionNoNotify(InputLayerSw81_96.SvMap, 0, 8, Handle, Parent.DeviceServerID);                    //Input Layer Switch
            InputLayerSw65_80.SurfaceSubscriptionNoNotify(InputLayerSw65_80.SvMap, 0, 7, Handle, Parent.DeviceServerID);                    //Input Layer Switch
            InputLayerSw49_64.SurfaceSubscriptionNoNotify(InputLayerSw49_64.SvMap, 0, 6, Handle, Parent.DeviceServerID);                    //Input Layer Switch
            InputLayerSw33_48.SurfaceSubscriptionNoNotify(InputLayerSw33_48.SvMap, 0, 5, Handle, Parent.DeviceServerID);                    //Input Layer Switch
            InputLayerSw17_32.SurfaceSubscriptionNoNotify(InputLayerSw17_32.SvMap, 0, 4, Handle, Parent.DeviceServerID);                    //Input Layer Switch
            InputLayerSw1_16.SurfaceSubscriptionNoNotify(InputLayerSw1_16.SvMap, 0, 3, Handle, Parent.DeviceServerID);                      //Input Layer Switch
            // Third and last progress step, reached after all eight input layer subscriptions.
            MainWindow.SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(MainWindow.SplashScreen.UpdateBarStatus));
            // The scroll pair uses 29 and 30, and Follow, GEQ and Swap use 33, 31 and 35; none of
            // these five IDs is used by any other subscription in this method.
            ScrollLeftSw.SurfaceSubscriptionNoNotify(ScrollLeftSw.SvMap, 0, 29, Handle, Parent.DeviceServerID);                           //ScrollLeft Controller
            ScrollRightSw.SurfaceSubscriptionNoNotify(ScrollRightSw.SvMap, 0, 30, Handle, Parent.DeviceServerID);                         //ScrollRight Controller
            FollowSw.SurfaceSubscriptionNoNotify(FollowSw.SvMap, 0, 33, Handle, Parent.DeviceServerID);                                   //Follow Switch
            GEQSw.SurfaceSubscriptionNoNotify(GEQSw.SvMap, 0, 31, Handle, Parent.DeviceServerID);                                         //GEQ Switch
            SwapSw.SurfaceSubscriptionNoNotify(SwapSw.SvMap, 0, 35, Handle, Parent.DeviceServerID);                                       //Swap Sw

            // This set holds one assignment and is activated at once, ahead of the LCR and switch
            // sets, so its activation precedes all the later assignment work in this method.
            AssignmentSet ASRU_AssignMentSet = new AssignmentSet("Update Rack Assignments", MySurfaceDM);
            ASRU_AssignMentSet.AddAssignment(Name, "Audio Rack", 511, 49, 49);              //Rack Number Request
            ASRU_AssignMentSet.ActivateSet();

            // The LCR set is built only when the process name matches the left master or left
            // slave surface; right-hand surfaces and any other name skip it entirely.
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName ||
                MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
            {

                // Unlike the other sets, both entries target the controller named by
                // BaseObject.MonitorControllerName rather than "Audio Rack"; as in every
                // AddAssignment call here, the last two numbers are equal.
                AssignmentSet LcrAssignSet = new AssignmentSet("LCRSelect Assignment", MySurfaceDM);
                LcrAssignSet.AddAssignment(Name, BaseObject.MonitorControllerName, 96, 14, 14);   //LCR Select
                LcrAssignSet.AddAssignment(Name, BaseObject.MonitorControllerName, 111, 16, 16);    //LCR Config Data
                LcrAssignSet.ActivateSet();
            }

            // This set stays open through the optional CDC 5 additions and all the switch
            // subscriptions below, so any entry added before its ActivateSet call belongs to the
            // set when it is activated.
            AssignmentSet sw = new AssignmentSet("Assign Switch Assignments", MySurfaceDM);
            // Select, solo and group use 497, 499 and 498 paired with 40, 41 and 42, so the first
            // numbers do not follow the same order as the second.
            sw.AddAssignment(Name, "Audio Rack", 497, 40, 40);                              //Select Switch
            sw.AddAssignment(Name, "Audio Rack", 499, 41, 41);                              //Solo Switch
            sw.AddAssignment(Name, "Audio Rack", 498, 42, 42);                              //Group Switch

            // The six channel select bit entries pair 500 to 505 with 43 to 48 one-to-one, each
            // first number being the second plus 457.
            sw.AddAssignment(Name, "Audio Rack", 500, 43, 43);                              //Channel Select Bits
            sw.AddAssignment(Name, "Audio Rack", 501, 44, 44);                              //        /\
            sw.AddAssignment(Name, "Audio Rack", 502, 45, 45);                              //        ||
            sw.AddAssignment(Name, "Audio Rack", 503, 46, 46);                              //        ||
            sw.AddAssignment(Name, "Audio Rack", 504, 47, 47);                              //        ||
            sw.AddAssignment(Name, "Audio Rack", 505, 48, 48);                              //        ||

            // These four entries are not in matching order: 506 goes with 51, 508 with 52, 507
            // with 50 and 509 with 53, so each pair must stay together if the lines are moved.
            sw.AddAssignment(Name, "Audio Rack", 506, 51, 51);                              //Remember pressed switches across layers
            sw.AddAssignment(Name, "Audio Rack", 508, 52, 52);
            sw.AddAssignment(Name, "Audio Rack", 507, 50, 50);
            sw.AddAssignment(Name, "Audio Rack", 509, 53, 53);
            sw.AddAssignment(Name, "Audio Rack", 510, 27, 27);                              //ActiveSouceGEQToggle (Monitor)
            // 648 and 619 lie outside the 497 to 511 run used by the other audio rack entries in
            // this method.
            sw.AddAssignment(Name, "Audio Rack", 648, 36, 36);                              //15 Way Info
            sw.AddAssignment(Name, "Audio Rack", 619, 17, 17);                              //Vca LayerMode (Will interface with layer switches when activated)

            // Only the CDC_5d_V03 console type gets the extra switch assignments; every other
            // console type leaves the set as built above.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC_5d_V03)
            {
                // The set is passed in while still open, before sw.ActivateSet further down, so
                // whatever the helper adds through sw is part of that same activation.
                AddCDC5SwitchAssignements(sw);
            }

            #region Select

            // Select switch IDs run upward in array order, index k taking 57 + k, so index 15 gets
            // 72; these entries are subscribed again in the slot loop below with a different
            // second argument and ID.
            SelectSwitchArray[0].SurfaceSubscriptionNoNotify(SelectSwitchArray[0].SvMap, 0, 57, Handle, Parent.DeviceServerID);            //Select 1
            SelectSwitchArray[1].SurfaceSubscriptionNoNotify(SelectSwitchArray[1].SvMap, 0, 58, Handle, Parent.DeviceServerID);            //Select 2
            SelectSwitchArray[2].SurfaceSubscriptionNoNotify(SelectSwitchArray[2].SvMap, 0, 59, Handle, Parent.DeviceServerID);            //Select 3
            SelectSwitchArray[3].SurfaceSubscriptionNoNotify(SelectSwitchArray[3].SvMap, 0, 60, Handle, Parent.DeviceServerID);            //Select 4
            SelectSwitchArray[4].SurfaceSubscriptionNoNotify(SelectSwitchArray[4].SvMap, 0, 61, Handle, Parent.DeviceServerID);            //Select 5
            SelectSwitchArray[5].SurfaceSubscriptionNoNotify(SelectSwitchArray[5].SvMap, 0, 62, Handle, Parent.DeviceServerID);            //Select 6
            SelectSwitchArray[6].SurfaceSubscriptionNoNotify(SelectSwitchArray[6].SvMap, 0, 63, Handle, Parent.DeviceServerID);            //Select 7
            SelectSwitchArray[7].SurfaceSubscriptionNoNotify(SelectSwitchArray[7].SvMap, 0, 64, Handle, Parent.DeviceServerID);            //Select 8
            SelectSwitchArray[8].SurfaceSubscriptionNoNotify(SelectSwitchArray[8].SvMap, 0, 65, Handle, Parent.DeviceServerID);            //Select 9
            SelectSwitchArray[9].SurfaceSubscriptionNoNotify(SelectSwitchArray[9].SvMap, 0, 66, Handle, Parent.DeviceServerID);            //Select 10
            SelectSwitchArray[10].SurfaceSubscriptionNoNotify(SelectSwitchArray[10].SvMap, 0, 67, Handle, Parent.DeviceServerID);           //Select 11
            SelectSwitchArray[11].SurfaceSubscriptionNoNotify(SelectSwitchArray[11].SvMap, 0, 68, Handle, Parent.DeviceServerID);           //Select 12
            SelectSwitchArray[12].SurfaceSubscriptionNoNotify(SelectSwitchArray[12].SvMap, 0, 69, Handle, Parent.DeviceServerID);           //Select 13
            SelectSwitchArray[13].SurfaceSubscriptionNoNotify(SelectSwitchArray[13].SvMap, 0, 70, Handle, Parent.DeviceServerID);           //Select 14
            SelectSwitchArray[14].SurfaceSubscriptionNoNotify(SelectSwitchArray[14].SvMap, 0, 71, Handle, Parent.DeviceServerID);           //Select 15
            SelectSwitchArray[15].SurfaceSubscriptionNoNotify(SelectSwitchArray[15].SvMap, 0, 72, Handle, Parent.DeviceServerID);           //Select 16

            #endregion Select

            #region Info

            //**********************************************************************************************************************************
            // Info Switches
            InfoSwitchArray[0].SurfaceSubscriptionNoNotify(InfoSwitchArray[0].SvMap, 0, 73, Handle, Parent.DeviceServerID);                //Info 1
            // Info switches continue straight after the select range: index k takes 73 + k, so
            // entries 0 to 15 cover 73 to 88.
            InfoSwitchArray[1].SurfaceSubscriptionNoNotify(InfoSwitchArray[1].SvMap, 0, 74, Handle, Parent.DeviceServerID);                //Info 2
            InfoSwitchArray[2].SurfaceSubscriptionNoNotify(InfoSwitchArray[2].SvMap, 0, 75, Handle, Parent.DeviceServerID);                //Info 3
            InfoSwitchArray[3].SurfaceSubscriptionNoNotify(InfoSwitchArray[3].SvMap, 0, 76, Handle, Parent.DeviceServerID);                //Info 4
            InfoSwitchArray[4].SurfaceSubscriptionNoNotify(InfoSwitchArray[4].SvMap, 0, 77, Handle, Parent.DeviceServerID);                //Info 5
            InfoSwitchArray[5].SurfaceSubscriptionNoNotify(InfoSwitchArray[5].SvMap, 0, 78, Handle, Parent.DeviceServerID);                //Info 6
            InfoSwitchArray[6].SurfaceSubscriptionNoNotify(InfoSwitchArray[6].SvMap, 0, 79, Handle, Parent.DeviceServerID);                //Info 7
            InfoSwitchArray[7].SurfaceSubscriptionNoNotify(InfoSwitchArray[7].SvMap, 0, 80, Handle, Parent.DeviceServerID);                //Info 8
            InfoSwitchArray[8].SurfaceSubscriptionNoNotify(InfoSwitchArray[8].SvMap, 0, 81, Handle, Parent.DeviceServerID);                //Info 9
            InfoSwitchArray[9].SurfaceSubscriptionNoNotify(InfoSwitchArray[9].SvMap, 0, 82, Handle, Parent.DeviceServerID);                //Info 10
            InfoSwitchArray[10].SurfaceSubscriptionNoNotify(InfoSwitchArray[10].SvMap, 0, 83, Handle, Parent.DeviceServerID);               //Info 11
            InfoSwitchArray[11].SurfaceSubscriptionNoNotify(InfoSwitchArray[11].SvMap, 0, 84, Handle, Parent.DeviceServerID);               //Info 12
            InfoSwitchArray[12].SurfaceSubscriptionNoNotify(InfoSwitchArray[12].SvMap, 0, 85, Handle, Parent.DeviceServerID);               //Info 13
            InfoSwitchArray[13].SurfaceSubscriptionNoNotify(InfoSwitchArray[13].SvMap, 0, 86, Handle, Parent.DeviceServerID);               //Info 14
            InfoSwitchArray[14].SurfaceSubscriptionNoNotify(InfoSwitchArray[14].SvMap, 0, 87, Handle, Parent.DeviceServerID);               //Info 15
            InfoSwitchArray[15].SurfaceSubscriptionNoNotify(InfoSwitchArray[15].SvMap, 0, 88, Handle, Parent.DeviceServerID);               //Info 16

            #endregion Info

            #region VCA_Info

            //**********************************************************************************************************************************
            // VCA Info Switches
            VcaInfoSwitchArray[0].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[0].SvMap, 0, 89, Handle, Parent.DeviceServerID);            //VCA Info 1
            // VCA info switches follow the info range: index k takes 89 + k, so index 11 gets 100
            // and index 15 gets 104, closing the run of three 16-entry ranges that began at 57.
            VcaInfoSwitchArray[1].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[1].SvMap, 0, 90, Handle, Parent.DeviceServerID);            //VCA Info 2
            VcaInfoSwitchArray[2].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[2].SvMap, 0, 91, Handle, Parent.DeviceServerID);            //VCA Info 3
            VcaInfoSwitchArray[3].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[3].SvMap, 0, 92, Handle, Parent.DeviceServerID);            //VCA Info 4
            VcaInfoSwitchArray[4].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[4].SvMap, 0, 93, Handle, Parent.DeviceServerID);            //VCA Info 5
            VcaInfoSwitchArray[5].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[5].SvMap, 0, 94, Handle, Parent.DeviceServerID);            //VCA Info 6
            VcaInfoSwitchArray[6].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[6].SvMap, 0, 95, Handle, Parent.DeviceServerID);            //VCA Info 7
            VcaInfoSwitchArray[7].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[7].SvMap, 0, 96, Handle, Parent.DeviceServerID);            //VCA Info 8
            VcaInfoSwitchArray[8].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[8].SvMap, 0, 97, Handle, Parent.DeviceServerID);            //VCA Info 9
            VcaInfoSwitchArray[9].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[9].SvMap, 0, 98, Handle, Parent.DeviceServerID);            //VCA Info 10
            VcaInfoSwitchArray[10].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[10].SvMap, 0, 99, Handle, Parent.DeviceServerID);           //VCA Info 11
            VcaInfoSwitchArray[11].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[11].SvMap, 0, 100, Handle, Parent.DeviceServerID);          //VCA Info 12
            VcaInfoSwitchArray[12].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[12].SvMap, 0, 101, Handle, Parent.DeviceServerID);          //VCA Info 13
            VcaInfoSwitchArray[13].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[13].SvMap, 0, 102, Handle, Parent.DeviceServerID);          //VCA Info 14
            VcaInfoSwitchArray[14].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[14].SvMap, 0, 103, Handle, Parent.DeviceServerID);          //VCA Info 15
            VcaInfoSwitchArray[15].SurfaceSubscriptionNoNotify(VcaInfoSwitchArray[15].SvMap, 0, 104, Handle, Parent.DeviceServerID);          //VCA Info 16

            #endregion VCA_Info

            // One loop subscribes five 16-entry arrays whose IDs are laid end to end: the user
            // group row starts at 201, then rows A to D start at 217, 233, 249 and 265. For x = 5
            // that gives 206, 222, 238, 254 and 270, and the last pass ends at 280, just below the
            // bus mix block.
            for (int x = 0; x < 16; x++)
            {
                // The explicit cast narrows the int sum to ushort; the largest value produced in
                // this loop, 265 + 15 = 280, is well inside that range.
                UserGroupSwitchArray[x].SurfaceSubscriptionNoNotify(UserGroupSwitchArray[x].SvMap, 0, (ushort)(201 + x), Handle, Parent.DeviceServerID);
                MultiBusRowA_SwitchArray[x].SurfaceSubscriptionNoNotify(MultiBusRowA_SwitchArray[x].SvMap, 0, (ushort)(217 + x), Handle, Parent.DeviceServerID);
                MultiBusRowB_SwitchArray[x].SurfaceSubscriptionNoNotify(MultiBusRowB_SwitchArray[x].SvMap, 0, (ushort)(233 + x), Handle, Parent.DeviceServerID);
                MultiBusRowC_SwitchArray[x].SurfaceSubscriptionNoNotify(MultiBusRowC_SwitchArray[x].SvMap, 0, (ushort)(249 + x), Handle, Parent.DeviceServerID);
                MultiBusRowD_SwitchArray[x].SurfaceSubscriptionNoNotify(MultiBusRowD_SwitchArray[x].SvMap, 0, (ushort)(265 + x), Handle, Parent.DeviceServerID);
            }

            #region BusMix

            // The bus mix switches take 281 to 286 and then 288 to 290, continuing on from the
            // last multi-bus row entry at 280.
            MultiBus_CollaspedSwitch.SurfaceSubscriptionNoNotify(MultiBus_CollaspedSwitch.SvMap, 0, 281, Handle, Parent.DeviceServerID);
            MultiBus_CopyFromMainSwitch.SurfaceSubscriptionNoNotify(MultiBus_CopyFromMainSwitch.SvMap, 0, 282, Handle, Parent.DeviceServerID);
            MultiBus_CopyFromBusSwitch.SurfaceSubscriptionNoNotify(MultiBus_CopyFromBusSwitch.SvMap, 0, 283, Handle, Parent.DeviceServerID);
            MultiBus_PasteSwitch.SurfaceSubscriptionNoNotify(MultiBus_PasteSwitch.SvMap, 0, 284, Handle, Parent.DeviceServerID);
            MultiBus_SoloFollowSwitch.SurfaceSubscriptionNoNotify(MultiBus_SoloFollowSwitch.SvMap, 0, 285, Handle, Parent.DeviceServerID);
            MultiBus_BusVCASwitch.SurfaceSubscriptionNoNotify(MultiBus_BusVCASwitch.SvMap, 0, 286, Handle, Parent.DeviceServerID);
            MultiBus_BusGEQSwitch.SurfaceSubscriptionNoNotify(MultiBus_BusGEQSwitch.SvMap, 0, 288, Handle, Parent.DeviceServerID);
            MultiBus_FreqGEQSwitch.SurfaceSubscriptionNoNotify(MultiBus_FreqGEQSwitch.SvMap, 0, 289, Handle, Parent.DeviceServerID);
            MultiBus_DoneGEQSwitch.SurfaceSubscriptionNoNotify(MultiBus_DoneGEQSwitch.SvMap, 0, 290, Handle, Parent.DeviceServerID);

            #endregion BusMix

            // This loop runs to BaseObject.NumberOfMultiChannelSlots rather than a fixed 16, so
            // both arrays need at least that many entries or the indexing throws. Every solo and
            // select entry here uses second argument 4 and the same ID 26, so each select switch
            // ends up with this subscription as well as its earlier 57 to 72 one.
            for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
            {
                //**********************************************************************************************************************************
                // Solo Switches                            // Pressed Switches
                SoloSwitchArray[i].SurfaceSubscriptionNoNotify(SoloSwitchArray[i].SvMap, 4, 26, Handle, Parent.DeviceServerID);             //Solo's
                SelectSwitchArray[i].SurfaceSubscriptionNoNotify(SelectSwitchArray[i].SvMap, 4, 26, Handle, Parent.DeviceServerID);             //Select
            }

            // Activated after every switch subscription above, and before SelectModeDeactivation,
            // AddCustomAssignments and the clearing of startup, which follow in that order.
            sw.ActivateSet();

            // Called with false once all three built-in sets are active, while startup is still
            // true.
            SelectModeDeactivation(false);

            // Custom assignments come last among the assignment steps, after the rack, LCR and
            // switch sets have been activated.
            AddCustomAssignments();

            // startup stays true through every subscription and assignment above and is cleared
            // before the lamp defaults and LocalStartingChannel are set, so any check of it made
            // during the updates below sees false.
            startup = false;

            // Use these names because they are the IP platform names, not the UI names.

            #region ScrollLeft and Right switches basedon left or right master

            // Set the default state for the scroll switch buttons based on left or right master
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName)
            {
                // On the left master both scroll lamps are written with a literal 0 rather than
                // OffSingleColour, and only the channels 1 to 16 input layer switch gets
                // OnSingleColour; every other layer, Follow and GEQ switch gets OffSingleColour.
                ScrollLeftSw.updateSwitchStatus((byte)0);                    //Scroll Left Controller
                ScrollRightSw.updateSwitchStatus((byte)0);                   //Scroll Right Controller
                InputLayerSw1_16.updateSwitchStatus((byte)OnSingleColour);                      //Red - (2s) (8s switch)
                InputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                    //Black  (2s) (8s switch)
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);                   //(2s) (8s switch)
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);                  //(2s) (8s switch)
                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);                    //(4s switch)
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);                           //(4s switch)
                FollowSw.updateSwitchStatus((byte)OffSingleColour);                             //Black Follow Switch
                GEQSw.updateSwitchStatus((byte)OffSingleColour);                                //Black GEQ Switch
            }
            // Set the default state for the scroll switch buttons based on left or right master
            else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
            {
                // On the right master the scroll lamps get OnSingleColour and the channels 17 to
                // 32 input layer switch, not the first bank, gets OnSingleColour; the rest of the
                // list matches the left master branch.
                ScrollLeftSw.updateSwitchStatus((byte)OnSingleColour);                   //Scroll Left Controller
                ScrollRightSw.updateSwitchStatus((byte)OnSingleColour);                  //Scroll Right Controller
                InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);                     //Red - (2s) (8s switch)
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                    //Black  (2s) (8s switch)
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);                   //(2s) (8s switch)
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);                  //(2s) (8s switch)
                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);                    //(4s switch)
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);                           //(4s switch)
                FollowSw.updateSwitchStatus((byte)OffSingleColour);                             //Black Follow Switch
                GEQSw.updateSwitchStatus((byte)OffSingleColour);                                //Black GEQ Switch
            }
            else if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
            {
                // The right slave branch writes exactly the same values as the right master
                // branch. The left slave surface has no branch here, so, like any unmatched
                // process name, its lamps are not set by this method.
                ScrollLeftSw.updateSwitchStatus((byte)OnSingleColour);                   //Scroll Left Controller
                ScrollRightSw.updateSwitchStatus((byte)OnSingleColour);                  //Scroll Right Controller
                InputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw17_32.updateSwitchStatus((byte)OnSingleColour);                     //Red - (2s) (8s switch)
                InputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                    //Black  (2s) (8s switch)
                InputLayerSw49_64.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw65_80.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw81_96.updateSwitchStatus((byte)OffSingleColour);                    //(2s) (8s switch)
                InputLayerSw97_112.updateSwitchStatus((byte)OffSingleColour);                   //(2s) (8s switch)
                InputLayerSw113_128.updateSwitchStatus((byte)OffSingleColour);                  //(2s) (8s switch)
                OutputLayerSw1_16.updateSwitchStatus((byte)OffSingleColour);                    //(4s switch)
                OutputLayerSw17_32.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                OutputLayerSw33_48.updateSwitchStatus((byte)OffSingleColour);                   //(4s switch)
                VcaLayerSw.updateSwitchStatus((byte)OffSingleColour);                           //(4s switch)
                FollowSw.updateSwitchStatus((byte)OffSingleColour);                             //Black Follow Switch
                GEQSw.updateSwitchStatus((byte)OffSingleColour);                                //Black GEQ Switch
            }

            // Use these names because they are the IP platform names, not the UI names.
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName ||
                MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
            {
                // Right-hand surfaces start 16 channels in, one full bank the size of the 16
                // select switches subscribed above, while left-hand surfaces start at 0; for any
                // other process name the field is not changed here.
                LocalStartingChannel = 16;
            }

            // Use these names because they are the IP platform names, not the UI names.
            if (MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName ||
                MainWindow.LargeScreenSurface.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
            {
                LocalStartingChannel = 0;
            }
            
            #endregion ScrollLeft and Right switches basedon left or right master

            // Start All Start State Processes After Switch Subscriptions & State Var Requests From Server
            // Starts now without having to wait until after logon.
            LayerStart = () => { StartLayers(); };
            // BeginInvoke only queues StartLayers at Normal priority and returns at once, so
            // StartLayers runs later on this object's dispatcher thread, after all subscriptions,
            // set activations and lamp defaults above have been issued, and after this method
            // finishes if that is the current thread.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, LayerStart);

            // Printed straight after queuing, without waiting for StartLayers to run.
            Console.WriteLine("WAIT");
        }
        #endregion
    }
}
