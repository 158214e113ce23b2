// Stand-in for QiHe.CodeLib.Net.EmailSender (QiHe.CodeLib library): sends a prepared mail and
// tells whether it went. The SMTP server, port and credentials come from the program's
// configuration (<system.net><mailSettings><smtp>), as System.Net.Mail.SmtpClient reads them.
using System;
using System.Net.Mail;

namespace QiHe.CodeLib.Net
{
    public static class EmailSender
    {
        /// <summary>
        /// True when the SMTP server took the mail; false when no server is configured or the
        /// server refused it.
        /// </summary>
        public static bool Send(MailMessage mail)
        {
            try
            {
                using (SmtpClient client = new SmtpClient())
                {
                    client.Send(mail);
                }
                return true;
            }
            catch (SmtpException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            catch (InvalidOperationException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }
    }
}
