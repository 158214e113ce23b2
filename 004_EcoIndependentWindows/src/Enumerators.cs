using Galritra.Objects;

namespace EcoIndependentWindows
{
    public static class Enumerators
    {
        /// <summary>
        /// Ids the user button window works with: the user option of the go-to button, the base
        /// that custom layer buttons are numbered from (past the last user option), and the first
        /// of the four button set switches of UserButtonObjW.
        /// </summary>
        public enum ESvId
        {
            SV_ID_USR_BT_GOT = (int)UserOption.GoToConsole,
            SV_ID_USR_BT_CSTCOM = (int)UserOption.NumUserOptions,
            SV_ID_USR_BT_SETPG = (int)UserButtonObjW.ButtonSvIds.LSet1
        }
    }
}
