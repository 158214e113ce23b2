/*
 * Builds and rebuilds the encoder assignment sets of a mixing surface. Each createAssignmentSet
 * method takes an AssignmentSet, creating one when it is null and otherwise calling DeActivateSet
 * and ClearSet on it. It fills the set with AddAssignment rows that bind named encoders, or a
 * control object, to state variables of an input, output, FX or bus object, and sets each
 * encoder's mode and range to suit. The last set and encoder array built are kept in CurrentSetCtl
 * and EncoderArrayCtl, and LeftChannelIndex holds the leftmost strip; the single-strip update
 * methods later edit that same set in place, so a bulk create call must come first. Mic gain and
 * pan encoders also get a roll switch subscription to the channel control object, tracked in two
 * lists so it can be undone. The Find...Type helpers pick the state variable an encoder should
 * follow and set its mode, range and roll count, while two static mutexes serialise mic gain and
 * pan edits across all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Galritra.Messages;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Threading;
using System.Timers;
using EcoIndependentWindows;
using SharedResources;
using System.Windows.Controls;
using Etype_MainSurface;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;

namespace Galritra.Objects
{
    /// <summary>
    /// Surface object for a bank of encoders. Beyond SurfaceObject it answers SurfaceController
    /// messages from its own SvMap and provides the assignment builders and update methods below.
    /// Several public methods are virtual hooks whose base bodies do nothing, so a subclass
    /// supplies their behaviour.
    /// </summary>
    public class EncoderCtrlObj : SurfaceObject
    {
        #region Enums

        /// <summary>
        /// enum for PanAsignment Switch States
        /// </summary>
        public enum PanSwitchStates
        {
            /// <summary>
            /// no click
            /// </summary>
            NoClick = 0,
            /// <summary>
            /// pan control
            /// </summary>
            PanControl = 1,
            /// <summary>
            /// width control
            /// </summary>
            WidthControl = 2,
            /// <summary>
            /// delay control
            /// </summary>
            DelayControl = 3
        }

        /// <summary>
        /// enum for the encoder closureControlTypes
        /// </summary>
        public enum encoderEqControlType
        {
            /// <summary>
            /// freq band1
            /// </summary>
            FreqBand1 = 0,
            /// <summary>
            /// freq band2
            /// </summary>
            FreqBand2 = 1,
            /// <summary>
            /// freq band3
            /// </summary>
            FreqBand3 = 2,
            /// <summary>
            /// freq band4
            /// </summary>
            FreqBand4 = 3,
            /// <summary>
            /// freq band5
            /// </summary>
            FreqBand5 = 4,
            /// <summary>
            /// freq band6
            /// </summary>
            FreqBand6 = 5,
            /// <summary>
            /// gain control
            /// </summary>
            GainControl = 6,
            /// <summary>
            /// q control
            /// </summary>
            QControl = 7
        };

        /// <summary>
        /// The list of PropertySv
        /// Do not have to define all propertySv for every objects. so let it be sequential from 1
        /// </summary>

        public enum EncCtrlSvIds : ushort
        {

            /// <summary>
            /// The specifier for dummy closure
            /// </summary>
            Dummy = 0

        }

        /// <summary>
        /// The list of PropertySv
        /// Do not have to define all propertySv for every objects. so let it be sequential from 1
        /// </summary>
        public enum EncoderObjNumbers : ushort
        {

            /// <summary>
            /// The specifier HPFFreq
            /// </summary>
            HPF_Freq = 0,

            /// <summary>
            /// The specifier HPBlank
            /// </summary>
            HPBlank = 1,

            /// <summary>
            /// The specifier LFGain
            /// </summary>
            LF_Gain = 2,

            /// <summary>
            /// The specifier LFFreq
            /// </summary>
            LF_Freq = 3,

            /// <summary>
            /// The specifier LFQ
            /// </summary>
            LF_Q = 4,

            /// <summary>
            /// The specifier LMFGain
            /// </summary>
            LMF_Gain = 5,

            /// <summary>
            /// The specifier LMFFreq
            /// </summary>
            LMF_Freq = 6,

            /// <summary>
            /// The specifier LMFQ
            /// </summary>
            LMF_Q = 7,

            /// <summary>
            /// the sepcifier HMFGain
            /// </summary>
            HMF_Gain = 8,

            /// <summary>
            /// the sepcifier HMF_Freq
            /// </summary>
            HMF_Freq = 9,

            /// <summary>
            /// the sepcifier HMF_Q
            /// </summary>
            HMF_Q = 10,

            /// <summary>
            /// the sepcifier HF_Gain
            /// </summary>
            HF_Gain = 11,

            /// <summary>
            /// the sepcifier HF_Freq
            /// </summary>
            HF_Freq = 12,

            /// <summary>
            /// the sepcifier HF_Q
            /// </summary>
            HF_Q = 13,

            /// <summary>
            /// the sepcifier LPBlank
            /// </summary>
            LPBlank =14,

            /// <summary>
            /// the sepcifier LPF_Freq
            /// </summary>
            LPF_Freq = 15
        }
        #endregion

        /// <summary>
        /// delegate used to update the encoders
        /// </summary>
        public delegate void UpdateEncoders();

        /// <summary>
        /// number of encoders in a horizontal row
        /// </summary>
        protected const int HorizEncoderCount = 16;

        /// <summary>
        /// number of encoders in a vertical column
        /// </summary>
        protected const int VertEncoderCount = 12;

        /// <summary>
        /// State variables of this object keyed by EncCtrlSvIds. EntryPointMessage and getSV look
        /// ids up here with TryGetValue, so an id that is not in the map gives a null StateVars
        /// instead of an exception, and callers must be ready for that null.
        /// </summary>
        public Dictionary<EncCtrlSvIds, StateVars> SvMap = new Dictionary<EncCtrlSvIds, StateVars>();

        /// <summary>
        /// The enum for encodercontroller mode.  Used in swap logic and screen layout
        /// </summary>
        public SurfaceObject.EncoderControllerModes CurrentEncoderMode;

        /// <summary>
        /// Channel number of the leftmost strip the encoders show, set by
        /// createAssignmentSetMicGain and createAssignmentSetPan. The Find...Type and Update...
        /// methods subtract it from a channel index to get an encoder slot, so their slot
        /// arithmetic depends on it matching the bank of the last bulk call.
        /// </summary>
        private ushort LeftChannelIndex;
        /// <summary>
        /// Encoder array recorded by the most recent bulk builder. The single-strip methods write
        /// into it by slot and the Find...Type helpers set modes, ranges and MaxRoll on it, so it
        /// must be set by a bulk call before they run; until then it is null.
        /// </summary>
        private EncoderSwObj[] EncoderArrayCtl;
        /// <summary>
        /// Assignment set recorded by the last builder that stores it, whether EQ, FX, mic gain,
        /// pan, gain/trim, dynamics or bus follow. The single-strip update methods remove and add
        /// rows on this set directly, so an update always lands on whichever of those sets was
        /// built last.
        /// </summary>
        private AssignmentSet CurrentSetCtl;

        /// <summary>
        /// Static, so one unnamed mutex guards pan edits for every instance in the process. Each
        /// pan method waits up to five seconds; if the wait fails it throws a TimeoutException that
        /// its own catch block prints, and the edit is skipped.
        /// </summary>
        private static readonly Mutex PanEncoderAssignmentMutex = new Mutex();
        /// <summary>
        /// Static mutex shared by all instances for mic gain edits, used the same way as the pan
        /// mutex: a five second wait, a TimeoutException on failure that is only printed, and
        /// release in a finally block once it is held.
        /// </summary>
        private static readonly Mutex MicGainEncoderAssignmentMutex = new Mutex();
        /// <summary>
        /// Encoders that currently carry a mic gain roll switch subscription to an input control
        /// object's FaderLevel. The Add...MicGainControl methods add entries, and the Remove...
        /// methods drop an entry at the same time as they undo its subscription.
        /// </summary>
        private List<EncoderSwObj> MicSwitcheEncoders = new List<EncoderSwObj>();
        /// <summary>
        /// Encoders that carry a pan roll switch subscription to a control object's FaderLevelTrim,
        /// for input or output strips alike. The list does not record which kind of strip an entry
        /// belongs to, so the removal methods undo both the input and the output subscription.
        /// </summary>
        private List<EncoderSwObj> PanSwitcheEncoders = new List<EncoderSwObj>();

        /// <summary>
        /// Value state variables for the vertical EQ layout, one per row from top to bottom with
        /// high bands first: low pass, two Dummy gaps, then HF, HMF, LMF and LF as gain, frequency
        /// and Q triples, two more gaps, and high pass last. Its 18 entries line up index for index
        /// with OutputEQVert, both vertical PressHold tables, VertEncoderModes and
        /// VerticalEncoderNumber, so all six must change together.
        /// </summary>
        private InputChannelSvIds[] InputEQVert =
            {
                        InputChannelSvIds.ResetLPFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.ResetHFGain,
                        InputChannelSvIds.ResetHFFrequency,
                        InputChannelSvIds.CurApproxHFQValue,
                        InputChannelSvIds.ResetHMFGain,
                        InputChannelSvIds.ResetHMFFrequency,
                        InputChannelSvIds.CurApproxHMFQValue,
                        InputChannelSvIds.ResetLMFGain,
                        InputChannelSvIds.ResetLMFFrequency,
                        InputChannelSvIds.CurApproxLMFQValue,
                        InputChannelSvIds.ResetLFGain,
                        InputChannelSvIds.ResetLFFrequency,
                        InputChannelSvIds.CurApproxLFQValue,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.CurApproxHPValue
            };
        //Output Eq                
        private OutputChannelSvIds[] OutputEQVert =
        {
                        OutputChannelSvIds.ResetLPFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.ResetHFGain,
                        OutputChannelSvIds.ResetHFFrequency,
                        OutputChannelSvIds.CurApproxHFQValue,
                        OutputChannelSvIds.ResetHMFGain,
                        OutputChannelSvIds.ResetHMFFrequency,
                        OutputChannelSvIds.CurApproxHMFQValue,
                        OutputChannelSvIds.ResetLMFGain,
                        OutputChannelSvIds.ResetLMFFrequency,
                        OutputChannelSvIds.CurApproxLMFQValue,
                        OutputChannelSvIds.ResetLFGain,
                        OutputChannelSvIds.ResetLFFrequency,
                        OutputChannelSvIds.CurApproxLFQValue,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.CurApproxHPValue
        };
        //input press and hold
        private InputChannelSvIds[] InputEQVertPressHold =
        {
                        InputChannelSvIds.PressHoldLPFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldHFGain,
                        InputChannelSvIds.PressHoldHFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldHMFGain,
                        InputChannelSvIds.PressHoldHMFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldLMFGain,
                        InputChannelSvIds.PressHoldLMFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldLFGain,
                        InputChannelSvIds.PressHoldLFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldHPFrequency
        };
        //Output Eq                
        private OutputChannelSvIds[] OutputEQVertPressHold =
        {
                        OutputChannelSvIds.PressHoldLPFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldHFGain,
                        OutputChannelSvIds.PressHoldHFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldHMFGain,
                        OutputChannelSvIds.PressHoldHMFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldLMFGain,
                        OutputChannelSvIds.PressHoldLMFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldLFGain,
                        OutputChannelSvIds.PressHoldLFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldHPFrequency
        };
        /// <summary>
        /// Encoder mode for each vertical row, matched by index to the vertical SV tables. Filter
        /// and band frequency rows get Frequency, gain rows and the four Dummy gaps get Gain, and
        /// the Q rows get Q. For example row 5, the HF Q, is Q and row 17, the high pass, is
        /// Frequency.
        /// </summary>
        private EncoderSwObj.EncoderModes[] VertEncoderModes =
{
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency
        };

        /// <summary>
        /// Horizontal EQ layout with 16 entries running low to high from left to right: high pass,
        /// a Dummy gap, LF, LMF, HMF and HF as gain, frequency and Q triples, another gap, and low
        /// pass. It lines up with OutputEQHoriz, both horizontal PressHold tables and
        /// HorizEncoderModes. UpdateEQFreqencyEncoders hard-codes the same slots, 0 and 15 for the
        /// filters and 2, 5, 8 and 11 for gains.
        /// </summary>
        private InputChannelSvIds[] InputEQHoriz =
            {
                        InputChannelSvIds.CurApproxHPValue,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.ResetLFGain,
                        InputChannelSvIds.ResetLFFrequency,
                        InputChannelSvIds.CurApproxLFQValue,
                        InputChannelSvIds.ResetLMFGain,
                        InputChannelSvIds.ResetLMFFrequency,
                        InputChannelSvIds.CurApproxLMFQValue,
                        InputChannelSvIds.ResetHMFGain,
                        InputChannelSvIds.ResetHMFFrequency,
                        InputChannelSvIds.CurApproxHMFQValue,
                        InputChannelSvIds.ResetHFGain,
                        InputChannelSvIds.ResetHFFrequency,
                        InputChannelSvIds.CurApproxHFQValue,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.ResetLPFrequency
            };
        //Output Eq                
        private OutputChannelSvIds[] OutputEQHoriz =
        {
                        OutputChannelSvIds.CurApproxHPValue,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.ResetLFGain,
                        OutputChannelSvIds.ResetLFFrequency,
                        OutputChannelSvIds.CurApproxLFQValue,
                        OutputChannelSvIds.ResetLMFGain,
                        OutputChannelSvIds.ResetLMFFrequency,
                        OutputChannelSvIds.CurApproxLMFQValue,
                        OutputChannelSvIds.ResetHMFGain,
                        OutputChannelSvIds.ResetHMFFrequency,
                        OutputChannelSvIds.CurApproxHMFQValue,
                        OutputChannelSvIds.ResetHFGain,
                        OutputChannelSvIds.ResetHFFrequency,
                        OutputChannelSvIds.CurApproxHFQValue,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.ResetLPFrequency
        };
        //input press and hold
        private InputChannelSvIds[] InputEQHorizPressHold =
        {
                        InputChannelSvIds.PressHoldHPFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldLFGain,
                        InputChannelSvIds.PressHoldLFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldLMFGain,
                        InputChannelSvIds.PressHoldLMFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldHMFGain,
                        InputChannelSvIds.PressHoldHMFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldHFGain,
                        InputChannelSvIds.PressHoldHFFrequency,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.Dummy,
                        InputChannelSvIds.PressHoldLPFrequency
            };
        //SetOutputEq                
        private OutputChannelSvIds[] OutputEQHorizPressHold =
        {
                        OutputChannelSvIds.PressHoldHPFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldLFGain,
                        OutputChannelSvIds.PressHoldLFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldLMFGain,
                        OutputChannelSvIds.PressHoldLMFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldHMFGain,
                        OutputChannelSvIds.PressHoldHMFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldHFGain,
                        OutputChannelSvIds.PressHoldHFFrequency,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.Dummy,
                        OutputChannelSvIds.PressHoldLPFrequency
        };
        /// <summary>
        /// Encoder mode per horizontal slot, matched to the 16-entry horizontal tables. Slots 1 and
        /// 14, the Dummy gaps, are Gain, slot 0 and slot 15 are the filter frequencies, and each
        /// band runs Gain, Frequency, Q from slot 2 upward.
        /// </summary>
        private EncoderSwObj.EncoderModes[] HorizEncoderModes =
        {
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency,
                        EncoderSwObj.EncoderModes.Q,
                        EncoderSwObj.EncoderModes.Gain,
                        EncoderSwObj.EncoderModes.Frequency
        };

        /// <summary>
        /// enum of the approx encoder objects for the eq in low to high, top to bottom encoder order
        /// </summary>
        public EncoderObjNumbers[] VerticalEncoderNumber =
                {
                        EncoderObjNumbers.LPF_Freq,
                        EncoderObjNumbers.LPBlank,
                        EncoderObjNumbers.LPBlank,
                        EncoderObjNumbers.HF_Gain,
                        EncoderObjNumbers.HF_Freq,
                        EncoderObjNumbers.HF_Q,
                        EncoderObjNumbers.HMF_Gain,
                        EncoderObjNumbers.HMF_Freq,
                        EncoderObjNumbers.HMF_Q,
                        EncoderObjNumbers.LMF_Gain,
                        EncoderObjNumbers.LMF_Freq,
                        EncoderObjNumbers.LMF_Q,
                        EncoderObjNumbers.LF_Gain,
                        EncoderObjNumbers.LF_Freq,
                        EncoderObjNumbers.LF_Q,
                        EncoderObjNumbers.HPBlank,
                        EncoderObjNumbers.HPBlank,
                        EncoderObjNumbers.HPF_Freq
                };

    

        /// <summary>
        /// Backing field of MyDeviceManager. Many methods here cast this manager, and also Parent,
        /// to MainSurfaceDm, so both must be that type at run time or those casts throw.
        /// </summary>
        private DeviceManager m_DeviceManager;

        /// <summary>
        /// The Constructor for EncoderCtlObj
        /// </summary>
        /// <param name="dm">The current deviceManager</param>
        public EncoderCtrlObj(DeviceManager dm) : base(dm)
        {
            // The base constructor receives the same manager; this keeps it in a typed property
            // for the object map lookups and the MainSurfaceDm casts the builders make.
            MyDeviceManager = dm;

            // Field initializers run before this body, so SvMap already exists here. Each entry
            // present at this point is given this object as its parent; entries added later are
            // not touched by this loop.
            foreach (var i in SvMap)
            {

                i.Value.Parent = this;

            }

        }

        /// <summary>
        /// device manager property
        /// </summary>
        public DeviceManager MyDeviceManager
        {
            get { return m_DeviceManager; }
            set { m_DeviceManager = value; }
        }

        /// <inheritdoc />
        public override ushort EntryPointMessage(Message message)
        {
            // Exceptions from decoding or from the base class are passed to Globals.ReportMsgError
            // and not rethrown, and the method returns 0 in every case, so the return value does
            // not tell the caller whether the message was handled.
            try
            {
                if (message.MessageType == Message.eMsgType.SurfaceController)
                {
                    // Only SurfaceController messages are decoded here. Their SvParamID is cast to
                    // EncCtrlSvIds; any numeric id can be cast, not only the named Dummy value, so
                    // ids missing from SvMap simply miss the lookup.
                    var svparamid = message.SvParamID;
                    StateVars sv;
                    SvMap.TryGetValue((EncCtrlSvIds)svparamid, out sv);
                    // DecodeMessage receives the message together with the looked-up state
                    // variable, which is null when the id is not in SvMap.
                    DecodeMessage(message, sv);
                }
                else
                {
                    // Messages of any other type are left to SurfaceController's base handling.
                    base.EntryPointMessage(message);
                }
            }
            catch (Exception ex)
            {
                Globals.ReportMsgError(ex);
            }

            return 0;
        }

        /// <inheritdoc />
        public override StateVars getSV(ushort SvNumber)
        {

            StateVars sv;
            // A number not present in SvMap returns null, so callers must check the result before
            // use.
            SvMap.TryGetValue((EncCtrlSvIds)SvNumber, out sv);
            return sv;
        }

        /// <summary>
        /// Backing field for Offset. The local variables named offset in the update methods are
        /// separate and hold MainSurfaceDm.ScreenOffsett, not this value.
        /// </summary>
        private int offset;
        public int Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        /// <summary>
        /// Sets encoder modes and updates the assignmentset
        /// </summary>
        /// <param name="EncoderMode">encoder mode</param>
        /// <param name="wnd">current window</param>
        /// <param name="stripindex">strip index</param>
        /// <param name="output">is an output</param>
        /// <param name="FXNum">FX number</param>
        public virtual void setEncoderModes(SurfaceObject.EncoderControllerModes EncoderMode, Window wnd, int stripindex, bool output, string FXNum = "")
        {
        }

        /// <summary>
        /// Resets the Current encoder mode
        /// </summary>
        public virtual void FindEncoderMode()
        {

        }

        /// <summary>
        /// reset the encoder mode based on what mode you choose
        /// </summary>
        /// <param name="EncoderMode">encoder mode</param>
        public virtual void ResetEncoderMode(SurfaceObject.EncoderControllerModes EncoderMode)
        {

        }

        /// <summary>
        /// locks or unlocks encoders so can't be touched when press hold is active
        /// </summary>
        /// <param name="IsLocked">bool to lock</param>
        public virtual void LockEncoders(bool IsLocked)
        {

        }

        /// <summary>
        /// sets up all the subobjects
        /// </summary>
        /// <param name="StartingHandle">the handle for the object</param>
        /// <param name="Name">object name</param>
        /// <returns>an updated handle</returns>
        public virtual ushort setupSubObjects(ushort StartingHandle, string Name)
        {
            // The base version allocates no handles and returns StartingHandle unchanged, so a
            // caller that chains handle allocation gets the same starting handle back.
            return StartingHandle;
        }

        /// <summary>
        /// Shifts the EQ, Dynamic, Mic Gain, Pan and Bus Data from one strip to another
        /// </summary>
        /// <param name="datatype">1 for input eq, 2 output eq, 3 dynamics out, 4 dynamics in, 5 mic gain, 6 pan, 7 bus pan, 8 for phase reverse</param>
        public virtual void ShiftStripData(int datatype)
        {
        }

        /// <summary>
        /// shifts to the strip 
        /// </summary>
        /// <param name="stripindex">strip index</param>
        /// <param name="output">is an output</param>
        public virtual void ShiftToStrip(int stripindex, bool output = false)
        {
        }

        /// <summary>
        /// updates the eq frequency encoders
        /// </summary>
        /// <param name="IsClassic">whether classic or not</param>
        public virtual void UpdateEQFrequency(bool IsClassic)
        {

        }

        // fxCode

        private void AssignFxEncoder(AssignmentSet CurrentSet, EncoderSwObj Encoder, string EncoderName, string objectname, ushort SvId, EncoderSwObj.EncoderModes Mode)
        {
            // The mode is written straight onto the encoder object, while the binding only goes
            // into the set as a row. The range is left to the caller, which sets it with
            // SetMinMaxValues after this call where one is needed.
            Encoder.EncoderMode = Mode;
            // The row binds the named encoder to SvId on the FX object with the 9 and 8 pair that
            // every encoder value row in this class uses; press rows elsewhere use other pairs
            // such as 4 and 4.
            CurrentSet.AddAssignment(EncoderName, objectname, SvId, (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
        }

        /// <summary>
        /// creates the assignmentset for the fx unit on the lower encoders
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <returns>An AssignmentSet</returns>
        public AssignmentSet createAssignmentSetFXLower(AssignmentSet CurrentSet, string objectname, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            // A null set is created. A set passed in gets DeActivateSet and ClearSet and is then
            // replaced by a new set with the same name, so only the returned set holds the FX rows
            // and the caller must keep the return value.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("FX Assignment Lower", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
                CurrentSet = new AssignmentSet("FX Assignment Lower", MyDeviceManager);
            }
            // The FX unit name prefix is joined to the object name passed in, so callers pass only
            // the suffix; every row in this set targets the combined name.
            objectname = BaseObject.FxUnitName + objectname;

            // Slots 11, 8 and 5 become gain encoders on SVs 27, 28 and 29, each limited from
            // DspDriver.Min_dBs up to 10. Slot 15 follows SV 24 with the same limits. Slots 13 and
            // 14 follow SVs 23 and 22 in Frac mode and get no range here, so they keep whatever
            // range they last had.
            AssignFxEncoder(CurrentSet, EncoderArray[11], EncoderNames[11], objectname, 27, EncoderSwObj.EncoderModes.Gain);
            EncoderArray[11].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[8], EncoderNames[8], objectname, 28, EncoderSwObj.EncoderModes.Gain);
            EncoderArray[8].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[5], EncoderNames[5], objectname, 29, EncoderSwObj.EncoderModes.Gain);
            EncoderArray[5].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            AssignFxEncoder(CurrentSet, EncoderArray[13], EncoderNames[13], objectname, 23, EncoderSwObj.EncoderModes.Frac);
            AssignFxEncoder(CurrentSet, EncoderArray[14], EncoderNames[14], objectname, 22, EncoderSwObj.EncoderModes.Frac);
            AssignFxEncoder(CurrentSet, EncoderArray[15], EncoderNames[15], objectname, 24, EncoderSwObj.EncoderModes.Gain);
            EncoderArray[15].SetMinMaxValues(DspDriver.Min_dBs, 10f);

            // The single FX unit must be in the object map under SingleFxUnitName, since the
            // lookup result is cast and read without a null check. Its two feed enabled flags
            // decide whether slots 1 and 2 get rows at all.
            BaseObject boj;
            MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.SingleFxUnitName, out boj);
            SingleFxUnitSurfaceObj fxunit = (SingleFxUnitSurfaceObj)boj;
            // With feed 1 enabled slot 1 follows SV 35, and with feed 2 enabled slot 2 follows SV
            // 38, both as gain encoders from Min_dBs to 10. A disabled feed leaves its slot with
            // no row in this set and its mode and range as they were.
            if (Convert.ToBoolean(fxunit.Feed1_EnabledSv.Data))
            {
                AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 35, EncoderSwObj.EncoderModes.Gain);
                EncoderArray[1].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            }
            if (Convert.ToBoolean(fxunit.Feed2_EnabledSv.Data))
            {
                AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 38, EncoderSwObj.EncoderModes.Gain);
                EncoderArray[2].SetMinMaxValues(DspDriver.Min_dBs, 10f);
            }
            // Recorded as CurrentSetCtl, so single-strip update methods called after this act on
            // the FX set.
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// creates the assignmentset for the selected fx type on the right encoders
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="FXName">fx type name</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <returns>An AssignmentSet</returns>
        public AssignmentSet createAssignmentSetFXRight(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            // Same replace-on-reuse behaviour as createAssignmentSetFXLower: a passed set gets
            // DeActivateSet and ClearSet and a new one is returned, so keep the return value.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("FX Assignment Left", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
                CurrentSet = new AssignmentSet("FX Assignment Left", MyDeviceManager);
            }
            // FXName selects the layout. A name that matches none of the three cases leaves the
            // new set empty and the encoders untouched, and that empty set is still recorded and
            // returned.
            switch (FXName)
            {
                // All three layouts share slots 1 to 4: slot 2 on SV 2 and slot 4 on SV 5 as
                // frequency encoders limited to 1500-15000 and 20-200, and slots 1 and 3 on SVs 3
                // and 6 as gain encoders from -18 to 18. Modulation then adds slots 6 and 7 as
                // Rate encoders from 50 to 200 on SVs 11 and 12, and slot 9 as WrapIncrement from
                // 0 to 100 on SV 8.
                case "SingleFxModulation":
                    objectname = BaseObject.FxModulationName + objectname;
                    AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 2, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[2].SetMinMaxValues(1500f, 15000f);
                    AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 3, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[1].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[4], EncoderNames[4], objectname, 5, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[4].SetMinMaxValues(20f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[3], EncoderNames[3], objectname, 6, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[3].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[6], EncoderNames[6], objectname, 11, EncoderSwObj.EncoderModes.Rate);
                    EncoderArray[6].SetMinMaxValues(50f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 12, EncoderSwObj.EncoderModes.Rate);
                    EncoderArray[7].SetMinMaxValues(50f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[9], EncoderNames[9], objectname, 8, EncoderSwObj.EncoderModes.WrapIncrement);
                    EncoderArray[9].SetMinMaxValues(0f, 100f);
                    break;
                // Delay differs after the shared slots: slot 5 wraps from 0 to 15 on SV 11, and
                // slots 6, 8 and 7 are Time encoders on SVs 10, 13 and 12 with ranges 40-240, 0-90
                // and 0-2000.
                case "SingleFxDelay":
                    objectname = BaseObject.FxDelayName + objectname;
                    AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 2, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[2].SetMinMaxValues(1500f, 15000f);
                    AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 3, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[1].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[4], EncoderNames[4], objectname, 5, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[4].SetMinMaxValues(20f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[3], EncoderNames[3], objectname, 6, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[3].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[5], EncoderNames[5], objectname, 11, EncoderSwObj.EncoderModes.WrapIncrement);
                    EncoderArray[5].SetMinMaxValues(0f, 15f);
                    AssignFxEncoder(CurrentSet, EncoderArray[6], EncoderNames[6], objectname, 10, EncoderSwObj.EncoderModes.Time);
                    EncoderArray[6].SetMinMaxValues(40f, 240f);
                    AssignFxEncoder(CurrentSet, EncoderArray[8], EncoderNames[8], objectname, 13, EncoderSwObj.EncoderModes.Time);
                    EncoderArray[8].SetMinMaxValues(0f, 90f);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 12, EncoderSwObj.EncoderModes.Time);
                    EncoderArray[7].SetMinMaxValues(0f, 2000f);
                    break;
                // Reverb adds only two WrapIncrement encoders after the shared slots: slot 7 on SV
                // 11 from 0 to 15 and slot 9 on SV 8 from 0 to 100. Slots 5, 6 and 8 get no row in
                // this layout.
                case "SingleFxReverb":
                    objectname = BaseObject.FxReverbName + objectname;
                    AssignFxEncoder(CurrentSet, EncoderArray[2], EncoderNames[2], objectname, 2, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[2].SetMinMaxValues(1500f, 15000f);
                    AssignFxEncoder(CurrentSet, EncoderArray[1], EncoderNames[1], objectname, 3, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[1].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[4], EncoderNames[4], objectname, 5, EncoderSwObj.EncoderModes.Frequency);
                    EncoderArray[4].SetMinMaxValues(20f, 200f);
                    AssignFxEncoder(CurrentSet, EncoderArray[3], EncoderNames[3], objectname, 6, EncoderSwObj.EncoderModes.Gain);
                    EncoderArray[3].SetMinMaxValues(-18f, 18f);
                    AssignFxEncoder(CurrentSet, EncoderArray[7], EncoderNames[7], objectname, 11, EncoderSwObj.EncoderModes.WrapIncrement);
                    EncoderArray[7].SetMinMaxValues(0f, 15f);
                    AssignFxEncoder(CurrentSet, EncoderArray[9], EncoderNames[9], objectname, 8, EncoderSwObj.EncoderModes.WrapIncrement);
                    EncoderArray[9].SetMinMaxValues(0f, 100f);
                    break;
            }
            // Recorded as CurrentSetCtl even when FXName matched no case and the set is empty.
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// creates the assignmentset for the fx unit on the left encoders
        /// </summary>
        /// <returns>the unchanged assignmentset</returns>
        public AssignmentSet createAssignmentSetFXLeft(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            // No rows are added and CurrentSetCtl is not changed; the argument comes back exactly
            // as passed, null included.
            return CurrentSet;
        }

        /// <summary>
        /// creates the assignmentset for the fx unit on the upper encoders
        /// </summary>
        /// <returns>the unchanged assignmentset</returns>
        public AssignmentSet createAssignmentSetFXUpper(AssignmentSet CurrentSet, string objectname, string FXName, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            // Like createAssignmentSetFXLeft, this returns the argument untouched and adds
            // nothing.
            return CurrentSet;
        }

        // fxCode

        /// <summary>
        ///  creates the asssignment set for eq input
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="AudioChannelName">audio channel name</param>
        /// <param name="EncoderOffset">encoder offset</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <param name="WhichSide">which side</param>
        /// <param name="IsVertical">is vertical</param>
        /// <param name="IsClassic">is classic</param>
        /// <returns>an AssignmentSet</returns>
        public AssignmentSet createAssignmentSetEQInput(AssignmentSet CurrentSet, string objectname, string AudioChannelName, int EncoderOffset, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide, bool IsVertical, bool IsClassic)
        {

            // Unlike the FX builders, a passed set is reused: DeActivateSet and ClearSet are
            // called and the same object is filled again, so the caller's reference stays valid.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet(WhichSide + " EQ Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            // Recorded before any rows are added so the single-strip methods later index the same
            // encoders this set binds.
            EncoderArrayCtl = EncoderArray;

            // Rows against objectname bind the EQ control object, not an encoder, to the channel's
            // EQ state variables. The first row pairs DetProc1Set with 0 and 0. In every later row
            // the second number is 25 above the first, for example 1 and 26 for CurEQMode and 25
            // and 50 for ResetLPFrequency, and createAssignmentSetEQOutput uses the same numbers,
            // so a new row should keep both patterns.
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.DetProc1Set, (ushort)0, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //command reset
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurEQMode, (ushort)1, (ushort)26, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //mode
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.HFQOnLP, (ushort)2, (ushort)27, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);            // Q On/Off
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.InputNBanks, (ushort)3, (ushort)28, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);      //EQ Bank
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.FlatHFQ, (ushort)23, (ushort)48, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.FlatLFQ, (ushort)10, (ushort)35, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldLPFrequency, (ushort)24, (ushort)49, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldHFFrequency, (ushort)19, (ushort)44, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldHMFFrequency, (ushort)15, (ushort)40, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldLMFFrequency, (ushort)11, (ushort)36, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldLFFrequency, (ushort)6, (ushort)31, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.PressHoldHPFrequency, (ushort)4, (ushort)29, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurApproxHPValue, (ushort)5, (ushort)30, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           // high pass freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetLFFrequency, (ushort)7, (ushort)32, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           // low freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetLFGain, (ushort)8, (ushort)33, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // Low Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurApproxLFQValue, (ushort)9, (ushort)34, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //low Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetLMFFrequency, (ushort)12, (ushort)37, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //Low Mid Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetLMFGain, (ushort)13, (ushort)38, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             //Low Mid Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurApproxLMFQValue, (ushort)14, (ushort)39, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //LowMid Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetHMFFrequency, (ushort)16, (ushort)41, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         // Hi Mid Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetHMFGain, (ushort)17, (ushort)42, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // Hi Mid Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurApproxHMFQValue, (ushort)18, (ushort)43, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //HiMid Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetHFFrequency, (ushort)20, (ushort)45, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //High Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetHFGain, (ushort)21, (ushort)46, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // High Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CurApproxHFQValue, (ushort)22, (ushort)47, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //High Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ResetLPFrequency, (ushort)25, (ushort)50, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //Low pass Frequency

            // The vertical tables are read from EncoderOffset onward, so encoder i shows table row
            // i + EncoderOffset and the view can scroll through the 18 rows. i + EncoderOffset
            // must stay below 18. For example with EncoderOffset 3, encoder 0 shows row 3, the HF
            // gain, and encoder 1 shows the HF frequency.
            if (IsVertical)
            {
                for (int i = 0; i < BaseObject.NumberofVerticalEncoders; i++)
                {
                    // The mode comes from VertEncoderModes at the same row as the SV, so a Q row
                    // gets a Q encoder and a gap row gets Gain.
                    EncoderArray[i].EncoderMode = VertEncoderModes[i + EncoderOffset];
                    // Main value row on the 9 and 8 pair. Gap rows are added too, binding those
                    // encoders to the Dummy id instead of leaving them without a row.
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQVert[i + EncoderOffset], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    // Press-and-hold rows are added only where the PressHold entry is not Dummy,
                    // which with these tables means the band gain and frequency rows and the two
                    // filter frequency rows; Q rows and gaps get none.
                    if (InputEQVertPressHold[i + EncoderOffset] != InputChannelSvIds.Dummy)
                    {
                        // A PressHold id whose enum name contains Flat gets one row with 4 and 4.
                        // Every other id gets two rows on the same encoder and SV, one with 0 and
                        // 0 and one with 1 and 1.
                        if (InputEQVertPressHold[i + EncoderOffset].ToString().Contains("Flat")) //special case xover q encoders
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQVertPressHold[i + EncoderOffset], (ushort)(4), (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQVertPressHold[i + EncoderOffset], (ushort)0, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQVertPressHold[i + EncoderOffset], (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                    }
                }
            }
            else
            {
                // The horizontal layout ignores the caller's offset: EncoderOffset is forced to 0
                // and NumberOfMultiChannelSlots encoders are filled from the 16-entry horizontal
                // tables, so that count must not exceed 16. The zeroed offset is what
                // UpdateEQFreqencyEncoders receives below.
                EncoderOffset = 0;
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                {
                    // Same mode, value row and press rows as the vertical loop, taken from the
                    // horizontal tables at index i. Slot 1 and slot 14 get a Dummy value row and
                    // no press rows.
                    EncoderArray[i].EncoderMode = HorizEncoderModes[i + EncoderOffset];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQHoriz[i + EncoderOffset], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    if (InputEQHorizPressHold[i + EncoderOffset] != InputChannelSvIds.Dummy)
                    {
                        if (InputEQHorizPressHold[i + EncoderOffset].ToString().Contains("Flat")) //special case xover q encoders
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQHorizPressHold[i + EncoderOffset], (ushort)(4), (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQHorizPressHold[i + EncoderOffset], (ushort)0, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)InputEQHorizPressHold[i + EncoderOffset], (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                    }
                }
            }
            // Ranges are set after the modes and rows so they match the layout just chosen.
            // Classic gives wide shared frequency ranges; the other style gives each band its own
            // range.
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, IsVertical, IsClassic);
            // Recorded as CurrentSetCtl, which the single-strip update methods edit later.
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        /// <summary>
        /// Creates the AssignmentSet for eq controls
        /// </summary>
        /// <param name="CurrentSet">current assignmentSet</param>
        /// <param name="objectname">name of object</param>
        /// <param name="AudioChannelName">audio channel name</param>
        /// <param name="EncoderOffset">encoder offset</param>
        /// <param name="EncoderArray">encoders</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <param name="WhichSide">which side</param>
        /// <param name="IsVertical">is this surface EQControl</param>
        /// <param name="IsClassic">is classic or not</param>
        /// <returns>An AssignmentSet</returns>
        public AssignmentSet createAssignmentSetEQOutput(AssignmentSet CurrentSet, string objectname, string AudioChannelName, int EncoderOffset, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide, bool IsVertical, bool IsClassic)
        {

            // Mirror of createAssignmentSetEQInput using OutputChannelSvIds and the Output tables.
            // The number pairs and loop structure are the same, so a change to one method normally
            // has to be made in the other as well.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet(WhichSide + " EQ Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            // Recorded before rows are added, as in the input builder.
            EncoderArrayCtl = EncoderArray;

            // Same control object rows and numbers as the input builder, with output ids;
            // OutputChannelSvIds.InputNBanks supplies the EQ bank row here.
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DetProc1Set, (ushort)0, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //command reset
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurEQMode, (ushort)1, (ushort)26, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //mode
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.HFQOnLP, (ushort)2, (ushort)27, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);            // Q On/Off
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.InputNBanks, (ushort)3, (ushort)28, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);      //EQ Bank
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.FlatHFQ, (ushort)23, (ushort)48, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.FlatLFQ, (ushort)10, (ushort)35, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldLPFrequency, (ushort)24, (ushort)49, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldHFFrequency, (ushort)19, (ushort)44, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldHMFFrequency, (ushort)15, (ushort)40, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldLMFFrequency, (ushort)11, (ushort)36, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldLFFrequency, (ushort)6, (ushort)31, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.PressHoldHPFrequency, (ushort)4, (ushort)29, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurApproxHPValue, (ushort)5, (ushort)30, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           // high pass freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetLFFrequency, (ushort)7, (ushort)32, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           // low freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetLFGain, (ushort)8, (ushort)33, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // Low Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurApproxLFQValue, (ushort)9, (ushort)34, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //low Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetLMFFrequency, (ushort)12, (ushort)37, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //Low Mid Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetLMFGain, (ushort)13, (ushort)38, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             //Low Mid Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurApproxLMFQValue, (ushort)14, (ushort)39, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //LowMid Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetHMFFrequency, (ushort)16, (ushort)41, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         // Hi Mid Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetHMFGain, (ushort)17, (ushort)42, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // Hi Mid Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurApproxHMFQValue, (ushort)18, (ushort)43, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //HiMid Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetHFFrequency, (ushort)20, (ushort)45, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //High Freq
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetHFGain, (ushort)21, (ushort)46, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             // High Gain
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.CurApproxHFQValue, (ushort)22, (ushort)47, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //High Q
            CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.ResetLPFrequency, (ushort)25, (ushort)50, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //Low pass Frequency
            // Vertical and horizontal branches behave exactly as in the input builder, including
            // the 18-row and 16-slot table limits.
            if (IsVertical)
            {
                for (int i = 0; i < BaseObject.NumberofVerticalEncoders; i++)
                {
                    EncoderArray[i].EncoderMode = VertEncoderModes[i + EncoderOffset];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQVert[i + EncoderOffset], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    if (OutputEQVertPressHold[i + EncoderOffset] != OutputChannelSvIds.Dummy)
                    {
                        if (OutputEQVertPressHold[i + EncoderOffset].ToString().Contains("Flat")) //special case xover q encoders
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQVertPressHold[i + EncoderOffset], (ushort)(4), (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQVertPressHold[i + EncoderOffset], (ushort)(0), (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQVertPressHold[i + EncoderOffset], (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                    }
                }
            }
            else
            {
                // EncoderOffset is forced to 0 here too, and the zeroed value reaches
                // UpdateEQFreqencyEncoders.
                EncoderOffset = 0;
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                {
                    EncoderArray[i].EncoderMode = HorizEncoderModes[i + EncoderOffset];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQHoriz[i + EncoderOffset], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    if (OutputEQHorizPressHold[i + EncoderOffset] != OutputChannelSvIds.Dummy)
                    {
                        if (OutputEQHorizPressHold[i + EncoderOffset].ToString().Contains("Flat")) //special case xover q encoders
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQHorizPressHold[i + EncoderOffset], (ushort)(4), (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                        else
                        {
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQHorizPressHold[i + EncoderOffset], (ushort)(0), (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)OutputEQHorizPressHold[i + EncoderOffset], (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        }
                    }
                }
            }

            // Ranges follow the modes and rows, as in the input builder, and the set is then
            // recorded as CurrentSetCtl.
            UpdateEQFreqencyEncoders(EncoderArray, EncoderOffset, IsVertical, IsClassic);
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }


        /// <summary>
        /// Updates the eq frequency encoders
        /// </summary>
        /// <remarks>
        ///  For 8x8 use NumberOfMultiChannelSlots to be 8
        /// </remarks>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderOffset">encoder offset</param>
        /// <param name="IsVertical">is vertical</param>
        /// <param name="IsClassic">is classic</param>
        public void UpdateEQFreqencyEncoders(EncoderSwObj[] EncoderArray, int EncoderOffset, bool IsVertical, bool IsClassic)
        {
            // Sets ranges only, never modes or rows, so it can be called again to switch Classic
            // on or off without rebuilding the set. In the vertical layout each encoder's row, i +
            // EncoderOffset, is looked up in VerticalEncoderNumber and the band decides the range.
            // The blank rows match no case and keep their range.
            if (IsVertical)
            {
                // Classic: every band frequency spans from FreqBandMapRefMinMax[1,0] to [5,1], the
                // two filters from [0,0] to [5,1], Q runs from 0.3 to 15 and gain from -18 to 18.
                // Column 0 of the table is passed as the minimum and column 1 as the maximum.
                if (IsClassic)
                {
                    // Worked case: with EncoderOffset 0, encoder 13 shows row 13, which
                    // VerticalEncoderNumber maps to LF_Freq, so it gets the shared band range
                    // [1,0] to [5,1]; encoder 12 maps to LF_Gain and gets -18 to 18.
                    for (int i = 0; i < BaseObject.NumberofVerticalEncoders; i++)
                    {
                        switch (VerticalEncoderNumber[i + EncoderOffset])
                        {
                            case EncoderObjNumbers.LF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                            case EncoderObjNumbers.LF_Q:
                                EncoderArray[i].SetMinMaxValues(0.3f, 15);
                                break;
                            case EncoderObjNumbers.LF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.LMF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                            case EncoderObjNumbers.LMF_Q:
                                EncoderArray[i].SetMinMaxValues(0.3f, 15);
                                break;
                            case EncoderObjNumbers.LMF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HMF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                            case EncoderObjNumbers.HMF_Q:
                                EncoderArray[i].SetMinMaxValues(0.3f, 15);
                                break;
                            case EncoderObjNumbers.HMF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                            case EncoderObjNumbers.HF_Q:
                                EncoderArray[i].SetMinMaxValues(0.3f, 15);
                                break;
                            case EncoderObjNumbers.HF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HPF_Freq:
                                // Both filters start from row 0's minimum in Classic, one row
                                // below where the band frequencies start, and end at row 5's
                                // maximum like the bands.
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                            case EncoderObjNumbers.LPF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                        }
                    }
                }
                else
                {
                    // Non-classic: each band is held to its own row of FreqBandMapRefMinMax, LF
                    // row 1, LMF row 2, HMF row 3 and HF row 4, with the high pass on row 0 and
                    // the low pass on row 5. Every Q narrows to 1 to 3. The row 13 encoder that
                    // gets [1,0] to [5,1] in Classic gets [1,0] to [1,1] here.
                    for (int i = 0; i < BaseObject.NumberofVerticalEncoders; i++)
                    {
                        switch (VerticalEncoderNumber[i + EncoderOffset])
                        {
                            case EncoderObjNumbers.LF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[1, 1]);
                                break;
                            case EncoderObjNumbers.LF_Q:
                                EncoderArray[i].SetMinMaxValues(1,3);
                                break;
                            case EncoderObjNumbers.LF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.LMF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[2, 0], BaseObject.FreqBandMapRefMinMax[2, 1]);
                                break;
                            case EncoderObjNumbers.LMF_Q:
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.LMF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HMF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[3, 0], BaseObject.FreqBandMapRefMinMax[3, 1]);
                                break;
                            case EncoderObjNumbers.HMF_Q:
                                EncoderArray[i].SetMinMaxValues(1,3);
                                break;
                            case EncoderObjNumbers.HMF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[4, 0], BaseObject.FreqBandMapRefMinMax[4, 1]);
                                break;
                            case EncoderObjNumbers.HF_Q:
                                EncoderArray[i].SetMinMaxValues(1, 3);
                                break;
                            case EncoderObjNumbers.HF_Gain:
                                EncoderArray[i].SetMinMaxValues(-18, 18);//use standard -18 to 18 for gain 
                                break;
                            case EncoderObjNumbers.HPF_Freq:
                                // The high pass uses only row 0 and, below, the low pass only row
                                // 5, so in this style neither filter can reach into the other's
                                // range.
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[0, 1]);
                                break;
                            case EncoderObjNumbers.LPF_Freq:
                                EncoderArray[i].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[5, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                                break;
                        }
                    }
                }
            }
            else
            {
                // Horizontal slots are fixed by their position in the 16-entry horizontal tables:
                // 0 high pass, 3 and 4 LF frequency and Q, 6 and 7 LMF, 9 and 10 HMF, 12 and 13
                // HF, and 15 low pass. EncoderOffset is not used here.
                if (IsClassic)
                {
                    EncoderArray[3].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                    EncoderArray[4].SetMinMaxValues(0.3f, 15);
                    EncoderArray[6].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                    EncoderArray[7].SetMinMaxValues(0.3f, 15);
                    EncoderArray[9].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                    EncoderArray[10].SetMinMaxValues(0.3f, 15);
                    EncoderArray[12].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                    EncoderArray[13].SetMinMaxValues(0.3f, 15);
                    EncoderArray[0].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                    EncoderArray[15].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);
                }
                else
                {
                    // Per-band ranges on the same table rows as the vertical non-classic branch,
                    // with Q from 1 to 3.
                    EncoderArray[3].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[1, 0], BaseObject.FreqBandMapRefMinMax[1, 1]);
                    EncoderArray[4].SetMinMaxValues(1,3);
                    EncoderArray[6].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[2, 0], BaseObject.FreqBandMapRefMinMax[2, 1]);
                    EncoderArray[7].SetMinMaxValues(1,3);
                    EncoderArray[9].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[3, 0], BaseObject.FreqBandMapRefMinMax[3, 1]);
                    EncoderArray[10].SetMinMaxValues(1,3);
                    EncoderArray[12].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[4, 0], BaseObject.FreqBandMapRefMinMax[4, 1]);
                    EncoderArray[13].SetMinMaxValues(1,3);
                    EncoderArray[0].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[0, 0], BaseObject.FreqBandMapRefMinMax[0, 1]);
                    EncoderArray[15].SetMinMaxValues(BaseObject.FreqBandMapRefMinMax[5, 0], BaseObject.FreqBandMapRefMinMax[5, 1]);

                }
                // Gain slots 2, 5, 8 and 11 get -18 to 18 in both styles. Slots 1 and 14, the
                // Dummy gaps, are never given a range here.
                EncoderArray[11].SetMinMaxValues(-18, 18);
                EncoderArray[8].SetMinMaxValues(-18, 18);
                EncoderArray[2].SetMinMaxValues(-18, 18);
                EncoderArray[5].SetMinMaxValues(-18, 18);
            }
        }

        // micgaincode

        /// <summary>
        /// does the mic gain encoder asignments
        /// </summary>
        /// <param name="CurrentSet">Device's CurrentSet</param>
        /// <param name="LeftIndexChannel">Leftmost strip's channel number</param>
        /// <param name="IsOutput">Whether it's the output strips</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <returns>Updated CurrentSet</returns>
        public AssignmentSet createAssignmentSetMicGain(AssignmentSet CurrentSet, ushort LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            try
            {
                // On a timeout the TimeoutException goes to the outer catch, which only prints the
                // stack trace, and the method returns CurrentSet as passed with nothing rebuilt.
                // Once the mutex is held, the inner finally releases it on every path.
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // A passed set is reused. Its roll switch subscriptions are undone first, then
                    // DeActivateSet and ClearSet are called. RemoveMicGainControl only
                    // unsubscribes encoders found in EncoderArray, so the array passed must be the
                    // one those subscriptions were made on.
                    if (CurrentSet == null) CurrentSet = new AssignmentSet("Mic Gain Assignment", MyDeviceManager);
                    else
                    {
                        RemoveMicGainControl(EncoderArray);
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }
                    // Both fields are set before AddMicGainControl and FindInputMicGainType, which
                    // read EncoderArrayCtl and LeftChannelIndex to find the encoder for each
                    // strip.
                    EncoderArrayCtl = EncoderArray;
                    LeftChannelIndex = LeftIndexChannel;

                    // Roll switch subscriptions are made before the value rows. For outputs
                    // AddMicGainControl only clears previous subscriptions and adds none.
                    AddMicGainControl(LeftIndexChannel, IsOutput, EncoderArray);

                        var number = 0;
                        if (IsOutput)
                        {
                            OutputOutputMappingObj o_o_map = ((MainSurfaceDm)Parent).O_O_MappingObj;
                            // Only NumberOfMultiChannelSlots minus ScreenOffsett strips are
                            // filled; when the custom screen is on the left their encoders move
                            // right by ScreenOffsett. For example with 16 slots and an offset of 4
                            // on the left, strips LeftIndexChannel to LeftIndexChannel + 11 use
                            // encoders 4 to 15; on the right they use encoders 0 to 11.
                            for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)Parent).ScreenOffsett); i++)
                            {
                                number = i;
                                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft)
                                {
                                    number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                                }
                                // Output strips follow their FaderLevel on channel i +
                                // LeftIndexChannel, taken through the output mapping and scroll
                                // order names.
                                CurrentSet.AddAssignment(EncoderNames[number],                               //name of encoderobject
                                    getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel((ushort)(i + LeftIndexChannel))),  //object name
                                        (ushort)OutputChannelSvIds.FaderLevel,                      //state var id
                                        (ushort)9, (ushort)8,                //8 digit encoder
                                        Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                                // GainDefault on a 4 and 4 row is the press row for output gain
                                // encoders, as in the single-strip version.
                                CurrentSet.AddAssignment(EncoderNames[number], getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel((ushort)(i + LeftIndexChannel))), (ushort)OutputChannelSvIds.GainDefault, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                                // Output gain encoders are always set linear from -20 to 20,
                                // without any socket check.
                                EncoderArray[number].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                                EncoderArray[number].SetMinMaxValues(-20, 20);
                            }
                        }
                        else
                        {
                            // Input strips use the input mapping to name the channel object, while
                            // FindInputMicGainType is given the unmapped strip number.
                            InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                            ushort strip = 0;
                            for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)Parent).ScreenOffsett); i++)
                            {
                                //We need the last rows to start on the left screen as opposed to the right.
                                //check if we're acting on the surface's default **EncoderArray** or the new **LowerEncoderArray**
                                number = i;
                                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                                {
                                    number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                                }
                                //The number was used to find the strip number in the EncoderArray, but strip is used to continue future fetches of the strip number for the op since that actually uses strip numbers and not numbers in the EncoderArray
                                strip = (ushort)(i + LeftIndexChannel);
                                // Besides returning the SV to follow, FindInputMicGainType sets
                                // the mode, range and MaxRoll of EncoderArrayCtl at the same slot
                                // as number, so it must run with EncoderArrayCtl and
                                // LeftChannelIndex already set.
                                ushort InputtypeforEncoder = FindInputMicGainType(strip, 0);

                                // A Dummy result still adds a row, bound to the Dummy id, so the
                                // encoder has a value row even when the channel has no usable
                                // socket.
                                CurrentSet.AddAssignment(EncoderNames[number],                                   	 //name of encoderobject    // This may cause problems with context sensative pan/trim knobs
                                    BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)],          //object name
                                    InputtypeforEncoder,                                                         //state var id
                                    (ushort)9, (ushort)8,                                                      //4 digit encoder
                                    Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                                // Only the three trim ids get the ResetTrimValue press row on 4
                                // and 4; pad and gain ids get no press row here.
                                if ((InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevel) || (InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevelStereo) || (InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevelRight)) //If you need to revert to a standard layout based on Classic/ExtX at some point, this is what you're looking for
                                {
                                    CurrentSet.AddAssignment(EncoderNames[number], BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)], (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                                }
                            }
                        }
                    // Recorded only when the whole build got through. After an exception
                    // CurrentSetCtl still points to the previous set, while the returned set may
                    // be partly filled.
                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                // Any exception, the timeout included, is only printed to the console, so a caller
                // cannot tell a failed build from a good one by the return value.
                Console.WriteLine(e.StackTrace);
            }
           
            return CurrentSet;
        }

        /// <summary>
        /// Creates the assignment for a single mic gain control
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="ChannelNumber">channel number</param>
        /// <param name="IsOutput">is output</param>
        /// <param name="encnumber">encoder number</param>
        /// <param name="custnumber">custom number</param>
        /// <param name="Encoder">encoder</param>
        /// <param name="EncoderName">encoder name</param>
        /// <param name="IsCustom">is custom strip</param>
        /// <returns>AN AssignmentSet</returns>
        public AssignmentSet CreateSingleMicGainAssignment(AssignmentSet CurrentSet, ushort ChannelNumber, bool IsOutput, int encnumber, int custnumber, EncoderSwObj Encoder, string EncoderName, bool IsCustom = false)
        {
            try
            {
                // Rebinds one encoder without touching the rest of the set, under the same mutex
                // as the bulk mic gain builder and with the same timeout handling.
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // A null set is created. Unlike the bulk builder, a passed set is not
                    // deactivated or cleared; only this encoder's subscription and rows are
                    // removed.
                    if (CurrentSet == null) CurrentSet = new AssignmentSet("Mic Gain Assignment", MyDeviceManager);
                    else
                    {
                        RemoveSingleMicGainControl(Encoder);
                        // RemoveandDeactivateAssignment is called until it stops returning 1, so
                        // every row on EncoderName, value and press alike, is gone before new ones
                        // go in.
                        while (CurrentSet.RemoveandDeactivateAssignment(EncoderName) == 1)
                        {
                        }
                    }
                    // Writes into the array recorded by the last bulk call, so EncoderArrayCtl
                    // must exist and encnumber must be inside it; otherwise the exception is
                    // caught and printed with the set left after the removal.
                    EncoderArrayCtl[encnumber] = Encoder;
                    // The subscription is made before the rows, in the same order as the bulk
                    // builder.
                    AddSingleMicGainControl(ChannelNumber, IsOutput, Encoder, IsCustom, custnumber);

                    if (IsOutput)
                        {
                            OutputOutputMappingObj o_o_map = ((MainSurfaceDm)Parent).O_O_MappingObj;
                            // Rows go in through AddandActivateAssignment, unlike the bulk
                            // builders' AddAssignment, and the set as a whole is not deactivated
                            // and reactivated around this change.
                            CurrentSet.AddandActivateAssignment(EncoderName,                               //name of encoderobject
                                getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(ChannelNumber)),  //object name
                                    (ushort)OutputChannelSvIds.FaderLevel,                      //state var id
                                    (ushort)9, (ushort)8,                //8 digit encoder
                                    Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(ChannelNumber)), (ushort)OutputChannelSvIds.GainDefault, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            // Output gain encoders are linear from -20 to 20 here as well.
                            Encoder.EncoderMode = EncoderSwObj.EncoderModes.Linear;
                            Encoder.SetMinMaxValues(-20, 20);
                        }
                        else
                        {
                            InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                            ushort strip = ChannelNumber;
                            // A normal strip is named through the input mapping; a custom strip
                            // uses the unmapped system name for ChannelNumber.
                            var channelname = BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)];
                            if (IsCustom) channelname = BaseObject.SystemInputChannelNames[strip];
                            // custnumber and IsCustom make FindInputMicGainType read the custom
                            // control object and the custom encoder slot instead of the strip's
                            // own.
                            ushort InputtypeforEncoder = FindInputMicGainType(strip, custnumber,IsCustom);
                            CurrentSet.AddandActivateAssignment(EncoderName,    	 //name of encoderobject    // This may cause problems with context sensative pan/trim knobs
                                channelname,    //object name
                                InputtypeforEncoder,                                                         //state var id
                                (ushort)9, (ushort)8,                                                      //4 digit encoder
                                    Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            // As in the bulk builder, only trim ids get a ResetTrimValue press
                            // row.
                            if ((InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevel) || (InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevelStereo) || (InputtypeforEncoder == (ushort)InputChannelSvIds.TrimLevelRight)) //If you need to revert to a standard layout based on Classic/ExtX at some point, this is what you're looking for
                            {
                                CurrentSet.AddandActivateAssignment(EncoderName, channelname, (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            }
                        }
                    // Recorded as CurrentSetCtl only after every step succeeded.
                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }

            return CurrentSet;
        }


        /// <summary>
        /// Finds which type of input the mice gain should be assigned to
        /// </summary>
        /// <param name="index">strip number</param>
        /// <param name="striplocation">striploaction</param>
        /// <param name="Iscustom">is this a custom strip</param>
        /// <returns>the type of input to subscribe to</returns>
        public ushort FindInputMicGainType(ushort index, int striplocation = 0, bool Iscustom = false)
        {
            // PadGain is the starting answer. It stays the result for stereo cases that end there
            // and for any mono socket value not named in the switch below.
            ushort encoderassignmentinput = (ushort)InputChannelSvIds.PadGain; //  Mono Mic
            var om_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
            StateVars sv;
            var isstereo = false;
            // NEWindex is the encoder slot this strip occupies: its distance from
            // LeftChannelIndex, moved right by ScreenOffsett when the custom screen is on the
            // left. Custom strips replace it below.
            int NEWindex = index - LeftChannelIndex;
            if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                NEWindex = (index - LeftChannelIndex) + ((MainSurfaceDm)Parent).ScreenOffsett;

            // IpCtlObjArray is read with index even for a custom strip, so index must be in range
            // for both; the custom path then replaces ipctl with the object named Custom Input
            // plus striplocation.
            InputChannelCtrlObj ipctl = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).IpCtlObjArray[(int)index];
            if (Iscustom)
            {
                // Custom strip slots: on a left custom screen the strip location is the slot
                // itself; otherwise custom strips follow the visible normal strips. For example
                // with 16 slots, ScreenOffsett 4 and the custom screen on the right, custom strip
                // 2 uses slot 2 + 12 = 14.
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    NEWindex = striplocation;
                else
                    NEWindex = striplocation + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                BaseObject of;
                string key = "Custom Input" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out of);
                // The looked-up object is cast and then read without a null check, so the custom
                // name must exist in ObjectNameMap.
                ipctl = (InputChannelCtrlObj)of;
            }
            // GainModeLeft and GainModeRight hold socket types and are compared as bytes against
            // RackInputSocketTypes values.
            var isusingleft = ipctl.GainModeLeft;
            var isusingRight = ipctl.GainModeRight;
            // The control object's FromEncoder flag is cleared every time the type is worked out.
            ipctl.FromEncoder = false;
            isstereo = ipctl.InputChannelStereoMode;
            var go = true;
            // MaxRoll starts at 3 and only two stereo cases lower it to 2. go decides the encoder
            // scale at the end: true gives log from 0 to 63, false gives linear from -20 to 20.
            EncoderArrayCtl[NEWindex].MaxRoll = 3;
            // Stereo decision, with Male and Female treated as one class and None as absent. Both
            // Male/Female gives GainLevelRight. Left Male/Female with another right gives PadGain
            // and MaxRoll 2. Left other with right Male/Female gives TrimLevel, MaxRoll 2 and
            // linear. Both other gives TrimLevelStereo on the log scale. Only left gives PadGain,
            // or linear TrimLevel. Only right gives PadGainRight, or linear TrimLevelRight.
            // Neither gives Dummy.
            if (isstereo)
            {
                if (isusingleft != (byte)BaseObject.RackInputSocketTypes.None)
                {
                    if (isusingRight != (byte)BaseObject.RackInputSocketTypes.None)
                    {
                        if (isusingleft == (byte)BaseObject.RackInputSocketTypes.Male || isusingleft == (byte)BaseObject.RackInputSocketTypes.Female)
                        {
                            if (isusingRight != (byte)BaseObject.RackInputSocketTypes.Male && isusingRight != (byte)BaseObject.RackInputSocketTypes.Female)
                            {
                                encoderassignmentinput = (ushort)InputChannelSvIds.PadGain;
                                EncoderArrayCtl[NEWindex].MaxRoll = 2;
                            }
                            else
                            {
                                encoderassignmentinput = (ushort)InputChannelSvIds.GainLevelRight;
                            }
                        }
                        else
                        {
                            // Worked case: left socket XLR and right socket Male. The left is
                            // neither None nor Male/Female and the right is Male, so the result is
                            // TrimLevel with MaxRoll 2 and go false, giving a linear encoder from
                            // -20 to 20.
                            if (isusingRight != (byte)BaseObject.RackInputSocketTypes.Male && isusingRight != (byte)BaseObject.RackInputSocketTypes.Female)
                            {
                                encoderassignmentinput = (ushort)InputChannelSvIds.TrimLevelStereo;
                            }
                            else
                            {
                                encoderassignmentinput = (ushort)InputChannelSvIds.TrimLevel;
                                EncoderArrayCtl[NEWindex].MaxRoll = 2;
                                go = false;
                            }
                        }

                    }
                    else
                    {
                        if (isusingleft == (byte)BaseObject.RackInputSocketTypes.Male || isusingleft == (byte)BaseObject.RackInputSocketTypes.Female)
                        {
                            encoderassignmentinput = (ushort)InputChannelSvIds.PadGain;
                        }
                        else
                        {
                            encoderassignmentinput = (ushort)InputChannelSvIds.TrimLevel;
                            go = false;
                        }
                    }
                }
                else
                {
                    // Left socket None: the right socket alone decides, and with both None the
                    // encoder follows Dummy but keeps the log scale.
                    if (isusingRight == (byte)BaseObject.RackInputSocketTypes.Male || isusingRight == (byte)BaseObject.RackInputSocketTypes.Female)
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.PadGainRight;
                    }
                    else if (isusingRight == (byte)BaseObject.RackInputSocketTypes.None)
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.Dummy;
                    }
                    else
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.TrimLevelRight;
                        go = false;
                    }
                }
            }
            else
            {
                // Mono channels look only at the left socket. None gives Dummy on the log scale,
                // Male or Female gives PadGain, and each other listed type gives TrimLevel on the
                // linear scale. A value outside the enum falls to default and keeps PadGain on the
                // log scale.
                switch  ((BaseObject.RackInputSocketTypes)isusingleft)
                {
                    case BaseObject.RackInputSocketTypes.None:
                        encoderassignmentinput = (ushort)InputChannelSvIds.Dummy;
                        break;
                    case BaseObject.RackInputSocketTypes.Male:
                    case BaseObject.RackInputSocketTypes.Female:
                        encoderassignmentinput = (ushort)InputChannelSvIds.PadGain;
                        break;
                    case BaseObject.RackInputSocketTypes.Unkwnown:
                    case BaseObject.RackInputSocketTypes.HAN:
                    case BaseObject.RackInputSocketTypes.Combi:
                    case BaseObject.RackInputSocketTypes.XLR:
                    case BaseObject.RackInputSocketTypes.Jack:
                    case BaseObject.RackInputSocketTypes.HanIn:
                    case BaseObject.RackInputSocketTypes.Special:
                    case BaseObject.RackInputSocketTypes.Last:
                        encoderassignmentinput = (ushort)InputChannelSvIds.TrimLevel;
                        go = false;
                        break;
                    default:
                        break;
                }
            }
            // The scale is applied to EncoderArrayCtl, not to an array passed in, so it lands on
            // whichever array the last bulk call recorded.
            if (go)
            {
                EncoderArrayCtl[NEWindex].EncoderMode = EncoderSwObj.EncoderModes.Log;
                EncoderArrayCtl[NEWindex].SetMinMaxValues(0, 63);
            }
            else
            {
                EncoderArrayCtl[NEWindex].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                EncoderArrayCtl[NEWindex].SetMinMaxValues(-20, 20);
            }
            // For stereo channels only, the encoder's RollSwitch state is set to 0 and
            // NotifySubscriber is called so subscribers see the reset; mono channels keep their
            // roll state.
            if (isstereo) //reset the mic gain on mono channels to full pad gain (3/8/18)
            {
                ((SwitchObj)EncoderArrayCtl[NEWindex]).SvMap.TryGetValue((ushort)EncoderSvIds.RollSwitch, out sv);
                ((StateVarsSwitch)sv).Data = (byte)0x00;
                sv.NotifySubscriber();
            }
            // The caller uses the returned id as the SV of the encoder's value row, and checks it
            // against the three trim ids to decide whether a ResetTrimValue press row is added.
            return encoderassignmentinput;
        }

        /// <summary>
        /// Updates the assignment set for the mic gain controls
        /// </summary>
        /// <param name="Index">index</param>
        /// <param name="Iscustom">is this a custom strip</param>
        /// <param name="customstripno">custom strip number</param>
        public void UpdateAssignmentSingleMicGain(int Index, bool Iscustom, int customstripno)
        {

            try
            {
                // Returns at once, before taking the mutex, when the layer controller's current
                // strip index is at or beyond MaxInputChannels and the strip is not custom, so
                // output layers get no mic gain rebind from here.
                if ((((MainSurfaceDm)MyDeviceManager).LayerController.CurrentStripIndex >= BaseObject.MaxInputChannels) && !Iscustom) return;
                // The five second wait and printed TimeoutException work as in the bulk mic gain
                // builder.
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // Strips left of the visible bank are ignored; this return inside the try
                    // still releases the mutex through finally.
                    if (Index < LeftChannelIndex && !Iscustom) return;
                    // Mic gain uses the upper encoder names normally and the lower ones when the
                    // swap view is shown, the reverse of the pan update method.
                    string[] enames = BaseObject.UpperEncoderNames;
                    // While swapped, IsAnyWindowOpen with 0 blocks the update; otherwise
                    // IsAnyWindowOpen with 3 does. Either way the encoder keeps its current
                    // binding.
                    if (((MainSurfaceDm)MyDeviceManager).SwapIsShown == true)
                    {
                        enames = BaseObject.LowerEncoderNames;
                        if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(0, false)) return;
                    }
                    else
                    {
                        if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(3, false)) return;
                    }
                    // offset here is ScreenOffsett, not the Offset property of this class.
                    int offset = ((MainSurfaceDm)Parent).ScreenOffsett;
                    // Slot arithmetic matches FindInputMicGainType. For example with
                    // LeftChannelIndex 8, Index 10 and a left custom screen with offset 4, the
                    // encoder is enames[6].
                    int ofs = Index - LeftChannelIndex;
                    if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true) ofs = (Index - LeftChannelIndex) + offset;
                    if (Iscustom)
                    {
                        if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            ofs = customstripno;
                        else
                            ofs = customstripno + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                    }
                    InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                    int status = 1;
                    // All rows on that encoder name are removed first, whatever they were bound
                    // to, so the encoder ends up with only the rows added below.
                    while (status == 1) { status = CurrentSetCtl.RemoveandDeactivateAssignment(enames[ofs]); } //remove one or fail
                    // Runs after the removal and also sets the mode, range and MaxRoll of
                    // EncoderArrayCtl at the same slot.
                    var encoderassignmentinput = FindInputMicGainType((ushort)Index, customstripno,Iscustom);
                    // Edits CurrentSetCtl, the set of the last recording builder, rather than a
                    // set passed in.
                    CurrentSetCtl.AddandActivateAssignment(enames[ofs],	                                     //name of encoderobject     // Impliment context sensative pan/trim knobs (post 2014)
                    BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel((ushort)Index)],   //object name
                        encoderassignmentinput,                                                     //state var id  
                        (ushort)9, (ushort)8,                                                       //4 digit encoder
                         Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    // Trim ids also get the ResetTrimValue press row, as in the builders.
                    if ((encoderassignmentinput == (ushort)InputChannelSvIds.TrimLevel) || (encoderassignmentinput == (ushort)InputChannelSvIds.TrimLevelStereo) || (encoderassignmentinput == (ushort)InputChannelSvIds.TrimLevelRight))
                    {
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs], BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel((ushort)Index)], (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                }
                finally
                {
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Updates the assignment mic gain switch
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="SvtoSubscribe"></param>
        /// <param name="MicGain"></param>
        /// <param name="Iscustom"></param>
        /// <param name="customstripno"></param>
        public void UpdateAssignmentSetMicGainSwitch(int Index, ushort SvtoSubscribe, bool MicGain, bool Iscustom, int customstripno)
        {
            try
            {
                // Rebinds one mic gain encoder to an SV the caller already chose instead of
                // working it out with FindInputMicGainType. Unlike UpdateAssignmentSingleMicGain
                // it checks neither the layer nor open windows.
                if (!MicGainEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("MicGainEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // Strips left of the bank are ignored, and the return still releases the mutex
                    // through finally.
                    if (Index < LeftChannelIndex && !Iscustom) return;
                    string[] enames = BaseObject.UpperEncoderNames;
                    // Same encoder name choice as UpdateAssignmentSingleMicGain: upper names
                    // normally, lower names when the swap view is shown.
                    if (((MainSurfaceDm)MyDeviceManager).SwapIsShown == true) enames = BaseObject.LowerEncoderNames;
                    int offset = ((MainSurfaceDm)Parent).ScreenOffsett;
                    // Slot arithmetic, including the custom strip cases, is the same as in
                    // UpdateAssignmentSingleMicGain.
                    int ofs = Index - LeftChannelIndex;
                    if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true) ofs = (Index - LeftChannelIndex) + offset;
                    if (Iscustom)
                    {
                        if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            ofs = customstripno;
                        else
                            ofs = customstripno + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                    }
                    InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                    int status = 1;
                    // Every row on the encoder name is removed before the new rows are added.
                    while (status == 1) { status = CurrentSetCtl.RemoveandDeactivateAssignment(enames[ofs]); } //remove one or fail
                    // SvtoSubscribe is used as given, so a Dummy id still gets a row.
                    CurrentSetCtl.AddandActivateAssignment(enames[ofs],	                                     //name of encoderobject     // Impliment context sensative pan/trim knobs (post 2014)
                    BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel((ushort)Index)],   //object name
                        SvtoSubscribe,                                                     //state var id
                        (ushort)9, (ushort)8,                                                       //4 digit encoder
                         Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    // The ResetTrimValue press row is added for the three trim ids only.
                    if ((SvtoSubscribe == (ushort)InputChannelSvIds.TrimLevel) || (SvtoSubscribe == (ushort)InputChannelSvIds.TrimLevelStereo) || (SvtoSubscribe == (ushort)InputChannelSvIds.TrimLevelRight))
                    {
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs],     //name of encoderobject
                        BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel((ushort)Index)],//object name
                            (ushort)InputChannelSvIds.ResetTrimValue,                                                     //state var id
                            (ushort)4, (ushort)4,                                                       //4 digit encoder
                         Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                    // MicGain chooses the scale directly, log from 0 to 63 when true and linear
                    // from -20 to 20 otherwise; MaxRoll is left as it was.
                    if (MicGain)
                    {
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Log;
                        EncoderArrayCtl[ofs].SetMinMaxValues(0, 63);
                    }
                    else
                    {
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                        EncoderArrayCtl[ofs].SetMinMaxValues(-20, 20);
                    }
                }
                finally
                {
                    MicGainEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        // micGain Code

        /// <summary>
        /// Adds the mic gain control
        /// </summary>
        /// <param name="LeftIndexChannel">left index channel</param>
        /// <param name="IsOutput">is this an output</param>
        /// <param name="EncoderArray">encoder array</param>
        public void AddMicGainControl(ushort LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray)
        {
            // Any mic or pan roll switch subscriptions on encoders of this array are undone first,
            // so old subscriptions on these encoders are dropped before new ones are made.
            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveMicGainControl(EncoderArray);
            }
            if (PanSwitcheEncoders.Count != 0)
            {
                RemovePanControl(EncoderArray);
            }

                    // Only input strips get a mic gain roll switch; for outputs nothing is
                    // subscribed after the removals.
                    if (!IsOutput)
                    {
                        BaseObject boj;
                        var number = 0;
                        // The slot is shifted by ScreenOffsett on a left custom screen, as in
                        // createAssignmentSetMicGain, so the subscriptions line up with the rows
                        // that builder adds.
                        for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett); i++)
                        {
                            number = i;
                            if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            {
                                number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                            }
                            // The control object is looked up by the unmapped channel
                            // LeftIndexChannel + i and cast without a null check, so each of those
                            // names must be in ObjectNameMap.
                            MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.InputChannelCltrNames[LeftIndexChannel + i], out boj);
                            ((InputChannelCtrlObj)boj).FromEncoder = false;
                            EncoderSwObj encswobj = EncoderArray[number];
                            MicSwitcheEncoders.Add(encswobj);
                            StateVars sv;
                            // The encoder's switch mode is set to 0x04 (EncoderRoll), MaxRoll to
                            // 3, and then the encoder is subscribed on the Encoders surface handle
                            // to the control object's FaderLevel. RemoveMicGainControl undoes exactly
                            // this subscription, and that pairing is how the list is kept
                            // consistent.
                            encswobj.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                            ((StateVarsSwitch)sv).Data = (byte)0x04;
                            encswobj.MaxRoll = 3;     //3 when no mic gain or trim is available
                            encswobj.SurfaceSubscription(encswobj.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevel, boj.Handle, Parent.DeviceServerID);
                        }
                    }
        }

        /// <summary>
        /// Adds the mic gain control
        /// </summary>
        /// <param name="ChannelNumber">channel number</param>
        /// <param name="IsOutput">is this an output channel</param>
        /// <param name="Encoder">encoder</param>
        /// <param name="IsCustom">is this a custom strip</param>
        /// <param name="customstrip">custom strip number</param>
        public void AddSingleMicGainControl(ushort ChannelNumber, bool IsOutput, EncoderSwObj Encoder, bool IsCustom, int customstrip)
        {
            // Single-encoder form of AddMicGainControl: old mic and pan subscriptions on this
            // encoder are dropped, then for input strips it is registered and subscribed to the
            // control object's FaderLevel.
            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveSingleMicGainControl(Encoder);
            }
            if (PanSwitcheEncoders.Count != 0)
            {
                RemoveSinglePanControl(Encoder);
            }

            if (!IsOutput)
            {
                BaseObject boj;
                string key = BaseObject.InputChannelCltrNames[(int)ChannelNumber];
                // A custom strip binds to the object named Custom Input plus the strip number
                // instead of the channel's control object.
                if (IsCustom) key = "Custom Input" + customstrip.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out boj);
                ((InputChannelCtrlObj)boj).FromEncoder = false;
                MicSwitcheEncoders.Add(Encoder);
                StateVars sv;
                Encoder.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                ((StateVarsSwitch)sv).Data = (byte)0x04;
                // Same switch mode and MaxRoll as the bulk version; FindInputMicGainType may later
                // lower MaxRoll to 2.
                Encoder.MaxRoll = 3;     //3 when no mic gain or trim is available
                Encoder.SurfaceSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevel, boj.Handle, Parent.DeviceServerID);
            }
        }


        /// <summary>
        /// Removes the mic gain control
        /// </summary>
        /// <param name="EncoderArray">encoder array</param>
        public void RemoveMicGainControl(EncoderSwObj[] EncoderArray)
        {
            // Only encoders that are both in EncoderArray and in MicSwitcheEncoders are
            // unsubscribed and dropped; entries from another array stay registered. The array, not
            // the list, is enumerated, so removing from the list inside the loop is allowed.
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    int exists = 0;
                    foreach (EncoderSwObj e in EncoderArray)
                    {
                        exists = MicSwitcheEncoders.IndexOf(e);
                        if (exists >= 0)
                        {
                            e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevel);
                            MicSwitcheEncoders.Remove(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes a single mic gain control
        /// </summary>
        /// <param name="Encoder">Encoder to remove</param>
        public void RemoveSingleMicGainControl(EncoderSwObj Encoder)
        {
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    int exists = 0;
                    
                        // One-encoder form of RemoveMicGainControl; an encoder not in the list is
                        // left alone.
                        exists = MicSwitcheEncoders.IndexOf(Encoder);
                        if (exists >= 0)
                        {
                            Encoder.SurfaceUnSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevel);
                            MicSwitcheEncoders.Remove(Encoder);
                        }
                }
            }
        }

        // micGain Code


        // gainCode

        /// <summary>
        /// creates the input gain or trim assignment set for the custom strip
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="Stripindex">strip number</param>
        /// <param name="stereo">is stereo</param>
        /// <param name="IsOutput">is an output</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <param name="WhichSide">which side</param>
        /// <returns>An Assignmentset</returns>
        public AssignmentSet createAssignmentSetInputGainTrimCtrl(AssignmentSet CurrentSet, string objectname, ushort Stripindex, bool stereo, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide)
        {
            // Binds a gain/trim control object, named objectname, to one or two channels; every
            // row here is bound to that object rather than to an encoder. A passed set is reused
            // after DeActivateSet and ClearSet.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Gain or Trim Assignment Ctrl " + WhichSide, MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            if (IsOutput)
            {
                OutputOutputMappingObj O_O_MappingObj = ((MainSurfaceDm)Parent).O_O_MappingObj;
                // Output strips: the index is made relative to the mix channels, moved back to the
                // even channel of the pair when stereo, then made absolute again, so obj is the
                // left channel and obj2 the next one. For example with Stripindex MaxMixChannels +
                // 5 and stereo, index becomes 4 and obj and obj2 are outputs MaxMixChannels + 4
                // and + 5.
                int index = Stripindex - BaseObject.MaxMixChannels;
                if (stereo)
                {
                    if (IsOdd(index))
                    {
                        index--;
                    }
                }
                index = index + BaseObject.MaxMixChannels;
                String obj = getScrollOrderOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)index));
                // obj2 is resolved for mono strips too, so index + 1 must be a valid output
                // channel even though its rows are added only when stereo.
                String obj2 = getScrollOrderOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)(index + 1)));

                // The second numbers used for obj and for obj2 do not overlap; for example
                // FaderLevel uses 12 for the left channel and 36 for the right.
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DetProc1Set, (ushort)65535, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.AimLogicEnable, (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //AIM logic Enable
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.FaderLevelTrim, (ushort)65535, (ushort)18, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.PreampGainMode, (ushort)6, (ushort)16, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //HIH Mode
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.PreampGain, (ushort)7, (ushort)17, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //HIH Gain
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.PreampGainHANLeft, (ushort)65535, (ushort)21, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.InputPhase, (ushort)11, (ushort)25, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.TrimLevel, (ushort)5, (ushort)15, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.HPFOn, (ushort)10, (ushort)24, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.ResetHPFrequency, (ushort)65535, (ushort)20, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DspLevel, (ushort)4, (ushort)14, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DynamicGateToggle, (ushort)8, (ushort)22, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.FaderLevel, (ushort)2, (ushort)12, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DynamicLimToggle, (ushort)9, (ushort)23, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DynamicSide, (ushort)65535, (ushort)19, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.DynamicCompToggle, (ushort)50, (ushort)51, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)OutputChannelSvIds.HPFFreq, (ushort)54, (ushort)55, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);

                if (stereo)
                {
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.FaderLevelTrim, (ushort)65535, (ushort)44, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.DynamicGateToggle, (ushort)32, (ushort)45, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.FaderLevel, (ushort)26, (ushort)36, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.PreampGainMode, (ushort)30, (ushort)40, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //HIH Mode
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.PreampGain, (ushort)31, (ushort)41, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //HIH Gain
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.PreampGainHANLeft, (ushort)65535, (ushort)43, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.InputPhase, (ushort)35, (ushort)48, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.TrimLevel, (ushort)29, (ushort)39, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.HPFOn, (ushort)34, (ushort)47, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.ResetHPFrequency, (ushort)65535, (ushort)42, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.DspLevel, (ushort)28, (ushort)38, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.DynamicLimToggle, (ushort)33, (ushort)46, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.DynamicSide, (ushort)65535, (ushort)49, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.DynamicCompToggle, (ushort)52, (ushort)53, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)OutputChannelSvIds.HPFFreq, (ushort)56, (ushort)57, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
            }
            else //inputchannels
            {
                // Input strips use the system names for Stripindex and Stripindex + 1 directly,
                // with no input mapping and no even/odd adjustment, so the caller passes the left
                // channel of a stereo pair. Stripindex + 1 is read even for mono strips.
                String obj = BaseObject.SystemInputChannelNames[(int)Stripindex];
                String obj2 = BaseObject.SystemInputChannelNames[(int)Stripindex + 1];
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DetProc1Set, (ushort)0, (ushort)0, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.FaderLevelTrim, (ushort)107, (ushort)107, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.AimLogicEnable, (ushort)1, (ushort)1, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //AIM logic Enable
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.PhaseReverse, (ushort)65535, (ushort)72, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         // Phase reverse
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFSwitch, (ushort)65535, (ushort)71, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFFrequency, (ushort)65535, (ushort)104, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicGateToggle, (ushort)14, (ushort)67, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //Gate on
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicCompToggle, (ushort)65535, (ushort)65, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             //conp on
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicLimToggle, (ushort)4, (ushort)49, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);             //limit on
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.PreampGainMode, (ushort)17, (ushort)50, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //HIH Mode
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.PreampGain, (ushort)5, (ushort)51, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //HIH Gain
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.PreampGainHANLeft, (ushort)9, (ushort)55, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //HIH Gain 
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.PadGain, (ushort)6, (ushort)52, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.TrimLevel, (ushort)7, (ushort)53, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.InputPhase, (ushort)10, (ushort)56, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicSide, (ushort)11, (ushort)57, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DetKeyInSet, (ushort)8, (ushort)54, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                // DetKeyInSet2 is the only SV given the same numbers, 2 and 3, for both channels
                // of a stereo pair.
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DetKeyInSet2, (ushort)2, (ushort)3, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFFreq, (ushort)32, (ushort)59, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFOnLP, (ushort)45, (ushort)46, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFQOnLP, (ushort)65535, (ushort)63, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicGateOnLP, (ushort)16, (ushort)69, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicCompOnLP, (ushort)18, (ushort)70, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.LPFQOnLP, (ushort)65535, (ushort)66, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.EQLPOnLP, (ushort)74, (ushort)75, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HFGainOnLP, (ushort)78, (ushort)79, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.EQBand, (ushort)73, (ushort)73, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.HPFOn, (ushort)33, (ushort)60, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.LPGainValue, (ushort)34, (ushort)61, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicLimOnLP, (ushort)35, (ushort)62, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DynamicSideOnLP, (ushort)65535, (ushort)64, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DetProc2Set, (ushort)15, (ushort)68, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, obj, (ushort)InputChannelSvIds.DetProc3Set, (ushort)19, (ushort)20, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);

                if (stereo)
                {
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.FaderLevelTrim, (ushort)108, (ushort)108, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.PhaseReverse, (ushort)65535, (ushort)105, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicGateToggle, (ushort)40, (ushort)100, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicCompToggle, (ushort)65535, (ushort)98, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicLimToggle, (ushort)23, (ushort)82, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.PreampGainMode, (ushort)43, (ushort)83, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);          //HIH Mode
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.PreampGain, (ushort)24, (ushort)84, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //HIH Gain
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.PreampGainHANLeft, (ushort)28, (ushort)88, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);              //HIH Gain 2
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.PadGain, (ushort)25, (ushort)85, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.TrimLevel, (ushort)26, (ushort)86, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.InputPhase, (ushort)29, (ushort)89, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicSide, (ushort)30, (ushort)90, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DetKeyInSet, (ushort)27, (ushort)87, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DetKeyInSet2, (ushort)2, (ushort)3, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.HPFFreq, (ushort)36, (ushort)92, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.HPFOnLP, (ushort)47, (ushort)48, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.HPFQOnLP, (ushort)65535, (ushort)96, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicGateOnLP, (ushort)42, (ushort)102, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.EQBand, (ushort)106, (ushort)106, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicCompOnLP, (ushort)44, (ushort)103, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.LPFQOnLP, (ushort)65535, (ushort)99, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.EQLPOnLP, (ushort)76, (ushort)77, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.HFGainOnLP, (ushort)80, (ushort)81, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.HPFOn, (ushort)37, (ushort)93, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.LPGainValue, (ushort)38, (ushort)94, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicLimOnLP, (ushort)39, (ushort)95, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DynamicSideOnLP, (ushort)65535, (ushort)97, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DetProc2Set, (ushort)41, (ushort)101, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(objectname, obj2, (ushort)InputChannelSvIds.DetProc3Set, (ushort)21, (ushort)22, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
            }
            // The set is returned without being recorded as CurrentSetCtl, so later single-strip
            // updates do not act on it.
            return CurrentSet;
        }

        /// <summary>
        /// creates the input gain or trim assignment set
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="Stripindex">strip number</param>
        /// <param name="stereo">is stereo</param>
        /// <param name="IsOutput">is an output</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <param name="WhichSide">which side</param>
        /// <returns>An Assignmentset</returns>
        public AssignmentSet createAssignmentSetInputGainTrim(AssignmentSet CurrentSet, string objectname, ushort Stripindex, bool stereo, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, string WhichSide)
        {
            // Builds the encoder rows for gain and trim. A passed set is reused after
            // DeActivateSet and ClearSet, and the result is recorded as CurrentSetCtl.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Input Gain or Trim Assignment " + WhichSide, MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            if (IsOutput)
            {
                OutputOutputMappingObj O_O_MappingObj = ((MainSurfaceDm)Parent).O_O_MappingObj;
                // Same even-channel adjustment as createAssignmentSetInputGainTrimCtrl, so obj is
                // the left and obj2 the right output of a stereo pair.
                int index = Stripindex - BaseObject.MaxMixChannels;
                if (stereo)
                {
                    if (IsOdd(index))
                    {
                        index--;
                    }
                }
                index = index + BaseObject.MaxMixChannels;
                String obj = getScrollOrderOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)index));
                String obj2 = getScrollOrderOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)(index + 1)));
                // Every encoder in the array, bound below or not, is made linear from -20 to 20
                // before any row is added.
                foreach (EncoderSwObj e in EncoderArray)
                {
                    e.EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    e.SetMinMaxValues(-20, 20);
                }
                // Stereo outputs use encoders 3 to 5 for the left channel and 7 to 9 for the
                // right, each as fader level, DSP level and trim, with slot 6 unbound between
                // them. Each value encoder also gets a 4 and 4 press row to its matching
                // GainDefault, ResetDspLevel or ResetTrimValue.
                if (stereo)
                {
                    CurrentSet.AddAssignment(EncoderNames[3], obj, (ushort)OutputChannelSvIds.FaderLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                   //Gain Fader	
                    CurrentSet.AddAssignment(EncoderNames[4], obj, (ushort)OutputChannelSvIds.DspLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                        //inline Gain
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)OutputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                 //Trim Fader
                    CurrentSet.AddAssignment(EncoderNames[7], obj2, (ushort)OutputChannelSvIds.FaderLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                        //Gain Fader
                    CurrentSet.AddAssignment(EncoderNames[8], obj2, (ushort)OutputChannelSvIds.DspLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                       //inline Gain
                    CurrentSet.AddAssignment(EncoderNames[9], obj2, (ushort)OutputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);         //Trim Fader

                    CurrentSet.AddAssignment(EncoderNames[3], obj, (ushort)OutputChannelSvIds.GainDefault, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[4], obj, (ushort)OutputChannelSvIds.ResetDspLevel, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)OutputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[7], obj2, (ushort)OutputChannelSvIds.GainDefault, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[8], obj2, (ushort)OutputChannelSvIds.ResetDspLevel, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[9], obj2, (ushort)OutputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
                else
                {
                    // Mono outputs put the same three controls and press rows on encoders 5 to 7.
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)OutputChannelSvIds.FaderLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                       //Gain Fader
                    CurrentSet.AddAssignment(EncoderNames[6], obj, (ushort)OutputChannelSvIds.DspLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                       //inline Gain
                    CurrentSet.AddAssignment(EncoderNames[7], obj, (ushort)OutputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                  //Trim Fader
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)OutputChannelSvIds.GainDefault, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[6], obj, (ushort)OutputChannelSvIds.ResetDspLevel, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[7], obj, (ushort)OutputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
            }
            else //inputchannels
            {
                String obj = BaseObject.SystemInputChannelNames[(int)Stripindex];
                String obj2 = BaseObject.SystemInputChannelNames[(int)Stripindex + 1];
                // Stereo inputs use encoders 1 to 5 for obj and 6 to 10 for obj2, each in the
                // order pad gain, trim, input phase, HPF frequency, HPF on. Pad gain is Log and
                // phase is WrapIncrement and neither gets a range here, so both keep their last
                // range; the other three are linear from -20 to 20.
                if (stereo)
                {
                    EncoderArray[1].EncoderMode = EncoderSwObj.EncoderModes.Log;
                    CurrentSet.AddAssignment(EncoderNames[1], obj, (ushort)InputChannelSvIds.PadGain, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);

                    EncoderArray[2].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[2].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[2], obj, (ushort)InputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                 //Trim Fader
                    EncoderArray[3].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                    CurrentSet.AddAssignment(EncoderNames[3], obj, (ushort)InputChannelSvIds.InputPhase, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                     // Phase reverse
                    EncoderArray[4].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[4].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[4], obj, (ushort)InputChannelSvIds.HPFFreq, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                 //HPF Freq
                    EncoderArray[5].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[5].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)InputChannelSvIds.HPFOn, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);							    //HPF On
                    EncoderArray[6].EncoderMode = EncoderSwObj.EncoderModes.Log;
                    CurrentSet.AddAssignment(EncoderNames[6], obj2, (ushort)InputChannelSvIds.PadGain, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    EncoderArray[7].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[7].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[7], obj2, (ushort)InputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                 //Trim Fader
                    EncoderArray[8].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                    CurrentSet.AddAssignment(EncoderNames[8], obj2, (ushort)InputChannelSvIds.InputPhase, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                     // Phase reverse
                    EncoderArray[9].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[9].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[9], obj2, (ushort)InputChannelSvIds.HPFFreq, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                 //HPF Freq
                    EncoderArray[10].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[10].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[10], obj2, (ushort)InputChannelSvIds.HPFOn, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);							    //HPF On
                    // Press rows: trim, HPF frequency and HPF on get their reset SVs on 4 and 4;
                    // pad gain and phase get none.
                    CurrentSet.AddAssignment(EncoderNames[2], obj, (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //trim reset
                    CurrentSet.AddAssignment(EncoderNames[4], obj, (ushort)InputChannelSvIds.ResetHPFrequency, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF Freq reset
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)InputChannelSvIds.ResetHPFOnValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF On reset
                    CurrentSet.AddAssignment(EncoderNames[7], obj2, (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //trim reset
                    CurrentSet.AddAssignment(EncoderNames[9], obj2, (ushort)InputChannelSvIds.ResetHPFrequency, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF Freq reset
                    CurrentSet.AddAssignment(EncoderNames[10], obj2, (ushort)InputChannelSvIds.ResetHPFOnValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF On reset
                }
                else
                {
                    // Mono inputs put the same five controls and press rows on encoders 4 to 8.
                    EncoderArray[4].EncoderMode = EncoderSwObj.EncoderModes.Log;
                    CurrentSet.AddAssignment(EncoderNames[4], obj, (ushort)InputChannelSvIds.PadGain, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                       //Gain
                    EncoderArray[5].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[5].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)InputChannelSvIds.TrimLevel, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                  //Trim Fader
                    EncoderArray[6].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                    CurrentSet.AddAssignment(EncoderNames[6], obj, (ushort)InputChannelSvIds.InputPhase, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               // Phase reverse
                    EncoderArray[7].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[7].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[7], obj, (ushort)InputChannelSvIds.HPFFreq, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);            //HPF Freq
                    EncoderArray[8].EncoderMode = EncoderSwObj.EncoderModes.Linear;
                    EncoderArray[8].SetMinMaxValues(-20, 20);
                    CurrentSet.AddAssignment(EncoderNames[8], obj, (ushort)InputChannelSvIds.HPFOn, (ushort)(9), (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                    //HPF On
                    CurrentSet.AddAssignment(EncoderNames[5], obj, (ushort)InputChannelSvIds.ResetTrimValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //trim reset
                    CurrentSet.AddAssignment(EncoderNames[7], obj, (ushort)InputChannelSvIds.ResetHPFrequency, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF Freq reset
                    CurrentSet.AddAssignment(EncoderNames[8], obj, (ushort)InputChannelSvIds.ResetHPFOnValue, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //HPF On reset
                }
            }
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        // gainCode

        // dynamicsCode
        /// <summary>
        /// creates the dynamics control assignment set
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="AudioChannelName">audio channel name</param>
        /// <param name="Isoutput">is an output</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <returns>An Assignmentset</returns>
        public AssignmentSet createAssignmentSetDynamics(AssignmentSet CurrentSet, string objectname, string AudioChannelName, bool Isoutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            // A passed set is reused after DeActivateSet and ClearSet. The encoder layout comes
            // from tables on MainSurfaceDm, DynamicsOutput for outputs and Dynamics for inputs,
            // rather than from this class.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Dynamics Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            if (Isoutput)
            {
                // The first row uses the short AddAssignment form without control code or event
                // mode, unlike the rows after it. In the output rows each second number is 16
                // above the first, as in 1 and 17 for DynamicOutMode.
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DetProc1Set, (ushort)(0), (ushort)0);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutMode, (ushort)(1), (ushort)(17), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutAttack, (ushort)(2), (ushort)(18), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutRelease, (ushort)(3), (ushort)(19), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutCompHold, (ushort)(4), (ushort)(20), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutGateHold, (ushort)(5), (ushort)(21), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutLimitHold, (ushort)(6), (ushort)(22), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutCompThreshold, (ushort)(7), (ushort)(23), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutLimitThreshold, (ushort)(8), (ushort)(24), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutCompRatio, (ushort)(9), (ushort)(25), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutLimitRatio, (ushort)(10), (ushort)(26), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutGainRelease, (ushort)(11), (ushort)(27), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutGateDepth, (ushort)(13), (ushort)(29), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutGateThreshold, (ushort)(14), (ushort)(30), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutGateRatio, (ushort)(15), (ushort)(31), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DynamicOutDelay, (ushort)16, (ushort)32, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);

                // Every slot is filled from index i of the output tables: mode, value SV, an
                // optional range and a reset SV on a 4 and 4 row. A DynamicMinMax minimum of -255
                // means no range is set and the encoder keeps its last one. The tables must hold
                // at least NumberOfMultiChannelSlots entries.
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++) //Changed the encoder array and encodernames to specific index
                {
                    EncoderArray[i].EncoderMode = ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicEncoderModes[i];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicsEncoder[i], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    if (((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicMinMax[i, 0] != -255)
                    {
                        EncoderArray[i].SetMinMaxValues(((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicMinMax[i, 0], ((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicMinMax[i, 1]);
                    }
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)((MainSurfaceDm)MyDeviceManager).DynamicsOutput.DynamicsEncoder_Reset[i], (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
            }
            else
            {
                // The input rows keep no fixed step between their two numbers; for example BussPan
                // uses 13 and 35 while GateAttack uses 12 and 36, so each row must be kept as
                // written.
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.DetProc1Set, (ushort)(0), (ushort)0);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.InputMode, (ushort)(1), (ushort)(24), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.InputAttack, (ushort)(2), (ushort)(25), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.InputRelease, (ushort)(3), (ushort)(26), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CompHold, (ushort)(4), (ushort)(27), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GateHold, (ushort)(5), (ushort)(28), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.LimitHold, (ushort)(6), (ushort)(29), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CompThreshold, (ushort)(7), (ushort)(30), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.LimitThreshold, (ushort)(8), (ushort)(31), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.CompRatio, (ushort)(9), (ushort)(32), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.LimitRatio, (ushort)(10), (ushort)(33), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GainRelease, (ushort)(11), (ushort)(34), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.BussPan, (ushort)(13), (ushort)(35), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GateAttack, (ushort)(12), (ushort)(36), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GateDepth, (ushort)(14), (ushort)(37), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GateThreshold, (ushort)(15), (ushort)(38), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.GateRatio, (ushort)(16), (ushort)(39), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.InDelay, (ushort)(17), (ushort)(40), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.AmbienceSend, (ushort)(18), (ushort)(41), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.DelaySend, (ushort)(20), (ushort)(43), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.Reverb1Send, (ushort)(21), (ushort)(44), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.Reverb2Send, (ushort)(22), (ushort)(45), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                CurrentSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.ChorusSend, (ushort)(23), (ushort)(46), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                // Same per-slot fill as the output branch from the Dynamics tables; the input
                // reset table is DynamicsEncoderReset, while the output one is
                // DynamicsEncoder_Reset.
                for (int i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++) //Changed the encoder array and encodernames to specific index //assume equal size
                {
                    EncoderArray[i].EncoderMode = ((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicEncoderModes[i];
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicsEncoder[i], (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    if (((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicMinMax[i, 0] != -255)
                    {
                        EncoderArray[i].SetMinMaxValues(((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicMinMax[i, 0], ((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicMinMax[i, 1]);
                    }
                    CurrentSet.AddAssignment(EncoderNames[i], AudioChannelName, (ushort)((MainSurfaceDm)MyDeviceManager).Dynamics.DynamicsEncoderReset[i], (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                }
            }
            // Recorded as CurrentSetCtl, so later single-strip updates act on the dynamics set.
            CurrentSetCtl = CurrentSet;
            return CurrentSet;
        }

        // dynamicsCode

        // panctrlCode

        /// <summary>
        /// creates the assignmentset for the pan control
        /// </summary>
        /// <param name="PanSet">current assignmentset</param>
        /// <param name="objectname">object name</param>
        /// <param name="AudioChannelName">audio channel name</param>
        /// <param name="isoutput">is an output</param>
        /// <returns>an assignmentset</returns>
        public AssignmentSet createAssignmentSetPanCtrl(AssignmentSet PanSet, string objectname, string AudioChannelName, bool isoutput)
        {
            // Binds only the pan control object, named objectname, to the channel. No encoder rows
            // are added, encoder modes are not touched, and the set is not recorded as
            // CurrentSetCtl.
            if (PanSet == null)
            {
                PanSet = new AssignmentSet("Pan Ctrl Assignment", MyDeviceManager);
            }
            else
            {
                PanSet.DeActivateSet();
                PanSet.ClearSet();
            }
            if (isoutput)
            {
                // Outputs get four rows after the DetProc1Set reset row: pan, width, delay centre
                // time and delay on. Inputs below get pan, width and DlyRealtimeSet.
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DetProc1Set, (ushort)(0), (ushort)0);  //Resets the encoder1 to the center position
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.JoyPan, (ushort)(6), (ushort)(12), Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);               //Pan    				
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.WidthControl, (ushort)(3), (ushort)9, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);            //Width
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DelayCentreTime, (ushort)(4), (ushort)10, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);       //Delay Time
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)OutputChannelSvIds.DelayOn, (ushort)(5), (ushort)11, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);                    //Delay on                        
            }
            else
            {
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.DetProc1Set, (ushort)(0), (ushort)0);  //Resets the encoder1 to the center position
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.JoyPan, (ushort)1, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);      //Pan    				
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.WidthControl, (ushort)2, (ushort)5, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);    //Width
                PanSet.AddAssignment(objectname, AudioChannelName, (ushort)InputChannelSvIds.DlyRealtimeSet, (ushort)3, (ushort)6, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);//Delay
            }
            return PanSet;

        }

        /// <summary>
        /// createsthe pan assignment
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="LeftIndexChannel">left index channel</param>
        /// <param name="IsOutput">is an output</param>
        /// <param name="EncoderArray">encoder array</param>
        /// <param name="EncoderNames">encoder names</param>
        /// <returns>An Assignmentset</returns>
        public AssignmentSet createAssignmentSetPan(AssignmentSet CurrentSet, ushort LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            try
            {
                // Takes the pan mutex for up to five seconds; on a timeout the exception is
                // printed and the argument is returned unchanged.
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // A reused set first loses the pan roll switch subscriptions on this array,
                    // then DeActivateSet and ClearSet are called.
                    if (CurrentSet == null) CurrentSet = new AssignmentSet("Pan Assignment", MyDeviceManager);
                    else
                    {
                        RemovePanControl(EncoderArray);
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }
                    // Set before AddPanControl and the Find...PanType calls, which both read them
                    // to find each strip's encoder slot.
                    LeftChannelIndex = LeftIndexChannel;
                    EncoderArrayCtl = EncoderArray;
                    // AddPanControl also drops mic gain subscriptions on these encoders, so moving
                    // an encoder row from mic gain to pan leaves only the pan subscription.
                    AddPanControl(LeftIndexChannel, IsOutput, EncoderArray);
                    var number = 0;
                    if (IsOutput)
                    {
                        OutputOutputMappingObj o_o_map = ((MainSurfaceDm)Parent).O_O_MappingObj;
                        ushort strip = 0;
                        // counter always equals i, so strip is LeftIndexChannel + i, while number
                        // may be shifted by ScreenOffsett.
                        var counter = 0;
                        for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)Parent).ScreenOffsett); i++)
                        {
                            number = i;
                            if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            {
                                number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                            }
                            strip = (ushort)(counter + LeftIndexChannel);
                            // FindOutputPanType returns the SV to follow and sets the encoder's
                            // mode and MaxRoll at the matching slot of EncoderArrayCtl. For a
                            // channel whose feed and routing source match none of its cases it
                            // returns Dummy and leaves the encoder's mode as it was.
                            CurrentSet.AddAssignment(EncoderNames[number], getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(strip)),
                             FindOutputPanType(strip), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            // ResetPan is the press row on 4 and 4 for every output pan encoder,
                            // whatever SV the value row follows.
                            CurrentSet.AddAssignment(EncoderNames[number], getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(strip)),
                             (ushort)OutputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            counter++;
                        }
                    }
                    else
                    {
                        InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                        ushort strip = 0;
                        var counter = 0;
                        for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)Parent).ScreenOffsett); i++)
                        {
                            number = i;
                            if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            {
                                number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                            }
                            strip = (ushort)(counter + LeftIndexChannel);
                            // FindInputPanType gets the unmapped strip number, while the object
                            // name comes through the input mapping.
                            CurrentSet.AddAssignment(EncoderNames[number], BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)],
                                    FindInputPanType(strip), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            // Frac is set after FindInputPanType, so it replaces any mode that
                            // method chose, including Log for a DuckingLevel stereo channel; the 0
                            // to 63 range it set stays.
                            EncoderArray[number].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                            CurrentSet.AddAssignment(EncoderNames[number], BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)],
                                    (ushort)InputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                            counter++;
                        }
                    }
                    // Recorded only on success; after an exception the previous CurrentSetCtl is
                    // kept.
                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }

            return CurrentSet;
        }

        /// <summary>
        /// creates the pan assignment set for a single strip
        /// </summary>
        /// <param name="CurrentSet">current assignmentset</param>
        /// <param name="ChannelNum">channel number</param>
        /// <param name="IsOutput">is an output</param>
        /// <param name="encodernum">encoder number</param>
        /// <param name="stripnumber">custom strip number</param>
        /// <param name="Encoder">encoder</param>
        /// <param name="EncoderName">encoder name</param>
        /// <param name="IsCustom">is this a custom strip</param>
        /// <returns></returns>
        public AssignmentSet createSinglePanAssignmentSet(AssignmentSet CurrentSet, ushort ChannelNum, bool IsOutput, int encodernum, int stripnumber, EncoderSwObj Encoder, string EncoderName, bool IsCustom)
        {
            try
            {
                // Single-strip pan rebind under the pan mutex: the old subscription and every row
                // on EncoderName are removed, the encoder is written into EncoderArrayCtl at
                // encodernum, then the roll switch and the live rows are added.
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    // A null set is created; a passed set is neither deactivated nor cleared, only
                    // this encoder's rows go.
                    if (CurrentSet == null) CurrentSet = new AssignmentSet("Pan Assignment", MyDeviceManager);
                    else
                    {
                        RemoveSinglePanControl(Encoder);
                        while (CurrentSet.RemoveandDeactivateAssignment(EncoderName) == 1)
                        {
                        }
                    }
                    // EncoderArrayCtl must already be set by a bulk call. The Find...PanType calls
                    // below read the encoder back from it at the slot they compute, which must be
                    // encodernum for the mode to land on this encoder.
                    EncoderArrayCtl[encodernum] = Encoder;
                    AddSinglePanControl(ChannelNum, IsOutput, Encoder, IsCustom, stripnumber);

                    if (IsOutput)
                    {
                        OutputOutputMappingObj o_o_map = ((MainSurfaceDm)Parent).O_O_MappingObj;
                        ushort strip = 0;
                        var counter = 0;

                        strip = ChannelNum;
                        // Custom output strips pass stripnumber and IsCustom so FindOutputPanType
                        // reads the Custom Output object; the object name itself always goes
                        // through the output mapping.
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(strip)),
                                    FindOutputPanType(strip, stripnumber, IsCustom), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        CurrentSet.AddandActivateAssignment(EncoderName, getScrollOrderOutputChannelNames(o_o_map.getMappedOutputChannel(strip)),
                                    (ushort)OutputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                    else
                    {
                        InputOutputMappingObj i_o_map = ((MainSurfaceDm)Parent).I_O_MappingObj;
                        ushort strip = ChannelNum;
                        var counter = 0;
                        var channelname = BaseObject.SystemInputChannelNames[i_o_map.getMappedInputChannel(strip)];
                        // Custom input strips use the unmapped system name, as in the single mic
                        // gain method.
                        if (IsCustom) channelname = BaseObject.SystemInputChannelNames[strip];
                        CurrentSet.AddandActivateAssignment(EncoderName, channelname,
                            FindInputPanType(strip, stripnumber, IsCustom), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        // Frac is applied after FindInputPanType here too, replacing any mode it
                        // chose.
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        CurrentSet.AddandActivateAssignment(EncoderName, channelname,
                                (ushort)InputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                    // Recorded as CurrentSetCtl only when every step succeeded.
                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }

            return CurrentSet;
        }

        /// <summary>
        /// finds the input type to and rolls
        /// </summary>
        /// <param name="index"></param>
        /// <param name="striplocation"></param>
        /// <param name="Iscustom"></param>
        /// <returns></returns>
        public ushort FindInputPanType(ushort index, int striplocation = 0, bool Iscustom = false)
        {
            // Dummy is returned, with no encoder changed, for a strip outside the visible bank, a
            // missing control object, or a channel whose feed and signal type match none of the
            // cases below.
            ushort encoderassignmentinput = (ushort)InputChannelSvIds.Dummy;
            if (Iscustom == false)
            {
                // A normal strip left of LeftChannelIndex, or further right than the number of
                // lower encoder names allows, is outside the bank.
                if (index < LeftChannelIndex) return encoderassignmentinput;
                if (index - LeftChannelIndex > BaseObject.LowerEncoderNames.Length - 1) return encoderassignmentinput;
            }
            StateVars sv, sv1;
            // IpCtlObjArray is indexed with index before the custom check, so index must be valid
            // for custom strips too.
            InputChannelCtrlObj ipctl = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).IpCtlObjArray[(int)index];
            var offSet = ((MainSurfaceDm)Parent).ScreenOffsett;
            int ofs = index - LeftChannelIndex;
            // Custom strip slots are worked out as in FindInputMicGainType; a slot at or beyond
            // NumberOfMultiChannelSlots means the custom strip is off screen and Dummy is
            // returned.
            if (Iscustom)
            {
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    ofs = striplocation;
                else
                    ofs = striplocation + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                BaseObject of;
                string key = "Custom Input" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out of);
                ipctl = (InputChannelCtrlObj)of;
                if (ofs >= BaseObject.NumberOfMultiChannelSlots) return encoderassignmentinput;
            }
            else
            {
                // On a left custom screen normal strips move right by ScreenOffsett and the bound
                // is checked again after the shift. For example with 16 lower names,
                // LeftChannelIndex 0 and offset 4, strip 12 would land on slot 16 and returns
                // Dummy.
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                {
                    ofs = (index - LeftChannelIndex) + offSet;
                    if (ofs > BaseObject.LowerEncoderNames.Length - 1) return encoderassignmentinput;
                }
            }
            // The null check catches a custom name not found in ObjectNameMap; the case is written
            // to the log with index, slot and custom flag and treated as no assignment.
            if (ipctl == null)
            {
                Logger.Write("InputCtrl null in FindInputPanType,  index is: " + index + "  encoderoffsett is: " + ofs 
                    + "  iscustom is: " + Iscustom + "  Exception for Morgan!!");
                return encoderassignmentinput;
            }
            // SignalType is read as a switch state var and Feed as a byte state var; both must
            // exist in the control object's SvMap, since the casts below are not guarded.
            ipctl.SvMap.TryGetValue(InputChannelCtlSvIds.SignalType, out sv);
            ipctl.SvMap.TryGetValue(InputChannelCtlSvIds.Feed, out sv1);
            var stereo = ipctl.InputChannelStereoMode;
            // A channel qualifies when its feed is 1 or its signal type is 8, 9, 10, 11 or 12; any
            // other channel gets Dummy.
            if ((((StateVarsByte)sv1).Data == 1) || (((StateVarsSwitch)sv).Data == 10) || (((StateVarsSwitch)sv).Data == 9) //Analog or dante steree modes
                || (((StateVarsSwitch)sv).Data == 11) || (((StateVarsSwitch)sv).Data == 8) || (((StateVarsSwitch)sv).Data == 12))
            {
                // Stereo: types 8, 9 and 10 follow CurrentWidthFaderOutput with MaxRoll 0. Types
                // 11 and 12, and feed 1 with any other type, follow DuckingLevel on a log 0 to 63
                // encoder with MaxRoll 3. Worked case: stereo, feed 0, type 11 gives DuckingLevel.
                if (stereo)
                {
                    if ((((StateVarsSwitch)sv).Data == 10) || (((StateVarsSwitch)sv).Data == 8) || (((StateVarsSwitch)sv).Data == 9))
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.CurrentWidthFaderOutput;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                    }
                    else
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.DuckingLevel;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Log;
                        EncoderArrayCtl[ofs].SetMinMaxValues(0, 63);
                        EncoderArrayCtl[ofs].MaxRoll = 3;
                    }
                }
                else
                {
                    // Mono: both branches follow WidthControl; only type 10 gets MaxRoll 2, every
                    // other qualifying mono channel gets 0. The encoder mode is not changed in the
                    // mono cases.
                    if ((((StateVarsSwitch)sv).Data == 10))
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.WidthControl;
                        EncoderArrayCtl[ofs].MaxRoll = 2;
                    }
                    else
                    {
                        encoderassignmentinput = (ushort)InputChannelSvIds.WidthControl;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                    }
                }
            }
            return encoderassignmentinput;
        }

        /// <summary>
        /// finds the output type and does rolls
        /// </summary>
        /// <param name="index"></param>
        /// <param name="striplocation"></param>
        /// <param name="Iscustom"></param>
        /// <returns></returns>
        public ushort FindOutputPanType(ushort index, int striplocation = 0, bool Iscustom = false)
        {
            // Same shape as FindInputPanType for output strips: Dummy for strips outside the bank,
            // a missing control object or a channel that does not qualify, otherwise an SV and
            // encoder settings chosen from feed and routing source.
            ushort encoderassignmentinput = (ushort)OutputChannelSvIds.Dummy;
            if (Iscustom == false)
            {
                if (index < LeftChannelIndex) return encoderassignmentinput;
                if (index - LeftChannelIndex > BaseObject.LowerEncoderNames.Length - 1) return encoderassignmentinput;
            }
            StateVars sv, sv1;
            var offSet = ((MainSurfaceDm)Parent).ScreenOffsett;
            // OpCtlObjArray is indexed with index before the custom check, so index must be in
            // range even for custom strips.
            OutputChannelCtrlObj opctl = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).OpCtlObjArray[(int)index];
            int ofs = index - LeftChannelIndex;
            if (Iscustom)
            {
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    ofs = striplocation;
                else
                    ofs = striplocation + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                BaseObject of;
                // Custom output strips read the object named Custom Output plus the strip number;
                // a slot at or beyond NumberOfMultiChannelSlots returns Dummy.
                string key = "Custom Output" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out of);
                opctl = (OutputChannelCtrlObj)of;
                if (ofs >= BaseObject.NumberOfMultiChannelSlots) return encoderassignmentinput;
            }
            else
            {
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    ofs = (index - LeftChannelIndex) + offSet;
            }

            // A missing custom object is logged and treated as no assignment.
            if (opctl == null)
            {
                Logger.Write("OutputCtl null in FindOutputPanType,  index is: " + index + "  encoderoffsett is: "
                    + ofs + "  iscustom is: " + Iscustom + "  Exception for Morgan!!");
                return encoderassignmentinput;
            }

            // Both SignalRoutingSource and Feed are cast to StateVarsSwitch here, unlike the input
            // helper's byte Feed.
            opctl.SvMap.TryGetValue(OutputChannelCtlSvIds.SignalRoutingSource, out sv);
            opctl.SvMap.TryGetValue(OutputChannelCtlSvIds.Feed, out sv1);
            var busmode = (BaseObject.BusModeSelectorOptions)((MainSurfaceDm)MyDeviceManager).GetBusMode(index);
            // A channel qualifies when its feed is 1 or its routing source is 8, 9 or 10.
            if ((((StateVarsSwitch)sv1).Data == 1) || (((StateVarsSwitch)sv).Data == 10) || (((StateVarsSwitch)sv).Data == 9) || (((StateVarsSwitch)sv).Data == 8))
            {
                // With feed 1, the strip whose index equals OutPutExtWindow.Data gets WidthControl
                // on a wrapping encoder; other strips get BalancePan on a Frac encoder, MaxRoll 2
                // for source 10 and 0 for 8 or 9. A feed 1 channel with any other source, not in
                // the ext window, stays Dummy and its encoder is untouched.
                if (((StateVarsSwitch)sv1).Data == 1)
                {
                    if (((MainSurfaceDm)MyDeviceManager).OutPutExtWindow.Data == index)
                    {
                        encoderassignmentinput = (ushort)OutputChannelSvIds.WidthControl;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                    }
                    else if (((StateVarsSwitch)sv).Data == 10)
                    {
                        encoderassignmentinput = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 2;
                    }
                    else if (((StateVarsSwitch)sv).Data == 9 || ((StateVarsSwitch)sv).Data == 8)
                    {
                        encoderassignmentinput = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                    }
                }
                else
                {
                    // Without feed 1 the source must be 8, 9 or 10, and all get BalancePan on a
                    // Frac encoder with MaxRoll 2 only for source 10. Worked case: feed 0, source
                    // 9 gives BalancePan with MaxRoll 0.
                    if (((StateVarsSwitch)sv).Data == 10)
                    {
                        encoderassignmentinput = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 2;
                    }
                    else
                    {
                        encoderassignmentinput = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                    }
                }
            }
            return encoderassignmentinput;
        }

        /// <summary>
        /// returns the output pan type subscription and the width switch use
        /// </summary>
        /// <param name="index"></param>
        /// <param name="striplocation"></param>
        /// <param name="Iscustom"></param>
        /// <param name="SubSv"></param>
        /// <param name="Width"></param>
        public void ReturnOutputPanTypes(ushort index, int striplocation, bool Iscustom, out ushort SubSv, out PanSwitchStates Width)
        {
            // Same decision as FindOutputPanType, but the SV and the pan switch state come back
            // through out parameters, with DelayControl reported for the ext window strip and
            // PanControl otherwise. Every early exit leaves Dummy and PanControl.
            SubSv = (ushort)OutputChannelSvIds.Dummy;
            Width = PanSwitchStates.PanControl;
            if (Iscustom == false)
            {
                // Normal strips outside the bank leave the defaults, as in FindOutputPanType.
                if (index < LeftChannelIndex) return;
                if (index - LeftChannelIndex > BaseObject.LowerEncoderNames.Length - 1) return;
            }
            StateVars sv, sv1;
            var offSet = ((MainSurfaceDm)Parent).ScreenOffsett;
            // Indexes at or beyond MaxOutputChannels + MaxMixChannels + NumberOfExtraSlots are
            // rejected with a console message before OpCtlObjArray is touched.
            if (index >= BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots)
            {
                Console.WriteLine("Exception for Morgan, index out of range in ReturnOutputPan.  Index for OpCtlObjArray: " + index);
                return;
            }
            OutputChannelCtrlObj opctl = ((Etype_MainSurface.MainSurfaceDm)MyDeviceManager).OpCtlObjArray[(int)index];
            // The left screen shift is applied first, and the custom calculation then replaces ofs
            // for custom strips.
            int ofs = index - LeftChannelIndex;
            if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                ofs = (index - LeftChannelIndex) + offSet;
            if (Iscustom)
            {
                if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    ofs = striplocation;
                else
                    ofs = striplocation + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                BaseObject of;
                string key = "Custom Output" + striplocation.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out of);
                opctl = (OutputChannelCtrlObj)of;
                if (ofs >= BaseObject.NumberOfMultiChannelSlots) return;
            }
            // The slot is checked against the recorded encoder array before any encoder is
            // changed; a slot out of range is printed to the console and the defaults returned.
            if (ofs >= EncoderArrayCtl.Length)
            {
                Console.WriteLine("Exception for Morgan, index out of range in ReturnOutputPan.  encoderOffsett for EncoderArrayCtl: " + ofs + " index: " 
                    + index + "  iscustom: " + Iscustom);
                return;
            }

            // A missing custom object is logged and the defaults returned.
            if (opctl == null)
            {
                Logger.Write("OutputCtl null in ReturnOutputPanTypes,  index is: " + index + "  encoderoffsett is: " 
                    + ofs + "  iscustom is: " + Iscustom + "  Exception for Morgan!!");
                return ;
            }
            opctl.SvMap.TryGetValue(OutputChannelCtlSvIds.SignalRoutingSource, out sv);
            opctl.SvMap.TryGetValue(OutputChannelCtlSvIds.Feed, out sv1);
            var busmode = (BaseObject.BusModeSelectorOptions)((MainSurfaceDm)MyDeviceManager).GetBusMode(index);
            // Qualifying rules are those of FindOutputPanType: feed 1, or routing source 8, 9 or
            // 10.
            if ((((StateVarsSwitch)sv1).Data == 1) || (((StateVarsSwitch)sv).Data == 10) || (((StateVarsSwitch)sv).Data == 9) || (((StateVarsSwitch)sv).Data == 8))
            {
                if (((StateVarsSwitch)sv1).Data == 1)
                {
                    // Each matching case sets the encoder and returns at once, so no case falls
                    // through to another. A feed 1 channel with another source, outside the ext
                    // window, returns Dummy and PanControl with the encoder untouched.
                    if (((MainSurfaceDm)MyDeviceManager).OutPutExtWindow.Data == index)
                    {
                        SubSv = (ushort)OutputChannelSvIds.WidthControl;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                        Width = PanSwitchStates.DelayControl;
                        return;
                    }
                    else if (((StateVarsSwitch)sv).Data == 10)
                    {
                        SubSv = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 2;
                        return;
                    }
                    else if (((StateVarsSwitch)sv).Data == 9 || ((StateVarsSwitch)sv).Data == 8)
                    {
                        SubSv = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                        return;
                    }
                }
                else
                {
                    if (((StateVarsSwitch)sv).Data == 10)
                    {
                        SubSv = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 2;
                        return;
                    }
                    else
                    {
                        SubSv = (ushort)OutputChannelSvIds.BalancePan;
                        EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        EncoderArrayCtl[ofs].MaxRoll = 0;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// used for X-Line / Femto / Medium to update the edited strips
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="isOutput"></param>
        /// <param name="IsCustom"></param>
        /// <param name="customstriplocation"></param>
        public void UpdatePanAssignmentfromCtrl(int Index, bool isOutput, bool IsCustom, int customstriplocation)
        {
            // Skips the update while a window is open, checked with IsAnyWindowOpen 3 when the
            // swap view is shown and 0 otherwise, passing isOutput along.
            if (((MainSurfaceDm)MyDeviceManager).SwapIsShown == true)
            {
                if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(3, isOutput)) return;
            }
            else
            {
                if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(0, isOutput)) return;
            }
            // The SV is always worked out with FindInputPanType and passed on with isOutput false,
            // so this path rebinds the encoder as an input pan; isOutput only reaches the window
            // checks. FindInputPanType runs before the pan mutex is taken and already sets the
            // encoder's mode and roll.
            ushort SvtoSubscribe = FindInputPanType((ushort)Index, customstriplocation, IsCustom);
            UpdateAssignmentSetPan(Index, SvtoSubscribe, false, PanSwitchStates.PanControl, IsCustom, customstriplocation);
        }

        /// <summary>
        /// updates the assignmentset for pans
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="SvtoSubscribe"></param>
        /// <param name="isOutput"></param>
        /// <param name="Widthcontrol"></param>
        /// <param name="IsCustom"></param>
        /// <param name="stripLoc"></param>
        public void UpdateAssignmentSetPan(int Index, ushort SvtoSubscribe, bool isOutput, PanSwitchStates Widthcontrol = PanSwitchStates.PanControl, bool IsCustom = false, int stripLoc = 0)
        {
            try
            {
                // Five second wait on the pan mutex with the same printed-timeout handling as the
                // pan builders.
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex timed out.");
                }
                try
                {
                    // Pan uses the lower encoder names normally and the upper names when swapped,
                    // the reverse of the mic gain methods. Open windows leave the assignment as it
                    // is, and the return still releases the mutex.
                    string[] enames = BaseObject.LowerEncoderNames;
                    if (((MainSurfaceDm)MyDeviceManager).SwapIsShown == true)
                    {
                        enames = BaseObject.UpperEncoderNames;
                        if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(3, isOutput)) return;
                    }
                    else
                    {
                        if (((MainSurfaceDm)MyDeviceManager).IsAnyWindowOpen(0, isOutput)) return;
                    }
                    // While bus pans are shown, the pan encoders are not rebound from here.
                    if (((MainSurfaceDm)MyDeviceManager).BusBarMultiInfo.ShowBusPans) return;
                    int offset = ((MainSurfaceDm)Parent).ScreenOffsett;
                    int ofs = 0;
                    if (IsCustom == false)
                    {
                        // Worked case: 16 names, LeftChannelIndex 0, ScreenOffsett 4, Index 5 on a
                        // left custom screen: 5 + 4 = 9 is in bounds, so the encoder slot is 9.
                        if ((Index - LeftChannelIndex + offset) > (enames.Length - 1) || (Index < LeftChannelIndex)) return;
                        ofs = Index - LeftChannelIndex;
                        if (((MainSurfaceDm)MyDeviceManager).CustomScreenSideIsLeft == true) ofs = (Index - LeftChannelIndex) + offset;
                    }
                    else
                    {
                        // Custom slots are worked out as in the Find...Type helpers, and an
                        // off-screen custom strip is ignored.
                        if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                            ofs = stripLoc;
                        else
                            ofs = stripLoc + (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett);
                        if (ofs >= BaseObject.NumberOfMultiChannelSlots) return;
                    }
                    if (isOutput)
                    {
                        // Outputs: PanControl and NoClick give Frac, WidthControl gives Width, and
                        // DelayControl gives WrapIncrement; the range is not changed.
                        switch (Widthcontrol)
                        {
                            case PanSwitchStates.PanControl:
                                EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                                break;
                            case PanSwitchStates.WidthControl:
                                EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Width;
                                break;
                            case PanSwitchStates.DelayControl:
                                EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.WrapIncrement;
                                break;
                            default:
                                EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                                break;
                        }
                        OutputOutputMappingObj O_O_MappingObj = ((MainSurfaceDm)Parent).O_O_MappingObj;
                        int status = 1;
                        // Every row on the encoder name is removed before the new value and
                        // ResetPan rows are added.
                        while (status == 1) { status = CurrentSetCtl.RemoveandDeactivateAssignment(enames[ofs]); } //remove one or success          
                        // The output object name here comes from getSystemOutputChannelNames,
                        // while createAssignmentSetPan uses getScrollOrderOutputChannelNames for
                        // the mapped channel.
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs],
                        BaseObject.getSystemOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)Index)),            //object name
                            SvtoSubscribe,                                                                // StatevarId of Switched Ctrl
                            (ushort)9, (ushort)8,                                                                    //8 digit encoder
                             Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs], BaseObject.getSystemOutputChannelNames(O_O_MappingObj.getMappedOutputChannel((ushort)Index)), (ushort)OutputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                    else
                    {
                        // Inputs: a DuckingLevel SV forces a log 0 to 63 encoder whatever
                        // Widthcontrol says. Otherwise PanControl gives Frac, WidthControl gives
                        // Width, and DelayControl or NoClick fall to Frac, since the input switch
                        // has no delay case.
                        if (SvtoSubscribe == (ushort)InputChannelSvIds.DuckingLevel)
                        {
                            EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Log;
                            EncoderArrayCtl[ofs].SetMinMaxValues(0f, 63f);
                        }
                        else
                        {
                            switch (Widthcontrol)
                            {
                                case PanSwitchStates.PanControl:
                                    EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                                    break;
                                case PanSwitchStates.WidthControl:
                                    EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Width;
                                    break;
                                default:
                                    EncoderArrayCtl[ofs].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                                    break;
                            }
                        }
                        InputOutputMappingObj I_O_MappingObj = ((MainSurfaceDm)Parent).I_O_MappingObj;
                        int status = 1;
                        // As for outputs, every row on the encoder name is removed before the
                        // SvtoSubscribe and ResetPan rows are added.
                        while (status == 1) { status = CurrentSetCtl.RemoveandDeactivateAssignment(enames[ofs]); } //remove one or failure
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs], BaseObject.SystemInputChannelNames[I_O_MappingObj.getMappedInputChannel((ushort)Index)],            //object name
                            SvtoSubscribe,                                                                // StatevarId of Switched Ctrl
                            (ushort)9, (ushort)8,                                                                    //8 digit encoder
                             Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        CurrentSetCtl.AddandActivateAssignment(enames[ofs], BaseObject.SystemInputChannelNames[I_O_MappingObj.getMappedInputChannel((ushort)Index)], (ushort)InputChannelSvIds.ResetPan, (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    }
                }
                finally
                {
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
        }

        // panctrlCode

        /// <summary>
        /// Adds the pan control
        /// </summary>
        /// <param name="LeftIndexChannel"></param>
        /// <param name="IsOutput"></param>
        /// <param name="EncoderArray"></param>
        public void AddPanControl(ushort LeftIndexChannel, bool IsOutput, EncoderSwObj[] EncoderArray)

        {
            if (PanSwitcheEncoders.Count == 0)
            {
                RemovePanControl(EncoderArray);
            }
            // Mic gain subscriptions on encoders of this array are dropped, so these encoders end
            // with only the pan roll switch.
            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveMicGainControl(EncoderArray);
            }
            var number = 0;
            BaseObject boj;
            // For outputs and inputs alike, each visible strip's control object, found by the
            // unmapped channel LeftIndexChannel + i, has FromPanEncoder cleared. The encoder at
            // the matching slot is registered, put in switch mode 0x04 with MaxRoll 0, and
            // subscribed to that object's FaderLevelTrim on the Encoders surface handle.
            if (IsOutput)
            {
                for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett); i++)
                {
                    number = i;
                    if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    {
                        number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                    }
                    // Output control names come from getOutputChannelCltrNames; the lookup result
                    // is cast without a null check, so each name must be in ObjectNameMap.
                    MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.getOutputChannelCltrNames((ushort)(LeftIndexChannel + i)), out boj);
                    ((OutputChannelCtrlObj)boj).FromPanEncoder = false;
                    EncoderSwObj encswobj = EncoderArray[number];
                    PanSwitcheEncoders.Add(encswobj);
                    StateVars sv;
                    encswobj.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                    ((StateVarsSwitch)sv).Data = (byte)0x04;
                    // MaxRoll starts at 0 here; FindInputPanType and FindOutputPanType may raise
                    // it to 2 or 3 afterwards for some signal types.
                    encswobj.MaxRoll = 0;
                    encswobj.SurfaceSubscription(encswobj.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)OutputChannelSvIds.FaderLevelTrim, boj.Handle, Parent.DeviceServerID);
                }
            }
            else
            {

                for (int i = 0; i < (BaseObject.NumberOfMultiChannelSlots - ((MainSurfaceDm)MyDeviceManager).ScreenOffsett); i++)
                {
                    number = i;
                    if (((MainSurfaceDm)Parent).CustomScreenSideIsLeft == true)
                    {
                        number = i + ((MainSurfaceDm)Parent).ScreenOffsett;
                    }
                    // Input control names come from InputChannelCltrNames, with the same
                    // null-check rule as for outputs.
                    MyDeviceManager.ObjectNameMap.TryGetValue(BaseObject.InputChannelCltrNames[LeftIndexChannel + i], out boj);
                    ((InputChannelCtrlObj)boj).FromPanEncoder = false;
                    EncoderSwObj encswobj = EncoderArray[number];
                    PanSwitcheEncoders.Add(encswobj);
                    StateVars sv;
                    encswobj.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                    ((StateVarsSwitch)sv).Data = (byte)0x04;
                    encswobj.MaxRoll = 0;
                    encswobj.SurfaceSubscription(encswobj.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevelTrim, boj.Handle, Parent.DeviceServerID);

                }
            }
        }

        /// <summary>
        /// Adds the pan control
        /// </summary>
        /// <param name="ChannelNum"></param>
        /// <param name="IsOutput"></param>
        /// <param name="Encoder"></param>
        /// <param name="IsCustom"></param>
        /// <param name="customstrip"></param>
        public void AddSinglePanControl(ushort ChannelNum, bool IsOutput, EncoderSwObj Encoder, bool IsCustom, int customstrip)
        {
            if (PanSwitcheEncoders.Count == 0)
            {
                // Single-encoder form of AddPanControl; the removals below clear old pan and mic
                // subscriptions on this encoder before it is registered again.
                RemoveSinglePanControl(Encoder);
            }
            if (MicSwitcheEncoders.Count != 0)
            {
                RemoveSingleMicGainControl(Encoder);
            }
            BaseObject boj;
            if (IsOutput)
            {
                // A custom strip binds to the object named Custom Output plus its strip number
                // instead of the channel's control object.
                string key = BaseObject.getOutputChannelCltrNames(ChannelNum);
                if (IsCustom) key = "Custom Output" + customstrip.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out boj);
                ((OutputChannelCtrlObj)boj).FromPanEncoder = false;
                PanSwitcheEncoders.Add(Encoder);
                StateVars sv;
                Encoder.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                ((StateVarsSwitch)sv).Data = (byte)0x04;
                Encoder.MaxRoll = 0;
                Encoder.SurfaceSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)OutputChannelSvIds.FaderLevelTrim, boj.Handle, Parent.DeviceServerID);

            }
            else
            {
                // Input strips work the same way, with Custom Input plus the strip number for a
                // custom strip.
                string key = BaseObject.InputChannelCltrNames[(int)ChannelNum];
                if (IsCustom) key = "Custom Input" + customstrip.ToString();
                MyDeviceManager.ObjectNameMap.TryGetValue(key, out boj);
                ((InputChannelCtrlObj)boj).FromPanEncoder = false;
                PanSwitcheEncoders.Add(Encoder);
                StateVars sv;
                Encoder.SvMap.TryGetValue((ushort)StateVariablesIds.StateVariableIDs.SwitchSvIds.SwitchMode, out sv);
                ((StateVarsSwitch)sv).Data = (byte)0x04;
                Encoder.MaxRoll = 0;
                Encoder.SurfaceSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevelTrim, boj.Handle, Parent.DeviceServerID);
            }
        }

        /// <summary>
        /// Removes the pan Control
        /// </summary>
        public void RemovePanControl(EncoderSwObj[] EncoderArray)
        {
            // Only encoders in both EncoderArray and PanSwitcheEncoders are handled. Both the
            // input and the output FaderLevelTrim subscriptions are undone, because the list does
            // not say which kind of strip the encoder was bound to.
            if (PanSwitcheEncoders.Count != 0)
            {
                int exists = 0;
                foreach (EncoderSwObj e in EncoderArray)
                {
                    exists = PanSwitcheEncoders.IndexOf(e);
                    if (exists >= 0)
                    {
                        e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevelTrim);
                        e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)OutputChannelSvIds.FaderLevelTrim);
                        PanSwitcheEncoders.Remove(e);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the pan Control
        /// </summary>
        public void RemoveSinglePanControl(EncoderSwObj Encoder)
        {
            if (PanSwitcheEncoders.Count != 0)
            {
                int exists = 0;

                // One-encoder form of RemovePanControl; an encoder not in the list is left alone.
                exists = PanSwitcheEncoders.IndexOf(Encoder);
                if (exists >= 0)
                {
                    Encoder.SurfaceUnSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevelTrim);
                    Encoder.SurfaceUnSubscription(Encoder.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)OutputChannelSvIds.FaderLevelTrim);
                    PanSwitcheEncoders.Remove(Encoder);
                }
            }
        }

        /// <summary>
        /// removes all the rolls switches on the encoders
        /// </summary>
        public void RemoveAllRollSwitchesonEncoder(EncoderSwObj[] EncoderArray)
        {
            // Runs the mic gain removal and then the pan removal for this array, leaving its
            // encoders with neither roll switch subscription; encoders of other arrays keep
            // theirs.
            if (MicSwitcheEncoders.Count != 0)
            {
                if (MicSwitcheEncoders.Count != 0)
                {
                    int exists = 0;
                    foreach (EncoderSwObj e in EncoderArray)
                    {
                        exists = MicSwitcheEncoders.IndexOf(e);
                        if (exists >= 0)
                        {
                            e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevel);
                            MicSwitcheEncoders.Remove(e);
                        }
                    }
                }
            }
            if (PanSwitcheEncoders.Count != 0)
            {
                int exists = 0;
                foreach (EncoderSwObj e in EncoderArray)
                {
                    exists = PanSwitcheEncoders.IndexOf(e);
                    if (exists >= 0)
                    {
                        e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)InputChannelSvIds.FaderLevelTrim);
                        e.SurfaceUnSubscription(e.SvMap, (ushort)BaseObject.SurfaceHandles.Encoders, (ushort)OutputChannelSvIds.FaderLevelTrim);
                        PanSwitcheEncoders.Remove(e);
                    }
                }

            }
        }

        /// <summary>
        /// creates the bus follow pan assignments
        /// </summary>
        /// <param name="CurrentSet"></param>
        /// <param name="LeftIndexChannel"></param>
        /// <param name="BusNumber"></param>
        /// <param name="EncoderArray"></param>
        /// <param name="EncoderNames"></param>
        /// <returns></returns>
        public AssignmentSet createAssignmentSetBusFollowPan(AssignmentSet CurrentSet, int LeftIndexChannel, int BusNumber, EncoderSwObj[] EncoderArray, string[] EncoderNames)
        {
            try
            {
                // Uses the pan mutex, so it cannot interleave with the pan builders and updates
                // that rebind the same encoders.
                if (!PanEncoderAssignmentMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    throw new TimeoutException("PanEncoderAssignmentMutex Mutex timed out.");
                }
                try
                {
                    if (CurrentSet == null)
                    {
                        CurrentSet = new AssignmentSet("Bus Follow Assignment", MyDeviceManager);
                    }
                    else
                    {
                        CurrentSet.DeActivateSet();
                        CurrentSet.ClearSet();
                    }
                    // Records the encoder array but, unlike createAssignmentSetPan, leaves
                    // LeftChannelIndex as it was.
                    EncoderArrayCtl = EncoderArray;
                    InputOutputMappingObj I_O_MappingObj = ((MainSurfaceDm)Parent).I_O_MappingObj;
                    ushort strip = 0;
                    // busoffs steps 10 SVs per pair of buses: integer division makes buses 4 and 5
                    // both use (4 / 2) * 10 = 20, so the value SV is 163 + 20 = 183. The press SV
                    // is 483 + BusNumber + 1, so bus 5 gets 489. The same 163 base and step of 10
                    // appear in FindBusType.
                    ushort svoffsett = 10;
                    int busoffs = (BusNumber / 2) * (svoffsett);

                    // All NumberOfMultiChannelSlots encoders are used from slot 0 with no screen
                    // offset, and strip i + LeftIndexChannel is named through the input mapping.
                    for (ushort i = 0; i < BaseObject.NumberOfMultiChannelSlots; i++)
                    {
                        strip = (ushort)(i + LeftIndexChannel);
                        CurrentSet.AddAssignment(EncoderNames[i], BaseObject.SystemInputChannelNames[I_O_MappingObj.getMappedInputChannel(strip)],
                                (ushort)(163 + (ushort)busoffs), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                        CurrentSet.AddAssignment(EncoderNames[i], BaseObject.SystemInputChannelNames[I_O_MappingObj.getMappedInputChannel(strip)],
                                (ushort)(483 + (ushort)(BusNumber + 1)), (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);

                        // Every bus follow encoder is set to Frac; no range is set here, so each
                        // keeps its last range.
                        EncoderArray[i].EncoderMode = EncoderSwObj.EncoderModes.Frac;
                    }

                    // Recorded as CurrentSetCtl only when the build got through.
                    CurrentSetCtl = CurrentSet;
                }
                finally
                {
                    PanEncoderAssignmentMutex.ReleaseMutex();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
            return CurrentSet;
        }

        /// <summary>
        /// Used to assign pans for the bus encoder
        /// </summary>
        /// <param name="CurrentSet"></param>
        /// <param name="objectname"></param>
        /// <param name="BusOffsett"></param>
        /// <param name="IsOutput"></param>
        /// <param name="EncoderArray"></param>
        /// <param name="EncoderNames"></param>
        /// <param name="MapOffsetToIndex"></param>
        /// <returns></returns>
        public AssignmentSet createAssignmentSetBusEncoders(AssignmentSet CurrentSet, string objectname, ushort BusOffsett, bool IsOutput, EncoderSwObj[] EncoderArray, string[] EncoderNames, Dictionary<int, int> MapOffsetToIndex = null)
        {//This make it possible for the encoders to specify to which main the bus should bes sent
            // A passed set is reused after DeActivateSet and ClearSet; the result is not recorded
            // as CurrentSetCtl.
            if (CurrentSet == null)
            {
                CurrentSet = new AssignmentSet("Bus Encoder Assignment", MyDeviceManager);
            }
            else
            {
                CurrentSet.DeActivateSet();
                CurrentSet.ClearSet();
            }
            if (IsOutput)
            {
                // Output branch: MapOffsetToIndex must not be null here. For each entry the bus at
                // BusOffsett + i is looked up, and a missing key leaves index 0. Encoder 4 + i
                // then follows SV 98 + index * 4 as a gain encoder from -80 to 10, with 351 +
                // index as its press row; for index 3 that is SV 110 and press 354.
                ushort svoffset = 4;
                for (var i = 0; i < MapOffsetToIndex.Count; i++)
                {
                    // At twice NumberOfVerticalBussesInScroll entries the set is returned at once;
                    // nothing follows the loop, so this ends the method the same way a break
                    // would.
                    if (i >= Etype_MainSurface.MainSurfaceDm.NumberOfVerticalBussesInScroll * 2) return CurrentSet;
                    int index;
                    MapOffsetToIndex.TryGetValue(BusOffsett + i, out index);
                    ushort busOffs = (ushort)(index * svoffset);
                    EncoderArray[4 + i].EncoderMode = EncoderSwObj.EncoderModes.Gain;          //Sets encoder to gain mode
                    EncoderArray[4 + i].SetMinMaxValues(-80, 10);                              //Sets the limits to reasonable values
                    CurrentSet.AddAssignment(EncoderNames[4 + i], objectname,
                        (ushort)(98 + busOffs), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[4 + i], objectname,
                        (ushort)(351 + (ushort)index), (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment); //bus send key
                }
            }
            else
            {
                // Input branch: each bus in the scroll takes two adjacent encoders from slot 3, so
                // bus i uses encoders 3 + 2i and 4 + 2i. FindBusType chooses the SV and sets each
                // encoder. The press rows are 483 and 484 plus twice the bus number, so with
                // BusOffsett 2 and i 0, encoders 3 and 4 get 487 and 488.
                int j = 0;
                for (var i = 0; i < Etype_MainSurface.MainSurfaceDm.NumberOfVerticalBussesInScroll; i++)
                {
                    CurrentSet.AddAssignment(EncoderNames[3 + j], objectname, FindBusType(
                        (ushort)(BusOffsett + i), EncoderArray[3 + j], true), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[3 + j], objectname,
                        (ushort)(483 + (ushort)((BusOffsett + i) * 2)), (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);           //key
                    j++;
                    CurrentSet.AddAssignment(EncoderNames[3 + j], objectname, FindBusType(
                        (ushort)(BusOffsett + i), EncoderArray[3 + j], false), (ushort)9, (ushort)8, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    CurrentSet.AddAssignment(EncoderNames[3 + j], objectname,
                        (ushort)(484 + (ushort)((BusOffsett + i) * 2)), (ushort)4, (ushort)4, Message.eConnectionControlCodes.SetParameterRequest, Message.eEventMode.ActOnAssignment);
                    j++;
                }
            }
            return CurrentSet;
        }

        private ushort FindBusType(ushort index, EncoderSwObj Encoder, bool IsFirst)
        {
            // Dummy is returned, with the encoder untouched, when that side's mode value is 1. The
            // three MainSurfaceDm maps are keyed by index + 1, and offs steps 10 SVs per bus.
            ushort encoderassignmentinput = (ushort)InputChannelSvIds.Dummy;
            StateVarsSwitch indexleft = new StateVarsSwitch(0x00, false, false);
            StateVarsSwitch indexright = new StateVarsSwitch(0x00, false, false);
            StateVarsSwitch indexstereomode = new StateVarsSwitch(0x00, false, false);

            ((MainSurfaceDm)MyDeviceManager).MapBusOffsetToStereoValue.TryGetValue(index + 1, out indexstereomode);
            ((MainSurfaceDm)MyDeviceManager).MapBusOffsetToBusLeftMode.TryGetValue(index + 1, out indexleft);
            ((MainSurfaceDm)MyDeviceManager).MapBusOffsetToBusRightMode.TryGetValue(index + 1, out indexright);
            ushort svoffset = 10;
            int offs = 0;

            offs = index * (svoffset);
            // Second encoder: when the right mode is not 1, a stereo bus, stereo value 1, gets a
            // Frac encoder from -45 to 45 on SV 163 + offs; otherwise a gain encoder from -80 to
            // 10 on SV 172 + offs. For index 2, offs is 20, giving 183 or 192.
            if (IsFirst == false)
            {
                if (indexright.Data != 1)
                {
                    if (indexstereomode.Data == 1)
                    {
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.Frac;
                        Encoder.SetMinMaxValues(-45, 45);
                        encoderassignmentinput = (ushort)(163 + (ushort)offs);
                    }
                    else
                    {
                        Encoder.EncoderMode = EncoderSwObj.EncoderModes.Gain;
                        Encoder.SetMinMaxValues(-80, 10);
                        encoderassignmentinput = (ushort)(172 + (ushort)offs);
                    }
                }
            }
            else
            {
                // First encoder: when the left mode is not 1, a gain encoder from -80 to 10 on SV
                // 167 + offs, which is 187 for index 2.
                if (indexleft.Data != 1)
                {
                    Encoder.EncoderMode = EncoderSwObj.EncoderModes.Gain;
                    Encoder.SetMinMaxValues(-80, 10);
                    encoderassignmentinput = (ushort)(167 + (ushort)offs);
                }
            }
            return encoderassignmentinput;
        }

        /// <summary>
        /// IsOdd
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsOdd(int value)
        {
            // 0 and 1 are answered directly, and every other value uses the remainder. For a
            // negative odd number the remainder is -1, which still counts as odd, so -3 gives
            // true; the callers here use it to move an odd output index down to the even channel
            // of its pair.
            if (value == 1)
            {
                return true;
            }
            else if (value == 0)
            {
                return false;
            }
            return ((value % 2) != 0);
        }
    }
}
