using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;

using CentreSurface = Galritra.Objects.StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using ScreenBrightness;


namespace Etype_CentreSurface
{
    /// <summary>
    /// The CentreSurfaceDM device is an encapsulation of the device manager (DM) functionality required to support on application.
    /// </summary>
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        #region Class Methods

        #region Static Methods

        /// <summary>
        /// Checks the version of the file against the version of the solution.
        /// </summary>
        /// <param name="fileVer">The version number of the saved file.</param>
        /// <returns>An indication if the file can be opened.</returns>
        private static bool OkToImport(Version fileVer)
        {
            Version solutionVer = Assembly.GetExecutingAssembly().GetName().Version;
            // Majors are compared first and minors only when majors match; build and revision are
            // never looked at, so 2.3.x opens any 2.3.y file.
            if (solutionVer.Major < fileVer.Major)
            {
                // A file from a newer major version is refused.
                return false; // exact file match not available, but can't read higher versions
            }
            if (solutionVer.Major > fileVer.Major)
            {
                // A file from an older major version is accepted, although its properties may not
                // all be present.
                return true; // file format may have changed, can't guarantee missing properties
            }
            if (solutionVer.Minor < fileVer.Minor)
            {
                return false; // exact file match not available, but can't read higher versions
            }
            if (solutionVer.Minor > fileVer.Minor)
            {
                return true; // file format may have changed, can't guarantee missing properties
            }
            return true; // version match
        }

        /// <summary>
        /// Removes the last node from the show's xPath string.
        /// </summary>
        /// <param name="xPath">The xPath string.</param>
        /// <returns>The xPath string, with the last node removed.</returns>
        private static string RemoveLastNode(string xPath)
        {
            Debug.Assert(!String.IsNullOrEmpty(xPath), "xPath is null or empty.");

            //Clean up the xPath node, since it will most likely have lots of unncecessary nested parents.
            string[] splitXPath = xPath.Split('/');

            string trimmedXPath = String.Empty;
            // Every part except the last is kept; e.g. "A/B/C" splits into three parts and gives
            // "A" joined with "B" by STR_Format.
            for (int i = 0; i < splitXPath.Length - 1; ++i)
            {
                // The second-last part is appended as it is, so the result does not end in a
                // separator added by STR_Format.
                if (i == splitXPath.Length - 2)
                {
                    trimmedXPath += splitXPath[i];
                }
                else
                {
                    trimmedXPath = String.Format(STR_Format, trimmedXPath, splitXPath[i]);
                }
            }

            // With no '/' in the input the split gives one part and the result is an empty string.
            return trimmedXPath;
        }

        /// <summary>
        /// Renames a show's xml file.
        /// </summary>
        /// <param name="showFolderLocation">The directory path to the show location.</param>
        /// <param name="currentShowName">The current name of the show.</param>
        /// <param name="newShowName">The new name of the show.</param>
        /// <returns>The path to the renamed show file if logic worked, null otherwise.</returns>
        private static string RenameShowFile(string showFolderLocation, string currentShowName, string newShowName)
        {
            string newDir;

            try
            {
                // The show file is named after the show with the STR_Xml suffix and sits inside
                // the show folder.
                string currentDir = Path.Combine(showFolderLocation, currentShowName + STR_Xml);
                newDir = Path.Combine(showFolderLocation, newShowName + STR_Xml);
                // File.Move throws if the target already exists or the source is missing; the
                // catch turns that into a null return.
                File.Move(currentDir, newDir);
            }
            catch (Exception exc)
            {
                Logger.Write(exc);
                BaseObject.dumpStack();
                return null;
            }
            return newDir;
        }

