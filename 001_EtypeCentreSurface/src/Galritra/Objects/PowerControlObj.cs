// The centre surface's power control object: the power switch and its LED, the power board's
// button events, PSU and fan reporting, and shutdown / restart of the console PC. The power board
// itself is a device: this object only writes its command frames ('C', length, command, value,
// the frame format CentreSurfaceDm uses for the surface boards) through the power control USB
// client. The command letters below are this file's own; the first commit holds no power board
// protocol beyond 'T' (open communications) and 'V' (version).
using System;
using System.Diagnostics;
using Etype_CentreSurface;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace PowerControlObjects
{
    public class Power
    {
        /// <summary>
        /// The values CentreSurfaceDm passes to ShutdownFunction: 1 shut down, 2 restart, 3 abort
        /// (the shutdown question was answered no), and PoweringOn once the rack is running.
        /// </summary>
        public enum ShutdownType
        {
            PoweringOn = 0,
            ShutDown = 1,
            Restart = 2,
            Abort = 3,
        }
    }
}

namespace Galritra.Objects
{
    using PowerControlObjects;

    public class PowerControlObj : SurfaceObject
    {
        public const byte CMD_Shutdown = (byte)'S';
        public const byte CMD_ReportPower = (byte)'P';
        public const byte CMD_ErrorTest = (byte)'E';
        public const byte CMD_FanSpeed = (byte)'F';

        private readonly CentreSurfaceDm centreDm;
        private bool isLocked;

        public PowerControlObj(CentreSurfaceDm dm) : base(dm)
        {
            centreDm = dm;
            MyDeviceManager = dm;
            Power_SW = SwitchObj.Factory(dm, dm.CurrentHandle++, "Power_SW");
            Power_SW.SetOffOnColours(SwitchDrv.SwitchColours.RED, SwitchDrv.SwitchColours.GREEN);
            dm.ObjectHandleMap.Add(Power_SW.Handle, Power_SW);
            dm.ObjectNameMap.Add(Power_SW.Name, Power_SW);
        }

        /// <summary>
        /// The power switch; its LED is green while the console runs.
        /// </summary>
        public SwitchObj Power_SW { get; private set; }

        /// <summary>
        /// The last fan speed sent, 0-255.
        /// </summary>
        public double FanSliderData { get; set; }

        /// <summary>
        /// While the console is locked the power button does nothing.
        /// </summary>
        public bool IsLocked
        {
            get { return isLocked; }
            set
            {
                isLocked = value;
                Power_SW.IsLocked = value;
            }
        }

        /// <summary>
        /// The power board's button press arrives as PowerButtonPressedEvent.
        /// </summary>
        public void addHardwareEventsIn()
        {
            var hev_map = ((SurfaceDevice)MyDeviceManager).HardwareEventMap;
            hev_map[HardwareEventIds.PowerButtonPressedEvent] = Name;
            hev_map[HardwareEventIds.e_HIDHW_UINT8_POWER_BUTTON_DATA] = Name;
        }

        /// <summary>
        /// A press raises the centre surface's PowerButton switch, whose handler
        /// (CommandPowerButton) saves a snapshot and asks whether to shut down.
        /// </summary>
        public override void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
            if (IsLocked)
            {
                return;
            }
            switch (HardwareEvent)
            {
                case HardwareEventIds.PowerButtonPressedEvent:
                case HardwareEventIds.e_HIDHW_UINT8_POWER_BUTTON_DATA:
                    centreDm.EntryPointMessage(new Galritra.Messages.DataMsg { MessageType = Galritra.Messages.Message.eMsgType.e_DM_HW_SVITCH_DATA, DestHandle = centreDm.Handle, SvParamID = (ushort)StateVariableIDs.CentreSurfaceDeviceIDs.PowerButton, DataBlock = new byte[] { 1 } });
                    break;
            }
        }

        public void ShutdownFunction(Power.ShutdownType type)
        {
            ShutdownFunction((int)type);
        }

        /// <summary>
        /// Tells the power board, then shuts down (1) or restarts (2) the PC. Abort (3) and
        /// PoweringOn (0) only tell the board and leave the power LED on.
        /// </summary>
        public void ShutdownFunction(int type)
        {
            Logger.Write(String.Format("Power control ShutdownFunction {0}", (Power.ShutdownType)type), "General");
            WritePowerBoard(CMD_Shutdown, (byte)type);
            switch ((Power.ShutdownType)type)
            {
                case Power.ShutdownType.ShutDown:
                    Process.Start("shutdown", "/s /t 0");
                    break;
                case Power.ShutdownType.Restart:
                    Process.Start("shutdown", "/r /t 0");
                    break;
                default:
                    Power_SW.updateSwitchStatus(1);
                    break;
            }
        }

        /// <summary>
        /// Switches the power board's PSU, fan and temperature reports on or off.
        /// </summary>
        public void ReportPowerStats(bool on)
        {
            WritePowerBoard(CMD_ReportPower, (byte)(on ? 1 : 0));
        }

        /// <summary>
        /// Switches the board's USB error test on (rack running) or off (restart).
        /// </summary>
        public void SendUSB_ErrorTestCommand(bool on)
        {
            WritePowerBoard(CMD_ErrorTest, (byte)(on ? 1 : 0));
        }

        /// <summary>
        /// Fan speed 0-255.
        /// </summary>
        public void SetFanSpeeds(byte speed)
        {
            FanSliderData = speed;
            WritePowerBoard(CMD_FanSpeed, speed);
        }

        private static void WritePowerBoard(byte command, byte value)
        {
            byte[] data = new byte[4] { (byte)'C', 4, command, value };
            CentreSurfaceDm.UsbPowerControlClientThread?.SurfaceUsbTD.WriteUsbData(data);
        }
    }
}
