/*
 * Applies a console lock or unlock while audio is running: the switch state variable selected by
 * Data decides the lock state, which is pushed to the surface's switch and fader objects and both
 * encoder controllers. A full-screen lock screen is then shown or hidden on the dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Galritra.Objects.StateVariablesIds;
using Etype_MainSurface;

namespace Galritra.Objects
{
    public partial class LayerControllerObj : SurfaceObject
    {
        private void LockConsoleFunction(ushort Data)
        {
            if (this.MySurfaceDM.AudioRunningFlag)
            {
                StateVars sV;
                // Data is cast to a layer-controller state-variable id to find the lock switch.
                this.SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds)Data, out sV);
                bool IsLocked = Convert.ToBoolean(((StateVarsSwitch)sV).Data);
                // Iterates a snapshot list of the name map rather than the map itself.
                List<KeyValuePair<string, BaseObject>> objects = this.MySurfaceDM.ObjectNameMap.ToList();
                foreach (KeyValuePair<string, BaseObject> i in objects)
                {
                    // Exact type comparison, so subclasses of SwitchObj or FaderObj are skipped.
                    if (i.Value.GetType() == typeof(SwitchObj) || i.Value.GetType() == typeof(FaderObj))
                    {
                        i.Value.IsLocked = IsLocked;
                        if (!IsLocked)
                        {
                            if (i.Value.GetType() == typeof(FaderObj))
                            {
                                ((FaderObj)i.Value).updateFaderStatus((ushort)FaderObj.FaderStatus.Low);
                            }
                        }
                    }
                }
                this.MySurfaceDM.LowerEncoderCtrl.LockEncoders(IsLocked);
                this.MySurfaceDM.RightEncoderCtrl.LockEncoders(IsLocked);

                // Invoke blocks until the dispatcher thread has created or updated the lock
                // screen.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    if (FullScreenLock == null)
                    {
                        FullScreenLock = new LockScreen(MySurfaceDM);
                        FullScreenLock.ShowLockScreen(IsLocked);
                    }
                    else
                    {
                        FullScreenLock.ShowLockScreen(IsLocked);
                        // Dropping the reference on unlock makes the next lock build a fresh
                        // screen.
                        if (!IsLocked)
                            FullScreenLock = null;
                    }
                }));
            }
        }
    }
}
