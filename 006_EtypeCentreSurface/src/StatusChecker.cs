/*
 * Writes a timestamped, numbered status line to the log on each CheckStatus call, with a counter
 * that starts at zero in the constructor.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.Windows;
    using Microsoft.Practices.EnterpriseLibrary.Logging;

    class StatusChecker
    {
        #region input properties
        int invokeCount;
        readonly int  maxCount;
        #endregion input properties

        public StatusChecker(int count)
        {
            invokeCount  = 0;
            maxCount = count;
        }

        public void CheckStatus()
        {
            const string STR_CSM = "{0} Checking status {1,2}.";

            // The count is incremented before formatting, so the third call logs something like
            // "9:05:07.123 Checking status  3."
            var timeStamp = DateTime.Now.ToString("h:mm:ss.fff");
            Logger.Write(string.Format(STR_CSM, timeStamp, ++invokeCount));
        }
    }
}
