/*
 * Holds the whole lockdown configuration as one object tree that XmlSerializer writes to and reads
 * from XML. XmlElement names fix the element tags, and XmlIgnore marks values known only at run
 * time, such as whether a drive or radio exists. ApplicationSettingsData is the root, and its
 * nested classes and the sibling DiskStatus, OverlayInfo and OptionItem types are its branches.
 * Each member starts with a default, so a fresh instance, or a file missing some elements, still
 * yields non-null members. CreateCustomWEBBrowserSettings normalises the web page rotation
 * settings in place, and CloneCustomWEBBrowserSettingDataCollection copies the page list through a
 * serializer round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LockdownSetting
{
    /// <summary>適用される設定の内容クラス</summary>
    [Serializable]
    public class ApplicationSettingsData
    {
        // CustomWEBBrowserSetting defalt iE FilePath.
        private const string STR_DEF_CUSTOMBROWSER_PATH = "%EXECUTEPATH%\\CustomBrowser.exe";
        // CustomWEBBrowserSetting defalt DisplayTime.
        public const int INT_DEF_DISPLAY_TIME = 30 ;
        // CustomWEBBrowserSetting defalt BrowserEmulation.
        public const int INT_DEF_BROWSEREMULATION = 11000;
        public const int INT_DEF_BROWSEREMULATION_EDGE = 11001;
        // 基本機能の設定情報を格納する
        [XmlElement("DiskProtection")]
        public DiskProtection diskProtection { get; set; } = new DiskProtection();
        [XmlElement("StartupSettings")]
        public StartupSettings startupSettings { get; set; } = new StartupSettings();
        /// <summary>
        /// XmlSerializer matches elements by name, so changing this tag string would stop
        /// previously saved files from filling this property; the same holds for every XmlElement
        /// name in this tree.
        /// </summary>
        [XmlElement("KeybordLimitation")]
        public KeybordLimitation keybordLimitation { get; set; } = new KeybordLimitation();
        [XmlElement("OtherSettings")]
        public OtherSettings otherSettings { get; set; } = new OtherSettings();
        [XmlElement("CustomWEBBrowserSetting")]
        public CustomWEBBrowserSettingClass customWEBBrowserSetting { get; set; } = new CustomWEBBrowserSettingClass();

        // オプションの設定情報を格納する
        [XmlIgnore]
        public ObservableCollection<KeyFilterSettingViewModel> _keyFilterDataCollection = new ObservableCollection<KeyFilterSettingViewModel>();
        /// <summary>
        /// The key filter view-model collection above is XmlIgnore and a plain field, so it is
        /// never written to or read from the file.
        /// </summary>
        [XmlElement("OptionItems")]
        public OptionItemList optionItems { get; set; } = new OptionItemList();

        // デフォルトコンストラクタ
        public ApplicationSettingsData()
        {
        }

        /// <summary>
        /// Rewrites DefaultDisplayTime and BrowserEmulation as canonical integer strings, then
        /// replaces Data with what ReMakeUrlList returns for the clamped time. Returns true when
        /// all steps finish and false if any throws; steps already done before the throw stay
        /// applied.
        /// </summary>
        public bool CreateCustomWEBBrowserSettings()
        {
            try
            {
                int defaultDisplayTime = INT_DEF_DISPLAY_TIME;
                // TryParse leaves 0 in the out variable when it fails, so the default is assigned
                // again; a null, empty or non-numeric value such as "abc" becomes 30.
                if (!Int32.TryParse(this.customWEBBrowserSetting.DefaultDisplayTime, out defaultDisplayTime))
                {
                    defaultDisplayTime = INT_DEF_DISPLAY_TIME;
                }
                // Clamps into 1..60: "0" or "-5" gives 1, "90" gives 60, "15" stays 15.
                defaultDisplayTime = Math.Max(defaultDisplayTime, CustomWEBBrowserSettings.MIN_DISPLAY_TIME);
                defaultDisplayTime = Math.Min(defaultDisplayTime, CustomWEBBrowserSettings.MAX_DISPLAY_TIME);
                // Writing the number back normalises the stored text, so " 15 " is saved as "15".
                this.customWEBBrowserSetting.DefaultDisplayTime = defaultDisplayTime.ToString();

                int browserEmulation = INT_DEF_BROWSEREMULATION;
                // Unlike the display time this value gets no range check; any integer text is kept
                // as parsed and anything unparsable becomes 11000.
                if (!Int32.TryParse(this.customWEBBrowserSetting.BrowserEmulation, out browserEmulation))
                {
                    browserEmulation = INT_DEF_BROWSEREMULATION;
                }
                this.customWEBBrowserSetting.BrowserEmulation = browserEmulation.ToString();

                // ReMakeUrlList receives the already clamped time, never the raw text, and the
                // property is reassigned with whatever it returns.
                this.customWEBBrowserSetting.Data = CustomWEBBrowserSettings.ReMakeUrlList(this.customWEBBrowserSetting.Data, defaultDisplayTime);
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 受け取った CustomWEBBrowserSettingViewModelコレクションのディープコピーを作る
        /// </summary>
        public static ObservableCollection<CustomWEBBrowserSettingViewModel> CloneCustomWEBBrowserSettingDataCollection(ObservableCollection<CustomWEBBrowserSettingViewModel> source)
        {
            try
            {
                if(source == null)
                {
                    return null;
                }

                ObservableCollection<CustomWEBBrowserSettingViewModel> clone;
                // DataContractSerializer accepts the [Serializable] item type and copies its
                // fields, so uriData and displaySec are duplicated while the NonSerialized
                // PropertyChanged handlers are not; every cloned item starts with no subscribers.
                DataContractSerializer serializer = new DataContractSerializer(typeof(ObservableCollection<CustomWEBBrowserSettingViewModel>));

                using (MemoryStream ms = new MemoryStream())
                {
                    serializer.WriteObject(ms, source);
                    // Rewinds the stream that WriteObject left at its end; without this,
                    // ReadObject would start reading at the end and fail.
                    ms.Position = 0;
                    clone = (ObservableCollection<CustomWEBBrowserSettingViewModel>)serializer.ReadObject(ms);
                }
                return clone;
            }
            catch (Exception)
            {
            }
            // Reached only when serialization throws, so a null result means either a null source
            // or a failed copy and callers cannot tell which.
            return null;
        }

        /// <summary>
        /// 受け取った ApplicationSettingsData src, dst 各メンバー変数の値をコピーする
        /// </summary>
        public static ApplicationSettingsData CloneDeepCopy(ApplicationSettingsData src, ApplicationSettingsData dst)
        {
            try
            {
                if (src == null)
                {
                    return null;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>CustomWEBBrowserSetting 内部クラス</summary>
        [Serializable]
        public class CustomWEBBrowserSettingClass
        {
            public string FilePath { get; set; } = ApplicationSettingsData.STR_DEF_CUSTOMBROWSER_PATH;
            /// <summary>
            /// Numbers are kept as text here, which is why CreateCustomWEBBrowserSettings parses
            /// and rewrites DefaultDisplayTime and BrowserEmulation before use.
            /// </summary>
            public string DefaultDisplayTime { get; set; } = ApplicationSettingsData.INT_DEF_DISPLAY_TIME.ToString();
            public string BrowserEmulation { get; set; } = ApplicationSettingsData.INT_DEF_BROWSEREMULATION.ToString();

            /// <summary>
            /// XmlElement on a collection writes each entry as a repeated Data element directly
            /// inside CustomWEBBrowserSetting, with no wrapper, each carrying its public URIData
            /// and DisplaySec.
            /// </summary>
            [XmlElement("Data")]
            public ObservableCollection<CustomWEBBrowserSettingViewModel> Data { get; set; } = new ObservableCollection<CustomWEBBrowserSettingViewModel>();
        }

        /// <summary>KeyFilterSetting 内部クラス</summary>
        [Serializable]
        public class KeyFilterSettingClass
        {
            /// <summary>
            /// Each key is its own KeyName element; the exclude list uses the same tag under its
            /// own parent, so the two lists are told apart only by KeyFilterKey versus
            /// KeyFilterExcludeKey.
            /// </summary>
            [XmlElement("KeyName")]
            public List<string> listKeys { get; set; } = new List<string>();
        }

        /// <summary>KeyFilterExcludeKey 内部クラス</summary>
        [Serializable]
        public class KeyFilterExcludeKeyClass
        {
            [XmlElement("KeyName")]
            public List<string> listKeys { get; set; } = new List<string>();
        }

        /// <summary>DiskProtection 内部クラス</summary>
        [Serializable]
        public class DiskProtection
        {
            /// <summary>
            /// Each drive carries only its Checked flag into the file; Exists and IsEnabled on
            /// DiskStatus are XmlIgnore and come back false after loading.
            /// </summary>
            [XmlElement("DriveC")]
            public DiskStatus C { get; set; } = new DiskStatus();
            [XmlElement("DriveD")]
            public DiskStatus D { get; set; } = new DiskStatus();
            [XmlElement("DriveE")]
            public DiskStatus E { get; set; } = new DiskStatus();
            [XmlElement("OverlayInfo")]
            public OverlayInfo overlayInfo { get; set; } = new OverlayInfo();
        }

        /// <summary>StartupSettings 内部クラス</summary>
        [Serializable]
        public class StartupSettings
        {
            /// <summary>Application 内部クラス</summary>
            [Serializable]
            public class Application
            {
                /// <summary>
                /// Stored as the enum's numeric value as text ("0" for Desktop), like Action below.
                /// </summary>
                public string Kind { get; set; } = ((int)StartupAppKind.Desktop).ToString();
                public string Path { get; set; } = "";
            }

            /// <summary>ExecUser 内部クラス</summary>
            [Serializable]
            public class ExecUser
            {
                public string Name { get; set; } = "";
                public bool AutoLogon { get; set; } = true;
            }

            /// <summary>WhenTheShellExits 内部クラス</summary>
            [Serializable]
            public class WhenTheShellExits
            {
                public string Action { get; set; } = ((int)ShellExitsAction.RestartDevice).ToString();
            }

            [XmlElement("Application")]
            public Application application { get; set; } = new Application();
            [XmlElement("ExecUser")]
            public ExecUser execUser { get; set; } = new ExecUser();
            [XmlElement("WhenTheShellExits")]
            public WhenTheShellExits whenTheShellExits { get; set; } = new WhenTheShellExits();
        }

        /// <summary>キーボード制限 内部クラス</summary>
        [Serializable]
        public class KeybordLimitation
        {
            /// <summary>
            /// Defaults to false, so filtering is off unless the file says otherwise.
            /// </summary>
            public bool Enabled { get; set; }
            [XmlElement("KeyFilterExcludeKey")]
            public KeyFilterExcludeKeyClass KeyFilterExcludeKey { get; set; } = new KeyFilterExcludeKeyClass();
            [XmlElement("KeyFilterKey")]
            public KeyFilterSettingClass KeyFilterKey { get; set; } = new KeyFilterSettingClass();
        }

        /// <summary>その他設定 内部クラス</summary>
        [Serializable]
        public class OtherSettings
        {
            public bool EnabledToastBalloon { get; set; }
            public bool EnabledUSBStorage { get; set; }
            public bool EnabledDriverDelivery { get; set; }
            public bool EnabledVBSSecurity { get; set; }
            public bool EnabledWLAN { get; set; }
            public bool EnabledBluetooth { get; set; }
            public bool EnabledTaskbar { get; set; }
            public int BacklightValue { get; set; } = 50;                            /* 指定のバックライト輝度値、初期値は50に設定        */
            public int BacklightValueOrg { get; set; } = 50;                         /* 直前のバックライト輝度値、初期値は50に設定       */
            /// <summary>
            /// WLANExists and BluetoothExists are never written and read back as false after
            /// loading.
            /// </summary>
            [XmlIgnore]
            public bool WLANExists { get; set; }
            [XmlIgnore]
            public bool BluetoothExists { get; set; }
        }
    }

    /// <summary>ドライブ状態を格納する</summary>
    [Serializable]
    public class DiskStatus
    {
        [XmlIgnore]
        public bool Exists { get; set; }
        [XmlElement("Checked")]
        public bool IsChecked { get; set; }
        [XmlIgnore]
        public bool IsEnabled { get; set; }
    }

    /// <summary>オーバーレイの設定を格納する</summary>
    [Serializable]
    public class OverlayInfo
    {
        /// <summary>
        /// Const fields are not serialized; only IsRAM, Passthrough and SizeGB appear in the file.
        /// </summary>
        public const int DEF_SIZE = 0;
        public const string KIND_RAM = "Memory";
        public const string KIND_DISK = "Disk";
        public const string KIND_RAM_UI = "RAM";
        public const string KIND_DISK_UI = "ディスク";
        public const string PASSTHROUGH_ON = "ON";
        public const string PASSTHROUGH_OFF = "OFF";

        /// <summary>
        /// xmlファイルにTrue/False(boolean)が格納される。
        /// Kind の属性値として、ExecType.RAM=true / ExecType.Disk=falseを格納
        /// </summary>
        [XmlElement("RAM")]
        public bool IsRAM { get; set; } = true;
        /// <summary>
        /// xmlファイルにTrue/False(boolean)が格納される。
        /// </summary>
        [XmlElement("Passthrough")]
        public bool Passthrough { get; set; } = false;

        /// <summary>
        /// xmlファイルにDEF_SIZE=0（文字列）が格納される。属性値はString型
        /// </summary>
        [XmlElement("SizeGB")]
        public string SizeGB { get; set; } = DEF_SIZE.ToString();

    }

    /// <summary>Forms.OpenFileDialog, OpenFileDialog, Forms.FolderBrowserDialogから実行ファイルの
    /// フルパスを格納する内部クラス</summary>
    [Serializable]
    public class OptionItemData
    {
        public string ExePath { get; set; }
        public string Text { get; set; }
        public string Detail { get; set; }

        /// <summary>デフォルトコンストラクタ</summary>
        public OptionItemData()
        {
            // XmlSerializer creates items through this constructor, and the empty strings mean any
            // element missing from the file loads as "" rather than null.
            this.ExePath = "";
            this.Text = "";
            this.Detail = "";
        }

        /// <summary>引数コンストラクタ</summary>
        public OptionItemData(string exePath, string text, string detail)
        {
            // The path passes through Utils.ExpandFilePath here; items loaded by XmlSerializer go
            // through the parameterless constructor and the setter instead, so their ExePath stays
            // exactly as written in the file.
            this.ExePath = Utils.ExpandFilePath(exePath);
            this.Text = text;
            this.Detail = detail;
        }
    }

    /// <summary>OptionItemData の一覧を格納する内部クラス</summary>
    [Serializable]
    public class OptionItemList
    {
        /// <summary>
        /// A public field with XmlElement, so each entry becomes a repeated Item element directly
        /// under OptionItems.
        /// </summary>
        [XmlElement("Item")]
        public List<OptionItemData> optionItemData = new List<OptionItemData>();
    }

    /// <summary>
    ///  CustomWEBBrowserSetting ViewDataに設定する
    /// </summary>
    [Serializable]
    public class CustomWEBBrowserSettingViewModel : INotifyPropertyChanged
    {
        private string uriData;
        private int displaySec;

        public string URIData
        {
            get => this.uriData;
            set
            {
                // Raises PropertyChanged only on a real change; string != compares contents, so
                // assigning an equal string fires nothing.
                if (value != this.uriData)
                {
                    this.uriData = value;
                    this.NotifyPropertyChanged("URIData");
                }
            }
        }
        public int DisplaySec
        {
            get => this.displaySec;
            set
            {
                // Same change check for the integer, so setting the current number again raises no
                // notification.
                if (!value.Equals(this.displaySec))
                {
                    this.displaySec = value;
                    this.NotifyPropertyChanged("DisplaySec");
                }
            }
        }

        public enum ButtonType
        {
            TYPE_SELECTALL,
            TYPE_OTHER
        }

        /// <summary>
        /// field: targets the compiler-made delegate field, so binary and data-contract
        /// serialization skip the subscribers; XmlSerializer ignores events anyway.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(String info)
        {
            // The null-conditional call skips raising when nobody is subscribed, which is the
            // state of every freshly deserialized or cloned item.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}
