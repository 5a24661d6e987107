namespace Rendario.Stitching.PerformanceTester.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string TileSize {
            get {
                return ((string)(this["TileSize"]));
            }
            set {
                this["TileSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string NumColumns {
            get {
                return ((string)(this["NumColumns"]));
            }
            set {
                this["NumColumns"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string NumRows {
            get {
                return ((string)(this["NumRows"]));
            }
            set {
                this["NumRows"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string OverlapX {
            get {
                return ((string)(this["OverlapX"]));
            }
            set {
                this["OverlapX"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string OverlapY {
            get {
                return ((string)(this["OverlapY"]));
            }
            set {
                this["OverlapY"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Temp\\stitchtest.raw")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BlendingPath {
            get {
                return ((string)(this["BlendingPath"]));
            }
            set {
                this["BlendingPath"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("C:\\Temp\\ImagePyramid")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string BlendingPathHDview {
            get {
                return ((string)(this["BlendingPathHDview"]));
            }
            set {
                this["BlendingPathHDview"] = value;
            }
        }
    }
}
