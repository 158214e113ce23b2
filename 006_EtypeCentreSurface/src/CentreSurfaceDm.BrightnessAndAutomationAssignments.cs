/*
 * Renames a show on disk and in its XML, drives panel brightness over USB, and builds the
 * automation assignment set that links audio-rack state variables to surface controls. ShowRename
 * moves the show folder first, then the XML file inside it, then rewrites the Show element's Name
 * attribute. If a later step fails, it undoes the earlier ones in reverse order. The lamp, meter
 * and surface setters share one inverted 0–679 brightness encoding sent as a 5-byte packet through
 * the device manager held in the static DM. Screen brightness goes through the ScreenBrightness
 * library instead.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Xml.Linq;

using Microsoft.Practices.EnterpriseLibrary.Logging;

using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Properties;
using DALRIVIKGlobals;
using EcoIndependentWindows;
using Etype_AuthenticationUI;
using Etype_ProjectManagementUI;
using Etype_ShowManagementUI;
using ScreenBrightness;
using SharedShowFilesDictionary.ShowFileUI;
using SharedUserControls;
using SMPTE;

namespace Etype_CentreSurface
{
    public partial class CentreSurfaceDm : SurfaceDevice
    {
        /// <summary>
        /// Builds both paths from the same folder, so only the file name changes; the caller passes
        /// the already-moved folder, where the file still carries the old show name. Returns the
        /// new full path, or null if the move throws, for example when the source file is missing
        /// or the target already exists.
        /// </summary>
        private static string RenameShowFile(string showFolderLocation, string currentShowName, string newShowName)
        {
            try
            {
                string oldFileLocation = Path.Combine(showFolderLocation, currentShowName + STR_Xml);
                string newFileLocation = Path.Combine(showFolderLocation, newShowName + STR_Xml);
                File.Move(oldFileLocation, newFileLocation);
                return newFileLocation;
            }
            catch (Exception ex)
            {
                // Failures are logged with a stack dump and turned into a null result rather than
                // rethrown, so callers must test the return value.
                Logger.Write(ex);
                dumpStack();
            }
            return null;
        }

        /// <summary>
        /// Returns true only after the rewritten document has been saved back over the same path;
        /// any load, lookup or save exception gives false.
        /// </summary>
        private static bool RenameShowInShowFile(string newShowFileLocation, string newShowName)
        {
            try
            {
                XDocument xdoc = XDocument.Load(newShowFileLocation);
                // Elements on the document returns only the root element, and only when it is
                // named Show, so this loop runs at most once; a file with a different root is
                // saved unchanged and still reports success.
                foreach (XElement node in xdoc.Elements("Show").Select(c => c))
                {
                    // If the Show element has no Name attribute, Attribute returns null and this
                    // line throws, which the catch below turns into a false result.
                    node.Attribute("Name").Value = newShowName;
                }
                xdoc.Save(newShowFileLocation);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }
            return false;
        }

        private static void SetMasterBrightness(float brightnessPercent)
        {
        }

        /// <summary>
        /// Brightness is sent inverted: a higher percentage gives a smaller device value.
        /// </summary>
        private static void SetLampBrightness(float brightnessPercent)
        {
            Logger.Write(string.Format("SetLampBrightness: {0}%", brightnessPercent));
            try
            {
              // The percentage is scaled to 0–679, truncated, and subtracted from 679. Example:
              // 50% gives 339.5, truncated to 339, so the value is 340; 100% gives 0 and 0% gives
              // 679.
              UInt16 brightnessAmount = (UInt16)(679 - (UInt16)(brightnessPercent * 679 / 100));
                // Clamps the result into 1–678, so 0% is sent as 678 and 100% as 1; neither
                // endpoint value ever reaches the device.
                if (brightnessAmount >= 679)
                    brightnessAmount = 678;
                if (brightnessAmount == 0)
                    brightnessAmount = 1;

                // The first two bytes are a fixed header, the next two carry the value high byte
                // first, and the last byte selects which lights on the device are set.
                byte[] buf = new byte[5];
                buf[0] = 0x42;
                buf[1] = 0x05;
                // Big-endian split of the 16-bit value: 340 (0x0154) becomes 0x01 then 0x54.
                buf[2] = (Byte)((brightnessAmount & 0xff00) >> 8);
                buf[3] = (Byte)(brightnessAmount & 0xff);
                // Lamps are written to USB channel 1 only, unlike the meters on channel 0 and the
                // surface on both.
                buf[4] = 3;//lamps
                ((DeviceManager)DM).CallUsbWriteFunction(1, buf);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }
        }

        /// <summary>
        /// Uses the same inverted encoding and packet layout as SetLampBrightness, differing only
        /// in the selector byte and the USB channel.
        /// </summary>
        private static void SetMetersBrightness(float brightnessPercent)
        {
            try
            {
                // Convert to our inverse rendition
                UInt16 brightnessAmount = (UInt16)(679 - (UInt16)(brightnessPercent * 679 / 100));
                // With the clamps, 0% is sent as 678 and 100% as 1.
                if (brightnessAmount >= 679)
                    brightnessAmount = 678;
                if (brightnessAmount == 0)
                    brightnessAmount = 1;
                                
                byte[] buf = new byte[5];
                buf[0] = 0x42;
                buf[1] = 0x05;
                buf[2] = (Byte)((brightnessAmount & 0xff00) >> 8);
                buf[3] = (Byte)(brightnessAmount & 0xff);
                // Selector 2 is written to USB channel 0.
                buf[4] = 2;//meters
                ((DeviceManager)DM).CallUsbWriteFunction(0, buf);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }
        }

        /// <summary>
        /// Passes the percentage straight to the library without the inverted 0–679 encoding used
        /// by the other setters; errors are logged and swallowed.
        /// </summary>
        private static void SetScreenBrightness(float brightnessPercent)
        {
            try
            {
                ScreenBrightness.ScreenBrightness.SetScreenBrightness(brightnessPercent);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }
		}

        /// <summary>
        /// Same encoding as the lamp and meter setters, but the one packet is written to both USB
        /// channels, 0 and 1.
        /// </summary>
        private static void SetSurfaceBrightness(float brightnessPercent)
        {
            try
            {
                // Convert to our inverse rendition
                UInt16 brightnessAmount = (UInt16)(679 - (UInt16)(brightnessPercent * 679 / 100));
                if (brightnessAmount >= 679)
                    brightnessAmount = 678;
                if (brightnessAmount == 0)
                    brightnessAmount = 1;
                                                
                byte[] buf = new byte[5];
                buf[0] = 0x42;
                buf[1] = 0x05;
                buf[2] = (Byte) ((brightnessAmount & 0xff00) >> 8) ;
                buf[3] = (Byte)(brightnessAmount & 0xff) ;
                // The selector is set to 1 for the channel 0 write.
                buf[4] = 1;
                ((DeviceManager)DM).CallUsbWriteFunction(0, buf);
                // The same buffer is then sent to channel 1; its contents are unchanged between
                // the two writes.
                buf[4] = 1;
                ((DeviceManager)DM).CallUsbWriteFunction(1, buf);
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }
        }

        /// <summary>
        /// Returns true only when the folder move, the file rename and the XML update all succeed.
        /// On a name clash it reports ShowAlreadyExists through a switch value and returns false
        /// without touching the disk.
        /// </summary>
        private static bool ShowRename(string projectName, string currentShowName, string newShowName)
        {
            try
            {
                // Both folders sit directly under the project folder and are named after the show.
                string oldShowFolderLocation = Path.Combine(Project.GetProjectFolder(projectName).FullName, currentShowName);
                string newShowFolderLocation = Path.Combine(Project.GetProjectFolder(projectName).FullName, newShowName);
                // Only the target folder is checked before moving; a missing source folder makes
                // Directory.Move throw, which is logged and gives false.
                if (!Directory.Exists(newShowFolderLocation))
                {
                    Directory.Move(oldShowFolderLocation, newShowFolderLocation);

                    // The folder has already moved, so the file is looked up under the new folder
                    // but still by its old show name.
                    string newShowFileLocation = RenameShowFile(newShowFolderLocation, currentShowName, newShowName);
                    if (newShowFileLocation == null)
                    {
                        // Rollback for a failed file rename: move the folder back so the show is
                        // left as it was.
                        Directory.Move(newShowFolderLocation, oldShowFolderLocation);
                        return false;
                    }
                    if (!RenameShowInShowFile(newShowFileLocation, newShowName))
                    {
                        // Rollback for a failed XML update, in reverse order: restore the file
                        // name, then the folder. If either undo step throws, the catch below logs
                        // it and the show can stay partly renamed.
                        RenameShowFile(newShowFolderLocation, newShowName, currentShowName);
                        Directory.Move(newShowFolderLocation, oldShowFolderLocation);
                        return false;
                    }
                    return true;
                }
                else
                {
                    // this means a show with that name already exists
                    DM.SetSwitchValue(CentreSurfaceDeviceIDs.ANY_FILE_RENAME_ERROR, (ushort)AnyFileRenameOperationError.ShowAlreadyExists);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex);
                dumpStack();
            }

            // Reached after a name clash or any exception.
            return false;
        }

        /// <summary>
        /// Adds one assignment from this device to the audio rack. It pairs the audio subscriber ID
        /// with the surface ID, which is passed for both surface-side parameters, as a DD_LINK
        /// connection with asynchronous events.
        /// </summary>
        private void AddAssign(AssignmentSet setAsg, AudioDeviceIDs audioSubscriberSvID, CentreSurfaceDeviceIDs surfaceSvID)
        {
            setAsg.AddAssignment(Name, Globals.STR_AudioRackName, (UInt16)audioSubscriberSvID, (UInt16)surfaceSvID, (UInt16)surfaceSvID, Galritra.Messages.Message.eConnectionControlCodes.DD_LINK, Galritra.Messages.Message.eEventMode.ASYNC);
        }

        /// <summary>
        /// Registers the object under both its handle and its name so it can be found either way;
        /// returns the same object so a call can be used inline.
        /// </summary>
        private BaseObject AddObject(BaseObject obj)
        {
            base.ObjectHandleMap.Add(obj.Handle, obj);
            base.ObjectNameMap.Add(obj.Name, obj);
            return obj;
        }

        /// <summary>
        /// Fills one assignment set with fixed audio-to-surface pairs, adds whatever
        /// ExtraAssignments contributes, and activates the set.
        /// </summary>
        private void AssignAutomation()
        {
            AssignmentSet setAsg = new AssignmentSet(STR_AutomationAssignments, MyDeviceManager);
            // Return group trims 1–10 map in order to surface return groups 01–10.
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_1_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_01);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_2_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_02);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_3_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_03);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_4_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_04);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_5_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_05);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_6_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_06);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_7_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_07);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_8_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_08);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_9_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_09);
            AddAssign(setAsg, AudioDeviceIDs.RETURN_GROUP_10_TRIM, CentreSurfaceDeviceIDs.RETURN_GRP_10);

            // Aux send master trims map to aux masters 01–06; the first trim ID has no number in
            // its name.
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_TRIM, CentreSurfaceDeviceIDs.AUX_MST_01);
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_2_TRIM, CentreSurfaceDeviceIDs.AUX_MST_02);
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_3_TRIM, CentreSurfaceDeviceIDs.AUX_MST_03);
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_4_TRIM, CentreSurfaceDeviceIDs.AUX_MST_04);
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_5_TRIM, CentreSurfaceDeviceIDs.AUX_MST_05);
            AddAssign(setAsg, AudioDeviceIDs.AUX_SEND_MASTER_6_TRIM, CentreSurfaceDeviceIDs.AUX_MST_06);

            // The two universal-input settings map to surface controls MOD_DP_8 and MOD_DP_9.
            AddAssign(setAsg, AudioDeviceIDs.UNIVERSAL_IN_FADE_DISPLAY_MODE, CentreSurfaceDeviceIDs.MOD_DP_8);
            AddAssign(setAsg, AudioDeviceIDs.UNIVERSAL_IN_INPUT_SELECT, CentreSurfaceDeviceIDs.MOD_DP_9);

            // UNUSED_537 and UNUSED_538 are paired here and again in the speaker source block
            // below, so each of these audio IDs is in two assignments of the set.
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_537, CentreSurfaceDeviceIDs.MIX_MNS_AutoSrc);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_538, CentreSurfaceDeviceIDs.TB_MIX_01);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_539, CentreSurfaceDeviceIDs.MIX_MNS_RCAuto);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_540, CentreSurfaceDeviceIDs.MIX_MNS_MIXAuto);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_541, CentreSurfaceDeviceIDs.MIX_MNS_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_542, CentreSurfaceDeviceIDs.M32_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_543, CentreSurfaceDeviceIDs.M31_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_544, CentreSurfaceDeviceIDs.M30_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_545, CentreSurfaceDeviceIDs.M33_Pri);
 
 			AddAssign(setAsg, AudioDeviceIDs.UNUSED_559, CentreSurfaceDeviceIDs.MIX_MNS_Override);

 
 			AddAssign(setAsg, AudioDeviceIDs.UNUSED_558, CentreSurfaceDeviceIDs.MIX_MNS_Src);
 
 
 			AddAssign(setAsg, AudioDeviceIDs.UNUSED_560, CentreSurfaceDeviceIDs.M33_MNS_LP);
 			AddAssign(setAsg, AudioDeviceIDs.UNUSED_561, CentreSurfaceDeviceIDs.M32_MNS_LP);
 			AddAssign(setAsg, AudioDeviceIDs.UNUSED_562, CentreSurfaceDeviceIDs.M31_MNS_LP);
            
            // Speaker source IDs are not consecutive: the audio numbers jump from 557 to 567, and
            // the first two reuse 537 and 538.
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_537, CentreSurfaceDeviceIDs.M33_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_538, CentreSurfaceDeviceIDs.M32_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_550, CentreSurfaceDeviceIDs.M30_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_551, CentreSurfaceDeviceIDs.M31_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_552, CentreSurfaceDeviceIDs.M40_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_553, CentreSurfaceDeviceIDs.M41_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_554, CentreSurfaceDeviceIDs.M42_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_555, CentreSurfaceDeviceIDs.M43_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_556, CentreSurfaceDeviceIDs.M50_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_557, CentreSurfaceDeviceIDs.M51_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_567, CentreSurfaceDeviceIDs.M52_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_568, CentreSurfaceDeviceIDs.M53_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_569, CentreSurfaceDeviceIDs.M60_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_570, CentreSurfaceDeviceIDs.M61_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_571, CentreSurfaceDeviceIDs.M62_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_572, CentreSurfaceDeviceIDs.M63_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_573, CentreSurfaceDeviceIDs.M70_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_574, CentreSurfaceDeviceIDs.M71_SPK_MNS_Src);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_575, CentreSurfaceDeviceIDs.M72_SPK_MNS_Src);
            
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_578, CentreSurfaceDeviceIDs.M30_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_579, CentreSurfaceDeviceIDs.M31_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_580, CentreSurfaceDeviceIDs.M32_SPK_MNS_LP);
            
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_533, CentreSurfaceDeviceIDs.M33_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_532, CentreSurfaceDeviceIDs.M33_SPK_MNS_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_536, CentreSurfaceDeviceIDs.M31_SPK_MNS_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_534, CentreSurfaceDeviceIDs.M32_SPK_MNS_Pri);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_535, CentreSurfaceDeviceIDs.M30_SPK_MNS_Pri);
 
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_581, CentreSurfaceDeviceIDs.M60_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_582, CentreSurfaceDeviceIDs.M61_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_583, CentreSurfaceDeviceIDs.M62_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_584, CentreSurfaceDeviceIDs.M63_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_585, CentreSurfaceDeviceIDs.M70_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_586, CentreSurfaceDeviceIDs.M71_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_587, CentreSurfaceDeviceIDs.M72_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_588, CentreSurfaceDeviceIDs.M53_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_589, CentreSurfaceDeviceIDs.M52_SPK_MNS_LP);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_590, CentreSurfaceDeviceIDs.RETURN_GRP_11_LP);
            
            // The DH_CFG_ON and DH_CFG_PRI_ON groups cover the same five sources, MIC, CTELF,
            // COMMS, LBACK and INTERCOM1, each group from its own block of audio IDs.
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_108, CentreSurfaceDeviceIDs.DH_CFG_ON_MIC);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_109, CentreSurfaceDeviceIDs.DH_CFG_ON_CTELF);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_110, CentreSurfaceDeviceIDs.DH_CFG_ON_COMMS);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_111, CentreSurfaceDeviceIDs.DH_CFG_ON_LBACK);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_112, CentreSurfaceDeviceIDs.DH_CFG_ON_INTERCOM1);
 
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_591, CentreSurfaceDeviceIDs.DH_CFG_PRI_ON_MIC);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_592, CentreSurfaceDeviceIDs.DH_CFG_PRI_ON_CTELF);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_593, CentreSurfaceDeviceIDs.DH_CFG_PRI_ON_COMMS);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_594, CentreSurfaceDeviceIDs.DH_CFG_PRI_ON_LBACK);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_595, CentreSurfaceDeviceIDs.DH_CFG_PRI_ON_INTERCOM1);

            AddAssign(setAsg, AudioDeviceIDs.UNUSED_380, CentreSurfaceDeviceIDs.DH_SPK_CFG_ON_MONIT_A);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_381, CentreSurfaceDeviceIDs.DH_SPK_CFG_ON_MONIT_B);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_386, CentreSurfaceDeviceIDs.PFL_SEL);
 
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_384, CentreSurfaceDeviceIDs.SOURCE_REV_PHASE);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_387, CentreSurfaceDeviceIDs.SOURCE_REV_MONO);

            AddAssign(setAsg, AudioDeviceIDs.UNUSED_25, CentreSurfaceDeviceIDs.SPK_A);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_26, CentreSurfaceDeviceIDs.SPK_B);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_27, CentreSurfaceDeviceIDs.SPK_C);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_28, CentreSurfaceDeviceIDs.SPK_C_MONO_R);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_29, CentreSurfaceDeviceIDs.SPK_C_MONO_L);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_30, CentreSurfaceDeviceIDs.SPK_C_DUAL_R);
			
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_84, CentreSurfaceDeviceIDs.SYS_TB_TO_MNS);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_85, CentreSurfaceDeviceIDs.SYS_MNS_DIS);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_86, CentreSurfaceDeviceIDs.SYS_MNS_30_MONO);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_87, CentreSurfaceDeviceIDs.SYS_MNS_DIM);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_88, CentreSurfaceDeviceIDs.SYS_MNS_FPTB_RC);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_89, CentreSurfaceDeviceIDs.SYS_MNS_FPTB_ON);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_90, CentreSurfaceDeviceIDs.SYS_MNS_TLKB_BK);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_91, CentreSurfaceDeviceIDs.SYS_MNS_TLKB_MIX);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_92, CentreSurfaceDeviceIDs.SYS_MNS_TLK_A_RCALL);
            AddAssign(setAsg, AudioDeviceIDs.UNUSED_93, CentreSurfaceDeviceIDs.SYS_MNS_TLK_B_MIX_RC);

            // Extra pairs are added to the same set before activation, so they take effect
            // together with the fixed ones.
            ExtraAssignments(setAsg);

            // Activation comes last so the set is complete when it is applied.
            setAsg.ActivateSet();
        }
    }
}
