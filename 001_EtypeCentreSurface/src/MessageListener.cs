/*
 * Publishes the latest status message through one shared dependency object. ReceiveMessage stores
 * the text in the Message dependency property, echoes it to debug output, and pumps the dispatcher
 * so the change can be rendered before the caller continues.
 */
using System;
using System.Windows;

namespace Etype_CentreSurface
{
    public class MessageListener : DependencyObject
    {
        private const string STR_Message = "Message";
        private static MessageListener instance;

        private MessageListener()
        {
        }

        public static MessageListener Instance
        {
            get
            {
                // The instance is created on first access. Because it is a DependencyObject, it
                // belongs to the thread that first reads Instance, and Message may only be set
                // from that thread.
                if (instance == null)
                {
                    instance = new MessageListener();
                }

                return instance;
            }
        }

        public static readonly DependencyProperty MessageProperty =
            DependencyProperty.Register("Message",
                                        typeof(string),
                                        typeof(MessageListener),
                                        new UIPropertyMetadata(null));


        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public void ReceiveMessage(String message)
        {
            Message = message;
            System.Diagnostics.Debug.WriteLine(Message);
            DispatcherHelper.DoEvents();
        }
    }
}
