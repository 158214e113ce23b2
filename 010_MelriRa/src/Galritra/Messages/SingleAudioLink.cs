/*
 * One subscription entry of three ushort IDs. It is marked serializable so it can sit in the
 * ArrayList that the bulk subscribe and unsubscribe messages serialize.
 */
using System;

namespace Galritra.Messages
{
    [Serializable]
    public class SingleAudioLink
    {
        public ushort AudioSubscriberSvID;
        public ushort SurfaceSubscriberHandle;
        public ushort SurfaceSubscriberSvID;

        /// <summary>
        /// The parameters put the surface handle second, unlike the sub-block order in
        /// AudioSubscriptionMsg, so check argument order at call sites.
        /// </summary>
        public SingleAudioLink(ushort iAudioSubscriberSvID, ushort iSurfaceSubscriberHandle, ushort iSurfaceSubscriberSvID)
        {
            AudioSubscriberSvID = iAudioSubscriberSvID;
            SurfaceSubscriberSvID = iSurfaceSubscriberSvID;
            SurfaceSubscriberHandle = iSurfaceSubscriberHandle;
        }
    }
}
