namespace LockdownSetting.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.7.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w" +
            "3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n " +
            " <string>Alt</string>\r\n  <string>;Application</string>\r\n  <string>Ctrl</string>" +
            "\r\n  <string>Escape</string>\r\n  <string>Shift</string>\r\n  <string>Windows</string>" +
            "\r\n  <string>Alt+Esc</string>\r\n  <string>Alt+F4</string>\r\n  <string>Alt+Space</stri" +
            "ng>\r\n  <string>Alt+Tab</string>\r\n  <string>;BrowserBack</string>\r\n  <string>;Browse" +
            "rFavorites</string>\r\n  <string>;BrowserForward</string>\r\n  <string>;BrowserHome</st" +
            "ring>\r\n  <string>;BrowserRefresh</string>\r\n  <string>;BrowserSearch</string>\r\n  <s" +
            "tring>;BrowserStop</string>\r\n  <string>Ctrl+Alt+Del</string>\r\n  <string>Ctrl+Alt+Esc<" +
            "/string>\r\n  <string>Ctrl+Esc</string>\r\n  <string>Ctrl+F4</string>\r\n  <string>Ctrl+T" +
            "ab</string>\r\n  <string>Ctrl+Win+F</string>\r\n  <string>;LaunchApp1</string>\r\n  <stri" +
            "ng>;LaunchApp2</string>\r\n  <string>;LaunchMail</string>\r\n  <string>;LaunchMediaSelec" +
            "t</string>\r\n  <string>LShift+LAlt+NumLock</string>\r\n  <string>LShift+LAlt+PrintScrn</s" +
            "tring>\r\n  <string>;MediaNext</string>\r\n  <string>;MediaPlayPause</string>\r\n  <strin" +
            "g>;MediaPrev</string>\r\n  <string>;MediaStop</string>\r\n  <string>Shift+Ctrl+Esc</strin" +
            "g>\r\n  <string>VolumeDown</string>\r\n  <string>VolumeMute</string>\r\n  <string>VolumeU" +
            "p</string>\r\n  <string>;Win+-</string>\r\n  <string>;Win+,</string>\r\n  <string>;Win+." +
            "</string>\r\n  <string>;Win+/</string>\r\n  <string>;Win++</string>\r\n  <string>;Win+B</" +
            "string>\r\n  <string>;Win+Break</string>\r\n  <string>;Win+C</string>\r\n  <string>;Win+D" +
            "</string>\r\n  <string>;Win+Down</string>\r\n  <string>;Win+E</string>\r\n  <string>;Win+" +
            "Enter</string>\r\n  <string>;Win+Esc</string>\r\n  <string>;Win+F</string>\r\n  <string>;" +
            "Win+F1</string>\r\n  <string>;Win+H</string>\r\n  <string>;Win+Home</string>\r\n  <string" +
            ">;Win+I</string>\r\n  <string>;Win+J</string>\r\n  <string>;Win+K</string>\r\n  <string>;W" +
            "in+L</string>\r\n  <string>;Win+Left</string>\r\n  <string>;Win+M</string>\r\n  <string>;W" +
            "in+O</string>\r\n  <string>;Win+P</string>\r\n  <string>;Win+PageDown</string>\r\n  <strin" +
            "g>;Win+PageUp</string>\r\n  <string>;Win+Q</string>\r\n  <string>Win+R</string>\r\n  <stri" +
            "ng>;Win+Right</string>\r\n  <string>;Win+Shift+Down</string>\r\n  <string>;Win+Shift+Left" +
            "</string>\r\n  <string>;Win+Shift+Right</string>\r\n  <string>;Win+Shift+Up</string>\r\n " +
            " <string>;Win+Space</string>\r\n  <string>;Win+T</string>\r\n  <string>Win+Tab</string>\r" +
            "\n  <string>;Win+U</string>\r\n  <string>;Win+Up</string>\r\n  <string>;Win+V</string>\r\n" +
            "  <string>;Win+W</string>\r\n  <string>;Win+Z</string>\r\n  <string>;Shift+Win</string>\r\n" +
            "  <string>;Alt+Win</string>\r\n  <string>;Ctrl+Win</string>\r\n  <string>;F21</string>\r\n" +
            "</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection KeyboardFilterSimplicityKeys {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["KeyboardFilterSimplicityKeys"]));
            }
            set {
                this["KeyboardFilterSimplicityKeys"] = value;
            }
        }
    }
}
