/*
 * Supplies the Page base classes that wizard pages and main-menu pages derive from. On load, each
 * base stores its hosting NavigationWindow and NavigationService in its view model, clears the
 * back entry, and enables and shows the shared buttons. Only then does it make the view model the
 * page's DataContext. The three wizard subclasses run that common load first and then set the
 * wizard title. BasePageMain adds SetMenuStatusEnabled, which needs the window stored by
 * Page_Loaded and disables menus through the page template. Every method swallows exceptions, so a
 * failure part way through leaves the later steps undone.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Timers;

namespace LockdownSetting
{
    public class BasePageCustomWizard : Page
    {
        /// <summary>
        /// Filled in Page_Loaded from the hosting wizard window; it stays null until then, and also
        /// when the host is not a NavigationWindowCustomWizard.
        /// </summary>
        protected ApplicationSettingsData AppSettingsData = null;
        protected CustomWizardPageViewModel ViewModel { get; set; }

        public BasePageCustomWizard() : base()
        {
            // Each page instance gets its own view model; settings data instead comes from the
            // window in Page_Loaded.
            this.ViewModel = new CustomWizardPageViewModel();
        }

        public virtual void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.ViewModel != null)
                {
                    this.ViewModel.CurrentNavigationWindow = Window.GetWindow(this) as NavigationWindow;
                    // Both casts use as, so a window of another type yields null. The next
                    // statement then dereferences the wizard window, and the catch ends the method
                    // before DataContext is set.
                    this.ViewModel.CurrentNavigationWindowCustomWizard = Window.GetWindow(this) as NavigationWindowCustomWizard;
                    // Copies the current name into PageNameLast before PageNameCurrent is
                    // overwritten; reversing the two would leave both holding the new page. Going
                    // from page A to page B gives Last=A, Current=B.
                    this.ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameLast = this.ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameCurrent;
                    // Source is the page URI, and anything compared with PageNameCurrent must use
                    // this same ToString text form.
                    this.ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameCurrent = this.NavigationService.Source.ToString();
                    this.ViewModel.NavigationServiceData = base.NavigationService;
                    // RemoveBackEntry returns null and does nothing when the journal is empty, so
                    // the first page loaded does not fail here.
                    base.NavigationService.RemoveBackEntry();                                                                     /* ウィザードページ毎に、back の履歴を消去    */
                    this.ViewModel.vmBtnCommonMenu1.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu1.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu2.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu2.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonCancel.Enabled = true;
                    this.ViewModel.vmBtnCommonCancel.VisibilityBool = true;
                    // The same window cast again; AppSettingsData is replaced only for a wizard
                    // window, otherwise its earlier value is kept.
                    NavigationWindowCustomWizard wizardWindow = this.ViewModel.CurrentNavigationWindow as NavigationWindowCustomWizard;
                    if (wizardWindow != null)
                    {
                        /* ページ毎の ApplicationSettingsData 取得 */
                        this.AppSettingsData = wizardWindow.appSettingsDataNavWindowCustomWizard;
                    }
                    /* DataContextにwindowで設定されているClassを設定する */
                    base.DataContext = this.ViewModel;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// カスタム設定ボタン配下の、各ウィザードページの基底クラス
    /// ウィザードのタイトルは空にする
    /// </summary>
    public class BasePageCustomWizardCM : BasePageCustomWizard
    {
        public BasePageCustomWizardCM() : base()
        {
        }

        /// <summary>Page_Loaded</summary>
        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this != null)
                {
                    // The base load runs first, so the TitleString written afterwards is the value
                    // the page ends with; pages of this type get a blank title.
                    base.Page_Loaded(sender, e);
                    if (this.ViewModel != null)
                    {
                        this.ViewModel.TitleString = "";
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// カスタム設定ボタン配下の、各ウィザードページの基底クラス
    /// ウィザードのタイトルには、画面に表示する文字列を設定する
    /// </summary>
    public class BasePageCustomWizardCS : BasePageCustomWizard
    {
        public BasePageCustomWizardCS() : base()
        {
        }

        /// <summary>Page_Loaded</summary>
        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this != null)
                {
                    base.Page_Loaded(sender, e);
                    if (this.ViewModel != null)
                    {
                        // Same order as the blank-title page, but the title comes from
                        // PageManagerClass.CustomSettings.Title.
                        this.ViewModel.TitleString = PageManagerClass.CustomSettings.Title;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// カスタム設定ボタン配下の、各ウィザードページの基底クラス
    /// ウィザードのタイトルには、キーボードの制限を表示する。
    /// </summary>
    public class BasePageCustomWizardKL : BasePageCustomWizard
    {
        public BasePageCustomWizardKL() : base()
        {
        }

        /// <summary>Page_Loaded</summary>
        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this != null)
                {
                    base.Page_Loaded(sender, e);
                    if (this.ViewModel != null)
                    {
                        // Same order again, with the title taken from
                        // PageManagerClass.KeyboardLimitation.Title.
                        this.ViewModel.TitleString = PageManagerClass.KeyboardLimitation.Title;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
    }

    /// <summary>
    /// メインウィンドウの各ページの基底クラス
    /// </summary>
    public class BasePageMain : Page
    {
        public CommonPageViewModel ViewModel { get; set; }
        public BasePageMain() : base()
        {
            this.ViewModel = new CommonPageViewModel();
        }
        public virtual void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this != null)
                {
                    // No specific window type is needed here; a window that is not a
                    // NavigationWindow leaves this null, which later makes SetMenuStatusEnabled do
                    // nothing.
                    this.ViewModel.CurrentNavigationWindow = Window.GetWindow(this) as NavigationWindow;
                    this.ViewModel.NavigationServiceData = base.NavigationService;
                    base.NavigationService.RemoveBackEntry();

                    // Every button starts enabled and visible on each load. Disabling individual
                    // menus is left to SetMenuStatusEnabled, so it has to run after this method.
                    this.ViewModel.vmBtnCommonApply.Enabled = true;
                    this.ViewModel.vmBtnCommonApply.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonCancel.Enabled = true;
                    this.ViewModel.vmBtnCommonCancel.VisibilityBool = true;

                    this.ViewModel.vmBtnCommonMenu1.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu1.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu2.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu2.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu3.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu3.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu4.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu4.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu5.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu5.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu6.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu6.VisibilityBool = true;
                    this.ViewModel.vmBtnCommonMenu7.Enabled = true;
                    this.ViewModel.vmBtnCommonMenu7.VisibilityBool = true;

                    /* DataContextにwindowで設定されているClassを設定する */
                    base.DataContext = this.ViewModel;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Maps each failed initialization result to one menu, from DiskProtection to MainMenu1
        /// through Verifi to MainMenu7. It only ever clears IsEnabled and never sets it back to
        /// true.
        /// </summary>
        public void SetMenuStatusEnabled()
        {
            try
            {
                NavigationWindowMain mainWindow = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (mainWindow != null)
                {
                    // ディスク保護機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.DiskProtection)
                    {
                        SetMainMenuDisabled("MainMenu1");
                    }
                    // 起動設定機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.StartupSettings)
                    {
                        SetMainMenuDisabled("MainMenu2");
                    }
                    // キーボード制限機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.KeybordLimitation)
                    {
                        SetMainMenuDisabled("MainMenu3");
                    }
                    // その他の設定機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.OtherSettings)
                    {
                        SetMainMenuDisabled("MainMenu4");
                    }
                    // 設定リスト機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.SettingsList)
                    {
                        SetMainMenuDisabled("MainMenu5");
                    }
                    // ローカル操作機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.Option)
                    {
                        SetMainMenuDisabled("MainMenu6");
                    }
                    // 情報確認機能の初期化に失敗した場合、メインメニューを無効にする
                    if (!mainWindow.initializeResults.Verifi)
                    {
                        SetMainMenuDisabled("MainMenu7");
                    }
                    // UWFが有効の場合、起動設定、キーボード制限、その他の設定、設定リスト、ローカル操作のメインメニューを無効にする
                    if (mainWindow.UWFEnable)
                    {
                        // With UWFEnable set, menus 2 to 6 are disabled whatever their results,
                        // and only menus 1 and 7 follow their own flags. For example, a failed
                        // DiskProtection plus UWFEnable leaves only MainMenu7 enabled. Disabling a
                        // menu twice changes nothing.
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

        // 指定されたメインメニュー を無効にする
        private void SetMainMenuDisabled(string mainMenuName)
        {
            try
            {
                // A null or empty name returns at once.
                if (string.IsNullOrEmpty(mainMenuName))
                {
                    return;
                }

                // GetTemplateChild finds only named parts of this page's applied control template,
                // not elements in its content. Before the template is applied, or if the name or
                // type does not match CustomControlMenu, it returns null and nothing changes.
                CustomControlMenu menu = this.GetTemplateChild(mainMenuName) as CustomControlMenu;
                if (menu != null)
                {
                    menu.IsEnabled = false;
                    // UpdateState runs after IsEnabled is cleared, so anything it reads already
                    // reflects the disabled value.
                    menu.UpdateState();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
