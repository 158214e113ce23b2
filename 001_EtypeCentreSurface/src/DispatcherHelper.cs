/*
 * Pumps the current thread's dispatcher from inside a method. DoEvents pushes a nested frame, and
 * ExitFrames, queued at Background priority, ends that frame after higher-priority work has run.
 */
using System;
using System.Windows.Threading;
using System.Security.Permissions;

namespace Etype_CentreSurface
{
    public static class DispatcherHelper
    {
        [SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,new DispatcherOperationCallback(ExitFrames), frame);
            try 
            { 
                // If PushFrame is refused, for example because the dispatcher has shut down, the
                // exception is swallowed and the call just returns.
                Dispatcher.PushFrame(frame);
            } 
            catch (InvalidOperationException) 
            { 
            } 
        }

        private static object ExitFrames(object frame)
        {
            ((DispatcherFrame)frame).Continue = false;    // End event loop.

            return null;
        }


    }
}
