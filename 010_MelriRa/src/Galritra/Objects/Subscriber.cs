/*
 * Identifies one subscriber by parameter ID, handle and server ID. The notify methods compare
 * these three values to find matching entries and address messages. It also carries a GuiControl
 * object reference.
 */
using System;

namespace Galritra.Objects
{
    public class Subscriber
    {
        public Subscriber(UInt16 subscriberSvID,UInt16 subscriberHandle, Messages.Message.eServerIDs subscriberServerID)
        {
            
            SubscriberSvID = subscriberSvID;
            SubscriberHandle = subscriberHandle;
            SubscriberServerID = subscriberServerID;
        }

        /// <summary>
        /// Leaves both IDs at 0 and the server ID at the enum's default value until set.
        /// </summary>
        public Subscriber()
        {

        }

        public UInt16 SubscriberSvID { get; set; }
        public UInt16 SubscriberHandle { get; set; }
        public Galritra.Messages.Message.eServerIDs SubscriberServerID { get; set; }
        public Object GuiControl { get; set; }

    }
}
