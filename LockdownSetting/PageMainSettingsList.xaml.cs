/*
 * Shows a read-only summary of the current settings and lets the user export them to a file or
 * import them from one. On load and after each successful import, UpdateSettingsInfo reads
 * win.applicationSettingsData from NavigationWindowMain and writes the text blocks for disk
 * protection, overlay, startup app and user, shell-exit action, keyboard limitation and the other
 * device settings. ConvYukoMuko and ConvDiskYukoMuko turn flags into STR_STATUS_YUKO,
 * STR_STATUS_MUKO or STR_STATUS_NOTHING. The export and import handlers mark their button checked,
 * then open a file dialog from a one-shot timer and report the outcome in a message box.
 */
using Microsoft.Win32;
using System;
using System.DirectoryServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainSettingsList.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainSettingsList : BasePageMain
    {
        /// <summary>
        /// 文字列定数（「有効」）
        /// </summary>
        private const string STR_STATUS_YUKO = "有効";
        /// <summary>
        /// 文字列定数（「無効」）
        /// </summary>
        private const string STR_STATUS_MUKO = "無効";
        /// <summary>
        /// 文字列定数（「---」）
        /// </summary>
        private const string STR_STATUS_NOTHING = "---";
        /// <summary>
        /// 文字列定数（「 (自動ログオン有効)」）
        /// </summary>
        private const string STR_AUTOLOGON_ENABLED = " (自動ログオン有効)";

        public PageMainSettingsList()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                // The handlers below set and clear IsChecked on these buttons themselves.
                btnExport.CanCheckedChangeByClick = false;
                btnImport.CanCheckedChangeByClick = false;

                if (ViewModel != null)
                {
                    var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (win != null)
                    {
                        win.envSettingsMgr.PageNameSubCategory = "";
                        SetMenuStatusEnabled();

                        // Fills the summary only when the main window is available. Otherwise the
                        // text blocks keep their markup values.
                        UpdateSettingsInfo();
                    }
                }

                // Highlights this page's entry in the menu held in the page template.
                CustomControlMenu ucmenu = this.GetTemplateChild("MainMenu5") as CustomControlMenu;
                if (ucmenu != null)
                {
                    ucmenu.IsSelected = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// UIの初期化を行います
        /// </summary>
        private void UpdateSettingsInfo()
        {
            // Rebuilds every summary text from the in-memory settings, so it can run again after
            // an import. Any exception stops the rest of the updates, and the blocks already
            // written keep their new values.
            try
            {
                if (ViewModel != null)
                {
                    var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (win != null)
                    {
                        win.envSettingsMgr.PageNameSubCategory = "";

                        // The URI-keyed first-load flag for this page is cleared on every refresh,
                        // including the one after an import.
                        if (win.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey(win.NavigationService.Source.ToString()))
                        {
                            var bPageLoadedFirstTime = win.envSettingsMgr.dicPageLoadedFirstTime[win.NavigationService.Source.ToString()];
                            win.envSettingsMgr.dicPageLoadedFirstTime[win.NavigationService.Source.ToString()] = false;
                        }

                        DiskStatus diskStatusC = null;
                        DiskStatus diskStatusD = null;
                        DiskStatus diskStatusE = null;

                        diskStatusC = win.applicationSettingsData.diskProtection.C;
                        diskStatusD = win.applicationSettingsData.diskProtection.D;
                        diskStatusE = win.applicationSettingsData.diskProtection.E;

                        // Each drive goes through ConvDiskYukoMuko. For example, C present and
                        // protected, D present but unprotected and E null give "C:有効、D:無効、E:---".
                        DiskProtectionSettings.Text = "C:" + ConvDiskYukoMuko(diskStatusC) + "、D:" + ConvDiskYukoMuko(diskStatusD) + "、E:" + ConvDiskYukoMuko(diskStatusE);

                        string strOverlayKind = OverlayInfo.KIND_RAM;
                        // The displayed overlay kind depends only on IsRAM: true gives KIND_RAM_UI
                        // and false gives KIND_DISK_UI.
                        if (win.applicationSettingsData.diskProtection.overlayInfo.IsRAM)
                        {
                            strOverlayKind = OverlayInfo.KIND_RAM_UI;
                        }
                        else
                        {
                            strOverlayKind = OverlayInfo.KIND_DISK_UI;
                        }

                        // SizeGB is already text and is shown as stored, with " GB" appended.
                        string strOverlaySize = win.applicationSettingsData.diskProtection.overlayInfo.SizeGB;

                        string strPassthrough = OverlayInfo.PASSTHROUGH_ON;
                        // The passthrough label follows the Passthrough flag: ON when true, OFF
                        // when false.
                        if (win.applicationSettingsData.diskProtection.overlayInfo.Passthrough)
                        {
                            strPassthrough = OverlayInfo.PASSTHROUGH_ON;
                        }
                        else
                        {
                            strPassthrough = OverlayInfo.PASSTHROUGH_OFF;
                        }

                        DiskOverlaySettingsKind.Text = "オーバーレイの種類:" + strOverlayKind;
                        DiskOverlaySettingsSize.Text = "オーバーレイサイズ:" + strOverlaySize + " GB";
                        DiskOverlaySettingsPassthrough.Text = "ディスクパススルー:" + strPassthrough;

                        string strAppText = "";
                        string strUserText = "";

                       
                        // Kind is stored as text. If it does not parse (null, empty or "abc"), it
                        // counts as Desktop, which shows the desktop label and "---" for the user.
                        int iKind = 0;
                        if (! Int32.TryParse(win.applicationSettingsData.startupSettings.application.Kind, out iKind))
                        {
                            iKind = (int)StartupAppKind.Desktop;
                        }

                        // Desktop and unknown numbers show no user. CustomBrowser and Application
                        // show execUser.Name, with STR_AUTOLOGON_ENABLED added when AutoLogon is
                        // set.
                        switch(iKind)
                        {
                            case (int)StartupAppKind.Desktop:
                                strAppText = "デスクトップ";
                                strUserText = STR_STATUS_NOTHING;
                                break;
                            case (int)StartupAppKind.CustomBrowser:
                                strAppText = "カスタムブラウザー";
                                strUserText = win.applicationSettingsData.startupSettings.execUser.Name;
                                if (win.applicationSettingsData.startupSettings.execUser.AutoLogon)
                                {
                                    strUserText += STR_AUTOLOGON_ENABLED;
                                }
                                break;
                            case (int)StartupAppKind.Application:
                                strAppText = "アプリ";
                                strUserText = win.applicationSettingsData.startupSettings.execUser.Name;
                                if (win.applicationSettingsData.startupSettings.execUser.AutoLogon)
                                {
                                    strUserText += STR_AUTOLOGON_ENABLED;
                                }
                                break;
                            default:
                                strAppText = "デスクトップ";
                                strUserText = STR_STATUS_NOTHING;
                                break;
                        }

                        StartupSettings_App.Text = strAppText;
                        StartupSettings_User.Text = strUserText;

                        // This test compares the raw Kind text with Desktop's number as text, not
                        // with iKind. So a Kind such as "abc", shown above as the desktop, still
                        // gets a restart or shutdown label here.
                        if (win.applicationSettingsData.startupSettings.application.Kind == ((int)StartupAppKind.Desktop).ToString())
                        {
                            StartupSettings_RebootOrShutdown.Text = STR_STATUS_NOTHING;
                        }
                        else
                        {
                            int iMode = 0;
                            // If the stored action does not parse, it falls back to RestartDevice.
                            // Any number other than RestartDevice or ShutdownDevice is also shown
                            // as restart.
                            if (! Int32.TryParse(win.applicationSettingsData.startupSettings.whenTheShellExits.Action, out iMode))
                            {
                                iMode = (int)ShellExitsAction.RestartDevice;
                            }

                            switch (iMode)
                            {
                                case (int)ShellExitsAction.RestartDevice:
                                    StartupSettings_RebootOrShutdown.Text = "再起動";
                                    break;
                                case (int)ShellExitsAction.ShutdownDevice:
                                    StartupSettings_RebootOrShutdown.Text = "シャットダウン";
                                    break;
                                default:
                                    StartupSettings_RebootOrShutdown.Text = "再起動";
                                    break;
                            }
                        }

                        KeybordLimitation.Text = STR_STATUS_YUKO;
                        // The final text follows the Enabled flag through ConvYukoMuko.
                        KeybordLimitation.Text = ConvYukoMuko(win.applicationSettingsData.keybordLimitation.Enabled);

                        OtherSettings_ToastBalloon.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledToastBalloon);
                        OtherSettings_USBStorage.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledUSBStorage);
                        OtherSettings_DriverDelivery.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledDriverDelivery);
                        OtherSettings_VBSSecurity.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledVBSSecurity);

                        // A negative backlight value hides the row and clears its text. For
                        // example, 80 shows "80%", and -1 collapses the row.
                        if (win.applicationSettingsData.otherSettings.BacklightValue >= 0)
                        {
                            OtherSettings_Backlight.Visibility = System.Windows.Visibility.Visible;
                            OtherSettings_Backlight.Text = win.applicationSettingsData.otherSettings.BacklightValue.ToString()+"%";
                        }
                        else
                        {
                            OtherSettings_Backlight.Text = "";
                            OtherSettings_Backlight.Visibility = System.Windows.Visibility.Collapsed;
                        }

                        // The WLAN and Bluetooth rows appear only when their Exists flags are set.
                        // After an import, those flags come from win._lockdown.
                        if (win.applicationSettingsData.otherSettings.WLANExists)
                        {
                            OtherSettings_WLAN.Visibility = System.Windows.Visibility.Visible;
                            OtherSettings_WLAN.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledWLAN);
                        }
                        else
                        {
                            OtherSettings_WLAN.Text = "";
                            OtherSettings_WLAN.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        if (win.applicationSettingsData.otherSettings.BluetoothExists)
                        {
                            OtherSettings_Bluetooth.Visibility = System.Windows.Visibility.Visible;
                            OtherSettings_Bluetooth.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledBluetooth);
                        }
                        else
                        {
                            OtherSettings_Bluetooth.Text = "";
                            OtherSettings_Bluetooth.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        OtherSettings_Taskbar.Text = ConvYukoMuko(win.applicationSettingsData.otherSettings.EnabledTaskbar);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 設定情報から"有効"/"無効"を返します
        /// </summary>
        /// <param name="bEnabled">状態</param>
        /// <returns>%(有効もしくは無効)</returns>
        private string ConvYukoMuko(bool bEnabled)
        {
            // Starts as STR_STATUS_MUKO, so only a true flag changes the result.
            string strRet = STR_STATUS_MUKO;
            try
            {
                if (bEnabled)
                {
                    strRet = STR_STATUS_YUKO;
                }
            }
            catch (Exception ex)
            {
            }

            return strRet;
        }

        /// <summary>
        /// ディスク情報から"有効"/"無効"を返します
        /// </summary>
        /// <param name="diskStatus">ディスク保護状態</param>
        /// <returns>%(有効もしくは無効)</returns>
        private string ConvDiskYukoMuko(DiskStatus diskStatus )
        {
            // A null drive or one whose Exists is false gives STR_STATUS_NOTHING. Only an existing
            // drive shows enabled or disabled, taken from IsChecked.
            string strRet = STR_STATUS_NOTHING;
            try
            {
                if (diskStatus == null)
                {
                    return strRet;
                }
                if (diskStatus.Exists)
                {
                    strRet = ConvYukoMuko(diskStatus.IsChecked);
                }
            }
            catch (Exception ex)
            {
            }

            return strRet;
        }

        /// <summary>
        /// エクスポートボタンのクリック時の動作を行います
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void btnExport_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Any sender that is not a ToggleButtonRectangle is ignored, and so is the click
                // when no main window is available.
                var target = sender as ToggleButtonRectangle;
                if (target == null)
                {
                    return;
                }

                var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (win == null)
                {
                    return;
                }

                // The button stays checked and blocked while the save dialog is open. The timer
                // callback clears both once the dialog closes.
                target.IsChecked = true;
                target.UpdateState();
                target.BlockClick = true;

                // The 100 ms one-shot timer lets this handler return before the modal dialog
                // opens. The callback stops the timer first, so the dialog opens only once.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(100);
                timer.Start();
                
                // The lambda captures these flags. They carry the outcome from inside its try
                // block to the message step after it.
                bool bRet = false;
                bool bDialogShown = false;
                timer.Tick += (s, cea) =>
                {
                    try
                    {
                        timer.Stop();

                        var dlg = new Microsoft.Win32.SaveFileDialog();
                        dlg.InitialDirectory = "C:\\";
                        dlg.Filter = "EDCSファイル(*.edcs)|*.edcs|すべてのファイル(*.*)|*.*";
                        dlg.FilterIndex = 0;                                    // デフォルトのフィルタを指定
                        dlg.Title = "エクスポート先のファイルを選択してください";
                        dlg.RestoreDirectory = true;                            // 前回のフォルダを記録する
                        dlg.OverwritePrompt = true;                             // 存在しているファイル名を指定した場合に警告を表示する
                        dlg.CheckPathExists = true;                             // 存在しないパスが指定された場合に警告を表示する
                        bool? result = dlg.ShowDialog();

                        // Only a confirmed file name counts as an attempt. Cancelling saves
                        // nothing and shows no message.
                        if(result==true)
                        {
                            bDialogShown = true;
                            // The success message depends only on the bool that SaveAppSettings
                            // returns for the chosen path.
                            bRet = win.SaveAppSettings(dlg.FileName);
                        }

                        target.IsChecked = false;
                        target.UpdateState();
                        target.BlockClick = false;
                    }
                    catch (Exception ex)
                    {
                    }

                    // This runs outside the try, so a message still appears if something throws
                    // after a file was chosen. A throw before SaveAppSettings returns leaves bRet
                    // false, so the failure message shows.
                    if (bDialogShown)
                    {
                        if (bRet)
                        {
                            MessageBox.Show(ViewModel.CurrentNavigationWindow, "エクスポートが完了しました", "エクスポート", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(ViewModel.CurrentNavigationWindow, "エクスポートに失敗しました", "エクスポート", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// インポートボタンのクリック時の動作を行います
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void btnImport_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same deferred-dialog pattern as export: the sender must be a ToggleButtonRectangle
            // and a main window must be available.
            try
            {
                var target = sender as ToggleButtonRectangle;
                if (target == null)
                {
                    return;
                }

                var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (win == null)
                {
                    return;
                }

                target.IsChecked = true;
                target.UpdateState();
                target.BlockClick = true;

                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(100);
                timer.Start();

                bool bRet = false;
                bool bDialogShown = false;
                timer.Tick += (s, cea) =>
                {
                    try
                    {
                        timer.Stop();

                        var dlg = new Microsoft.Win32.OpenFileDialog();
                        dlg.InitialDirectory = "C:\\";
                        dlg.Filter = "EDCSファイル(*.edcs)|*.edcs|すべてのファイル(*.*)|*.*";
                        dlg.FilterIndex = 0;                                    // デフォルトのフィルタを指定
                        dlg.Title = "インポートするファイルを選択してください";
                        dlg.RestoreDirectory = true;                            // 前回のフォルダを記録する
                        dlg.CheckPathExists = true;                             // 存在しないパスが指定された場合に警告を表示する
                        bool? result = dlg.ShowDialog();
                        
                        if (result == true)
                        {
                            bDialogShown = true;
                            // The imported file replaces the in-memory settings. Then both Exists
                            // flags are set from win._lockdown, so they do not come from the file
                            // and they decide whether the WLAN and Bluetooth rows show.
                            bRet = win.LoadAppSettings(dlg.FileName, true);
                            win.applicationSettingsData.otherSettings.WLANExists = win._lockdown.WLANExist;
                            win.applicationSettingsData.otherSettings.BluetoothExists = win._lockdown.BluetoothExist;
                        }
                        
                        target.IsChecked = false;
                        // The current settings are written to the data file every time the dialog
                        // closes, whether or not a file was chosen or the load succeeded.
                        win.SaveAppSettings(win.datFilePath);
                        target.UpdateState();
                        target.BlockClick = false;
                    }
                    catch (Exception ex)
                    {
                    }
                    // Messages appear only when a file was chosen, and the outcome comes from
                    // LoadAppSettings.
                    if (bDialogShown)
                    {
                        if (bRet)
                        {
                            if (win != null)
                            {
                                // The summary is rebuilt so the page shows the imported values
                                // before the success message appears.
                                UpdateSettingsInfo();
                            }
                            MessageBox.Show(ViewModel.CurrentNavigationWindow, "インポートが完了しました", PageManagerClass.SettingsImport.Title, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(ViewModel.CurrentNavigationWindow, "インポートに失敗しました", PageManagerClass.SettingsImport.Title, MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                    }
                };
            }
            catch (Exception ex)
            {
            }
        }
    }
}
