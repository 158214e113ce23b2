/*
 * Defines numeric identifiers for state variables as enums nested in the partial StateVariableIDs
 * class, so other code names them as StateVariableIDs.IORackControlSvIds and so on. The main enum,
 * IORackControlSvIds, holds 860 members numbered 0 to 859 by position alone: ten rack-wide
 * entries, two blocks of eight slot names, thirteen blocks of 64 numbered entries, and two
 * trailing array entries. No member of the four enums has an explicit value, so declaration order
 * alone fixes every number and is what must be preserved. Three short enums follow for bus modes,
 * socket types and fader fields, each counting from zero.
 */
namespace Galritra.Objects.StateVariablesIds
{

    public partial class StateVariableIDs
    {
        /// <summary>
        /// Backed by ushort, so each ID fits in two bytes; the 860 members use 0 to 859, well below
        /// the 65535 limit. Each member's value is its zero-based position, and within a numbered
        /// block the Nth member equals the block's first value plus N minus 1. Inserting, removing
        /// or reordering any member renumbers everything after it, so any number already stored,
        /// logged or exchanged would then map to a different member. Appending after MicGainArray
        /// is the only change that keeps existing numbers. Casting a ushort outside 0 to 859 to
        /// this type succeeds without error but yields an unnamed value.
        /// </summary>
        public enum IORackControlSvIds : ushort
        {
            /// <summary>
            /// Value 0, which is also the enum's default, so an uninitialized field or
            /// default(IORackControlSvIds) reads as RackName rather than as "no ID". The ten
            /// members from RackName at 0 to OutputSocketAvailable at 9 are not part of any
            /// numbered block.
            /// </summary>
            RackName,
            Rackpresent, // bool
            /// <summary>
            /// Value 2. The type notes on these lines are comments only, and nothing in the enum
            /// enforces them. They have to be kept in step with the code that reads and writes each
            /// variable.
            /// </summary>
            RackNumber, // int8
            /// <summary>
            /// Value 3, a single entry that is separate from the OpMute1 to OpMute64 block starting
            /// at 26.
            /// </summary>
            AllOuputMute, // bool
            /// <summary>
            /// ActiveInputArray through OutputSocketUsedArray take values 4 to 7. Unlike their
            /// neighbours they carry no type note, so the shape of the data behind each ID is
            /// decided only by the code that uses it.
            /// </summary>
            ActiveInputArray,
            ActiveOutputArray,
            InputSocketUsedArray,
            OutputSocketUsedArray,
            /// <summary>
            /// InputSocketAvailable is 8 and OutputSocketAvailable is 9, which closes the header,
            /// so the first numbered block begins at 10.
            /// </summary>
            InputSocketAvailable,
            OutputSocketAvailable,
            /// <summary>
            /// IpSlotName1 to IpSlotName8 occupy 10 to 17, with IpSlotNameN equal to 9 + N, so
            /// IpSlotName1 is 10 and IpSlotName8 is 17. The names count from 1 while the values
            /// count from 0 within the enum. These names also have no underscore before the digit,
            /// unlike the blocks from OutputMap_1 onward, which matters if a name is built as text
            /// and passed to Enum.Parse.
            /// </summary>
            IpSlotName1, // string
            IpSlotName2, // string
            IpSlotName3, // string
            IpSlotName4, // string
            IpSlotName5, // string
            IpSlotName6, // string
            IpSlotName7, // string
            IpSlotName8, // string
            /// <summary>
            /// OpSlotName1 to OpSlotName8 occupy 18 to 25, with OpSlotNameN equal to 17 + N. There
            /// are eight slot-name entries on each side, and adding more would move every later
            /// block, starting with OpMute1, to new numbers.
            /// </summary>
            OpSlotName1, // string
            OpSlotName2, // string
            OpSlotName3, // string
            OpSlotName4, // string
            OpSlotName5, // string
            OpSlotName6, // string
            OpSlotName7, // string
            OpSlotName8, // string
            /// <summary>
            /// OpMute1 to OpMute64 take 26 to 89, with OpMuteN equal to 25 + N, so OpMute1 is 26
            /// and OpMute64 is 89. From here to LineSwitch_64 every block has exactly 64 members,
            /// so each block's first value is 64 above the first value of the block before it.
            /// </summary>
            OpMute1, // bool
            OpMute2, // bool
            OpMute3, // bool
            OpMute4, // bool
            OpMute5, // bool
            OpMute6, // bool
            OpMute7, // bool
            OpMute8, // bool
            OpMute9, // bool
            OpMute10, // bool
            OpMute11, // bool
            OpMute12, // bool
            OpMute13, // bool
            OpMute14, // bool
            OpMute15, // bool
            OpMute16, // bool
            OpMute17, // bool
            OpMute18, // bool
            OpMute19, // bool
            OpMute20, // bool
            OpMute21, // bool
            OpMute22, // bool
            OpMute23, // bool
            OpMute24, // bool
            OpMute25, // bool
            OpMute26, // bool
            OpMute27, // bool
            OpMute28, // bool
            OpMute29, // bool
            OpMute30, // bool
            OpMute31, // bool
            OpMute32, // bool
            OpMute33, // bool
            OpMute34, // bool
            OpMute35, // bool
            OpMute36, // bool
            OpMute37, // bool
            OpMute38, // bool
            OpMute39, // bool
            OpMute40, // bool
            OpMute41, // bool
            OpMute42, // bool
            OpMute43, // bool
            OpMute44, // bool
            OpMute45, // bool
            OpMute46, // bool
            OpMute47, // bool
            OpMute48, // bool
            OpMute49, // bool
            OpMute50, // bool
            OpMute51, // bool
            OpMute52, // bool
            OpMute53, // bool
            OpMute54, // bool
            OpMute55, // bool
            OpMute56, // bool
            OpMute57, // bool
            OpMute58, // bool
            OpMute59, // bool
            OpMute60, // bool
            OpMute61, // bool
            OpMute62, // bool
            OpMute63, // bool
            OpMute64, // bool
            /// <summary>
            /// OpAllocated1 to OpAllocated64 take 90 to 153, with OpAllocatedN equal to 89 + N. The
            /// same number sits exactly 64 higher than in the OpMute block: OpMute5 is 30 and
            /// OpAllocated5 is 94.
            /// </summary>
            OpAllocated1, // bool
            OpAllocated2, // bool
            OpAllocated3, // bool
            OpAllocated4, // bool
            OpAllocated5, // bool
            OpAllocated6, // bool
            OpAllocated7, // bool
            OpAllocated8, // bool
            OpAllocated9, // bool
            OpAllocated10, // bool
            OpAllocated11, // bool
            OpAllocated12, // bool
            OpAllocated13, // bool
            OpAllocated14, // bool
            OpAllocated15, // bool
            OpAllocated16, // bool
            OpAllocated17, // bool
            OpAllocated18, // bool
            OpAllocated19, // bool
            OpAllocated20, // bool
            OpAllocated21, // bool
            OpAllocated22, // bool
            OpAllocated23, // bool
            OpAllocated24, // bool
            OpAllocated25, // bool
            OpAllocated26, // bool
            OpAllocated27, // bool
            OpAllocated28, // bool
            OpAllocated29, // bool
            OpAllocated30, // bool
            OpAllocated31, // bool
            OpAllocated32, // bool
            OpAllocated33, // bool
            OpAllocated34, // bool
            OpAllocated35, // bool
            OpAllocated36, // bool
            OpAllocated37, // bool
            OpAllocated38, // bool
            OpAllocated39, // bool
            OpAllocated40, // bool
            OpAllocated41, // bool
            OpAllocated42, // bool
            OpAllocated43, // bool
            OpAllocated44, // bool
            OpAllocated45, // bool
            OpAllocated46, // bool
            OpAllocated47, // bool
            OpAllocated48, // bool
            OpAllocated49, // bool
            OpAllocated50, // bool
            OpAllocated51, // bool
            OpAllocated52, // bool
            OpAllocated53, // bool
            OpAllocated54, // bool
            OpAllocated55, // bool
            OpAllocated56, // bool
            OpAllocated57, // bool
            OpAllocated58, // bool
            OpAllocated59, // bool
            OpAllocated60, // bool
            OpAllocated61, // bool
            OpAllocated62, // bool
            OpAllocated63, // bool
            OpAllocated64, // bool
            /// <summary>
            /// OutputMap_1 to OutputMap_64 take 154 to 217, with OutputMap_N equal to 153 + N; for
            /// example, OutputMap_20 is 173. The block has no type note, so the kind of value
            /// behind these IDs is set only by the code that uses them.
            /// </summary>
            OutputMap_1,
            OutputMap_2,
            OutputMap_3,
            OutputMap_4,
            OutputMap_5,
            OutputMap_6,
            OutputMap_7,
            OutputMap_8,
            OutputMap_9,
            OutputMap_10,
            OutputMap_11,
            OutputMap_12,
            OutputMap_13,
            OutputMap_14,
            OutputMap_15,
            OutputMap_16,
            OutputMap_17,
            OutputMap_18,
            OutputMap_19,
            OutputMap_20,
            OutputMap_21,
            OutputMap_22,
            OutputMap_23,
            OutputMap_24,
            OutputMap_25,
            OutputMap_26,
            OutputMap_27,
            OutputMap_28,
            OutputMap_29,
            OutputMap_30,
            OutputMap_31,
            OutputMap_32,
            OutputMap_33,
            OutputMap_34,
            OutputMap_35,
            OutputMap_36,
            OutputMap_37,
            OutputMap_38,
            OutputMap_39,
            OutputMap_40,
            OutputMap_41,
            OutputMap_42,
            OutputMap_43,
            OutputMap_44,
            OutputMap_45,
            OutputMap_46,
            OutputMap_47,
            OutputMap_48,
            OutputMap_49,
            OutputMap_50,
            OutputMap_51,
            OutputMap_52,
            OutputMap_53,
            OutputMap_54,
            OutputMap_55,
            OutputMap_56,
            OutputMap_57,
            OutputMap_58,
            OutputMap_59,
            OutputMap_60,
            OutputMap_61,
            OutputMap_62,
            OutputMap_63,
            OutputMap_64,
            /// <summary>
            /// AssignedOutputs_1 to AssignedOutputs_64 take 218 to 281, with AssignedOutputs_N
            /// equal to 217 + N. An ID in this range maps back to the number in its name by
            /// subtracting 217, so 250 is AssignedOutputs_33.
            /// </summary>
            AssignedOutputs_1,
            AssignedOutputs_2,
            AssignedOutputs_3,
            AssignedOutputs_4,
            AssignedOutputs_5,
            AssignedOutputs_6,
            AssignedOutputs_7,
            AssignedOutputs_8,
            AssignedOutputs_9,
            AssignedOutputs_10,
            AssignedOutputs_11,
            AssignedOutputs_12,
            AssignedOutputs_13,
            AssignedOutputs_14,
            AssignedOutputs_15,
            AssignedOutputs_16,
            AssignedOutputs_17,
            AssignedOutputs_18,
            AssignedOutputs_19,
            AssignedOutputs_20,
            AssignedOutputs_21,
            AssignedOutputs_22,
            AssignedOutputs_23,
            AssignedOutputs_24,
            AssignedOutputs_25,
            AssignedOutputs_26,
            AssignedOutputs_27,
            AssignedOutputs_28,
            AssignedOutputs_29,
            AssignedOutputs_30,
            AssignedOutputs_31,
            AssignedOutputs_32,
            AssignedOutputs_33,
            AssignedOutputs_34,
            AssignedOutputs_35,
            AssignedOutputs_36,
            AssignedOutputs_37,
            AssignedOutputs_38,
            AssignedOutputs_39,
            AssignedOutputs_40,
            AssignedOutputs_41,
            AssignedOutputs_42,
            AssignedOutputs_43,
            AssignedOutputs_44,
            AssignedOutputs_45,
            AssignedOutputs_46,
            AssignedOutputs_47,
            AssignedOutputs_48,
            AssignedOutputs_49,
            AssignedOutputs_50,
            AssignedOutputs_51,
            AssignedOutputs_52,
            AssignedOutputs_53,
            AssignedOutputs_54,
            AssignedOutputs_55,
            AssignedOutputs_56,
            AssignedOutputs_57,
            AssignedOutputs_58,
            AssignedOutputs_59,
            AssignedOutputs_60,
            AssignedOutputs_61,
            AssignedOutputs_62,
            AssignedOutputs_63,
            AssignedOutputs_64,
            /// <summary>
            /// CustomOpName_1 to CustomOpName_64 take 282 to 345, with CustomOpName_N equal to 281
            /// + N. These 64 entries are separate from the eight OpSlotName entries at 18 to 25.
            /// </summary>
            CustomOpName_1, // string
            CustomOpName_2, // string
            CustomOpName_3, // string
            CustomOpName_4, // string
            CustomOpName_5, // string
            CustomOpName_6, // string
            CustomOpName_7, // string
            CustomOpName_8, // string
            CustomOpName_9, // string
            CustomOpName_10, // string
            CustomOpName_11, // string
            CustomOpName_12, // string
            CustomOpName_13, // string
            CustomOpName_14, // string
            CustomOpName_15, // string
            CustomOpName_16, // string
            CustomOpName_17, // string
            CustomOpName_18, // string
            CustomOpName_19, // string
            CustomOpName_20, // string
            CustomOpName_21, // string
            CustomOpName_22, // string
            CustomOpName_23, // string
            CustomOpName_24, // string
            CustomOpName_25, // string
            CustomOpName_26, // string
            CustomOpName_27, // string
            CustomOpName_28, // string
            CustomOpName_29, // string
            CustomOpName_30, // string
            CustomOpName_31, // string
            CustomOpName_32, // string
            CustomOpName_33, // string
            CustomOpName_34, // string
            CustomOpName_35, // string
            CustomOpName_36, // string
            CustomOpName_37, // string
            CustomOpName_38, // string
            CustomOpName_39, // string
            CustomOpName_40, // string
            CustomOpName_41, // string
            CustomOpName_42, // string
            CustomOpName_43, // string
            CustomOpName_44, // string
            CustomOpName_45, // string
            CustomOpName_46, // string
            CustomOpName_47, // string
            CustomOpName_48, // string
            CustomOpName_49, // string
            CustomOpName_50, // string
            CustomOpName_51, // string
            CustomOpName_52, // string
            CustomOpName_53, // string
            CustomOpName_54, // string
            CustomOpName_55, // string
            CustomOpName_56, // string
            CustomOpName_57, // string
            CustomOpName_58, // string
            CustomOpName_59, // string
            CustomOpName_60, // string
            CustomOpName_61, // string
            CustomOpName_62, // string
            CustomOpName_63, // string
            CustomOpName_64, // string
            /// <summary>
            /// CustomIpName_1 to CustomIpName_64 take 346 to 409, with CustomIpName_N equal to 345
            /// + N. Each CustomIpName_N is 64 above CustomOpName_N, for example 282 for
            /// CustomOpName_1 and 346 for CustomIpName_1.
            /// </summary>
            CustomIpName_1, // string
            CustomIpName_2, // string
            CustomIpName_3, // string
            CustomIpName_4, // string
            CustomIpName_5, // string
            CustomIpName_6, // string
            CustomIpName_7, // string
            CustomIpName_8, // string
            CustomIpName_9, // string
            CustomIpName_10, // string
            CustomIpName_11, // string
            CustomIpName_12, // string
            CustomIpName_13, // string
            CustomIpName_14, // string
            CustomIpName_15, // string
            CustomIpName_16, // string
            CustomIpName_17, // string
            CustomIpName_18, // string
            CustomIpName_19, // string
            CustomIpName_20, // string
            CustomIpName_21, // string
            CustomIpName_22, // string
            CustomIpName_23, // string
            CustomIpName_24, // string
            CustomIpName_25, // string
            CustomIpName_26, // string
            CustomIpName_27, // string
            CustomIpName_28, // string
            CustomIpName_29, // string
            CustomIpName_30, // string
            CustomIpName_31, // string
            CustomIpName_32, // string
            CustomIpName_33, // string
            CustomIpName_34, // string
            CustomIpName_35, // string
            CustomIpName_36, // string
            CustomIpName_37, // string
            CustomIpName_38, // string
            CustomIpName_39, // string
            CustomIpName_40, // string
            CustomIpName_41, // string
            CustomIpName_42, // string
            CustomIpName_43, // string
            CustomIpName_44, // string
            CustomIpName_45, // string
            CustomIpName_46, // string
            CustomIpName_47, // string
            CustomIpName_48, // string
            CustomIpName_49, // string
            CustomIpName_50, // string
            CustomIpName_51, // string
            CustomIpName_52, // string
            CustomIpName_53, // string
            CustomIpName_54, // string
            CustomIpName_55, // string
            CustomIpName_56, // string
            CustomIpName_57, // string
            CustomIpName_58, // string
            CustomIpName_59, // string
            CustomIpName_60, // string
            CustomIpName_61, // string
            CustomIpName_62, // string
            CustomIpName_63, // string
            CustomIpName_64, // string
            /// <summary>
            /// SocketOpName_1 to SocketOpName_64 take 410 to 473, with SocketOpName_N equal to 409
            /// + N, so SocketOpName_64 is 473.
            /// </summary>
            SocketOpName_1, // string
            SocketOpName_2, // string
            SocketOpName_3, // string
            SocketOpName_4, // string
            SocketOpName_5, // string
            SocketOpName_6, // string
            SocketOpName_7, // string
            SocketOpName_8, // string
            SocketOpName_9, // string
            SocketOpName_10, // string
            SocketOpName_11, // string
            SocketOpName_12, // string
            SocketOpName_13, // string
            SocketOpName_14, // string
            SocketOpName_15, // string
            SocketOpName_16, // string
            SocketOpName_17, // string
            SocketOpName_18, // string
            SocketOpName_19, // string
            SocketOpName_20, // string
            SocketOpName_21, // string
            SocketOpName_22, // string
            SocketOpName_23, // string
            SocketOpName_24, // string
            SocketOpName_25, // string
            SocketOpName_26, // string
            SocketOpName_27, // string
            SocketOpName_28, // string
            SocketOpName_29, // string
            SocketOpName_30, // string
            SocketOpName_31, // string
            SocketOpName_32, // string
            SocketOpName_33, // string
            SocketOpName_34, // string
            SocketOpName_35, // string
            SocketOpName_36, // string
            SocketOpName_37, // string
            SocketOpName_38, // string
            SocketOpName_39, // string
            SocketOpName_40, // string
            SocketOpName_41, // string
            SocketOpName_42, // string
            SocketOpName_43, // string
            SocketOpName_44, // string
            SocketOpName_45, // string
            SocketOpName_46, // string
            SocketOpName_47, // string
            SocketOpName_48, // string
            SocketOpName_49, // string
            SocketOpName_50, // string
            SocketOpName_51, // string
            SocketOpName_52, // string
            SocketOpName_53, // string
            SocketOpName_54, // string
            SocketOpName_55, // string
            SocketOpName_56, // string
            SocketOpName_57, // string
            SocketOpName_58, // string
            SocketOpName_59, // string
            SocketOpName_60, // string
            SocketOpName_61, // string
            SocketOpName_62, // string
            SocketOpName_63, // string
            SocketOpName_64, // string
            /// <summary>
            /// SocketIpName_1 to SocketIpName_64 take 474 to 537, with SocketIpName_N equal to 473
            /// + N. A SocketOpName_N and the SocketIpName_N with the same number are therefore
            /// always 64 apart.
            /// </summary>
            SocketIpName_1, // string
            SocketIpName_2, // string
            SocketIpName_3, // string
            SocketIpName_4, // string
            SocketIpName_5, // string
            SocketIpName_6, // string
            SocketIpName_7, // string
            SocketIpName_8, // string
            SocketIpName_9, // string
            SocketIpName_10, // string
            SocketIpName_11, // string
            SocketIpName_12, // string
            SocketIpName_13, // string
            SocketIpName_14, // string
            SocketIpName_15, // string
            SocketIpName_16, // string
            SocketIpName_17, // string
            SocketIpName_18, // string
            SocketIpName_19, // string
            SocketIpName_20, // string
            SocketIpName_21, // string
            SocketIpName_22, // string
            SocketIpName_23, // string
            SocketIpName_24, // string
            SocketIpName_25, // string
            SocketIpName_26, // string
            SocketIpName_27, // string
            SocketIpName_28, // string
            SocketIpName_29, // string
            SocketIpName_30, // string
            SocketIpName_31, // string
            SocketIpName_32, // string
            SocketIpName_33, // string
            SocketIpName_34, // string
            SocketIpName_35, // string
            SocketIpName_36, // string
            SocketIpName_37, // string
            SocketIpName_38, // string
            SocketIpName_39, // string
            SocketIpName_40, // string
            SocketIpName_41, // string
            SocketIpName_42, // string
            SocketIpName_43, // string
            SocketIpName_44, // string
            SocketIpName_45, // string
            SocketIpName_46, // string
            SocketIpName_47, // string
            SocketIpName_48, // string
            SocketIpName_49, // string
            SocketIpName_50, // string
            SocketIpName_51, // string
            SocketIpName_52, // string
            SocketIpName_53, // string
            SocketIpName_54, // string
            SocketIpName_55, // string
            SocketIpName_56, // string
            SocketIpName_57, // string
            SocketIpName_58, // string
            SocketIpName_59, // string
            SocketIpName_60, // string
            SocketIpName_61, // string
            SocketIpName_62, // string
            SocketIpName_63, // string
            SocketIpName_64, // string
            /// <summary>
            /// OutputSocketType_1 to OutputSocketType_64 take 538 to 601, with OutputSocketType_N
            /// equal to 537 + N. The enum declares no link between these IDs and the
            /// InputChannelSocketTypes values further down.
            /// </summary>
            OutputSocketType_1,
            OutputSocketType_2,
            OutputSocketType_3,
            OutputSocketType_4,
            OutputSocketType_5,
            OutputSocketType_6,
            OutputSocketType_7,
            OutputSocketType_8,
            OutputSocketType_9,
            OutputSocketType_10,
            OutputSocketType_11,
            OutputSocketType_12,
            OutputSocketType_13,
            OutputSocketType_14,
            OutputSocketType_15,
            OutputSocketType_16,
            OutputSocketType_17,
            OutputSocketType_18,
            OutputSocketType_19,
            OutputSocketType_20,
            OutputSocketType_21,
            OutputSocketType_22,
            OutputSocketType_23,
            OutputSocketType_24,
            OutputSocketType_25,
            OutputSocketType_26,
            OutputSocketType_27,
            OutputSocketType_28,
            OutputSocketType_29,
            OutputSocketType_30,
            OutputSocketType_31,
            OutputSocketType_32,
            OutputSocketType_33,
            OutputSocketType_34,
            OutputSocketType_35,
            OutputSocketType_36,
            OutputSocketType_37,
            OutputSocketType_38,
            OutputSocketType_39,
            OutputSocketType_40,
            OutputSocketType_41,
            OutputSocketType_42,
            OutputSocketType_43,
            OutputSocketType_44,
            OutputSocketType_45,
            OutputSocketType_46,
            OutputSocketType_47,
            OutputSocketType_48,
            OutputSocketType_49,
            OutputSocketType_50,
            OutputSocketType_51,
            OutputSocketType_52,
            OutputSocketType_53,
            OutputSocketType_54,
            OutputSocketType_55,
            OutputSocketType_56,
            OutputSocketType_57,
            OutputSocketType_58,
            OutputSocketType_59,
            OutputSocketType_60,
            OutputSocketType_61,
            OutputSocketType_62,
            OutputSocketType_63,
            OutputSocketType_64,
            /// <summary>
            /// InputSocketType_1 to InputSocketType_64 take 602 to 665, with InputSocketType_N
            /// equal to 601 + N. InputSocketType_64, at 665, is the last value before the MicGain
            /// block.
            /// </summary>
            InputSocketType_1,
            InputSocketType_2,
            InputSocketType_3,
            InputSocketType_4,
            InputSocketType_5,
            InputSocketType_6,
            InputSocketType_7,
            InputSocketType_8,
            InputSocketType_9,
            InputSocketType_10,
            InputSocketType_11,
            InputSocketType_12,
            InputSocketType_13,
            InputSocketType_14,
            InputSocketType_15,
            InputSocketType_16,
            InputSocketType_17,
            InputSocketType_18,
            InputSocketType_19,
            InputSocketType_20,
            InputSocketType_21,
            InputSocketType_22,
            InputSocketType_23,
            InputSocketType_24,
            InputSocketType_25,
            InputSocketType_26,
            InputSocketType_27,
            InputSocketType_28,
            InputSocketType_29,
            InputSocketType_30,
            InputSocketType_31,
            InputSocketType_32,
            InputSocketType_33,
            InputSocketType_34,
            InputSocketType_35,
            InputSocketType_36,
            InputSocketType_37,
            InputSocketType_38,
            InputSocketType_39,
            InputSocketType_40,
            InputSocketType_41,
            InputSocketType_42,
            InputSocketType_43,
            InputSocketType_44,
            InputSocketType_45,
            InputSocketType_46,
            InputSocketType_47,
            InputSocketType_48,
            InputSocketType_49,
            InputSocketType_50,
            InputSocketType_51,
            InputSocketType_52,
            InputSocketType_53,
            InputSocketType_54,
            InputSocketType_55,
            InputSocketType_56,
            InputSocketType_57,
            InputSocketType_58,
            InputSocketType_59,
            InputSocketType_60,
            InputSocketType_61,
            InputSocketType_62,
            InputSocketType_63,
            InputSocketType_64,
            /// <summary>
            /// MicGain_1 to MicGain_64 take 666 to 729, with MicGain_N equal to 665 + N; for
            /// instance, MicGain_10 is 675. The separate MicGainArray entry is not part of this run
            /// and sits at 859.
            /// </summary>
            MicGain_1,
            MicGain_2,
            MicGain_3,
            MicGain_4,
            MicGain_5,
            MicGain_6,
            MicGain_7,
            MicGain_8,
            MicGain_9,
            MicGain_10,
            MicGain_11,
            MicGain_12,
            MicGain_13,
            MicGain_14,
            MicGain_15,
            MicGain_16,
            MicGain_17,
            MicGain_18,
            MicGain_19,
            MicGain_20,
            MicGain_21,
            MicGain_22,
            MicGain_23,
            MicGain_24,
            MicGain_25,
            MicGain_26,
            MicGain_27,
            MicGain_28,
            MicGain_29,
            MicGain_30,
            MicGain_31,
            MicGain_32,
            MicGain_33,
            MicGain_34,
            MicGain_35,
            MicGain_36,
            MicGain_37,
            MicGain_38,
            MicGain_39,
            MicGain_40,
            MicGain_41,
            MicGain_42,
            MicGain_43,
            MicGain_44,
            MicGain_45,
            MicGain_46,
            MicGain_47,
            MicGain_48,
            MicGain_49,
            MicGain_50,
            MicGain_51,
            MicGain_52,
            MicGain_53,
            MicGain_54,
            MicGain_55,
            MicGain_56,
            MicGain_57,
            MicGain_58,
            MicGain_59,
            MicGain_60,
            MicGain_61,
            MicGain_62,
            MicGain_63,
            MicGain_64,
            /// <summary>
            /// PhantomPower_1 to PhantomPower_64 take 730 to 793, with PhantomPower_N equal to 729
            /// + N, so PhantomPower_1 is 730 and PhantomPower_64 is 793. PhantomPowerArray, at 858,
            /// is also outside this run.
            /// </summary>
            PhantomPower_1,
            PhantomPower_2,
            PhantomPower_3,
            PhantomPower_4,
            PhantomPower_5,
            PhantomPower_6,
            PhantomPower_7,
            PhantomPower_8,
            PhantomPower_9,
            PhantomPower_10,
            PhantomPower_11,
            PhantomPower_12,
            PhantomPower_13,
            PhantomPower_14,
            PhantomPower_15,
            PhantomPower_16,
            PhantomPower_17,
            PhantomPower_18,
            PhantomPower_19,
            PhantomPower_20,
            PhantomPower_21,
            PhantomPower_22,
            PhantomPower_23,
            PhantomPower_24,
            PhantomPower_25,
            PhantomPower_26,
            PhantomPower_27,
            PhantomPower_28,
            PhantomPower_29,
            PhantomPower_30,
            PhantomPower_31,
            PhantomPower_32,
            PhantomPower_33,
            PhantomPower_34,
            PhantomPower_35,
            PhantomPower_36,
            PhantomPower_37,
            PhantomPower_38,
            PhantomPower_39,
            PhantomPower_40,
            PhantomPower_41,
            PhantomPower_42,
            PhantomPower_43,
            PhantomPower_44,
            PhantomPower_45,
            PhantomPower_46,
            PhantomPower_47,
            PhantomPower_48,
            PhantomPower_49,
            PhantomPower_50,
            PhantomPower_51,
            PhantomPower_52,
            PhantomPower_53,
            PhantomPower_54,
            PhantomPower_55,
            PhantomPower_56,
            PhantomPower_57,
            PhantomPower_58,
            PhantomPower_59,
            PhantomPower_60,
            PhantomPower_61,
            PhantomPower_62,
            PhantomPower_63,
            PhantomPower_64,
            /// <summary>
            /// LineSwitch_1 to LineSwitch_64 take 794 to 857, with LineSwitch_N equal to 793 + N.
            /// LineSwitch_64, at 857, is the last numbered member, and only the two array entries
            /// follow it.
            /// </summary>
            LineSwitch_1,
            LineSwitch_2,
            LineSwitch_3,
            LineSwitch_4,
            LineSwitch_5,
            LineSwitch_6,
            LineSwitch_7,
            LineSwitch_8,
            LineSwitch_9,
            LineSwitch_10,
            LineSwitch_11,
            LineSwitch_12,
            LineSwitch_13,
            LineSwitch_14,
            LineSwitch_15,
            LineSwitch_16,
            LineSwitch_17,
            LineSwitch_18,
            LineSwitch_19,
            LineSwitch_20,
            LineSwitch_21,
            LineSwitch_22,
            LineSwitch_23,
            LineSwitch_24,
            LineSwitch_25,
            LineSwitch_26,
            LineSwitch_27,
            LineSwitch_28,
            LineSwitch_29,
            LineSwitch_30,
            LineSwitch_31,
            LineSwitch_32,
            LineSwitch_33,
            LineSwitch_34,
            LineSwitch_35,
            LineSwitch_36,
            LineSwitch_37,
            LineSwitch_38,
            LineSwitch_39,
            LineSwitch_40,
            LineSwitch_41,
            LineSwitch_42,
            LineSwitch_43,
            LineSwitch_44,
            LineSwitch_45,
            LineSwitch_46,
            LineSwitch_47,
            LineSwitch_48,
            LineSwitch_49,
            LineSwitch_50,
            LineSwitch_51,
            LineSwitch_52,
            LineSwitch_53,
            LineSwitch_54,
            LineSwitch_55,
            LineSwitch_56,
            LineSwitch_57,
            LineSwitch_58,
            LineSwitch_59,
            LineSwitch_60,
            LineSwitch_61,
            LineSwitch_62,
            LineSwitch_63,
            LineSwitch_64,
            /// <summary>
            /// PhantomPowerArray is 858. It comes after all thirteen 64-member blocks rather than
            /// next to PhantomPower_1 to PhantomPower_64, so it cannot be reached by adding an
            /// offset to that block's first value.
            /// </summary>
            PhantomPowerArray,
            /// <summary>
            /// MicGainArray is 859, the highest value and the last of the 860 members. It has no
            /// trailing comma, so appending a member means adding one here. Enum.IsDefined returns
            /// false for any ushort above 859, which separates such numbers from named IDs.
            /// </summary>
            MicGainArray


        }
        /// <summary>
        /// Three bus modes backed by ushort: MonoChannel is 0, LinkedChannel is 1 and StereoChannel
        /// is 2. As with the IDs above, these values come only from the order of declaration, so
        /// reordering the members changes the number each mode is stored or compared as.
        /// </summary>
        public enum InputChannelBusModes : ushort
        {
            /// <summary>
            /// Because it is 0, MonoChannel is also the default value of the type, so an unset
            /// InputChannelBusModes field reads as MonoChannel.
            /// </summary>
            MonoChannel,
            LinkedChannel,
            StereoChannel,
        }
        /// <summary>
        /// No underlying type is given, so this enum is backed by int and takes four bytes, where
        /// the two ushort enums take two. Its three members take 0, 1 and 2 in declaration order.
        /// </summary>
        public enum InputChannelSocketTypes
        {
            /// <summary>
            /// NotConnected is 0 and therefore the default, so a new field or a freshly allocated
            /// array of this type reads as NotConnected until it is set. XLR_Microphone_P48 is 1
            /// and XLR_Microphone_20dBI_P48 is 2.
            /// </summary>
            NotConnected,
            XLR_Microphone_P48,
            XLR_Microphone_20dBI_P48
        }
        /// <summary>
        /// Two int-backed members, numbered from zero in order: FaderTouch is 0 and FaderValue is
        /// 1. FaderTouch is therefore the default of the type, which an unset field of this enum
        /// will hold.
        /// </summary>
        public enum InputFader
        {
            FaderTouch,
            FaderValue
        }
    }
}
