using System;
using System.Collections.Generic;
using Galritra.Messages;
using Galritra.Objects.StateVariablesIds;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// A motorised fader of the surface. The raw position (0 to 1023) read from the board is
    /// turned into dBs through the selected calibration map and sent to the subscribers of the
    /// Position SV; a level arriving on the Motor SV moves the fader to the matching position.
    /// </summary>
    public class FaderObj : SurfaceObject
    {
        public enum FaderStatus : ushort
        {
            Low,
        }

        private const int NumberOfPositions = 1024;
        private const int NumberOfMaps = 3;

        private readonly StateVarsSwitch TouchedSV = new StateVarsSwitch(0, false, false);
        private readonly StateVarsGain PositionSV = new StateVarsGain(0, false, false);
        private readonly StateVarsGain MotorSV = new StateVarsGain(0, false, false);

        private Dictionary<ushort, StateVars> svMap = new Dictionary<ushort, StateVars>();
        protected Dictionary<ushort, FaderDrv> driverObjMap = new Dictionary<ushort, FaderDrv>();

        private byte m_Map;

        /// <summary>
        /// One table a map: the dBs for each raw position.
        /// </summary>
        public float[][] opFaderTable = new float[NumberOfMaps][];

        public FaderObj(DeviceManager dm) : base(dm)
        {
            svMap.Add((ushort)StateVariableIDs.FaderSvIds.Touched, TouchedSV);
            svMap.Add((ushort)StateVariableIDs.FaderSvIds.Position, PositionSV);
            svMap.Add((ushort)StateVariableIDs.FaderSvIds.Motor, MotorSV);
            foreach (KeyValuePair<ushort, StateVars> sv in svMap)
            {
                sv.Value.Parent = this;
            }
            Enable = true;
        }

        public static FaderObj Factory(DeviceManager dm, ushort handle, string name)
        {
            return new FaderObj(dm) { Handle = handle, Name = name };
        }

        /// <summary>
        /// A fader that reports its moves to its owner through HardwareCallback.
        /// </summary>
        public static FaderObj Factory(DeviceManager dm, ushort handle, string name, int index, BaseObject owner)
        {
            return new FaderObj(dm) { Handle = handle, Name = name, IndexNumber = (ushort)index, SurfaceParent = owner as SurfaceObject };
        }

        /// <summary>
        /// While false, moves of the fader are ignored and the motor is not driven.
        /// </summary>
        public bool Enable { get; set; }

        public Dictionary<ushort, FaderDrv> DriverObjMap
        {
            get { return driverObjMap; }
            set { driverObjMap = value; }
        }

        public Dictionary<ushort, StateVars> SvMap
        {
            get { return svMap; }
            set { svMap = value; }
        }

        public void AddDriverFunction(ushort SvId, FaderDrv Drv)
        {
            driverObjMap.Add(SvId, Drv);
        }

        /// <summary>
        /// Builds map Map from a calibration table of {raw position, dBs} rows, interpolating
        /// between the rows.
        /// </summary>
        public void CalibrateFader(float[,] Table, int Map = 0)
        {
            int rows = Table.GetLength(0);
            float[] map = new float[NumberOfPositions];
            for (int pos = 0; pos < NumberOfPositions; pos++)
            {
                // the rows nearest below and above pos
                int below = -1, above = -1;
                for (int r = 0; r < rows; r++)
                {
                    if ((Table[r, 0] <= pos) && ((below < 0) || (Table[r, 0] > Table[below, 0])))
                        below = r;
                    if ((Table[r, 0] >= pos) && ((above < 0) || (Table[r, 0] < Table[above, 0])))
                        above = r;
                }
                if (below < 0)
                    map[pos] = Table[above, 1];
                else if ((above < 0) || (Table[above, 0] == Table[below, 0]))
                    map[pos] = Table[below, 1];
                else
                    map[pos] = Table[below, 1] + (Table[above, 1] - Table[below, 1]) * (pos - Table[below, 0]) / (Table[above, 0] - Table[below, 0]);
            }
            opFaderTable[Map] = map;
        }

        /// <summary>
        /// Selects the calibration map the fader works through.
        /// </summary>
        public void UpdateMap(byte Map)
        {
            m_Map = Map;
        }

        /// <summary>
        /// Drives the motor of the fader to a raw position.
        /// </summary>
        public void updateFaderStatus(ushort Position)
        {
            if (!Enable)
                return;
            foreach (FaderDrv drv in driverObjMap.Values)
            {
                drv.UpdateStatus(Position);
            }
        }

        public override StateVars getSV(ushort SvNumber)
        {
            StateVars sv;
            svMap.TryGetValue(SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// DataBlock holds the raw position, low byte first.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            if (!Enable)
                return;
            int pos = Math.Min((DataBlock[1] << 8) | DataBlock[0], NumberOfPositions - 1);
            float[] map = opFaderTable[m_Map];
            PositionSV.Data = (map != null) ? map[pos] : pos;
            PositionSV.NotifySubscriber();
            if (SurfaceParent != null)
            {
                SurfaceParent.HardwareCallback((int)DriverObj.HardwareInterfaceTypeEnum.SwitchDriver, IndexNumber, PositionSV.Data);
            }
        }

        public override ushort EntryPointMessage(Message message)
        {
            ushort id = 0;
            try
            {
                switch (message.MessageType)
                {
                    case Message.eMsgType.DataMsg:
                    case Message.eMsgType.DataFloatMsg:
                        id = message.SvParamID;
                        DecodeMessage(message, getSV(id));
                        if (id == (ushort)StateVariableIDs.FaderSvIds.Motor)
                        {
                            updateFaderStatus(PositionOf(MotorSV.Data));
                        }
                        break;
                    default:
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Write(String.Format("FaderObj [{1}] Can't find SV {0} in this object", id, Name), ClassSettings.Default.ProcessName);
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
            }
            return 0;
        }

        /// <summary>
        /// The raw position whose dBs in the selected map are nearest to dBs.
        /// </summary>
        private ushort PositionOf(float dBs)
        {
            float[] map = opFaderTable[m_Map];
            if (map == null)
                return (ushort)Math.Max(0, Math.Min(dBs, NumberOfPositions - 1));
            int best = 0;
            for (int pos = 1; pos < map.Length; pos++)
            {
                if (Math.Abs(map[pos] - dBs) < Math.Abs(map[best] - dBs))
                    best = pos;
            }
            return (ushort)best;
        }
    }
}
