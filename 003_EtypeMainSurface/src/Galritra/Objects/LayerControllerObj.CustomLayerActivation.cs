/*
 * Builds and swaps the control assignments for a custom layer, a user-defined set of channel
 * strips read from cached layer XML documents. ActivateLayerFunction finds the type-0 document
 * whose name matches the request and checks that its screen side matches this surface. For each
 * strip element it builds a library item and a CustomHardware, then hands the strip count and
 * items to MoveForCustomStrips before starting the assignments and swapping controls.
 * CreateMasterFaderAssigmentSet turns one CustomHardware into an AssignmentSet by layer type and
 * replaces the strip's previous set. The state variables and handlers that drive activation are
 * registered by the Add methods, and a mutex plus the QueueAccess flag keep activation exclusive.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml.Linq;
using Galritra;
using Galritra.Messages;
using SharedResources;
using static Galritra.Globals;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Maps each of the strip's ConnectionIds to a strip control (fader, on switch, solo switch
        /// or OLED), choosing the controls and value pairs by layer type. The result is stored on
        /// the CustomHardware but is not activated here.
        /// </summary>
        private void CreateMasterFaderAssigmentSet(CustomHardware CustomSet)
        {
            // The name uses the unshifted StripIndex, so each strip's set is named by its position
            // in the layer regardless of screen side.
            var MasterAssigmentSet = new AssignmentSet("Custom Assignments " + CustomSet.StripIndex, MySurfaceDM);
            var Index = CustomSet.StripIndex;
            if (!MySurfaceDM.CustomScreenSideIsLeft)
            {
                // On a right-hand custom screen the control index moves past the multi-channel
                // slots. For example, if NumberOfMultiChannelSlots were 16 and ScreenOffsett 8,
                // strip 2 would use control index 10.
                Index += NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett;
            }
            // AssignmentNumber is only read in the VCA branch, where it is treated as 1-based:
            // assignment 1 reads colour entry 0.
            var Assignment = CustomSet.AssignmentNumber;
            switch (CustomSet.Type)
            {
                // Input strips use ConnectionIds 0 to 13, so that array must hold at least 14
                // entries. This is the only branch that registers the fader in Fader event mode;
                // every other type uses Switch.
                case CustomHardware.LayerType.INPUT:
                    MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[0], 1, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Fader);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[2], 4, 4, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[3], 7, 7, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[4], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[5], 6, 6, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[6], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[7], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[8], 4, 4, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[9], 0, 0, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[10], 1, 1, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    // The two OLED entries take ConnectionIds 12 and then 11, in that order, in
                    // every branch that adds both.
                    MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[12], 6, 6, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    // This last input entry targets this controller itself rather than a strip
                    // control. Its two values are 185 plus the control index, so control index 3
                    // gives 188 for both.
                    MasterAssigmentSet.AddAssignment(Name, CustomSet.AudioChannelName, CustomSet.ConnectionIds[13],
                        (ushort) (185 + (ushort) Index), (ushort) (185 + (ushort) Index),
                        (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    break;
                // Output strips follow the input layout, with three differences: the fader is in
                // Switch mode, there is no ConnectionIds[13] entry, and both OLED entries use
                // STR_AudioDeviceName with 10 rather than 6 on ConnectionIds[12].
                case CustomHardware.LayerType.OUTPUT:
                    MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[0], 1, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[2], 4, 4, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[3], 7, 7, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[4], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[5], 6, 6, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[6], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[7], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[8], 4, 4, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[9], 0, 0, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[10], 1, 1, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                        CustomSet.ConnectionIds[12], 10, 10, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                        CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    break;

                // VCA strips skip ConnectionIds 2, 3 and 12, so only indices 0, 1 and 4 to 11 must
                // be present. The OLED is coloured directly instead of through a second OLED
                // assignment.
                case CustomHardware.LayerType.VCA:
                    MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[0], 1, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[4], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[5], 6, 6, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[6], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[7], 5, 5, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[8], 4, 4, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[9], 0, 0, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);

                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[10], 1, 1, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    // A UserOption_VCAColour of 1 selects the coloured palette, and any other
                    // value selects the uncoloured one. Both read entry Assignment - 1 from their
                    // arrays.
                    if (MySurfaceDM.UserOption_VCAColour == 1)
                        OledArray[Index].updateVCATextColours(6, 3, VCAColour[Assignment - 1],
                            VCATextColour[Assignment - 1], Brushes.Black);
                    else
                        OledArray[Index].updateVCATextColours(6, 3, VCANoColour[Assignment - 1],
                            VCATextNoColour[Assignment - 1], Brushes.Black);

                    MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    break;

                case CustomHardware.LayerType.MONITOR:
                    // Monitor strips named LCR, Wedge, Phones or Monitor LR get a short set drawn
                    // from ConnectionIds 0 to 3, 11 and 12. Any other name gets the output-style
                    // layout below.
                    switch (CustomSet.AssignmentName)
                    {
                        case "LCR":
                        case "Wedge":
                        case "Phones":
                        case "Monitor LR":
                            MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[0], 1, 2, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[2], 5, 5, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[3], 5, 5, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);
                            MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[12], 10, 10, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);
                            MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);
                            break;
                        default:
                            MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[0], 1, 2, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[2], 4, 4, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[3], 7, 7, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[4], 5, 5, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);

                            MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                                CustomSet.ConnectionIds[5], 6, 6, (Message.eConnectionControlCodes) 6,
                                Message.eEventMode.Switch);
                            // Assignment numbers below MaxMixChannels get the full five solo
                            // entries. Higher numbers get one solo entry on ConnectionIds[6],
                            // using 5,5 rather than 2,2.
                            if (CustomSet.AssignmentNumber < MaxMixChannels)
                            {
                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[6], 2, 2, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[7], 5, 5, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[8], 4, 4, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[9], 0, 0, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[10], 1, 1, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                                    CustomSet.ConnectionIds[12], 10, 10, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                                    CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);
                            }
                            else
                            {
                                MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                                    CustomSet.ConnectionIds[6], 5, 5, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                                    CustomSet.ConnectionIds[12], 10, 10, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);

                                MasterAssigmentSet.AddAssignment(InputLayerOledNames[Index], STR_AudioDeviceName,
                                    CustomSet.ConnectionIds[11], 2, 2, (Message.eConnectionControlCodes) 6,
                                    Message.eEventMode.Switch);
                            }
                            break;
                    }
                    break;
                // Blank strips have their on and solo switches set to OFF in both states and use
                // only ConnectionIds 0 to 2. Their OLED text is replaced with a single space and
                // re-rendered when idle.
                case CustomHardware.LayerType.BLANK:
                    OnSwitchArray[Index].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    SoloSwitchArray[Index].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                    MasterAssigmentSet.AddAssignment(LayerFaderNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[0], 65535/*invalid asignment should get no updates */, 2,
                        (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerOnSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[1], 0, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    MasterAssigmentSet.AddAssignment(LayerSoloSwNames[Index], CustomSet.AudioChannelName,
                        CustomSet.ConnectionIds[2], 0, 2, (Message.eConnectionControlCodes) 6, Message.eEventMode.Switch);
                    OledArray[Index].updateTextColours(6, 11);
                    OledArray[Index].updateTextData(2, " ");
                    OledArray[Index].updateRenderwhenIdle(6);
                    break;
            }
            // Status assignments are added to the new set before it replaces the old one, so the
            // stored set already includes them.
            AddAssignment_Status_to_Set(ref MasterAssigmentSet, false);
            // Any earlier set for this strip is deactivated and then cleared before the reference
            // is overwritten; without this step the old set would be left in its previous state
            // with nothing pointing to it.
            if (CustomSet.CustomSet != null)
            {
                CustomSet.CustomSet.DeActivateSet();
                CustomSet.CustomSet.ClearSet();
            }

            // Activation of the new set is left to the caller, for example StartCustomAssignments.
            CustomSet.CustomSet = MasterAssigmentSet;
        }

        /// <summary>
        /// Ties the three layer-control state variable ids to their state variable objects.
        /// ActivateLayerFunction and the deactivate path read the layer name from these objects'
        /// Data.
        /// </summary>
        private void AddCustomsSvs()
        {
            SvMap.Add(LayerCtlSvIds.LayerCtrlSetCustomInactiveSV, DeActivateSv);
            SvMap.Add(LayerCtlSvIds.LayerCtrlSetCustomActiveSV, ActivateSv);
            SvMap.Add(LayerCtlSvIds.LayerCtrlCustomLayerUpdate, UpdateLayerSv);
        }

        private void AddCustomFunctions()
        {
            // Ids 37 and 38 (inactive and active) share LayerProcessor, and 39 (layer update) goes
            // to CustomLayerUpdateFunction. These match the paired values registered in
            // AddCustomAssignments.
            SvFunctionMap.Add(37, LayerProcessor);
            SvFunctionMap.Add(38, LayerProcessor);
            SvFunctionMap.Add(39, CustomLayerUpdateFunction);
        }

        /// <summary>
        /// Registers three AudioRack connections whose paired values are 37, 38 and 39, matching
        /// the function map. The set is activated at once and not kept in a field, so this method
        /// is meant to run once.
        /// </summary>
        private void AddCustomAssignments()
        {
            var MyAssignmentSet = new AssignmentSet("Custom Assignments", MySurfaceDM);
            MyAssignmentSet.AddAssignment(Name, "AudioRack", 78, 37, 37, (Message.eConnectionControlCodes) 6,
                Message.eEventMode.Switch); //LayerCtrlSetCustomInactiveSV

            MyAssignmentSet.AddAssignment(Name, "AudioRack", 81, 38, 38, (Message.eConnectionControlCodes) 6,
                Message.eEventMode.Switch); //LayerCtrlSetCustomActiveSV

            MyAssignmentSet.AddAssignment(Name, "AudioRack", 79, 39, 39, (Message.eConnectionControlCodes) 6,
                Message.eEventMode.Switch); //LayerCtrlCustomLayerUpdate

            MyAssignmentSet.ActivateSet();
        }




        /// <summary>
        /// Copies the current layer name into DeActivateSv before deactivating, so handlers that
        /// read the state variable see the same name passed in the call.
        /// </summary>
        public void DeActivateCurrentLayer(bool redraw = false)
        {
            DeActivateSv.Data = CurrentMainCustomLayer;
            DeActivateLayerFunction(CurrentMainCustomLayer, redraw);
        }

        /// <summary>
        /// Returns the name of the active type-0 layer that belongs to this surface's screen, or "
        /// " if there is none. It clears CurrentCustomLayer and CustomHardwareList first, so
        /// callers must rebuild both. If several files qualify, the last one in the cache wins,
        /// because the loop does not break.
        /// </summary>
        private string ActivateStartUpCustomLayer()
        {
            var LayerName = " ";
            CurrentCustomLayer.Clear();
            CustomHardwareList.Clear();


            //check if the CustomLayer foldeer Exists
            if (Directory.Exists(LayerFolderPath) == false)
            {
                // CustomStarted is set even when the folder is missing, so later "StartUp"
                // requests do not search again.
                CustomStarted = true;
                return LayerName;
            }


            // The cache is refreshed before the loop reads CachedLayerFileList. A missing Active,
            // Type or Name attribute in any cached document throws a null reference error, and a
            // badly formatted value makes Convert throw.
            UpdateCurrentLayerCache();
            //Go through ALL the Cached Layer filenames
            foreach (var xmldoc in MySurfaceDM.CachedLayerFileList)
            {
                // Get Active status
                var Active = Convert.ToBoolean(xmldoc.Root.Attribute("Active").Value);
                // Type needs to be 0 for Main Custom Layer
                var Type = Convert.ToInt16(xmldoc.Root.Attribute("Type").Value);
                bool IsThisonLeftScreen;
                var OnleftSide = true;

                // Files without OnLeftSide or IsonLeftScreen count as left screen.
                if (xmldoc.Root.Attribute("OnLeftSide") != null)
                {
                    OnleftSide =
                        Convert.ToBoolean(xmldoc.Root.Attribute("OnLeftSide").Value);
                    // A missing IsonLeftScreen counts as true. On a single-screen console every
                    // layer is treated as left screen, so it matches only a left-hand surface.
                    IsThisonLeftScreen =
                        Convert.ToBoolean((string)xmldoc.Root.Attribute("IsonLeftScreen") ?? "true");
                    if (MySurfaceDM.ConsolehasTWOScreens == false)
                    {
                        IsThisonLeftScreen = true;
                    }
                }
                else
                {
                    // for older files align screen with bay
                    IsThisonLeftScreen = true;
                }

                // Note that all XmlDocuments are kept in the MySurfaceDM.CachedLayerFileList
                if ((Active) && (Type == 0) && (MySurfaceDM.IsThistheLefthandSurface == IsThisonLeftScreen))
                {
                    // The same name goes to ActivateSv, CurrentMainCustomLayer and the return
                    // value. CustomActiveatStart records that a layer was found at startup, and
                    // ActivateLayerFunction clears it again.
                    ActivateSv.Data = xmldoc.Root.Attribute("Name").Value;
                    CurrentMainCustomLayer = xmldoc.Root.Attribute("Name").Value;
                    LayerName = xmldoc.Root.Attribute("Name").Value;
                    CustomActiveatStart = true;
                }
            }
            CustomStarted = true;
            return LayerName;
        }

        #region Assignmemt Creation Code
        /// <summary>
        /// Builds the named layer under CustomLayerAssignmentMutex while queue updates are held
        /// off. When audio is not running it only installs the dummy fader set and returns, before
        /// the mutex or QueueAccess are touched. If no layer is rendered for any reason, the
        /// finally block activates the dummy mapping set on a background task.
        /// </summary>
        private void ActivateLayerFunction(string layername)
        {
            if (MySurfaceDM.AudioRunningFlag == false)
            {
                createAssignmentDummyFaderSet();
                return;
            }

            bool RenderRequired = false;

            // The mutex is taken outside the try block, so a timeout throws before QueueAccess is
            // changed and before the finally block could release a mutex this thread does not own.
            if (CustomLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(10)) == false)
            {
                throw new TimeoutException("CustomLayerAssignmentMutex Mutex timed out.");
            }
            try
            {

                // These early returns run inside the try block, so the mutex is still released,
                // QueueAccess is restored and the dummy mapping set is activated.
                // CustomActiveatStart is left unchanged.
                if ((VCA_PopoutActive) || (VcaLayerActive))
                    return;

                if ((BUS_PopoutActive) || (MySurfaceDM.BusBarMultiInfo.ShowBusPans))
                    return;
                if ((MySurfaceDM.FxExtendedWnd.IsShown) || (MySurfaceDM.SingleFXUnit.IsShown))
                    return;
                //Shut down queue access so all updates are given to this function
                QueueAccess = false;

                var MyLayerName = layername;

                // "StartUp" is treated as a request for the stored active layer only before
                // startup has finished. After that it is looked up as an ordinary layer name.
                if ((CustomStarted == false) && (layername == "StartUp"))
                {
                    MyLayerName = ActivateStartUpCustomLayer();
                }
                var Mapper = MySurfaceDM.I_O_MappingObj;
                // The name logged is the requested one, not the one resolved from startup.
                Debug.WriteLine("Activate Layer : {0}", layername);

                //See if there was a chanel to start with & all LayerFiles exist
                if (MyLayerName != " ")
                {

                    // Go through wiht Current Name
                    LorroFen.LayerLibItem.Libitem libitem;

                    // Only the first type-0 document whose name matches is used, because both
                    // outcomes below break out of the loop.
                    foreach (var xmldoc in MySurfaceDM.CachedLayerFileList)
                    {
                        // Get first elements
                        var Name = xmldoc.Root.Attribute("Name").Value;
                        // Type needs to be 0 for Main Custom Layer
                        var Type = Convert.ToInt16(xmldoc.Root.Attribute("Type").Value);
                        // Documents without OnLeftSide count as left screen, as in
                        // ActivateStartUpCustomLayer.
                        var IsThisonLeftScreen = true;
                        bool OnLeftSide = true;
                        if (xmldoc.Root.Attribute("OnLeftSide") != null)
                        {
                            OnLeftSide = Convert.ToBoolean(xmldoc.Root.Attribute("OnLeftSide").Value);
                            IsThisonLeftScreen =
                                Convert.ToBoolean((string)xmldoc.Root.Attribute("IsonLeftScreen") ?? "true");
                            if (MySurfaceDM.ConsolehasTWOScreens == false)
                            {
                                IsThisonLeftScreen = true;
                            }
                        }

                        // If custom layer & matches name & side
                        if ((Type == 0) && (MyLayerName == Name))
                        {
                            // A layer meant for the other screen installs the dummy fader set.
                            // RenderRequired stays false, so the dummy mapping set is also
                            // activated in the finally block.
                            if (MySurfaceDM.IsThistheLefthandSurface != IsThisonLeftScreen)
                            {
                                createAssignmentDummyFaderSet();
                                break;
                            }

                            // The old layer's assignments are deactivated only if hardware entries
                            // already exist, which avoids a call when nothing is assigned.
                            CurrentCustomLayer.Clear();
                            if (CustomHardwareList.Count > 0)
                            {
                                DeactiveateAllAssignments();
                            }

                            CurrentMainCustomLayer = MyLayerName;

                            // StripIndex is both each new strip's position and, after the loop,
                            // the number of strips passed to MoveForCustomStrips.
                            var StripIndex = 0;

                            foreach (var node in xmldoc.Root.Elements())
                            {
                                // The first BLANK element ends the layer, and any elements after
                                // it are ignored. The numeric Type is cast directly into both
                                // enums, so their values must line up.
                                var CusmtomType = (CustomHardware.LayerType) (Convert.ToInt16(node.Attribute("Type").Value));
                                if (CusmtomType == CustomHardware.LayerType.BLANK)
                                    break;

                                libitem = new LorroFen.LayerLibItem.Libitem();
                                libitem.Type = (LorroFen.LayerLibItem.Libitem.Types)CusmtomType;
                                var Alias = node.Attribute("Name").Value;

                                libitem.Name = Alias;

                                int Number = Convert.ToInt16(node.Attribute("Number").Value);
                                libitem.Number = Number;
                                int RealNumber = Number;
                                // Input numbers above MaxInputChannels fall back to 0 before they
                                // are mapped. Row StripIndex of PreviousMode records a monitor
                                // mode for mono and mono-sub channels only, and always records the
                                // mapped index, which is cast to byte.
                                if (CusmtomType == CustomHardware.LayerType.INPUT)
                                {
                                    // make sure it's a valid channel
                                    if (Number > MaxInputChannels)
                                    {
                                        Number = 0;
                                        libitem.Number = 0;
                                    }

                                    RealNumber = Mapper.getMappedInputIndex((ushort) Number);
                                    if (Mapper.getMappedInputChannelFlag((ushort) RealNumber) ==
                                        ChannelModeTypeFlags.Channel_Mono)
                                    {
                                        PreviousMode[StripIndex, 0] = (byte)ChannelModeTypeFlags.MonoMonitor;
                                    }
                                    else if (Mapper.getMappedInputChannelFlag((ushort) RealNumber) ==
                                             ChannelModeTypeFlags.MonoSub)
                                    {
                                        PreviousMode[StripIndex, 0] = (byte)ChannelModeTypeFlags.MonoSubMonitor;
                                    }

                                    PreviousMode[StripIndex, 1] = (byte) RealNumber;
                                }
                                else if (CusmtomType == CustomHardware.LayerType.OUTPUT)
                                {
                                    // make sure it's a valid channel
                                    if (Number > MaxOutputChannels)
                                    {
                                        Number = 0;
                                        libitem.Number = 0;
                                    }

                                    // Output numbers are shifted past the mix channels. For
                                    // example, with MaxMixChannels at 48, output 3 becomes 51. VCA
                                    // and monitor strips keep their raw number for both fields.
                                    libitem.Number = libitem.Number + MaxMixChannels;
                                    RealNumber = RealNumber + MaxMixChannels;
                                }

                                libitem.RealNumber = RealNumber;

                                // Each CustomHardware gets its display name from FindName, and its
                                // StripIndex later drives the control index in
                                // CreateMasterFaderAssigmentSet.
                                var tmpcus = new CustomHardware(FindName(CusmtomType, RealNumber, Alias), CusmtomType,
                                    Alias, RealNumber, StripIndex, MySurfaceDM);


                                // now add the new entry to the two lists
                                CustomHardwareList.Add(tmpcus);
                                CurrentCustomLayer.Add(libitem);

                                StripIndex = StripIndex + 1;
                            }

                            // Setting this flag stops the finally block from activating the dummy
                            // mapping set over the new layer.
                            RenderRequired = true;
                            // The strips are moved into place before their assignments are started
                            // and the controls swapped. The library items and layer name go along
                            // so the surface can show them.
                            MySurfaceDM.MoveForCustomStrips(StripIndex, IsThisonLeftScreen, OnLeftSide,
                                CurrentCustomLayer, Name, true);
                            StartCustomAssignments();
                            SwapControls(35);
                            break;
                        }
                    }
                }
                // CustomActiveatStart is cleared on every path that reaches here, whether or not a
                // layer matched, but not on the early returns.
                CustomActiveatStart = false;
            }
            finally
            {
                // The mutex is released before the dummy set task starts and before queue updates
                // are turned back on.
                CustomLayerAssignmentMutex.ReleaseMutex();

                if (RenderRequired == false)
                    Task.Factory.StartNew(() =>
                        MySurfaceDM.Mapping_Dummy_Assignment_Set.ActivateSet());

                //Turn the Queue access back on
                QueueAccess = true;
            }
        }

        #endregion

        /// <summary>
        ///     Activate the current custom layer.
        /// </summary>
        public void ActivateCurrentLayer(bool isStart = false)
        {
            // On a normal call, the previous main layer is restored as the requested layer. When
            // isStart is true, ActivateSv.Data keeps its current value, such as the name set by
            // ActivateStartUpCustomLayer, and the same LayerProcessor handler registered for id 38
            // runs.
            if (isStart == false)
                ActivateSv.Data = PreviousMainCustomLayer;
            LayerProcessor((ushort) LayerCtlSvIds.LayerCtrlSetCustomActiveSV);
        }
    }
}
