/*
 * Exposes the application's persisted Settings.Default values as named properties. Changes stay in
 * memory until Save writes them.
 */
using System;
using TalvaZa.Properties;


namespace TalvaZa.UFuncs.AddFasteners
{
    public static class UserSettings
    {
        public static bool CheckPreferred
        {
            get => Settings.Default.PreferredSetting;
            set => Settings.Default.PreferredSetting = value;
        }

        public static bool CheckGrid
        {
            get => Settings.Default.CheckGrid;
            set => Settings.Default.CheckGrid = value;
        }

        public static SettingsCycladd CycleAdd
        {
            // The stored int is cast without a range check, so an unknown number yields an
            // undefined enum value.
            get => (SettingsCycladd) Settings.Default.CycleAddSetting;
            set => Settings.Default.CycleAddSetting = (int)value;
        }

        public static bool IsIndexValid(int index)
        {
            // Only 0 through 9 are accepted. For example, 10 or -1 makes the GridSpacingIndex
            // setter throw and leaves the stored index unchanged.
            return index >= 0 && !(index > 9);
        }

        public static int GridSpacingIndex
        {
            get => Settings.Default.GridIndex;
            set
            {
                if(!IsIndexValid(value)) throw new ArgumentOutOfRangeException();
                Settings.Default.GridIndex = value;
            }
        }

        public static void Save() => Settings.Default.Save();
    }
}
