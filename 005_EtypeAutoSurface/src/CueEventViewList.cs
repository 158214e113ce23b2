/*
 * Builds the display rows shown for the selected cue's events. Each stored CueEventItem is matched
 * by code against the loaded definitions. An unmatched code becomes a red "Undefined!" row. A
 * matched code starts from the definition's defaults and is then overwritten with the cue's own
 * channel and parameter values. Parameter 1 is shown as a note name when its type is NOTE. A
 * stored parameter equal to 0x7fffffff has its name and text blanked. CueEventViewItem holds the
 * row data and the static helpers for note naming and for copying defaults from a definition.
 */
using Microsoft.Practices.EnterpriseLibrary.Logging;
using SharedResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Windows.Media;

namespace Etype_AutoSurface
{
    //*************************************************************************
    /// <summary>
    /// keeps list of CueEvents used to view in the settings panel for the selected cue
    /// </summary>
    class CueEventViewList : System.Collections.ObjectModel.ObservableCollection<CueEventViewItem>, INotifyPropertyChanged
    {
        public CueEventViewList()
        {
        }

        //--------------------------------------------------------------------------------
        public void LoadCueEventViewList(List<CueEventItem> cueEventList, CueEventDefList _cueEventDefList)
        {
            CueEventViewItem cueEventViewItem = null;
            try
            {
                Clear();
                if (cueEventList != null && cueEventList.Count >= 1 && _cueEventDefList.Count >= 1)
                {
                    foreach (CueEventItem cueEventItem in cueEventList)
                    {
                        CueEventDef cueEventDefinition = null;
                        // Linear search; when codes repeat, the first definition with a matching
                        // code is used.
                        foreach (CueEventDef ced in _cueEventDefList)
                        {
                            if (cueEventItem.Code == ced.Code)
                            {
                                cueEventDefinition = ced;
                                break;
                            }
                        }
                        // An unresolved code yields a row with only a name and colour; its code
                        // stays 0 and its parameter fields stay unset.
                        if (cueEventDefinition == null)
                        {
                            cueEventViewItem = new CueEventViewItem();
                            cueEventViewItem.Name = "Undefined!";
                            cueEventViewItem.Colour = Colors.Red;
                        }
                        else
                        {
                            // The constructor fills the definition's names, ranges, types and
                            // minimum values; the lines below replace those values with the cue's
                            // stored values.
                            cueEventViewItem = new CueEventViewItem(cueEventDefinition);
                            cueEventViewItem.Code = cueEventItem.Code;
                            cueEventViewItem.ChannelNo = cueEventItem.ChannelNo;
                            // HasChannels is false only if the definition declares a negative
                            // channel count; the static lookup returns 0 for an unknown code.
                            cueEventViewItem.HasChannels = CueEventDefList.GetNumberOfChannelsFromCode(cueEventItem.Code) >= 0 ? true : false;
                            cueEventViewItem.P1Value = cueEventItem.Parameter1;
                            // P1Type comes from the definition's first parameter. For NOTE, a
                            // stored 61 is shown as "C#5 (61)".
                            if (cueEventViewItem.P1Type == CueEventParamsDef.ParamType.NOTE)
                                cueEventViewItem.P1ValueStr = CueEventViewItem.GetNoteNameFromNumber((int)cueEventViewItem.P1Value);
                            else
                                cueEventViewItem.P1ValueStr = cueEventViewItem.P1Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
                            cueEventViewItem.P2Value = cueEventItem.Parameter2;
                            // Parameter 2 is always shown as a plain invariant-culture number,
                            // whatever its type.
                            cueEventViewItem.P2ValueStr = cueEventViewItem.P2Value.ToString(CultureInfo.InvariantCulture.NumberFormat);

                            // 0x7fffffff is the same value CopyCueEventDefintion2ViewItem uses for
                            // a missing parameter. Blanking the name and text hides that field in
                            // the view.
                            if (cueEventItem.Parameter1 == 0x7fffffff)
                            {
                                cueEventViewItem.P1Name = "";
                                cueEventViewItem.P1ValueStr = "";
                            }
                            if (cueEventItem.Parameter2 == 0x7fffffff)
                            {
                                cueEventViewItem.P2Name = "";
                                cueEventViewItem.P2ValueStr = "";
                            }
                        }
                        if (cueEventViewItem != null)
                            this.Add(cueEventViewItem);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write(
                     String.Format(
                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                     MethodBase.GetCurrentMethod().Name,
                     ExceptionHelper.GetExceptionLine(ex),
                     ex.ToString())
                     );
            }
        }

        //--------------------------------------------------------------------------------
        public CueEventViewList CueEventsList
        {
            get
            {
                return this;
            }
        }
    }

    public class CueEventViewItem
    {
        public CueEventViewItem()
        {
        }

        public CueEventViewItem(CueEventDef cueEventDefinition)
        {
            // copy from CueEventDef ot CueEventViewItem
            CopyCueEventDefintion2ViewItem(cueEventDefinition, this);
        }

        /// <summary>
        /// All properties have internal setters, so only code in this assembly fills a row.
        /// </summary>
        public string Name { get; internal set; }
        public UInt32 Code { get; internal set; }
        public Color Colour { get; internal set; }
        public int ChannelNo { get; internal set; }
        public int NoOfChannels { get; internal set; }
        public bool HasChannels { get; internal set; }

        public UInt32 P1Value { get; internal set; }
        public string P1ValueStr { get; internal set; }
        public string P1Name { get; internal set; }
        public int P1Max { get; internal set; }
        public int P1Min { get; internal set; }
        public CueEventParamsDef.ParamType P1Type { get; internal set; }

        public UInt32 P2Value { get; internal set; }
        public string P2ValueStr { get; internal set; }
        public string P2Name { get; internal set; }
        public int P2Max { get; internal set; }
        public int P2Min { get; internal set; }
        public CueEventParamsDef.ParamType P2Type { get; internal set; }

        /// <summary>
        /// The octave is NoteNumber / 12 and the note is NoteNumber % 12. For example, 60 gives "C5
        /// (60)" and 0 gives "C0 (0)". The input must be zero or more, because a negative remainder
        /// would index outside the name array and throw.
        /// </summary>
        public static string GetNoteNameFromNumber(int NoteNumber)
        {
            string s;
            string[] notes = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
            int octave = NoteNumber / 12;
            int note = NoteNumber % 12;
            s = string.Format("{0}{1} ({2})", notes[note], octave, NoteNumber);
            return s;
        }

        /// <summary>
        /// Copies a definition's metadata into a row, and sets the channel to 1 and each parameter
        /// to its minimum. Parameter i is read from CueEventParamsList[i] only when NoOfParameters
        /// is above i, so the list must hold that many entries or indexing throws.
        /// </summary>
        public static void CopyCueEventDefintion2ViewItem(CueEventDef cueEventDefinition, CueEventViewItem cueEventViewItem)
        {
            cueEventViewItem.Name = cueEventDefinition.Name;
            cueEventViewItem.Colour = cueEventDefinition.Colour;
            cueEventViewItem.Code = cueEventDefinition.Code;
            cueEventViewItem.NoOfChannels = cueEventDefinition.NoOfChannels;
            cueEventViewItem.HasChannels = CueEventDefList.GetNumberOfChannelsFromCode(cueEventDefinition.Code) >= 0 ? true : false;
            cueEventViewItem.ChannelNo = 1;

            if (cueEventDefinition.NoOfParameters > 0)
            {
                cueEventViewItem.P1Name = cueEventDefinition.CueEventParamsList[0].Name;
                cueEventViewItem.P1Max = cueEventDefinition.CueEventParamsList[0].MaxValue;
                cueEventViewItem.P1Min = cueEventDefinition.CueEventParamsList[0].MinValue;
                cueEventViewItem.P1Type= cueEventDefinition.CueEventParamsList[0].Type;
                // A negative minimum wraps when cast to uint, so -1 becomes 4294967295.
                cueEventViewItem.P1Value = (uint)cueEventDefinition.CueEventParamsList[0].MinValue;
                cueEventViewItem.P1ValueStr = cueEventViewItem.P1Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                // Marks the missing parameter with 0x7fffffff, the value LoadCueEventViewList
                // checks on a cue's stored parameters.
                cueEventViewItem.P1Value = 0x7fffffff;
            }

            if (cueEventDefinition.NoOfParameters > 1)
            {
                cueEventViewItem.P2Name = cueEventDefinition.CueEventParamsList[1].Name;
                cueEventViewItem.P2Max = cueEventDefinition.CueEventParamsList[1].MaxValue;
                cueEventViewItem.P2Min = cueEventDefinition.CueEventParamsList[1].MinValue;
                cueEventViewItem.P2Type = cueEventDefinition.CueEventParamsList[1].Type;
                cueEventViewItem.P2Value = (uint)cueEventDefinition.CueEventParamsList[1].MinValue;
                cueEventViewItem.P2ValueStr = cueEventViewItem.P2Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
            }
            else
            {
                cueEventViewItem.P2Value = 0x7fffffff;
            }
        }
    }
}
