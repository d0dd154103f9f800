namespace LockdownSetting.Properties {
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というツールを使って自動生成されました
    // (これは VS 2008 の推奨ツールです)。
    // 
    // 新しい文字列項目を追加するには、
    // .ResX ファイルを編集して、/str オプションを指定して ResGen をもう一度実行するか、
    // または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスが使用するキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LockdownSetting.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての検索リソースの
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string MSG_INITIALIZE_ERROR {
            get {
                return ResourceManager.GetString("MSG_INITIALIZE_ERROR", resourceCulture);
            }
        }

        internal static string MSG_INPUT_VALUE_ERROR {
            get {
                return ResourceManager.GetString("MSG_INPUT_VALUE_ERROR", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_CWB {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_CWB", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_ERROR {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_ERROR", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_ERROR_OVERLAY_NOT_RETRIEVED {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_ERROR_OVERLAY_NOT_RETRIEVED", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_INVALID {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_INVALID", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_OVER {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_OVER", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_KF {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_KF", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_SETTING_ERROR {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_SETTING_ERROR", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_SL {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_SL", resourceCulture);
            }
        }

        internal static string MSG_LOCKDOWN_UWF {
            get {
                return ResourceManager.GetString("MSG_LOCKDOWN_UWF", resourceCulture);
            }
        }

        internal static string MSG_REBOOT_CONFIRM {
            get {
                return ResourceManager.GetString("MSG_REBOOT_CONFIRM", resourceCulture);
            }
        }

        internal static string MSG_TITLE {
            get {
                return ResourceManager.GetString("MSG_TITLE", resourceCulture);
            }
        }

        internal static string MSG_UWF_C_PROTECTED {
            get {
                return ResourceManager.GetString("MSG_UWF_C_PROTECTED", resourceCulture);
            }
        }

        internal static string MSG_UWF_DISABLED {
            get {
                return ResourceManager.GetString("MSG_UWF_DISABLED", resourceCulture);
            }
        }

        internal static string MSG_UWF_ERROR {
            get {
                return ResourceManager.GetString("MSG_UWF_ERROR", resourceCulture);
            }
        }

        internal static string MSG_UWF_ERROR2 {
            get {
                return ResourceManager.GetString("MSG_UWF_ERROR2", resourceCulture);
            }
        }

        internal static string MSG_UWF_INVALID {
            get {
                return ResourceManager.GetString("MSG_UWF_INVALID", resourceCulture);
            }
        }

        internal static string STR_ALL_SELECT {
            get {
                return ResourceManager.GetString("STR_ALL_SELECT", resourceCulture);
            }
        }
    }
}
