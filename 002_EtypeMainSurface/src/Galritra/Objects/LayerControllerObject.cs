/*
 * Builds and swaps the hardware assignment sets that tie a surface's per-strip faders, on and solo
 * switches and OLED displays to audio channels when a user-defined master custom layer is shown.
 * ActivateLayerFunction runs under CustomLayerAssignmentMutex and reads the cached layer XML
 * files. It turns each strip element of the chosen layer into a CustomHardware entry and a
 * Libitem, then hands the strip count to MoveForCustomStrips and StartCustomAssignments.
 * CreateMasterFaderAssigmentSet turns one CustomHardware entry into its AssignmentSet, chosen by
 * layer type. The first activation runs ActivateStartUpCustomLayer once to find the layer marked
 * active for this surface, and CustomStarted records that this has happened. AddCustomsSvs,
 * AddCustomFunctions and AddCustomAssignments register the three layer-control state variables,
 * their handlers and the incoming connections that feed them.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Xml.Linq;
using SharedUserControls.Osc;
using Galritra;
using Galritra.Messages;
using Galritra.Objects.StateVariablesBaseClasses;
using Galritra.Properties;
using Galritra.Objects.StateVariablesIds;
using System.Windows;
using System.Windows.Media;
using LorroFen;
using LorroFen.ProcessingDataObjects;
using MelriRa;
using EcoIndependentWindows;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        #region Public Properties and fields
        /// <summary>
        /// One of the flags that makes ActivateLayerFunction return without changing the layer
        /// while it is true.
        /// </summary>
        public bool BUS_PopoutActive { get; set; }
        
        #endregion

        /// <summary>
        /// This function will add an assigment set for a custom hardware assignment
        /// </summary>
        /// <param name="CustomSet"></param>
        private void CreateMasterFaderAssigmentSet(CustomHardware CustomSet)
        {
            // Builds a fresh set for one strip, names it after the strip index, fills it according
            // to CustomSet.Type, and then replaces whatever set the CustomHardware held before.
            AssignmentSet HardwareSet = new AssignmentSet("Custom Assignments " + CustomSet.StripIndex.ToString(), MySurfaceDM);

            int StripIndex = CustomSet.StripIndex;
            // When the custom strips sit on the right-hand side, the strip index is shifted past
            // the multi-channel slots that are not offset. For example, if
            // NumberOfMultiChannelSlots were 24 and ScreenOffsett 8, strip 3 would use control
            // arrays at index 19.
            if (!MySurfaceDM.CustomScreenSideIsLeft)
            {
                StripIndex += (NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett);
            }

            // Only the VCA branch reads this value, as a one-based index into the VCA colour
            // tables.
            int AssignmentNumber = CustomSet.AssignmentNumber;

            // Each branch reads fixed positions of CustomSet.ConnectionIds, so the list must be
            // long enough for that type. INPUT reads indices 0 to 13, OUTPUT reads 0 to 12, VCA
            // reads 0, 1 and 4 to 11, and BLANK reads 0 to 2.
            switch (CustomSet.Type)
            {
                case CustomHardware.LayerType.INPUT:
                    {
                        // The input fader is the only fader registered with UpdateNoFeedback;
                        // every other fader in this method uses Nothing. Indices 1 to 5 go to the
                        // on switch and 6 to 10 go to the solo switch, each with its own value
                        // pair.
                        HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)1, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.UpdateNoFeedback);
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[2], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[3], (ushort)7, (ushort)7, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[4], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[5], (ushort)6, (ushort)6, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on

                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[6], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[7], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[8], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[9], (ushort)0, (ushort)0, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[10], (ushort)1, (ushort)1, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo

                        // The OLED entries read ConnectionIds[12] before ConnectionIds[11], so
                        // index 12 carries the value pair 6 and index 11 carries the pair 2.
                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[12], (ushort)6, (ushort)6, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled

                        // Index 13 is bound to this controller itself rather than to a strip
                        // control, and both of its values are offset by the strip index. For
                        // example, strip 2 gives 187.
                        HardwareSet.AddAssignment(this.Name, CustomSet.AudioChannelName, CustomSet.ConnectionIds[13], (ushort)(185 + (ushort)StripIndex), (ushort)(185 + (ushort)StripIndex), Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                    }
                    break;
                case CustomHardware.LayerType.OUTPUT:
                    {
                        // Matches the input layout except that it has no index 13 entry. Its two
                        // OLED entries also name Globals.STR_AudioDeviceName instead of the
                        // strip's audio channel and use the value pair 10 where input uses 6.
                        HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)1, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[2], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[3], (ushort)7, (ushort)7, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[4], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[5], (ushort)6, (ushort)6, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on

                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[6], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[7], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[8], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[9], (ushort)0, (ushort)0, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[10], (ushort)1, (ushort)1, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo

                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[12], (ushort)10, (ushort)10, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                    }
                    break;
                case CustomHardware.LayerType.VCA:
                    {
                        // A VCA strip binds the on switch only through indices 1, 4 and 5 and has
                        // a single OLED entry at index 11, so ConnectionIds[2], [3] and [12] are
                        // not read here.
                        HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)1, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[4], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[5], (ushort)6, (ushort)6, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on

                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[6], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[7], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[8], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[9], (ushort)0, (ushort)0, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[10], (ushort)1, (ushort)1, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                        // A UserOption_VCAColour of 1 selects the coloured palettes, and any other
                        // value selects the no-colour palettes. The AssignmentNumber is one-based,
                        // so VCA 1 reads element 0 of each table, and an AssignmentNumber of 0
                        // would index -1.
                        if (MySurfaceDM.UserOption_VCAColour == 1)
                        {
                            OledArray[StripIndex].updateVCATextColours((ushort)6, 3, VCAColour[AssignmentNumber - 1], VCATextColour[AssignmentNumber - 1], Brushes.Black);
                        }
                        else
                        {
                            OledArray[StripIndex].updateVCATextColours((ushort)6, 3, VCANoColour[AssignmentNumber - 1], VCATextNoColour[AssignmentNumber - 1], Brushes.Black);
                        }
                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                    }
                    break;
                case CustomHardware.LayerType.MONITOR:
                    {
                        // Monitor strips are split by their assignment name. The four names listed
                        // here get a short layout, and every other name falls to the default
                        // branch.
                        switch (CustomSet.AssignmentName)
                        {
                            case "LCR":
                            case "Wedge":
                            case "Phones":
                            case "Monitor LR":
                                // This short layout uses ConnectionIds 0 to 3, 11 and 12. The on
                                // switch has two entries and the solo switch has one, at index 3.
                                HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)1, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                                HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                                HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[2], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on

                                HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[3], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo


                                HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[12], (ushort)10, (ushort)10, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                break;
                            default:
                                {
                                    HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)1, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                                    HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                                    HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[2], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                                    HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[3], (ushort)7, (ushort)7, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                                    HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[4], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on
                                    HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[5], (ushort)6, (ushort)6, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//ch on

                                    // Only strips whose AssignmentNumber is below MaxMixChannels
                                    // get the full five-entry solo binding. Strips at or above
                                    // that number get the single solo entry in the else branch.
                                    if (CustomSet.AssignmentNumber < MaxMixChannels)
                                    {
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[6], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[7], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[8], (ushort)4, (ushort)4, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[9], (ushort)0, (ushort)0, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[10], (ushort)1, (ushort)1, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo

                                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[12], (ushort)10, (ushort)10, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                    }
                                    else
                                    {
                                        // This single solo entry reads ConnectionIds[6] with the
                                        // value pair 5, which the full binding above gives to
                                        // index 7.
                                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[6], (ushort)5, (ushort)5, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//solo


                                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[12], (ushort)10, (ushort)10, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                        HardwareSet.AddAssignment(InputLayerOledNames[StripIndex], Globals.STR_AudioDeviceName, CustomSet.ConnectionIds[11], (ushort)2, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);//Oled
                                    }
                                }
                                break;
                        }
                    }
                    break;
                case CustomHardware.LayerType.BLANK:
                    {
                        // Both switch LEDs are set to OFF for their off and on states, so a blank
                        // strip shows no lit switches whatever the set later binds.
                        OnSwitchArray[StripIndex].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);
                        SoloSwitchArray[StripIndex].SetOffOnColours(SwitchDrv.SwitchColours.OFF, SwitchDrv.SwitchColours.OFF);

                        // The blank fader gets 65535 where every other type gives 1. The on and
                        // solo entries reuse the value pair 0 and 2 from ConnectionIds[1] and [2].
                        HardwareSet.AddAssignment(LayerFaderNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[0], (ushort)65535, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                        HardwareSet.AddAssignment(LayerOnSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[1], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                        HardwareSet.AddAssignment(LayerSoloSwNames[StripIndex], CustomSet.AudioChannelName, CustomSet.ConnectionIds[2], (ushort)0, (ushort)2, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
                        // The OLED is blanked directly here, not through the set, by writing a
                        // single space as its text before it is told to render when idle.
                        OledArray[StripIndex].updateTextColours((ushort)6, (byte)11);
                        OledArray[StripIndex].updateTextData((ushort)2, " ");
                        OledArray[StripIndex].updateRenderwhenIdle((ushort)6);


                    }
                    break;

            }


            // Status assignments are appended after the type-specific ones. A type with no case in
            // the switch leaves the set holding only these.
            AddAssignment_Status_to_Set(ref HardwareSet, false);

            // The previous set is deactivated and cleared before the reference is overwritten. The
            // new set is only stored here; this method never calls ActivateSet on it.
            if (CustomSet.CustomSet != null)
            {
                CustomSet.CustomSet.DeActivateSet();
                CustomSet.CustomSet.ClearSet();

            }
            CustomSet.CustomSet = HardwareSet;
        }

        /// <summary>
        /// Links each layer-control state-variable id to the object that holds its data. The
        /// DoActiveMode id is given DeActivateSv, and the TextReturnSV id is given ActivateSv.
        /// </summary>
        private void AddCustomsSvs()
        {
            SvMap.Add(StateVariablesIds.StateVariableIDs.LayerCtlSvIds.DoActiveMode, DeActivateSv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.LayerCtlSvIds.TextReturnSV, ActivateSv);
            SvMap.Add(StateVariablesIds.StateVariableIDs.LayerCtlSvIds.UpdateLayer, UpdateLayerSv);
        }


        /// <summary>
        /// Both DoActiveMode and TextReturnSV are handled by LayerProcessor, while UpdateLayer has
        /// its own handler. This pairing is why ActivateCurrentLayer can drive LayerProcessor with
        /// the TextReturnSV id.
        /// </summary>
        private void AddCustomFunctions()
        {
            SvFunctionMap.Add((ushort)StateVariableIDs.LayerCtlSvIds.DoActiveMode, LayerProcessor);
            SvFunctionMap.Add((ushort)StateVariableIDs.LayerCtlSvIds.TextReturnSV, LayerProcessor);
            SvFunctionMap.Add((ushort)StateVariableIDs.LayerCtlSvIds.UpdateLayer, CustomLayerUpdateFunction);

        }

        /// <summary>
        /// Binds three incoming AudioRack connections to this controller, each mapping to the
        /// matching layer-control id for both of its values. The set is activated at once and is
        /// not kept in any field.
        /// </summary>
        private void AddCustomAssignments()
        {
            AssignmentSet DeActivatSet = new AssignmentSet("Custom Assignments", MySurfaceDM);

            DeActivatSet.AddAssignment(this.Name, "AudioRack", (ushort)78, (ushort)StateVariableIDs.LayerCtlSvIds.DoActiveMode, (ushort)StateVariableIDs.LayerCtlSvIds.DoActiveMode, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
            DeActivatSet.AddAssignment(this.Name, "AudioRack", (ushort)81, (ushort)StateVariableIDs.LayerCtlSvIds.TextReturnSV, (ushort)StateVariableIDs.LayerCtlSvIds.TextReturnSV, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);
            DeActivatSet.AddAssignment(this.Name, "AudioRack", (ushort)79, (ushort)StateVariableIDs.LayerCtlSvIds.UpdateLayer, (ushort)StateVariableIDs.LayerCtlSvIds.UpdateLayer, Message.eConnectionControlCodes.in_flt, Message.eEventMode.Nothing);

            DeActivatSet.ActivateSet();
        }

        public void DeActivateCurrentLayer(bool redraw = false)
        {
            // The current layer name is copied into DeActivateSv before DeActivateLayerFunction is
            // called with that same name, so the state variable and the call agree on which layer
            // is being removed.
            DeActivateSv.Data = CurrentMainCustomLayer;
            DeActivateLayerFunction(CurrentMainCustomLayer, redraw);
        }

        /// <summary>
        /// ActivateStartUpCustomLayer
        /// </summary>
        private string ActivateStartUpCustomLayer()
        {
            string retval = string.Empty;
            // A single space is the value meaning that no layer was found. ActivateLayerFunction
            // compares the result against exactly this string.
            string activatedLayer = " ";
            // Both lists are emptied before scanning, so a start with no matching file leaves no
            // custom strips behind.
            CurrentCustomLayer.Clear();
            CustomHardwareList.Clear();

            // If the layer folder is missing, no file is read, and the method still marks start-up
            // as done and returns the single space.
            if (Directory.Exists(LayerFolderPath))
            {
                UpdateCurrentLayerCache();

                #region Load Current Customlayer
                foreach (var item in MySurfaceDM.CachedLayerFileList)
                {

                    // Each cached file must have Active, Type and Name root attributes. A missing
                    // one makes .Value throw, and a value that Convert.ToBoolean or ToInt16 cannot
                    // parse throws a FormatException.
                    bool Active = Convert.ToBoolean(item.Root.Attribute("Active").Value);
                    bool OnLeftSide = true; bool isOn = true;
                    // Files without IsonLeftScreen count as being on this side, as does every
                    // layer on a console with one screen.
                    if (item.Root.Attribute("OnLeftSide") != null)
                    {
                        OnLeftSide = Convert.ToBoolean(item.Root.Attribute("OnLeftSide").Value);
                        // IsonLeftScreen is read only inside this block, so a file without
                        // OnLeftSide also keeps isOn true. A console with one screen overrides
                        // isOn to true even when the file says false.
                        isOn = Convert.ToBoolean((string)item.Root.Attribute("IsonLeftScreen") ?? "true");
                        if (!MySurfaceDM.ConsolehasTWOScreens) isOn = true;

                    }



                    // Inactive files are skipped entirely, and among active files only
                    // MASTER_LAYER entries are acted on.
                    if (Active)
                    {
                        LayerLibItem.LayerType layerType = (LayerLibItem.LayerType)Convert.ToInt16(item.Root.Attribute("Type").Value);

                        switch (layerType)
                        {
                            case LayerLibItem.LayerType.MASTER_LAYER:
                                {
                                    // A layer is taken only when its screen flag matches this
                                    // surface. For example, a file marked IsonLeftScreen false on
                                    // a two-screen console is picked only by the right-hand
                                    // surface. When several files match, the last one in the cache
                                    // wins.
                                    if (MySurfaceDM.IsThistheLefthandSurface == isOn)
                                    {
                                        ActivateSv.Data = item.Root.Attribute("Name").Value;
                                        CurrentMainCustomLayer = item.Root.Attribute("Name").Value;
                                        activatedLayer =item.Root.Attribute("Name").Value;
                                        // This records that a layer was chosen during start-up.
                                        // ActivateLayerFunction resets it to false once its pass
                                        // completes.
                                        CustomActiveatStart = true;
                                    }
                                        
                                }
                                break;

                        }

                    }

                }

                #endregion
            }

            // Set even when nothing was found, so ActivateLayerFunction calls this start-up scan
            // only on its first run.
            CustomStarted = true;
            return activatedLayer;
        }

        /// <summary>
        /// Rebuilds the custom strips for the named master layer, or for the start-up layer on the
        /// first call. When audio is not running or no layer is applied, it falls back to the dummy
        /// fader set.
        /// </summary>
        private void ActivateLayerFunction(string layername)
        {
            bool audioRunning = MySurfaceDM.AudioRunningFlag;
            
            if (audioRunning)
            {
                bool runDummyAssignemnt = false;


                // The wait is capped at ten seconds. A timeout throws before the try block, so the
                // finally block does not run and QueueAccess and the dummy fader set are left
                // untouched.
                bool gotMutex = CustomLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(10));
                if (!gotMutex)
                {
                    throw new TimeoutException("CustomLayerAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // While any VCA or bus popout, the VCA layer, bus pans or an FX window is
                    // showing, the method returns at once. The finally block still releases the
                    // mutex and, because runDummyAssignemnt is false, queues the dummy fader set.
                    if (VCA_PopoutActive || VcaLayerActive || BUS_PopoutActive || MySurfaceDM.BusBarMultiInfo.ShowBusPans || MySurfaceDM.FxExtendedWnd.IsShown || MySurfaceDM.SingleFXUnit.IsShown )
                    {
                        return;
                    }

                    // Cleared for the whole rebuild and set back to true in the finally block on
                    // every path that got the mutex.
                    QueueAccess = false;
                    var layername1 = layername;
                    // On the first call the requested name is replaced by whatever layer the
                    // start-up scan found, which may be the single space.
                    if (!CustomStarted)
                    {
                        layername1=ActivateStartUpCustomLayer();
                    }

                    InputOutputMappingObj IOMaps = MySurfaceDM.I_O_MappingObj;
                    // The message prints the requested name, which can differ from layername1
                    // after the start-up scan.
                    Console.WriteLine("Activate Layer : {0}", layername);
                    string Layertext = string.Empty;
                    // The single space means no layer is wanted, so nothing is rebuilt and the
                    // finally block queues the dummy fader set.
                    if (layername1 != " ")
                    {
                        #region Load Custom Layer
                        foreach (var item in MySurfaceDM.CachedLayerFileList)
                        {
                            string name = item.Root.Attribute("Name").Value;

                          
                            LayerLibItem.LayerType layerType = (LayerLibItem.LayerType)Convert.ToInt16(item.Root.Attribute("Type").Value);
                            bool OnLeftSide = true; bool isOn = true;
                            // Uses the same side rules as the start-up scan, so a file is accepted
                            // or refused on the same terms in both places.
                            if (item.Root.Attribute("OnLeftSide") != null)
                            {
                                OnLeftSide = Convert.ToBoolean(item.Root.Attribute("OnLeftSide").Value);
                                isOn = Convert.ToBoolean((string)item.Root.Attribute("IsonLeftScreen") ?? "true");
                                if (!MySurfaceDM.ConsolehasTWOScreens) isOn = true;
                            }
                            if (layerType == LayerLibItem.LayerType.MASTER_LAYER)
                            {
                                if (layername1 == name)
                                {
                                    // A layer meant for the other surface is not applied. The
                                    // dummy set is built inline here, and since runDummyAssignemnt
                                    // is still false, the finally block also queues it again on a
                                    // task.
                                    if (MySurfaceDM.IsThistheLefthandSurface != isOn)
                                    {
                                        createAssignmentDummyFaderSet();
                                        return;
                                    }

                                    // The previous strip list is dropped. Existing hardware
                                    // assignments are deactivated only when there was earlier
                                    // custom hardware to undo.
                                    CurrentCustomLayer.Clear();
                                    if (CustomHardwareList.Count > 0)
                                    {
                                        DeactiveateAllAssignments();
                                    }


                                    CurrentMainCustomLayer = layername1;

                                    // Counts the strips built so far. It also serves as the row in
                                    // PreviousMode and the strip index given to each
                                    // CustomHardware.
                                    int Stripcount = 0;
                                    foreach (XElement layer in item.Root.Elements())
                                    {
                                        CustomHardware.LayerType ltype = (CustomHardware.LayerType)Convert.ToInt16(layer.Attribute("Type").Value);

                                        // The first BLANK strip ends the layer, so any strip
                                        // elements after it in the file are ignored.
                                        if (ltype == CustomHardware.LayerType.BLANK)
                                        {
                                            break;
                                        }

                                        LayerLibItem.Libitem parameter = new LayerLibItem.Libitem();

                                        parameter.Type = ltype;
                                        string lname = layer.Attribute("Name").Value;
                                        parameter.Name = lname;
                                        int Number1 = Convert.ToInt16(layer.Attribute("Number").Value);
                                        parameter.Number = Number1;
                                        int RealNumber = Number1;

                                        // An input number above MaxInputChannels is reset to 0 and
                                        // then mapped to its real channel through the I/O map. For
                                        // example, if the map sent input 5 to channel 12,
                                        // RealNumber would be 12 while parameter.Number stays 5.
                                        if (ltype == CustomHardware.LayerType.INPUT)//Input Map To Real Number
                                        {
                                            if (Number1 > MaxInputChannels)
                                            {
                                                Number1 = 0;
                                                parameter.Number = 0;
                                            }
                                            RealNumber = IOMaps.getMappedInputIndex((ushort)Number1);

                                            // Only forced multi-channel and forced mono inputs
                                            // write a mode into column 0. Any other flag leaves
                                            // that row's column 0 as it was, while column 1 always
                                            // receives the mapped channel.
                                            if (IOMaps.getMappedInputChannelFlag((ushort)RealNumber) == ChannelModeTypeFlags.ForceMultiChannel)
                                            {
                                                PreviousMode[Stripcount, 0] = (Byte)ChannelModeTypeFlags.ForceMultiChannelIn;
                                            }
                                            else if (IOMaps.getMappedInputChannelFlag((ushort)RealNumber) == ChannelModeTypeFlags.ForceMonoChannel)
                                            {
                                                PreviousMode[Stripcount, 0] = (Byte)ChannelModeTypeFlags.ForceMonoChannelIn;
                                            }
                                            PreviousMode[Stripcount, 1] = (Byte)RealNumber;

                                        }
                                        else if (ltype == CustomHardware.LayerType.OUTPUT)
                                        {
                                            // Output numbers are reset to 0 when above
                                            // MaxOutputChannels and then offset past the mix
                                            // channels. For example, if MaxMixChannels were 16,
                                            // output 3 would become 19 in both Number and
                                            // RealNumber. VCA and MONITOR strips keep their file
                                            // number unchanged.
                                            if (Number1 > MaxOutputChannels)
                                            {
                                                Number1 = 0;
                                                parameter.Number = 0;
                                            }
                                            parameter.Number = parameter.Number + MaxMixChannels;
                                            RealNumber = RealNumber + MaxMixChannels;
                                        }

                                        parameter.RealNumber = RealNumber;

                                        // Each strip's hardware is named through FindName from its
                                        // type, real number and file name, and the CustomHardware
                                        // list order matches CurrentCustomLayer.
                                        CustomHardware newlayer = new CustomHardware(FindName(ltype, RealNumber, lname), ltype, lname, RealNumber, Stripcount, MySurfaceDM);
                                        CustomHardwareList.Add(newlayer);
                                        CurrentCustomLayer.Add(parameter);
                                        Stripcount += 1;
                                    }

                                    // Marks that a layer was applied, so the finally block does
                                    // not start the dummy fader set.
                                    runDummyAssignemnt = true;

                                    // The final strip count and side flags are passed along, so
                                    // the surface can make room for exactly the strips built
                                    // above.
                                    MySurfaceDM.MoveForCustomStrips(Stripcount, isOn, OnLeftSide, CurrentCustomLayer,name,true);

                                  


                                    StartCustomAssignments();

                                    // The break stops the file scan, so only the first cached file
                                    // whose name matches is applied.
                                    SwapControls(35);
                                    break;
                                }
                            }
                        }

                        #endregion
                    }

                    // Runs only when the pass ends without an early return, which clears the
                    // start-up flag set by the start-up scan.
                    CustomActiveatStart = false;


                }
                finally
                {
                    CustomLayerAssignmentMutex.ReleaseMutex();
                    // The dummy set is started on a separate task after the mutex is released, so
                    // this method does not wait for it.
                    if (!runDummyAssignemnt) System.Threading.Tasks.Task.Factory.StartNew(() => createAssignmentDummyFaderSet());
                    QueueAccess = true;
                }
            }
            else
            {
                // With audio stopped, no mutex is taken and no layer files are read; only the
                // dummy fader set is built.
                createAssignmentDummyFaderSet();
            }
        }

        public void ActivateCurrentLayer(bool isStart=false)
        {
            // On a normal call the previous layer name is loaded into ActivateSv first. With
            // isStart true, ActivateSv keeps what it already holds, such as the name set by the
            // start-up scan.
            if(!isStart) ActivateSv.Data = PreviousMainCustomLayer;
            // Goes through the same handler that AddCustomFunctions maps to the TextReturnSV id,
            // so activation follows the same path as an incoming TextReturnSV update.
            LayerProcessor((ushort)StateVariableIDs.LayerCtlSvIds.TextReturnSV);
        }
    }
}
