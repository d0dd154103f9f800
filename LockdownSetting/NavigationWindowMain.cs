/*
 * Acts as the main window of a settings tool for the device's lockdown features: the write filter
 * (UWF), keyboard filter, shell launcher and assorted device options. On load it reads an XML
 * settings file next to the executable, creating a default one if needed. It then queries the
 * device through a Lockdown object on a worker thread and merges the device's real state into
 * applicationSettingsData, which the pages shown inside this window edit. Once initialization has
 * finished, every page navigation and the window closing save the settings back to the file.
 * ApplySettings validates the edits, pushes them to the device, saves and reboots. CancelSettings
 * only puts the screen brightness back to its starting value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Xml.Serialization;
using System.Text;
using System.Windows.Interop;
using System.Windows.Media;

namespace LockdownSetting
{
    /// <summary>
    /// Interaction logic for NavigationWindowMain.xaml
    /// </summary>
    public partial class NavigationWindowMain : NavigationWindow
    {
        #region プロパティ
        /// <summary>
        /// デバイスの状態
        /// </summary>
        public bool UWFEnable { get; set; } = false;
        #endregion
        #region 依存関係プロパティ
        /// <summary>
        /// Holds the current OS accent color as a dependency property so XAML can bind to it;
        /// Loaded sets it first and WndProc refreshes it when Windows reports a colorization
        /// change.
        /// </summary>
        public Color OSAccentColor
        {
            get
            {
                return (Color)GetValue(OSAccentColorProperty);
            }
            set
            {
                SetValue(OSAccentColorProperty, value);
            }
        }

        /// <summary>
        /// Defaults to Transparent, so bindings see no accent until NavigationWindow_Loaded reads
        /// the real color from the OS.
        /// </summary>
        public static readonly DependencyProperty OSAccentColorProperty =
            DependencyProperty.Register("OSAccentColor", typeof(Color), typeof(NavigationWindowMain),
                new PropertyMetadata(Colors.Transparent, OSAccentColorChanged));

        /// <summary>
        /// Registered as the change callback but has an empty body, so a new value reaches the UI
        /// only through bindings.
        /// </summary>
        private static void OSAccentColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }
        #endregion

        #region public field

        /// <summary>
        /// Created in NavigationWindow_Loaded after the settings file has been read, and then
        /// shared by every method below that reads device state or writes settings to the device.
        /// </summary>
        public Lockdown _lockdown;
        /// <summary>
        /// キー設定情報格納リスト
        ///　非活性状態情報も格納されている。
        /// </summary>
        public Dictionary<string, bool> _keySettingList = new Dictionary<string, bool>();
        /// <summary>
        /// UWF情報格納リスト
        ///　非活性状態情報も格納されている。
        /// </summary>
        public Dictionary<string, bool?> _uwfSettingList = new Dictionary<string, bool?>();
        /// <summary>
        /// Set on the worker thread inside GetLockdownSetting. When true, the load path and
        /// ApplySettings both leave the keyboard filter and the shell launcher unchanged.
        /// </summary>
        private bool fDriveCProtected = false;
        /// <summary>
        /// 設定情報ファイルパス
        /// </summary>
        public string datFilePath { get; set; } = "";
        /// <summary>
        /// 保存時に設定されていた切り替えシェル種類
        /// </summary>
        public string orgApplicationKind = "";
        /// <summary>
        /// ウィンドウ閉じる禁止フラグ
        /// </summary>
        public bool fCloseDisable = false;
        /// <summary>
        /// プログラム環境情報
        /// </summary>
        public EnvSettingsMgr envSettingsMgr = new EnvSettingsMgr();
        /// <summary>
        /// アプリケーション設定情報
        /// </summary>
        public ApplicationSettingsData applicationSettingsData;
        /// <summary>
        /// 各機能 取得、反映結果
        /// </summary>
        public InitializeResults initializeResults = new InitializeResults();
        /// <summary>
        /// 初期化完了判定
        ///　画面遷移が一度でもあれば完了と判定
        /// </summary>
        public bool bInitialized = false;
        #endregion

        /// <summary>
        /// Only builds the XAML tree; the real setup waits for Loaded because the message hook
        /// there needs the window handle.
        /// </summary>
        public NavigationWindowMain()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void NavigationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Any exception escaping the load sequence shows the initialization error and closes
            // the window, so pages never open with half-built settings.
            try
            {
                // Hides the built-in back/forward bar, so page changes come only from the code.
                ShowsNavigationUI = false;
                // The settings file always sits beside the executable, using the file name defined
                // by Lockdown.
                datFilePath = Path.Combine(Utils.GetExecutePath(), Lockdown.DAT_FILE_NAME);
                if (File.Exists(datFilePath))
                {
                    // applicationSettingsData is still null here, and LoadAppSettings without
                    // import assigns it only after a successful deserialization, so a bad file
                    // leaves it null for the next check.
                    LoadAppSettings(datFilePath);//ファイルから読み込み
                }
                // Reached both when the file is missing and when it could not be deserialized; in
                // the second case the unreadable file is overwritten with defaults.
                if (applicationSettingsData == null)//ファイルが無い、または読み込めない
                {
                    // A fresh default object excludes only the "Windows" key from key filtering,
                    // and the file is written at once so it exists for later saves.
                    applicationSettingsData = new ApplicationSettingsData();
                    applicationSettingsData.keybordLimitation.KeyFilterExcludeKey.listKeys.Clear();
                    applicationSettingsData.keybordLimitation.KeyFilterExcludeKey.listKeys.Add("Windows");
                    SaveAppSettings(datFilePath);//ファイル既定ファイル作成
                }

                // The auto-logon flag is read from the device, overriding whatever the file said.
                applicationSettingsData.startupSettings.execUser.AutoLogon = Utils.IsEnabledAutoLogon(this);

                // The Lockdown object gets this window, presumably as owner for its own dialogs;
                // it must exist before any of the assignments below.
                _lockdown = new Lockdown(this);

                // The expanded custom browser path is compared with the shell launcher path in
                // GetShellLauncherSetting and checked for existence in ShowLockDownStatusMessage.
                _lockdown.CustomBrowserPath = Utils.ExpandFilePath(applicationSettingsData.customWEBBrowserSetting.FilePath);
                applicationSettingsData.CreateCustomWEBBrowserSettings();

                // The exclude list is copied from the settings so that an import in
                // LoadAppSettings can skip these keys when it rebuilds PredefinedKeyProtected.
                _lockdown.ExcludeKeyList.Clear();
                _lockdown.ExcludeKeyList.AddRange(applicationSettingsData.keybordLimitation.KeyFilterExcludeKey.listKeys);

                // Passes the configured browser emulation to Lockdown before the device is
                // queried.
                SetBrowserEmulation();

                _lockdown.ShellLauncherUserName = applicationSettingsData.startupSettings.execUser.Name;

                // The accent color goes to three places: the settings manager, the window border
                // brush and the bindable OSAccentColor property.
                envSettingsMgr.OSAccentColor = Utils.GetOSAccentColor();
                this.BorderBrush = new SolidColorBrush(envSettingsMgr.OSAccentColor);
                OSAccentColor = envSettingsMgr.OSAccentColor;
                //強調テーマカラーが変更されたことをメッセージで受け取る
                //HwndSourceフックの作成
                HwndSource o_HwndSource = HwndSource.FromHwnd(
                    new WindowInteropHelper(this).Handle);
                // The hook can be added only now, because the window handle does not exist before
                // Loaded.
                o_HwndSource.AddHook(new HwndSourceHook(WndProc));

                // GetLockdownSetting runs on a thread-pool thread so the UI stays responsive while
                // the device is queried. Its message boxes go through the Dispatcher, and the
                // await brings execution back to the UI thread.
                this.Cursor = Cursors.Wait;
                bool bRet = await Task.Run(() =>
                {
                    if (!GetLockdownSetting())
                    {
                        return false;
                    }
                    return true;
                });

                // GetLockdownSetting has already shown the reason for the failure, so the window
                // just closes.
                if (!bRet)
                {
                    this.Cursor = Cursors.Arrow;
                    //処理失敗
                    this.Close();
                    return;
                }

                //保存ファイルから読み込んだキーの装備の有効チェック
                foreach (var item in _lockdown.PredefinedKeyProtected)
                {
                    // _keySettingList starts empty, so these Add calls start it with exactly the
                    // keys the device reported, each with the device's own enabled state.
                    _keySettingList.Add(item.Key, item.Value);
                }

                //保存ファイルから読み込んだキー定義配列は以下
                //applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys
                foreach (var keyFromLockDown in new Dictionary<string, bool>(_keySettingList).Keys)
                {
                    // Loops over a copy of the dictionary so that writing values does not change
                    // the collection being enumerated. Each device key ends up true only if the
                    // saved KeyFilterKey list names it. For example, a key the device reports as
                    // true but that is missing from the file becomes false.
                    _keySettingList[keyFromLockDown] = applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys.Any(x => x == keyFromLockDown);
                }

                //保存ファイルから読み込んだUWFの有効チェック
                foreach (var item in _lockdown.DiskProtected)
                {
                    // Keeps the device's per-drive protection state, where null means the state is
                    // unknown. ApplySettings later overwrites these values through SetUWFSetting.
                    _uwfSettingList.Add(item.Key, item.Value);
                }
                // Must run after the device query, because it reads DiskProtected and the overlay
                // values that GetLockdownSetting checked.
                SetupDiskStatus();

                // The keyboard limitation shows as on only when the device filter reports true and
                // C: is not protected. A filter state of false, or null (feature unavailable),
                // shows it as off.
                if (_lockdown.KeyboardFilterStatus == true && !fDriveCProtected)
                {
                    applicationSettingsData.keybordLimitation.Enabled = true;
                }
                else
                {
                    applicationSettingsData.keybordLimitation.Enabled = false;
                }

                // Keeps the shell kind that was saved in the file before the value is replaced
                // with one derived from the device.
                orgApplicationKind = applicationSettingsData.startupSettings.application.Kind;
                // Starts as Desktop and stays that way when C: is protected or the shell launcher
                // is unavailable.
                applicationSettingsData.startupSettings.application.Kind = ((int)(StartupAppKind.Desktop)).ToString();
                //シェルの起動
                if (!fDriveCProtected)
                {
                    if (_lockdown.ShellLauncherStatus != null)
                    {
                        // Derives the kind from the device's current shell launcher path rather
                        // than from the file.
                        applicationSettingsData.startupSettings.application.Kind = GetShellLauncherSetting().ToString();
                    }
                }

                // Overwrites the other-settings fields with the device state, then warns about any
                // features that are unavailable.
                SetupOtherSettingsStatus();
                ShowLockDownStatusMessage();

                //G： ドライブは、拡張書き込みフィルターによって保護されています
                if (applicationSettingsData.diskProtection.C.IsChecked == true)
                {
                    // UWFEnable follows only drive C:, using the checkbox state that
                    // SetupDiskStatus set from the device.
                    UWFEnable = true;
                }

                // Opens the disk protection page first. bInitialized is set just below, which
                // turns on saving in Navigated and Closing.
                NavigationService.Navigate(new Uri(PageManagerClass.PageMain.DiskProtection, UriKind.Relative));

                this.Cursor = Cursors.Arrow;
                // Setting this flag marks the load as complete.
                bInitialized = true;
            }
            catch (Exception)
            {
                //処理失敗
                this.Cursor = Cursors.Arrow;
                // The error box has this window as owner, and the window closes right after.
                MessageBox.Show(this, Properties.Resources.MSG_INITIALIZE_ERROR, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
                this.Close();
            }

        }

        /// <summary>
        /// 設定のブラウザー エミュレーションを Lockdown に渡す
        /// </summary>
        private void SetBrowserEmulation()
        {
            ////シェルの起動 - ブラウザー エミュレーション
            //Windows Internet Explorer 11 以降は、通常、エミュレートする Internet Explorer のバージョンを自動的に決定します。ブラウザー エミュレーションは、HTML ドキュメントの互換性モードを設定することにより、このデフォルトの動作を上書きします。
            int browserEmulation = 0;
            // The value is reset to null first, so only a positive integer turns emulation on. For
            // example, "5" gives 5, while "0", "-3" or "abc" give no emulation.
            _lockdown._browserEmulation = null;
            if (int.TryParse(applicationSettingsData.customWEBBrowserSetting.BrowserEmulation, out browserEmulation))
            {
                if (browserEmulation > 0)
                {
                    _lockdown._browserEmulation = browserEmulation;
                }
            }
        }

        /// <summary>
        /// Maps the device's current shell launcher path to a StartupAppKind number. A path equal
        /// to the custom browser path, ignoring case, gives CustomBrowser; any other non-empty path
        /// gives Application; an empty or null path gives Desktop.
        /// </summary>
        private int GetShellLauncherSetting()
        {
            int iRet = ((int)(StartupAppKind.Desktop));

            try
            {
                // The third argument makes the comparison case-insensitive, so paths that differ
                // only in letter case still count as the custom browser.
                if (!string.IsNullOrEmpty(_lockdown.ShellLauncherAppPath) && string.Compare(_lockdown.ShellLauncherAppPath, _lockdown.CustomBrowserPath, true) == 0)
                {
                    iRet = (int)StartupAppKind.CustomBrowser;
                    return iRet;
                }

                if (!string.IsNullOrEmpty(_lockdown.ShellLauncherAppPath))
                {
                    iRet = (int)StartupAppKind.Application;
                }
                else
                {
                    iRet = (int)StartupAppKind.Desktop;
                }

            }
            catch (Exception)
            {
            }

            // Any exception leaves the value set so far, which starts as Desktop.
            return iRet;
        }

        /// <summary>
        /// Records which features are unavailable in initializeResults and shows them in one
        /// warning. An unavailable keyboard filter is only recorded and adds no text to the
        /// message.
        /// </summary>
        private void ShowLockDownStatusMessage()
        {
            string errMsg = string.Empty;

            // In the normal load path GetLockdownSetting already stops when the write filter is
            // null, so this branch adds text only when that check was skipped.
            if (_lockdown.UnifiedWriteFilterStatus == null)
            {
                //UWFが無効
                initializeResults.DiskProtection = false;
                errMsg += Properties.Resources.MSG_LOCKDOWN_UWF;
            }

            if (_lockdown.KeyboardFilterStatus == null)
            {
                //KeyboardFilterが無効
                initializeResults.KeybordLimitation = false;
            }

            if (_lockdown.ShellLauncherStatus == null)
            {
                //ShellLauncherが無効
                initializeResults.StartupSettings = false;
                errMsg += Properties.Resources.MSG_LOCKDOWN_SL;
            }

            // File.Exists returns false for a null or empty path, so a custom browser that is not
            // configured is also marked unavailable and warned about.
            if (!File.Exists(_lockdown.CustomBrowserPath))
            {
                //ブラウザが存在しない
                initializeResults.CustomBrowser = false;
                errMsg += Properties.Resources.MSG_LOCKDOWN_CWB;
            }

            // One warning lists every problem at once; with no problems, nothing is shown.
            if (!string.IsNullOrEmpty(errMsg))
            {
                string Message = Properties.Resources.MSG_LOCKDOWN_ERROR + errMsg;
                MessageBox.Show(Message, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// メッセージングのプロシージャメソッド
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="msg"></param>
        /// <param name="wParam"></param>
        /// <param name="lParam"></param>
        /// <param name="handled"></param>
        /// <returns></returns>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // The message id comes from NavigationWindowCustomWizard. Only this message is marked
            // handled; for all other messages handled stays false, so WPF keeps processing them.
            if (msg == NavigationWindowCustomWizard.WM_DWMCOLORIZATIONCOLORCHANGED)
            {
                envSettingsMgr.OSAccentColor = Utils.GetOSAccentColor();
                this.BorderBrush = new SolidColorBrush(envSettingsMgr.OSAccentColor);
                OSAccentColor = envSettingsMgr.OSAccentColor;
                handled = true;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// ウィンドウのドラッグ移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NavigationWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the whole window by pressing the left mouse button on any area
            // that does not handle the press itself.
            this.DragMove();
        }

        private void NavigationWindow_Activated(object sender, EventArgs e)
        {
        }

        #region getlockdown

        /// <summary>
        /// lockdown
        /// </summary>
        /// <param name="bTestMode"></param>
        /// <returns></returns>
        private bool GetLockdownSetting(bool bTestMode = false)
        {
            //Lockdown API を初期化します
            if (!_lockdown.LoadScripts())
            {
                //失敗
                this.Dispatcher.Invoke(() =>
                {
                    // This method runs on a worker thread, so every message box is marshaled
                    // through Dispatcher.Invoke and owned by the window. Steps run in this order:
                    // load scripts, set the execution policy, read the device settings, then check
                    // the write filter and overlay values.
                    MessageBox.Show(
                        this,
                        Properties.Resources.MSG_INITIALIZE_ERROR,
                        Properties.Resources.MSG_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                    );
                // Each failure shows its own message and returns false, and the caller then closes
                // the window without a second message.
                return false;
            }
            // Test mode skips changing the PowerShell execution policy and all of the write-filter
            // checks below. Loaded calls this method without the argument, so it runs in normal
            // mode.
            if (!bTestMode)
            {
                //PowerShellの実行許可状態に設定
                if (!_lockdown.SetupExecPolicy())
                {
                    //失敗
                    this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(
                            this,
                            Properties.Resources.MSG_INITIALIZE_ERROR,
                            Properties.Resources.MSG_TITLE,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                        );
                    // If the policy could not be set, the device is never queried.
                    return false;
                }
            }
            //現在の情報を取得
            if (!_lockdown.GetSettings())
            {
                //失敗
                this.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(
                        this,
                        Properties.Resources.MSG_INITIALIZE_ERROR,
                        Properties.Resources.MSG_TITLE,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                }
                    );
                // GetSettings fills the Lockdown status properties that the rest of this class
                // reads.
                return false;
            }

            if (!bTestMode)
            {
                // An unavailable write filter is fatal in normal mode and stops initialization.
                if (_lockdown.UnifiedWriteFilterStatus == null)
                {
                    //UWFが無効
                    this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(
                            this,
                            Properties.Resources.MSG_UWF_ERROR,
                            Properties.Resources.MSG_TITLE,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                        );
                    return false;
                }

                // All three overlay values are required, because SetupDiskStatus and ApplySettings
                // read them as if they were set.
                if (_lockdown.OverlayKind == null || _lockdown.OverlaySizeGB == null || _lockdown.OverlayPassthrough == null)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(
                            this,
                            Properties.Resources.MSG_LOCKDOWN_ERROR_OVERLAY_NOT_RETRIEVED,
                            Properties.Resources.MSG_TITLE,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                        );
                    return false;
                }

                //C:が保護されている。
                fDriveCProtected = IsDriveCProtected();
                // Finding C: protected is not a failure: an informational message is shown and
                // loading continues. Later code then leaves the keyboard filter and shell launcher
                // alone.
                if (fDriveCProtected)
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        MessageBox.Show(
                            this,
                            Properties.Resources.MSG_UWF_C_PROTECTED,
                            Properties.Resources.MSG_TITLE,
                            MessageBoxButton.OK,
                            MessageBoxImage.Information);
                    }
                        );
                    return true;
                }
            }
            // In test mode fDriveCProtected is never updated here and keeps its previous value.
            return true;
        }

        /// <summary>
        /// C:が保護されているか
        /// </summary>
        /// <returns></returns>
        public bool IsDriveCProtected()
        {
            //C:が保護されている。
            if (_lockdown.DiskProtected.ContainsKey("C:"))
            {
                // Returns true only when C: is present and its value is exactly true; a missing C:
                // or a null value both give false.
                if (_lockdown.DiskProtected["C:"] == true)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        /// <summary>
        /// UWFボリューム設定反映
        /// </summary>
        private void SetupDiskStatus()
        {
            // Clears all three drives to absent and disabled first, so a drive the device does not
            // report stays hidden. Only C:, D: and E: are handled; any other letter is ignored.
            applicationSettingsData.diskProtection.C.IsEnabled = false;
            applicationSettingsData.diskProtection.C.Exists = false;
            applicationSettingsData.diskProtection.D.IsEnabled = false;
            applicationSettingsData.diskProtection.D.Exists = false;
            applicationSettingsData.diskProtection.E.IsEnabled = false;
            applicationSettingsData.diskProtection.E.Exists = false;

            try
            {
                foreach (string driveLetter in _lockdown.DiskProtected.Keys)
                {
                    // A drive that is present becomes enabled with its checkbox set from the
                    // device. A null state disables the drive but keeps it marked as existing, and
                    // its IsChecked keeps the value loaded from the file.
                    if (driveLetter == "C:")
                    {
                        applicationSettingsData.diskProtection.C.IsEnabled = true;
                        applicationSettingsData.diskProtection.C.Exists = true;

                        if (_lockdown.DiskProtected[driveLetter] == true)
                        {
                            applicationSettingsData.diskProtection.C.IsChecked = true;
                        }
                        else if (_lockdown.DiskProtected[driveLetter] == false)
                        {
                            applicationSettingsData.diskProtection.C.IsChecked = false;
                        }
                        else
                        {
                            applicationSettingsData.diskProtection.C.IsEnabled = false;
                        }
                    }
                    else if (driveLetter == "D:")
                    {
                        applicationSettingsData.diskProtection.D.IsEnabled = true;
                        applicationSettingsData.diskProtection.D.Exists = true;
                        if (_lockdown.DiskProtected[driveLetter] == true)
                        {
                            applicationSettingsData.diskProtection.D.IsChecked = true;
                        }
                        else if (_lockdown.DiskProtected[driveLetter] == false)
                        {
                            applicationSettingsData.diskProtection.D.IsChecked = false;
                        }
                        else
                        {
                            applicationSettingsData.diskProtection.D.IsEnabled = false;
                        }
                    }
                    else if (driveLetter == "E:")
                    {
                        applicationSettingsData.diskProtection.E.IsEnabled = true;
                        applicationSettingsData.diskProtection.E.Exists = true;
                        if (_lockdown.DiskProtected[driveLetter] == true)
                        {
                            applicationSettingsData.diskProtection.E.IsChecked = true;
                        }
                        else if (_lockdown.DiskProtected[driveLetter] == false)
                        {
                            applicationSettingsData.diskProtection.E.IsChecked = false;
                        }
                        else
                        {
                            applicationSettingsData.diskProtection.E.IsEnabled = false;
                        }
                    }
                    // The overlay fields are written inside the loop, with the same values on
                    // every pass. If the device reports no drives, they keep the values from the
                    // file.
                    if (_lockdown.OverlayKind == OverlayInfo.KIND_RAM)
                    {
                        //メモリ
                        applicationSettingsData.diskProtection.overlayInfo.IsRAM = true;
                    }
                    else
                    {
                        //ディスク
                        applicationSettingsData.diskProtection.overlayInfo.IsRAM = false;
                    }
                    // OverlaySizeGB was checked for null in GetLockdownSetting during a normal
                    // load, so this normally produces a number string.
                    applicationSettingsData.diskProtection.overlayInfo.SizeGB = _lockdown.OverlaySizeGB.ToString();
                    // Passthrough is true only when the device value is exactly true; false and
                    // null both give false.
                    if (_lockdown.OverlayPassthrough == true)
                    {
                        applicationSettingsData.diskProtection.overlayInfo.Passthrough = true;
                    }
                    else
                    {
                        applicationSettingsData.diskProtection.overlayInfo.Passthrough = false;
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// オーバレイ、キーボードフィルター、シェルランチャー、USBストレージ、トースト、バックライト、WLAN、
        /// </summary>
        private void SetupOtherSettingsStatus()
        {
            try
            {
                // Defaults are written first, so if a later call throws, every field not yet
                // reached keeps its default value.
                applicationSettingsData.otherSettings.EnabledToastBalloon = true;
                applicationSettingsData.otherSettings.EnabledUSBStorage = true;
                applicationSettingsData.otherSettings.EnabledDriverDelivery = true;
                applicationSettingsData.otherSettings.EnabledVBSSecurity = true;
                applicationSettingsData.otherSettings.BacklightValue = 0;
                applicationSettingsData.otherSettings.BacklightValueOrg = 0;
                applicationSettingsData.otherSettings.EnabledWLAN = true;
                applicationSettingsData.otherSettings.EnabledBluetooth = true;
                applicationSettingsData.otherSettings.EnabledTaskbar = true;
                //トーストバルーン無効化チェック
                applicationSettingsData.otherSettings.EnabledToastBalloon = Utils.IsEnabledToastBalloon(this);

                //USBストレージデバイスアクセス制限
                applicationSettingsData.otherSettings.EnabledUSBStorage = Utils.IsEnabledUSBStorage(this);

                //追加のドライバー配布無効化チェック
                applicationSettingsData.otherSettings.EnabledDriverDelivery = Utils.IsEnabledDriverDelivery(this);

                //ローカルセキュリティ承認（PC再起動が必要・）
                applicationSettingsData.otherSettings.EnabledVBSSecurity = Utils.IsEnabledVBSSecurity(this);

                //画面輝度
                applicationSettingsData.otherSettings.BacklightValue = _lockdown.BrightnessValue;
                // BacklightValueOrg keeps the device's starting brightness, which CancelSettings
                // writes back.
                applicationSettingsData.otherSettings.BacklightValueOrg = _lockdown.BrightnessValue;

                applicationSettingsData.otherSettings.EnabledWLAN = _lockdown.WLANEnable;
                applicationSettingsData.otherSettings.EnabledBluetooth = _lockdown.BluetoothEnable;

                applicationSettingsData.otherSettings.EnabledTaskbar = _lockdown.TaskbarEnable;

                // The two Exists flags have no defaults above. They decide in ApplySettings
                // whether WLAN and Bluetooth are written at all.
                applicationSettingsData.otherSettings.WLANExists = _lockdown.WLANExist;
                applicationSettingsData.otherSettings.BluetoothExists = _lockdown.BluetoothExist;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// アプリケーション設定情報保存
        /// </summary>
        /// <returns></returns>
        public bool SaveAppSettings(string targetPath)
        {
            try
            {
                // Serializes the whole settings object to the given path. Before that it
                // normalizes browser URIs and rebuilds the filtered-key list from the key page's
                // view models.
                var serializer = new XmlSerializer(typeof(ApplicationSettingsData));
                // The second argument replaces the file instead of appending, and the encoding is
                // UTF-8 without a byte-order mark, which matches what LoadAppSettings reads.
                using (StreamWriter sw =
                    new StreamWriter(targetPath, false, new UTF8Encoding(false)))
                {
                    //https://や http:// が入力されていない場合は、ファイル名に変換できそうな文字列があり、パス名に変換できそうでない場合、file:/// を付与する
                    var customWEBBrowserSettingData = applicationSettingsData.customWEBBrowserSetting.Data;
                    // Entries are changed in place, so the in-memory settings also carry the added
                    // file scheme afterwards, not only the saved file.
                    foreach (var itemData in customWEBBrowserSettingData)
                    {
                        if (CustomWEBBrowserSettings.IsValidWindowsPath(itemData.URIData))
                        {
                            itemData.URIData = CustomWEBBrowserSettings.STR_FILE_SCHEME + itemData.URIData;
                        }
                        else
                        {
                            CustomWEBBrowserSettings.IsValidURL(itemData.URIData);
                        }
                    }
                    applicationSettingsData.customWEBBrowserSetting.Data = customWEBBrowserSettingData;

                    //_keyFilterDataCollection
                    var chkList = applicationSettingsData._keyFilterDataCollection.Where(x => x.CheckStatus && x.KeyButtonType != KeyFilterSettingViewModel.ButtonType.TYPE_SELECTALL).ToList();//https://atmarkit.itmedia.co.jp/fdotnet/dotnettips/789linqemuryoka/linqemuryoka.html
                    // The saved list is rebuilt only when the key page has filled the collection.
                    // If the collection is empty, the list loaded from the file is written back
                    // unchanged.
                    if (applicationSettingsData._keyFilterDataCollection.Count > 0)
                    {
                        applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys.Clear();
                        foreach (var checkedItem in chkList)
                        {
                            applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys.Add(checkedItem.DispName);
                        }
                    }
                    serializer.Serialize(sw, applicationSettingsData);
                    sw.Close();
                }
                // Returns false if any exception occurs, including one while opening the file;
                // callers use the result to decide whether to reboot.
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// アプリケーション設定情報読込み
        /// </summary>
        /// <param name="targetPath"></param>
        public bool LoadAppSettings(string targetPath, bool bImport = false)
        {
            try
            {
                // With bImport false it simply replaces applicationSettingsData with a deep copy
                // of the file contents. With bImport true it first checks the shell user and then
                // keeps the device's drive availability and key state.
                var serializer = new XmlSerializer(typeof(ApplicationSettingsData));
                using (StreamReader sr =
                    new StreamReader(targetPath, new UTF8Encoding(false)))
                {
                    ApplicationSettingsData applicationSettingsDataWork = null;
                    try
                    {
                        applicationSettingsDataWork = serializer.Deserialize(sr) as ApplicationSettingsData;
                    }
                    catch (Exception ex)
                    {
                        // A deserialization error is shown together with the path and the
                        // exception text; the method then returns false without touching
                        // applicationSettingsData.
                        MessageBox.Show("設定ファイルの読み込みに失敗しました。" + Environment.NewLine + "ファイルパス：" + targetPath + Environment.NewLine + Environment.NewLine + ex.Message, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
                        // 読み込み時にエラーが発生した場合は失敗を返し、起動時は既定の設定で上書きさせる。
                        return false;
                    }

                    // If the deserialized object is null, the current settings stay as they are,
                    // yet the method still returns true.
                    if (applicationSettingsDataWork != null)
                    {
                        ApplicationSettingsData.DiskProtection orgDiskProtectionInfo = null;

                        // The user check runs only for imports that switch the shell away from
                        // Desktop.
                        if (bImport)
                        {
                            //インポート時のみ行う。
                            //シェル切り替えが指示されているときのみ、ユーザー名存在チェックを行う。
                            if (applicationSettingsDataWork.startupSettings.application.Kind != ((int)(StartupAppKind.Desktop)).ToString())
                            {
                                bool bCancelImport = false;
                                string cancelMessage = "";

                                // A null user list ends the import with false and shows no message
                                // here.
                                List<string> userList = Utils.GetUserList(this, false);
                                if (userList == null)
                                {
                                    return false;
                                }
                                if (userList.Any(x => x == applicationSettingsDataWork.startupSettings.execUser.Name))
                                {
                                    //シェルで実行するアカウント名ユーザーが存在する
                                    if (userList.Count == 1)
                                    {
                                        //特殊メッセージ：ユーザーが一人の場合設定できないメッセージ
                                        bCancelImport = true;
                                        // The named user exists but is the only account, so the
                                        // import is refused.
                                        cancelMessage = PageManagerClass.SettingsImport.CannotMsg1;
                                    }
                                }
                                else
                                {
                                    //存在しない
                                    //アカウント作成
                                    var navigationWindowCustomWizard = new NavigationWindowCustomWizard(PageManagerClass.Common.UserNameAndPassword, this)
                                    {
                                        dicTBRCallers = null,
                                        NewUserName = applicationSettingsDataWork.startupSettings.execUser.Name,
                                        ResultsCreateNewUser = false,
                                        Mode = NavigationWindowCustomWizard.UserPassPageMode.CreateUser,
                                        Top = this.Top + PageManagerClass.PageMain.CustomWizardMarginTop,
                                        Left = this.Left + PageManagerClass.PageMain.CustomWizardMarginLeft
                                    };
                                    // The user does not exist yet, so a modal wizard offers to
                                    // create it; the import goes ahead only if the wizard reports
                                    // that the user was created.
                                    navigationWindowCustomWizard.ShowDialog();
                                    if (!navigationWindowCustomWizard.ResultsCreateNewUser)
                                    {
                                        //特殊メッセージ：ユーザーが作成されなかった場合設定できないメッセージ
                                        bCancelImport = true;
                                        cancelMessage = PageManagerClass.SettingsImport.CannotMsg2;
                                    }
                                }
                                //キャンセル時のメッセージ
                                if (bCancelImport)
                                {
                                    // Shows the specific reason for refusing the import, and the
                                    // current settings stay unchanged.
                                    MessageBox.Show(this, cancelMessage, PageManagerClass.SettingsImport.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return false;
                                }
                            }
                        }
                        //インポート時
                        //＊統合書き込みの状態をデバイスの状態とする。
                        //＊ファイル読み込み時において、データ無効
                        if (bImport)
                        {
                            // Keeps a reference to the current device-derived disk state before it
                            // is replaced by the imported copy.
                            orgDiskProtectionInfo = applicationSettingsData.diskProtection;
                        }
                        // The deep copy keeps later edits from reaching the deserialized object.
                        applicationSettingsData = applicationSettingsDataWork.DeepCopy();
                        if (bImport)
                        {
                            // Drive existence and enabled state come from the device, while the
                            // checkbox values come from the imported file.
                            applicationSettingsData.diskProtection.C.Exists = orgDiskProtectionInfo.C.Exists;
                            applicationSettingsData.diskProtection.D.Exists = orgDiskProtectionInfo.D.Exists;
                            applicationSettingsData.diskProtection.E.Exists = orgDiskProtectionInfo.E.Exists;
                            applicationSettingsData.diskProtection.C.IsEnabled = orgDiskProtectionInfo.C.IsEnabled;
                            applicationSettingsData.diskProtection.D.IsEnabled = orgDiskProtectionInfo.D.IsEnabled;
                            applicationSettingsData.diskProtection.E.IsEnabled = orgDiskProtectionInfo.E.IsEnabled;

                            int work;
                            // A non-numeric imported size becomes "0". ApplySettings then reads 0
                            // as below the 1 GB minimum and refuses to apply the settings.
                            if (!int.TryParse(applicationSettingsData.diskProtection.overlayInfo.SizeGB, out work))
                            {
                                applicationSettingsData.diskProtection.overlayInfo.SizeGB = "0";
                            }

                            // Rebuilds the protected-key table from the device's predefined key
                            // list, skipping keys in the exclude list and using each key's enabled
                            // state on the device.
                            _lockdown.PredefinedKeyProtected.Clear();//特殊情報すべて解除

                            if (_lockdown.PredefinedKeyList != null)
                            {
                                foreach (var item in _lockdown.PredefinedKeyList)
                                {
                                    if (_lockdown.ExcludeKeyList.Contains(item.keyName) == false)
                                    {
                                        _lockdown.PredefinedKeyProtected.Add(item.keyName, item.enabled);//デバイスの状態をインポート
                                    }
                                }
                            }

                            //インポートしたキー定義配列を適用対象にする
                            _keySettingList.Clear();
                            // Each device key becomes true only if the imported KeyFilterKey list
                            // contains it, the same rule that Loaded uses.
                            foreach (var item in _lockdown.PredefinedKeyProtected)
                            {
                                _keySettingList.Add(item.Key, applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys.Any(x => x == item.Key));
                            }
                        }
                    }
                    sr.Close();
                }
                // true here means the file was read, including the case where it was read as null
                // and nothing changed.
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 画面遷移自動保存
        /// デバイス属性の場合デバイス側情報(主にUWFの状態)は、逐次保存とする。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NavigationWindow_Navigated(object sender, NavigationEventArgs e)
        {
            try
            {
                // Every page change saves the current settings once loading is complete; before
                // that, nothing is written.
                if (bInitialized)
                {
                    SaveAppSettings(datFilePath);
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Windowがクローズされるときのイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NavigationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // ApplySettings sets this flag while it is applying settings, so the window cannot
                // be closed in the middle of that work.
                if (fCloseDisable)
                {
                    e.Cancel = true;
                    return;
                }

                // Saves only after initialization, then restores the PowerShell execution policy
                // that GetLockdownSetting changed.
                if (bInitialized)
                {
                    SaveAppSettings(datFilePath);
                }
                //PowerShellの実行許可状態の復元
                _lockdown.RestoreExecPolicy();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// true shows a global wait cursor and disables the whole window; false removes the
        /// override cursor and enables the window again.
        /// </summary>
        private void SetCursorAndButtons(bool fStart)
        {
            try
            {
                if (fStart)
                {
                    Mouse.OverrideCursor = Cursors.Wait;
                    this.IsEnabled = false;
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    this.IsEnabled = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies the checkbox states into _uwfSettingList only for drives the device reported, so
        /// no new drive keys are added here.
        /// </summary>
        private void SetUWFSetting()
        {
            try
            {
                if (_uwfSettingList.ContainsKey("C:"))
                {
                    _uwfSettingList["C:"] = applicationSettingsData.diskProtection.C.IsChecked;
                }
                if (_uwfSettingList.ContainsKey("D:"))
                {
                    _uwfSettingList["D:"] = applicationSettingsData.diskProtection.D.IsChecked;
                }
                if (_uwfSettingList.ContainsKey("E:"))
                {
                    _uwfSettingList["E:"] = applicationSettingsData.diskProtection.E.IsChecked;
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 設定適用
        /// </summary>
        public bool ApplySettings()
        {
            // Returns true on every handled path, including user cancel, validation failure and
            // apply errors; false only when an unexpected exception escapes.
            try
            {
                bool bErr = false;

                // The window is disabled before the reboot confirmation and re-enabled on every
                // early return.
                SetCursorAndButtons(true);



                //再起動
                var result = MessageBox.Show(this, Properties.Resources.MSG_REBOOT_CONFIRM, Properties.Resources.MSG_TITLE, MessageBoxButton.YesNo, MessageBoxImage.Question);
                // Answering anything other than Yes cancels without changing the device.
                if (result != MessageBoxResult.Yes)
                {
                    SetCursorAndButtons(false);
                    //キャンセル
                    return true;
                }

                // Stays set on success, because the machine reboots; every cancel or error path
                // clears it again.
                fCloseDisable = true;
                // These defaults are used when the write filter is unavailable or reports no
                // drives: a RAM overlay of size 0 without passthrough.
                long overlaySizeGB = 0;
                string overlayKind = OverlayInfo.KIND_RAM;
                bool bOverlayPassthrough = false;
                bool bOverlaySizeGBErr = false;


                if (_lockdown.UnifiedWriteFilterStatus != null)
                {
                    // The overlay is validated only when the write filter exists and the device
                    // reported at least one drive.
                    if (_uwfSettingList.Count > 0)
                    {
                        // A size that is not a number stops the apply with a warning.
                        if (!long.TryParse(applicationSettingsData.diskProtection.overlayInfo.SizeGB, out overlaySizeGB))
                        {
                            //数値変換失敗
                            MessageBox.Show(
                                this, Properties.Resources.MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_INVALID,
                                Properties.Resources.MSG_TITLE,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            fCloseDisable = false;
                            SetCursorAndButtons(false);
                            return true;
                        }

                        // The overlay must be at least 1 GB, so 0 or a negative value is flagged.
                        if (overlaySizeGB < 1)
                        {
                            //容量が不足しています。最小(1G)
                            bOverlaySizeGBErr = true;
                        }

                        long overlayFreeSizeGB = 0;
                        // A RAM overlay is checked against total physical memory; a disk overlay
                        // is checked against free space on the system drive.
                        if (applicationSettingsData.diskProtection.overlayInfo.IsRAM)
                        {
                            overlayKind = OverlayInfo.KIND_RAM;
                            overlayFreeSizeGB = Utils.GetPhysicalMemoryGB();
                        }
                        else
                        {
                            overlayKind = OverlayInfo.KIND_DISK;
                            overlayFreeSizeGB = Utils.GetSystemDriveAvailableFreeSizeGB();

                            // An existing disk overlay's size is added back to the free space. For
                            // example, 20 GB free plus a current 10 GB overlay allows a 25 GB
                            // request, while 20 GB free alone would not.
                            if (_lockdown.OverlayKind == OverlayInfo.KIND_DISK)
                            {
                                //ディスクの場合、設定情報はUWFが作ったものであり残存しているものとみなす。
                                //なので、最低容量チェックでは使用できる空き容量に加算して比較する。
                                if (_lockdown.OverlaySizeGB != null)
                                {
                                    overlayFreeSizeGB += (long)_lockdown.OverlaySizeGB;
                                }
                            }
                        }
                        bOverlayPassthrough = applicationSettingsData.diskProtection.overlayInfo.Passthrough;

                        if (overlayFreeSizeGB < overlaySizeGB)
                        {
                            //容量が不足しています。
                            bOverlaySizeGBErr = true;
                        }

                        if (bOverlaySizeGBErr)
                        {
                            // The message includes the capacity that was computed, so the user
                            // sees the largest size allowed.
                            string ErrMessage = string.Format(Properties.Resources.MSG_LOCKDOWN_ERROR_OVERLAY_SIZE_OVER, overlayFreeSizeGB);
                            MessageBox.Show(
                                this, ErrMessage,
                                Properties.Resources.MSG_TITLE,
                                MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            fCloseDisable = false;
                            SetCursorAndButtons(false);
                            return true;
                        }

                    }

                }
                // A password is collected only when auto-logon is on and the shell is not Desktop.
                // The wizard runs before anything is written to the device.
                string autoLogonPassword = "";

                try
                {
                    //自動ログオン
                    if (applicationSettingsData.startupSettings.execUser.AutoLogon)
                    {
                        if (applicationSettingsData.startupSettings.application.Kind != ((int)(StartupAppKind.Desktop)).ToString())
                        {
                            //管理者パスワード取得
                            var navigationWindowCustomWizard = new NavigationWindowCustomWizard(PageManagerClass.Common.UserNameAndPassword, this);
                            {
                                navigationWindowCustomWizard.dicTBRCallers = null;
                                navigationWindowCustomWizard.NewUserName = applicationSettingsData.startupSettings.execUser.Name;
                                navigationWindowCustomWizard.ResultsSetAutoLogonPassword = false;
                                navigationWindowCustomWizard.AutoLogonPassword = "";
                                navigationWindowCustomWizard.Mode = NavigationWindowCustomWizard.UserPassPageMode.SetAutoLogonPassword;
                                navigationWindowCustomWizard.Top = this.Top + PageManagerClass.PageMain.CustomWizardMarginTop;
                                navigationWindowCustomWizard.Left = this.Left + PageManagerClass.PageMain.CustomWizardMarginLeft;
                                // The global wait cursor is cleared while the dialog is open and
                                // set again after it closes.
                                Mouse.OverrideCursor = null;
                                (navigationWindowCustomWizard).ShowDialog();
                                Mouse.OverrideCursor = Cursors.Wait;
                            }
                            // Closing the wizard without setting a password cancels the whole
                            // apply.
                            if (!navigationWindowCustomWizard.ResultsSetAutoLogonPassword)
                            {
                                //キャンセル
                                fCloseDisable = false;
                                SetCursorAndButtons(false);
                                return true;
                            }
                            // If this block throws, the exception is swallowed and the apply
                            // continues with an empty password.
                            autoLogonPassword = navigationWindowCustomWizard.AutoLogonPassword;
                        }
                    }
                }
                catch (Exception)
                {
                }


                try
                {
                    bool fKeySettingRet = true;
                    // The keyboard filter is skipped when it is unavailable or C: is protected.
                    // Otherwise the chosen key list is applied, or all keys are allowed when the
                    // limitation is off.
                    if (_lockdown.KeyboardFilterStatus != null && !fDriveCProtected)
                    {
                        if (applicationSettingsData.keybordLimitation.Enabled)
                        {
                            fKeySettingRet = _lockdown.SetPredefinedKeyProtected(_keySettingList);
                        }
                        else
                        {
                            fKeySettingRet = _lockdown.AllowPredefinedKeyAll();
                        }
                    }

                    bool fUWFSettingRet = true;
                    if (_lockdown.UnifiedWriteFilterStatus != null)
                    {
                        // The checkbox states must be copied into _uwfSettingList before
                        // SetDiskProtected reads them.
                        SetUWFSetting();
                        if (_uwfSettingList.Count > 0)
                        {
                            // The validated gigabytes are converted to megabytes; for example, 4
                            // GB becomes 4096.
                            Int32 overlaySizeMB = (Int32)(overlaySizeGB * 1024);
                            // Results are combined with &=, so a single failure keeps the
                            // write-filter result false.
                            fUWFSettingRet &= _lockdown.SetDiskProtected(_uwfSettingList, overlayKind, overlaySizeMB, bOverlayPassthrough);
                        }
                        //1個以上true
                        if (_uwfSettingList.Any(x => x.Value == true))
                        {
                            // If any drive is set to true, the filter as a whole is turned on; if
                            // every drive is false or null, it is turned off.
                            fUWFSettingRet &= _lockdown.SetUWFFilterEnabled(true);
                        }
                        else
                        {
                            fUWFSettingRet &= _lockdown.SetUWFFilterEnabled(false);
                        }
                    }


                    bool fShellLauncherSettingRet = true;
                    // Skipped when the shell launcher is unavailable or C: is protected.
                    if (_lockdown.ShellLauncherStatus != null && !fDriveCProtected)
                    {
                        bool bWTSEShutdown = false;

                        // Action is compared as a number string, the same way the startup kinds
                        // are stored.
                        if (applicationSettingsData.startupSettings.whenTheShellExits.Action == ((int)(ShellExitsAction.ShutdownDevice)).ToString())
                        {
                            bWTSEShutdown = true;
                        }
                        //シェルの起動
                        _lockdown.ShellLauncherUserName = applicationSettingsData.startupSettings.execUser.Name;
                        // The emulation is read again because the user may have changed it on a
                        // page.
                        SetBrowserEmulation();


                        int iApplicationKind = 0;
                        // A Kind that is not a number is treated as Desktop, which clears the
                        // shell launcher.
                        if (!int.TryParse(applicationSettingsData.startupSettings.application.Kind, out iApplicationKind))
                        {
                            iApplicationKind = ((int)(StartupAppKind.Desktop));
                        }

                        switch (iApplicationKind)
                        {
                            case ((int)(StartupAppKind.Desktop)):
                                fShellLauncherSettingRet = _lockdown.ClearShellLauncher();
                                break;
                            case ((int)(StartupAppKind.Application)):
                            case ((int)(StartupAppKind.CustomBrowser)):
                                // For Application or CustomBrowser with an empty path nothing is
                                // written, and the result stays true.
                                if (!string.IsNullOrEmpty(applicationSettingsData.startupSettings.application.Path))
                                {
                                    fShellLauncherSettingRet = _lockdown.SetShellLauncher(Utils.ExpandFilePath(applicationSettingsData.startupSettings.application.Path), bWTSEShutdown);
                                }
                                break;
                            default:
                                fShellLauncherSettingRet = _lockdown.ClearShellLauncher();
                                break;
                        }
                    }

                    // Every flag starts as true, so a feature that is skipped counts as success.
                    bool bRetToastBalloon = true;
                    bool bRetUSBStorage = true;
                    bool bRetAutoLogon = true;
                    bool bRetDriverDelivery = true;
                    bool bRetVBSSecurity = true;
                    bool bRetBacklightval = true;
                    bool bRetWLAN = true;
                    bool bRetBluetooth = true;
                    bool bRetTaskbar = true;
                    //その他機能
                    bRetToastBalloon = Utils.SetEnabledToastBalloon(this, applicationSettingsData.otherSettings.EnabledToastBalloon);
                    bRetUSBStorage = Utils.SetEnabledUSBStorage(this, applicationSettingsData.otherSettings.EnabledUSBStorage);
                    bRetDriverDelivery = Utils.SetEnabledDriverDelivery(this, applicationSettingsData.otherSettings.EnabledDriverDelivery);
                    bRetVBSSecurity = Utils.SetEnabledVBSSecurity(this, applicationSettingsData.otherSettings.EnabledVBSSecurity);
                    // Brightness is written only when the value is zero or above.
                    if (applicationSettingsData.otherSettings.BacklightValue >= 0)
                    {
                        bRetBacklightval = _lockdown.SetBrightnessValue(applicationSettingsData.otherSettings.BacklightValue);
                    }
                    // WLAN and Bluetooth are written only when SetupOtherSettingsStatus found the
                    // hardware.
                    if (applicationSettingsData.otherSettings.WLANExists)
                    {
                        bRetWLAN = _lockdown.SetEnabledWLAN(applicationSettingsData.otherSettings.EnabledWLAN);
                    }
                    if (applicationSettingsData.otherSettings.BluetoothExists)
                    {
                        bRetBluetooth = _lockdown.SetEnabledBluetooth(applicationSettingsData.otherSettings.EnabledBluetooth);
                    }
                    bRetTaskbar = _lockdown.SetEnabledTaskbar(applicationSettingsData.otherSettings.EnabledTaskbar);


                    // A failure in any feature marks the apply as failed, and the settings are
                    // then neither saved nor followed by a reboot.
                    if (!fKeySettingRet || !fUWFSettingRet || !fShellLauncherSettingRet
                        || !bRetToastBalloon || !bRetUSBStorage || !bRetDriverDelivery
                        || !bRetVBSSecurity || !bRetBacklightval || !bRetWLAN || !bRetBluetooth || !bRetTaskbar)
                    {
                        bErr = true;
                    }

                    // Auto-logon is written last and only if everything else succeeded, using the
                    // password collected earlier.
                    if (!bErr)
                    {
                        //自動ログオン
                        if (applicationSettingsData.startupSettings.execUser.AutoLogon)
                        {
                            if (applicationSettingsData.startupSettings.application.Kind != ((int)(StartupAppKind.Desktop)).ToString())
                            {
                                bRetAutoLogon = Utils.SetEnabledAutoLogon(
                                    this,
                                    applicationSettingsData.startupSettings.execUser.Name,
                                    autoLogonPassword,
                                    true);
                            }
                            else
                            {
                                bRetAutoLogon = true;
                            }
                        }
                        else
                        {
                            bRetAutoLogon = true;
                        }
                        if (!bRetAutoLogon)
                        {
                            bErr = true;
                        }
                    }
                }
                catch (Exception)
                {
                    // An exception from any device call counts as a failure, the same as a false
                    // result.
                    bErr = true;
                }

                // The settings file is saved just before the reboot; a failed save cancels the
                // reboot and shows the error message.
                if (!bErr)
                {
                    try
                    {
                        //設定ファイル保存
                        bErr = !SaveAppSettings(datFilePath);
                        //再起動
                        if (!bErr)
                        {
                            Utils.RebootSystem();
                        }
                    }
                    catch (Exception)
                    {
                        bErr = true;
                    }
                }
                // On error, the window and closing are enabled again. Settings that were written
                // before the failure are not rolled back here.
                if (bErr)
                {
                    //エラーメッセージ
                    SetCursorAndButtons(false);
                    fCloseDisable = false;
                    MessageBox.Show(this, Properties.Resources.MSG_LOCKDOWN_SETTING_ERROR, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                // Reaching this point counts as handled, whether or not there was an error.
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 設定キャンセル
        /// 一時反映した設定状態を最初の状態に戻します。
        /// </summary>
        public void CancelSettings()
        {
            // Only brightness is put back, to the value captured at load in BacklightValueOrg; the
            // check uses the current value, not the stored one.
            try
            {
                if (applicationSettingsData.otherSettings.BacklightValue >= 0)
                {
                    _lockdown.SetBrightnessValue(applicationSettingsData.otherSettings.BacklightValueOrg);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
