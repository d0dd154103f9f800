/*
 * Drives the Windows lockdown features (Unified Write Filter with its overlay and per-volume
 * protection, Keyboard Filter predefined keys and Shell Launcher), plus brightness, WLAN,
 * Bluetooth and taskbar, by running PowerShell functions loaded from the Script folder. The
 * constructor reads LockdownSetting.ini for the desktop options, the excluded keys, the custom
 * browser and the shell launcher user name. LoadScripts then builds a session state in which each
 * .ps1 file becomes a function, and SetupExecPolicy may switch the CurrentUser execution policy to
 * Unrestricted, which RestoreExecPolicy later puts back. GetSettings runs the query helpers in one
 * runspace and caches their answers in fields exposed by read-only properties. The Set methods
 * each open a fresh runspace from the same session state, and most refuse to run until LoadScripts
 * has succeeded and GetSettings has left the matching status non-null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using Microsoft.Win32;

namespace LockdownSetting
{
    /// <summary>
    /// An instance caches the status read by GetSettings, and the public getters return those
    /// cached values. They stay null, false or -1 until GetSettings succeeds, and none of the Set
    /// methods writes back into them, so GetSettings must be run again to see the effect of a
    /// change.
    /// </summary>
    public class Lockdown
    {
        // スクリプトフォルダ
        public const string SCRIPT_FOLDER = "Script";

        // 実行ポリシー「無制限」
        private const string EXECUTION_POLICY_UNRESTRICTED = "Unrestricted";

        // iniファイル名
        private const string INI_FILE_NAME = "LockdownSetting.ini";

        // datファイル名
        public const string DAT_FILE_NAME = "LockdownSetting.dat";

        // シャトダウン時の動作
        public enum SHELL_LAUNCHER_ACTION
        {
            /// <summary>
            /// These numbers are the DefaultAction codes: SetShellLauncher sends 0 or 2 as an int,
            /// and GetShellLauncherStatus maps the strings "0", "1" and "2" back, treating anything
            /// else, 3 included, as DO_NOTHING.
            /// </summary>
            RESTART_SHELL = 0,
            RESTART_SYSTEM = 1,
            SHUTDOWN = 2,
            DO_NOTHING = 3
        };

        // iniファイル[Options]セクション
        private const string INI_SECTION_OPTIONS = "Options";
        /// <summary>
        /// The patterns take a 1-based number, so loop index 0 becomes Exe1, Text1 and Img1, and
        /// the last of the MAX_OPTIONS slots is Exe7.
        /// </summary>
        private const string INI_KEY_EXE = "Exe{0}";
        private const string INI_KEY_TEXT = "Text{0}";
        private const string INI_KEY_IMAGE = "Img{0}";
        // Options入力制限
        private const int MAX_OPTIONS = 7;

        // iniファイル[KeyboardFilter]
        private const string INI_SECTION_KEYBOARD_FILTER = "KeyboardFilter";
        /// <summary>
        /// Filled with index + 1, which gives ExcludeKey1 through ExcludeKey100.
        /// </summary>
        private const string INI_KEY_EXCLUDEKEY = "ExcludeKey{0}";
        // 除外キー入力制限
        private const int MAX_EXCLUDEKEYS = 100;

        // iniファイル[CustomBrowser]
        private const string INI_SECTION_CUSTOMBROWSER = "CustomBrowser";
        /// <summary>
        /// FilePath is passed through Utils.ExpandFilePath before it is stored. BrowserEmulation is
        /// read as an integer, and its default of -1 means it is not set.
        /// </summary>
        private const string INI_KEY_FILEPATH = "FilePath";
        private const string INI_KEY_BROWSER_EMULATION = "BrowserEmulation";

        // IExplorer.exeのブラウザエミュレーション機能レジストリサブキー
        private const string REG_SUBKEY_BROWSER_EMULATION = "SOFTWARE\\Microsoft\\Internet Explorer\\MAIN\\FeatureControl\\FEATURE_BROWSER_EMULATION";

        // iniファイル[UserInfo]
        public const string INI_SECTION_USER_INFO = "UserInfo";
        /// <summary>
        /// Read in the constructor and sent as SLCUserName to both the shell launcher status query
        /// and the shell launcher setter.
        /// </summary>
        public const string INI_KEY_SHELL_LAUNCHER_USER_NAME = "ShellLauncherUserName";

        // iniファイル[ToolTitle]
        public const string INI_SECTION_TOOLTITLE = "ToolTitle";
        public const string INI_KEY_TOOLTITLE_TEXT = "Text";
        public const string INI_KEY_TOOLTITLE_FONT_LINE1 = "FontLine1";
        public const string INI_KEY_TOOLTITLE_FONT_LINE2 = "FontLine2";
        public const string INI_KEY_TOOLTITLE_FONTSIZE_LINE1 = "FontSizeLine1";
        public const string INI_KEY_TOOLTITLE_FONTSIZE_LINE2 = "FontSizeLine2";

        // GetOverlayConfiguration() の戻り値のセパレータ文字
        public const char STR_GETOVERLAYCONFIGURATION_SEPARATOR = ',';

        // PowerShell用関連

        private InitialSessionState _config = null;
        /// <summary>
        /// _config is the session state that holds the script functions, and _scripts is its
        /// command collection. LoadScripts sets both together and resets both to null on failure.
        /// Most public methods return false at once while _config is null.
        /// </summary>
        private InitialSessionStateEntryCollection<SessionStateCommandEntry> _scripts = null;
        /// <summary>
        /// Holds the effective policy that SetupExecPolicy found before switching to Unrestricted.
        /// It stays empty when no change was needed or the change failed, and in that case
        /// RestoreExecPolicy does nothing.
        /// </summary>
        private string _executionPolicy = string.Empty;

        // ブラウザエミュレーション設定
        public int? _browserEmulation = null;

        // 現在の状態
        private bool? _unifiedWriteFilterStatus = null;
        /// <summary>
        /// Null until GetSettings reads an Enable or Disable answer. SetDiskProtected and
        /// SetUWFFilterEnabled refuse to run while it is null.
        /// </summary>
        public bool? UnifiedWriteFilterStatus
        {
            get
            {
                return _unifiedWriteFilterStatus;
            }
        }

        /// <summary>
        /// Keys are drive letters with a colon, such as "C:", one for each fixed drive that is not
        /// in the external USB list. A null value means the status query gave no Enable, Disable or
        /// NULL answer. The dictionary is rebuilt on every GetSettings call.
        /// </summary>
        private Dictionary<string, bool?> _diskProtected = new Dictionary<string, bool?>();
        public Dictionary<string, bool?> DiskProtected
        {
            get
            {
                return _diskProtected;
            }
        }

        // オーバーレイ
        // "Memory" or "Disk"
        private string _OverlayKind = null;
        /// <summary>
        /// Holds only "Memory", "Disk" or null; any other first field of the overlay configuration
        /// leaves it null.
        /// </summary>
        public string OverlayKind
        {
            get
            {
                return _OverlayKind;
            }
        }
        // ディスクオーバーレイ作製サイズ GB
        private int? _OverlaySizeGB = null;
        /// <summary>
        /// Whole gigabytes, from integer division of the megabyte value; it stays null below 1024
        /// MB.
        /// </summary>
        public int? OverlaySizeGB
        {
            get
            {
                return _OverlaySizeGB;
            }
        }

        // 空き領域パススルー
        private bool? _OverlayPassthrough = null;
        /// <summary>
        /// Queried only when OverlayKind and OverlaySizeGB were both set during the same
        /// GetSettings call; otherwise null.
        /// </summary>
        public bool? OverlayPassthrough
        {
            get
            {
                return _OverlayPassthrough;
            }
        }

        /// <summary>
        /// Filled once by the constructor from the [Options] section; GetSettings does not touch
        /// it.
        /// </summary>
        private List<OptionItem> _optionList = new List<OptionItem>();
        public List<OptionItem> OptionList
        {
            get
            {
                return _optionList;
            }
        }

        /// <summary>
        /// True when at least one non-excluded predefined key is blocked, false when none is, and
        /// null when the query returned nothing. While it is null, the three public keyboard
        /// setters refuse to run.
        /// </summary>
        private bool? _keyboardFilterStatus = null;
        public bool? KeyboardFilterStatus
        {
            get
            {
                return _keyboardFilterStatus;
            }
        }
        /// <summary>
        /// Key ids from the [KeyboardFilter] section. These keys are always sent as unblocked and
        /// never count toward KeyboardFilterStatus, but they still appear in PredefinedKeyList.
        /// </summary>
        public List<string> ExcludeKeyList { get; set; } = new List<string>();

        // キー名＋ブロック状態（ブロックしていれば true）
        public Dictionary<string, bool> PredefinedKeyProtected { get; set; } = new Dictionary<string, bool>();

        // PredefinedKeyProtected + 除外キー
        public List<PredefinedKeyListData> PredefinedKeyList { get; set; } = new List<PredefinedKeyListData>();

        /// <summary>
        /// Null until GetSettings gets at least three outputs whose third is Enable or Disable.
        /// ClearShellLauncher and SetShellLauncher refuse to run while it is null.
        /// </summary>
        private bool? _shellLauncherStatus = null;
        public bool? ShellLauncherStatus
        {
            get
            {
                return _shellLauncherStatus;
            }
        }

        // 再生モード動作
        private SHELL_LAUNCHER_ACTION _shellLauncherAction = SHELL_LAUNCHER_ACTION.DO_NOTHING;
        public SHELL_LAUNCHER_ACTION ShellLauncherAction
        {
            get
            {
                return _shellLauncherAction;
            }
        }

        // カスタムブラウザ
        public string CustomBrowserPath { get; set; } = string.Empty;

        // 画面の輝度
        private int _brightnessValue = -1;
        /// <summary>
        /// -1 when the brightness query failed or its first output is not an integer; otherwise the
        /// parsed value exactly as returned.
        /// </summary>
        public int BrightnessValue
        {
            get
            {
                return _brightnessValue;
            }
        }

        // 無線LAN
        private bool _wlanEnable = false;
        /// <summary>
        /// Both WLAN flags come from the -1/0/1 code switch in GetSettings; this one is true only
        /// for code 1.
        /// </summary>
        public bool WLANEnable
        {
            get
            {
                return _wlanEnable;
            }
        }

        // Bluetooth
        private bool _bluetoothEnable = false;
        /// <summary>
        /// True only for state code 1, while BluetoothExist is true for codes 1, 2 and 3.
        /// </summary>
        public bool BluetoothEnable
        {
            get
            {
                return _bluetoothEnable;
            }
        }

        // タスクバー
        private bool _taskbarEnable = false;
        /// <summary>
        /// True only when the taskbar state code is 2.
        /// </summary>
        public bool TaskbarEnable
        {
            get
            {
                return _taskbarEnable;
            }
        }

        // 無線LANアダプタの有無
        private bool _wlanExist = false;
        public bool WLANExist
        {
            get
            {
                return _wlanExist;
            }
        }

        // Bluetoothアダプタの有無
        private bool _bluetoothExist = false;
        public bool BluetoothExist
        {
            get
            {
                return _bluetoothExist;
            }
        }

        // 再生モード動作はシャットダウンするかどうか
        public bool? IsShellLauncherActionShutDown
        {
            get
            {
                // Returns null whenever the shell launcher status is unknown, so an action left
                // from an earlier read is never reported as an answer; otherwise it is true only
                // for SHUTDOWN.
                if (_shellLauncherStatus.HasValue == false) {
                    return null;
                }

                return ((_shellLauncherAction == SHELL_LAUNCHER_ACTION.SHUTDOWN) ? true : false);
            }
        }

        // 再生モードに登録したアプリのパス（空なら未登録）
        private string _shellLauncherAppPath = string.Empty;
        /// <summary>
        /// Set from the first output of GetShellLauncherStatus and reset to empty at the start of
        /// each query.
        /// </summary>
        public string ShellLauncherAppPath
        {
            get
            {
                return _shellLauncherAppPath;
            }
        }

        // 再生モードのユーザー名
        public const string STR_DEFAULT_SHELL_LAUNCHER_USER_NAME = "再生モード";
        /// <summary>
        /// Falls back to STR_DEFAULT_SHELL_LAUNCHER_USER_NAME when the ini value is missing or
        /// empty.
        /// </summary>
        public string ShellLauncherUserName { get; set; }

        /// <summary>
        /// Reads every ini-based setting from LockdownSetting.ini next to the executable. It runs
        /// no PowerShell, so LoadScripts and GetSettings must still be called before the status
        /// properties or Set methods are of use.
        /// </summary>
        public Lockdown()
        {
            string iniFilePath = Path.Combine(Utils.GetExecutePath(), INI_FILE_NAME);
            MakeOptionList(iniFilePath);
            MakeExcludeKeyList(iniFilePath);

            // カスタムブラウザのパス
            string filePath = Utils.ReadStringFromIni(INI_SECTION_CUSTOMBROWSER, INI_KEY_FILEPATH, iniFilePath, "", 4096);
            CustomBrowserPath = Utils.ExpandFilePath(filePath);

            // ブラウザエミュレーション
            int browserEmulation = Utils.ReadIntFromIni(INI_SECTION_CUSTOMBROWSER, INI_KEY_BROWSER_EMULATION, iniFilePath, -1);
            // The ini default of -1 means absent, so only 0 or more is kept. While
            // _browserEmulation stays null, both browser-emulation registry methods return without
            // changing anything.
            if (browserEmulation > -1) {
                _browserEmulation = browserEmulation;
            }

            // ユーザー名
            ShellLauncherUserName = Utils.ReadStringFromIni(INI_SECTION_USER_INFO, INI_KEY_SHELL_LAUNCHER_USER_NAME, iniFilePath, STR_DEFAULT_SHELL_LAUNCHER_USER_NAME, 4096);
            // Guards against an empty value coming back from the ini read, so the user name is
            // never empty when sent to the scripts.
            if (string.IsNullOrEmpty(ShellLauncherUserName)) {
                ShellLauncherUserName = STR_DEFAULT_SHELL_LAUNCHER_USER_NAME;
            }
        }

        /// <summary>
        /// Reads no ini file and runs nothing. The lists stay empty, the paths stay empty and
        /// ShellLauncherUserName stays null.
        /// </summary>
        public Lockdown(NavigationWindowMain navigationWindowMain)
        {
        }

        // 再生モードのユーザー名を変更
        public bool SaveShellLauncherUserName(string userName)
        {
            // Null or empty names are rejected without touching the file.
            if (string.IsNullOrEmpty(userName)) {
                return false;
            }

            // iniファイルに保存
            string iniFilePath = Path.Combine(Utils.GetExecutePath(), INI_FILE_NAME);
            // Only the ini file changes here. The ShellLauncherUserName property keeps its current
            // value, and the new name is read in by the next instance built with the parameterless
            // constructor.
            Utils.WriteStringToIni(INI_SECTION_USER_INFO, INI_KEY_SHELL_LAUNCHER_USER_NAME, userName, iniFilePath);

            return true;
        }

        // デスクトップに表示するOption一覧
        private void MakeOptionList(string iniFilePath)
        {
            // Cleared first so that a repeated call cannot duplicate entries.
            _optionList.Clear();
            // Each slot is read on its own, so a gap such as an empty Exe2 does not stop Exe3 to
            // Exe7 from being read.
            for (int index = 0; index < MAX_OPTIONS; index++) {
                string exePath = Utils.ReadStringFromIni(INI_SECTION_OPTIONS, string.Format(INI_KEY_EXE, (index + 1)), iniFilePath, "", 4096);
                string text = Utils.ReadStringFromIni(INI_SECTION_OPTIONS, string.Format(INI_KEY_TEXT, (index + 1)), iniFilePath, "", 4096);
                string image = Utils.ReadStringFromIni(INI_SECTION_OPTIONS, string.Format(INI_KEY_IMAGE, (index + 1)), iniFilePath, "", 4096);

                // 実行ファイルと説明文に内容がある場合だけリストに追加する。
                if (string.IsNullOrEmpty(exePath) == false && string.IsNullOrEmpty(text) == false) {
                    OptionItem optionItem = new OptionItem(exePath, text, image);
                    // The existence check uses the item's ExePath, not the raw ini string. An item
                    // whose file is missing is dropped without any error.
                    if (optionItem != null && File.Exists(optionItem.ExePath)) { // 実行ファイルが存在するときだけ
                        _optionList.Add(optionItem);
                    }
                }
            }
        }

        // 除外キー一覧
        private void MakeExcludeKeyList(string iniFilePath)
        {
            ExcludeKeyList.Clear();
            // All 100 numbered keys are read and gaps are allowed. Duplicate ids are kept as they
            // are, and Contains later treats them the same as a single entry.
            for (int index = 0; index < MAX_EXCLUDEKEYS; index++) {
                string excludekey = Utils.ReadStringFromIni(INI_SECTION_KEYBOARD_FILTER, string.Format(INI_KEY_EXCLUDEKEY, (index + 1)), iniFilePath, "", 4096);
                if (string.IsNullOrEmpty(excludekey) == false) {
                    ExcludeKeyList.Add(excludekey);
                }
            }
        }

        // PowerShellスクリプトを読み込む
        public bool LoadScripts()
        {
            bool success = false;
            try {
                // Starts from the default session state and adds one function per .ps1 file in the
                // Script folder, named after the file's base name with the whole file text as its
                // body. For example, Script\GetBrightnessValue.ps1 would supply the
                // GetBrightnessValue command invoked later. Every custom command name used in this
                // class is resolved this way.
                _config = InitialSessionState.CreateDefault();
                _scripts = _config.Commands;

                string scriptFolderPath = Path.Combine(Utils.GetExecutePath(), SCRIPT_FOLDER);
                // Directory.GetFiles throws when the Script folder is missing, so execution lands
                // in the catch and the method returns false.
                string[] scriptFiles = Directory.GetFiles(scriptFolderPath, "*.ps1");
                foreach (string scriptPath in scriptFiles) {
                    string fileBaseName = Path.GetFileNameWithoutExtension(scriptPath);
                    string scriptText = Utils.ReadText(scriptPath);
                    _scripts.Add(new SessionStateFunctionEntry(fileBaseName, scriptText));
                }

                success = true;
            }
            catch (Exception e) {
                // Both fields are reset together so that a partly built session is never used;
                // methods that check _config then return false.
                _config = null;
                _scripts = null;
            }

            return success;
        }

        // 実行ポリシーを一時的に変更（アプリ終了時に戻す）
        public bool SetupExecPolicy()
        {
            // Depends on LoadScripts, because the runspace is built from its session state.
            if (_config == null) {
                return false;
            }

            // 現在の実行ポリシーを調べて、制限されていれば変更
            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {

                    ps.Runspace = runspace;

                    PSCommand cmd = new PSCommand();
                    cmd.AddCommand("Get-ExecutionPolicy");
                    ps.Commands = cmd;

                    // Get-ExecutionPolicy reports the effective policy, and the loop handles each
                    // returned object, which is normally just one.
                    Collection<PSObject> psOutput = ps.Invoke();
                    foreach (PSObject obj in psOutput) {
                        string policy = obj.ToString();
                        // The compare is case-insensitive. When the policy is already
                        // Unrestricted, nothing is changed and nothing is recorded.
                        if (string.Compare(policy, EXECUTION_POLICY_UNRESTRICTED, true) != 0) {
                            // 制限解除
                            if (SetExecPolicy(ps, EXECUTION_POLICY_UNRESTRICTED)) {
                                // Recorded only after the change succeeded, so RestoreExecPolicy
                                // never writes back a policy that was not replaced.
                                _executionPolicy = policy;
                            }
                        }
                    }
                }
            }

            // Returns true once the query has run, whether or not a change was needed or
            // succeeded; _executionPolicy shows which case happened.
            return true;
        }

        // 実行ポリシーを元に戻す
        public void RestoreExecPolicy()
        {
            // There is nothing to restore when no change was recorded or the recorded value was
            // already Unrestricted.
            if (string.IsNullOrEmpty(_executionPolicy) || (string.Compare(_executionPolicy, EXECUTION_POLICY_UNRESTRICTED, true) == 0)) {
                return;
            }
            // Uses a plain default runspace because Set-ExecutionPolicy is built in, so this works
            // even when _config is null.
            using (Runspace runspace = RunspaceFactory.CreateRunspace()) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;
                    SetExecPolicy(ps, _executionPolicy);
                }
            }
        }

        // 実行ポリシーの変更
        private bool SetExecPolicy(PowerShell ps, string policy)
        {
            try {
                // 実行ポリシーを変更
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("Set-ExecutionPolicy");
                // The change is limited to the CurrentUser scope, which is also where
                // RestoreExecPolicy writes the saved value back.
                cmd.AddParameter("-Scope", "CurrentUser");
                cmd.AddParameter("-ExecutionPolicy", policy);

                ps.Commands = cmd;
                // Clears records left by an earlier command on the same PowerShell instance before
                // this one is invoked, a step repeated before most invocations in this class.
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                ps.Invoke();
                // Success means the invocation raised no error records; an exception is caught and
                // reported as false.
                return ps.HadErrors ? false : true;
            }
            catch (Exception) {
            }

            return false;
        }

        // セット済みの設定を取得
        public bool GetSettings()
        {
            // Needs LoadScripts to have succeeded. All queries share one runspace and one
            // PowerShell object, and each replaces ps.Commands before invoking. The keyboard and
            // shell launcher queries have no try/catch of their own, so an exception from them
            // leaves this method.
            if (_config == null) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;

                    // Unified Write Filter のステータス
                    _unifiedWriteFilterStatus = GetUnifiedWriteFilterStatus(ps);

                    // フィルターの管理下にある Volume のステータス
                    List<DriveInfo> localDrives = Utils.GetFixedDrives();
                    List<string> externalUsbDrives = Utils.GetExternalUsbDiskDrives();
                    _diskProtected.Clear();
                    foreach (DriveInfo driveInfo in localDrives) {
                        // Drive names are compared in DriveInfo.Name form, such as "D:\"; a fixed
                        // drive is skipped only if the USB list holds exactly that string.
                        if (externalUsbDrives.Contains(driveInfo.Name) == false) { // 外付けでないドライブ
                            // Builds the key from the first character, so "C:\" becomes "C:",
                            // which is also the DriveLetter argument sent to the script.
                            string driveLetter = driveInfo.Name[0] + ":";
                            bool? status = GetVolumeProtectedStatus(ps, driveLetter);
                            // Dictionary.Add would throw on a repeated letter; the Clear above
                            // keeps repeated GetSettings calls from doing so.
                            _diskProtected.Add(driveLetter, status);
                        }
                    }

                    // オーバーレイ
                    string overlayConfigurationString = GetOverlayConfigurationString(ps);
                    // All three overlay values are reset so that a failed or partial read never
                    // leaves values from the previous call.
                    _OverlayKind = null;
                    _OverlaySizeGB = null;
                    _OverlayPassthrough = null;
                    if (string.IsNullOrEmpty(overlayConfigurationString) == false) {
                        string[] overlayConfigurationStrings = overlayConfigurationString.Split(STR_GETOVERLAYCONFIGURATION_SEPARATOR);
                        // At least two comma-separated fields are needed; a string such as "Disk"
                        // alone sets nothing.
                        if (overlayConfigurationStrings != null && overlayConfigurationStrings.Length > 1) {
                            // "Memory" or "Disk"
                            string overlayKind = overlayConfigurationStrings[0];
                            if (overlayKind == "Memory") {
                                _OverlayKind = "Memory";
                            }
                            else if (overlayKind == "Disk") {
                                _OverlayKind = "Disk";
                            }

                            // コマンドの戻り値はMB単位なので、GBに変換する。
                            string sizeStr = overlayConfigurationStrings[1];
                            int sizeMB = 0;
                            if (int.TryParse(sizeStr, out sizeMB) && (sizeMB > 0)) {
                                // Integer division truncates: 8192 MB gives 8 GB, 1536 MB gives 1
                                // GB, and 1000 MB gives 0, which leaves the size null.
                                int sizeGB = sizeMB / 1024;
                                if (sizeGB > 0) {
                                    _OverlaySizeGB = sizeGB;
                                }
                            }

                            // オーバーレイ種別とオーバーレイサイズが設定されているときに空き領域パススルーを調べる
                            if (_OverlayKind != null && _OverlaySizeGB.HasValue) {
                                _OverlayPassthrough = GetVolumeProtectedOverlayPassthrough(ps);
                            }
                        }
                    }

                    // Predefined Key
                    _keyboardFilterStatus = GetPredefinedKeyStatus(ps);

                    // 再生モードのステータス
                    _shellLauncherStatus = GetShellLauncherStatus(ps);

                    // 画面の輝度
                    _brightnessValue = GetBrightnessValue(ps);

                    // 無線LAN
                    int wlanState = GetWLANEnable(ps);
                    // WLAN code -1 (failure) and codes 0 and 1 map to exist/enable pairs; any
                    // other number is treated like -1.
                    switch (wlanState) {
                        case -1:
                            _wlanExist = false;
                            _wlanEnable = false;
                            break;
                        case 0:
                            _wlanExist = true;
                            _wlanEnable = false;
                            break;
                        case 1:
                            _wlanExist = true;
                            _wlanEnable = true;
                            break;
                        default:
                            _wlanExist = false;
                            _wlanEnable = false;
                            break;
                    }

                    // Bluetooth
                    int bluetoothState = GetBluetoothState(ps);
                    // Codes 2 and 3 both mean an adapter exists but is not on; 0 and any unknown
                    // code mean there is no adapter.
                    switch (bluetoothState) {
                        case 0:
                            _bluetoothExist = false;
                            _bluetoothEnable = false;
                            break;
                        case 2:
                            _bluetoothExist = true;
                            _bluetoothEnable = false;
                            break;
                        case 3:
                            _bluetoothExist = true;
                            _bluetoothEnable = false;
                            break;
                        case 1:
                            _bluetoothExist = true;
                            _bluetoothEnable = true;
                            break;
                        default:
                            _bluetoothExist = false;
                            _bluetoothEnable = false;
                            break;
                    }

                    // タスクバー
                    _taskbarEnable = GetEnabledTaskbar(ps);
                }
            }

            return true;
        }

        // Unified Write Filter の動作状況
        private bool? GetUnifiedWriteFilterStatus(PowerShell ps)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetUnifiedWriteFilterStatus");
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                Collection<PSObject> psOutput = ps.Invoke();
                // Only the first output object is examined. "Enable" and "Disable" match
                // case-insensitively, and any other text, no output or an exception gives null.
                if (psOutput.Count > 0) {
                    string enableStr = psOutput[0].ToString();
                    if (string.Compare(enableStr, "Enable", true) == 0) {
                        return true;
                    }
                    else if (string.Compare(enableStr, "Disable", true) == 0) {
                        return false;
                    }
                }
            }
            catch (Exception) {
            }

            return null;
        }

        // オーバーレイ構成を調べる
        // "Memory" or "Disk", 1024 * GBで返す
        private string GetOverlayConfigurationString(PowerShell ps)
        {
            // Unlike the write filter status query, error records count as failure here and give
            // null even when some output was produced. The first output is expected to be the kind
            // and the MB size joined by STR_GETOVERLAYCONFIGURATION_SEPARATOR, for example
            // "Disk,8192".
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetOverlayConfiguration");
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                Collection<PSObject> psOutput = ps.Invoke();
                if (ps.HadErrors) {
                    return null;
                }

                if (psOutput.Count > 0) {
                    return psOutput[0].ToString();
                }
            }
            catch (Exception) {
            }

            return null;
        }

        // オーバーレイ内の「空き領域パススルー」の現在設定を確認する
        private bool? GetVolumeProtectedOverlayPassthrough(PowerShell ps)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetConfigUWFMgr");

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                Collection<PSObject> psOutput = ps.Invoke();
                // Error records give null; otherwise the text of the first output object is handed
                // to IsOverlayPassthroughON for parsing.
                if (ps.HadErrors) {
                    return null;
                }

                if (psOutput.Count > 0) {
                    string getconfigString = psOutput[0].ToString();
                    return IsOverlayPassthroughON(getconfigString);
                }
            }
            catch (Exception) {
            }

            return null;
        }

        // GetConfigUWFMgr の結果から「空き領域パススルー」の設定を確認する
        private bool? IsOverlayPassthroughON(string getconfigString)
        {
            try {
                // "現在のセッションの設定" 以降の文字列を対象にする
                if (string.IsNullOrEmpty(getconfigString)) {
                    return null;
                }
                // The search is anchored on the current-session heading; without that heading the
                // answer is unknown.
                int indexSS = getconfigString.IndexOf("現在のセッションの設定", 0);
                if (indexSS < 0) {
                    return null;
                }

                const string STR_PASSTHROUGH = "空き領域パススルー:";
                int indexNS = getconfigString.IndexOf("次回のセッションの設定", 0);

                // "空き領域パススルー:"
                int indexPassthrough = getconfigString.IndexOf(STR_PASSTHROUGH, indexSS);
                // When a next-session heading follows the current one, the passthrough label must
                // lie between them. For example, with the current heading at 0, the label at 40
                // and the next heading at 120, parsing goes on; with the label at 150 it returns
                // null.
                if ((indexNS >= 0) && (indexSS < indexNS) && ( // 次回のセッションの設定="" で始まらない
                    (indexPassthrough > indexNS) || (indexPassthrough < 0) // 空き領域パススルーが "次回のセッションの設定" の後にあるか、見当たらない
                )) {
                    return null;
                }
                if (indexPassthrough < 0) {
                    return null;
                }
                // The value must be followed by a line break; text that ends right after the label
                // returns null.
                int indexLineEnd = getconfigString.IndexOf(Environment.NewLine, indexPassthrough);
                if (indexLineEnd < 0) {
                    return null;
                }
                // Takes the text after the label up to the line break. With a two-character
                // NewLine, the span also includes the first of those characters, and Trim removes
                // it.
                string passStr = getconfigString.Substring(indexPassthrough + STR_PASSTHROUGH.Length, indexLineEnd - (indexPassthrough + STR_PASSTHROUGH.Length) - 1 + Environment.NewLine.Length);
                passStr = passStr?.Trim();
                if (string.IsNullOrEmpty(passStr)) {
                    return null;
                }

                bool isON = false;
                // Only the exact Japanese words for on and off are recognised, so output in any
                // other language gives null.
                if (passStr == "オン") {
                    isON = true;
                }
                else if (passStr == "オフ") {
                    isON = false;
                }
                else {
                    return null;
                }

                return isON;
            }
            catch (Exception) {
            }

            // 例外エラーの時は、計算をあきらめてオフにしておく。
            return false;
        }

        // Volume の「ブート時保護」ステータス
        private bool? GetVolumeProtectedStatus(PowerShell ps, string driveLetter)
        {
            try {
                string volumename = GetVolumeNameFromDriveLetter(driveLetter);

                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetVolumeProtectedStatus");
                cmd.AddParameter("DriveLetter", driveLetter);
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                Collection<PSObject> psOutput = ps.Invoke();
                if (psOutput.Count > 0) {
                    string enableStr = psOutput[0].ToString();
                    // Differs from the write filter status query in that "NULL" counts as not
                    // protected (false) rather than unknown.
                    if (string.Compare(enableStr, "Enable", true) == 0) {
                        return true;
                    }
                    else if (string.Compare(enableStr, "Disable", true) == 0 || string.Compare(enableStr, "NULL", true) == 0) {
                        return false;
                    }
                }
            }
            catch (Exception) {
            }

            return null;
        }

        // キーボードフィルタの動作状況
        private bool? GetPredefinedKeyStatus(PowerShell ps)
        {
            // Both collections are cleared before the query so that they reflect only this call.
            // Unlike most queries here, this method has no try/catch.
            PredefinedKeyProtected.Clear();
            PredefinedKeyList.Clear();

            PSCommand cmd = new PSCommand();
            cmd.AddCommand("GetPredefinedKeyStatus");
            cmd.AddParameter("ComputerName", Environment.MachineName);

            ps.Commands = cmd;
            ps.Streams.Error.Clear();
            ps.Streams.Warning.Clear();

            Collection<PSObject> psOutput = ps.Invoke();
            if (psOutput.Count > 0) {
                bool isBlocked = false;
                foreach (PSObject obj in psOutput) {
                    // Objects whose Id is not a string or whose Enabled is not a bool are skipped.
                    // A repeated Id would make PredefinedKeyProtected.Add throw.
                    string keyName = obj.Properties["Id"].Value as string;
                    bool? keyBlock = obj.Properties["Enabled"].Value as bool?;
                    if ((keyName != null) && keyBlock.HasValue) {
                        // 表示リスト
                        PredefinedKeyList.Add(new PredefinedKeyListData() { keyName = keyName, enabled = keyBlock.Value});
                        // PredefinedKeyList keeps every key for display, while excluded keys stay
                        // out of PredefinedKeyProtected and out of the blocked result. For
                        // example, if only an excluded key has Enabled true, the method returns
                        // false.
                        if (ExcludeKeyList.Contains(keyName) == false) {
                            // 除外キーでなければ制御状態
                            PredefinedKeyProtected.Add(keyName, keyBlock.Value);
                            if (keyBlock == true) {
                                isBlocked = true;
                            }
                        }
                    }
                }
                // Returns false when there is output but no non-excluded key is blocked; null
                // comes back only when the command returned nothing.
                return isBlocked;
            }

            return null;
        }

        // 再生モードのステータス
        private bool? GetShellLauncherStatus(PowerShell ps)
        {
            // Reset before querying so that a failed or short result leaves DO_NOTHING and an
            // empty path rather than the values from the previous call.
            _shellLauncherAction = SHELL_LAUNCHER_ACTION.DO_NOTHING; // 初期値
            _shellLauncherAppPath = string.Empty;

            PSCommand cmd = new PSCommand();
            cmd.AddCommand("GetShellLauncherStatus");
            cmd.AddParameter("ComputerName", Environment.MachineName);
            cmd.AddParameter("SLCUserName", ShellLauncherUserName);

            ps.Commands = cmd;
            ps.Streams.Error.Clear();
            ps.Streams.Warning.Clear();

            Collection<PSObject> psOutput = ps.Invoke();
            // Expects the shell app, the default action and Enable/Disable as the first three
            // outputs; with fewer outputs the status stays null.
            if (psOutput.Count >= 3) {
                // 戻り値は、登録されているShellAppと、DefaultActionと、Enable/Disable
                string shellAppString = psOutput[0].ToString();
                if (string.IsNullOrEmpty(shellAppString) == false) {
                    _shellLauncherAppPath = shellAppString;
                }

                string defaultActionString = psOutput[1].ToString();
                // Exact string compare against the digits, so " 2" or "02" fall through to
                // DO_NOTHING.
                if (string.Compare(defaultActionString, "0") == 0) {
                    _shellLauncherAction = SHELL_LAUNCHER_ACTION.RESTART_SHELL;
                }
                else if (string.Compare(defaultActionString, "1") == 0) {
                    _shellLauncherAction = SHELL_LAUNCHER_ACTION.RESTART_SYSTEM;
                }
                else if (string.Compare(defaultActionString, "2") == 0) {
                    _shellLauncherAction = SHELL_LAUNCHER_ACTION.SHUTDOWN;
                }
                else {
                    _shellLauncherAction = SHELL_LAUNCHER_ACTION.DO_NOTHING;
                }

                string enableString = psOutput[2].ToString();
                if (string.Compare(enableString, "Enable", true) == 0) {
                    return true;
                }
                else if (string.Compare(enableString, "Disable", true) == 0) {
                    return false;
                }
            }

            return null;
        }

        // Volume の「ブート時保護」の設定
        public bool SetDiskProtected(Dictionary<string, bool?> diskProtected, string overlayKind, int overlaySizeMB, bool overlayPassthrough)
        {
            // Requires a successful GetSettings (write filter status known) and LoadScripts.
            // overlaySizeMB is in megabytes while OverlaySizeGB is in gigabytes, so a caller
            // starting from the property must multiply by 1024; for example, 8 becomes 8192.
            if (_unifiedWriteFilterStatus == null) {
                return false;
            }
            if (_config == null) {
                return false;
            }
            if (string.IsNullOrEmpty(overlayKind)) {
                return false;
            }
            if (overlaySizeMB < 1) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;

                    // オーバーレイ
                    bool success = SetOverlayConfiguration(ps, overlayKind, overlaySizeMB, overlayPassthrough);
                    if (success) {
                        // ブート時保護
                        foreach (string driveLetter in diskProtected.Keys) {
                            // null なら何もしない。未設定のままにしておく。
                            if (diskProtected[driveLetter].HasValue) {
                                success = SetVolumeProtected(ps, driveLetter, diskProtected[driveLetter].Value);
                                if (success == false) {
                                    break;
                                }
                            }
                        }
                    }
                    return success;
                }
            }
        }

        // オーバーレイ構成を設定する
        private bool SetOverlayConfiguration(PowerShell ps, string overlayKind, int overlaySizeMB, bool overlayPassthrough)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("SetOverlayConfiguration");
                cmd.AddParameter("ComputerName", Environment.MachineName);
                cmd.AddParameter("OverlayKind", overlayKind);
                cmd.AddParameter("SizeMB", overlaySizeMB);
                // "Passthrough"オプション 0:オフ,1:オン,2:指定なし
                int passthroughOption = 0;
                if (overlayPassthrough) {
                    passthroughOption = 1;
                }
                else {
                    passthroughOption = 0;
                }
                cmd.AddParameter("Passthrough", passthroughOption);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // Volume の「ブート時保護」を設定する
        private bool SetVolumeProtected(PowerShell ps, string driveLetter, bool protectStatus)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("SetVolumeProtected");
                cmd.AddParameter("DriveLetter", driveLetter);
                // ProtectStatus is passed as a bool, so one call either protects or unprotects one
                // drive such as "C:".
                cmd.AddParameter("ProtectStatus", protectStatus);
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();

                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // Unified Write Filter を設定
        public bool SetUWFFilterEnabled(bool enabled)
        {
            try {
                // Requires the write filter status from GetSettings and a loaded session. Any
                // exception, including one from opening the runspace, returns false.
                if (_unifiedWriteFilterStatus == null) {
                    return false;
                }
                if (_config == null) {
                    return false;
                }

                using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                    runspace.Open();
                    using (PowerShell ps = PowerShell.Create()) {
                        ps.Runspace = runspace;
                        PSCommand cmd = new PSCommand();
                        cmd.AddCommand("SetUWFFilter");
                        cmd.AddParameter("FilterEnabled", enabled);
                        cmd.AddParameter("ComputerName", Environment.MachineName);

                        ps.Commands = cmd;
                        ps.Streams.Error.Clear();
                        ps.Streams.Warning.Clear();
                        ps.Invoke();
                        if (ps.HadErrors) {
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

        // Keyboard Filterの設定
        private bool SetKeyboardFilter(PowerShell ps, bool status)
        {
            // Switches the keyboard filter as a whole; both callers run it only after every
            // per-key call has succeeded.
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("SetKeyboardFilter");
                cmd.AddParameter("KeyboardFilterStatus", status);
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();
                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // Predefined Keyの設定
        public bool SetPredefinedKeyProtected(Dictionary<string, bool> predefinedKeyProtected)
        {
            // Requires KeyboardFilterStatus from GetSettings. Excluded keys are always unblocked
            // whatever the dictionary says, and the filter is switched on only if at least one
            // non-excluded key was set to blocked. For example, {A: true, excluded; B: false}
            // unblocks both keys and turns the filter off.
            if (_keyboardFilterStatus == null) {
                return false;
            }
            if (_config == null) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;

                    bool success = true;
                    bool isBlocked = false;
                    // Stops at the first failed key, in which case the filter-wide switch is not
                    // sent and keys set earlier stay changed.
                    foreach (string keyName in predefinedKeyProtected.Keys) {
                        if (ExcludeKeyList.Contains(keyName)) {
                            // 除外キーはブロック解除
                            success = SetPredefinedKeyProtected(ps, keyName, false);
                        }
                        else {
                            success = SetPredefinedKeyProtected(ps, keyName, predefinedKeyProtected[keyName]);
                            if (success && predefinedKeyProtected[keyName] == true) {
                                isBlocked = true;
                            }
                        }
                        if (success == false) {
                            break;
                        }
                    }
                    if (success) {
                        success = SetKeyboardFilter(ps, isBlocked);
                    }
                    return success;
                }
            }
        }

        // PredefinedKey設定（単品）
        private bool SetPredefinedKeyProtected(PowerShell ps, string id, bool status)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("SetPredefinedKeyProtected");
                cmd.AddParameter("KeyId", id);
                cmd.AddParameter("ProtectStatus", status);
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();
                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // 特定のキーをすべてブロック
        public bool BlockPredefinedKeyAll()
        {
            return SetPredefinedKeyProtectedAll(true);
        }

        // 特定のキーをすべて解除
        public bool AllowPredefinedKeyAll()
        {
            return SetPredefinedKeyProtectedAll(false);
        }

        /// <summary>
        /// Walks PredefinedKeyList from the last GetSettings, so keys not returned then are left
        /// alone. Excluded keys are unblocked, and the filter is set to the requested status even
        /// when every key is excluded.
        /// </summary>
        private bool SetPredefinedKeyProtectedAll(bool status)
        {
            if (_keyboardFilterStatus == null) {
                return false;
            }
            if (_config == null) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;

                    bool success = true;
                    foreach (PredefinedKeyListData key in PredefinedKeyList) {
                        if (ExcludeKeyList.Contains(key.keyName)) {
                            // 除外キーはブロック解除
                            success = SetPredefinedKeyProtected(ps, key.keyName, false);
                        }
                        else {
                            success = SetPredefinedKeyProtected(ps, key.keyName, status);
                        }
                        if (success == false) {
                            break;
                        }
                    }
                    if (success) {
                        success = SetKeyboardFilter(ps, status);
                    }
                    return success;
                }
            }
        }


        // 再生モードの設定解除
        public bool ClearShellLauncher()
        {
            // Requires the shell launcher status from GetSettings. The browser emulation entry is
            // removed only after the clear succeeded, and a failure there does not change the
            // returned value.
            if (_shellLauncherStatus == null) {
                return false;
            }
            if (_config == null) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;
                    bool success = ClearShellLauncher(ps);
                    if (success) {
                        // ブラウザエミュレーションをクリア
                        ClearBrowserEmulationForCustomBrowser();
                    }
                    return success;
                }
            }
        }

        // 再生モードの解除（単品）
        private bool ClearShellLauncher(PowerShell ps)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("ClearShellLauncher");
                cmd.AddParameter("ComputerName", Environment.MachineName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();
                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // 再生モードの設定
        public bool SetShellLauncher(string appPath, bool shutdown)
        {
            if (_shellLauncherStatus == null) {
                return false;
            }
            if (_config == null) {
                return false;
            }

            using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                runspace.Open();
                using (PowerShell ps = PowerShell.Create()) {
                    ps.Runspace = runspace;
                    bool success = SetShellLauncher(ps, appPath, shutdown);
                    if (success) {
                        // カスタムブラウザの指定かどうか
                        if (string.Compare(Path.GetFileName(appPath), Path.GetFileName(CustomBrowserPath), true) == 0) {
                            // ブラウザエミュレーションの指定を追加
                            SetBrowserEmulationForCustomBrowser();
                        }
                        else {
                            // ブラウザエミュレーションをクリア
                            ClearBrowserEmulationForCustomBrowser();
                        }
                    }
                    // The outcome of the registry step does not affect the returned value.
                    return success;
                }
            }
        }

        // 再生モードの設定（単品）
        private bool SetShellLauncher(PowerShell ps, string appPath, bool shutdown)
        {
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("SetShellLauncher");
                cmd.AddParameter("Shell", appPath);
                // Only SHUTDOWN (2) or RESTART_SHELL (0) is ever sent; RESTART_SYSTEM and
                // DO_NOTHING cannot be set from here.
                cmd.AddParameter("DefaultAction", (shutdown ? ((int)SHELL_LAUNCHER_ACTION.SHUTDOWN) : ((int)SHELL_LAUNCHER_ACTION.RESTART_SHELL)));
                cmd.AddParameter("ComputerName", Environment.MachineName);
                cmd.AddParameter("SLCUserName", ShellLauncherUserName);

                ps.Commands = cmd;
                ps.Streams.Error.Clear();
                ps.Streams.Warning.Clear();
                ps.Invoke();
                if (ps.HadErrors) {
                    return false;
                }

                return true;
            }
            catch (Exception) {
            }

            return false;
        }

        // 再生モードに設定したカスタムブラウザのブラウザエミュレーションを削除
        private void ClearBrowserEmulationForCustomBrowser()
        {
            // Nothing is removed when no BrowserEmulation value was configured.
            if (_browserEmulation.HasValue == false) {
                return;
            }

            // 再生モードに設定したカスタムブラウザのブラウザエミュレーション機能を削除
            try {
                // On a 64-bit OS, the 64-bit and 32-bit registry views each hold their own copy of
                // the key, so both are edited; on a 32-bit OS only the 32-bit view is used. Both
                // steps share one try, so an exception in the first skips the second, and any
                // exception, such as missing rights to write under HKLM, is swallowed.
                if (Environment.Is64BitOperatingSystem) {
                    using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
                        using (RegistryKey subKey = key.OpenSubKey(REG_SUBKEY_BROWSER_EMULATION, true)) {
                            // The value name is the browser's file name only. Passing false means
                            // no exception is thrown when the value is absent.
                            subKey.DeleteValue(Path.GetFileName(CustomBrowserPath), false);
                        }
                    }
                }
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
                    using (RegistryKey subKey = key.OpenSubKey(REG_SUBKEY_BROWSER_EMULATION, true)) {
                        subKey.DeleteValue(Path.GetFileName(CustomBrowserPath), false);
                    }
                }
            }
            catch (Exception) {
            }
        }

        // 再生モードに設定したカスタムブラウザのブラウザエミュレーションの指定を追加
        private void SetBrowserEmulationForCustomBrowser()
        {
            // Nothing is written when no BrowserEmulation value was configured in the ini file.
            if (_browserEmulation.HasValue == false) {
                return;
            }

            // 再生モードに設定したカスタムブラウザのブラウザエミュレーション機能を有効にする
            try {
                if (Environment.Is64BitOperatingSystem) {
                    using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)) {
                        using (RegistryKey subKey = key.OpenSubKey(REG_SUBKEY_BROWSER_EMULATION, true)) {
                            // Stored as a DWORD named after the browser's file name, holding the
                            // integer read from the ini file.
                            subKey.SetValue(Path.GetFileName(CustomBrowserPath), _browserEmulation, RegistryValueKind.DWord);
                        }
                    }
                }
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32)) {
                    using (RegistryKey subKey = key.OpenSubKey(REG_SUBKEY_BROWSER_EMULATION, true)) {
                        subKey.SetValue(Path.GetFileName(CustomBrowserPath), _browserEmulation, RegistryValueKind.DWord);
                    }
                }
            }
            catch (Exception) {
            }
        }

        // ドライブレターに対応するボリューム名を取得する
        private string GetVolumeNameFromDriveLetter(string driveLetter)
        {
            try {
                // Lists every volume through WMI and matches its DriveLetter, such as "C:",
                // against the argument case-insensitively. From DeviceID it cuts the part from
                // "Volume{" to the next "}", so "\\?\Volume{1234}\" gives "Volume{1234}". No match
                // or any error gives an empty string.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                    @"\\" + Environment.MachineName + @"\root\CIMV2",
                    "SELECT * FROM Win32_Volume"
                ))
                using (ManagementObjectCollection drvs = searcher.Get())
                foreach (ManagementObject drv in drvs)
                using (drv) {
                    // Volumes without a drive letter have a null DriveLetter and are skipped.
                    string dl = drv["DriveLetter"] as string;
                    string di = drv["DeviceID"] as string;
                    if (dl != null && di != null) {
                        if (string.Compare(driveLetter, dl, true) == 0) {
                            int bgn = di.IndexOf("Volume{");
                            if (bgn >= 0) {
                                string vnStr = di.Substring(bgn);
                                bgn = vnStr.IndexOf("}");
                                // The cut string starts with "Volume{", so a brace can never be at
                                // position 0, and this test only checks that one was found.
                                if (bgn > 0) {
                                    vnStr = vnStr.Substring(0, bgn + 1);
                                    return vnStr;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception) {
            }

            return string.Empty;
        }

        // 画面の輝度を取得
        private int GetBrightnessValue(PowerShell ps)
        {
            // Returns the first output parsed as an integer, and -1 when there is no output, the
            // text is not an integer, or an exception occurs. GetSettings stores the result
            // unchanged.
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetBrightnessValue");
                ps.Commands = cmd;

                Collection<PSObject> psOutput = ps.Invoke();
                if (psOutput.Count > 0) {
                    string brightnessString = psOutput[0].ToString();
                    int brightness = 0;
                    if (int.TryParse(brightnessString, out brightness)) {
                        return brightness;
                    }
                }
            }
            catch (Exception e) {
            }

            return -1;
        }

        // 画面の輝度を設定
        public bool SetBrightnessValue(int value)
        {
            // Does not check _config or any earlier status. Any exception, including one from
            // opening the runspace, returns false, and the value is passed to the script
            // unchanged.
            try {
                using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                    runspace.Open();
                    using (PowerShell ps = PowerShell.Create()) {
                        ps.Runspace = runspace;
                        PSCommand cmd = new PSCommand();
                        cmd.AddCommand("SetBrightnessValue");
                        cmd.AddParameter("Value", value);

                        ps.Commands = cmd;
                        ps.Streams.Error.Clear();
                        ps.Streams.Warning.Clear();
                        ps.Invoke();
                        if (ps.HadErrors) {
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

        // 無線LAN
        private int GetWLANEnable(PowerShell ps)
        {
            // Returns the first output as an integer. No output, a non-integer answer or an
            // exception all end at -1, which GetSettings treats as no adapter.
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetWLANEnable");
                ps.Commands = cmd;

                Collection<PSObject> psOutput = ps.Invoke();
                if (psOutput.Count > 0) {
                    string wlanEnableString = psOutput[0].ToString();
                    int enable = 0;
                    if (int.TryParse(wlanEnableString, out enable)) {
                        return enable;
                    }
                }
            }
            catch (Exception) {
            }

            // -1:失敗、0:有効かつオフ、1:有効かつオン
            return -1;
        }

        // 無線LANを有効にする
        public bool SetEnabledWLAN(bool enable)
        {
            // Sends the bool as Enable. WLANEnable keeps its old value until GetSettings runs
            // again.
            try {
                using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                    runspace.Open();
                    using (PowerShell ps = PowerShell.Create()) {
                        ps.Runspace = runspace;
                        PSCommand cmd = new PSCommand();
                        cmd.AddCommand("SetWLANEnable");
                        cmd.AddParameter("Enable", enable);

                        ps.Commands = cmd;
                        ps.Streams.Error.Clear();
                        ps.Streams.Warning.Clear();
                        ps.Invoke();
                        if (ps.HadErrors) {
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

        // Bluetooth
        private int GetBluetoothState(PowerShell ps)
        {
            // A failure returns 0, the same code as no radio, so GetSettings cannot tell the two
            // apart.
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetBluetoothState");
                ps.Commands = cmd;

                Collection<PSObject> psOutput = ps.Invoke();
                if (psOutput.Count > 0) {
                    string bluetoothEnableString = psOutput[0].ToString();
                    int enable = 0;
                    if (int.TryParse(bluetoothEnableString, out enable)) {
                        return enable;
                    }
                }
            }
            catch (Exception e) {
            }

            // 0:ラジオなし
            // 1:有効かつオン
            // 2:有効かつオフ
            // 3:無効
            return 0;
        }

        // Bluetoothを有効にする
        public bool SetEnabledBluetooth(bool enable)
        {
            try {
                using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                    runspace.Open();
                    using (PowerShell ps = PowerShell.Create()) {
                        ps.Runspace = runspace;
                        PSCommand cmd = new PSCommand();
                        cmd.AddCommand("SetBluetoothState");
                        // Sends 1 for on and 2 for off, the same codes that GetBluetoothState
                        // reports for an enabled radio that is on or off; code 3 is never sent.
                        if (enable) {
                            cmd.AddParameter("BluetoothStatus", 1);
                        }
                        else {
                            cmd.AddParameter("BluetoothStatus", 2);
                        }

                        ps.Commands = cmd;
                        ps.Streams.Error.Clear();
                        ps.Streams.Warning.Clear();
                        ps.Invoke();
                        if (ps.HadErrors) {
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

        // タスクバー
        private bool GetEnabledTaskbar(PowerShell ps)
        {
            // Code 2 means enabled and 3 disabled; any other number, no output or an exception
            // reads as disabled.
            try {
                PSCommand cmd = new PSCommand();
                cmd.AddCommand("GetTaskbarState");
                ps.Commands = cmd;

                Collection<PSObject> psOutput = ps.Invoke();
                if (psOutput.Count > 0) {
                    string taskbarString = psOutput[0].ToString();
                    int state = 0;
                    if (int.TryParse(taskbarString, out state)) {
                        if (state == 2) {
                            return true;
                        }
                        else if (state == 3) {
                            return false;
                        }
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

        // タスクバーを有効にする
        public bool SetEnabledTaskbar(bool enable)
        {
            try {
                using (Runspace runspace = RunspaceFactory.CreateRunspace(_config)) {
                    runspace.Open();
                    using (PowerShell ps = PowerShell.Create()) {
                        ps.Runspace = runspace;
                        PSCommand cmd = new PSCommand();
                        cmd.AddCommand("SetTaskbarState");
                        // Uses the same 2/3 codes that GetEnabledTaskbar reads back.
                        if (enable) {
                            cmd.AddParameter("Status", 2);
                        }
                        else {
                            cmd.AddParameter("Status", 3);
                        }

                        ps.Commands = cmd;
                        ps.Streams.Error.Clear();
                        ps.Streams.Warning.Clear();
                        ps.Invoke();
                        if (ps.HadErrors) {
                            return false;
                        }

                        return true;
                    }
                }
            }
            catch (Exception) {
            }

            return false;
        }

    }
}
