namespace MelriRa.GUIControls
{
    /// <summary>
    /// Colour of a VCA assign button; the colour arrives as an int.
    /// </summary>
    public enum VcaAssignColorType
    {
        RedColor,
        YellowColor,
        GreenColor,
        BrownColor,
        BlueColor,
        PinkColor,
        PurpleColor,
        MagentaColor,
        CyanColor,
        LightGreenColour,
        VIBlueColor,
        VILemonColour,
        VIGreenColour,
        OrangeColour,
        Salmon,
        VILightBlue,
        LightGray,
    }
}
