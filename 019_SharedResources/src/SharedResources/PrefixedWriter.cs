/*
 * A console writer that stamps each Write and WriteLine string with the current local date and
 * time. It passes the result to the Console.Out that was captured when the public constructor ran.
 */
using System;
using System.IO;
using System.Text;

namespace SharedResources
{
   public class PrefixedWriter : TextWriter
   {

       private TextWriter originalOut;

       public PrefixedWriter()
       {
           // Must run before Console.SetOut replaces the output; otherwise this writer would wrap
           // itself.
           originalOut = Console.Out;
       }

       protected PrefixedWriter(IFormatProvider formatProvider)
       : base(formatProvider)
       {
       }

       public override System.Text.Encoding Encoding
       {
           get {                return new ASCIIEncoding();}
       }

       public override void WriteLine(string message)
       {
           // A line is written as the date and time, a space, then the message.
           originalOut.WriteLine(String.Format("{0} {1}", DateTime.Now, message));
       }

       public override void Write(string message)
       {
           originalOut.Write(String.Format("{0} {1}", DateTime.Now, message));
       }
   }
}