        /// <summary>
        /// Renames a shows <show> node.
        /// </summary>
        /// <param name="newShowFileLocation">The relative path of the show.</param>
        /// <param name="newShowName">The name of the show.</param>
        /// <returns>True if the renaming worked, false otherwise.</returns>
        private static bool RenameShowInShowFile(string newShowFileLocation, string newShowName)
        {
            try
            {
                var document = XDocument.Load(newShowFileLocation);
                // Only root elements named "Show" are matched; when there are none the file is
                // saved back unchanged.
                var elements = from c in document.Elements("Show") select c;
                foreach (var element in elements)
                {
                    // Throws if a Show element has no Name attribute, which makes the method
                    // return false after the log entry.
                    element.Attribute("Name").Value = newShowName;
                }
                document.Save(newShowFileLocation);
            }
            catch (Exception exc)
            {
                Logger.Write(exc);
                BaseObject.dumpStack();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sets the ScreenBrightness.
        /// </summary>
        /// <param name="brightnessPercent">The brightness.</param>
        private static void SetMasterBrightness(float brightnessPercent)
        {
            Logger.Write("SetMasterBrightness: " + brightnessPercent + "%");
            try
            {
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Sets the LampBrightness.
        /// </summary>
        /// <param name="brightnessPercent">The brightness.</param>
        private static void SetLampBrightness(float brightnessPercent)
        {
            Logger.Write("SetLampBrightness: " + brightnessPercent + "%");
            try
            {
                // Maps 0..100% onto an inverted 0..679 scale, so higher brightness gives a smaller
                // value; e.g. 50% gives 679 - 339 = 340, 100% gives 0 and 0% gives 679.
                ushort Value = (ushort)(679 - (ushort)(brightnessPercent * 679.0f / 100));
                // The result is held to 1..678, so both the top and the bottom of the range are
                // pulled one step inward.
                if (Value >= 679)
                {
                    Value = 678;
                }
                if (0 == Value)
                {
                    Value = 0x01;
                }
                byte[] msg = new byte[5];
                msg[0] = 0x42;
                msg[1] = 0x05;
                // The value is sent big-endian, high byte first; e.g. 340 (0x0154) gives 0x01 then
                // 0x54.
                msg[2] = (byte)((Value & 0xff00) >> 0x08);
                msg[3] = (byte)(Value & 0x00ff);
                // The last byte picks the channel on USB device 1; the meter setter sends 0x02 on
                // device 0 and the surface setter sends 0x01 on both devices.
                msg[4] = 0x03;
                DM.CallUsbWriteFunction(1, msg);
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Sets the MetersBrightness.
        /// </summary>
        /// <param name="brightnessPercent">The brightness.</param>
        private static void SetMetersBrightness(float brightnessPercent)
        {
            Logger.Write("SetMeterBrightness: " + brightnessPercent + "%");
            try
            {
                // Same inverted 0..679 scale and 1..678 clamp as the lamp setter; e.g. 25% gives
                // 679 - 169 = 510.
                ushort Value = (ushort)(INT_MaxMetersBrightness - (ushort)(brightnessPercent * INT_MaxMetersBrightness / 100));
                if (Value >= INT_MaxMetersBrightness)
                {
                    Value = 678;
                }
                if (0 == Value)
                {
                    Value = 0x01;
                }
                byte[] msg = new byte[5];
                msg[0] = 0x42;
                msg[1] = 0x05;
                msg[2] = (byte)((Value & 0xff00) >> 0x08);
                msg[3] = (byte)(Value & 0x00ff);
                msg[4] = 0x02;
                DM.CallUsbWriteFunction(0, msg);
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Sets the ScreenBrightness.
        /// </summary>
        /// <param name="brightnessPercent">The brightness.</param>
        private static void SetScreenBrightness(float brightnessPercent)
        {
            Logger.Write("SetScreenBrightness: " + brightnessPercent + "%");
            try
            {
                // The percentage is passed to the screen library as is, without the 0..679
                // conversion used for the USB lamps.
                ScreenBrightness.ScreenBrightness.SetScreenBrightness(brightnessPercent);
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Sets the SurfaceBrightness.
        /// </summary>
        /// <param name="brightnessPercent">The brightness.</param>
        private static void SetSurfaceBrightness(float brightnessPercent)
        {
            try
            {
                // Same inverted scale and clamp as the lamp and meter setters, but the one message
                // goes to both USB devices.
                ushort Value = (ushort)(INT_MaxSurfaceBrightness - (ushort)(brightnessPercent * INT_MaxSurfaceBrightness / 100));
                if (Value >= INT_MaxSurfaceBrightness)
                {
                    Value = 678;
                }
                if (0 == Value)
                {
                    Value = 0x01;
                }
                byte[] msg = new byte[5];
                msg[0] = 0x42;
                msg[1] = 0x05;
                msg[2] = (byte)((Value & 0xff00) >> 0x08);
                msg[3] = (byte)(Value & 0x00ff);
                msg[4] = 0x01;
                DM.CallUsbWriteFunction(0, msg);
                // msg[4] already holds 0x01, so the second write sends the same bytes as the
                // first, only to device 1.
                msg[4] = 0x01;
                DM.CallUsbWriteFunction(1, msg);
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Renames a show in the show library.
        /// </summary>
        /// <param name="projectName">The name of the project holding the show.</param>
        /// <param name="currentShowName">The current name of the show.</param>
        /// <param name="newShowName">The new name of the show.</param>
        /// <returns>True if renaming worked, false otherwise.</returns>
        private static bool ShowRename(string projectName, string currentShowName, string newShowName)
        {
            try
            {
                Debug.Assert(projectName != null, "projectName is null.");
                Debug.Assert(!String.IsNullOrEmpty(currentShowName), "currentShowName is null or empty.");
                Debug.Assert(!String.IsNullOrEmpty(newShowName), "newShowName is null or empty.");

                // The show folder sits under the project folder and carries the show's name, as
                // the XML file inside it does.
                string currentDir = Path.Combine(Project.GetProjectFolder(projectName).FullName, currentShowName);
                string newDir = Path.Combine(Project.GetProjectFolder(projectName).FullName, newShowName);

                // An existing target folder is never overwritten; the user gets a file-exists
                // event and the method returns false.
                if (!Directory.Exists(newDir))
                {
                    // The folder has to move first, since RenameShowFile looks for the old-named
                    // XML file inside the already renamed folder.
                    Directory.Move(currentDir, newDir);
                    // On failure this returns null. If the file or its Show node cannot be renamed,
                    // the file and folder go back to their old names and ShowRename returns false.
                    string showFilePath = RenameShowFile(newDir, currentShowName, newShowName);
                    if (showFilePath != null && RenameShowInShowFile(showFilePath, newShowName))
                        return true;
                    if (showFilePath != null)
                        RenameShowFile(newDir, newShowName, currentShowName);
                    Directory.Move(newDir, currentDir);
                    return false;
                }
                else
                {
                    DM.SetSwitchValue(CentreSurface.ScrnUserEvent, (byte)EventType.eFileAlreadyExists);
                }
            }
            catch (Exception e)
            {
                Logger.Write(e);
                BaseObject.dumpStack();
                return false;
            }
            return false;
        }

        #endregion

        #region Instance Methods

        /// <summary>
        /// Adds an assignment to the set.
        /// </summary>
        /// <param name="setAsg">The assignment set.</param>
        /// <param name="audioSubscriberSvID">The audio subscriber id.</param>
        /// <param name="surfaceSvID">The surface id.</param>
        private void AddAssign(AssignmentSet setAsg,
            StateVariableIDs.AudioDeviceIDs audioSubscriberSvID,
            StateVariableIDs.CentreSurfaceDeviceIDs surfaceSvID)
        {
            // The surface id is passed for both surface parameters, and the assignment sends
            // continuous updates from the audio rack.
            setAsg.AddAssignment(Name, Globals.STR_AudioRackName,
                (ushort)audioSubscriberSvID,
                (ushort)surfaceSvID,
                (ushort)surfaceSvID,
                Message.eConnectionControlCodes.Update,
                Message.eEventMode.Continuous);
        }

        /// <summary>
        /// Adds an object to the surface manager data.
        /// </summary>
        /// <param name="obj">The object to add.</param>
        /// <returns>The added object.</returns>
        private BaseObject AddObject(BaseObject obj)
        {
            // Dictionary.Add throws on a duplicate handle; a duplicate name throws at the next
            // line, after the handle has already been added.
            ObjectHandleMap.Add(obj.Handle, obj);
            ObjectNameMap.Add(obj.Name, obj);
            return obj;
        }

        #endregion

        #endregion
    }
}
