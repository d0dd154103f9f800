/*
 * Shows a page of toggle switches and a backlight slider and keeps them in step with
 * window.applicationSettingsData.otherSettings on the hosting NavigationWindowMain. On load the
 * controls are first forced to checked, visible and enabled, then overwritten from the stored
 * settings, and the backlight, WLAN and Bluetooth sections are shown or collapsed. Showing or
 * hiding depends on BacklightValue being non-negative and on the WLANExists and BluetoothExists
 * flags. Every switch click and the page unload copy all control states back into that same
 * settings object. Slider changes are stored at once and also pushed to
 * window._lockdown.SetBrightnessValue. A negative BacklightValue keeps the slider from ever being
 * read into or written back from the settings.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Management;
using System.Management.Instrumentation;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainOtherSettings.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainOtherSettings : BasePageMain
    {
        // ******************************
        // 定義をここに記述
        // ******************************
       

        private readonly GridLength DEF_COLLAPSED_ROWHEIGHT_NONE = new GridLength( 0 );
        /// <summary>
        /// Heights in WPF device-independent units for the four grid rows of each optional section
        /// when it is shown: 45, 10, 70 and 40. A hidden section gets the zero height in all four
        /// rows.
        /// </summary>
        private readonly GridLength DEF_COLLAPSED_ROWHEIGHT_1 = new GridLength( 45 );
        private readonly GridLength DEF_COLLAPSED_ROWHEIGHT_2 = new GridLength( 10 );
        private readonly GridLength DEF_COLLAPSED_ROWHEIGHT_3 = new GridLength( 70 );
        private readonly GridLength DEF_COLLAPSED_ROWHEIGHT_4 = new GridLength( 40 );

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PageMainOtherSettings() {
            // Builds the named controls from the XAML, so it must run before any handler touches
            // toggleSwitchWLAN, sliderBacklight and the others.
            this.InitializeComponent();
        }

        /// <summary>
        /// コントロールのLoadedイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベント データを格納しているオブジェクト</param>
        public override void Page_Loaded( object sender, RoutedEventArgs e ) {
            // Any exception in this handler is caught and dropped, so a failure part way leaves
            // the controls in whatever state the earlier steps produced.
            try {
                // Runs the shared base page load logic before this page's own controls are set.
                base.Page_Loaded( sender, e );

                // 各コントロールを初期状態に設定
                // --- トグルスイッチ
                toggleSwitchToastBalloon.IsChecked = true;
                // Each switch is forced to checked, visible and enabled first, so it has a defined
                // state even when no ViewModel or NavigationWindowMain is found below.
                toggleSwitchToastBalloon.Visibility = Visibility.Visible;
                toggleSwitchToastBalloon.IsEnabled = true;

                toggleSwitchUSBStorage.IsChecked = true;
                toggleSwitchUSBStorage.Visibility = Visibility.Visible;
                toggleSwitchUSBStorage.IsEnabled = true;

                toggleSwitchDriverDelivery.IsChecked = true;
                toggleSwitchDriverDelivery.Visibility = Visibility.Visible;
                toggleSwitchDriverDelivery.IsEnabled = true;

                toggleSwitchVBSSecurity.IsChecked = true;
                toggleSwitchVBSSecurity.Visibility = Visibility.Visible;
                toggleSwitchVBSSecurity.IsEnabled = true;

                // --- スライダー
                sliderBacklight.Visibility = Visibility.Visible;
                // The slider is shown and enabled here, but its value is left alone unless a
                // non-negative stored BacklightValue is loaded below.
                sliderBacklight.IsEnabled = true;

                // --- トグルスイッチ
                toggleSwitchWLAN.IsChecked = true;
                toggleSwitchWLAN.Visibility = Visibility.Visible;
                toggleSwitchWLAN.IsEnabled = true;

                toggleSwitchBluetooth.IsChecked = true;
                toggleSwitchBluetooth.Visibility = Visibility.Visible;
                toggleSwitchBluetooth.IsEnabled = true;

                toggleSwitchTaskbar.IsChecked = true;
                toggleSwitchTaskbar.Visibility = Visibility.Visible;
                toggleSwitchTaskbar.IsEnabled = true;

                // ******************************
                // フォーム初期表示
                // ******************************
                if ( this.ViewModel != null ) {
                    // The cast yields null when the current navigation window is of another type,
                    // and then all loading of stored values and all row layout below are skipped,
                    // leaving the defaults set above.
                    NavigationWindowMain window = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    // Within this block the page clears the subcategory name and updates the menu
                    // state. It then marks its first load by setting its entry in
                    // dicPageLoadedFirstTime to false, keyed by the NavigationService source URI
                    // string; a URI with no entry is left absent rather than added.
                    if ( window != null ) {
                        // 子カテゴリ名クリア
                        window.envSettingsMgr.PageNameSubCategory = "";

                        // メニューの状態を設定
                        SetMenuStatusEnabled();

                        // 初回ロード記録
                        if ( window.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey( window.NavigationService.Source.ToString() ) ) {
                            // ページロードされたらフラグを落とす
                            window.envSettingsMgr.dicPageLoadedFirstTime[ window.NavigationService.Source.ToString() ] = false;
                        }

                        // コントロールの状態を設定
                        // --- トグルボタン初期化　2020.07.20
                        toggleSwitchToastBalloon.IsChecked = true;
                        toggleSwitchUSBStorage.IsChecked = true;
                        toggleSwitchDriverDelivery.IsChecked = true;
                        toggleSwitchVBSSecurity.IsChecked = true;
                        toggleSwitchWLAN.IsChecked = true;
                        toggleSwitchBluetooth.IsChecked = true;
                        toggleSwitchTaskbar.IsChecked = true;

                        // --- トグルスイッチ
                        toggleSwitchToastBalloon.IsChecked = window.applicationSettingsData.otherSettings.EnabledToastBalloon;
                        // Each switch takes its stored value from otherSettings, the same object
                        // updateControlData and Page_UnLoaded write to, so the page keeps its
                        // state across navigation away and back.
                        toggleSwitchUSBStorage.IsChecked = window.applicationSettingsData.otherSettings.EnabledUSBStorage;
                        toggleSwitchDriverDelivery.IsChecked = window.applicationSettingsData.otherSettings.EnabledDriverDelivery;
                        toggleSwitchVBSSecurity.IsChecked = window.applicationSettingsData.otherSettings.EnabledVBSSecurity;

                        // --- スライダー
                        if ( window.applicationSettingsData.otherSettings.BacklightValue >= 0 ) {
                            // A negative BacklightValue leaves the slider untouched and collapses
                            // the backlight rows below. For example, -1 hides the section, while 0
                            // shows it with the slider at 0. WPF coerces the assigned value into
                            // the slider's Minimum to Maximum range. If the value actually
                            // changes, ValueChanged fires, so sliderBacklight_ValueChanged also
                            // runs during load and passes the value to SetBrightnessValue.
                            sliderBacklight.Value = window.applicationSettingsData.otherSettings.BacklightValue;
                        }

                        // --- トグルスイッチ
                        toggleSwitchWLAN.IsChecked = window.applicationSettingsData.otherSettings.EnabledWLAN;
                        toggleSwitchBluetooth.IsChecked = window.applicationSettingsData.otherSettings.EnabledBluetooth;
                        toggleSwitchTaskbar.IsChecked = window.applicationSettingsData.otherSettings.EnabledTaskbar;

                        // バックライト調整　2018.11.20
                        if ( window.applicationSettingsData.otherSettings.BacklightValue >= 0 ) {
                            // Each optional section spans four grid rows. Showing it needs both
                            // the Grid visibility and the fixed row heights restored, because
                            // collapsed content in a fixed-height row would still leave that
                            // height as blank space.
                            gridBacklight1.Visibility = System.Windows.Visibility.Visible;
                            gridBacklight2.Visibility = System.Windows.Visibility.Visible;
                            gridBacklight3.Visibility = System.Windows.Visibility.Visible;
                            gridBacklight4.Visibility = System.Windows.Visibility.Visible;
                            rowHeightBacklight1.Height = this.DEF_COLLAPSED_ROWHEIGHT_1;
                            rowHeightBacklight2.Height = this.DEF_COLLAPSED_ROWHEIGHT_2;
                            rowHeightBacklight3.Height = this.DEF_COLLAPSED_ROWHEIGHT_3;
                            rowHeightBacklight4.Height = this.DEF_COLLAPSED_ROWHEIGHT_4;
                        } else {
                            // Hidden: content is collapsed and every row height is set to zero, so
                            // the section takes no vertical space at all.
                            gridBacklight1.Visibility = System.Windows.Visibility.Collapsed;
                            gridBacklight2.Visibility = System.Windows.Visibility.Collapsed;
                            gridBacklight3.Visibility = System.Windows.Visibility.Collapsed;
                            gridBacklight4.Visibility = System.Windows.Visibility.Collapsed;
                            rowHeightBacklight1.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBacklight2.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBacklight3.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBacklight4.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                        }
                        // WLAN
                        if ( window.applicationSettingsData.otherSettings.WLANExists ) {
                            // WLAN rows follow the same show/hide rule, keyed on WLANExists
                            // instead of the backlight value. The WLAN switch is still loaded from
                            // EnabledWLAN above whichever way this goes, and is still saved back
                            // on click or unload.
                            gridWLAN1.Visibility = System.Windows.Visibility.Visible;
                            gridWLAN2.Visibility = System.Windows.Visibility.Visible;
                            gridWLAN3.Visibility = System.Windows.Visibility.Visible;
                            gridWLAN4.Visibility = System.Windows.Visibility.Visible;
                            rowHeightWLAN1.Height = this.DEF_COLLAPSED_ROWHEIGHT_1;
                            rowHeightWLAN2.Height = this.DEF_COLLAPSED_ROWHEIGHT_2;
                            rowHeightWLAN3.Height = this.DEF_COLLAPSED_ROWHEIGHT_3;
                            rowHeightWLAN4.Height = this.DEF_COLLAPSED_ROWHEIGHT_4;
                        } else {
                            gridWLAN1.Visibility = System.Windows.Visibility.Collapsed;
                            gridWLAN2.Visibility = System.Windows.Visibility.Collapsed;
                            gridWLAN3.Visibility = System.Windows.Visibility.Collapsed;
                            gridWLAN4.Visibility = System.Windows.Visibility.Collapsed;
                            rowHeightWLAN1.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightWLAN2.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightWLAN3.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightWLAN4.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                        }
                        // Bluetooth
                        if ( window.applicationSettingsData.otherSettings.BluetoothExists ) {
                            // Bluetooth rows use the same four-row rule, keyed on BluetoothExists.
                            gridBluetooth1.Visibility = System.Windows.Visibility.Visible;
                            gridBluetooth2.Visibility = System.Windows.Visibility.Visible;
                            gridBluetooth3.Visibility = System.Windows.Visibility.Visible;
                            gridBluetooth4.Visibility = System.Windows.Visibility.Visible;
                            rowHeightBluetooth1.Height = this.DEF_COLLAPSED_ROWHEIGHT_1;
                            rowHeightBluetooth2.Height = this.DEF_COLLAPSED_ROWHEIGHT_2;
                            rowHeightBluetooth3.Height = this.DEF_COLLAPSED_ROWHEIGHT_3;
                            rowHeightBluetooth4.Height = this.DEF_COLLAPSED_ROWHEIGHT_4;
                        } else {
                            gridBluetooth1.Visibility = System.Windows.Visibility.Collapsed;
                            gridBluetooth2.Visibility = System.Windows.Visibility.Collapsed;
                            gridBluetooth3.Visibility = System.Windows.Visibility.Collapsed;
                            gridBluetooth4.Visibility = System.Windows.Visibility.Collapsed;
                            rowHeightBluetooth1.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBluetooth2.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBluetooth3.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                            rowHeightBluetooth4.Height = this.DEF_COLLAPSED_ROWHEIGHT_NONE;
                        }
                    }
                }


                // トグルスイッチのアニメーションON
                toggleSwitchToastBalloon.ToggleAnimationEnabled = true;
                // This is set for every switch only after all the IsChecked assignments above, and
                // it runs whether or not the window branch was taken.
                toggleSwitchUSBStorage.ToggleAnimationEnabled = true;
                toggleSwitchDriverDelivery.ToggleAnimationEnabled = true;
                toggleSwitchVBSSecurity.ToggleAnimationEnabled = true;
                toggleSwitchWLAN.ToggleAnimationEnabled = true;
                toggleSwitchBluetooth.ToggleAnimationEnabled = true;
                toggleSwitchTaskbar.ToggleAnimationEnabled = true;

                // メインメニューのハイライト設定
                CustomControlMenu menu = this.GetTemplateChild( "MainMenu4" ) as CustomControlMenu;
                // GetTemplateChild returns null when the template has no element named MainMenu4
                // or it is not a CustomControlMenu, and in that case no menu item is marked
                // selected.
                if ( menu != null ) {
                    menu.IsSelected = true;
                }

            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// コントロールのUnLoadedイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベント データを格納しているオブジェクト</param>
        private void Page_UnLoaded( object sender, RoutedEventArgs e ) {
            // Copies the state of every control back into otherSettings when the page unloads, the
            // same copy updateControlData makes. An exception at any field ends the copy there,
            // with the earlier fields already written.
            try {
                // フォームの状態を保持
                NavigationWindowMain window = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if ( window != null ) {
                    // 各設定データを保持
                    // --- トグルスイッチ
                    window.applicationSettingsData.otherSettings.EnabledToastBalloon = toggleSwitchToastBalloon.IsChecked.Value;
                    window.applicationSettingsData.otherSettings.EnabledUSBStorage = toggleSwitchUSBStorage.IsChecked.Value;
                    window.applicationSettingsData.otherSettings.EnabledDriverDelivery = toggleSwitchDriverDelivery.IsChecked.Value;
                    window.applicationSettingsData.otherSettings.EnabledVBSSecurity = toggleSwitchVBSSecurity.IsChecked.Value;

                    // --- スライダー
                    if ( window.applicationSettingsData.otherSettings.BacklightValue >= 0 ) {
                        // The slider is copied back only when the stored value is non-negative, so
                        // a negative value survives unloading unchanged. The cast truncates toward
                        // zero, so a slider at 42.7 is stored as 42.
                        window.applicationSettingsData.otherSettings.BacklightValue = ( int ) sliderBacklight.Value;
                    }

                    // --- トグルスイッチ
                    window.applicationSettingsData.otherSettings.EnabledWLAN = toggleSwitchWLAN.IsChecked.Value;
                    window.applicationSettingsData.otherSettings.EnabledBluetooth = toggleSwitchBluetooth.IsChecked.Value;
                    window.applicationSettingsData.otherSettings.EnabledTaskbar = toggleSwitchTaskbar.IsChecked.Value;
                }
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// コントロールの状態を設定データに反映します。
        /// </summary>
        private void updateControlData() {
            // フォームの状態を保持
            NavigationWindowMain window = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
            // Writes the full set of control states, not just the one that changed, which lets
            // every click handler share it. It has no catch of its own and relies on the calling
            // handler's try.
            if ( window != null ) {
                // 各設定データを保持
                // --- トグルスイッチ
                window.applicationSettingsData.otherSettings.EnabledToastBalloon = toggleSwitchToastBalloon.IsChecked.Value;
                // IsChecked is a nullable bool and .Value throws when it is null. An indeterminate
                // switch would therefore end this method at that line, leaving the fields before
                // it updated and those after it unchanged.
                window.applicationSettingsData.otherSettings.EnabledUSBStorage = toggleSwitchUSBStorage.IsChecked.Value;
                window.applicationSettingsData.otherSettings.EnabledDriverDelivery = toggleSwitchDriverDelivery.IsChecked.Value;
                window.applicationSettingsData.otherSettings.EnabledVBSSecurity = toggleSwitchVBSSecurity.IsChecked.Value;

                // --- スライダー
                if ( window.applicationSettingsData.otherSettings.BacklightValue >= 0 ) {
                    // Same rule as on unload: a negative stored value is never replaced by the
                    // slider position.
                    window.applicationSettingsData.otherSettings.BacklightValue = ( int ) sliderBacklight.Value;
                }

                // --- トグルスイッチ
                window.applicationSettingsData.otherSettings.EnabledWLAN = toggleSwitchWLAN.IsChecked.Value;
                window.applicationSettingsData.otherSettings.EnabledBluetooth = toggleSwitchBluetooth.IsChecked.Value;
                window.applicationSettingsData.otherSettings.EnabledTaskbar = toggleSwitchTaskbar.IsChecked.Value;
            }
        }

        /// <summary>
        /// 「トーストバルーン」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchToastBalloon_Click( object sender, RoutedEventArgs e ) {
            // Each switch's Click handler saves the whole page through updateControlData, and any
            // exception from that save is discarded here.
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// 「USBストレージ」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchUSBStorage_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// 「ドライバー配信」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchDriverDelivery_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }
        /// <summary>
        /// 「VBSセキュリティ」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchVBSSecurity_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// 「WLAN」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchWLAN_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// 「Bluetooth」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchBluetooth_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// 「タスクバー」トグルスイッチClick
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベントの発生箇所を保持するオブジェクト</param>
        private void toggleSwitchTaskbar_Click( object sender, RoutedEventArgs e ) {
            try {
                updateControlData();
            }
            catch ( Exception ) {
            }
        }

        private void sliderBacklight_DragEnter( object sender, System.Windows.DragEventArgs e ) {
        }

        private void sliderBacklight_DragLeave( object sender, System.Windows.DragEventArgs e ) {
        }

        /// <summary>
        /// Runs on every change of the slider value, including while it is being dragged and when
        /// Page_Loaded assigns the stored value. Brightness is therefore applied live rather than
        /// on unload.
        /// </summary>
        private void sliderBacklight_ValueChanged( object sender, RoutedPropertyChangedEventArgs<double> e ) {
            try {
                // フォームの状態を保持
                NavigationWindowMain window = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if ( window != null ) {
                    // Nothing is stored or applied while BacklightValue is negative, so moving the
                    // slider cannot turn a negative value into a shown backlight section.
                    if ( window.applicationSettingsData.otherSettings.BacklightValue >= 0 ) {
                        window.applicationSettingsData.otherSettings.BacklightValue = ( int ) sliderBacklight.Value;
                        // The same truncated integer just stored is passed on, so a slider at 63.9
                        // both stores and applies 63.
                        window._lockdown.SetBrightnessValue( ( int ) sliderBacklight.Value );
                    }
                }
            }
            catch ( Exception ) {
            }
        }
    }
}
