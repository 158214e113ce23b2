/*
 * Builds the fixed, ordered set of replay-type filters offered for cue lists: fourteen input
 * entries followed by seven output entries. Each Filter pairs an
 * AutoStateVars.eAutomationReplaytypes value, cast to ulong, with a label, a category, a colour
 * and a channel-selection array. That array is sized to BaseObject.MaxInputChannels or
 * MaxOutputChannels depending on the category. The Filter constructor checks each filter and
 * selects every channel, so a new collection starts with everything enabled. ResetFilters later
 * unchecks every filter.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Media;
using SharedResources;
using Galritra.Objects;
// ReSharper disable CheckNamespace

namespace Etype_AutoSurface
{
    public class CueListFilters: ObservableCollection<Filter>, INotifyPropertyChanged
    {
        /// <summary>
        /// Every filter gets exactly one of these two categories. They are public so callers can
        /// compare them with Filter.Category.
        /// </summary>
        public const string STR_InputCat = "Input";
        public const string STR_OutputCat = "Output";
        private const string STR_InputAssignments = "Input Assignments";
        private const string STR_Phantom = "Phantom";
        /// <summary>
        /// Used only for input gains; output gains are labelled with STR_OutputTrim.
        /// </summary>
        private const string STR_IpGains = "Gains";
        private const string STR_EQ = "EQ";
        /// <summary>
        /// Shared by the input and output dynamics entries, as EQ, Mutes, Faders and Send/Return
        /// are. Name alone does not tell the two apart; Category does.
        /// </summary>
        private const string STR_Compressor = "Dynamics";
        private const string STR_ABToggle = "A/B";
        private const string STR_Inserts = "Inserts";
        private const string STR_Mutes = "Mutes";
        private const string STR_Faders = "Faders";
        private const string STR_AutoFader = "Auto-fade";

        /// <summary>
        /// The input names filter uses this label, and the output names filter uses STR_BusNames.
        /// </summary>
        private const string STR_ChannelNames = "Channel Names";
        private const string STR_BusNames = "Bus Names";

        private const string STR_DelayGroups = "Delay Groups";
        private const string STR_BussAssignments = "Bus Assignment";

        private const string STR_OutputTrim = "Trim";
        private const string STR_SendReturnFilter = "Send/Return";

        public CueListFilters()
        {
            // Create a list of filters
            // Input Filters
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputAssignments, STR_InputAssignments, STR_InputCat, Colors.White, BaseObject.MaxInputChannels));
            // Input entries size their channel arrays by BaseObject.MaxInputChannels. The order of
            // these Add calls is the order of the collection.
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.Phantom, STR_Phantom, STR_InputCat, Colors.Red, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputGains, STR_IpGains, STR_InputCat, Colors.Green, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputEQ, STR_EQ, STR_InputCat, Colors.Cyan, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputDynamicResponse, STR_Compressor, STR_InputCat, Colors.Pink, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputSends, STR_SendReturnFilter, STR_InputCat, Colors.Yellow, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.ABToggle, STR_ABToggle, STR_InputCat, Colors.DarkOrange, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.Inserts, STR_Inserts, STR_InputCat, Colors.SlateBlue, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputMuteButtons, STR_Mutes, STR_InputCat, Colors.Purple, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputChannelNames, STR_ChannelNames, STR_InputCat, Colors.CornflowerBlue, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputBussAssignments, STR_BussAssignments, STR_InputCat, Colors.Crimson, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.DelayGroups, STR_DelayGroups, STR_InputCat, Colors.BlueViolet, BaseObject.MaxInputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputFaders, STR_Faders, STR_InputCat, Colors.LawnGreen, BaseObject.MaxInputChannels));
            // The crossfade fader type is a separate entry labelled "Auto-fade", apart from the
            // plain Faders entry above.
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.InputFadersXfade, STR_AutoFader, STR_InputCat, Colors.IndianRed, BaseObject.MaxInputChannels));
            
            // Output Filters
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputGains, STR_OutputTrim, STR_OutputCat, Colors.Gray, BaseObject.MaxOutputChannels));
            // Output entries size their channel arrays by BaseObject.MaxOutputChannels instead.
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputEQ, STR_EQ, STR_OutputCat, Colors.Fuchsia, BaseObject.MaxOutputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputDynamicResponse, STR_Compressor, STR_OutputCat, Colors.DarkSlateBlue, BaseObject.MaxOutputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputSends, STR_SendReturnFilter, STR_OutputCat, Colors.NavajoWhite, BaseObject.MaxOutputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputMuteButtons, STR_Mutes, STR_OutputCat, Colors.Tomato, BaseObject.MaxOutputChannels));
            // The output channel names type appears as "Bus Names".
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputChanNames, STR_BusNames, STR_OutputCat, Colors.DarkSlateGray, BaseObject.MaxOutputChannels));
            Add(new Filter((ulong)AutoStateVars.eAutomationReplaytypes.OutputFaders, STR_Faders, STR_OutputCat, Colors.Orange, BaseObject.MaxOutputChannels));
        }

        /// <summary>
        /// Only IsChecked is cleared, raising PropertyChanged on each filter. ChannelSelection
        /// arrays keep their per-channel choices.
        /// </summary>
        public void ResetFilters()
        {
            foreach (var filter in FilterList)
                filter.IsChecked = false;
        }

        /// <summary>
        /// Returns the collection itself, so ResetFilters and bindings can iterate it through a
        /// property.
        /// </summary>
        public CueListFilters FilterList
        {
            get { return this; }
        }
    }
}
