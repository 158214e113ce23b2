using System;
using System.Diagnostics;

namespace SharedResources
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// gets the exception line number, wrapped code
        /// </summary>
        /// <param name="ex"></param>
        /// <returns>return zero on error, if it fails then check the pdb
        /// is in the output folder, this is needed to get the line number</returns>
        public static int GetExceptionLine(this Exception ex)
        {
            int lineNumber = 0;

            if (ex != null)
            {
                // Passing true asks for file and line details, which are only present when the pdb
                // sits beside the assembly.
                StackTrace trace = new StackTrace(ex, true);

                // check the trace is valid
                if (trace != null)
                {
                    // top of the stack
                    StackFrame frame = trace.GetFrame(0);
                    
                    // check they are valid
                    if (frame != null)
                        // get the line number
                        lineNumber = frame.GetFileLineNumber();
                }
            }

            // return the line number
            return lineNumber;
        }
    }
}
