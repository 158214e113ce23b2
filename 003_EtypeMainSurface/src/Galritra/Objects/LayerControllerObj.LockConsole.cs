/*
 * Applies a console lock or unlock, but only while audio is running. It reads the lock switch
 * state for the given id, sets the lock flag on surface objects, and locks or unlocks both encoder
 * controllers. It then shows or hides a full-screen lock overlay on the UI thread. The overlay is
 * kept in FullScreenLock between calls and released after an unlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Drawing.Drawing2D;
using Galritra.Objects.StateVariablesIds;

using Etype_MainSurface;

namespace Galritra.Objects
{   public partial class LayerControllerObj:SurfaceObject
    {
        /// <summary>
        /// Lock the console so that no one can touch it.
        /// </summary>
        private void LockConsoleFunction(ushort Data)
        {
            #region begin
            bool IsLocked;
            #endregion begin
            // Nothing changes while the audio-running flag is false.
            if (MySurfaceDM.AudioRunningFlag)
            {
                StateVars MyDataLock = null;
                SvMap.TryGetValue((StateVariableIDs.LayerCtlSvIds) Data , out MyDataLock);
                // Any nonzero switch data counts as locked.
                IsLocked = Convert.ToBoolean(((StateVarsSwitch)MyDataLock).Data);
                // The map is copied to a list first, so the loop walks a snapshot of the objects.
                foreach (var Surf in MySurfaceDM.ObjectNameMap.ToList<KeyValuePair<string, BaseObject>>())
                {
                    // Types are matched exactly. When locking, every object gets the flag. When
                    // unlocking, only SwitchObj and FaderObj objects are released, and all others
                    // keep their current flag.
                    if ((!Surf.Value.GetType().Equals(typeof(SwitchObj)) && IsLocked) || (Surf.Value.GetType().Equals(typeof(SwitchObj)) || Surf.Value.GetType().Equals(typeof(FaderObj))))
                    {
                        Surf.Value.IsLocked = IsLocked;
                        // A fader that is being unlocked is also reset to the Low status.
                        if (Surf.Value.GetType().Equals(typeof(FaderObj)) && !IsLocked)
                        {
                            ((FaderObj)Surf.Value).updateFaderStatus((ushort)FaderObj.FaderStatus.Low);
                        }
                    }
                }
                MySurfaceDM.LowerEncoderCtrl.LockEncoders(IsLocked);
                MySurfaceDM.RightEncoderCtrl.LockEncoders(IsLocked);
                // Invoke blocks until the overlay work has finished on the UI thread.
                this.Dispatcher.Invoke(new Action(delegate()
                {

                    if (FullScreenLock == null)
                    {
                        FullScreenLock = new LockScreen(MySurfaceDM);
                        FullScreenLock.ShowLockScreen(IsLocked);
                    }
                    else if (IsLocked)
                    {
                        FullScreenLock.ShowLockScreen(IsLocked);
                    }
                    else
                    {
                        FullScreenLock.ShowLockScreen(IsLocked);
                        // Clearing the reference makes the next lock build a new LockScreen.
                        FullScreenLock = null;
                    }
                    #region end
                }));// invoke
            }// if audio-running flag				
            #endregion end
        }// LockConsoleFunction          
    }// LayerControllerObj
}// namespace Galritra.Objects
