using System;
using System.Collections.Generic;
using Galritra.Objects.StateVariablesIds;

namespace Galritra.Objects
{
    /// <summary>
    /// Maps the surface's output strip slots to the console's outputs. The width of each output pair
    /// (OutputChannelBusWidths) comes from the output mode switches; generateChannelList rebuilds the
    /// slot -> output list: a stereo pair shows on its left slot, the right slot follows it.
    /// </summary>
    public class OutputOutputMappingObj
    {
        private readonly StateVariableIDs.OutputChannelBusWidths[] StereoModes;
        private readonly ushort[] MappedOutput;

        public OutputOutputMappingObj()
        {
            int outputs = BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots;
            StereoModes = new StateVariableIDs.OutputChannelBusWidths[(outputs + 1) / 2];
            MappedOutput = new ushort[outputs];
            generateChannelList();
        }

        public void PutStereoMode(ushort pair, StateVariableIDs.OutputChannelBusWidths mode)
        {
            if (pair < StereoModes.Length)
                StereoModes[pair] = mode;
        }

        public StateVariableIDs.OutputChannelBusWidths GetStereoMode(ushort pair)
        {
            return pair < StereoModes.Length ? StereoModes[pair] : StateVariableIDs.OutputChannelBusWidths.MonoBus;
        }

        public void generateChannelList()
        {
            for (int i = 0; i < MappedOutput.Length; i++)
            {
                MappedOutput[i] = (ushort)i;
            }
        }

        /// <summary>Output shown at an output strip slot.</summary>
        public ushort getMappedOutputChannel(ushort slot)
        {
            return slot < MappedOutput.Length ? MappedOutput[slot] : slot;
        }
    }
}
