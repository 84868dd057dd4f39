namespace TalvaZa.Properties {
    
    
    /// <summary>
    ///   User-scoped settings, kept between sessions by <see cref="global::System.Configuration.ApplicationSettingsBase.Save"/>.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PreferredSetting {
            get {
                return ((bool)(this["PreferredSetting"]));
            }
            set {
                this["PreferredSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckGrid {
            get {
                return ((bool)(this["CheckGrid"]));
            }
            set {
                this["CheckGrid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int GridIndex {
            get {
                return ((int)(this["GridIndex"]));
            }
            set {
                this["GridIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CycleAddSetting {
            get {
                return ((int)(this["CycleAddSetting"]));
            }
            set {
                this["CycleAddSetting"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point InternalCloneWindowLocation {
            get {
                return ((global::System.Drawing.Point)(this["InternalCloneWindowLocation"]));
            }
            set {
                this["InternalCloneWindowLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point PierecedDataWindowLocation {
            get {
                return ((global::System.Drawing.Point)(this["PierecedDataWindowLocation"]));
            }
            set {
                this["PierecedDataWindowLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point AddPierceComponentsWindowLocation {
            get {
                return ((global::System.Drawing.Point)(this["AddPierceComponentsWindowLocation"]));
            }
            set {
                this["AddPierceComponentsWindowLocation"] = value;
            }
        }
    }
}
