/*
 * Mirrors the disk-protection choices between this page's controls and
 * `windowMain.applicationSettingsData.diskProtection`: which of drives C, D and E to protect, and
 * the overlay kind (RAM or disk), its size in GB and its passthrough flag. On load, stored values
 * are copied into the controls and only drives flagged `Exists` are shown. The allowed overlay
 * size is then computed from physical memory or from free system-drive space. The overlay grid is
 * locked when `UnifiedWriteFilterStatus` is true or null. Click, text-change and unload handlers
 * write control state back, with `updateOverlayInfo` handling the three overlay fields. On a first
 * load with C protected, menus 2 to 6 are disabled.
 */
using System;
using System.Text.RegularExpressions;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainDiskProtection.xaml の相互作用ロジック
    /// ディスクの保護
    /// </summary>
    public partial class PageMainDiskProtection : BasePageMain
    {
        /// <summary>
        /// 利用可能なオーバーレイのサイズを表示するテンプレート
        /// </summary>
        private const string TMPLT_OVERLAYSIZE_TEXT = "(1GB～{0}GB)";

        /// <summary>
        /// コンストラクター
        /// </summary>
        public PageMainDiskProtection()
        {
            // Creates the named controls (`driveC`, `textboxOverlaySize`, `radioOverlayKindRAM`
            // and so on) that every handler below reads or writes, so it must run before any of
            // them.
            InitializeComponent();
        }

        /// <summary>
        /// ページがロードされた時発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The catch is empty, so an exception at any step silently skips all remaining steps
            // of the load.
            try
            {
                base.Page_Loaded(sender, e);
                // Stays false unless the first-load dictionary holds an entry keyed by this page's
                // navigation source URI.
                bool firstload = false;

                // 副カテゴリ初期化
                if (ViewModel != null)
                {
                    NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (windowMain != null)
                    {
                        windowMain.envSettingsMgr.PageNameSubCategory = "";

                        // メニューがディセーブルならイネーブルに
                        SetMenuStatusEnabled();

                        // The flag is read once and then set to false, so only the first visit to
                        // this URI sees true. A URI missing from the dictionary is never treated
                        // as a first load.
                        if (windowMain.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey(windowMain.NavigationService.Source.ToString()))
                        {
                            firstload = windowMain.envSettingsMgr.dicPageLoadedFirstTime[windowMain.NavigationService.Source.ToString()];
                            windowMain.envSettingsMgr.dicPageLoadedFirstTime[windowMain.NavigationService.Source.ToString()] = false;
                        }

                        // 設定情報を反映
                        driveC.IsChecked = windowMain.applicationSettingsData.diskProtection.C.IsChecked;
                        // Checked and enabled state come straight from the stored settings;
                        // visibility is decided separately below.
                        driveD.IsChecked = windowMain.applicationSettingsData.diskProtection.D.IsChecked;
                        driveE.IsChecked = windowMain.applicationSettingsData.diskProtection.E.IsChecked;
                        driveC.IsEnabled = windowMain.applicationSettingsData.diskProtection.C.IsEnabled;
                        driveD.IsEnabled = windowMain.applicationSettingsData.diskProtection.D.IsEnabled;
                        driveE.IsEnabled = windowMain.applicationSettingsData.diskProtection.E.IsEnabled;

                        // 表示の初期設定
                        driveC.Visibility = System.Windows.Visibility.Hidden;
                        // All three drives are hidden first and then shown only if they exist, so
                        // a drive that does not exist stays hidden even when its stored IsChecked
                        // is true. Hidden, unlike Collapsed, keeps the drive's layout space.
                        driveD.Visibility = System.Windows.Visibility.Hidden;
                        driveE.Visibility = System.Windows.Visibility.Hidden;

                        // 表示を設定
                        if (windowMain.applicationSettingsData.diskProtection.C.Exists)
                        {
                            driveC.Visibility = System.Windows.Visibility.Visible;
                        }
                        if (windowMain.applicationSettingsData.diskProtection.D.Exists)
                        {
                            driveD.Visibility = System.Windows.Visibility.Visible;
                        }
                        if (windowMain.applicationSettingsData.diskProtection.E.Exists)
                        {
                            driveE.Visibility = System.Windows.Visibility.Visible;
                        }

                        // Called only after IsChecked, IsEnabled and Visibility have all been
                        // assigned from settings.
                        driveC.UpdateState();
                        driveD.UpdateState();
                        driveE.UpdateState();

                        // Both radio buttons are set explicitly, so the two never disagree after
                        // load.
                        if (windowMain.applicationSettingsData.diskProtection.overlayInfo.IsRAM)
                        {
                            radioOverlayKindRAM.IsChecked = true;
                            radioOverlayKindDisk.IsChecked = false;
                        }
                        else
                        {
                            radioOverlayKindRAM.IsChecked = false;
                            radioOverlayKindDisk.IsChecked = true;
                        }
                        toggleOverlayPassthrough.IsChecked = windowMain.applicationSettingsData.diskProtection.overlayInfo.Passthrough;
                        // SizeGB is a string copied as stored. Assigning Text raises TextChanged,
                        // which runs `updateOverlayInfo` and writes the fields back. WPF's
                        // MaxLength limits only user typing, so a longer stored value is not
                        // truncated here.
                        textboxOverlaySize.Text = windowMain.applicationSettingsData.diskProtection.overlayInfo.SizeGB;
                        // Must follow the radio assignment, because the size range depends on
                        // which overlay kind is checked.
                        radioOverlaySizeCalc();
                        // This is a nullable bool. True means the filter is active, and the
                        // overlay grid is locked. Null means the status could not be read (no
                        // rights), and the grid is also locked. False leaves the grid enabled and
                        // turns on the passthrough toggle.
                        if (windowMain._lockdown.UnifiedWriteFilterStatus == true)
                        {
                            // 有効＆オーバーレイ指定不可
                            gridOverlayMain.IsEnabled = false;
                        }
                        else if (windowMain._lockdown.UnifiedWriteFilterStatus == null)
                        {
                            // ユーザーの権限が無く、取得に失敗した場合
                            gridOverlayMain.IsEnabled = false;
                        }
                        else
                        {
                            // オーバーレイのパススルーEmulation選択可
                            toggleOverlayPassthrough.IsEnabled = true;
                        }
                    }
                }

                // 左メニュー選択
                CustomControlMenu mainMenu1 = GetTemplateChild("MainMenu1") as CustomControlMenu;
                // GetTemplateChild returns null when the template has no element of that name,
                // hence the guard.
                if (mainMenu1 != null)
                {
                    mainMenu1.IsSelected = true;
                }

                // 初回表示でCドライブが保護されている場合は他のメニューを無効にする
                if (firstload)
                {
                    // Only on the first load with C protected: menu 1 stays enabled, menus 2 to 6
                    // are disabled, and menu 7 is left as it is.
                    if (driveC.IsChecked == true)
                    {
                        if (mainMenu1 != null)
                        {
                            mainMenu1.IsEnabled = true;
                        }

                        SetMainMenuDisabled("MainMenu2");
                        SetMainMenuDisabled("MainMenu3");
                        SetMainMenuDisabled("MainMenu4");
                        SetMainMenuDisabled("MainMenu5");
                        SetMainMenuDisabled("MainMenu6");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ページがアンロードされる時発生するイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Page_UnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // 選択状態をグローバルに保持
                NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (windowMain != null)
                {
                    // IsChecked.Value throws if a checkbox is in the indeterminate (null) state.
                    // The catch then also skips `updateOverlayInfo`.
                    windowMain.applicationSettingsData.diskProtection.C.IsChecked = driveC.IsChecked.Value;
                    windowMain.applicationSettingsData.diskProtection.D.IsChecked = driveD.IsChecked.Value;
                    windowMain.applicationSettingsData.diskProtection.E.IsChecked = driveE.IsChecked.Value;
                    // Stores the overlay kind, size and passthrough alongside the drive flags
                    // before the page goes away.
                    updateOverlayInfo();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// [イベント］ドライブ選択ボタンがクリックされた時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void drive_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
            if (windowMain != null)
            {
                // All three drive flags are written whatever the sender, so one handler serves
                // every drive button.
                windowMain.applicationSettingsData.diskProtection.C.IsChecked = driveC.IsChecked.Value;
                windowMain.applicationSettingsData.diskProtection.D.IsChecked = driveD.IsChecked.Value;
                windowMain.applicationSettingsData.diskProtection.E.IsChecked = driveE.IsChecked.Value;
            }
        }

        private void SetMainMenuDisabled(string mainMenuName)
        {
            try
            {
                // An empty or null name is ignored.
                if (string.IsNullOrEmpty(mainMenuName))
                {
                    return;
                }

                CustomControlMenu mainMenu = GetTemplateChild(mainMenuName) as CustomControlMenu;
                if (mainMenu != null)
                {
                    mainMenu.IsEnabled = false;
                    // Called after IsEnabled changes so the menu control updates its state from
                    // it.
                    mainMenu.UpdateState();
                }
            }
            catch (Exception)
            {
            }
        }

        #region オーバーレイの情報裏取り用
        /// <summary>
        /// メモリやストレージで替わるリソースを動的に表示する
        /// 　・上限値が0に切替わった場合は設定値を空にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioOverlayKind_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The range is recomputed first. When no capacity is available, the size box is
                // cleared, and `updateOverlayInfo` then stores `OverlayInfo.DEF_SIZE`.
                radioOverlaySizeCalc();
                updateOverlayInfo();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オーバーレイの利用可能サイズを求めて表示する
        /// </summary>
        /// <returns></returns>
        private bool radioOverlaySizeCalc()
        {
            try
            {
                // ---------------------------------------------
                // 利用可能サイズ[GB]を取得
                // ---------------------------------------------
                long availableSizeGB = 0;
                // A RAM overlay is bounded by physical memory; a disk overlay is bounded by free
                // space on the system drive.
                if (radioOverlayKindRAM.IsChecked == true)
                {
                    availableSizeGB = Utils.GetPhysicalMemoryGB();
                }
                else
                {
                    availableSizeGB = Utils.GetSystemDriveAvailableFreeSizeGB();
                    // 設定上オーバーレイとして使用しているディスク領域は、一度破棄された後
                    // 強制再起動を食らって再び立ち上がるので、空き容量に足す
                    NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    // Depends on the overlay kind currently applied in `_lockdown`, not on the
                    // radio selection. Example: 40 GB free plus an applied 10 GB disk overlay
                    // gives 50.
                    if ((windowMain != null) && (windowMain._lockdown.OverlayKind == OverlayInfo.KIND_DISK))
                    {
                        if (windowMain._lockdown.OverlaySizeGB.HasValue)
                        {
                            availableSizeGB = availableSizeGB + windowMain._lockdown.OverlaySizeGB.Value;
                        }
                    }
                }
                // ---------------------------------------------
                if (availableSizeGB > 0)
                {
                    // ---------------------------------------------
                    // オーバーレイサイズ入力テキストBOXの
                    // 入力可能文字数をセット（入力値は半角数値のみ受付け）
                    // ---------------------------------------------
                    int length = (int)Math.Log10(availableSizeGB) + 1;
                    textboxOverlaySize.MaxLength = length;
                    textboxOverlaySize.IsEnabled = true;
                    textBlockOverlaySize.IsEnabled = true;
                    // For example, 50 produces "(1GB～50GB)".
                    textBlockOverlaySize.Text = String.Format(TMPLT_OVERLAYSIZE_TEXT, availableSizeGB); 

                    return true;
                }

                // Reached when the computed capacity is zero or less: the size box is cleared and
                // disabled, and an error dialog is shown.
                textboxOverlaySize.Text = "";
                textboxOverlaySize.IsEnabled = false;
                textBlockOverlaySize.IsEnabled = false;

                System.Windows.MessageBox.Show(ViewModel.CurrentNavigationWindow, Properties.Resources.MSG_UWF_ERROR2, Properties.Resources.MSG_TITLE, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Hand);
            }
            catch (Exception) { }
            // False means either no capacity or an exception.
            return false;
        }

        /// <summary>
        /// パススルーEmulationが切り替わった時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toggleOverlayPassthrough_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                updateOverlayInfo();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オーバーレイサイズの入力値が変更された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textboxOverlaySize_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                updateOverlayInfo();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 入力値が半角数値に限定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textboxOverlaySize_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            try
            {
                // "[0-9]" matches only ASCII digits, so full-width digits and letters are
                // rejected. Setting Handled to true discards the typed text.
                e.Handled = !new Regex("[0-9]").IsMatch(e.Text);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 入力値が半角数値に限定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textboxOverlaySize_PreviewExecuted(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                // Paste is blocked outright, because pasted text does not pass through
                // PreviewTextInput.
                if (e.Command == System.Windows.Input.ApplicationCommands.Paste)
                {
                    e.Handled = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// オーバーレイ情報のオーバーレイの種類
        /// オーバーレイサイズ
        /// パススルーEmulationを更新する
        /// </summary>
        private void updateOverlayInfo()
        {
            try
            {
                // 選択状態をグローバルに保持
                NavigationWindowMain windowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (windowMain != null)
                { 
                    if (radioOverlayKindRAM.IsChecked == true)
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.IsRAM = true;
                    }
                    else
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.IsRAM = false;
                    }

                    int sizeGB = 0;
                    // Empty or non-numeric text, or a number beyond int range, stores the default
                    // size. Otherwise the trimmed text is stored as typed, so "007" stays "007".
                    if (!(int.TryParse(textboxOverlaySize.Text.Trim(), out sizeGB)))
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.SizeGB = OverlayInfo.DEF_SIZE.ToString();
                    }
                    else
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.SizeGB = textboxOverlaySize.Text.Trim();
                    }

                    // An indeterminate (null) toggle is stored as false.
                    if (toggleOverlayPassthrough.IsChecked == true)
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.Passthrough = true;
                    }
                    else
                    {
                        windowMain.applicationSettingsData.diskProtection.overlayInfo.Passthrough = false;
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion
    }
}
