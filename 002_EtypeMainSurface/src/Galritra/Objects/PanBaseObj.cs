using Galritra.Messages;
using MelriRa;
using System;
using System.Collections.Generic;

namespace Galritra.Objects
{
    /// <summary>
    /// Common base of the pan objects (PanLeftRightObj, OutputPanObj, BusPanObj): the SV ids of a
    /// channel's pan block, the pan button ids, the route-state table the buttons step through, the
    /// encoder position tables and the per-object hardware event index map.
    /// </summary>
    public class PanBaseObj : SurfaceObject
    {
        /// <summary>
        /// The pan SVs of a channel block (the audio side of the pan assignments).
        /// </summary>
        public enum PanLeftRightIds : ushort
        {
            ChannelName,
            Width,
            LeftRight,
            PanState,
        }

        public class Buttons
        {
            /// <summary>
            /// Column of PanStateTable for each pan button (OutputPanObj names the same columns by
            /// number: P1 1, P2 2, centre 4, right 8, left 10).
            /// </summary>
            public enum EventButtonId
            {
                buttonFull = 0,
                buttonAssign1 = 1,
                buttonAssign2 = 2,
                buttonCen = 4,
                buttonRight = 8,
                buttonLeft = 10,
            }
        }

        private const int L = (int)Pan_States.Route_L;
        private const int R = (int)Pan_States.Route_R;
        private const int C = (int)Pan_States.Route_C;

        /// <summary>
        /// New pan state for [current state (Pan_States), button (EventButtonId)]. The first eight
        /// states are the L, R and C routes as bits (L 1, R 2, C 4): left, right and centre toggle
        /// their route. Full selects LCR (or clears it), Assign1 toggles the LR pair route,
        /// Assign2 the LR/LR route, each keeping C. A column no button uses keeps the state.
        /// </summary>
        public static readonly int[,] PanStateTable = BuildPanStateTable();

        private static int[,] BuildPanStateTable()
        {
            int states = (int)Pan_States.Route_LR_LR_and_C + 1;
            int[,] table = new int[states, (int)Buttons.EventButtonId.buttonLeft + 1];
            for (int s = 0; s < states; s++)
            {
                bool hasC = s == C || s == (int)Pan_States.Route_C_and_L || s == (int)Pan_States.Route_C_and_R
                         || s == (int)Pan_States.Route_C_and_R_and_L || s == (int)Pan_States.Route_LR_and_C
                         || s == (int)Pan_States.Route_LR_LR_and_C || s == (int)Pan_States.Route_LCR;
                int bits = s < 8 ? s : (hasC ? C : 0);
                for (int b = 0; b < table.GetLength(1); b++)
                    table[s, b] = s;
                table[s, (int)Buttons.EventButtonId.buttonLeft] = bits ^ L;
                table[s, (int)Buttons.EventButtonId.buttonRight] = bits ^ R;
                table[s, (int)Buttons.EventButtonId.buttonCen] = s < 8 ? (s ^ C) : (hasC ? 0 : C);
                table[s, (int)Buttons.EventButtonId.buttonFull] = s == (int)Pan_States.Route_LCR ? (int)Pan_States.Pan_OFF : (int)Pan_States.Route_LCR;
                table[s, (int)Buttons.EventButtonId.buttonAssign1] =
                    (s == (int)Pan_States.Route_LR || s == (int)Pan_States.Route_LR_and_C) ? (hasC ? C : 0)
                    : (hasC ? (int)Pan_States.Route_LR_and_C : (int)Pan_States.Route_LR);
                table[s, (int)Buttons.EventButtonId.buttonAssign2] =
                    (s == (int)Pan_States.Route_LR_LR || s == (int)Pan_States.Route_LR_LR_and_C) ? (hasC ? C : 0)
                    : (hasC ? (int)Pan_States.Route_LR_LR_and_C : (int)Pan_States.Route_LR_LR);
            }
            return table;
        }

        /// <summary>
        /// Encoder position tables: left/right in degrees (-45 to 95), width in percent (0 to 100),
        /// one step per position.
        /// </summary>
        public static readonly float[] PanLeftRight_LeftRight = BuildTable(-45, 95);
        public static readonly float[] PanLeftRight_Width = BuildTable(0, 100);

        private static float[] BuildTable(int from, int to)
        {
            float[] table = new float[to - from + 1];
            for (int i = 0; i < table.Length; i++)
                table[i] = from + i;
            return table;
        }

        /// <summary>
        /// Hardware event -> index of the control it moves; each derived object fills it.
        /// </summary>
        public Dictionary<HardwareEventIds, int> MapIndexToHardwareEventID = new Dictionary<HardwareEventIds, int>();

        /// <summary>
        /// The encoder (1-based, within the strip bank) that the pan window was opened from.
        /// </summary>
        public int LeftEncoderIndex { get; set; }

        public PanBaseObj(DeviceManager dm) : base(dm)
        {
        }
    }
}
