/*
 * Copies selected parameter values from channel automation objects into a list of target cues, a
 * step the code calls a ripple. Five methods each handle one parameter group: input gain and rack
 * settings, dynamics, bus sends, faders and mutes, and output graphic EQ. They share one shape.
 * For each selected channel they pick the matching automation-object array and turn each selected
 * parameter into numeric IDs through AddRippleParameter. Then, for each target cue number, they
 * resolve a path beside the show file and call StoreRippleData and SaveEtype while holding the
 * shared CueLock. GetRackandPort helps the input method by mapping a channel's patched port to an
 * I/O rack and a port within it. Each method returns false after any failed add or logged
 * exception, but a failed add does not stop the remaining work.
 */
namespace Etype_CentreSurface
{
    using Galritra.Objects;
    using LorroFen;
    using LorroFen.DataAccess;
    using SharedResources;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;

    public partial class AutomationCtrlObj
    {
        /// <summary>
        /// Builds up to three kinds of parameter list per selected channel: one for the channel's
        /// own object in Cues, one per external rack in myParamsForRack, and one for LocalIO_Rack.
        /// Rack lists exist only for input channels, because myParamsForRack stays null for
        /// outputs. Every non-empty list is then written into each target cue. It is saved under
        /// the channel's system name, or under the rack object's Name for rack lists.
        /// </summary>
        private bool ApplyRippleForInputs(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            // result turns true only if the whole loop finishes without an exception. success
            // tracks AddRippleParameter outcomes separately, so one failed add marks the call as
            // failed without skipping the remaining channels or cues.
            bool result = false;
            bool success = true;

            try
            {
                // The A/B/VCA flags and the rack/port outputs are shared across channels. They are
                // recomputed or overwritten for each channel before they are read, so no value
                // carries over from the previous channel.
                bool isGainA;
                bool isGainB;
                bool isVca;
                int rack;
                int HPIndex;
                // A single cue master serves every store and save in this call. Its EType is
                // flagged and saved once per non-empty list per target cue.
                var myCueMstr = this.GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                // Loop through each selected channel
                foreach (SelectedRippleParams.ChannelSelection selectedChannel in SelectedParams.SelectedItems)
                {
                    // The lists are recreated for each channel, so parameters gathered for one
                    // channel are never stored into another channel's object.
                    List<Galritra.Objects.CueRippleParam> mySelectedParams = new List<Galritra.Objects.CueRippleParam>();
                    List<Galritra.Objects.CueRippleParam>[] myParamsForRack = null;
                    var myParamsForLocalRack = new List<Galritra.Objects.CueRippleParam>();

                    Galritra.Objects.AutomationSurfaceObject[] Cues;
                    if (selectedChannel.ChannelType == StaticCueData.ChannelType.Input)
                    {
                        mySelectedParams = new List<Galritra.Objects.CueRippleParam>();
                        // One list per possible rack, indexed by rack - 1. A channel patched to
                        // rack 1 fills index 0 and rack 2 fills index 1. Rack 0 goes to the
                        // separate local-rack list instead.
                        myParamsForRack = new List<Galritra.Objects.CueRippleParam>[Galritra.Objects.BaseObject.MaxNumberOfIoRacks];
                        for (int iR = 0; iR < Galritra.Objects.BaseObject.MaxNumberOfIoRacks; iR++) myParamsForRack[iR] = new List<Galritra.Objects.CueRippleParam>();

                        var temp = this.IpGainAutoArray;
                        Cues = temp;
                    }
                    else
                    {
                        // For output channels myParamsForRack stays null, and the rack loop in the
                        // store step skips it through its null check.
                        var temp = this.OpGainTrimAutoArray;
                        Cues = temp;
                    }

                    // Check for both Gain A and Gain B and Vca together
                    isGainA = selectedChannel.ParamsList.FindIndex(x => x == SelectedRippleParams.SelectableParams.GainA) >= 0;
                    isGainB = selectedChannel.ParamsList.FindIndex(x => x == SelectedRippleParams.SelectableParams.GainB) >= 0;
                    // Selecting VCA acts as if both A and B were selected: every A/B pair below
                    // tests isGainA | isVca or isGainB | isVca. With only GainB selected, just the
                    // B half of each pair is added.
                    isVca = selectedChannel.ParamsList.FindIndex(x => x == SelectedRippleParams.SelectableParams.VCA) >= 0;

                    // Loop through each selected fader parameters for a selected channel
                    foreach (SelectedRippleParams.SelectableParams WhichParam in selectedChannel.ParamsList)
                    {
                        // Each selectable parameter expands to a fixed set of IDs, added to the
                        // list in the order written. AddRippleParameter is still called after
                        // success has gone false, because &= evaluates its right side every time.
                        switch (WhichParam)
                        {
                            case SelectedRippleParams.SelectableParams.Hpf:
                                success &= this.AddRippleParameter(30u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(31u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(32u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(33u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                // IDs 28 and 29 are the same two values that GetRackandPort reads
                                // as the A and B port numbers. They therefore follow the A/B
                                // selection, while 30 to 33 are added whenever this parameter is
                                // chosen.
                                if (isGainA | isVca) success &= this.AddRippleParameter(28u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainB | isVca) success &= this.AddRippleParameter(29u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // These rack-based parameters are not stored on the channel object;
                            // the channel's current A or B port picks the rack object that
                            // receives them. Example: A patched to port 3 gives rack 1 and HPIndex
                            // 2, so ID 192 + 2 = 194 goes into myParamsForRack[0] for
                            // IORackControlObjArray[0].
                            case SelectedRippleParams.SelectableParams.Hpa:
                                if (isGainA | isVca)
                                {
                                    if (GetRackandPort('A', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        // A port above 184 makes GetRackandPort return true with
                                        // rack -1, which matches neither branch, so nothing is
                                        // added for that side.
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(192 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(192 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                if (isGainB | isVca)
                                {
                                    // The B lookup runs independently of A. When A and B resolve
                                    // to different racks, each rack's list gets its own entry;
                                    // when they resolve to the same rack, both go into that one
                                    // list.
                                    if (GetRackandPort('B', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(192 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(192 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                break;
                            // Same routing as the previous case with base 256. For example, port 3
                            // on rack 1 gives ID 258 in myParamsForRack[0].
                            case SelectedRippleParams.SelectableParams.Pad:
                                if (isGainA | isVca)
                                {
                                    if (GetRackandPort('A', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(256 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(256 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                if (isGainB | isVca)
                                {
                                    if (GetRackandPort('B', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(256 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(256 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                break;
                            // Same routing with base 320. For a local-rack port, HPIndex is port -
                            // 2 * ExternRackMaxInput - 1, as computed by GetRackandPort, and the
                            // entry goes to myParamsForLocalRack.
                            case SelectedRippleParams.SelectableParams.Polar:
                                if (isGainA | isVca)
                                {
                                    if (GetRackandPort('A', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(320 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(320 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                if (isGainB | isVca)
                                {
                                    if (GetRackandPort('B', selectedChannel.ChannelNo, out rack, out HPIndex))
                                    {
                                        if (rack > 0)
                                            success &= this.AddRippleParameter((uint)(320 + HPIndex), StaticCueData.ChannelType.Input, this.IORackControlObjArray[rack - 1], myParamsForRack[rack - 1]);
                                        else if (rack == 0)
                                            success &= this.AddRippleParameter((uint)(320 + HPIndex), StaticCueData.ChannelType.Input, this.LocalIO_Rack, myParamsForLocalRack);
                                    }
                                }
                                break;
                            // IDs 8 and 9 follow the A/B selection, while 23 and 25 are added
                            // whenever this parameter is selected.
                            case SelectedRippleParams.SelectableParams.AnalogueType:
                                if (isGainA | isVca) success &= this.AddRippleParameter(8u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainB | isVca) success &= this.AddRippleParameter(9u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(23u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(25u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            case SelectedRippleParams.SelectableParams.FluorescentFilter:
                                if (isGainA | isVca) success &= this.AddRippleParameter(4u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainB | isVca) success &= this.AddRippleParameter(5u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // Two A/B pairs are added: 12 and 14 when A or VCA is selected, 13 and
                            // 15 when B or VCA is selected.
                            case SelectedRippleParams.SelectableParams.Gate:
                                if (isGainA | isVca) success &= this.AddRippleParameter(12u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainB | isVca) success &= this.AddRippleParameter(13u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainA | isVca) success &= this.AddRippleParameter(14u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                if (isGainB | isVca) success &= this.AddRippleParameter(15u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // These IDs are tagged Output but are still read from the channel
                            // object chosen for Cues above.
                            case SelectedRippleParams.SelectableParams.WordLength:
                                success &= this.AddRippleParameter(0u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(1u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(2u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // IDs are added in the order 9, 10, 11, 5, 6, 7, 8, 3, and
                            // StoreRippleData receives them in that same order.
                            case SelectedRippleParams.SelectableParams.SrcFsTarget:
                                success &= this.AddRippleParameter(9u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(10u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(11u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(5u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(6u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(7u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(8u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(3u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;

                        }
                    }

                    // The target loop runs even when every list for this channel is empty. In that
                    // case the lock is still taken and the path resolved, but each store below is
                    // skipped by its own count check.
                    foreach (string targetCueNum in TargetCueNums)
                    {
                        // CueLock is reached through the type name, so it is static. Every store
                        // and save for one target cue runs while it is held, together with any
                        // other code that locks it.
                        lock (AutomationCtrlObj.CueLock)
                        {
                            string cueRef = myCue.GetReferenceFromCueNum(targetCueNum);
                            // The cue reference is joined to the folder that holds the show file,
                            // not to the show file path itself.
                            string cuePath = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);
                            if (mySelectedParams.Count > 0)
                            {
                                // EtypeLoadFlag is set before every StoreRippleData and SaveEtype
                                // pair, so each saved list goes through the same flagged state of
                                // the shared cue master.
                                myCueMstr.EType.EtypeLoadFlag = true;
                                Cues[selectedChannel.ChannelNo].StoreRippleData(mySelectedParams, cuePath, myCueMstr);
                                // Input channels are named through the SystemInputChannelNames
                                // array and outputs through getSystemOutputChannelNames. SaveEtype
                                // receives that name.
                                string myControlName = selectedChannel.ChannelType == StaticCueData.ChannelType.Input ? BaseObject.SystemInputChannelNames[selectedChannel.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)selectedChannel.ChannelNo);
                                myCueMstr.EType.SaveEtype(myControlName);
                            }

                            // Within the same target cue, each rack that gathered parameters gets
                            // its own store and a save under the rack object's Name.
                            for (int i = 0; i < BaseObject.MaxNumberOfIoRacks; i++)
                            {
                                if (myParamsForRack != null && myParamsForRack[i].Count > 0)
                                {
                                    myCueMstr.EType.EtypeLoadFlag = true;
                                    this.IORackControlObjArray[i].StoreRippleData(myParamsForRack[i], cuePath, myCueMstr);
                                    myCueMstr.EType.SaveEtype(((BaseObject)this.IORackControlObjArray[i]).Name);
                                }
                            }

                            // The local rack is stored and saved last for this cue, after the
                            // channel and the external racks.
                            if (myParamsForLocalRack != null && myParamsForLocalRack.Count > 0)
                            {
                                myCueMstr.EType.EtypeLoadFlag = true;
                                this.LocalIO_Rack.StoreRippleData(myParamsForLocalRack, cuePath, myCueMstr);
                                myCueMstr.EType.SaveEtype(((BaseObject)this.LocalIO_Rack).Name);
                            }
                        }
                    }
                }

                // Reached only if no exception escaped. Anything already stored for earlier
                // channels or cues before an exception is not undone.
                result = true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name and line and not rethrown, so
                // callers learn of it only through the false return.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            // The two flags are combined with &, so either one being false gives false.
            return result & success;
        }

        /// <summary>
        /// Reads the channel's A value (ID 28) or B value (ID 29) from IpGainAutoArray as a decimal
        /// port number and splits it into a rack and a zero-based port within that rack. Any
        /// character other than 'A' reads the B value. With E = ExternRackMaxInput, ports 1 to E
        /// map to rack 1, E+1 to 2E to rack 2, and 2E+1 to 184 to rack 0. Example: port E+5 gives
        /// rack 2, port 4. Returns false for a port of 0 or below, or on a parse failure.
        /// </summary>
        private bool GetRackandPort(char AorB, int channelNo, out int rackIndex, out int portWithinRack)
        {
            bool result = false;
            // Callers see these defaults when the lookup fails. A rackIndex of -1 matches neither
            // the rack > 0 nor the rack == 0 branch in ApplyRippleForInputs.
            rackIndex = -1;
            portWithinRack = 0;

            try
            {
                int port;
                // int.Parse throws on a non-numeric live value. The catch below logs it and the
                // method returns false with the defaults.
                if (AorB == 'A')
                    port = int.Parse(this.IpGainAutoArray[channelNo].GetLiveData(28u));
                else
                    port = int.Parse(this.IpGainAutoArray[channelNo].GetLiveData(29u));

                // A port of zero or below is treated as unpatched and leaves result false. Any
                // positive port sets result true, even one above 184 that no range below accepts.
                if (port > 0)
                {
                    result = true;
                    if (port <= Galritra.Objects.BaseObject.ExternRackMaxInput)
                    {
                        // Rack 1 uses ports counted from 1, so port 1 becomes index 0 and port E
                        // becomes E - 1.
                        rackIndex = 1;
                        portWithinRack = port - 1;
                    }
                    else if (port <= Galritra.Objects.BaseObject.ExternRackMaxInput * 2)
                    {
                        rackIndex = 2;
                        // For rack 2 the port is counted from E+1, so port E+1 becomes 0 and port
                        // 2E becomes E - 1.
                        portWithinRack = port - Galritra.Objects.BaseObject.ExternRackMaxInput - 1;
                    }
                    else if (port <= 184)
                    {
                        // Rack index 0 is the local rack, chosen by ApplyRippleForInputs through
                        // its rack == 0 branch. The port is counted from 2E+1, so port 2E+1
                        // becomes 0.
                        rackIndex = 0;
                        portWithinRack = port - Galritra.Objects.BaseObject.ExternRackMaxInput * 2 - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return result;
        }

        /// <summary>
        /// Gathers dynamics parameters per selected channel from IpDynAutoArray or OpDynAutoArray
        /// and tags every ID with the channel's own type through x. Unlike the input method, it
        /// visits the target cues only when the channel produced at least one parameter.
        /// </summary>
        private bool ApplyRippleForDynamics(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool success = true;

            try
            {
                var myCueMstr = this.GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);
                // x is reassigned in both branches for every channel before it is used, so no
                // channel's type carries over to the next.
                StaticCueData.ChannelType x = StaticCueData.ChannelType.Input;
                
                // Loop through each selected channel
                foreach (SelectedRippleParams.ChannelSelection selectedChannel in SelectedParams.SelectedItems)
                {
                    List<Galritra.Objects.CueRippleParam> mySelectedParams = new List<Galritra.Objects.CueRippleParam>();

                    Galritra.Objects.AutomationSurfaceObject[] Cues;
                    if (selectedChannel.ChannelType == StaticCueData.ChannelType.Input)
                    {
                        var temp = this.IpDynAutoArray;
                        Cues = temp;
                        x = StaticCueData.ChannelType.Input;
                    }
                    else
                    {
                        var temp = this.OpDynAutoArray;
                        Cues = temp;
                        x = StaticCueData.ChannelType.Output;
                    }
                    foreach (SelectedRippleParams.SelectableParams WhichParam in selectedChannel.ParamsList)
                    {
                        switch (WhichParam)
                        {
                            // DynamicTypeIP and DynamicTypeOP add the same IDs 0 to 5. The object
                            // they apply to depends only on the channel's type, not on which of
                            // the two was selected.
                            case SelectedRippleParams.SelectableParams.DynamicTypeIP:
                                success &= this.AddRippleParameter(0u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(1u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(2u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(3u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(4u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(5u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // The adds run in the order 14, 15, 16, 17, 21, 22, then 18, and the
                            // list keeps that order.
                            case SelectedRippleParams.SelectableParams.ThresholdGainIP:
                                success &= this.AddRippleParameter(14u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(15u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(16u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(17u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(21u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(22u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(18u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);                                
                                break;

                            case SelectedRippleParams.SelectableParams.CompressIP:
                                success &= this.AddRippleParameter(7u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(8u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(9u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(10u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(11u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(12u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            case SelectedRippleParams.SelectableParams.DynamicTypeOP:
                                success &= this.AddRippleParameter(0u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(1u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(2u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(3u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(4u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(5u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                            // This set shares IDs 7 to 10 with CompressIP but adds 13, 14 and 15
                            // instead of 11 and 12.
                            case SelectedRippleParams.SelectableParams.CompressOP:
                                success &= this.AddRippleParameter(7u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(8u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(9u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(10u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(13u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(14u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                success &= this.AddRippleParameter(15u, x, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                        }
                    }
                    // Skipping empty lists means no lock is taken and no cue is saved for a
                    // channel that selected nothing in this group.
                    if (mySelectedParams.Count > 0)
                    {
                        foreach (string targetCueNum in TargetCueNums)
                        {
                            lock (AutomationCtrlObj.CueLock)
                            {
                                myCueMstr.EType.EtypeLoadFlag = true;
                                string cueRef = myCue.GetReferenceFromCueNum(targetCueNum);
                                string cuePath = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);
                                Cues[selectedChannel.ChannelNo].StoreRippleData(mySelectedParams, cuePath, myCueMstr);
                                string myControlName = selectedChannel.ChannelType == StaticCueData.ChannelType.Input ? BaseObject.SystemInputChannelNames[selectedChannel.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)selectedChannel.ChannelNo);
                                myCueMstr.EType.SaveEtype(myControlName);
                            }
                        }                       
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return result & success;
        }

        /// <summary>
        /// For input channels, sends are chosen by bus mix type. For each slot id, the mix type is
        /// read live from AutoAudioDeviceManager, and the slot's first ten IDs are added when its
        /// type matches a selected kind. Output channels take every ID of every slot, but only when
        /// MatrixInMix is selected. IDs are laid out in blocks of BusSendSize, one block per slot.
        /// </summary>
        private bool ApplyRippleForBusSends(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool success = true;

            try
            {
                var myCueMstr = this.GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                // Loop through each selected channel
                foreach (SelectedRippleParams.ChannelSelection selectedChannel in SelectedParams.SelectedItems)
                {
                    // Cues starts as the input array. An output channel without MatrixInMix keeps
                    // it but gathers no parameters, so the store step is skipped for that channel.
                    Galritra.Objects.AutomationSurfaceObject[] Cues = IpBusAutoArray;
                    List<Galritra.Objects.CueRippleParam> mySelectedParams = new List<Galritra.Objects.CueRippleParam>();
                    int BusSendSize = AutoIpBusObj.SvIdInitTable.Length;

                    bool isMono = false;
                    bool isStereo = false;
                    bool isSum = false;
                    bool isType = false;
                    if (selectedChannel.ChannelType == StaticCueData.ChannelType.Input)  //Input Bus Send
                    {
                        var temp = this.IpBusAutoArray;
                        Cues = temp;
                        BusSendSize = AutoIpBusObj.SvIdInitTable.Length;
                        isMono = selectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.BusSendMono) >= 0;
                        isStereo = selectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.BusSendStereo) >= 0;
                        isSum = selectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.BusSendSum) >= 0;
                        // Selecting all three kinds sets isType, which accepts every slot whatever
                        // its mix type, including values other than 0, 1 and 2.
                        isType = isMono & isStereo & isSum;
                        if (isMono | isStereo | isSum)
                        {
                            uint j = 0;
                            for (uint id = 0; id < Galritra.Objects.BaseObject.MaxOutputChannels / 2; id++)
                            {
                                int myMixType = 0;
                                int busIsPre = 0;
                                // The mix type for slot id is read from live ID 71 + 2 * id, so
                                // slot 3 reads ID 77. A non-numeric value throws here and ends the
                                // whole call through the catch.
                                myMixType = int.Parse(this.AutoAudioDeviceManager.GetLiveData(71u + id * 2u));
                                busIsPre = int.Parse(this.AutoAudioDeviceManager.GetLiveData(72u + id * 2u));
                                // Mix type 0 is accepted when BusSendMono is selected, 1 with
                                // BusSendStereo, and 2 with BusSendSum; any slot passes when
                                // isType is set.
                                if (isType | (0 == myMixType & isMono) | (1 == myMixType & isStereo) | (2 == myMixType & isSum))
                                {
                                    // Only the first ten IDs of the block starting at j are added,
                                    // whatever BusSendSize is.
                                    success &= this.AddRippleParameter(j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(1 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(2 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(3 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(4 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(5 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(6 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(7 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(8 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                    success &= this.AddRippleParameter(9 + j, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                }
                                // j advances for every slot, matched or not, so slot id's block
                                // always starts at id * BusSendSize. For example, slot 2 starts at
                                // 2 * BusSendSize.
                                j = j + (uint)BusSendSize;
                            }
                        }
                    }
                    else if (selectedChannel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.MatrixInMix) >= 0)  //Output Bus Send
                    {
                        var temp = this.OpBusAutoArray;
                        Cues = temp;
                        BusSendSize = AutoOpBusObj.SvIdInitTable.Length;
                        uint j = 0;
                        for (uint id = 0; id < Galritra.Objects.BaseObject.MaxOutputChannels / 2; id++)
                        {
                            // Every ID of every block is added: MaxOutputChannels / 2 blocks of
                            // BusSendSize each, so the list holds their product.
                            for (uint i = 0; i < BusSendSize; i++)
                            {
                                success &= this.AddRippleParameter(j + i, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                            }
                            j += (uint)BusSendSize;
                        }
                    }

                    // Parameters are stored into the object at the channel's index in whichever
                    // array Cues ended up pointing to.
                    if (Cues != null && mySelectedParams.Count > 0)
                    {
                        foreach (string targetCueNum in TargetCueNums)
                        {
                            lock (AutomationCtrlObj.CueLock)
                            {
                                string cueRef = myCue.GetReferenceFromCueNum(targetCueNum);
                                string cuePath = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);
                                myCueMstr.EType.EtypeLoadFlag = true;
                                Cues[selectedChannel.ChannelNo].StoreRippleData(mySelectedParams, cuePath, myCueMstr);
                                string myControlName = selectedChannel.ChannelType == StaticCueData.ChannelType.Input ? BaseObject.SystemInputChannelNames[selectedChannel.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)selectedChannel.ChannelNo);
                                myCueMstr.EType.SaveEtype(myControlName);
                            }
                        }
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return result & success;
        }

        /// <summary>
        /// Input channels read from IPFaderArray and output channels from OpFaderAutoArray. In
        /// both, a fader selection adds ID 0 and a mute selection adds ID 1. The Op variants differ
        /// only in tagging the ID as Output.
        /// </summary>
        private bool ApplyRippleForFadersAndMute(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool success = true;

            try
            {
                var myCueMstr = this.GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                // Loop through each selected channel
                foreach (SelectedRippleParams.ChannelSelection selectedChannel in SelectedParams.SelectedItems)
                {                    
                    List<Galritra.Objects.CueRippleParam> mySelectedParams = new List<Galritra.Objects.CueRippleParam>();

                    Galritra.Objects.AutomationSurfaceObject[] Cues;
                    if (selectedChannel.ChannelType == StaticCueData.ChannelType.Input)
                    {
                        var temp = this.IPFaderArray;
                        Cues = temp;
                    }
                    else
                    {
                        var temp = this.OpFaderAutoArray;
                        Cues = temp;
                    }

                    // Loop through each selected fader parameters for a selected channel
                    foreach (SelectedRippleParams.SelectableParams WhichParam in selectedChannel.ParamsList)
                    {
                        // Parameters not listed in this switch add nothing, so a selection list
                        // that mixes groups contributes only its fader and mute entries here.
                        switch (WhichParam)
                        {
                            case SelectedRippleParams.SelectableParams.Fader:
                                success &= this.AddRippleParameter(0u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;

                            case SelectedRippleParams.SelectableParams.Mute:
                                success &= this.AddRippleParameter(1u, StaticCueData.ChannelType.Input, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;

                            case SelectedRippleParams.SelectableParams.OpFader:
                                success &= this.AddRippleParameter(0u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;

                            case SelectedRippleParams.SelectableParams.OpMute:
                                success &= this.AddRippleParameter(1u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                break;
                        }
                    }

                    // As in the other methods, the lock and the save are skipped for channels that
                    // gathered nothing.
                    if (mySelectedParams.Count > 0)
                    {
                        foreach (string targetCueNum in TargetCueNums)
                        {
                            lock (AutomationCtrlObj.CueLock)
                            {
                                myCueMstr.EType.EtypeLoadFlag = true;
                                string cueRef = myCue.GetReferenceFromCueNum(targetCueNum);
                                string cuePath = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);
                                Cues[selectedChannel.ChannelNo].StoreRippleData(mySelectedParams, cuePath, myCueMstr);
                                string myControlName = selectedChannel.ChannelType == StaticCueData.ChannelType.Input ? BaseObject.SystemInputChannelNames[selectedChannel.ChannelNo] : BaseObject.getSystemOutputChannelNames((ushort)selectedChannel.ChannelNo);
                                myCueMstr.EType.SaveEtype(myControlName);
                            }
                        }                            
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
            return result & success;
        }

        /// <summary>
        /// Handles output channels only; input channels are skipped before any parameter is
        /// gathered. Selecting OpGEQ adds ID 31 first, then IDs 0 to 30, 32 parameters in all. They
        /// are stored in the channel's object in OpGEQAutoArray and saved under the output channel
        /// name.
        /// </summary>
        private bool ApplyRippleForGEQ(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool result = false;
            bool success = true;

            try
            {
                var myCueMstr = this.GetThreadLocalCueMaster(StaticCueData.CueSaveType.SaveRipple);

                // Loop through each selected channel
                foreach (SelectedRippleParams.ChannelSelection selectedChannel in SelectedParams.SelectedItems)
                {
                    List<Galritra.Objects.CueRippleParam> mySelectedParams = new List<Galritra.Objects.CueRippleParam>();

                    Galritra.Objects.AutomationSurfaceObject[] Cues;
                    // continue skips input channels entirely, so Cues is assigned only for outputs
                    // and no input name is ever needed below.
                    if (selectedChannel.ChannelType == StaticCueData.ChannelType.Input)
                        continue;
                    else
                    {
                        var temp = this.OpGEQAutoArray;
                        Cues = temp;
                    }

                    // Loop through each selected fader parameters for a selected channel
                    foreach (SelectedRippleParams.SelectableParams WhichParam in selectedChannel.ParamsList)
                    {
                        switch (WhichParam)
                        {
                            case SelectedRippleParams.SelectableParams.OpGEQ:
                                success &= this.AddRippleParameter(31u, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                // The bound is inclusive, so 31 values, 0 through 30, follow ID 31
                                // in the list.
                                for (uint lo = 0u; lo <= 30u; lo++)
                                {
                                    success &= this.AddRippleParameter(lo, StaticCueData.ChannelType.Output, Cues[selectedChannel.ChannelNo], mySelectedParams);
                                }
                                break;

                            default:
                                break;
                        }
                    }

                    if (mySelectedParams.Count > 0)
                    {
                        foreach (string targetCueNum in TargetCueNums)
                        {
                            lock (AutomationCtrlObj.CueLock)
                            {
                                myCueMstr.EType.EtypeLoadFlag = true;
                                string cueRef = myCue.GetReferenceFromCueNum(targetCueNum);
                                string cuePath = Path.Combine(Path.GetDirectoryName(ShowLocation), cueRef);
                                Cues[selectedChannel.ChannelNo].StoreRippleData(mySelectedParams, cuePath, myCueMstr);
                                // Only the output name lookup is used here, because input channels
                                // never reach this point.
                                string myControlName = BaseObject.getSystemOutputChannelNames((ushort)selectedChannel.ChannelNo);
                                myCueMstr.EType.SaveEtype(myControlName);
                            }
                        }                            
                    }
                }

                result = true;
            }
            catch (Exception ex)
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format(
                    "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name,
                    SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            // The same combination as the other methods: false after any logged exception or any
            // failed add, true only when both hold.
            return result & success;
        }
    }
}
