/*
 * Copies selected live parameter values from channel controls, and from IO rack controls, into a
 * list of existing cue files so that a change ripples through those cues. Each ApplyRippleFor
 * method walks the selected channels and turns each ticked item into fixed parameter indices
 * through AddRippleParameter, building one list per channel. For every target cue it then finds
 * the cue file next to the show file, sets the load flag on a cue master from
 * GetThreadLocalCueMaster, stores the list with StoreRippleData and saves it under the control's
 * name. Input ripples also send source-related parameters to the local or an external IO rack,
 * chosen by GetRackandPort from the channel's live A and B source ports. All cue writes happen
 * inside AutomationSurfaceObject.CueLock, taken once per cue.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Galritra;
using Galritra.Data;
using Galritra.Objects;
using SharedResources;
using static LorroFen.SelectedRippleParams;
using static Etype_CentreSurface.AutomationCtrlObj;

using LorroFen;
using LorroFen.DataAccess;

using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// This is the Automation Object for the System
    /// </summary>
    public partial class AutomationCtrlObj : AutomationSurfaceObject, IDisposable
    {
        // Common Code for checkbox filtering applied to inputs and outputs, accounting for attached IO Racks load/save data involved
        private bool ApplyRippleForInputs(List<string> TargetCueNums, CueRepository myCue, 
                SelectedRippleParams SelectedParams, string ShowLocation)
        {
            // rval becomes true only if the whole loop finishes without an exception. tempOk
            // collects the result of every AddRippleParameter call. The two are combined on
            // return, so either kind of failure makes the method return false.
            bool rval = false;
            bool tempOk = true;

            try
            {
                // These flags record whether gain, mute A or mute B was ticked for the current
                // channel. They are recomputed for each selection, and most cases below use them
                // to decide whether the A-side or the B-side copy of a parameter is taken.
                bool GainCBactive = false;
                bool MuteACBactive = false;
                bool MuteBCBactive = false;

                // One cue master is fetched up front and reused for every channel and every target
                // cue. Its EType load flag is set again before each store, so no earlier store has
                // to leave it in a particular state.
                CueMaster tempCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.MIDI);

                foreach (SelectedRippleParams.ChannelSelection csel in SelectedParams.SelectedItems)
                {
                    // parray is indexed by csel.ChannelNo everywhere below, so the channel number
                    // must be a valid index into whichever array is chosen.
                    AutomationSurfaceObject[] parray;
                    List<CueRippleParam> paramlist = new List<CueRippleParam>();

                    // IO rack/input data storage split for local model and External Racks
                    //          ! Input channels are treated as channel types 0
                    List<CueRippleParam>[] racklist = null;
                    // Parameters for the local rack are collected here. For output selections
                    // nothing is added, so the local-rack store below is skipped.
                    List<CueRippleParam> lclist = new List<CueRippleParam>(); // local

                    // Only input selections get one list per possible external rack. For outputs
                    // racklist stays null, and the rack-store loop tests for that.
                    if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                    {
                        paramlist = new List<CueRippleParam>();
                        racklist = new List<CueRippleParam>[BaseObject.MaxNumberOfIoRacks];
                        for (int i = 0; i < BaseObject.MaxNumberOfIoRacks; i++)
                        {
                            racklist[i] = new List<CueRippleParam>();
                        }
                        // Input selections take their channel parameters from the input gain
                        // controls, and output selections from the output gain/trim controls.
                        parray = IpGainAutoArray;
                    }
                    else
                    {
                        parray = OpGainTrimAutoArray;
                    }

                    // The three flags are computed from the whole ParamsList before the switch
                    // runs. Their effect therefore does not depend on where gain or mute sits in
                    // the list relative to the other ticked items.
                    GainCBactive = csel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.INPUT_LEVEL) >= 0;
                    MuteACBactive = csel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.A_MUTE) >= 0;
                    MuteBCBactive = csel.ParamsList.FindIndex(p => p == SelectedRippleParams.SelectableParams.B_MUTE) >= 0;

                    // Each ticked item adds its own fixed parameter indices. An item with no case
                    // in this switch adds nothing.
                    foreach (var csparam in csel.ParamsList)
                    {
                        // rackIndex and portWithinRack hold the A-source lookup and the pair
                        // ending in 2 hold the B-source lookup, so the two lookups in one case
                        // never overwrite each other.
                        int rackIndex, portWithinRack, rackIndex2, portWithinRack2;
                        switch (csparam)
                        {
                            case SelectableParams.INPUT_RCM:
                                // The &= operator on bool does not short-circuit. Every
                                // AddRippleParameter call therefore still runs after an earlier
                                // one has failed, and tempOk only remembers that some call
                                // returned false.
                                tempOk &= AddRippleParameter(30u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(31u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(32u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(33u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                // Index 28 is the live value GetRackandPort reads as the A source
                                // port, and 29 the B source port. Each is kept only when gain or
                                // the matching mute was ticked.
                                if (GainCBactive || MuteACBactive)
                                {
                                    tempOk &= AddRippleParameter(28u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteBCBactive)
                                {
                                    tempOk &= AddRippleParameter(29u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                break;
                            case SelectableParams.INPUT_SOURCE_A:
                                // Source settings are stored on the rack that owns the port, not
                                // on the channel. GetRackandPort turns the channel's live A source
                                // into a rack index and a zero-based port, and the index stored is
                                // 192 plus that port. For example, rack 2 port 3 gives index 195,
                                // added through IORackControlObjArray[1] into racklist[1].
                                if ((GainCBactive || MuteACBactive) && GetRackandPort('A', csel.ChannelNo,
                                        out rackIndex, out portWithinRack))
                                {
                                    // Rack numbers 1 and 2 map to array slot rackIndex-1, and rack
                                    // 0 is the local rack. A rackIndex of -1, returned for a
                                    // source port above 184, matches neither branch and adds
                                    // nothing.
                                    if (rackIndex > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(192 + portWithinRack),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex-1], racklist[rackIndex-1]);
                                    }
                                    else if (rackIndex ==0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(192 + portWithinRack),
                                            StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                // The B source is handled the same way with its own rack and port.
                                // A and B may therefore add entries to two different racks, or
                                // both to the same list.
                                if ((GainCBactive || MuteBCBactive) && GetRackandPort('B', csel.ChannelNo,
                                        out rackIndex2, out portWithinRack2))
                                {
                                    if (rackIndex2 > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(192 + portWithinRack2),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex2 - 1], racklist[rackIndex2 - 1]);
                                    }
                                    else if (rackIndex2 == 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(192 + portWithinRack2),
                                            StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                break;
                            case SelectableParams.CLOCK_SLIP:
                                // This uses the same routing as the source case, with a base of
                                // 256 instead of 192. For example, port 3 on the local rack gives
                                // index 259 in lclist.
                                if ((GainCBactive || MuteACBactive) && GetRackandPort('A', csel.ChannelNo, 
                                        out rackIndex, out portWithinRack))
                                {
                                    if (rackIndex > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(256 + portWithinRack),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex-1], racklist[rackIndex-1]);
                                    }
                                    else if (rackIndex == 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(256 + portWithinRack),                                                
                                                StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                if ((GainCBactive || MuteBCBactive) && GetRackandPort('B', csel.ChannelNo, 
                                        out rackIndex2, out portWithinRack2))
                                {
                                    if (rackIndex2 > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(256 + portWithinRack2),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex2-1], racklist[rackIndex2-1]);
                                    }
                                    else if (rackIndex2 == 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(256 + portWithinRack2),
                                                StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                break;
                            case SelectableParams.SAMPLE_RATE_CONV:
                                // This uses the same routing again with a base of 320. The three
                                // rack-level items thus differ only in base, each adding the port
                                // offset.
                                if ((GainCBactive || MuteACBactive) && GetRackandPort('A', csel.ChannelNo, 
                                        out rackIndex, out portWithinRack))
                                {
                                    if (rackIndex > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(320 + portWithinRack),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex-1], racklist[rackIndex-1]);
                                    }
                                    else if (rackIndex == 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(320 + portWithinRack),
                                                StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                if ((GainCBactive || MuteBCBactive) && GetRackandPort('B', csel.ChannelNo,
                                        out rackIndex2, out portWithinRack2))
                                {
                                    if (rackIndex2 > 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(320 + portWithinRack2),
                                                StaticCueData.ChannelType.INPUT_CHANNEL,
                                                IORackControlObjArray[rackIndex2 - 1], racklist[rackIndex2 - 1]);
                                    }
                                    else if (rackIndex2 == 0)
                                    {
                                        tempOk &= AddRippleParameter((uint)(320 + portWithinRack2),
                                                StaticCueData.ChannelType.INPUT_CHANNEL, LocalIO_Rack, lclist);
                                    }
                                }
                                break;
                            case SelectableParams.INPUT_GAIN:
                                // Indices 8 and 9 follow the A/B condition pattern, while 23 and
                                // 25 are added whenever this item is ticked.
                                if (GainCBactive || MuteACBactive)
                                {
                                    tempOk &= AddRippleParameter(8u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteBCBactive)
                                {
                                    tempOk &= AddRippleParameter(9u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                tempOk &= AddRippleParameter(23u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(25u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.INPUT_EQ:
                                // The four indices alternate between sides: 12 and 14 need gain or
                                // mute A, and 13 and 15 need gain or mute B.
                                if (GainCBactive || MuteACBactive)
                                {
                                    tempOk &= AddRippleParameter(12u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteBCBactive)
                                {
                                    tempOk &= AddRippleParameter(13u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteACBactive)
                                {
                                    tempOk &= AddRippleParameter(14u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteBCBactive)
                                {
                                    tempOk &= AddRippleParameter(15u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                break;
                            case SelectableParams.DYNAMICS_ON:
                                // Index 4 is taken on the A condition and 5 on the B condition, as
                                // with the other paired indices.
                                if (GainCBactive || MuteACBactive)
                                {
                                    tempOk &= AddRippleParameter(4u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                if (GainCBactive || MuteBCBactive)
                                {
                                    tempOk &= AddRippleParameter(5u, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                break;
                            // The output items add their indices unconditionally, tagged
                            // OUTPUT_CHANNEL, and ignore the gain and mute flags.
                            case SelectableParams.OUTPUT_TRIM:
                                tempOk &= AddRippleParameter(0u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(1u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(2u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.OUTPUT_TRIM_SETTINGS:
                                // Indices are added in the order written (9, 10, 11, then 5 to 8,
                                // then 3), and paramlist keeps that order when it is passed to
                                // StoreRippleData.
                                tempOk &= AddRippleParameter(9u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(10u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(11u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(5u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(6u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(7u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(8u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(3u, StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                        }
                    }
                    // The lists are built once per channel and then written into every target cue,
                    // so the same values are copied into each cue file.
                    foreach (var cnum in TargetCueNums)
                    {
                        // The lock covers finding the file and all stores and saves for this cue.
                        // The channel and rack writes for one cue therefore cannot interleave with
                        // another writer that holds CueLock.
                        lock (AutomationSurfaceObject.CueLock)
                        {
                            string xname = myCue.GetReferenceFromCueNum(cnum);
                            // The cue file is expected in the same directory as the show file,
                            // with its name supplied by the repository from the cue number.
                            string filename = Path.Combine(Path.GetDirectoryName(ShowLocation), xname);

                            // An empty channel list skips the channel store. This happens when
                            // only rack-level items were ticked.
                            if (paramlist.Count > 0)
                            {
                                // The load flag is set before StoreRippleData and the result is
                                // saved right after under the control's name. The same
                                // flag-store-save order repeats below for each rack and for the
                                // local rack.
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                parray[csel.ChannelNo].StoreRippleData(paramlist, filename, tempCueMaster);
                                string ectlname;  // Name of the affected control
                                if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                                {
                                    // Input controls are named from SystemInputChannelNames and
                                    // output controls through getSystemOutputChannelNames, both
                                    // keyed by the channel number.
                                    ectlname = BaseObject.SystemInputChannelNames[csel.ChannelNo];
                                }
                                else
                                {
                                    ectlname = BaseObject.getSystemOutputChannelNames((ushort)csel.ChannelNo);
                                }
                                tempCueMaster.EType.SaveEtype(ectlname);
                            }
                            // Additional data handling for external IO RACK state saved in each cue
                            //                              Store rack control data for each applicable IO Rack
                            for (int r = 0; r < BaseObject.MaxNumberOfIoRacks; r++)
                            {
                                // The null test runs first, so for output selections the Count
                                // check is never reached.
                                if ((racklist != null) && (racklist[r].Count > 0))
                                {
                                    tempCueMaster.EType.EtypeLoadFlag = true;
                                    IORackControlObjArray[r].StoreRippleData(racklist[r],
                                        filename, tempCueMaster);
                                    // Each rack's data is saved under that rack control's own
                                    // Name, not under the channel's name.
                                    tempCueMaster.EType.SaveEtype(((BaseObject)IORackControlObjArray[r]).Name);
                                }
                            }

                            // Additional data handling for internal IO RACK state saved in each cue
                            if ((lclist != null) && (lclist.Count > 0))
                            {
                                // The local rack follows the same flag, store, save sequence,
                                // keyed by its own Name.
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                LocalIO_Rack.StoreRippleData(lclist, filename, tempCueMaster);
                                tempCueMaster.EType.SaveEtype(((BaseObject)LocalIO_Rack).Name);
                            }
                        }
                    }
                }
                // This is reached only after every selection and every cue has been processed. If
                // an exception occurs, rval stays false, and cues already written before the
                // exception keep their new data.
                rval = true;
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name and line and not rethrown. Callers
                // see the failure only through the false return.
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            // The non-short-circuit & of the two flags is true only when no exception occurred and
            // every parameter add succeeded.
            return rval & tempOk;
        }

        /// <summary>
        /// Routine to determine the rack and port within the rack for the specified A or B
        ///      control input
        /// </summary>
        /// <param name="AorB">Input A or input B</param>
        /// <param name="channelNo">The channel number of the control
        ///     (corresponds to Input socket number)</param>
        /// <param name="rackIndex">The out index of the Rack - 0 for the local rack, 1 or 2 for an external rack</param>
        /// <param name="portWithinRack">Zero-based port number within the rack</param>
        /// <returns>Returns True if a source port is assigned, otherwise false</returns>
        private bool GetRackandPort(char AorB, int channelNo, out int rackIndex, out int portWithinRack)
        {
            // Both outputs start at defaults (rack -1, port 0), so an unassigned port or a failed
            // parse returns false with these values. The A source is read from live value 28 and
            // the B source from 29 of the channel's input gain control. A non-numeric value makes
            // int.Parse throw; the exception is logged here and the method returns false.
            bool rval = false;
            rackIndex = -1;
            portWithinRack = 0;

            try
            {
                int sourcePort;
                if (AorB=='A')
                {
                    sourcePort = int.Parse(IpGainAutoArray[channelNo].GetLiveData(28u));
                } else
                {
                    sourcePort = int.Parse(IpGainAutoArray[channelNo].GetLiveData(29u));
                }

                // A source port of zero or below means no source is assigned, so the result stays
                // false and rackIndex stays -1.
                if ( sourcePort > 0)
                {
                    rval = true;
                    // Writing N for ExternRackMaxInput, ports 1 to N belong to rack 1 and ports
                    // N+1 to 2N to rack 2. For example, source port N+4 gives rack 2, port 3.
                    if (sourcePort <= BaseObject.ExternRackMaxInput)
                    {
                        rackIndex = 1;
                        portWithinRack = sourcePort - 1;
                    } else if (sourcePort <= (BaseObject.ExternRackMaxInput) *2 )
                    {
                        rackIndex = 2;
                        portWithinRack = sourcePort - BaseObject.ExternRackMaxInput -1;
                    } else if (sourcePort <= 184)
                    {
                        // The local rack is numbered after both external racks, so source port
                        // 2N+1 is local port 0. Ports above 184 return true but leave rackIndex at
                        // -1.
                        rackIndex = 0;
                        portWithinRack = sourcePort - BaseObject.ExternRackMaxInput*2 - 1;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return rval;
        }


        /// <summary>
        /// Follows the same build-then-store scheme as the input ripple, but uses the dynamics
        /// controls and does no rack routing. chtype follows the selection's channel type and is
        /// passed on every add.
        /// </summary>
        private bool ApplyRippleForDynamics(List<string> TargetCueNums, CueRepository myCue,
            SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool rval = false;
            bool tempOk = true;

            try
            {
                CueMaster tempCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.MIDI);
                // chtype is reassigned for each selection below, so its initial value never
                // carries over into a store.
                StaticCueData.ChannelType chtype = StaticCueData.ChannelType.INPUT_CHANNEL;

                foreach (SelectedRippleParams.ChannelSelection csel in SelectedParams.SelectedItems)
                {
                    AutomationSurfaceObject[] parray;
                    List<CueRippleParam> paramlist = new List<CueRippleParam>();

                    if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                    {
                        parray = IpDynAutoArray;
                        chtype = StaticCueData.ChannelType.INPUT_CHANNEL;
                    }
                    else
                    {
                        parray = OpDynAutoArray;
                        chtype = StaticCueData.ChannelType.OUTPUT_CHANNEL;
                    }

                    foreach (SelectedRippleParams.SelectableParams csparam in csel.ParamsList)
                    {
                        switch (csparam)
                        {
                            // The dynamics enables item and the reduce enables item both use
                            // indices 0 to 5. Ticking both calls AddRippleParameter twice for each
                            // of those indices on the same list.
                            case SelectableParams.DYNAMICS_PARAM_ENABLES:
                                tempOk &= AddRippleParameter(0u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(1u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(2u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(3u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(4u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(5u, chtype, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.GATE_PARAM:
                                // The gate indices are added in the order 14 to 17, then 21 and
                                // 22, then 18.
                                tempOk &= AddRippleParameter(14u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(15u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(16u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(17u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(21u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(22u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(18u, chtype, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.DYNAMICS_PARAM:
                                // Indices 7 to 12 are added in ascending order for the dynamics
                                // parameter item.
                                tempOk &= AddRippleParameter(7u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(8u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(9u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(10u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(11u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(12u, chtype, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.REDUCE_PARAM_ENABLES:
                                tempOk &= AddRippleParameter(0u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(1u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(2u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(3u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(4u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(5u, chtype, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.REDUCE_PARAM:
                                // The reduce item shares indices 7 to 10 with the dynamics item
                                // but then continues with 13 to 15 instead of 11 and 12.
                                tempOk &= AddRippleParameter(7u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(8u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(9u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(10u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(13u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(14u, chtype, parray[csel.ChannelNo], paramlist);
                                tempOk &= AddRippleParameter(15u, chtype, parray[csel.ChannelNo], paramlist);
                                break;
                        }
                    }

                    // Here the emptiness test sits outside the cue loop, so a channel with no
                    // matching items takes no lock and resolves no file.
                    if (paramlist.Count > 0)
                    {
                        foreach (var cnum in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                // The flag is set first and the store and save follow, in the same
                                // order as the input ripple uses.
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                string xname = myCue.GetReferenceFromCueNum(cnum);
                                string filename = Path.Combine(Path.GetDirectoryName(ShowLocation), xname);
                                parray[csel.ChannelNo].StoreRippleData(paramlist, filename, tempCueMaster);
                                string ectlname;  // Name of the affected control
                                if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                                {
                                    ectlname = BaseObject.SystemInputChannelNames[csel.ChannelNo];
                                }
                                else
                                {
                                    ectlname = BaseObject.getSystemOutputChannelNames((ushort)csel.ChannelNo);
                                }
                                tempCueMaster.EType.SaveEtype(ectlname);
                            }
                        }
                    }
                }
                rval = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return rval & tempOk;
        }

        /// <summary>
        /// Copies bus send levels. For input selections it copies ten parameters per bus block,
        /// choosing blocks by comparing each block's live state with the ticked T, X and Y items.
        /// For output selections it copies every parameter of every block when the bus sends item
        /// is ticked.
        /// </summary>
        private bool ApplyRippleForBusSends(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool rval = false;
            bool tempOk = true;

            try
            {
                CueMaster tempCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.MIDI);


                foreach (SelectedRippleParams.ChannelSelection csel in SelectedParams.SelectedItems)
                {
                    AutomationSurfaceObject[] parray = IpBusAutoArray;
                    List<CueRippleParam> paramlist = new List<CueRippleParam>();
                    // spc is the length of the bus object's id table. It is used as the stride
                    // between the index ranges of consecutive blocks.
                    int spc = AutoIpBusObj.SvIdInitTable.Length;    // Spacing for IpBusObj

                    // These flags are set only for input selections. They stay false for outputs,
                    // where only the bus sends item is checked.
                    bool tapp = false;
                    bool xapp = false;
                    bool yapp = false;
                    bool busAppA = false;

                    if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                    {
                        parray = IpBusAutoArray;
                        spc = AutoIpBusObj.SvIdInitTable.Length;    // Spacing for IpBusObj
                        tapp = csel.ParamsList.FindIndex(p => p == SelectableParams.T_BUS_APP) >= 0;
                        xapp = csel.ParamsList.FindIndex(p => p == SelectableParams.X_BUS_APP) >= 0;
                        yapp = csel.ParamsList.FindIndex(p => p == SelectableParams.Y_BUS_APP) >= 0;
                        // Ticking T, X and Y together makes every block qualify, whatever its
                        // state.
                        busAppA = tapp && xapp && yapp;
                        if (tapp || xapp || yapp)
                        {
                            uint idx = 0;
                            // There is one block per pair of output channels. Block f reads its
                            // state from the device manager's live value at 71 + 2f, so block 2
                            // reads 75. A non-numeric value throws, which ends the whole method
                            // with a false result.
                            for (uint f = 0; f < (BaseObject.MaxOutputChannels / 2); f++)
                            {
                                // Get the Force target for this contact block
                                int tstate = int.Parse(AutoAudioDeviceManager.GetLiveData(71u + (f * 2)));
                                int bstate = int.Parse(AutoAudioDeviceManager.GetLiveData(72u + (f * 2)));
                                // A block qualifies when all three items are ticked, or when its
                                // state is 0 with T ticked, 1 with X ticked, or 2 with Y ticked.
                                // Any other state value skips the block.
                                if ((busAppA) || (((tstate == 0) && (tapp)) || ((tstate == 1) && (xapp)) || ((tstate == 2) && (yapp))))
                                {
                                    // Only the first ten indices of a qualifying block, idx to
                                    // idx+9, are copied. For example, block 2 covers 2*spc to
                                    // 2*spc+9.
                                    tempOk &= AddRippleParameter(idx, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 1, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 2, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 3, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 4, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 5, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 6, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 7, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 8, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    tempOk &= AddRippleParameter(idx + 9, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                // idx advances for every block, whether it qualified or not, so
                                // block f always starts at f*spc.
                                idx += (uint)(spc); // Spacing for IpBusObj
                            }
                        }
                    }
                    else
                    {
                        //Only one level of send mix is required.
                        if (csel.ParamsList.FindIndex(p => p == SelectableParams.BUS_SENDS) >= 0)
                        {
                            // Output selections switch to the output bus controls and to the
                            // stride of that object's own id table.
                            parray = OpBusAutoArray;
                            spc = AutoOpBusObj.SvIdInitTable.Length;    // Spacing for OpBusObj
                                                                        //Just dump all of the parameters, as there is only one level of bus app from the bus.
                            {
                                uint idx = 0;

                                for (uint f = 0; f < (BaseObject.MaxOutputChannels / 2); f++)
                                {
                                    // Every index from 0 to spc-1 in every block is added, giving
                                    // (MaxOutputChannels/2)*spc calls in total.
                                    for (uint d = 0; d < spc; d++)
                                    {
                                        tempOk &= AddRippleParameter(idx + d, StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                    }

                                    idx += (uint)(spc); // Spacing for OpBusObj
                                }
                            }
                        }
                    }
                    // For an output selection without the bus sends item, paramlist is empty here
                    // and nothing is stored for that channel.
                    if ((parray != null) && (paramlist.Count > 0))
                    {
                        foreach (var cnum in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                string xname = myCue.GetReferenceFromCueNum(cnum);
                                string filename = Path.Combine(Path.GetDirectoryName(ShowLocation), xname);
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                parray[csel.ChannelNo].StoreRippleData(paramlist, filename, tempCueMaster);
                                string ectlname;  // Name of the affected control
                                if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                                {
                                    ectlname = BaseObject.SystemInputChannelNames[csel.ChannelNo];
                                }
                                else
                                {
                                    ectlname = BaseObject.getSystemOutputChannelNames((ushort)csel.ChannelNo);
                                }
                                tempCueMaster.EType.SaveEtype(ectlname);
                            }
                        }
                    }
                }
                rval = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return rval & tempOk;
        }

        /// <summary>
        /// Copies fader and mute values, one index per ticked item. Input selections read from
        /// IPFaderArray and output selections from OpFaderAutoArray, and the stores follow the same
        /// per-cue pattern as the other ripples.
        /// </summary>
        private bool ApplyRippleForFadersAndMute(List<string> TargetCueNums, CueRepository myCue, SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool rval = false;
            bool tempOk = true;

            try
            {
                CueMaster tempCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.MIDI);

                foreach (SelectedRippleParams.ChannelSelection csel in SelectedParams.SelectedItems)
                {
                    AutomationSurfaceObject[] parray;
                    List<CueRippleParam> paramlist = new List<CueRippleParam>();

                    if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                    {
                        parray = IPFaderArray;
                    }
                    else
                    {
                        parray = OpFaderAutoArray;
                    }

                    foreach (SelectedRippleParams.SelectableParams csparam in csel.ParamsList)
                    {
                        switch (csparam)
                        {
                            // The input fader items use index 0 for A and 1 for B, tagged
                            // INPUT_CHANNEL. The output items below use 0 for mute and 1 for
                            // level, tagged OUTPUT_CHANNEL.
                            case SelectableParams.FADER_A:
                                tempOk &= AddRippleParameter(0u,
                                    StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.FADER_B:
                                tempOk &= AddRippleParameter(1u,
                                    StaticCueData.ChannelType.INPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.OUTPUT_FADER_MUTE:
                                tempOk &= AddRippleParameter(0u,
                                    StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                            case SelectableParams.OUTPUT_FADER_LEVEL:
                                tempOk &= AddRippleParameter(1u,
                                    StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                break;
                        }
                    }

                    // A selection whose items match no case leaves paramlist empty and writes
                    // nothing to any cue.
                    if (paramlist.Count > 0)
                    {
                        foreach (var cnum in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                // The flag is set before the file is resolved and the data is
                                // stored and saved, all under the same lock.
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                string xname = myCue.GetReferenceFromCueNum(cnum);
                                string filename = Path.Combine(Path.GetDirectoryName(ShowLocation), xname);
                                parray[csel.ChannelNo].StoreRippleData(paramlist, filename, tempCueMaster);
                                string ectlname;  // Name of the affected control
                                if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                                {
                                    ectlname = BaseObject.SystemInputChannelNames[csel.ChannelNo];
                                }
                                else
                                {
                                    ectlname = BaseObject.getSystemOutputChannelNames((ushort)csel.ChannelNo);
                                }
                                tempCueMaster.EType.SaveEtype(ectlname);
                            }
                        }
                    }
                }
                rval = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            return rval & tempOk;
        }

        /// <summary>
        /// Copies the output graphic EQ settings into the target cues. Only output selections are
        /// handled, and each ticked OUTGEQ item adds 32 parameters.
        /// </summary>
        private bool ApplyRippleForGEQ(List<string> TargetCueNums, CueRepository myCue, 
                SelectedRippleParams SelectedParams, string ShowLocation)
        {
            bool rval = false;
            bool tempOk = true;

            try
            {
                CueMaster tempCueMaster = GetThreadLocalCueMaster(StaticCueData.CueSaveType.MIDI);

                foreach (SelectedRippleParams.ChannelSelection csel in SelectedParams.SelectedItems)
                {
                    AutomationSurfaceObject[] parray;
                    List<CueRippleParam> paramlist = new List<CueRippleParam>();

                    if (csel.ChannelType == StaticCueData.ChannelType.INPUT_CHANNEL)
                    {
                        // Input selections are skipped entirely, so they never touch parray or any
                        // cue file.
                        continue;
                    }
                    else
                    {
                        parray = OpGEQAutoArray;
                    }

                    foreach (SelectedRippleParams.SelectableParams csparam in csel.ParamsList)
                    {
                        switch (csparam)
                        {
                            case SelectableParams.OUTGEQ:
                                // Index 31 is added first, then 0 through 30 inclusive, giving 32
                                // adds in that order.
                                tempOk &= AddRippleParameter(31u,
                                    StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                for (uint f = 0; f <= 30; f++)
                                {
                                    tempOk &= AddRippleParameter(f,
                                        StaticCueData.ChannelType.OUTPUT_CHANNEL, parray[csel.ChannelNo], paramlist);
                                }
                                break;
                            // Any other item is ignored, so a selection without OUTGEQ stores
                            // nothing.
                            default:
                                break;

                        }

                    }

                    if (paramlist.Count > 0)
                    {
                        foreach (var cnum in TargetCueNums)
                        {
                            lock (AutomationSurfaceObject.CueLock)
                            {
                                tempCueMaster.EType.EtypeLoadFlag = true;
                                string xname = myCue.GetReferenceFromCueNum(cnum);
                                string filename = Path.Combine(Path.GetDirectoryName(ShowLocation), xname);
                                parray[csel.ChannelNo].StoreRippleData(paramlist, filename, tempCueMaster);
                                string ectlname;  // Name of the affected control
                                // Only the output name lookup is needed because input selections
                                // were skipped earlier.
                                ectlname = BaseObject.getSystemOutputChannelNames((ushort)csel.ChannelNo);
                                tempCueMaster.EType.SaveEtype(ectlname);
                            }
                        }
                    }
                }
                rval = true;
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            // As in the other ripple methods, the result is true only when no exception occurred
            // and every add succeeded.
            return rval & tempOk;
        }

    }
}
