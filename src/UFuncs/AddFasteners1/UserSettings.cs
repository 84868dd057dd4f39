/*
 * Static pass-through to the application's stored settings for the preferred and grid flags and
 * the grid spacing index; changes persist only after Save is called.
 */
using System;

namespace TalvaZa.UFuncs.AddFasteners1
{
    public static class UserSettings
    {
        public static bool CheckPreferred
        {
            get => Properties.Settings.Default.PreferredSetting;
            set => Properties.Settings.Default.PreferredSetting = value;
        }
        public static bool CheckGrid
        {
            get => Properties.Settings.Default.CheckGrid;
            set => Properties.Settings.Default.CheckGrid = value;
        }
        /// <summary>
        /// Always returns SettingsCycladd.CycleAdd; the setter discards the value it is given.
        /// </summary>
        public static src.UFuncs.AddFasteners1.SettingsCycladd CycleAdd { get => src.UFuncs.AddFasteners1.SettingsCycladd.CycleAdd; set { } }
        /// <summary>
        /// The valid range is 0 to 9 inclusive; for example 9 passes and 10 fails.
        /// </summary>
        public static bool IsIndexValid(int index) => index >= 0 && index <= 9;

        public static int GridSpacingIndex
        {
            get => Properties.Settings.Default.GridIndex;
            set
            {
                // An out-of-range value throws before anything is stored, so the saved index stays
                // unchanged.
                if (!IsIndexValid(value)) throw new ArgumentOutOfRangeException();
                Properties.Settings.Default.GridIndex = value;
            }
        }
        public static void Save()
        {
            Properties.Settings.Default.Save();
        }
    }
}
