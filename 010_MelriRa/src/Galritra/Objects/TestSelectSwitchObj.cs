using System;
using System.Collections.Generic;
using Galritra.Messages;
using MelriRa.GUIControls;

namespace Galritra.Objects
{
    // Switch Object
    public class TestSelectSwitchObj : SurfaceObject
    {
        /// <summary>
        /// SV ids are cast straight from the ushort message id.
        /// </summary>
        public enum TestSwitchSvIds : ushort
        {
            Selected = 0
        }


        /// <summary>
        /// Holds the last byte received from the hardware.
        /// </summary>
        private StateVarsByte SelectedSV = new StateVarsByte(0, false, false);

        public Dictionary<TestSwitchSvIds, StateVars> SvMap = new Dictionary<TestSwitchSvIds, StateVars>();

        //construct the wind obj map - not used yet

        public Dictionary<TestSwitchSvIds, object> WindObjMap = new Dictionary<TestSwitchSvIds, object>();

        public TestSelectSwitchObj(DeviceManager dm) : base(dm)
        {
            //add SV we support to our map, since we have to do it once anyway so no reflection!
            //the list is private and can not be added to outside this class!!!!

            SvMap.Add(TestSwitchSvIds.Selected, SelectedSV);

            //setup our association StateVars with parent
            foreach (KeyValuePair<TestSwitchSvIds, StateVars> sv in SvMap)
            {
                var value = sv.Value;
                value.Parent = this;
            }
            SelectedSV.Data = 0;

        }

        //handle generic server message (subscription)
        public override ushort EntryPointMessage(Message message)
        {
            try
            {
                if (message.MessageType == Message.eMsgType.DataMsg)
                {
                    //normal SV where the Surface subscribe to the sv of other Objects
                    ushort id = message.SvParamID;
                    StateVars mysv;
                    // An undefined id gives null mysv, which is still passed to DecodeMessage.
                    SvMap.TryGetValue((TestSwitchSvIds)id, out mysv);
                    DecodeMessage(message, mysv);
                }
                else
                {
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }

            return 0;

        }

        //send out the states of the object SV
        public override StateVars getSV(ushort SvNumber)
        {
            StateVars mysv;
            SvMap.TryGetValue((TestSwitchSvIds)SvNumber, out mysv);
            return mysv;
        }



        // something physical has happpened (key press...)
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            try
            {
                // The first byte of the block becomes Selected and goes to subscribers. An empty
                // block throws and is reported.
                StateVars mysv;
                SvMap.TryGetValue(TestSwitchSvIds.Selected, out mysv);
                StateVarsByte mysvs = (StateVarsByte)mysv;
                mysvs.Data = DataBlock[0];
                mysv.NotifySubscriber();

            }
            catch (Exception e)
            {
                Globals.ReportMsgError(e);
            }

        }

        private delegate void UpdateSwitchStatus(UserMuteControl r, TestSwitchSvIds SvID);

        private void UpdateSwitch(UserMuteControl r, TestSwitchSvIds SvID)
        {

        }


    }
}
