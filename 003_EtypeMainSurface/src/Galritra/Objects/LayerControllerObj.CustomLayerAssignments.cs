using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Galritra;
using Galritra.Data;
using Galritra.Messages;
using LorroFen;
using Etype_MainSurface;

namespace Galritra.Objects
{
    /// <summary>
    /// Master Custom Channel Layer Object Controller Class
    /// </summary>
    public partial class LayerControllerObj : SurfaceObject
    {
        /// <summary>
        /// Tears down the assignments of a NORMAL layer that belongs to this surface, or falls back
        /// to the dummy fader set. Serialized with CustomLayerAssignmentMutex.
        /// </summary>
        private void DeActivateLayerFunction(string layername, bool Redraw = true)
        {

            // The wait sits outside the try, so a timeout throws without running the finally
            // block: the mutex is not released and QueueAccess is left as it was.
            if (!CustomLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(10)))                
                throw new TimeoutException("CustomLayerAssignmentMutex Mutex timed out.");
            try
            {
                // Queued layer commands are held off while this runs. Every exit below, including
                // the early returns, passes through the finally block, which releases the mutex
                // and sets QueueAccess back to true.
                QueueAccess = false;
                //Reset all Assignments which should be done with a return back to NEUTRAL
                // Also reset the scroll positions to default.
                if (CustomStarted == false)
                {
                    createAssignmentDummyFaderSet();
                    return;
                }

                string SelectedLayerName = layername;
                string TempLayerName = string.Empty;
                LayerLibItem.LayerType SelectedLayerType = LayerLibItem.LayerType.MASTER_LAYER;

                if (SelectedLayerName == "")
                {
                    createAssignmentDummyFaderSet();
                    return;
                }
                //Find the Loaded layer by name and its location in the layer list and select it.
                foreach (XDocument mydoc in MySurfaceDM.CachedLayerFileList)
                {
                    // Every cached document must carry Name and Type on its root. A missing
                    // attribute throws out of the method after the finally block has released the
                    // mutex.
                    TempLayerName = mydoc.Root.Attribute("Name").Value;
                    if (SelectedLayerName == TempLayerName)
                    {
                        SelectedLayerType = (LayerLibItem.LayerType)Convert.ToInt16(mydoc.Root.Attribute("Type").Value);

                        //We don't want to update if this layer is on screen 2. and we are screen 1
                        bool OnLeftScreen = true;
                        bool OnLeftSide = true;
                        // Files without OnLeftSide or IsonLeftScreen are treated as left side on
                        // the left screen.
                        if (mydoc.Root.Attribute("OnLeftSide") != null)    // if this file type has this attribute
                        {
                            OnLeftSide = Convert.ToBoolean(mydoc.Root.Attribute("OnLeftSide").Value);
                            OnLeftScreen = Convert.ToBoolean((string)mydoc.Root.Attribute("IsonLeftScreen") ?? "true");
                            // On a single-screen console the stored screen is ignored. A layer
                            // whose file has these attributes then belongs to the left-hand
                            // surface.
                            if (!MySurfaceDM.ConsolehasTWOScreens) OnLeftScreen = true;
                        }

                        // Only NORMAL layers are torn down here. For other types the loop keeps
                        // going and only PreviousMainCustomLayer is updated below.
                        if (SelectedLayerType == LayerLibItem.LayerType.MASTER_LAYER )
                        {
                            // We don't want to update if this layer is on screen 2. and we are screen 1
                            if (MySurfaceDM.IsThistheLefthandSurface != OnLeftScreen)
                            {
                                // The layer belongs to the other surface. This surface falls back
                                // to the dummy fader set and returns without touching
                                // PreviousMainCustomLayer or CurrentMainCustomLayer.
                                createAssignmentDummyFaderSet();
                                return;
                            }
                            // NOTE ALL these have been cleared because if srcoll had not been used when Start command was executed then only partial lists would have been deactivated.
                            foreach (CustomHardware Id in CustomHardwareList)  //CustomHardware == Hardware layer.
                            {
                                // Each set is deactivated while its entries still exist, then
                                // emptied and detached. Nulling CustomSet makes later
                                // CustomSet?.ActivateSet calls skip it.
                                if (Id.CustomSet != null)
                                {
                                    Id.CustomSet.DeActivateSet();
                                    Id.CustomSet.ClearSet();
                                    Id.CustomSet = null;
                                }
                            }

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

                            // The layer list is emptied before MoveForCustomStrips, so the move is
                            // handed an empty CurrentCustomLayer.
                            CurrentCustomLayer.Clear();
                            // With Redraw false the saved screen offset is kept.
                            if (Redraw) MySurfaceDM.SavedScreenOffsett = 0; // reset the Saved command screen offset.                                

                            MySurfaceDM.MoveForCustomStrips(0, OnLeftScreen, OnLeftSide, CurrentCustomLayer, TempLayerName, Redraw);

                            // This is cleared only after the foreach over CustomHardwareList has
                            // finished. Clearing it inside that loop would make the enumerator
                            // throw InvalidOperationException.
                            CustomHardwareList.Clear();
                            // Only the first document with a matching name is used. Later
                            // duplicates in the cache are ignored.
                            break;
                        }
                    }
                }

                // This runs even when no cached file matched the name. SelectedLayerType then
                // keeps its NORMAL default, so CurrentMainCustomLayer is nulled although no sets
                // were torn down.
                PreviousMainCustomLayer = CurrentMainCustomLayer;

                if (SelectedLayerType == LayerLibItem.LayerType.MASTER_LAYER) 
                { 
                    CurrentMainCustomLayer = null;                
                }                
            }
            finally { CustomLayerAssignmentMutex.ReleaseMutex(); QueueAccess = true; } // give the Layer query queueing Efunction permission to proccess queued up commands

        }


