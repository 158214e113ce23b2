/*
 * Builds, tears down and reacts to the custom strip layer on this surface, in which each entry in
 * CustomHardwareList becomes one strip of a given type. Layer definitions come from XML files in
 * the layer folder; they are read into MySurfaceDM.CachedLayerFileList and looked up by their root
 * Name attribute when a layer is deactivated. StartCustomAssignments walks the hardware list in
 * order and fills six shared AssignmentSet fields plus one master set per entry, using each
 * entry's list position as its strip offset, then activates them all at the end. Teardown
 * deactivates and clears the same sets and empties both CurrentCustomLayer and CustomHardwareList.
 * Set construction is serialised by named mutexes, and strip selections are routed to whichever
 * editing windows are open or to the VCA popout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;

using Galritra;
using Galritra.Messages;
using GalritraData.Client.Applications.AudioEngineConfiguration;
using LorroFen;
using LorroFen.ControlViews;
using LorroFen.ProcessingBlocks;
using LorroFen.Utility;
using Etype_MainSurface;
using static LorroFen.LayerLibItem;
using static Etype_MainSurface.MainSurfaceDm;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Tears down the custom layer named by layername, holding CustomLayerAssignmentMutex for
        /// the whole body. Only a cached definition whose Name matches and whose Type is MULTI is
        /// torn down; a matching non-MULTI definition only records its type. With Redraw false, the
        /// saved screen offset is kept and false is passed on to MoveForCustomStrips.
        /// </summary>
        private void DeActivateLayerFunction(string layername, bool Redraw = true)
        {
            // The wait sits outside the try, so a timeout throws before anything changes: the
            // finally block does not run, ReleaseMutex is not called on a mutex that is not held,
            // and QueueAccess keeps its previous value.
            if (!CustomLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(10)))
            {
                throw new TimeoutException("CustomLayerAssignmentMutex Mutex timed out.");
            }
            try
            {

                // QueueAccess stays false during teardown and is set back to true in the finally
                // block on every exit that gets past the wait, including the early returns below.
                this.QueueAccess = false;
                // If no custom layer has been started there is nothing to tear down, so the dummy
                // fader set is built and the method returns without touching
                // PreviousMainCustomLayer or CurrentMainCustomLayer.
                if (!CustomStarted)
                {
                    createAssignmentDummyFaderSet();
                    return;
                }

                string checkforname = layername;
                string HardwareDefinition = System.String.Empty;
                LayerType TypeToUse = LayerType.NONE;

                // An empty name cannot match any definition, so it is handled like the not-started
                // case.
                if (checkforname == "")
                {
                    createAssignmentDummyFaderSet();
                    return;
                }

                // Definitions are checked in cache order. The loop breaks only after a MULTI match
                // is torn down, so a matching non-MULTI definition leaves the loop running and
                // overwrites TypeToUse with its type.
                foreach (XDocument defdoc in MySurfaceDM.CachedLayerFileList)
                {
                    // Every cached root must carry a Name attribute. If one is missing, .Value
                    // throws; the exception leaves the method, and the finally block still
                    // releases the mutex.
                    string filename = defdoc.Root.Attribute("Name").Value;

                    if (checkforname == filename)
                    {
                        // Type is stored as a number. A non-numeric value throws FormatException,
                        // which leaves the method the same way.
                        TypeToUse = (LayerType)Convert.ToInt16(defdoc.Root.Attribute("Type").Value);
                        bool IsForthisScreen = true;
                        bool isForLeftWall = true;
                        // Older definitions without OnLeftSide default to the left wall and this
                        // screen, and without IsonLeftScreen to this screen.
                        if (defdoc.Root.Attribute("OnLeftSide") != null)
                        {
                            isForLeftWall = Convert.ToBoolean(defdoc.Root.Attribute("OnLeftSide").Value);
                            // IsonLeftScreen is read only when OnLeftSide is present, and a
                            // missing IsonLeftScreen reads as "true". On a single-screen console
                            // the value is forced to true, so the side test below then depends
                            // only on whether this is the left-hand surface.
                            IsForthisScreen = Convert.ToBoolean((string)defdoc.Root.Attribute("IsonLeftScreen") ?? "true");
                            if (!MySurfaceDM.ConsolehasTWOScreens) IsForthisScreen = true;
                        }

                        if (TypeToUse == LayerType.MULTI)
                        {
                            // A MULTI layer belongs to one screen. If this surface's left-hand
                            // flag differs from the target screen, the layer belongs to the other
                            // surface, so this one only builds dummy faders and returns. Example:
                            // on a two-screen console with OnLeftSide present and
                            // IsonLeftScreen="false", the left-hand surface returns here and the
                            // right-hand surface carries on.
                            if (MySurfaceDM.IsThistheLefthandSurface != IsForthisScreen)
                            {
                                createAssignmentDummyFaderSet();
                                return;
                            }

                            // Each entry's own set is deactivated before it is cleared and is then
                            // set to null. A later activation loop over the list therefore finds
                            // nothing to reactivate for it.
                            foreach (var cHard in CustomHardwareList)
                            { 
                                if (cHard.CustomSet != null)
                                {
                                    cHard.CustomSet.DeActivateSet();
                                    cHard.CustomSet.ClearSet();
                                    cHard.CustomSet = null;
                                }
                            }
                            // The shared sets are deactivated and cleared in the same order that
                            // StartCustomAssignments uses. Null-conditional calls skip sets that
                            // were never created. The set objects are kept, and the create methods
                            // below reuse them because they allocate only when the field is null.
                            InputEqDynAss?.DeActivateSet();
                            InputEqDynAss?.ClearSet();
                            InputTopBottomAss?.DeActivateSet();
                            InputTopBottomAss?.ClearSet();
                            InputBusAss?.DeActivateSet();
                            InputBusAss?.ClearSet();
                            OutputEqDynAss?.DeActivateSet();
                            OutputEqDynAss?.ClearSet();
                            OutputTopBottomAss?.DeActivateSet();
                            OutputTopBottomAss?.ClearSet();
                            VCAAss?.DeActivateSet();
                            VCAAss?.ClearSet();
                            // CurrentCustomLayer is emptied before the strip move, so
                            // MoveForCustomStrips receives an empty layer together with a strip
                            // count of zero.
                            CurrentCustomLayer.Clear();
                            // Only a redrawing teardown resets the saved screen offset to zero.
                            // Otherwise the offset is kept.
                            if (Redraw)
                            {
                                MySurfaceDM.SavedScreenOffsett = 0;
                            }

                            MySurfaceDM.MoveForCustomStrips(0, IsForthisScreen, isForLeftWall, CurrentCustomLayer, filename, Redraw);
                            // The hardware list is cleared only after the strip move.
                            CustomHardwareList.Clear();
                            break;
                        }
                    }
                }
                // This runs whenever the try body ends normally, even when no definition matched.
                // CurrentMainCustomLayer is nulled only when the last recorded type is MULTI, so a
                // matching non-MULTI name copies the current layer into PreviousMainCustomLayer
                // but leaves the current one in place.
                PreviousMainCustomLayer = CurrentMainCustomLayer;
                if (TypeToUse == LayerType.MULTI)
                {
                    CurrentMainCustomLayer = null;
                }
            }
            finally
            {
                // The mutex is released before QueueAccess is restored.
                CustomLayerAssignmentMutex.ReleaseMutex();
                this.QueueAccess = true;
            }
        }

        /// <summary>
        /// Performs the same set teardown as the MULTI branch above, but without the mutex, the
        /// screen-side check or the strip move. It also clears CustomassignmentsMade, and it ends
        /// with both CurrentCustomLayer and CustomHardwareList empty.
        /// </summary>
        private void DeactiveateAllAssignments()
        {
            foreach (var cHard in CustomHardwareList)
            {
                if (cHard.CustomSet != null)
                {
                    cHard.CustomSet.DeActivateSet();
                    cHard.CustomSet.ClearSet();
                    cHard.CustomSet = null;
                }
            }

            MySurfaceDM.CustomassignmentsMade = false;

            InputEqDynAss?.DeActivateSet();
            InputEqDynAss?.ClearSet();
            InputTopBottomAss?.DeActivateSet();
            InputTopBottomAss?.ClearSet();
            InputBusAss?.DeActivateSet();
            InputBusAss?.ClearSet();
            OutputEqDynAss?.DeActivateSet();
            OutputEqDynAss?.ClearSet();
            OutputTopBottomAss?.DeActivateSet();
            OutputTopBottomAss?.ClearSet();
            VCAAss?.DeActivateSet();
            VCAAss?.ClearSet();
            CurrentCustomLayer.Clear();
            CustomHardwareList.Clear();
        }

        /// <summary>
        /// Starts custom assignments
        /// </summary>
        public void StartCustomAssignments()
        {
            // The shared sets are emptied first because the create methods below only add to
            // whatever a set already holds. Without this step, a second start would repeat every
            // assignment from the first.
            InputEqDynAss?.DeActivateSet();
            InputEqDynAss?.ClearSet();
            InputTopBottomAss?.DeActivateSet();
            InputTopBottomAss?.ClearSet();
            InputBusAss?.DeActivateSet();
            InputBusAss?.ClearSet();
            OutputEqDynAss?.DeActivateSet();
            OutputEqDynAss?.ClearSet();
            OutputTopBottomAss?.DeActivateSet();
            OutputTopBottomAss?.ClearSet();
            VCAAss?.DeActivateSet();
            VCAAss?.ClearSet();

            // offsett is the entry's position in CustomHardwareList. It advances for every entry,
            // including BLANK entries and monitor masters that add nothing, so it tracks the strip
            // index. Example: a list [INPUT, BLANK, OUTPUT] gives offsets 0, 1 and 2, and the
            // output's assignments are tagged "Custom Output2".
            int offsett = 0;
            foreach (var cHard in CustomHardwareList)
            {
                // Every entry gets its master fader set before the type switch, whatever its type.
                CreateMasterFaderAssigmentSet(cHard);
                switch (cHard.Type)
                {
                    // An input entry adds to three shared sets, all tagged with the same offset.
                    // AssignmentNumber is the surface channel, which each create method maps to a
                    // system input.
                    case CustomHardware.LayerType.INPUT:
                        createAssignmentforCustomEqDyn(cHard.AssignmentNumber, offsett);
                        createAssignmentForCustomInputTopBottomSet(cHard.AssignmentNumber, offsett);
                        createAssignmentforCustomInputBusses(cHard.AssignmentNumber, offsett);
                        break;
                    case CustomHardware.LayerType.MONITOR:
                        switch (cHard.AssignmentName)  //if any of these then we are dealing with surface master and not per channel
                        {
                            case "LCR":
                            case "Phones":
                            case "Monitor LR":
                            case "Wedge":
                                break;
                            default:
                                // Any other monitor name is converted to an output number together
                                // with its AssignmentNumber. That number is then used exactly as
                                // an OUTPUT entry's number would be.
                                int localOutNum = MySurfaceDM.getMonitorNumber(cHard.AssignmentName, cHard.AssignmentNumber);
                                createAssignmentforCustomOutputEqDynamics(localOutNum, offsett);
                                createAssignmentforCustomOutputBusses(localOutNum, offsett);
                                break;
                        }
                        break;
                    case CustomHardware.LayerType.OUTPUT:
                        createAssignmentforCustomOutputEqDynamics(cHard.AssignmentNumber, offsett);
                        createAssignmentforCustomOutputBusses(cHard.AssignmentNumber, offsett);
                        break;
                    case CustomHardware.LayerType.VCA:
                        CreateAssignmentSetforCustomVCAs(cHard.AssignmentNumber - 1, offsett); //VCA buttons work from 1 but real number it 0
                        break;
                    // A BLANK entry adds nothing beyond its master set but still uses up one
                    // offset.
                    case CustomHardware.LayerType.BLANK:
                        break;
                }
                offsett++;
            }

            //now activate everything together

            InputEqDynAss?.ActivateSet();
            InputTopBottomAss?.ActivateSet();
            InputBusAss?.ActivateSet();
            OutputEqDynAss?.ActivateSet();
            OutputTopBottomAss?.ActivateSet();
            VCAAss?.ActivateSet();
            // The shared sets above are activated in every case. The per-entry master sets are
            // built but left inactive while the GEQ layer is active.
            if (!this.GEQLayerActive)
            {
                foreach (var cHard in CustomHardwareList)
                {
                    cHard.CustomSet?.ActivateSet();
                }
            }

            //set bus visuals and width in ST mode
            Dispatcher.Invoke(() =>
            { 
                // These updates run through Dispatcher.Invoke because they touch WPF-bound state.
                // Invoke blocks, so StartCustomAssignments returns only after the refresh has
                // finished.
                MySurfaceDM.UpdateCustomBusAppearance(0, 0, 0, true);
                MySurfaceDM.UpdateAllBUSwidths();
                MySurfaceDM.processAllCustomChannelModes();
            });
        }

        private void CustomLayerUpdateFunction(ushort SvID)
        {
            // The shared cache is rebuilt first so that the multi-channel window's own refresh,
            // which follows, can read the new list.
            UpdateCurrentLayerCache();
            MySurfaceDM.MyMultiChannelWindow.UpdateLayerCache();
        }

        /// <summary>
        /// Reads every file in the layer folder, whatever its extension, into a new local list. The
        /// list is swapped into MySurfaceDM only after every file has been read and parsed, so an
        /// early return or a parse exception leaves the previous cache in place.
        /// </summary>
        private void UpdateCurrentLayerCache()
        {
            List<XDocument> CachedLayerFileList = new List<XDocument>();
            IEnumerable<string> FileNames = Directory.EnumerateFiles(LayerFolderPath);
            foreach (string s in FileNames)
            {
                bool retry = true;
                bool OtherException = false;

                // Repeats, with no delay and no retry limit, until IsFileLocked can open the file
                // exclusively.
                while (retry)
                {
                    retry = IsFileLocked(s, out OtherException);
                    // Any error other than an IOException abandons the whole reload, and the
                    // existing cache is kept unchanged.
                    if (OtherException) return;
                }

                string xmlstring;
                // The file is read in full and parsed from the string. A malformed document makes
                // XDocument.Parse throw out of this method, leaving the old cache in place.
                using (StreamReader SReader = new StreamReader(File.OpenRead(s)))
                {
                    xmlstring = SReader.ReadToEnd();
                    SReader.Close();
                    SReader.Dispose();
                }
                XDocument LayerXML = XDocument.Parse(xmlstring);
                CachedLayerFileList.Add(LayerXML);
            }

            // Clear empties the old list object itself, so code still holding a reference to it
            // sees no entries rather than the stale ones.
            MySurfaceDM.CachedLayerFileList.Clear();
            MySurfaceDM.CachedLayerFileList = CachedLayerFileList;
        }

        /// <summary>
        /// Tests a file by opening it read-write with FileShare.None, which fails while any other
        /// handle is open. An IOException, such as a sharing violation, returns true. Any other
        /// exception returns false and sets otherexception, which tells the caller to stop
        /// retrying.
        /// </summary>
        public bool IsFileLocked(string filename, out bool otherexception)
        {
            otherexception = false;
            bool Locked = false;
            FileStream fs = null;
            try
            {
                fs = File.Open(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                fs.Dispose();
                fs.Close();
            }
            catch (IOException)
            {
                Locked = true;
            }
            catch (Exception)
            {
                otherexception = true;
            }
            finally
            {
                // fs is non-null only if Open succeeded, and disposing a FileStream a second time
                // has no further effect.
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                }
            }

            return Locked;
        }

        /// <summary>
        /// Adds one input gain assignment, tagged with the strip offset custumnum, to the shared
        /// InputEqDynAss set. It does this only while audio is running and while holding
        /// EqDynamicsControlLayerAssignmentMutex. A timeout or any other exception is caught and
        /// only its stack trace is printed, so StartCustomAssignments carries on with no assignment
        /// for this strip.
        /// </summary>
        public void createAssignmentforCustomEqDyn(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                Console.WriteLine("createAssignmentAndRunInputEqDynamics <<<");
                try
                {
                    // The wait is outside the inner try, so after a timeout ReleaseMutex is not
                    // called; the TimeoutException goes to the outer catch.
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new TimeoutException("createAssignmentAndRunInputEqDynamics Mutex timed out.");
                    }
                    try
                    {
                        // If the parent is not a MainSurfaceDm, the cast throws
                        // InvalidCastException, which the outer catch logs.
                        InputOutputMappingObj inputOutputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;

                        if (InputEqDynAss == null)
                        {
                            Console.WriteLine("Create Input Gain Assignment Layer Assignments for Start Channel {0}", StartingChannelNumber);
                            // One set is shared by every input strip. It is allocated on first use
                            // and appended to on each later call until it is cleared.
                            InputEqDynAss = new AssignmentSet(" Custom IP Gain Layer Assignments", MySurfaceDM);
                        }

                        // A slot flagged SURFACE_RACK gets no assignment. Every other slot uses
                        // the name of the system input it maps to.
                        if (inputOutputMapping.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.SURFACE_RACK)
                        {
                            InputEqDynAss.AddAssignment("Custom Input" + custumnum.ToString(), SystemInputChannelNames[inputOutputMapping.getMappedInputChannel((ushort)StartingChannelNumber)],
                                                                            INPUT_GAIN, 0, 0,
                                                                            Message.eConnectionControlCodes.SET_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                        }

                    }
                    finally
                    {
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.StackTrace);
                }

                Console.WriteLine("createAssignmentAndRunInputEqDynamics >>>");
            }
        }

        /// <summary>
        /// Builds the top and bottom gain assignments for one input strip in InputTopBottomAss,
        /// under TopBottomControlLayerAssignmentMutex. Like the gain method above, it is gated on
        /// audio running, and its errors are caught and logged. If the second add fails, the first
        /// stays in the set.
        /// </summary>
        public void createAssignmentForCustomInputTopBottomSet(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                Console.WriteLine("createAssignmentAndRunInputTopBottomSet <<<");
                try
                {
                    if (!TopBottomControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new TimeoutException("createAssignmentAndRunInputTopBottomSet Mutex timed out.");
                    }
                    try
                    {
                        InputOutputMappingObj inputOutputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;

                        if (InputTopBottomAss == null)
                        {
                            InputTopBottomAss = new AssignmentSet("Custom Top-Bottom IP Gain Layer Assignments", MySurfaceDM);
                        }

                        Message.eConnectionControlCodes Command;

                        // The top controller uses the dual-controller adjust command, while the
                        // extra stereo assignment below uses the plain adjust command.
                        Command = Message.eConnectionControlCodes.ADJUST_DUAL_CONTROLLER_VALUE;

                        if (inputOutputMapping.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.SURFACE_RACK)
                        {
                            InputTopBottomAss.AddAssignment("Custom Input" + custumnum.ToString(), SystemInputChannelNames[inputOutputMapping.getMappedInputChannel((ushort)StartingChannelNumber)],
                                                                            INPUT_GAIN, INPUT_GAIN, INPUT_GAIN,
                                                                            Command, Message.eEventMode.NO_EVENT);
                        }

                        // STEREOPAIR is not SURFACE_RACK, so a stereo slot receives both
                        // assignments. Example: a slot mapped to system input 6 adds INPUT_GAIN on
                        // input 6 and INPUT_GAIN_BOTTOM on input 7.
                        if (inputOutputMapping.getMappedInputChannelFlag((ushort)StartingChannelNumber) == ChannelModeTypeFlags.STEREOPAIR)
                        {
                            int InputChannelNum = inputOutputMapping.getMappedInputChannel((ushort)StartingChannelNumber);
                            InputTopBottomAss.AddAssignment("Custom Input" + custumnum.ToString(), SystemInputChannelNames[InputChannelNum + 1],
                                                                             INPUT_GAIN_BOTTOM, INPUT_GAIN_BOTTOM, INPUT_GAIN_BOTTOM,
                                                                            Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                        }
                    }
                    finally
                    {
                        TopBottomControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.StackTrace);
                }

                Console.WriteLine("createAssignmentAndRunInputBusses >>>");
            }

        }

        /// <summary>
        /// Adds one centre fader assignment per input strip to InputBusAss, sent as a relative
        /// controller value, under CentreBusLayerAssignmentMutex. The output bus method uses the
        /// same mutex. Audio must be running, and errors are logged rather than thrown.
        /// </summary>
        public void createAssignmentforCustomInputBusses(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                try
                {
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new TimeoutException("createAssignmentAndRunInputBusses Mutex timed out.");
                    }
                    try
                    {
                        InputOutputMappingObj inputOutputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;
                        if (InputBusAss == null)
                        {
                            InputBusAss = new AssignmentSet("Custom Bus Layer Assignments", MySurfaceDM);
                        }

                        int LinkData_Length = this.InputChannelCtrlObjBus.ChannelLinkData.GetLength(0);

                        // Surface rack slots are skipped here as well, matching the other input
                        // methods.
                        if (inputOutputMapping.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.SURFACE_RACK)
                        {
                            InputBusAss.AddAssignment("Custom Input Bus" + custumnum.ToString(), SystemInputChannelNames[inputOutputMapping.getMappedInputChannel((ushort)StartingChannelNumber)],
                                                                            INPUT_CENTRE_FADER, 0, 0,
                                                                            Message.eConnectionControlCodes.RELATIVE_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                        }
                    }
                    finally
                    {
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.StackTrace);
                }

                Console.WriteLine("createAssignmentAndRunInputBusses >>>");
            }
        }

        /// <summary>
        /// Builds output EQ and dynamics assignments under the same
        /// EqDynamicsControlLayerAssignmentMutex as the input version, so the two never build at
        /// the same time. Each row of OutputChannelCtrlObj.ChannelLinkData becomes one assignment,
        /// named after the output that StartingChannelNumber maps to.
        /// </summary>
        public void createAssignmentforCustomOutputEqDynamics(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                Console.WriteLine("createAssignmentAndRunOutputEqDynamics <<<");
                try
                {
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new TimeoutException("createAssignmentAndRunOutputEqDynamics Mutex timed out.");
                    }
                    try
                    {
                        OutputOutputMappingObj outputOutputMapping = ((MainSurfaceDm)(this.Parent)).O_O_MappingObj;
                        if (OutputEqDynAss == null)
                        {
                            OutputEqDynAss = new AssignmentSet("Custom OP Gain Layer Assignments", MySurfaceDM);
                        }

                        int LinkData_Length = this.OutputChannelCtrlObj.ChannelLinkData.GetLength(0);

                        // Each row's columns are passed in the order 0, 2, 1. Example: a table of
                        // three rows adds three assignments, all carrying the same output name and
                        // the tag "Custom Output" followed by custumnum.
                        for (int j = 0; j < LinkData_Length; j++)
                        {

                            OutputEqDynAss.AddAssignment("Custom Output" + custumnum.ToString(), this.getScrollOrderOutputChannelNames(outputOutputMapping.getMappedOutputChannel((ushort)StartingChannelNumber)),
                                                                          this.OutputChannelCtrlObj.ChannelLinkData[j, 0],
                                                                           this.OutputChannelCtrlObj.ChannelLinkData[j, 2],
                                                                           this.OutputChannelCtrlObj.ChannelLinkData[j, 1],
                                                                            Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                        }
                    }
                    finally
                    {
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.StackTrace);
                }
            }
        }

        /// <summary>
        /// Fills OutputTopBottomAss with output bus assignments, under
        /// CentreBusLayerAssignmentMutex. For every output channel index and every link row, it
        /// adds controller ids shifted by four per channel. The second and third ids both come from
        /// column 1.
        /// </summary>
        public void createAssignmentforCustomOutputBusses(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                try
                {
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                    {
                        throw new TimeoutException("createAssignmentAndRunOutputBusses Mutex timed out.");
                    }
                    try
                    {
                        OutputOutputMappingObj outputOutputMapping = ((MainSurfaceDm)(this.Parent)).O_O_MappingObj;
                        if (OutputTopBottomAss == null)
                        {
                            OutputTopBottomAss = new AssignmentSet("Custom Bus Layer Assignments", MySurfaceDM);
                        }

                        int LinkData_Length = this.OutputChannelCtrlObjBus.ChannelLinkData.GetLength(0);

                        // This adds MaxOutputChannels times the number of rows assignments per
                        // call. Example: a row (10, 12) at channel 2 gives ids 18, 20 and 20. The
                        // sums are cast to ushort, so any result above 65535 would wrap.
                        for (int channel = 0; (channel < BaseObject.MaxOutputChannels); channel++)
                        {
                            for (int j = 0; j < LinkData_Length; j++)
                            {
                                OutputTopBottomAss.AddAssignment("Custom Output Matrix" + custumnum.ToString(), this.getScrollOrderOutputChannelNames(outputOutputMapping.getMappedOutputChannel((ushort)StartingChannelNumber)),
                                                                                (ushort)(this.OutputChannelCtrlObjBus.ChannelLinkData[j, 0] + channel * 4),
                                                                                (ushort)(this.OutputChannelCtrlObjBus.ChannelLinkData[j, 1] + channel * 4),
                                                                                (ushort)(this.OutputChannelCtrlObjBus.ChannelLinkData[j, 1] + channel * 4),
                                                                                Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                            }
                        }
                    }
                    finally
                    {
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception exception)
                {
                    Console.WriteLine(exception.StackTrace);
                }

                Console.WriteLine("createAssignmentAndRunOutputBusses >>>");

            }
        }

        /// <summary>
        /// Appends to VCAAss one VCA's assignments: rack sends, the VCA master, the master level,
        /// one entry per input channel, and a final rack assignment. StartingChannelNumber arrives
        /// zero-based from StartCustomAssignments. Audio must be running, and an exception is
        /// logged, keeping whatever was added before it.
        /// </summary>
        public void CreateAssignmentSetforCustomVCAs(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag)
            {
                try
                {
                    InputOutputMappingObj inputOutputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;

                    if (VCAAss == null)
                    {
                        VCAAss = new AssignmentSet(" Custom VCA Assignments", MySurfaceDM);
                    }

                    // Send Data
                    for (ushort channelindex = 0; channelindex < BaseObject.MaxInputChannels / 2; channelindex++)
                    {
                        VCAAss.AddAssignment("Custom VCA"+ custumnum.ToString(), Globals.STR_AudioRackName, (ushort)(413 + channelindex),
                                                                    (ushort)(160 + channelindex),
                                                                    (ushort)(160 + channelindex),
                                                                        Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);
                    }

                    // Indexing with StartingChannelNumber + 1 restores the AssignmentNumber that
                    // StartCustomAssignments decremented. Example: VCA button 3 arrives as 2 and
                    // uses VcaControllerNames[3] with id ChannelMasters + 2.
                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), VcaControllerNames[StartingChannelNumber + 1], 
                                                1, 
                                                (ushort)(ChannelMasters + (ushort)StartingChannelNumber), 
                                                (ushort)(ChannelMasters + (ushort)StartingChannelNumber),
                                                Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, Message.eEventMode.NO_EVENT);

                    //AutomationWP 3 - Master fader db assignment moved here to enable Restore Device Controller Settings to automate master fader db
                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), VcaControllerNames[StartingChannelNumber + 1], 
                                                    0, 
                                                    (ushort)(16 + (ushort)StartingChannelNumber),
                                                    (ushort)(16 + (ushort)StartingChannelNumber),
                                                    Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, 
                                                    Message.eEventMode.NO_EVENT);

                    // These names are taken straight from the system input index and are not
                    // passed through the input mapping.
                    for (ushort channelindex = 0; channelindex < BaseObject.MaxInputChannels; channelindex++)
                    {
                        VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), BaseObject.SystemInputChannelNames[channelindex], 
                                                0, 
                                                (ushort)(32 + channelindex),
                                                (ushort)(32 + channelindex),
                                                Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, 
                                                Message.eEventMode.NO_EVENT);
                    }

                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), Globals.STR_AudioRackName, 
                                            21, 
                                            225, 
                                            225,
                                            Message.eConnectionControlCodes.ADJUST_CONTROLLER_VALUE, 
                                            Message.eEventMode.NO_EVENT);
                }
                catch (Exception exception)
                {
                    // An out-of-range name index, for example, ends up here, and the assignments
                    // added before it remain in VCAAss.
                    Console.WriteLine(exception.StackTrace);
                }

                Console.WriteLine("createAssignmentAndRunInputEqDynamics >>>");
            }
        }

        /// <summary>
        /// Handles a select press on a custom strip. The item is looked up by the on-screen
        /// position before selectnum is shifted, so only the switch updates receive the shifted
        /// number.
        /// </summary>
        private void CustomSelectFunction(ushort selectnum)
        {
            Libitem selecteditem = CurrentCustomLayer[selectnum];

            ushort inputnumber = (ushort)selecteditem.Number;
            InputOutputMappingObj inputoutputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;
            // On the right-hand screen side, the press is shifted past the slots that belong to
            // the left. Example: with 16 slots and ScreenOffsett 4, st is 12, and press 3 becomes
            // 15.
            if (!MySurfaceDM.CustomScreenSideIsLeft)
            {
                int st = BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett;
                selectnum += (ushort)(st);
            }

            this.updateSelectSwitches(selectnum, true);

            //check on VCa popout requests.
            if ((VCA_PopoutActive) && (selecteditem.Type != Libitem.Types.VCASetup))
            {
                // Selecting anything other than a VCA setup strip closes an open VCA popout; 255
                // is the no-group value used throughout this file.
                processVcaPopouRequest(255);
            }


            switch (selecteditem.Type)
            {
                case Libitem.Types.InputChannel:
                    // The top control for the strip is fetched up front, even if none of the
                    // windows below are open.
                    TopControls topController = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControl( MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inputnumber, true));

                    //parts below update any open windows with auto select
                    if ((MySurfaceDM.inputgainwnd_left != null) || (MySurfaceDM.inputgainwnd_right != null))
                    {
                        // Only one of the two windows needs to exist to get past the outer check,
                        // so each window is checked for null before its state is read.
                        if ((MySurfaceDM.inputgainwnd_left?.IsShown ?? false) || (MySurfaceDM.inputgainwnd_right?.IsShown ?? false))
                        {
                            // Stereo mode is looked up by pair index, so inputs 6 and 7 both read
                            // pair 3.
                            if (this.InputSelectMapping.GetStereoMode((ushort)(inputnumber / 2)) == ChannelModeStatusFlags.STEREOPAIR)
                            {
                                topController.UpdateInputGainToSelectedIndex(inputnumber, true);
                            }
                            else
                            {
                                topController.UpdateInputGainToSelectedIndex(inputnumber, false);
                            }
                        }
                    }

                    if (MySurfaceDM.EQSectionDisplay != null)
                    {
                        if (MySurfaceDM.EQSectionDisplay.IsShown)
                        {
                            topController.UpdateEQToSelectedIndex(inputnumber, inputnumber);
                        }
                    }

                    if (MySurfaceDM.dynext != null)
                    {
                        if (MySurfaceDM.dynext.IsShown)
                        {
                            topController.UpdateDynamics();
                        }
                    }
                    if ((MySurfaceDM.busextendwnd_left != null) || (MySurfaceDM.busextendwnd_right != null))
                    {
                        if ((MySurfaceDM.busextendwnd_left?.IsShown ?? false) || (MySurfaceDM.busextendwnd_right?.IsShown ?? false))
                        {
                            MiddleControls middleController = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inputnumber, true));

                            // Bus and pan windows are not moved for slots in surface rack mode.
                            if (InputSelectMapping.GetStereoMode((ushort)(inputnumber / 2)) != ChannelModeStatusFlags.SURFACE_RACK)
                            {
                                middleController.UpdateBusesToSelectedIndex(inputnumber, inputnumber);
                            }
                        }
                    }
                    if (MySurfaceDM.InputPanWnd != null)
                    {
                        if (MySurfaceDM.InputPanWnd.IsShown)
                        {
                            BottomControls bottomController = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControl(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inputnumber, true));

                            if (InputSelectMapping.GetStereoMode((ushort)(inputnumber / 2)) != ChannelModeStatusFlags.SURFACE_RACK)
                            {                                
                                bottomController.UpdatePan();
                            }
                        }
                    }

                    //Automation Resolve
                    if (BusFollowMode == FollowModes.FaderFollowOutputs)
                    {
                        // In fader-follow-outputs mode, selecting an input closes the bus popout
                        // group, sets the popout channel to 255, and rebuilds the follow fader set
                        // for the selected input.
                        MySurfaceDM.SelectBusPopOutgroup(255);
                        BUS_PopoutChannel = 255;
                        BUS_PopoutChannelSelectedIndex = (ushort)(0 + inputnumber); //STRIPCS - the selected index is actual channel number always.
                        this.createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);
                    }
                    break;
                case Libitem.Types.OutputChannel:
                case Libitem.Types.MasterChannel:
                    ushort localSelectNum = (ushort)(BaseObject.MaxInputChannels + BaseObject.MaxMixChannels);
                    // While the graphic EQ window is open, its settings library is collapsed on
                    // that window's own dispatcher, and then the window moves to the selected
                    // output.
                    if (MySurfaceDM.GEQExtendedWnd.IsShown)
                    {
                        Etype_MainSurface.SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, MySurfaceDM.GEQExtendedWnd.Dispatcher);
                        MySurfaceDM.GEQExtendedWnd.SetToSelectedIndex(inputnumber);

                        Console.WriteLine("Move GEQ");
                    }
                    if ((MySurfaceDM.matrixextendwnd_left?.IsShown ?? false) || (MySurfaceDM.matrixextendwnd_right?.IsShown ?? false))
                    {
                        MiddleControlsOutputChannels middleController = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(inputnumber);

                        middleController.UpdateBusesToSelectedIndex(inputnumber);
                    }

                    TopControlsOutputChannels topController2 = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControlOutput(inputnumber);
                    if ((MySurfaceDM.outputtrimwnd_left?.IsShown ?? false) || (MySurfaceDM.outputtrimwnd_right?.IsShown ?? false))
                    {
                        topController2.UpdateOutputTrim();
                    }

                    if (MySurfaceDM.EQSectionDisplay?.IsShown ?? false)
                    {
                        topController2.UpdateEQToSelectedIndex(inputnumber, inputnumber);
                    }

                    // Output dynamics use a stored shown flag rather than checking a window.
                    if (DynamicsIsShown_OutputChannels)
                    {
                        topController2.UpdateDynamicsToSelectedIndex(inputnumber);
                    }

                    BottomControlsOutputChannels bottomController2 = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(inputnumber, false));
                    // Pan is moved only when the output extension window's Data is not the 255
                    // no-selection value.
                    if (MySurfaceDM.OutPutExtWindow.Data != 255)
                    {
                        bottomController2.UpdatePanLeftRightToSelectedIndex(inputnumber);
                    }
                    // While the GEQ layer is active, the GEQ assignment is rebuilt from the
                    // current output strip index and SelectedIndex, which are stored in the GEQ
                    // fields first.
                    if (this.GEQLayerActive)
                    {
                        GEQ_startingnumber = this.CurrentOutputStripIndex;
                        GEQ_Selectedswitch = SelectedIndex;

                        createAssignmentAndRunGEQ((ushort)this.GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);

                        Console.WriteLine("Active GEQ");
                    }

                    break;
                case Libitem.Types.VCASetup:
                    inputnumber -= 1; //its passed in from 1 for some reason
                    if (MySurfaceDM.UserOption_VcaPopOut_Alt_Screen_mode == 0) //normal action for only 1 screen
                    {
                        // In single-screen mode, pressing the VCA that is already popped out
                        // closes it. A different VCA, or any VCA while no popout is open, opens
                        // that group.
                        if ((this.VCA_PopoutChannel != inputnumber) || (!VCA_PopoutActive))
                        {
                            processVcaPopouRequest((byte)inputnumber);
                        }
                        else
                        {
                            processVcaPopouRequest(0xFF);
                        }
                    }
                    else
                    {
                        // In alternate-screen mode the popout appears on the other surface: the
                        // left-hand surface writes the Right property, the other writes the Left
                        // one, and each write is followed by its notify call.
                        if (VCA_PopoutChannel != inputnumber)
                        {
                            if (MySurfaceDM.TestForVcaPopOutgroup(inputnumber))
                            {
                                VCA_PopoutChannel = inputnumber;
                                if (MySurfaceDM.IsThistheLefthandSurface)
                                {
                                    MySurfaceDM.RightVcaPopoutGroup_Property = (byte)inputnumber;
                                    MySurfaceDM.RightVcaPopoutGroup_Notify();
                                }
                                else
                                {
                                    MySurfaceDM.LeftVcaPopoutGroup_Property = (byte)inputnumber;
                                    MySurfaceDM.LeftVcaPopoutGroup_Notify();
                                }

                                this.updateSelectVcaSwitches(selectnum);
                            }
                            else
                            {
                                // A group rejected by TestForVcaPopOutgroup is treated like a
                                // deselect: the other surface's group is cleared to 0xFF and the
                                // select switch is cleared.
                                VCA_PopoutChannel = 0xFF;

                                if (MySurfaceDM.IsThistheLefthandSurface)
                                {
                                    MySurfaceDM.RightVcaPopoutGroup_Property = 0xFF;
                                    MySurfaceDM.RightVcaPopoutGroup_Notify();
                                }
                                else
                                {
                                    MySurfaceDM.LeftVcaPopoutGroup_Property = 0xFF;
                                    MySurfaceDM.LeftVcaPopoutGroup_Notify();
                                }
                                ClearSelectedSwitch();
                            }

                        }
                        else
                        {
                            // Pressing the VCA that is already popped out clears it in the same
                            // way.
                            VCA_PopoutChannel = 0xFF;

                            if (MySurfaceDM.IsThistheLefthandSurface)
                            {
                                MySurfaceDM.RightVcaPopoutGroup_Property = 0xFF;
                                MySurfaceDM.RightVcaPopoutGroup_Notify();
                            }
                            else
                            {
                                MySurfaceDM.LeftVcaPopoutGroup_Property = 0xFF;
                                MySurfaceDM.LeftVcaPopoutGroup_Notify();
                            }
                            ClearSelectedSwitch();
                        }
                    }
                    break;
                // Monitor items get only the select switch update made above.
                case Libitem.Types.Monitor:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns a strip's display name from its type and number. Any type not handled below
        /// returns a single space.
        /// </summary>
        public string FindName(CustomHardware.LayerType Type, int Number, string name)
        {
            string Answer = " ";
            switch (Type)
            {
                case CustomHardware.LayerType.INPUT:
                    InputOutputMappingObj inputMapping = ((MainSurfaceDm)(this.Parent)).I_O_MappingObj;
                    // Surface rack slots use their mapped number minus one, while other inputs use
                    // the mapped number directly. Example: a rack slot mapped to 5 reads
                    // SystemInputChannelNames[4].
                    if (inputMapping.getMappedInputChannelFlag((ushort)Number) == ChannelModeTypeFlags.SURFACE_RACK)
                    {
                        Number = inputMapping.getMappedInputChannel((ushort)Number);
                        Answer = SystemInputChannelNames[Number - 1];
                    }
                    else
                    { 
                    Answer = SystemInputChannelNames[inputMapping.getMappedInputChannel((ushort)Number)];
                    }
                    break;
                case CustomHardware.LayerType.OUTPUT:
                    OutputOutputMappingObj outputMapping = ((MainSurfaceDm)(this.Parent)).O_O_MappingObj;
                    Answer = this.getScrollOrderOutputChannelNames(outputMapping.getMappedOutputChannel((ushort)Number)); //STRIPCS - 03 Oct 17

                    break;
                case CustomHardware.LayerType.VCA:
                    // VCA names are indexed by the raw number, the same value that the VCA set
                    // method reaches by adding one back.
                    Answer = VcaControllerNames[Number];
                    break;
                case CustomHardware.LayerType.MONITOR:

                    switch (name)
                    {
                        case "LCR":
                        case "Wedge":
                        case "Phones":
                        case "Monitor LR":
                            Answer = BaseObject.MonitorControllerName;
                            break;
                        default:
                            // Per-channel monitor numbers at or above MaxMixChannels are moved up
                            // by MaxOutputChannels before mapping. With 16 mix and 8 output
                            // channels, for example, number 18 becomes 26.
                            if (Number >= BaseObject.MaxMixChannels) Number += BaseObject.MaxOutputChannels;
                            OutputOutputMappingObj cMapping = ((MainSurfaceDm)(this.Parent)).O_O_MappingObj;
                            Answer = this.getScrollOrderOutputChannelNames(cMapping.getMappedOutputChannel((ushort)Number)); //STRIPCS - 03 Oct 17
                            break;
                    }
                    break;
                case CustomHardware.LayerType.BLANK:
                    // Blank strips always return the fixed name Dummy_Chan.
                    Answer = "Dummy_Chan";
                    break;
            }

            return Answer;
        }

        /// <summary>
        /// Every set, even one to the same value, passes the new state as both arguments of
        /// UpdateMoveChannelVisibilityFunction. Reads only return the field.
        /// </summary>
        public bool VCA_PopoutActive
        {
            get
            {
                return _VCA_PopoutActive;
            }
            set
            {
                _VCA_PopoutActive = value;
                MySurfaceDM.UpdateMoveChannelVisibilityFunction(value, value);
            }
        }

    }
}
