namespace Galritra.Objects
{
    /// <summary>
    /// SV IDs of the CDC5 wall control buttons, as the 002 copy of the layer controller numbers them.
    /// </summary>
    public enum WallControlSvIds : ushort
    {
        CDC5_Menu1 = 655,
        CDC5_Back1 = 656,
        CDC5_Cue1 = 657,
        CDC5_Up2 = 658
    }
}
