namespace Etype_CentreSurface
{
    /// <summary>
    /// The state variable type of a row in AutoVcaGroupObj.SvIdInitTable; the constructor builds
    /// the matching AutoStateVars class for each row.
    /// </summary>
    public static class AutoType
    {
        public const ushort AutoTypeBlock = 8;
        public const ushort AutoTypeString = 1;
        public const ushort AutoTypeFrequency = 2;
        public const ushort AutoTypeGain = 3;
        public const ushort AutoTypeGain16 = 4;
        public const ushort AutoTypeSwitch = 5;
        public const ushort AutoTypeWideString = 6;
        public const ushort AutoTypeTime = 7;
    }
}
