/*
 * Shows the verification page. When its button is pressed, it builds a multi-line text summary of
 * the current settings from `applicationSettingsData` and `orgApplicationKind`. The summary has
 * sections for disk protection, startup, keyboard limitation and other settings. Page load only
 * resets the sub-category, re-enables menus and highlights menu 7.
 */
using System;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainVerifi.xaml の相互作用ロジック
    /// </summary>

    public partial class PageMainVerifi : BasePageMain
    {
        /// <summary>
        /// コンストラクター
        /// </summary>
        public PageMainVerifi()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ページがロードされた時発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Base loading runs first, before this page's menu handling.
                base.Page_Loaded(sender, e);

                // 副カテゴリ初期化
                if (ViewModel != null)
                {
                    NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (windowMain != null)
                    {
                        windowMain.envSettingsMgr.PageNameSubCategory = "";

                        // メニューがディセーブルならイネーブルに
                        SetMenuStatusEnabled();
                    }
                }

                // 左メニュー選択
                CustomControlMenu mainMenu7 = GetTemplateChild("MainMenu7") as CustomControlMenu;
                // MainMenu7 matches `Menu.Text7` (検証) in PageManagerClass.
                if (mainMenu7 != null)
                {
                    mainMenu7.IsSelected = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 確認ボタンが押された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnVerifi_Check(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The summary is built by string concatenation, with CRLF line breaks, and assigned to
            // the text box once at the end.
            string strText = "";
            string strEnabled = "有効";
            string strDisabled = "無効";
            // Printed for drives whose IsEnabled is false and for an unrecognised startup app
            // kind.
            string strNone = "---";
            NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
            TextBoxVerifi.Text = "";
            // Only the disk-protection section is inside this check.
            if (windowMain != null)
            {
                strText += "ディスクの保護\r\n";
                strText += "    C:";
                // Per drive, a false IsEnabled prints "---" whatever IsChecked holds; otherwise
                // IsChecked selects 有効 or 無効. Example: C enabled and checked, D enabled and
                // unchecked, E disabled gives "C:有効 D:無効 E:---".
                if (windowMain.applicationSettingsData.diskProtection.C.IsEnabled)
                {
                    if (windowMain.applicationSettingsData.diskProtection.C.IsChecked)
                    {
                        strText += strEnabled;
                    }
                    else
                    {
                        strText += strDisabled;
                    }
                }
                else
                {
                    strText += strNone;
                }
                strText += " ";
                strText += "D:";
                if (windowMain.applicationSettingsData.diskProtection.D.IsEnabled)
                {
                    if (windowMain.applicationSettingsData.diskProtection.D.IsChecked)
                    {
                        strText += strEnabled;
                    }
                    else
                    {
                        strText += strDisabled;
                    }
                }
                else
                {
                    strText += strNone;
                }
                strText += " ";
                strText += "E:";
                if (windowMain.applicationSettingsData.diskProtection.E.IsEnabled)
                {
                    if (windowMain.applicationSettingsData.diskProtection.E.IsChecked)
                    {
                        strText += strEnabled;
                    }
                    else
                    {
                        strText += strDisabled;
                    }
                }
                else
                {
                    strText += strNone;
                }
                strText += "\r\n";

                // The initial value is always replaced by one of the two branches below.
                string strOverlayKind = OverlayInfo.KIND_RAM;
                if (windowMain.applicationSettingsData.diskProtection.overlayInfo.IsRAM)
                {
                    strOverlayKind = OverlayInfo.KIND_RAM_UI;
                }
                else
                {
                    strOverlayKind = OverlayInfo.KIND_DISK_UI;
                }
                // Printed exactly as stored, followed by " GB".
                string strOverlaySize = windowMain.applicationSettingsData.diskProtection.overlayInfo.SizeGB;
                string strTogglePassthrough = OverlayInfo.PASSTHROUGH_ON;
                if (windowMain.applicationSettingsData.diskProtection.overlayInfo.Passthrough)
                {
                    strTogglePassthrough = OverlayInfo.PASSTHROUGH_ON;
                }
                else
                {
                    strTogglePassthrough = OverlayInfo.PASSTHROUGH_OFF;
                }
                strText += "    オーバーレイの種類:" + strOverlayKind + "\r\n";
                strText += "    オーバーレイサイズ:" + strOverlaySize + " GB\r\n";
                strText += "    ディスクパススルー:" + strTogglePassthrough;
                strText += "\r\n";
                strText += "\r\n";
            }
            strText += "起動時の設定\r\n";
            // Only the Desktop app kind hides the user and auto-logon lines. All other kinds,
            // including unrecognised ones, show them.
            bool blDisplayUserAndAutoLogon = true;
            strText += "    アプリ：";
            // The stored kind is a string, compared with the enum's numeric value converted to
            // text.
            if (windowMain.orgApplicationKind == ((int)StartupAppKind.Desktop).ToString())
            {
                strText += "デスクトップ画面";
                blDisplayUserAndAutoLogon = false;
            }
            else if (windowMain.orgApplicationKind == ((int)StartupAppKind.CustomBrowser).ToString())
            {
                strText += "カスタムブラウザー";
            }
            else if (windowMain.orgApplicationKind == ((int)StartupAppKind.Application).ToString())
            {
                strText += "アプリ指定";
            }
            else
            {
                strText += strNone;
            }
            strText += "\r\n";
            if (blDisplayUserAndAutoLogon)
            {
                strText += "    実行ユーザー\r\n";
                strText += "        ユーザー名：";
                strText += windowMain.applicationSettingsData.startupSettings.execUser.Name;
                strText += "\r\n";
                strText += "        自動ログオン：";
                if (windowMain.applicationSettingsData.startupSettings.execUser.AutoLogon)
                {
                    strText += "オン";
                }
                else
                {
                    strText += "オフ";
                }

                strText += "\r\n";
            }
            strText += "    終了時の動作\r\n";
            strText += "        動作：";
            // Any action other than ShutdownDevice, including unrecognised values, is shown as
            // 再起動.
            if (windowMain.applicationSettingsData.startupSettings.whenTheShellExits.Action == ((int)ShellExitsAction.RestartDevice).ToString())
            {
                strText += "再起動";
            }
            else if (windowMain.applicationSettingsData.startupSettings.whenTheShellExits.Action == ((int)ShellExitsAction.ShutdownDevice).ToString())
            {
                strText += "シャットダウン";
            }
            else
            {
                strText += "再起動";
            }
            strText += "\r\n";
            strText += "\r\n";
            strText += "キーボード制限\r\n";
            strText += "    制限：";
            // When enabled, each entry of `listKeys` follows on its own indented line. An empty
            // list prints just 有効.
            if (windowMain.applicationSettingsData.keybordLimitation.Enabled)
            {
                strText += strEnabled;
                foreach (string strItem in windowMain.applicationSettingsData.keybordLimitation.KeyFilterKey.listKeys)
                {
                    strText += "\r\n";
                    strText += "        ";
                    strText += strItem;
                }
            }
            else
            {
                strText += strDisabled;
            }
            strText += "\r\n";
            strText += "\r\n";
            strText += "その他の設定\r\n";
            strText += "    トーストバルーン：";
            if (windowMain.applicationSettingsData.otherSettings.EnabledToastBalloon)
            {
                strText += strEnabled;
            }
            else
            {
                strText += strDisabled;
            }
            strText += "\r\n";

            strText += "    USBストレージ：";
            if (windowMain.applicationSettingsData.otherSettings.EnabledUSBStorage)
            {
                strText += strEnabled;
            }
            else
            {
                strText += strDisabled;
            }
            strText += "\r\n";

            strText += "    ドライバー配信除外：";
            if (windowMain.applicationSettingsData.otherSettings.EnabledDriverDelivery)
            {
                strText += strEnabled;
            }
            else
            {
                strText += strDisabled;
            }
            strText += "\r\n";

            strText += "    セキュリティー設定：";
            // No line break follows this line. Each optional item below begins with its own CRLF,
            // so lines join correctly whether or not those items appear.
            if (windowMain.applicationSettingsData.otherSettings.EnabledVBSSecurity)
            {
                strText += strEnabled;
            }
            else
            {
                strText += strDisabled;
            }

            // A negative value omits the backlight line; 0 prints "0%".
            if (windowMain.applicationSettingsData.otherSettings.BacklightValue >= 0)
            {
                strText += "\r\n";
                strText += "    バックライト輝度：";
                strText += windowMain.applicationSettingsData.otherSettings.BacklightValue.ToString();
                strText += "%";
            }

            //無線LAN
            if (windowMain.applicationSettingsData.otherSettings.WLANExists)
            {
                strText += "\r\n";
                strText += "    無線LAN：";
                if (windowMain.applicationSettingsData.otherSettings.EnabledWLAN)
                {
                    strText += strEnabled;
                }
                else
                {
                    strText += strDisabled;
                }
            }
            if (windowMain.applicationSettingsData.otherSettings.BluetoothExists)
            {
                strText += "\r\n";
                strText += "    Bluetooth：";
                if (windowMain.applicationSettingsData.otherSettings.EnabledBluetooth)
                {
                    strText += strEnabled;
                }
                else
                {
                    strText += strDisabled;
                }
            }

            strText += "\r\n";
            strText += "    タスクバーの表示：";
            if (windowMain.applicationSettingsData.otherSettings.EnabledTaskbar)
            {
                strText += strEnabled;
            }
            else
            {
                strText += strDisabled;
            }

            // Terminates the taskbar line before the text is shown.
            strText += "\r\n";

            TextBoxVerifi.Text = strText;
        }
    }
}
