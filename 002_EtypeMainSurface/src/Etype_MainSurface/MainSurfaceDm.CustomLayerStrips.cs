/*
 * Builds and refreshes a custom layer of mixer strips. For each layer slot it reuses a
 * preallocated output, matrix or VCA object and binds state-variable IDs to the controls of the
 * matching custom strip. The other methods keep those custom strips in step with the main surface:
 * bus names, bus modes, name colours, stereo pairing widths and matrix visibility. Layout methods
 * walk CurrentCustSurface in order, so an entry's position is the index of its custom strip. Most
 * update paths do nothing unless ScreenOffsett is above zero. CustomVCA and ClearCustomLayer share
 * CustomLayerMutexMS, with a five-second timeout that throws TimeoutException.
 */
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Objects;
using System.Windows.Threading;

using System.Windows.Controls.Primitives;

using MelriRa;
using System.IO.Ports;
using Microsoft.Surface.Presentation.Controls;

using System.Net.Sockets;
using MelriRa.GUIControls;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Expression.Shapes;
using OutputChannelCtlSvIds = Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelCtlSvIds;


namespace Etype_MainSurface

{
    public partial class MainSurfaceDm : Galritra.SurfaceDevice, INotifyPropertyChanged
    {




        /// <summary>
        /// Binds the preallocated output object and matrix object for slot layernum to the top,
        /// bottom and middle controls of that custom strip. It then names the strip by which range
        /// the channel number falls in and gives each output bus control in the middle strip its
        /// name and its matrix state IDs.
        /// </summary>
        private void CustomOutput(int channumber, int layernum, String LayerName)
        {
            // From here on channumber is whatever getMonitorNumber returns for this layer name, so
            // every range test below uses that value rather than the caller's number.
            channumber = getMonitorNumber(LayerName, channumber);
            OutputChannelCtrlObj tmpd = CustomOutputObjects[layernum];
            tmpd.OpObjIndex = channumber;
            // All four old-level fields are reset to the same value, 255, each time the slot is
            // rebuilt, so a reused object does not carry levels over from its previous binding.
            tmpd.oldLeftMain = 255;
            tmpd.oldLeftInsert = 255;
            tmpd.oldRightMain = 255;
            tmpd.oldRightInsert = 255;

            // The map is emptied before the Add calls below, so reusing a slot rebuilds the
            // bindings from scratch instead of adding to the previous strip's entries.
            tmpd.WindObjMap.Clear();

            // The object goes into both CustomOutputCtrls and CustomStripsinMap. ClearCustomLayer
            // empties the first list but does not touch CustomStripsinMap.
            CustomOutputCtrls.Add(tmpd);

            CustomStripsinMap.Add(tmpd);




            // All three control groups are fetched with the same layernum, so the top, bottom and
            // middle parts belong to the same strip position on the custom layer.
            TopControlsOutputChannels strip_controlLock = MyMultiChannelWindow.CustomStripController.SingleTopControlOutputCUSTOM(layernum);
            BottomControlsOutputChannels strip_controlLock2 = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(layernum);
            MiddleControlsOutputChannels strip_controlLock3 = MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(layernum);


            // Many IDs map to one control: gate, Q and every filter frequency and Q below all go
            // to the single FGQ control, so that control receives updates for each of them.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICGQControl, strip_controlLock.TopControlsOutputChannels_FGQControl);//
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICGateControl, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICQControl, strip_controlLock.TopControlsOutputChannels_FGQControl);

            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterACFFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterACTFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterCompFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterDeessFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterExpFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterLFFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterHFFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterLMFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterHMFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterHPFFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterLPFFrequency, strip_controlLock.TopControlsOutputChannels_FGQControl);

            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterACFQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterACTQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterCompQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterDeessQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterExpandQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterLFQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterHFQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterLMQ, strip_controlLock.TopControlsOutputChannels_FGQControl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICFilterHMQ, strip_controlLock.TopControlsOutputChannels_FGQControl);


            // Both trim IDs, input gain and phase inversion, share the trim control.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.TRIMInputGain, strip_controlLock.TopControlsOutputChannels_TrimControl);

            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.TRIMPhaseInverted, strip_controlLock.TopControlsOutputChannels_TrimControl);

            // This ID is bound to the whole top control group rather than to one of its child
            // controls.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICOutputControl, strip_controlLock);

            // The dynamics, automixer, ramp-time, stereo and complement-pair switches are all
            // routed to the bottom strip's pan control.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DynamicsIsOn, strip_controlLock2.OutputPanCtrl);

            // Automixer 
            //Panner
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICPanPresetValue, strip_controlLock2.OutputPanCtrl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.AUTOMixerIsOn, strip_controlLock2.OutputPanCtrl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICGainRampTime, strip_controlLock2.OutputPanCtrl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICStereoEnabled, strip_controlLock2.OutputPanCtrl);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICDynamicsIsOn, strip_controlLock2.OutputPanCtrl);
            // The current output value and the output level gain go to the bottom group itself,
            // not to a child control.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICCurrentOutputValue, strip_controlLock2);
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.OutputLevelGain, strip_controlLock2);

            //The Compressor
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.OutputCompLevel, strip_controlLock.topctrlOutputCompressor);

            // The VU scale is bound to the bottom group, not to the trim control that holds the
            // other trim IDs.
            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.TrimVUScale, strip_controlLock2);

            tmpd.WindObjMap.Add(OutputChannelCtlSvIds.DYNAMICComplementPairIsEnabled, strip_controlLock2.OutputPanCtrl);

            // The matrix object uses the same layernum index as the output object, so each custom
            // output strip has a paired matrix binding.
            OutputChannelCtrlObjBus ObjMatrix = CustomOutputMatrixObjects[layernum];

            //Now lets clear the object Map
            ObjMatrix.WindObjMap.Clear();


            // Like the output object, the matrix object is added to both the matrix list and
            // CustomStripsinMap.
            CustomMatrixCtrls.Add(ObjMatrix);


            CustomStripsinMap.Add(ObjMatrix);



            // s is filled by the bus-naming loop further down, once for each output bus.
            StateVarsString s;


            // The name source is picked by range. Numbers below MaxMixChannels are mix buses.
            // Numbers from MaxOutputChannels + MaxMixChannels upward are monitors. Everything in
            // between is an output channel, named from MapIndexName.
            if (channumber < BaseObject.MaxMixChannels)

            {
                // These are three separate tests rather than an else chain. A mix number that
                // matches none of the three leaves the name control as it was.
                if (channumber == (int)BaseObject.MixTypes.MIX_TYPE_LEFT)

                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = BusLMixLeftBusName.Data.ToString();



                if (channumber == (int)BaseObject.MixTypes.MIX_TYPE_RIGHT)

                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = BusRMixRightBusName.Data.ToString();



                if (channumber == (int)BaseObject.MixTypes.MIX_TYPE_CENTER)

                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = BusCMixLeftBusName.Data.ToString();
            }

            else if (channumber >= (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels))

            {
                // A monitor strip hides every output bus control in its middle group, and both the
                // middle and bottom groups are flagged as monitor strips.
                for (int j = 0; j < BaseObject.MaxOutputChannels; j++)
                    strip_controlLock3.getBusControl(j).Visibility = System.Windows.Visibility.Hidden;
                //Monitors
                strip_controlLock3.MonitorStrip = true;
                strip_controlLock2.MonitorStrip = true;
                // The monitor type is the offset past MaxOutputChannels + MaxMixChannels. An
                // offset that matches none of the five types leaves the name unchanged.
                if (channumber == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels) + (int)BaseObject.MonitorTypes.MON_TYPE_MAIN_LEFT)
                {
                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = "Monitor L";

                }
                else if (channumber == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels) + (int)BaseObject.MonitorTypes.MON_TYPE_MAIN_RIGHT)
                {
                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = "Monitor R";

                }
                else if (channumber == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels) + (int)BaseObject.MonitorTypes.MON_TYPE_CENTER)
                {
                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = "Monitor C";

                }
                else if (channumber == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels) + (int)BaseObject.MonitorTypes.MON_TYPE_PHONE_LEFT)
                {
                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = "Phone L";

                }
                else if (channumber == (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels) + (int)BaseObject.MonitorTypes.MON_TYPE_PHONE_RIGHT)
                {
                    strip_controlLock2.StripeChannelNameOutput.TextValue_Value = "Phone R";

                }
            }

            else

            {
                // Output channels are keyed in MapIndexName after the mix range is removed. For
                // example, channel MaxMixChannels + 5 reads key 5.
                StateVarsString zs;
                // The result of TryGetValue is not checked, so the name comes from whatever zs
                // holds after the lookup.
                MapIndexName.TryGetValue(channumber - BaseObject.MaxMixChannels, out zs);
                strip_controlLock2.StripeChannelNameOutput.TextValue_Value = zs.Data.ToString();
            }

            {
                // This block gives each output bus control in the middle strip three IDs, starting
                // at 48, 45 and 47 and each stepping by 4. Bus 0 gets 48, 45 and 47; bus 1 gets
                // 52, 49 and 51. Their remainders mod 4 are 0, 1 and 3, so no two buses share an
                // ID.
                int indx = 0;
                int startval = 48;
                int namestart = 45;
                int floatstart = 47;
                int add = 4;

                // This loop also runs for monitor strips, whose bus controls were hidden above, so
                // their matrix map is filled in the same way.
                for (int j = 0; j < BaseObject.MaxOutputChannels; j++)
                {
                    BusControlSmallOutput smallctrl = strip_controlLock3.getBusControl(j);
                    // indx starts at 0 and counts with j, so bus j takes its name from
                    // MapIndexName key j.
                    MapIndexName.TryGetValue(indx++, out s);

                    smallctrl.BusA_LeftName_Value = s.Data;
                    // The integers are cast directly to OutputChannelCtlSvIds, so the ID layout
                    // depends on those enum values lining up with the starting numbers above.
                    ObjMatrix.WindObjMap.Add((Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelCtlSvIds)startval, smallctrl);
                    ObjMatrix.WindObjMap.Add((Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelCtlSvIds)namestart, smallctrl);
                    ObjMatrix.WindObjMap.Add((Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelCtlSvIds)floatstart, smallctrl);

                    startval += add;
                    namestart += add;
                    floatstart += add;
                }
            }

            return;
        }

        /// <summary>
        /// Rebinds the preallocated VCA object for slot layernum to the single VCA strip control at
        /// that custom position, while holding CustomLayerMutexMS.
        /// </summary>
        private void CustomVCA(int channumber, int layernum)
        {

            // The flag is cleared before the lock is taken, so it is already false even if the
            // wait below times out and throws.
            CustomassignmentsMade = false;
            // The wait is bounded at five seconds. If the mutex is not acquired, TimeoutException
            // is thrown and nothing below runs.
            if (!CustomLayerMutexMS.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("VCACtrlMutex Mutex timed out.");
            }
            try
            {
                VCADisplayObj newobj = CustomVCAObjects[layernum];

                // Old strips are cleared so the object shows only the strip added below.
                newobj.DisplayedVCAStrips.Clear();



                CustomVCACtrls.Add(newobj);

                CustomStripsinMap.Add(newobj);


                VCAstrip strip_controlLock;
                strip_controlLock = MyMultiChannelWindow.CustomStripController.SingleVCAStripControlCustom(layernum);// this is a Single middle controls Object

                // The strip must be in DisplayedVCAStrips before MapSVIdsToWndObjMap runs, because
                // that call follows the add.
                newobj.DisplayedVCAStrips.Add(strip_controlLock);
                newobj.MapSVIdsToWndObjMap();

            }
            finally
            {
                // The release sits in finally, so an exception while binding does not leave the
                // mutex held. A Mutex must be released by the thread that acquired it.
                CustomLayerMutexMS.ReleaseMutex();
            }


            return;
        }


        /// <summary>
        /// Empties the five custom control lists under CustomLayerMutexMS. It throws
        /// TimeoutException if the mutex is not acquired within five seconds. CustomStripsinMap is
        /// not cleared here.
        /// </summary>
        public void ClearCustomLayer()
        {
            if (!CustomLayerMutexMS.WaitOne(TimeSpan.FromSeconds(5)))
            {
                throw new TimeoutException("CustomLayerMutexMS Mutex timed out.");
            }
            try
            {
                CustomInputCtrls.Clear();
                CustomOutputCtrls.Clear();
                CustomBusCtrls.Clear();
                CustomMatrixCtrls.Clear();
                CustomVCACtrls.Clear();


            }
            finally
            {
                CustomLayerMutexMS.ReleaseMutex();
            }
            return;
        }

       

        /// <summary>
        /// Writes a bus name into every custom strip that shows it. On input strips, leftname picks
        /// the left or right name of bus busindex. On output strips, only the left name of bus
        /// Realindex is set, and the strip title changes only on the strip whose item number equals
        /// nameindex.
        /// </summary>
        private void UpdateCustomBusRowNmes(bool leftname, int busindex, String str, int nameindex, int Realindex)
        {
            //iterate through each row - match them, and if they match apply the name

            MiddleControls s;
            int indx = 0;
            // With ScreenOffsett at zero or below, the custom layer is not updated at all.
            if (ScreenOffsett > 0)
            {
              
                foreach (LayerLibItem.Libitem item in CurrentCustSurface)
                {
                    // indx is this entry's position in CurrentCustSurface and is used as the
                    // custom strip index. It is incremented for every entry, including types that
                    // are not handled, so positions stay aligned.
                    switch (item.Type)
                    {
                        case LayerLibItem.Libitem.Types.InputChannel:
                            {
                                
                                
                                s = MyMultiChannelWindow.CustomStripController.SingleMiddleControl(indx);
                                if (leftname)
                                    s.getBusControl(busindex).BusA_LeftName_Value = str;
                                else
                                    s.getBusControl(busindex).BusA_RightName_Value = str;

                            }
                            break;
                        case LayerLibItem.Libitem.Types.OutputChannel:
                            {
                                if (nameindex == item.Number)
                                {
                                    BottomControlsOutputChannels strip_controlLock4;
                                    
                                    // Only the output strip whose channel number equals nameindex
                                    // gets its title replaced with str.
                                    strip_controlLock4 = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(indx);
                                    strip_controlLock4.StripeChannelNameOutput.TextValue_Value = str;
                                    

                                }

                                
                                    // The middle bus name below is written on every output strip,
                                    // not only on the one that matched nameindex.
                                    MiddleControlsOutputChannels strip_controlLock5;
                                    strip_controlLock5 = MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(indx);

                                
                                    // If an extension window is null, ?. yields null and ?? turns
                                    // it into false, so a missing window is skipped just like a
                                    // hidden one. These windows are written again for each output
                                    // entry on the layer.
                                    if (matrixextendwnd_left?.IsShown ?? false)
                                    {
                                        matrixextendwnd_left.getBusControl(Realindex).BusA_LeftName_Value = str;

                                    }
                                    if (matrixextendwnd_right?.IsShown ?? false)
                                    {
                                        matrixextendwnd_right.getBusControl(Realindex).BusA_LeftName_Value = str;

                                    }


                                    strip_controlLock5.getBusControl(Realindex).BusA_LeftName_Value = str;
                                    //insert controls don't have names

                            }
                            break;


                    }
                    indx++;
                }
            }
        }

        /// <summary>
        /// A stereo bus covers two output channels at MaxMixChannels + 2*BusNumber and the next
        /// number. For example, bus 3 uses MaxMixChannels + 6 and + 7. When stereoval is 1, the
        /// left strip's title widens to 238 and the right title and the divider lines are hidden,
        /// so one label spans the pair. Any other value restores two 118-wide titles.
        /// </summary>
        private void UpdateCustomBusStereoTitle(int BusNumber, int stereoval, int chanindex)
        {
                if (ScreenOffsett > 0)
                {
                    // Returns quietly if the custom controller has not been created.
                    if (MyMultiChannelWindow.CustomStripController == null) return ;
                  
                    int LChanindx = MyMultiChannelWindow.CustomStripController.GetStripChannelIndex((BusNumber * 2) + BaseObject.MaxMixChannels, false);
                    int RChanindx = MyMultiChannelWindow.CustomStripController.GetStripChannelIndex((BusNumber * 2) + 1 + BaseObject.MaxMixChannels, false);
                    //we need to do it for the Value Display - it will not exist unless the user has it on the layer
                    //so if it doesn't exist we can just ignore completely
                    int valueindx = MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(chanindex, true);
                   



                    // -1 means the strip is not on the layer. The value display is updated before
                    // the pair check, so it changes even when the output pair is absent.
                    if (valueindx != -1)
                    {


                        MiddleControls med = MyMultiChannelWindow.CustomStripController.SingleMiddleControl(valueindx);
                        med.getBusControl(BusNumber).BusAStereo_Value = stereoval;
                      
                      

                    }
                    // Both channels of the pair must be on the layer, otherwise widths are left as
                    // they are.
                    if (LChanindx == -1 || RChanindx == -1) return;                   
                        
                        BottomControlsOutputChannels btmctrloutpL = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(LChanindx);
                        BottomControlsOutputChannels btmctrloutpR = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(RChanindx);
                        if (btmctrloutpL == null || btmctrloutpR == null) return;
                        int busA_stereo = stereoval;
                        if (busA_stereo == 1)
                        {
                            // Dispatcher.Invoke runs the width and opacity changes synchronously
                            // on the thread that owns the pan control.
                            btmctrloutpL.OutputPanCtrl.Dispatcher.Invoke(() => { 

                                btmctrloutpL.StripeChannelNameOutput.Width = 238;
                                btmctrloutpR.StripeChannelNameOutput.Width = 0;
                                btmctrloutpR.StripeChannelNameOutput.Opacity = 0;

                                btmctrloutpR.lineLeft.Opacity = 0;
                                btmctrloutpL.lineRight.Opacity = 0;

                            });
                        }

                        else

                        {
                            btmctrloutpL.OutputPanCtrl.Dispatcher.Invoke(() => { 

                                btmctrloutpL.StripeChannelNameOutput.Width = 118;
                                btmctrloutpR.StripeChannelNameOutput.Width = 118;
                                btmctrloutpR.lineLeft.Opacity = 1;
                                btmctrloutpL.lineRight.Opacity = 1;
                                btmctrloutpR.StripeChannelNameOutput.Opacity = 1;

                        });
                        }

                }
        }

        /// <summary>
        /// Re-applies the stereo title layout for every output channel past the mix range on the
        /// custom layer. It reads each bus's stereo value from the main strip controller.
        /// </summary>
        public void UpdateAllBUSwidths()
        {
            foreach (var item in CurrentCustSurface)

            {



                switch (item.Type)
                {
                    case LayerLibItem.Libitem.Types.InputChannel:
                        {
                            // continue here moves to the next layer entry. Since nothing follows
                            // the switch, it has the same effect as break.
                            continue;
                        }

                    case LayerLibItem.Libitem.Types.OutputChannel:
                        {
                            
                            // Mix channels are skipped because they have no stereo bus.
                            if (item.Number < BaseObject.MaxMixChannels) continue;
                            MiddleControls med = MyMultiChannelWindow.myStripController.SingleMiddleControl(item.Number);
                            // The bus index is half the offset past the mix range. Item
                            // MaxMixChannels + 5 gives bus 2, so both channels of a pair read the
                            // same bus, and the title update runs twice for each pair on the
                            // layer.
                            uint busA_stereo =(uint) med.getBusControl((int) ((item.Number - BaseObject.MaxMixChannels) / 2)).BusAStereo_Value;

                            // also check the stereo button in the Custom Layer on Updates
                            UpdateCustomBusStereoTitle((int)((item.Number - BaseObject.MaxMixChannels) / 2), (int) busA_stereo, 0);

                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Sets matrix mode for the output strip at indval. It then redraws every output strip on
        /// the custom layer: name colours come from the main surface's bus modes, and bus controls
        /// are shown or hidden by which outputs are currently in matrix mode. Any exception is
        /// caught and logged, which ends the update partway with no error passed to the caller.
        /// </summary>
        public void UpdateCustomBusAppearance(int busA_leftmodval, int busA_rightmodval, int busindex, bool leftbus, int indval)
        {
            //get the final index , its name, modes and stereo values,
            // now find it in the Strip Window Controller,
            // once you find the Strip, Update the Mod on the Strip 
            //but only if this is an output strip, not the input strip
            try
            {

                if (ScreenOffsett > 0)
                {
                    if (MyMultiChannelWindow.CustomStripController == null) return ;
                        // -1 means indval is not on the custom layer, and the first block is
                        // skipped.
                        int chanbusnumber = MyMultiChannelWindow.CustomStripController.GetStripChannelIndex(indval,false);
                        string ctrlnmeLarge = "BusContrOutput";
                        string ctrlnmeSmall = "BusControlOutput";

                        object obj2;
                        if (indval >= BaseObject.MaxMixChannels)
                        {
                            if (chanbusnumber != -1)
                            {


                                // this is on the Output strip parts only.
                                MiddleControlsOutputChannels sv1 = MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(chanbusnumber);
                                BottomControlsOutputChannels med = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(chanbusnumber);
                                // & binds tighter than ||. This reads as (left mode is 2 and
                                // leftbus) or (right mode is 2 and not leftbus), so only the mode
                                // of the selected side decides.
                                if (busA_leftmodval == 2 & leftbus || busA_rightmodval == 2 & !leftbus) {
                              
                                    sv1.MatrixStrip = true;
                                    // The matrix display flag is set on the pan control's thread,
                                    // while the MatrixStrip flag and panel visibility are set on
                                    // the calling thread.
                                    med.OutputPanCtrl.Dispatcher.Invoke(new Action(() => { med.OutputPanCtrl.GUIDisplayMatrixMode_Value = true; }));
                                    sv1.stckPanel.Visibility = System.Windows.Visibility.Hidden;
                                    
                                }
                                else
                                {
                                    sv1.stckPanel.Visibility = System.Windows.Visibility.Visible;


                                    sv1.MatrixStrip = false;

                                    med.OutputPanCtrl.Dispatcher.Invoke(new Action(() => { med.OutputPanCtrl.GUIDisplayMatrixMode_Value = false; }));
                                }


                            }
                        }

                        // This snapshot is taken from the main strip controller, not the custom
                        // one. It holds one entry per mix and output channel: 1 if that main strip
                        // is in matrix mode, otherwise 0.
                        int[] tmparry = new int[(BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)];

                        // 1. Lets capture which ones are currently in a Matrix state to we can know later
                        for (int i = 0; i < (BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels); i++)
                        {

                            MiddleControlsOutputChannels sv1 = MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(i);

                            if (sv1.MatrixStrip == true)
                                tmparry[i] = 1;
                            else
                                tmparry[i] = 0;


                        }


                        // j is the entry's position on the custom layer and the custom strip
                        // index. It advances for every entry, whatever its type.
                        int j = 0;
                        foreach (var item in CurrentCustSurface)

                        {
                            MiddleControlsOutputChannels sv1;
                            MiddleControlsOutputChannels sv2;


                            switch (item.Type)
                            {
                                case LayerLibItem.Libitem.Types.Empty:
                                    {
                                        // Empty slots have their bus panel hidden and their matrix
                                        // flag cleared, so they never show a leftover matrix
                                        // state.
                                        sv2 = MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(j);
                                        sv2.stckPanel.Visibility = System.Windows.Visibility.Hidden;
                                        sv2.MatrixStrip = false;
                                    }

                                    break;

                                case LayerLibItem.Libitem.Types.OutputChannel:
                                    {

                                        sv1 = MyMultiChannelWindow.CustomStripController.SingleMiddleControlOutputCUSTOM(j);

                                        MiddleControlsOutputChannels srcOutput = MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(item.Number);

                                        {
                                            MiddleControls sv4 = MyMultiChannelWindow.myStripController.SingleMiddleControl(item.Number);


                                            // Only outputs past the mix range get a name colour.
                                            // The mode parameters and leftbus are overwritten here
                                            // for each entry, so after this point they hold this
                                            // item's values rather than the caller's.
                                            if (item.Type != LayerLibItem.Libitem.Types.Empty && item.Number >= BaseObject.MaxMixChannels)
                                            {
                                                busA_leftmodval = sv4.getBusControl((int)(item.Number - BaseObject.MaxMixChannels) / 2).BusA_LeftMode_Value;
                                                busA_rightmodval = sv4.getBusControl((int)(item.Number - BaseObject.MaxMixChannels) / 2).BusA_RightMode_Value;
                                                // leftbus follows IsOdd of the item number, and it
                                                // picks whether the left or the right mode sets the
                                                // colour.
                                                if (IsOdd(item.Number))
                                                    leftbus = true;
                                                else
                                                    leftbus = false;

                                                UpdateCUSTOMOutputStripNameColor(busA_leftmodval, busA_rightmodval, j, leftbus);
                                            }

                                        }


                                        // Monitor numbers, at MaxMixChannels + MaxOutputChannels
                                        // and above, get neither the matrix mirror nor the bus
                                        // visibility pass.
                                        if (item.Number < BaseObject.MaxMixChannels + BaseObject.MaxOutputChannels)
                                        {
                                            // If the same channel is in matrix mode on the main
                                            // surface, the custom strip takes matrix mode too, and
                                            // its bus panel is hidden.
                                            if (srcOutput.MatrixStrip)
                                            {
                                                sv1.MatrixStrip = true;
                                                BottomControlsOutputChannels med = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(j);
                                                med.OutputPanCtrl.Dispatcher.Invoke(new Action(() => { med.OutputPanCtrl.GUIDisplayMatrixMode_Value = true; }));
                                                sv1.stckPanel.Visibility = System.Windows.Visibility.Hidden;

                                            }
                                            else
                                            {
                                                string ctrlnme;


                                                for (int i = 0; i < BaseObject.MaxOutputChannels; i++)
                                                {



                                                    // Bus controls are looked up by XAML name with a
                                                    // 1-based suffix. For i = 0 the name is
                                                    // BusContrOutput1, and it is visible only when
                                                    // output MaxMixChannels + 0 was in matrix mode in
                                                    // the snapshot.
                                                    ctrlnme = ctrlnmeLarge + (i + 1).ToString();



                                                    // If FindName returns null, the cast and the
                                                    // Visibility access below throw. The outer catch
                                                    // then logs the error, and the rest of the walk does
                                                    // not run.
                                                    obj2 = sv1.FindName(ctrlnme);

                                                    if (tmparry[i + BaseObject.MaxMixChannels] == 1)
                                                        ((MelriRa.GUIControls.BusControlSmallOutput)obj2).Visibility = System.Windows.Visibility.Visible;
                                                    else
                                                        ((MelriRa.GUIControls.BusControlSmallOutput)obj2).Visibility = System.Windows.Visibility.Hidden;


                                                }


                                                if (matrixextendwnd_left?.IsShown ?? false)
                                                {
                                                    // The two controls for the caller's busindex are
                                                    // found by 1-based name. busindex 3 gives
                                                    // BusControlOutput5 and BusControlOutput6. Both are
                                                    // hidden in each shown extension window.
                                                    ctrlnme = ctrlnmeSmall + ((busindex * 2) - 1).ToString();
                                                    obj2 = matrixextendwnd_left.BusList.Find(x => x.Name == ctrlnme);
                                                    ((MelriRa.GUIControls.BusControlOutput)obj2).Visibility = System.Windows.Visibility.Hidden;
                                                    ctrlnme = ctrlnmeSmall + ((busindex * 2)).ToString();
                                                    obj2 = matrixextendwnd_left.BusList.Find(x => x.Name == ctrlnme);
                                                    ((MelriRa.GUIControls.BusControlOutput)obj2).Visibility = System.Windows.Visibility.Hidden;
                                                }
                                                if (matrixextendwnd_right?.IsShown ?? false)
                                                {
                                                    ctrlnme = ctrlnmeSmall + ((busindex * 2) - 1).ToString();
                                                    obj2 = matrixextendwnd_right.BusList.Find(x => x.Name == ctrlnme);
                                                    ((MelriRa.GUIControls.BusControlOutput)obj2).Visibility = System.Windows.Visibility.Hidden;
                                                    ctrlnme = ctrlnmeSmall + ((busindex * 2)).ToString();
                                                    obj2 = matrixextendwnd_right.BusList.Find(x => x.Name == ctrlnme);
                                                    ((MelriRa.GUIControls.BusControlOutput)obj2).Visibility = System.Windows.Visibility.Hidden;
                                                }

                                            }

                                        }




                                    }

                                    break;

                            }

                            j++;

                        }
                }
            }
            catch(Exception ex)
            {
                // Exceptions are logged under the process name from settings and not rethrown.
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);                
            }

            
            return;

        }

        /// <summary>
        /// Colours the title of the custom output strip at position busnum. leftnameval picks which
        /// mode is used. Mode 0 gives the aux brush with black text, 1 the group brush with white
        /// text, and 2 the matrix brush with black text. Any other mode sets a new SolidColorBrush
        /// with its default colour as the background and leaves the text colour unchanged.
        /// </summary>
        private void UpdateCUSTOMOutputStripNameColor(int busA_leftmodval, int busA_rightmodval, int busnum, bool leftnameval)
        {
            if (ScreenOffsett > 0)
            {
               
                System.Windows.Media.SolidColorBrush aux = new System.Windows.Media.SolidColorBrush();
               
                    if (leftnameval)
                    {
                        BottomControlsOutputChannels strip_controlLock4;
                        // The same lookup and colouring is done in both branches; only the mode
                        // value tested differs.
                        strip_controlLock4 = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(busnum);
                        if (strip_controlLock4 != null)
                        {
                            if (busA_leftmodval == 0)
                            {
                                // FindResource throws if the key is not found in the control's
                                // resource scope, so each of the three brush keys must be defined
                                // there.
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomAuxMode");
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.Black;

                            }
                            else if (busA_leftmodval == 1)
                            {
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomGroupMode");
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.White;
                            }
                            else if (busA_leftmodval == 2)
                            {
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomMatrixMode");

                              
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.Black;
                            }
                            strip_controlLock4.StripeChannelNameOutput.Background = aux;
                        }
                    }
                    else
                    {

                        BottomControlsOutputChannels strip_controlLock4;
                        strip_controlLock4 = MyMultiChannelWindow.CustomStripController.SingleBottomControlOutputCUSTOM(busnum);
                        if (strip_controlLock4 != null)
                        {
                            if (busA_rightmodval == 0)
                            {
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomAuxMode");
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.Black;

                            }
                            else if (busA_rightmodval == 1)
                            {
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomGroupMode");
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.White;
                            }
                            else if (busA_rightmodval == 2)
                            {
                                aux = (SolidColorBrush)strip_controlLock4.FindResource("BottomMatrixMode");
                                
                                strip_controlLock4.StripeChannelNameOutput.Foreground = System.Windows.Media.Brushes.Black;
                            }
                            strip_controlLock4.StripeChannelNameOutput.Background = aux;
                        }

                    
                }
            }
            
        }



        /// <summary>
        /// Writes mode value str onto bus busindex of every input strip on the custom layer.
        /// leftname picks the left or right mode. busindex is 1-based, so busindex 1 updates bus
        /// control 0. Output entries are left alone, and unlike the other updates this one is not
        /// gated on ScreenOffsett.
        /// </summary>
        private void UpdateCUSTOMMiddlebusModes(int busindex, bool leftname, int str)
        {

            //iterate through each row of the custom surface - match the index coming in and assign it to the button correctly
            int indx = 0;
            foreach (var item in CurrentCustSurface)

            {



                switch (item.Type)
                {
                    case LayerLibItem.Libitem.Types.InputChannel:
                        {
                            MiddleControls s = MyMultiChannelWindow.CustomStripController.SingleMiddleControl(indx);
                            if (leftname)
                                s.getBusControl(busindex - 1).BusA_LeftMode_Value = str;

                            else
                                s.getBusControl(busindex - 1).BusA_RightMode_Value = str;

                        }
                        break;
                    case LayerLibItem.Libitem.Types.OutputChannel:
                        break;

                }

                // indx advances for every layer entry, so it always equals the strip's position in
                // CurrentCustSurface.
                indx++;

            }

            return;


        }
    }
}
