namespace website_spelling_checker.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.example.com")]
        public string LastWebsiteEntered {
            get {
                return ((string)(this["LastWebsiteEntered"]));
            }
            set {
                this["LastWebsiteEntered"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int RequestDelayCount {
            get {
                return ((int)(this["RequestDelayCount"]));
            }
            set {
                this["RequestDelayCount"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForCommonSpellingMistakes {
            get {
                return ((bool)(this["CheckForCommonSpellingMistakes"]));
            }
            set {
                this["CheckForCommonSpellingMistakes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckForEnglishOnlySpellingMistakes {
            get {
                return ((bool)(this["CheckForEnglishOnlySpellingMistakes"]));
            }
            set {
                this["CheckForEnglishOnlySpellingMistakes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckForAmericanOnlySpellingMistakes {
            get {
                return ((bool)(this["CheckForAmericanOnlySpellingMistakes"]));
            }
            set {
                this["CheckForAmericanOnlySpellingMistakes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckPTagsOnly {
            get {
                return ((bool)(this["CheckPTagsOnly"]));
            }
            set {
                this["CheckPTagsOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CheckAllHTML {
            get {
                return ((bool)(this["CheckAllHTML"]));
            }
            set {
                this["CheckAllHTML"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        public int ConcurrentRequestTaskCount {
            get {
                return ((int)(this["ConcurrentRequestTaskCount"]));
            }
            set {
                this["ConcurrentRequestTaskCount"] = value;
            }
        }
    }
}
