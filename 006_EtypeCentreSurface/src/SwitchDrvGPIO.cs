/*
 * Drives a GPIO output from a switch state. UpdateStatus turns the switch value into a four-byte
 * command, stores it in the device manager's GPIOtransferCommandSV and then notifies that object's
 * subscribers.
 */
using Galritra.Objects;

namespace Etype_CentreSurface
{
    public class SwitchDrvGPIO : SwitchDrv
    {
        private DeviceManager _mySurfaceDM;

        readonly byte GPIO_ON = 1;
        readonly byte GPIO_OFF = 0;


        public SwitchDrvGPIO(DeviceManager dm, BaseObject.GPIOSwitchRef num) : base(dm, (byte)num)
        {
            this._mySurfaceDM = dm;
        }

        public override void UpdateStatus(StateVars sV)
        {
            // This is a direct cast, so a state object of another type throws InvalidCastException
            // rather than becoming null; the null test below only catches a null argument.
            StateVarsSwitch svTemp = (StateVarsSwitch)sV;

            if (svTemp != null && ((CentreSurfaceDm)this._mySurfaceDM).GPIOtransferCommandSV != null)
            {
                byte[] dataToSend = new byte[4];
                dataToSend[0] = 83; //ESCAPE_CHAR
                dataToSend[1] = 04; //HID_REPORT_GPIO
                dataToSend[2] = this.SwitchNumber; //Gpio number
                // Any nonzero Data, not only 1, sends GPIO_ON.
                dataToSend[3] = svTemp.Data == 0 ? GPIO_OFF : GPIO_ON; // Toggle Gpio, 1 for ON, 0 for OFF

                //Copy instructions to online object
                ((CentreSurfaceDm)this._mySurfaceDM).GPIOtransferCommandSV.Data = dataToSend;
                ((StateVars)((CentreSurfaceDm)this._mySurfaceDM).GPIOtransferCommandSV).NotifySubscriber();
            }
        }
    }
}
