/*
 * On load, the page clears the subcategory name and its first-load flag, then locks navigation.
 * The Apply and Cancel view-model buttons are disabled, and the MainMenuGrid container plus the
 * menus MainMenu1 through MainMenu7 are disabled one by one through SetMainMenuDisabled.
 * Exceptions in either method are caught and discarded.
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
    /// PageMainStarting.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainStarting : BasePageMain
    {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public PageMainStarting() {
            this.InitializeComponent();
        }

        /// <summary>
        /// コントロールのLoadedイベントハンドラです。
        /// </summary>
        /// <param name="sender">イベントのソースを保持するオブジェクト</param>
        /// <param name="e">イベント データを格納しているオブジェクト</param>
        public override void Page_Loaded( object sender, RoutedEventArgs e ) {
            try {
                // Runs the shared base page load logic before any of this page's locking is
                // applied.
                base.Page_Loaded( sender, e );
                
                // フォームの初回表示
                if ( this.ViewModel != null ) {
                    // 再起動実行中
                    NavigationWindowMain window = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    // Subcategory clearing and the first-load flag update happen only when the
                    // host is a NavigationWindowMain, and the flag is changed only if its URI key
                    // already exists.
                    if ( window != null ) {
                        // 子カテゴリ名クリア
                        window.envSettingsMgr.PageNameSubCategory = "";

                        // 初回ロード記録
                        if ( window.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey( window.NavigationService.Source.ToString() ) ) {
                            // ページロードされたらフラグを落とす
                            window.envSettingsMgr.dicPageLoadedFirstTime[ window.NavigationService.Source.ToString() ] = false;
                        }
                    }

                    // 「適用」・「キャンセル」ボタンコントロールを非活性にする
                    this.ViewModel.vmBtnCommonApply.Enabled = false;
                    // Apply and Cancel are disabled whenever ViewModel exists, even if no
                    // NavigationWindowMain was found above.
                    this.ViewModel.vmBtnCommonCancel.Enabled = false;
                    Grid mainMenuGrid = this.GetTemplateChild( "MainMenuGrid" ) as Grid;
                    // Individual menus are disabled only when the template contains MainMenuGrid;
                    // without it, neither the container nor any menu item is changed.
                    if (mainMenuGrid != null) {
                        // コンテナ無効
                        mainMenuGrid.IsEnabled = false;
                        // メインメニューコントロールを非活性にする
                        SetMainMenuDisabled( "MainMenu1" );
                        SetMainMenuDisabled( "MainMenu2" );
                        SetMainMenuDisabled( "MainMenu3" );
                        SetMainMenuDisabled( "MainMenu4" );
                        SetMainMenuDisabled( "MainMenu5" );
                        SetMainMenuDisabled( "MainMenu6" );
                        SetMainMenuDisabled( "MainMenu7" );
                    }
                }
            }
            catch ( Exception ) {
            }
        }

        /// <summary>
        /// メインメニューを非活性にする
        /// </summary>
        /// <param name="mainMenuName">メインメニュー名</param>
        private void SetMainMenuDisabled( string mainMenuName ) {
            try {
                // A null or empty name returns early instead of looking up a template child.
                if ( string.IsNullOrEmpty( mainMenuName ) ) {
                    return;
                }
                // CustomControlMenuコントロールを特定
                CustomControlMenu mainMenu = this.GetTemplateChild( mainMenuName ) as CustomControlMenu;
                // A missing child or one of another type is skipped silently. Otherwise the menu
                // is disabled and UpdateState is called on it after IsEnabled changes.
                if ( mainMenu != null ) {
                    // メインメニューを非活性にする
                    mainMenu.IsEnabled = false;
                    // メインメニューの状態を更新する
                    mainMenu.UpdateState();
                }
            }
            catch ( Exception ) {
            }
        }

    }
}
