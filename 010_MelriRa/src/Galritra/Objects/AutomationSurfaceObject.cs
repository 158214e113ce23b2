/*
 * Base class for surface objects that route subscription messages to their state variables and
 * move those variables' values to and from cue files. SubscribeDestination and
 * UnSubscribeDestination messages are resolved through the virtual getSV and getAutoSV lookups,
 * which derived classes supply; any other message type goes on to BaseObject. Recall reads each
 * cue value with the static CueMaster.ReadCueValue, writes it into the variable's DataToAudio and
 * notifies subscribers when it differs from DataFromAudio, or always when reportOnDiff is false.
 * Storing runs the other way: GetAudioDataFromSV turns DataFromAudio into text and a CueMaster's
 * SaveCueData writes it. Every recall and store pass holds the static CueLock, so these passes run
 * one at a time across all instances, and the two CueMaster instances live in a static array
 * shared by every object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Animation;
using Microsoft.Surface;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Diagnostics;
using System.Reflection;
using Galritra;
using Galritra.Messages;
using MelriRa.Properties;
using Galritra.Data;
using System.Linq;
using System.Text;
using Galritra.Objects;
using SharedResources;

namespace Galritra.Objects
{
    /// <summary>
    /// Both getSV and getAutoSV only log and return null here, so the subscription cases in the
    /// entry points work only on a derived class that overrides them with a real lookup.
    /// </summary>
    public abstract class AutomationSurfaceObject : BaseObject
    {
        #region Public Fields, Enumerations and Consts

        /// <summary>
        /// The STR_AutoStateVars* constants are compared with GetType().Name in RecallCueData and
        /// GetAudioDataFromSV. Each must equal the exact runtime class name of the matching
        /// variable type; a subclass with any other name falls to the default case and is neither
        /// stored nor recalled.
        /// </summary>
        public const string STR_AutoStateVarsBlock = "AutoStateVarsBlock";

        public const string STR_AutoStateVarsByte = "AutoStateVarsByte";

        public const string STR_AutoStateVarsDegree = "AutoStateVarsDegree";

        public const string STR_AutoStateVarsFloat = "AutoStateVarsFloat";

        public const string STR_AutoStateVarsFreq = "AutoStateVarsFreq";

        public const string STR_AutoStateVarsGain = "AutoStateVarsGain";

        public const string STR_AutoStateVarsPercentage = "AutoStateVarsPercentage";

        public const string STR_AutoStateVarsQ = "AutoStateVarsQ";

        public const string STR_AutoStateVarsRatio = "AutoStateVarsRatio";

        /// <summary>
        /// Logged by the base getAutoSV when a derived class has not supplied its own lookup.
        /// </summary>
        public const string STR_AutoStateVarsShouldCallFunctionDerivedClass = "[AutoStateVars] Should call function derived class";

        public const string STR_AutoStateVarsString = "AutoStateVarsString";

        public const string STR_AutoStateVarsSwitch = "AutoStateVarsSwitch";

        public const string STR_AutoStateVarsSwitch16 = "AutoStateVarsSwitch16";

        public const string STR_AutoStateVarsTime = "AutoStateVarsTime";

        /// <summary>
        /// Logged by the base CallUsbWriteFunction, which does nothing else.
        /// </summary>
        public const string STR_CallUsbWriteFunctionAutomationSurfaceObject = "CallUsbWriteFunction AutomationSurfaceObject";

        /// <summary>
        /// Logged by EntryPointMessage for any exception in its handling, not only for a failed
        /// lookup; the exception text follows in a second log entry.
        /// </summary>
        public const string STR_CantFindSVInThisObject = "Can't find SV in this object";

        /// <summary>
        /// A format string whose {0} receives the whole exception when one SV fails during
        /// RecallCueData.
        /// </summary>
        public const string STR_RecallCueException = "Recall Cue exception {0}";

        /// <summary>
        /// Logged by the base getSV, which then returns null.
        /// </summary>
        public const string STR_StateVarsShouldCallFunctionDerivedClass = "[StateVars] Should call function derived class";

        public const string STR_StoreCueException = "Store Cue exception {0}";


        // For selecting which cue master to use
        private static readonly object _CueMasterSlotLocker = new object();

        /// <summary>
        /// Held for the whole of RecallCueData, UpdateCueFile and UpdateCueFileForRipple. Because
        /// the field is static, a recall on one object waits for a store on any other object to
        /// finish.
        /// </summary>
        public static object CueLock = new object();

        /// <summary>
        /// Some objects need to hold off from running the report-only-on-difference method because they want a 
        /// 2nd cue setting as identical to the first to produce a recall, e.g.: PIN2RTA obj.
        /// Most objects can set this bool to false.
        /// </summary>
        protected static bool reportOnDiff = true;

        /// <summary>
        /// Kept from the constructor; the same DeviceManager is also handed to BaseObject.
        /// </summary>
        private DeviceManager dManager;

        private int m_objtype;

        private string m_XmlAutoObjTag;


        #endregion Public Fields, Enumerations and Consts

        #region Constructors and Destructor

        /// <summary>
        /// The Debug.Assert fires only in debug builds. In a release build a null dm is stored
        /// without complaint.
        /// </summary>
        public AutomationSurfaceObject(DeviceManager dm)
            : base(dm)
        {
            System.Diagnostics.Debug.Assert(dm != null, "dm is null.");

            dManager = dm;
        }

            #endregion Constructors and Destructor

        #region Public Properties

        /// <summary>
        /// Read by StoreCueItem as the file location for ordinary cue saves.
        /// </summary>
        public string CurrentCueLocation { get; set; }

        /// <summary>
        /// Used as the owner tag in cue files for every non-library save and recall. Code reaches
        /// it by casting an SV's Parent to AutomationSurfaceObject, so each object whose SVs are
        /// saved needs this set.
        /// </summary>
        public string XmlAutoObjTag
        {
            get { return m_XmlAutoObjTag; }
            set { m_XmlAutoObjTag = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Empty hook that derived classes may override.
        /// </summary>
        public virtual void AllObjectsRunning()
        {
        }

        /// <summary>
        /// In debug builds the assert stops here to flag a missing override; in release builds
        /// callers get an empty string.
        /// </summary>
        public virtual string GetAutoXmlTagFromSVid(uint SViD)
        {
            System.Diagnostics.Debug.Assert(false, "MUST HAVE OVERRIDEN METHOD IN SUB-CLASS");
            return string.Empty;
        }

        /// <summary>
        /// Same pattern as GetAutoXmlTagFromSVid: a debug assert, then an empty string in release
        /// builds.
        /// </summary>
        public virtual string GetLiveData(uint SViD)
        {
            System.Diagnostics.Debug.Assert(false, "MUST HAVE OVERRIDEN METHOD IN SUB-CLASS");
            return string.Empty;
        }

        /// <summary>
        /// The values in this list are ORed together by FilterMask, so each enabled value should be
        /// a distinct bit or group of bits.
        /// </summary>
        public List<AutoStateVars.eAutomationReplaytypes> ListOfFiltersEnabled { get;  set; }

        protected ulong FilterMask
        {
            get
            {
                // Starts at 0, so a null or empty list yields a mask of 0. For instance, enabled
                // values 0x08 and 0x10 give 0x18.
                ulong FilterMaski = 0;
                if (ListOfFiltersEnabled != null)
                {
                    foreach (var v in ListOfFiltersEnabled)
                    {
                        // Every value is cast to ulong before the OR, so the mask can carry bits
                        // from the full 64-bit range of the enum's values.
                        FilterMaski |= (ulong)v;
                    }
                }

                return FilterMaski;
            }
        }

        /// <summary>
        /// A derived class that is asked for ripple data overrides this and can use the protected
        /// generic StoreRippleData below. Without an override, this method asserts in debug builds
        /// and does nothing in release builds.
        /// </summary>
        public virtual void StoreRippleData(List<CueRippleParam> SourceParameterList, string fileLocation, CueMaster myCueMaster)
        {
            System.Diagnostics.Debug.Assert(false, "MUST HAVE OVERRIDEN METHOD IN SUB-CLASS");
        }
        #endregion Public Methods
        #region Overriden Methods

        // For Automation
        public override ushort AutoEntryPointMessage(Galritra.Messages.Message message)
        {
            // Every exception thrown while handling the message is logged and swallowed, and the
            // method returns 0 whatever happened, so callers cannot see a failure in the return
            // value.
            try
            {
                switch (message.MessageType)
                {
                    // Obtains the surface variable and subscribes the audio variable to its next write.
                    // Render obj runs this and then removes the sub from the list and sends a connect msg.
                    case Message.eMsgType.SubscribeDestination:
                        {
                            // This cast throws InvalidCastException when the message type says
                            // SubscribeDestination but the object is not a SurfaceSubscriptionMsg;
                            // the catch below logs it.
                            SurfaceSubscriptionMsg sub = (SurfaceSubscriptionMsg)message;
                            // Here the automation lookup is used, so the subscription goes to an
                            // AutoStateVars through its three-argument SubscribeTo. If getAutoSV
                            // is not overridden, av is null and the next line throws into the
                            // catch.
                            AutoStateVars av = getAutoSV(sub.SurfaceSubscriberSvID);
                            av.SubscribeTo(sub.AudioSubscriberSvID, sub.AudioSubscriberHandle, sub.AudioServerID);
                        }
                        break;

                    case Message.eMsgType.UnSubscribeDestination:
                        {
                            // Unlike the subscribe case, unsubscription resolves through getSV,
                            // which returns a plain StateVars.
                            SurfaceUnSubscribeMsg sub = (SurfaceUnSubscribeMsg)message;
                            StateVars surfaceSV = getSV(sub.SurfaceSubscriberSvID);
                            surfaceSV.UnSubscribe(sub.AudioSubscriberSvID, sub.SurfaceSubscriberHandle, sub.AudioServerID);
                        }
                        break;

                    default:
                        // The base return value is discarded; this method still returns 0.
                        base.AutoEntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the exception text is logged here; EntryPointMessage also logs the "can't
                // find SV" line.
                Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            // Always 0, on success and on failure alike.
            return 0;
        }

        public virtual void CallUsbWriteFunction()
        {
            // Writes a log line only; derived classes override this to do the write.
            Logger.Write(STR_CallUsbWriteFunctionAutomationSurfaceObject, MelriRa.Properties.ClassSettings.Default.ProcessName);
        }

        public override bool DecodeMessage(Message msg, StateVars sv)
        {
            // Forwards unchanged, so derived classes can override this level without changing what
            // the base does.
            return base.DecodeMessage(msg, sv);
        }

        public override void DecodeMessage(Message msg, AutoStateVars sv)
        {
            base.DecodeMessage(msg, sv);
        }

        /// <summary>
        /// Same shape as AutoEntryPointMessage, but the subscribe case resolves a plain StateVars
        /// through getSV and passes false as SubscribeTo's fourth argument.
        /// </summary>
        public override ushort EntryPointMessage(Galritra.Messages.Message message)
        {
            try
            {
                switch (message.MessageType)
                {
                    // Obtains the surface variable and subscribes the audio variable to its next write.
                    // Render obj runs this and then removes the sub from the list and sends a connect msg.
                    case Message.eMsgType.SubscribeDestination:
                        {
                            SurfaceSubscriptionMsg sub = (SurfaceSubscriptionMsg)message;
                            // With the base getSV, surfaceSV is null here and the next call
                            // throws; the catch then logs STR_CantFindSVInThisObject.
                            StateVars surfaceSV = getSV(sub.SurfaceSubscriberSvID);
                            surfaceSV.SubscribeTo(sub.AudioSubscriberSvID, sub.AudioSubscriberHandle, sub.AudioServerID, false);
                        }
                        break;

                    case Message.eMsgType.UnSubscribeDestination:
                        {
                            SurfaceUnSubscribeMsg sub = (SurfaceUnSubscribeMsg)message;
                            StateVars surfaceSV = getSV(sub.SurfaceSubscriberSvID);
                            surfaceSV.UnSubscribe(sub.AudioSubscriberSvID, sub.SurfaceSubscriberHandle, sub.AudioServerID);
                        }
                        break;

                    default:
                        // The base return value is dropped, as in AutoEntryPointMessage.
                        base.EntryPointMessage(message);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Written for any exception in the try block, such as a failed cast, not only for
                // a missing SV.
                Logger.Write(AutomationSurfaceObject.STR_CantFindSVInThisObject, MelriRa.Properties.ClassSettings.Default.ProcessName);
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(ex.ToString(), MelriRa.Properties.ClassSettings.Default.ProcessName);
            }

            return 0;
        }

        /// <summary>
        /// Derived classes override this to map an SV number to their AutoStateVars. The base
        /// version logs and returns null, so callers must handle null.
        /// </summary>
        public virtual AutoStateVars getAutoSV(ushort SvNumber)
        {
            Logger.Write(AutomationSurfaceObject.STR_AutoStateVarsShouldCallFunctionDerivedClass, MelriRa.Properties.ClassSettings.Default.ProcessName);
            return (null);
        }

        /// <summary>
        /// The plain StateVars counterpart of getAutoSV; the base version also logs and returns
        /// null.
        /// </summary>
        public virtual StateVars getSV(ushort SvNumber)
        {
            Logger.Write(AutomationSurfaceObject.STR_StateVarsShouldCallFunctionDerivedClass, MelriRa.Properties.ClassSettings.Default.ProcessName);
            return (null);
        }

        /// <summary>
        /// Empty hook; derived classes that react to hardware events override it.
        /// </summary>
        public virtual void HardwareEvent(byte[] DataBlock, HardwareEventIds HardwareEvent)
        {
        }

        #endregion Overriden Methods
        #region VState Cue Structures
        /// <summary>
        /// OptParams[0] is the cue number and must be present and non-null, since ToString is
        /// called on it. OptParams[1] may be a ulong of filter bits, or a string library cue name
        /// that switches on library mode. In library mode, OptParams[2] may be a string sequence
        /// number or a List&lt;string&gt; of XML tags to restrict the recall to.
        /// </summary>
        protected void RecallCueData<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap, params object[] OptParams)
        {
            // Declared outside the lock so that every case in the switch reuses the same out
            // target.
            string dataStr = null;
            // Set when ReadCueValue reports failure for any SV. It is checked at the top of the
            // next iteration, so the SV that failed is finished first and the method returns on
            // the following one.
            bool xmlError = false;
            lock (AutomationSurfaceObject.CueLock)
            {
                // Defaults to 1 when no ulong is passed, so the low bit is set even without a
                // caller-supplied value.
                ulong filterBits = 1;
                // Outside library mode this is overwritten by each SV's ChannelName inside the
                // loop.
                string libCue = string.Empty;   // will only be passed if this is being called from there.
                string sequenceNumber = null;
                bool bInLibCue = false;
                bool bReportOnlyListSupplied = false;

                List<string> SvList = null;

                // Empty OptParams makes this throw IndexOutOfRangeException, and a null first
                // entry throws NullReferenceException. Both happen outside the per-SV try, so they
                // reach the caller.
                string cueNumber = OptParams[0].ToString();
                if (OptParams.Length > 1 && OptParams[1] != null)
                {
                    // The comparison is on exact types, so a boxed int or long matches neither
                    // branch. In that case filterBits stays 1 and library mode stays off.
                    if (OptParams[1].GetType() == typeof(ulong))
                    {
                        // drop out the other 3 options to make it quicker
                        filterBits = System.Convert.ToUInt64(OptParams[1]);
                    }
                    else if (OptParams[1].GetType() == typeof(string))
                    {
                        // if its a string then its inlibcue
                        libCue = OptParams[1].ToString();
                        // Library mode keeps filterBits at 1, skips the filter-mask setup below,
                        // uses the fixed "LIB_Sequence" owner tag and clears the CueMaster cache
                        // when the loop ends.
                        bInLibCue = true;
                        // NB sequence stem can be set null where the string library name is enough (e.g.: scoreCue lib recalls)
                        if (OptParams.Length > 2 && OptParams[2] != null)
                        {
                            // Anything that is not a string is cast to List<string>. A value of
                            // any other type throws InvalidCastException from outside the per-SV
                            // try, which ends the recall.
                            Type optType = OptParams[2].GetType();

                            if (optType == typeof(string))
                            {
                                // The sequence number is passed straight to ReadCueValue; when
                                // OptParams[2] is absent it stays null.
                                sequenceNumber = OptParams[2].ToString();
                            }
                            else
                            {
                                // we've got a List of SV names to report back on only
                                SvList = (List<string>)OptParams[2];
                                // A null or empty list leaves bReportOnlyListSupplied false, so
                                // every saved SV is recalled.
                                if (SvList != null && SvList.Count > 0)
                                    bReportOnlyListSupplied = true;
                            }
                        }
                    }
                }

                // only do all of this setup if its not for inlibcue
                if (!bInLibCue)
                {
                    // For a ulong this only catches 0, which is raised to 1.
                    if (filterBits < 1)
                        filterBits = 1;

                    // Only the low three bits of the caller's value survive, and they are merged
                    // with FilterMask. Example: a caller value of 0x0D with a FilterMask of 0x30
                    // gives 0x0D & 0x07 = 0x05, then 0x30 | 0x05 = 0x35. With no filters enabled
                    // the result is just 0x05. A caller value of 0x08 becomes 0, because none of
                    // its bits are in the low three.
                    filterBits = this.FilterMask > 0 ? this.FilterMask | (filterBits & 0x07) : (filterBits & 0x07);
                }

                // The dictionary key is never read; only each value's XmlTag, ChannelName and
                // Parent decide where the data comes from.
                foreach (KeyValuePair<Tkey, AutoStateVars> keyValuePair in SvMap)
                {
                    // if parsing the file has gone wrong we just quit the this and return
                    if (xmlError)
                    {
                        // Returning here skips the ClearCache call at the end, so in library mode
                        // the cache is left as it is after a read failure.
                        Logger.Write(String.Format("XML Parsing ERROR {0}",cueNumber));
                        return;
                    }

                    AutoStateVars autoSV = keyValuePair.Value;
                    // SVs with SaveInCueFile off are neither read nor notified, matching
                    // UpdateCueFile, which never writes them.
                    if (!autoSV.SaveInCueFile)
                        continue;

                    // Outside library mode the file stem comes from each SV's own channel, so SVs
                    // in one map can read from different files.
                    libCue = (!bInLibCue) ? autoSV.ChannelName : libCue;
                    // This cast sits outside the per-SV try, so an SV whose Parent is not an
                    // AutomationSurfaceObject throws out of the whole recall.
                    string ownerTag = bInLibCue ? "LIB_Sequence" : ((AutomationSurfaceObject)autoSV.Parent).XmlAutoObjTag;
                    // The SV's XmlTag is the element name that is looked up, and it is also the
                    // name compared against the report-only list.
                    string xTagName = autoSV.XmlTag;

                    // only recall the SVs named in the supplied list
                    if (bReportOnlyListSupplied && SvList.Find(s => s == xTagName) == null)
                        continue;

                    // when all objects are inited we send the filterbits, otherwise its 0x0000
                    try
                    {
                        // Matching is on the runtime type's name, and every case repeats one
                        // pattern: read the text, parse it into DataToAudio, then notify if it
                        // changed.
                        switch (autoSV.GetType().Name)
                        {
                            case STR_AutoStateVarsPercentage:
                                // A false return marks xmlError, which stops the loop at the next
                                // SV; a true return with empty text skips this SV silently.
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    // An empty or null value leaves DataToAudio unchanged and
                                    // sends no notification.
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsPercentage)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        // This is an exact float comparison with the live value.
                                        // When reportOnDiff is true, a recalled value equal to
                                        // DataFromAudio sends nothing to the subscriber. The
                                        // second argument passes the merged filterBits, and the
                                        // third is false in library mode.
                                        if (((AutoStateVarsPercentage)autoSV).DataToAudio != ((AutoStateVarsPercentage)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsPercentage)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            case STR_AutoStateVarsDegree:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsDegree)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsDegree)autoSV).DataToAudio != ((AutoStateVarsDegree)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsDegree)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Block values are stored as Base64 text, the reverse of the encoding
                            // in GetAudioDataFromSV.
                            case STR_AutoStateVarsBlock:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsBlock)autoSV).DataToAudio = Convert.FromBase64String(dataStr);
                                        // Each block is compared byte by byte against the live
                                        // data to decide whether to notify.
                                        byte[] cueVal = ((AutoStateVarsBlock)autoSV).DataToAudio;
                                        byte[] currVal = ((AutoStateVarsBlock)autoSV).DataFromAudio;

                                        // Starts true, so arrays of different length leave it true
                                        // after the first branch, and a length mismatch is handled
                                        // by that branch alone when reportOnDiff is true.
                                        bool same = true;
                                        // A length mismatch notifies here without the byte loop.
                                        // For example, a 4-byte cue value against 6 live bytes
                                        // notifies once, and same stays true.
                                        if (cueVal.Length != currVal.Length || !reportOnDiff)
                                        {
                                            ((AutoStateVarsBlock)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                        else
                                        {
                                            // Runs only when the lengths match and reportOnDiff is
                                            // true; it stops at the first differing byte.
                                            for (int i = 0; i < cueVal.Length; i++)
                                            {
                                                if (cueVal[i] != currVal[i])
                                                {
                                                    same = false;
                                                    break;
                                                }
                                            }
                                        }
                                        // After the loop this fires for any differing byte. For
                                        // arrays of equal length with reportOnDiff true, this is
                                        // the only notification.
                                        if (!same || !reportOnDiff)
                                        {
                                            ((AutoStateVarsBlock)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // The text is parsed as a float and then cast to byte, so a stored
                            // "12.7" becomes 12.
                            case STR_AutoStateVarsByte:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsByte)autoSV).DataToAudio = (byte)Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsByte)autoSV).DataToAudio != ((AutoStateVarsByte)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsByte)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;


                            // Same pattern as the percentage case.
                            case STR_AutoStateVarsFloat:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsFloat)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsFloat)autoSV).DataToAudio != ((AutoStateVarsFloat)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsFloat)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Same pattern as the percentage case.
                            case STR_AutoStateVarsFreq:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsFreq)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsFreq)autoSV).DataToAudio != ((AutoStateVarsFreq)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsFreq)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Same pattern as the percentage case.
                            case STR_AutoStateVarsGain:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsGain)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsGain)autoSV).DataToAudio != ((AutoStateVarsGain)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsGain)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Same pattern as the percentage case.
                            case STR_AutoStateVarsRatio:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsRatio)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsRatio)autoSV).DataToAudio != ((AutoStateVarsRatio)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsRatio)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Same pattern as the percentage case.
                            case STR_AutoStateVarsQ:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsQ)autoSV).DataToAudio = Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsQ)autoSV).DataToAudio != ((AutoStateVarsQ)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsQ)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // There is no empty check for strings, so an empty or null stored
                            // value is assigned and compared like any other. If DataFromAudio
                            // holds text, the difference sends a notification.
                            case STR_AutoStateVarsString:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    ((AutoStateVarsString)autoSV).DataToAudio = dataStr;
                                    if (((AutoStateVarsString)autoSV).DataToAudio != ((AutoStateVarsString)autoSV).DataFromAudio || !reportOnDiff)
                                    {
                                        ((AutoStateVarsString)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Parsed through float and cast to byte, like the byte case.
                            case STR_AutoStateVarsSwitch:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsSwitch)autoSV).DataToAudio = (byte)Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsSwitch)autoSV).DataToAudio != ((AutoStateVarsSwitch)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsSwitch)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Parsed through float and cast to ushort, so a value such as 300.9
                            // becomes 300.
                            case STR_AutoStateVarsSwitch16:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsSwitch16)autoSV).DataToAudio = (ushort)Convert.ToSingle(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsSwitch16)autoSV).DataToAudio != ((AutoStateVarsSwitch16)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsSwitch16)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Time is the one numeric case parsed as double and then narrowed to
                            // float.
                            case STR_AutoStateVarsTime:
                                if (CueMaster.ReadCueValue(cueNumber, sequenceNumber, libCue, ownerTag, xTagName, out dataStr))
                                {
                                    if (!String.IsNullOrEmpty(dataStr))
                                    {
                                        ((AutoStateVarsTime)autoSV).DataToAudio = (float)Convert.ToDouble(dataStr, AutomationSurfaceObject.CultureNumberFormat);
                                        if (((AutoStateVarsTime)autoSV).DataToAudio != ((AutoStateVarsTime)autoSV).DataFromAudio || !reportOnDiff)
                                        {
                                            ((AutoStateVarsTime)autoSV).NotifySubscriber(true, filterBits, !bInLibCue);
                                        }
                                    }
                                }
                                else
                                    xmlError = true;
                                break;
                            // Unlisted types are skipped, with no read and no notification.
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure, such as text that is not a number or not valid Base64,
                        // is logged here, and the loop moves on to the next SV.
                        Logger.Write(string.Format(AutomationSurfaceObject.STR_RecallCueException, ex), MelriRa.Properties.ClassSettings.Default.ProcessName);
                    }

                }
                // Reached only when the loop finishes without the xmlError return.
                if (bInLibCue)
                    CueMaster.ClearCache();
            }
        }

        /// <summary>
        /// Empty hook that derived classes may override.
        /// </summary>
        protected virtual void RecallCueElement<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap, params object[] list)
        {
        }

        /// <summary>
        /// The save type picks the CueMaster: SnapShot gets the auto-save instance, and every other
        /// type gets the shared user-action instance.
        /// </summary>
        protected void StoreCueItem<Tkey>(StaticCueData.CueSaveType saveType, Dictionary<Tkey, AutoStateVars> SvMap,
            StaticCueData.ChannelType channelType)
        {
            // Get the correct Cue master for the user action or auto save
            CueMaster myCueMaster = GetThreadLocalCueMaster(saveType);
            // This location is passed along, but the cue file is written through the CueMaster
            // chosen above.
            string fileLocation = this.CurrentCueLocation;
            // Left empty because UpdateCueFile replaces it with each SV's ChannelName, except when
            // saveType is SaveLibrary; in that case it reaches SaveCueData empty.
            string fileNameStem = string.Empty;
            UpdateCueFile<Tkey>(SvMap, saveType, channelType, myCueMaster, fileLocation, fileNameStem, null);
        }

        /// <summary>
        /// Saves under one library stem with the fixed "LIB_Sequence" owner tag, using the same
        /// shared user-action CueMaster as ordinary user saves.
        /// </summary>
        protected void StoreLibraryItem<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap,
            StaticCueData.ChannelType channelType, string fileLocation, string fileNameStem, string fxElementName = null)
        {
            // Fixed to SaveLibrary, which makes UpdateCueFile keep the passed fileNameStem instead
            // of the SVs' channel names.
            StaticCueData.CueSaveType saveType = StaticCueData.CueSaveType.SaveLibrary;
            // Get the correct Cue master for the user action or auto save
            CueMaster myCueMaster = GetThreadLocalCueMaster(saveType);
            // The location goes onto the CueMaster before saving, so it changes the location of
            // the shared instance for later users too. This write happens outside CueLock.
            myCueMaster.EType.CurrentCueLocation = fileLocation;
            UpdateCueFile<Tkey>(SvMap, saveType, channelType, myCueMaster, fileLocation, fileNameStem, fxElementName);
        }

        /// <summary>
        /// The caller supplies the CueMaster, so no slot is chosen here. The values saved come from
        /// SourceParamChannelPairs, not from the SVs.
        /// </summary>
        protected void StoreRippleData<Tkey>(Dictionary<Tkey, AutoStateVars> SvMap, List<CueRippleParam> SourceParamChannelPairs, 
                                             string fileLocation, Data.CueMaster myCueMaster)
        {
            UpdateCueFileForRipple(SvMap, SourceParamChannelPairs, myCueMaster, fileLocation);
        }
        #endregion VState Cue Structures

        #region Show files and main cue manager interface functions

        /// <summary>
        /// Method to store the necessary data in the currently chosen cue file.
        /// </summary>
        /// <param name="SvMap"></param>
        /// <param name="saveType"></param>
        /// <param name="myCueMaster"></param>
        /// <param name="fileLocation"></param>
        /// <param name="fileNameStem">global or library file name stem or null</param>
        /// <param name="fxElementName">inlibcue file if this is an FX element</param>
        private void UpdateCueFile<Tkey>(Dictionary<Tkey, AutoStateVars> pairList,
            StaticCueData.CueSaveType saveType, StaticCueData.ChannelType channelType,
            CueMaster myCueMaster, string fileLocation,
            string fileNameStem = null, string fxElementName = null)
        {
            // Each SV is written in turn under CueLock. The catch sits outside the loop, so an
            // ordinary exception stops the remaining SVs after those already saved.
            try
            {
                // Lock needs to be before the CueMaster call
                lock (AutomationSurfaceObject.CueLock)
                {
                    // Entries are visited in dictionary order, and the key itself is not used.
                    foreach (KeyValuePair<Tkey, AutoStateVars> keyValuePair in pairList)
                    {
                        bool saveCueValResult = false;
                        AutoStateVars sv = keyValuePair.Value;
                        // Only SVs flagged SaveInCueFile are written, which keeps the stored set
                        // matching what RecallCueData reads back.
                        if (!sv.SaveInCueFile)
                            continue;

                        // The parameter is reassigned on each pass. For non-library saves, each
                        // SV's own ChannelName picks the file stem.
                        fileNameStem = (saveType == StaticCueData.CueSaveType.SaveLibrary) ? fileNameStem : sv.ChannelName;
                        string xTagName = sv.XmlTag;
                        string dataStr = string.Empty;
                        // The ternary mirrors RecallCueData's ownerTag choice, so library saves
                        // and library recalls use the same fixed tag.
                        string ownerTag = (saveType == StaticCueData.CueSaveType.SaveLibrary)
                            ? "LIB_Sequence" : ((AutomationSurfaceObject)sv.Parent).XmlAutoObjTag;
                        // For an SV type that GetAudioDataFromSV does not list, this is null, and
                        // null is what gets passed to SaveCueData.
                        dataStr = GetAudioDataFromSV(sv);
                        // The result is kept only in this local and does not change what the loop
                        // does next.
                        saveCueValResult = myCueMaster.SaveCueData(saveType, fileNameStem, fxElementName, ownerTag, xTagName, dataStr, 
                            channelType);
                    }
                }
            }
            catch (ShowCueFileException)
            {
                // Cue-file exceptions go to the caller with their stack intact; every other
                // exception is logged and swallowed.
                throw;
            }
            catch (Exception ex)
            {
                // The log entry carries the method name, the line taken from the exception and the
                // full exception text.
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Writes ripple values by matching each SV's XmlTag against the TagName of the supplied
        /// CueRippleParam entries. SVs with no match are skipped, and SaveInCueFile is not checked
        /// here.
        /// </summary>
        private void UpdateCueFileForRipple<Tkey>(Dictionary<Tkey, AutoStateVars> svMap,
            List<CueRippleParam> SourceParamChannelPairs, CueMaster myCueMaster, string fileLocation)
        {
            try
            {
                // Lock needs to be before the CueMaster call
                lock (AutomationSurfaceObject.CueLock)
                {
                    // Set inside the lock, so the location and the saves that follow are not
                    // interleaved with another store pass.
                    myCueMaster.EType.CurrentCueLocation = fileLocation;
                    foreach (KeyValuePair<Tkey, AutoStateVars> keyValuePair in svMap)
                    {
                        string svTag = keyValuePair.Key.ToString();
                        // This overwrites the key string with the SV's XmlTag, which is the value
                        // matched below.
                        svTag = keyValuePair.Value.XmlTag;

                        // Find returns the first match, so when two entries share a TagName only
                        // the first is saved.
                        CueRippleParam pair = SourceParamChannelPairs.Find(p => p.TagName == svTag);
                        if (pair != null)
                        {
                            AutoStateVars sv = keyValuePair.Value;

                            // Both the value and the channel type come from the ripple entry, not
                            // from the SV's current audio data.
                            string dataStr = pair.AudioDataValue;
                            StaticCueData.ChannelType channelType = pair.MyChannelType;
                            string xTagName = sv.XmlTag;
                            string ownerTag = ((AutomationSurfaceObject)sv.Parent).XmlAutoObjTag;
                            // Each SV's ChannelName is the file stem and its parent's
                            // XmlAutoObjTag is the owner, as in a non-library UpdateCueFile save.
                            myCueMaster.SaveCueData(StaticCueData.CueSaveType.SaveRipple, sv.ChannelName, null, ownerTag, xTagName, 
                                dataStr, channelType);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a cast failure on Parent, is logged here and ends the
                // pass for the remaining SVs.
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }
        }

        /// <summary>
        /// Turns an SV's DataFromAudio into the text stored in cue files, the reverse of the
        /// parsing in RecallCueData. Numbers use CultureNumberFormat, and blocks use Base64.
        /// </summary>
        protected string GetAudioDataFromSV(AutoStateVars sv)
        {
            // Stays null for unlisted types and when the conversion throws, so callers can receive
            // null.
            string dataStr = null;
            try
            {
            // The case set matches the one in RecallCueData, so every type that can be saved can
            // also be recalled.
            switch (sv.GetType().Name)
            {
                case STR_AutoStateVarsPercentage:
                    dataStr = Convert.ToString(((AutoStateVarsPercentage)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsDegree:
                    dataStr = Convert.ToString(((AutoStateVarsDegree)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsBlock:
                    // Base64 keeps arbitrary bytes safe in the cue file's text. RecallCueData
                    // decodes it with Convert.FromBase64String.
                    dataStr = Convert.ToBase64String(((AutoStateVarsBlock)sv).DataFromAudio);
                    break;
                // The byte and ushort switch types are written as whole numbers, which
                // RecallCueData parses back through float.
                case STR_AutoStateVarsSwitch:
                    dataStr = Convert.ToString(((AutoStateVarsSwitch)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsSwitch16:
                    dataStr = Convert.ToString(((AutoStateVarsSwitch16)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsByte:
                    dataStr = Convert.ToString(((AutoStateVarsByte)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsGain:
                    dataStr = Convert.ToString(((AutoStateVarsGain)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsRatio:
                    dataStr = Convert.ToString(((AutoStateVarsRatio)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsFreq:
                    dataStr = Convert.ToString(((AutoStateVarsFreq)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsQ:
                    dataStr = Convert.ToString(((AutoStateVarsQ)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsString:
                    dataStr = Convert.ToString(((AutoStateVarsString)sv).DataFromAudio, CultureNumberFormat);
                    break;
                case STR_AutoStateVarsTime:
                    dataStr = Convert.ToString(((AutoStateVarsTime)sv).DataFromAudio, CultureNumberFormat);
                    break;
                // Types not listed leave dataStr null.
                default:
                    break;

            }
        }
            catch (Exception ex)
            {
                Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodBase.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(ex), ex.ToString()));
            }

            // Returns the converted text, or null when the type is not listed or the conversion
            // failed.
            return dataStr;
        }
        #endregion Show files and main cue manager interface functions

        /// <summary>
        /// SvId must be a key of SvMap: TryGetValue leaves surfaceSV null when it is absent, and
        /// the next call then throws to the caller. After subscribing, NotifySubscriber is called
        /// on the same SV.
        /// </summary>
        public void SurfaceSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberSvID, ushort subscriberHandle, Galritra.Messages.Message.eServerIDs subscriberServerID)
        {
            StateVars surfaceSV;
            // The bool result is ignored, so a missing key shows up only as the null dereference
            // on the next line.
            SvMap.TryGetValue(SvId, out surfaceSV);
            surfaceSV.SubscribeTo(subscriberSvID, subscriberHandle, subscriberServerID, false);
            // Called straight after SubscribeTo, so the notification runs with the new subscriber
            // already registered.
            surfaceSV.NotifySubscriber();
        }

        /// <summary>
        /// Same lookup rule as SurfaceSubscription: SvId must be present in SvMap.
        /// </summary>
        public void SurfaceUnSubscription(Dictionary<ushort, StateVars> SvMap, ushort SvId, ushort subscriberSvID, ushort subscriberHandle, Galritra.Messages.Message.eServerIDs subscriberServerID)
        {
            StateVars surfaceSV;
            SvMap.TryGetValue(SvId, out surfaceSV);
            surfaceSV.UnSubscribe(subscriberSvID, subscriberHandle, subscriberServerID);
            // Runs after the subscriber has been removed.
            surfaceSV.NotifySubscriber();
        }

        /// <summary>
        /// Returns the cue master for auto saves or the one shared by all other save types,
        /// creating both on first use.
        /// </summary>
        protected CueMaster GetThreadLocalCueMaster(StaticCueData.CueSaveType saveType = StaticCueData.CueSaveType.SaveCurrent)
        {
            // Serialises the lazy creation so that two threads cannot each create their own pair.
            lock (_CueMasterSlotLocker)
            {
                // Only the user-action slot is tested, and both slots are filled together, so
                // checking one slot is enough.
                if (_CuemasterList[(int)CueMasterInstance.UserActionSlot] == null)
                {
                    // Both slots live in a static array, so every object and thread gets the same
                    // two instances.
                    _CuemasterList[(int)CueMasterInstance.AutoSaveSlot] = CueMaster.Create();
                    _CuemasterList[(int)CueMasterInstance.UserActionSlot] = CueMaster.Create();
                }

                // For example, a SnapShot save gets slot 1. SaveCurrent, SaveLibrary and
                // SaveRipple all get slot 0.
                CueMaster myCueMaster;
                // Only the periodic auto-save snapshot gets the separate instance. Library, Ripple and user saves all
                // share the user-action instance.
                if (saveType == StaticCueData.CueSaveType.SnapShot)
                    myCueMaster = _CuemasterList[(int)CueMasterInstance.AutoSaveSlot];
                else
                    myCueMaster = _CuemasterList[(int)CueMasterInstance.UserActionSlot];
                // Returned while still holding the slot lock, but later use of the CueMaster is
                // guarded only by CueLock, where callers take it.
                return myCueMaster;
            }
        }

        #region Private

        /// <summary>
        /// Constructing one writes a fixed text to the log.
        /// </summary>
        private class MyException : Exception
        {
            private const string STR_UserDefinedException = "User Defined Exception";

            public MyException(string str)
            {
                Logger.Write(MyException.STR_UserDefinedException, MelriRa.Properties.ClassSettings.Default.ProcessName);
            }
        }

        #endregion

        /// <summary>
        /// Encoder Controller interface modes.
        /// </summary>
        public enum ControllerModesDataShift : ushort
        {
            /// <summary>
            /// Values are ushort-backed and start at 0.
            /// </summary>
            ShiftChannelInputGainMode = 0,
            ShiftBusesMode = 1,
        }

        /// <summary>
        /// A second two-value mode set, also ushort-backed and numbered from 0.
        /// </summary>
        public enum ControllerModesDataShiftLowerEncoder : ushort
        {
            ShiftChannelDynamics = 0,
            ShiftChannelPanLeftRight = 1,
        }

        /// <summary>
        /// Local structure only
        /// These enums allow the cue master pointer to refer to a particular instance globally - for user action cues,
        /// auto save cues and then library cues (i.e.: there may be a need to have 3 of these).
        /// </summary>
        protected enum CueMasterInstance
        {
            /// <summary>
            /// These values index _CuemasterList, so the array's length of 2 must stay greater than
            /// the highest value here.
            /// </summary>
            UserActionSlot = 0,
            AutoSaveSlot = 1
        }

        /// <summary>
        /// To switch between encoder controls - sent to the desks wheel
        /// </summary>
        public enum EncoderControllerModes : ushort
        {
            /// <summary>
            /// Ushort-backed codes from 0 to 7, with BlankMode as 0.
            /// </summary>
            BlankMode = 0,
            MicGainMode = 1,
            ChannelEqMode = 2,
            ChannelPanMode = 3,
            ChannelBuses = 4,
            Dynamics = 5,
            ChannelInputGainMode = 6,
            PanWindowCtrlMode = 7
        }

        #region Private Methods

        // Points to each instance of a cue master object
        private static CueMaster[] _CuemasterList = new CueMaster[2];


        #endregion Private Methods

    }
}
