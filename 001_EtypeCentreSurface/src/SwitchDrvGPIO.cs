/*
 * Turns a switch state change into a command on the centre surface's shared GPIO transfer state
 * variable. UpdateStatus writes a byte array to that variable and then notifies its subscribers.
 */
using Galritra.Objects;


namespace Etype_CentreSurface
{
    public class SwitchDrvGPIO : SwitchDrv
    {
        private readonly DeviceManager _mySurfaceDM;
        private readonly byte GPIO_ON;
        private readonly byte GPIO_OFF;


        public SwitchDrvGPIO(DeviceManager dm, BaseObject.GPIOSwitchRef num) : base(dm, (byte)num)
        {
            GPIO_ON = 0x01;
            GPIO_OFF = 0x00;
            _mySurfaceDM = dm; 
        }

        public override void UpdateStatus(StateVars sV)
        {
            StateVarsSwitch tmpSV = (StateVarsSwitch)sV;
            // Nothing is sent if the argument or the transfer variable is null. The direct cast
            // above throws for a state var of another type instead of yielding null.
            if ((tmpSV != null) && (((CentreSurfaceDm)_mySurfaceDM).GPIOtransferCommandSV != null))
            {
                ((CentreSurfaceDm) _mySurfaceDM).GPIOtransferCommandSV.Data = new byte[]
                {
                    (byte)'S', 4, SwitchNumber, (tmpSV.Data != 0 ? GPIO_ON : GPIO_OFF)
                };
                ((CentreSurfaceDm) _mySurfaceDM).GPIOtransferCommandSV.NotifySubscriber();
            }

        }
    }
}
