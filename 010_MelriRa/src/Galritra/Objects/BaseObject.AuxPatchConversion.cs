/*
 * Translates between small numeric aux patch codes and the InputAudioPatch and OutputAudioPatch
 * enum values with fixed switch tables. Input codes are only decoded here, while output patches go
 * both ways: ConvertAuxOutputPatch encodes an enum value as a code and RevConvertAuxOutputPatch
 * decodes it. The methods are static and share no state.
 */
using System.Windows.Threading;

namespace Galritra.Objects
{
  public partial class BaseObject : DispatcherObject
  {
    /// <summary>
    /// Codes 0 to 4 map to input patches; any other code, such as 7, yields InputNotAssigned.
    /// </summary>
    public static InputAudioPatch RevConvertAuxInputPatch(ushort NewPatchData)
    {
      switch (NewPatchData)
      {
        case 0:
          return InputAudioPatch.Oscillator_10Hz;

        case 1:
          return InputAudioPatch.Oscillator_1kHz;

        case 2:
          return InputAudioPatch.Oscillator_10KHz;

        case 3:
          return InputAudioPatch.TalkBack_Mic_In;

        case 4:
          return InputAudioPatch.TalkBack_Line_In;

        default:
          return InputAudioPatch.InputNotAssigned;
      }
    }

    public static ushort ConvertAuxOutputPatch(ushort NewPatchData)
    {
      // The ushort is cast to the enum as is, so it must already hold an OutputAudioPatch value
      // and not an aux code.
      switch ((OutputAudioPatch)NewPatchData)
      {
        case OutputAudioPatch.MonitorCard_Output_Left:
          return 0;

        case OutputAudioPatch.MonitorCard_Output_Right:
          return 1;

        case OutputAudioPatch.MonitorCard_Output_Wedge:
          return 2;

        case OutputAudioPatch.TalkBack_Out:
          return 3;

        case OutputAudioPatch.OSC_Out:
          return 4;

        case OutputAudioPatch.MonitorCard_Output_Left_Phones:
          return 5;

        case OutputAudioPatch.MonitorCard_Output_Right_Phones:
          return 6;

        // Any unlisted value also gives 0, which RevConvertAuxOutputPatch reads back as
        // MonitorCard_Output_Left.
        default:
          return 0;
      }
    }

    /// <summary>
    /// Reverses ConvertAuxOutputPatch for codes 0 to 6; for example, 4 gives OSC_Out and 9 gives
    /// OutputNotAssigned.
    /// </summary>
    public static OutputAudioPatch RevConvertAuxOutputPatch(ushort NewPatchData)
    {
      switch (NewPatchData)
      {
        case 0:
          return OutputAudioPatch.MonitorCard_Output_Left;

        case 1:
          return OutputAudioPatch.MonitorCard_Output_Right;

        case 2:
          return OutputAudioPatch.MonitorCard_Output_Wedge;

        case 3:
          return OutputAudioPatch.TalkBack_Out;

        case 4:
          return OutputAudioPatch.OSC_Out;

        case 5:
          return OutputAudioPatch.MonitorCard_Output_Left_Phones;

        case 6:
          return OutputAudioPatch.MonitorCard_Output_Right_Phones;

        default:
          return OutputAudioPatch.OutputNotAssigned;
      }
    }
  }
}
