/*
 * Static helpers: a readable build string from an assembly version, string values under a
 * current-user registry key, a recursive file count, odd-number and XML-character checks, and a
 * result enum for file operations. The registry and file helpers catch exceptions and fall back to
 * empty, no action or zero.
 */
using System;
using System.IO;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using System.Xml;

namespace SharedResources
{
    public class Utils
    {
        public static string GetFriendlyVersion(Assembly assembly)
        {
            Version ver = assembly.GetName().Version;
            // Build is taken as days after 1 January 2000 and Revision as two-second units after
            // midnight. Build 100 with Revision 21600 gives 10 April 2000 12:00:00, shown for
            // version 1.2 as v1.2 2000-4-10 12:0:0, with no zero padding.
            DateTime verTime = new DateTime(2000, 1, 1).Add(new TimeSpan(ver.Build * TimeSpan.TicksPerDay + ver.Revision * 2 * TimeSpan.TicksPerSecond));
            string version;

            version = string.Format("v{0}.{1} {2}-{3}-{4} {5}:{6}:{7}",
                ver.Major, ver.Minor, verTime.Year, verTime.Month, verTime.Day, verTime.Hour, verTime.Minute, verTime.Second);

            Logger.Write(String.Format("GetFriendlyVersion: Assembly: {0}, Version: {1}", assembly.GetName(), version));

            return version;
        }

        /// <summary>
        /// Returns a value in the registry or the empty string.
        /// </summary>
        public static string LoadKey(string moduleName, string keyName)
        {
            string returnValue = string.Empty;
            RegistryKey key = null;

            try
            {
                // A missing subkey gives null, which leaves the empty result.
                key = Registry.CurrentUser.OpenSubKey(moduleName, true);

                if (key != null)
                {
                    // A value of another type, such as a DWORD, makes the cast throw; the catch
                    // then returns the empty string.
                    returnValue = (string)key.GetValue(keyName, string.Empty);
                    key.Close();
                }
            }
            catch (Exception)
            {
                // Just return the empty string
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return returnValue;
        }

        public static void SaveKey(string moduleName, string keyName, string value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(moduleName, true);

                if (key == null)
                {
                    // CreateSubKey creates the whole path when it is absent. Every failure,
                    // including a null value, is swallowed, so callers get no sign that nothing
                    // was saved.
                    key = Registry.CurrentUser.CreateSubKey(moduleName);
                }

                key.SetValue(keyName, value, RegistryValueKind.String);
                key.Close();

            }
            catch (Exception)
            {
                // Just return without doing anything
            }
        }

        public static int ItemCount(string folder)
        {
            int tally = 0;
            try
            {
                if (Directory.Exists(folder))
                {
                    // Only files are tallied; folders add nothing themselves. A folder with 2
                    // files and a subfolder holding 3 gives 5.
                    string[] fileList = Directory.GetFiles(folder);

                    foreach (string str in fileList)
                    {
                        tally++;
                    }
                    string[] dirList = Directory.GetDirectories(folder);
                    foreach (string str2 in dirList)
                    {
                        tally += ItemCount(str2);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(exception),
                    exception.ToString()));
                
                // A failure inside a nested call zeroes only that subtree's count, so the parent
                // keeps its own tally and carries on.
                tally = 0;
            }

            return tally;
        }

        public enum FileOperationResult
        {
            /// <summary>
            /// undefined is 0, the value of an unset field.
            /// </summary>
            undefined,
            Success,
            Failed,
            NoDestinationDevice,
            DeviceWriteProtected,
            DeviceFull,
            USBDevReadError,
            CannotDeleteAProjectThatContainsShows,
            FileVersionIncompatible,
            CannotActivateAProjectWithNoShows,
            ProjectAlreadyExists,
            ShowAlreadyExists,
            CannotDeleteTheOnlyShow
        }

        // Detects whether the passed value is an odd number. Returns true if it is.
        public static bool IsOdd(int value)
        {
            // The remainder is compared with zero because C# remainder keeps the sign: -3 % 2 is
            // -1.
            return (value % 2) != 0;
        }

        public static bool CheckForIllegalXmlChars(string xmlString)
        {
            bool result = false;

            foreach (char c in xmlString)
            {
                // Returns true at the first character XmlConvert rejects, such as U+0001. Tab,
                // newline and ordinary text pass, an empty string gives false, and a null string
                // throws.
                if (!XmlConvert.IsXmlChar(c))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