        /// <summary>
        /// Does the same teardown as the NORMAL branch above, without the mutex or strip move, and
        /// also marks custom assignments as not made.
        /// </summary>
        private void DeactiveateAllAssignments()
        {                      
            foreach (CustomHardware Id in CustomHardwareList)  //CustomHardware == CustomHardware layer.
            {
                if (Id.CustomSet != null)
                {
                    Id.CustomSet.DeActivateSet();
                    Id.CustomSet.ClearSet();
                    Id.CustomSet = null;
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
        

        public void StartCustomAssignments()
        {            
            //  VERY IMPORTANT of what to DEACTIVATE and CLEAR BEFORE CUSTOM layer STARTS            
            InputEqDynAss?.DeActivateSet();
            // The create methods below only append to these shared sets. Clearing them first keeps
            // entries from the previous layer from surviving into the new one.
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

            // Build the Faders increasing from StartingChannelNumber to whatever index has been choosen in the  Layer File.
            int CustomHardwareListIndex = 0;
            
            //  Scroll through the CustomHardwareList List of defines and Create and Then Run the Assignments.
            foreach (CustomHardware IndexValue in CustomHardwareList)
            {
                // A master fader set is built for every entry, including BLANK and the system
                // monitors that get nothing else.
                CreateMasterFaderAssigmentSet(IndexValue);

                switch (IndexValue.Type)
                {
                    case CustomHardware.LayerType.BLANK:       // Blank Placeholder
                        break;

                    case CustomHardware.LayerType.INPUT:       // Input                        
                        createAssignmentforCustomEqDyn(IndexValue.AssignmentNumber, CustomHardwareListIndex);
                        createAssignmentForCustomInputTopBottomSet(IndexValue.AssignmentNumber, CustomHardwareListIndex);
                        createAssignmentforCustomInputBusses(IndexValue.AssignmentNumber, CustomHardwareListIndex);
                        break;

                    case CustomHardware.LayerType.MONITOR:       // Monitor
                        #region Monitor
                        // There are only these to allow for monitors on the two screens
                        string name = IndexValue.AssignmentName;
                        // These system monitors keep their master fader set but get no EQ/dynamics
                        // or bus assignments.
                        if (name == "LCR" || name == "Phones" || name == "Monitor LR" || name == "Wedge")   // can't Create these system input fader assignments for these
                        {
                            break;
                        }

                        int MonitorNumber = MySurfaceDM.getMonitorNumber(IndexValue.AssignmentName, IndexValue.AssignmentNumber);                        
                        
                        createAssignmentforCustomOutputEqDynamics(MonitorNumber, CustomHardwareListIndex);                      
                        createAssignmentforCustomOutputBusses(MonitorNumber, CustomHardwareListIndex);
                        break;

                    #endregion

                    case CustomHardware.LayerType.OUTPUT:       // Output   
                        createAssignmentforCustomOutputEqDynamics(IndexValue.AssignmentNumber, CustomHardwareListIndex);                        
                        createAssignmentforCustomOutputBusses(IndexValue.AssignmentNumber, CustomHardwareListIndex);
                        break;

                    case CustomHardware.LayerType.VCA:
                        // The number passed is AssignmentNumber minus one. The VCA method adds one
                        // back for the controller name. Example: AssignmentNumber 3 gives
                        // StartingChannelNumber 2, name index 3 and registers 2 and 18.
                        CreateAssignmentSetforCustomVCAs(IndexValue.AssignmentNumber -1, CustomHardwareListIndex);
                        break;
                }
                // The index advances for every entry, including BLANK entries and skipped
                // monitors. custumnum therefore always equals the entry's position in
                // CustomHardwareList. Example: for [INPUT, BLANK, OUTPUT] the output is built with
                // 2.
                CustomHardwareListIndex ++;
            }

            // To run the maintained possible connections list.
            InputEqDynAss?.ActivateSet();                            
            // Activation happens once, after every entry has been appended, so each set starts
            // with its complete list.
            InputTopBottomAss?.ActivateSet(); 
            InputBusAss?.ActivateSet(); 

            OutputEqDynAss?.ActivateSet();                                                
            OutputTopBottomAss?.ActivateSet();                
            VCAAss?.ActivateSet();

            //Custom hardware layer GEQ interferes with Layer hardware layers so only allow if not Active
            if (GEQLayerActive == false)
            { 
                foreach (CustomHardware IndexValue in CustomHardwareList)
                {
                    // While the GEQ layer is active, the per-strip sets stay built but are not
                    // activated.
                    IndexValue.CustomSet?.ActivateSet();
                }
            }

            //  This forces redraw with all controls in neutral unlike controller layer appearance 
            Dispatcher.Invoke(() =>     //ensure this is run on the DISPATCH  thread
            {
                // Dispatcher.Invoke is synchronous. The caller waits until the UI thread has
                // redrawn, and a call made on the UI thread runs inline.
                MySurfaceDM.UpdateCustomBusAppearance(0, 0, 0, true, 0);
                MySurfaceDM.UpdateAllBUSwidths();   
                MySurfaceDM.processAllCustomChannelModes();
            });
        }


        private void CustomLayerUpdateFunction(ushort SvID)
        {
            //Update the Current list of Layers;   
            UpdateCurrentLayerCache();
            // The cache is rebuilt first, and only then is the multi-channel window told to
            // update.
            MySurfaceDM.MyMultiChannelWindow.UpdateLayerCache();
        }

        private void UpdateCurrentLayerCache() 
        {
            List<XDocument> MyLayerFileList = new List<XDocument>();
            string MyTextDoc;

            // Every file in the folder is read, whatever its extension, so each one must parse as
            // XML.
            foreach (string filename in Directory.EnumerateFiles(LayerFolderPath))
            {
                bool FileLocked = true;
                bool OtherException = false;

                // This retries for as long as the file stays locked, with no delay or limit. A
                // non-IO failure abandons the whole refresh and leaves the previous cache as it
                // was.
                while (FileLocked == true)
                {
                    FileLocked = IsFileLocked(filename, out OtherException);  
                    if (OtherException == true)
                        return;   // give up on this compare update job 
                }

                using (StreamReader sr = new StreamReader(File.OpenRead(filename)))
                {
                    MyTextDoc = sr.ReadToEnd();
                    sr.Close();
                    sr.Dispose();
                }
                // A malformed file throws XmlException out of the method before the cache is
                // touched.
                XDocument MyXmlDoc = XDocument.Parse(MyTextDoc);
                MyLayerFileList.Add(MyXmlDoc);
            }

            // The old list instance is emptied before being replaced. Code still holding that
            // instance sees no layers rather than stale ones.
            MySurfaceDM.CachedLayerFileList.Clear();
            MySurfaceDM.CachedLayerFileList = MyLayerFileList;
        }

        public bool IsFileLocked(string filename, out bool otherexception)
        {
            otherexception = false;
            bool Locked = false;
            FileStream FS = null;
                
            try
            {
                // The exclusive open (FileShare.None) fails with IOException while any other
                // handle is open, and that counts as locked. Other exception types, such as
                // UnauthorizedAccessException, are reported through otherexception and return
                // false.
                FS = File.Open(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                FS.Dispose();
                FS.Close();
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
                if (FS != null)
                {
                    FS.Dispose();
                    FS.Close();
                }
            }

            return Locked;
        }

                
        #region Input Custom EQ.DYN Assignments
        public void createAssignmentforCustomEqDyn(int StartingChannelNumber, int custumnum)  // Input Eq
        {
            // When audio is not running nothing is added and no error is raised. The same guard
            // applies to every create method below.
            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    // Thread control for all the EQ.Dyn asssignments as changing the list while running causes error.
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                        throw new TimeoutException("createAssignmentAndRunInputEqDynamics Mutex timed out.");
                    try
                    {
                        InputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

                        // if not previously instantiated
                        if (InputEqDynAss == null)
                            InputEqDynAss = new AssignmentSet(" Custom IP Gain Layer Assignments", MySurfaceDM);

                        //StartingChannelNumber = Scroll Index (as it uses all the system channels so don't scroll thru offscreen ones.)
                        if (OP_MappingObject.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.rightChannel)
                        {
                            //Input Gain Knob turned, rotary EQ Gain turned, rotary EQ Frequency turned, EQ On, EQ Out, GEQ, Channel IN
                            InputEqDynAss.AddAssignment("Custom Input" + custumnum.ToString(), BaseObject.SystemInputChannelNames[OP_MappingObject.getMappedInputChannel((ushort)StartingChannelNumber)],
                                0, 0, 0, Message.eConnectionControlCodes.CC_InputChannelGainControl, Message.eEventMode.Normal);
                        }
                    }
                    finally
                    {
                        // The inner finally releases the mutex before the outer catch prints the
                        // exception. A mutex timeout is also caught there, so that strip's
                        // assignment is skipped.
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        #endregion
        #region CUSTOM IP TopBottomSet
        public void createAssignmentForCustomInputTopBottomSet(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    // Thread control for all the Input Gain asssignments as changing the list while running causes error.
                    if (!TopBottomControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                        throw new TimeoutException("createAssignmentAndRunInputTopBottomSet Mutex timed out.");
                    try
                    {
                        InputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

                        // if not previously instantiated
                        if (InputTopBottomAss == null)
                            InputTopBottomAss = new AssignmentSet("Custom Top-Bottom IP Gain Layer Assignments", MySurfaceDM);

                        //Custom layer  EMITS ON POSSIBLE CONNECTION 08 - RECEIVES ON  CUSTOM 04's  ACCORDING TO THE POSSIBLE;
                        //StartingChannelNumber = Scroll Index (as it uses all the system channels so don't scroll thru offscreen ones.)
                        if (OP_MappingObject.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.rightChannel)
                        {                            
                            InputTopBottomAss.AddAssignment("Custom Input" + custumnum.ToString(), BaseObject.SystemInputChannelNames[OP_MappingObject.getMappedInputChannel((ushort)StartingChannelNumber)],
                                0, 0, 0, Message.eConnectionControlCodes.CC_InputChannelTopBottom, Message.eEventMode.Normal);
                        }

                        // Check if the Starting Index Channel is Locked Stereo, if so then create Right Channel Gain Assignments too
                        if (OP_MappingObject.getMappedInputChannelFlag((ushort)StartingChannelNumber) == ChannelModeTypeFlags.LockedStereo)
                        {
                            // N.B. IF Create Left / Right Channel gain rotary assignments
                            // If rotary turned then just pass it on unassigned
                            //  if the reply is a checksum error then Increase/Decrease action is run as this is Locked Stereo - logic on Surface Input Processor.
                            int GCS = OP_MappingObject.getMappedInputChannel((ushort)StartingChannelNumber);
                            // For a locked stereo pair the right channel's entry is added too, at
                            // the mapped index plus one. Example: mapped channel 6 also adds name
                            // index 7.
                            InputTopBottomAss.AddAssignment("Custom Input" + custumnum.ToString(), BaseObject.SystemInputChannelNames[GCS + 1],
                                2, 2, 2, Message.eConnectionControlCodes.CC_InputChannelStereoPanCut, Message.eEventMode.Normal);        // N.B if rotary turned then just pass it on unassigned       
                        }
                    }
                    finally
                    {
                        TopBottomControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        #endregion
        #region IP/Op Busses Assignment and IP Busses
        public void createAssignmentforCustomInputBusses(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    // Thread control for all the Busss asssignments as changing the list while running causes error.
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                        throw new TimeoutException("createAssignmentAndRunInputBusses Mutex timed out.");
                    try
                    {                                               
                        InputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

                        // if not previously instantiated
                        if (InputBusAss == null)
                            InputBusAss = new AssignmentSet("Custom Bus Layer Assignments", MySurfaceDM);

                        int BusLen = InputChannelCtrlObjBus.ChannelLinkData.GetLength(0);
                        
                        //StartingChannelNumber = Scroll Index (as it uses all the system channels so don't scroll thru offscreen ones.)
                        if (OP_MappingObject.getMappedInputChannelFlag((ushort)StartingChannelNumber) != ChannelModeTypeFlags.rightChannel)
                        {
                            //Input fader touched, Input MUTE pressed, Input touched, Input to BUS1 Pressed etc
                            InputBusAss.AddAssignment("Custom Input Bus" + custumnum.ToString(), 
                                BaseObject.SystemInputChannelNames[OP_MappingObject.getMappedInputChannel((ushort)StartingChannelNumber)],
                                0, 0, 0, Message.eConnectionControlCodes.CC_InputBusGainControl, Message.eEventMode.Normal);
                        }
                    }
                    finally
                    {
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        #endregion
        #region OP Custom Eq/Dyn Assignment
        public void createAssignmentforCustomOutputEqDynamics(int StartingChannelNumber, int custumnum)
        {
            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    // Thread control for all the Eq/Dynamics assignments as Listing changes while running causes error.
                    if (!EqDynamicsControlLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                        throw new TimeoutException("createAssignmentAndRunOutputEqDynamics Mutex timed out.");
                    try
                    {
                        OutputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).O_O_MappingObj;

                        // if not previously instantiated
                        if (OutputEqDynAss == null)
                            OutputEqDynAss = new AssignmentSet("Custom OP Gain Layer Assignments", MySurfaceDM);

                        int OpLen = OutputChannelCtrlObj.ChannelLinkData.GetLength(0);

                        for (int j = 0; j < OpLen; j++)                                                           
                        {
                                // One entry is added per row of ChannelLinkData. The row's columns
                                // are passed in the order 0, 2, 1.
                                OutputEqDynAss.AddAssignment("Custom Output" + custumnum.ToString(),
                                getScrollOrderOutputChannelNames(OP_MappingObject.getMappedOutputChannel((ushort)StartingChannelNumber)),
                                OutputChannelCtrlObj.ChannelLinkData[j, 0], OutputChannelCtrlObj.ChannelLinkData[j, 2],
                                OutputChannelCtrlObj.ChannelLinkData[j, 1], (Message.eConnectionControlCodes)0x06, Message.eEventMode.Normal);
                        }
                    }
                    finally
                    {
                        EqDynamicsControlLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        #endregion
        #region OP Busses Assignments
        public void createAssignmentforCustomOutputBusses(int StartingChannelNumber, int custumnum)
        {
            // This is the CENTER Of the Left or Right 5 Bus matrix.  This has been moved to the LayerObject because Cust layers are Reassigned AFTER other controller layers.

            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    // Thread control for all the Busss asssignments as changing the list while running causes error.
                    if (!CentreBusLayerAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                        throw new TimeoutException("createAssignmentAndRunOutputBusses Mutex timed out.");
                    try
                    {        
                        OutputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).O_O_MappingObj;

                        // if not previously instantiated
                        if (OutputTopBottomAss == null)
                            OutputTopBottomAss = new AssignmentSet("Custom Bus Layer Assignments", MySurfaceDM);

                        int OpLen = OutputChannelCtrlObjBus.ChannelLinkData.GetLength(0);

                        // This adds MaxOutputChannels times the row count of entries, with each
                        // block shifted by 4. Example: a row whose column 0 holds 10 gives 22 for
                        // i = 3.
                        for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
                        {
                            for (int j = 0; j < OpLen; j++)                                                       
                            {
                                    OutputTopBottomAss.AddAssignment("Custom Output Matrix" + custumnum.ToString(),
                                getScrollOrderOutputChannelNames(OP_MappingObject.getMappedOutputChannel((ushort)StartingChannelNumber)),
                                    (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j, 0] + i * 4),
                                    (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j, 1] + i * 4),
                                    (ushort)(OutputChannelCtrlObjBus.ChannelLinkData[j, 1] + i * 4),
                                    (Message.eConnectionControlCodes)0x06, Message.eEventMode.Normal);
                            }                            
                        }
                    }
                    finally
                    {
                        CentreBusLayerAssignmentMutex.ReleaseMutex();
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }

        #endregion
        #region CUSTOM VCA Assignments
        public void CreateAssignmentSetforCustomVCAs(int StartingChannelNumber, int custumnum)
        {
            // If the Report is there assume, the Audio is on to make assignments.
            if (MySurfaceDM.AudioRunningFlag == true)
            {
                try
                {
                    InputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

                    // if not previously instantiated
                    if (VCAAss == null)
                    {
                        VCAAss = new AssignmentSet(" Custom VCA Assignments", MySurfaceDM);
                    }

                    // Register Level Rotary Control
                    for (ushort i = 0; i < BaseObject.MaxInputChannels / 2; i++)
                    {
                        VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), Globals.STR_AudioRackName,
                            (ushort)(413 + i), (ushort)(160 + i),
                            (ushort)(160 + i), (Message.eConnectionControlCodes)6, Message.eEventMode.Normal);   //0x06
                    }

                    // 4 CEN Bus VCA  first - second can come before
                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), BaseObject.VcaControllerNames[StartingChannelNumber + 1],
                            1, (ushort)(0 + StartingChannelNumber), (ushort)(0 + StartingChannelNumber), (Message.eConnectionControlCodes)6, Message.eEventMode.Normal);  //0x06


                    // 3 MATRIX VCA  second
                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), BaseObject.VcaControllerNames[StartingChannelNumber + 1],
                        0, (ushort)(16 + StartingChannelNumber), (ushort)(16 + StartingChannelNumber), (Message.eConnectionControlCodes)6, Message.eEventMode.Normal);             //0x06

                    // 2 IPBUS VCA  third
                    // Each Input has a unique VCA assignment  For the ISS the code arrives at the mute switch is mute code else stores _VCA_PopoutChannel.
                    for (ushort i = 0; i < BaseObject.MaxInputChannels; i++)
                    {
                        // Each call appends the full per-input block again, so the set grows with
                        // the number of VCA strips in the layer.
                        VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), BaseObject.SystemInputChannelNames[i],
                            0, (ushort)(32 + i), (ushort)(32 + i), (Message.eConnectionControlCodes)6, Message.eEventMode.Normal);                //0x06
                    }

                    // Show user Value Counter                      //0x06
                    VCAAss.AddAssignment("Custom VCA" + custumnum.ToString(), Globals.STR_AudioRackName,
                            21, 225, 225, (Message.eConnectionControlCodes)6, Message.eEventMode.Normal);   //0x06
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.StackTrace);
                }
            }
        }
        #endregion


        #region Custom functions
        // Switch was selected function. Note selectnum maybe updated by 32 for IP Busses.        
        // Check the Custom Layer Class List to know the channel offset and Type of control required.
        private void CustomSelectFunction(ushort selectnum)
        {
            // The layer entry is looked up with the raw strip index, before the right-screen
            // offset below is applied.
            LayerLibItem.Libitem MyCustomLIBLayer = CurrentCustomLayer[selectnum];
            ushort CH_NUMBER = (ushort)MyCustomLIBLayer.Number;

            InputOutputMappingObj IP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;
            
            // This offset will handle when a layer switch on Touch Sx on then HF switches Right or Left on the Dx.
            if (MySurfaceDM.CustomScreenSideIsLeft == false)
            {
                int ScreenOffset = (BaseObject.NumberOfMultiChannelSlots - MySurfaceDM.ScreenOffsett);
                // Example: with 16 slots and ScreenOffsett 4, strip 3 becomes 15 for the select
                // switches.
                selectnum = (ushort)(selectnum + ScreenOffset) ;
            }
            updateSelectSwitches(selectnum, true);                    // Hilight the Selected Custom Strip Input Chanel.

            if (VCA_PopoutActive == true)
            {
                // Selecting any non-VCA strip closes an open VCA popout first.
                if (MyCustomLIBLayer.Type != LayerLibItem.Libitem.Types.VCASetup)   // Not a VCA
                {
                    processVcaPopouRequest(0xFF);   // To disable the VCA Popout Mode.
                }
            }
                      
            switch (MyCustomLIBLayer.Type)
            {
                case LayerLibItem.Libitem.Types.InputChannel:     // Input Channels                                                         
                    {
                        TopControls MyTopControl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleTopControl(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(CH_NUMBER, true));

                        if (MySurfaceDM.inputgainwnd_left != null || MySurfaceDM.inputgainwnd_right != null)
                        {
                            if ((MySurfaceDM.inputgainwnd_left?.IsShown == true) || (MySurfaceDM.inputgainwnd_right?.IsShown == true))
                            {
                                //update slection for stereo input pairs only
                                if (InputSelectMapping.GetStereoMode((ushort)(CH_NUMBER / 2)) == ChannelModeStatusFlags.LockedStereo)
                                    MyTopControl.UpdateInputGainToSelectedIndex(CH_NUMBER, true);                                
                                else
                                    MyTopControl.UpdateInputGainToSelectedIndex(CH_NUMBER, false);
                            }
                        }

                        // we could shift-select an Expander Preset or handle the Loading of preset Eq
                        if (MySurfaceDM.EQSectionDisplay != null && MySurfaceDM.EQSectionDisplay.IsShown == true)
                        {
                            MyTopControl.UpdateEQToSelectedIndex(CH_NUMBER, CH_NUMBER);
                        }

                        if (MySurfaceDM.dynext != null && MySurfaceDM.dynext.IsShown == true)
                        {
                            MyTopControl.UpdateDynamics();
                        }                       
                        if (MySurfaceDM.busextendwnd_left != null || MySurfaceDM.busextendwnd_right != null)
                        {
                            if ((MySurfaceDM.busextendwnd_left?.IsShown == true) || (MySurfaceDM.busextendwnd_right?.IsShown == true))
                            {
                                MiddleControls MyMiddleControl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleMiddleControl(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(CH_NUMBER, true));
                                if (InputSelectMapping.GetStereoMode((ushort)(CH_NUMBER / 2)) != ChannelModeStatusFlags.SingleChannel)
                                    MyMiddleControl.UpdateBusesToSelectedIndex(CH_NUMBER, CH_NUMBER);
                            }
                        }
                        if (MySurfaceDM.InputPanWnd != null)
                        {
                            if (MySurfaceDM.InputPanWnd.IsShown == true)
                            {
                                BottomControls MyBottomControl = MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControl(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(CH_NUMBER, true));
                                if (InputSelectMapping.GetStereoMode((ushort)(CH_NUMBER / 2)) != ChannelModeStatusFlags.SingleChannel)
                                {
                                    MyBottomControl.UpdatePan();
                                }
                            }
                        }                        
                        //  FOLLOW_MODE on with Output Selected (Fader Follow InputsBusses )│                      
                        if (BusFollowMode == FollowModes.FaderFollowOutputs)
                        {
                            // 0xFF is used throughout as "no channel". Here the bus popout is
                            // closed before the follow fader set is rebuilt for this input.
                            MySurfaceDM.SelectBusPopOutgroup(0xFF);    // N.B  This is called using  INDEX1 to allow NO POPUP
                            BUS_PopoutChannel = 0xFF;
                            BUS_PopoutChannelSelectedIndex = (ushort)(0 + CH_NUMBER);
                            createAssFollowBusRunFaderSet(BusFollowIndex, BUS_PopoutChannelSelectedIndex);
                        }

                        break;
                    }
                case LayerLibItem.Libitem.Types.OutputChannel:     // Output Channels                   
                // Output and GEQ strips share this branch.
                case LayerLibItem.Libitem.Types.MasterChannel:  // GEQ                    
                    {
                        if (MySurfaceDM.GEQExtendedWnd.IsShown == true)
                        {
                            SettingsLibView.CollapseSettingsLib(SettingsLibItem.Types.GRAPHIC_EQUALIZER, MySurfaceDM.GEQExtendedWnd.Dispatcher); //remove libaray      
                            MySurfaceDM.GEQExtendedWnd.SetToSelectedIndex(CH_NUMBER);  
                            Console.WriteLine("Move GEQ");                            
                        }

                        if ((MySurfaceDM.matrixextendwnd_left?.IsShown == true) || (MySurfaceDM.matrixextendwnd_right?.IsShown == true))
                        {
                            MySurfaceDM.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(CH_NUMBER).UpdateBusesToSelectedIndex(CH_NUMBER);                           
                        }

                        // we could shift-select an Expander Preset or handle the Loading of preset Trim settings
                        TopControlsOutputChannels MyOPTopControl = MySurfaceDM.MyMultiChannelWindow.myStripController.SingleTopControlOutput(CH_NUMBER);

                        if ((MySurfaceDM.outputtrimwnd_left?.IsShown == true) || (MySurfaceDM.outputtrimwnd_right?.IsShown == true))
                        {
                            MyOPTopControl.UpdateOutputTrim();
                        }

                        if (MySurfaceDM.EQSectionDisplay?.IsShown == true)
                        {
                            MyOPTopControl.UpdateEQToSelectedIndex(CH_NUMBER, CH_NUMBER);                            
                        }

                        if (DynamicsIsShown_OutputChannels == true)
                        {
                            MyOPTopControl.UpdateDynamicsToSelectedIndex(CH_NUMBER);
                        }
                    
                        BottomControlsOutputChannels MyOPBottomControl = (BottomControlsOutputChannels)MySurfaceDM.MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(MySurfaceDM.MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(CH_NUMBER, false));
                        
                        if (MySurfaceDM.OutPutExtWindow.Data != 0xFF)
                        {
                            MyOPBottomControl.UpdatePanLeftRightToSelectedIndex(CH_NUMBER);
                        }

                        // Update the GEQ layer.						
                        if (GEQLayerActive)
                        {
                            // The GEQ rebuild uses the current output strip and SelectedIndex, not
                            // CH_NUMBER.
                            GEQ_startingnumber = CurrentOutputStripIndex;
                            GEQ_Selectedswitch = SelectedIndex;                            
                            createAssignmentAndRunGEQ((ushort)GEQ_SELECTEDINDEX, GEQ_startingnumber, GEQ_Selectedswitch);
                            Console.WriteLine("Active GEQ");
                        }
                        break;
                    }

                case LayerLibItem.Libitem.Types.VCASetup:        // VCA
                    {
                        // Reset for custom VCA Functions                                              
                        CH_NUMBER--;        //Adjust from physical to ControllerObject array indexes                          
                        if (MySurfaceDM.UserOption_VcaPopOut_Alt_Screen_mode == 0)
                        {
                            // Pressing the VCA that is already popped out closes the popout. Any
                            // other VCA opens it.
                            if (VCA_PopoutChannel != CH_NUMBER || VCA_PopoutActive == false)
                            {
                                processVcaPopouRequest((byte)CH_NUMBER);
                            }
                            else
                            {
                                processVcaPopouRequest(0xFF);
                            }                            
                        }
                        else
                        {
                            // Validate that this Input can be popped out                            
                            if (VCA_PopoutChannel != CH_NUMBER)
                            {
                                if (MySurfaceDM.TestForVcaPopOutgroup(CH_NUMBER) == true)
                                {
                                    VCA_PopoutChannel = (ushort)CH_NUMBER;

                                    // The left-hand surface writes the right-hand group property
                                    // and the right-hand surface writes the left one.
                                    if (MySurfaceDM.IsThistheLefthandSurface == true)
                                    {
                                        MySurfaceDM.RightVcaPopoutGroup_Property = (byte)CH_NUMBER;
                                        MySurfaceDM.RightVcaPopoutGroup_Notify();
                                    }
                                    else
                                    {
                                        MySurfaceDM.LeftVcaPopoutGroup_Property = (byte)CH_NUMBER;
                                        MySurfaceDM.LeftVcaPopoutGroup_Notify();
                                    }

                                    // The switch update uses selectnum after the screen offset was
                                    // applied.
                                    updateSelectVcaSwitches(selectnum);
                                }
                                else
                                {
                                    VCA_PopoutChannel = 0xFF;

                                    if (MySurfaceDM.IsThistheLefthandSurface == true)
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
                                // A second press on the current popout VCA clears the group and
                                // the selection.
                                VCA_PopoutChannel = 0xFF;

                                if (MySurfaceDM.IsThistheLefthandSurface == true)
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
                    }
            }
        }

        public string FindName(CustomHardware.LayerType Type, int Number, string name)
        {
            // Types not handled below return a single space.
            string Answer = " ";

            switch (Type)
            {
                case LayerControllerObj.CustomHardware.LayerType.INPUT:   // Input.   
                    InputOutputMappingObj IP_MappingObject = ((MainSurfaceDm)this.Parent).I_O_MappingObj;

                    // Check for right side of stereo channel pair, if so the name will be name of leftside
                    if (IP_MappingObject.getMappedInputChannelFlag((ushort)Number) == ChannelModeTypeFlags.rightChannel)
                    {
                        // The right half of a stereo pair takes the name of its left partner.
                        // Example: mapped channel 7 gives name index 6.
                        Number = IP_MappingObject.getMappedInputChannel((ushort)Number);
                        Answer = BaseObject.SystemInputChannelNames[Number - 1];
                    }
                    else
                        Answer = BaseObject.SystemInputChannelNames[IP_MappingObject.getMappedInputChannel((ushort)Number)];
                    break;
                case LayerControllerObj.CustomHardware.LayerType.OUTPUT:   // Output.                        
                    OutputOutputMappingObj OP_MappingObject = ((MainSurfaceDm)this.Parent).O_O_MappingObj;
                    Answer = this.getScrollOrderOutputChannelNames(OP_MappingObject.getMappedOutputChannel((ushort)Number));
                    break;

                case LayerControllerObj.CustomHardware.LayerType.VCA:   //N.B. The VCA Index is never mapped at the moment and is a measure of the index of the array of controller names          
                    Answer = BaseObject.VcaControllerNames[Number];
                    break;

                case LayerControllerObj.CustomHardware.LayerType.MONITOR:   // Monitor                        

                    if (name == "LCR" || name == "Wedge" || name == "Phones" || name == "Monitor LR")
                        Answer = BaseObject.MonitorControllerName;
                    else
                    {
                        // Numbers at or beyond MaxMixChannels are shifted past the output channels
                        // before mapping. Example: with 16 mixes and 16 outputs, monitor 17 maps
                        // as 33.
                        if (Number >= BaseObject.MaxMixChannels) Number += BaseObject.MaxOutputChannels;
                        OutputOutputMappingObj OP_MappingObject4 = ((MainSurfaceDm)this.Parent).O_O_MappingObj;
                        Answer = this.getScrollOrderOutputChannelNames(OP_MappingObject4.getMappedOutputChannel((ushort)Number));
                    }
                    break;
                case LayerControllerObj.CustomHardware.LayerType.BLANK:   // Blank.    
                    Answer = "Dummy_Chan";
                    break;
                
            }
            return Answer;
        }
        #endregion

        #region Support Class Properties


        public bool VCA_PopoutActive
        {
            set
            {
                _VCA_PopoutActive = value;
                // The visibility update runs on every assignment, even when the value does not
                // change.
                MySurfaceDM.UpdateMoveChannelVisibilityFunction(value, value);
            }
            get { return _VCA_PopoutActive; }
        }

        public bool BUS_PopoutActive
        {
            set
            {
                _BUS_PopoutActive = value;            
            }
            get { return _BUS_PopoutActive; }
        }
        
        public int FollowGEQFreqProperty
        {
            get;set;            
        }
        public int FollowGEQProperty
        {
            set { _FollowGEQProperty = value; }
            get { return _FollowGEQProperty; }
        }
        public int FollowBusVCAProperty
        {
            set { _FollowBusVCAProperty = value; }
            get { return _FollowBusVCAProperty; }
        }

        public bool MultiBus_PopoutActive { get; set; }
        public bool Automated_VCA_RecallActive { get; set; }

        private bool IsShiftOn { get; set; }
        #endregion
    }

}
