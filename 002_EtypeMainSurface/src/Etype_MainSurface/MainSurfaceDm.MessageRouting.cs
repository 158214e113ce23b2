/*
 * Routes messages for the main surface device. DmSendMessage hands a message whose destination
 * server is this device to the object found by handle in ObjectHandleMap, and sends any other
 * message on through ClientServer. EntryPointMessage handles messages sent to this object's own
 * handle. Data and float-data messages are decoded into the state variable found in SvMap, then
 * the handler in SvFunctionMap for that ID runs. Subscription messages link a surface state
 * variable to an audio subscriber, and all other messages go to the base class.
 */
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using MelriRa;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;


namespace Etype_MainSurface
{
    public partial class MainSurfaceDm : SurfaceDevice, System.ComponentModel.INotifyPropertyChanged
    {
		/// <summary>
		/// Returns 0 after local delivery or after any exception; for remote destinations it
		/// returns whatever SendClientMessage returns.
		/// </summary>
		public override int DmSendMessage(Message mess)               // added to dump bad messages.
        {
            try
            {
                if (mess.DestServerID == DeviceServerID)
                {
                    BaseObject temp;
                    ObjectHandleMap.TryGetValue(mess.DestHandle, out temp);

                    temp.EntryPointMessage(mess);
                    return 0;
                }
                else
                    return ClientServer.SendClientMessage(mess);
            }
            catch (Exception e)
            {
                // Exceptions raised by the target object's handler also land here; they are logged
                // under the process name before the stack dump.
                Logger.Write(string.Format(e.ToString()), MelriRa.Properties.ClassSettings.Default.ProcessName);

                BaseObject.dumpStack();
                return 0;
            }
        }

        /// <summary>
        /// Reports an error whenever it is invoked; the ID argument is not used.
        /// </summary>
        public void Dummy_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
			// Dummy function.
            EcoReportError("Dummy_Function Not yet implemented");
        }

        /// <summary>
        /// Takes no action; the ID argument is not used.
        /// </summary>
        public void Dynamics_Handling_Function(StateVariableIDs.SurfaceDeviceIDs SvID)
        {
            // Dummy function.
        }

		public override ushort EntryPointMessage(Message message)       // Added to dump bad messages
        {
            // Messages for any other handle skip all local decoding and go to the base class.
            if (message.DestHandle == Handle)
            {
                try
                {
                    if (message.MessageType == Message.eMsgType.DataMsg)
                    {
                        var svIDEnum = (StateVariableIDs.SurfaceDeviceIDs)message.SvParamID;
                        SvMap.TryGetValue(svIDEnum, out var sv1);

                        if (sv1 != null)
                        {
                            // SavedChannelModeBlock is set from ChannelModeBlockDataStatus.Data
                            // before DecodeMessage runs, so it refers to the array held before
                            // this message is decoded.
                            if (svIDEnum == StateVariableIDs.SurfaceDeviceIDs.ChannelModeBlockStatus)
                            {
                                SavedChannelModeBlock = new byte[ChannelModeBlockDataStatus.Data.Length];
                                SavedChannelModeBlock = ChannelModeBlockDataStatus.Data;
                            }

                            // Decoding comes first so the handler from SvFunctionMap sees the
                            // updated value; IDs without a handler are only decoded.
                            DecodeMessage(message, sv1);

                            if (SvFunctionMap.TryGetValue(svIDEnum, out var sv))
                                sv?.Invoke(svIDEnum);
                        }
                        else
                            Console.WriteLine("Can't find SV {0}", svIDEnum);
                    }
                    else if (message.MessageType == Message.eMsgType.DataFloatMsg)
                    {
                        // Float messages take the same decode-then-handler path, but without the
                        // SvMap null check or the channel-mode snapshot.
                        var svID = message.SvParamID;
                        SvMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)svID, out var statusSV);

                        DecodeMessage(message, statusSV);

                        if (SvFunctionMap.TryGetValue((StateVariableIDs.SurfaceDeviceIDs)svID, out var statusSV1))
                            statusSV1?.Invoke((StateVariableIDs.SurfaceDeviceIDs)svID);
                    }
                    else if (message.MessageType == Message.eMsgType.SubscribeDestination)
                    {
                        // A SubscribeDestination message that is not a SurfaceSubscriptionMsg
                        // throws here and ends in the catch block.
                        var ssr = (SurfaceSubscriptionMsg)message;
                        var updateTracker = GetSV((StateVariableIDs.SurfaceDeviceIDs)ssr.SurfaceSubscriberSvID);
                        // The surface state variable subscribes to the audio state variable given
                        // by its ID, handle and server ID, with false as the final argument.
                        updateTracker.SubscribeTo(ssr.AudioSubscriberSvID, ssr.AudioSubscriberHandle, ssr.AudioServerID, false);
                    }
                    else
                        base.EntryPointMessage(message);
                }
                catch (Exception e)
                {
                    // The same text is logged for every exception type, followed by the exception
                    // and a stack dump, and the method still returns 0.
                    Logger.Write("Can\'t find SV in this SurfaceDm object");
                    Logger.Write(e.ToString());

                    BaseObject.dumpStack();
                }
            }
            else
                base.EntryPointMessage(message);

            return 0;
        }
    }
}
