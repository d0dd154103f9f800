
/*
 * Lets the user choose what starts at launch from three mutually exclusive tiles: Desktop, a
 * custom browser or an application. SetActiveKind reads startupSettings.application.Kind from the
 * main window's settings, falls back to Desktop when the chosen kind can't be used, and checks the
 * matching tile. Pressing a tile checks it, and ButtonStatusUpdate unchecks the other two. Desktop
 * writes its kind at once. The browser and application tiles open NavigationWindowCustomWizard
 * after a 100 ms delay, then re-run SetActiveKind and save the settings.
 */
using Microsoft.Win32;

using LockdownSetting;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainStartupSettings.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainStartupSettings : BasePageMain
    {
        /// <summary>
        /// Holds the three start-up tiles set in Page_Loaded; ButtonStatusUpdate walks every entry,
        /// so all three must be filled before a press arrives.
        /// </summary>
        private ToggleButtonRectangle[] toggleButtonRectangles = new ToggleButtonRectangle[3];
        public PageMainStartupSettings()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                if (this.ViewModel != null)
                {
                    NavigationWindowMain navigationWindowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (navigationWindowMain != null)
                    {
                        navigationWindowMain.envSettingsMgr.PageNameSubCategory = "";
                        this.SetMenuStatusEnabled();

                        // 最初の表示かどうか確認して結果を受け取る環境変数
                        if (navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey(navigationWindowMain.NavigationService.Source.ToString()))
                        {
                            // The flag for this page's source URI is read and then set to false,
                            // so later loads of the same page see false.
                            bool bPageLoadedFirstTime = navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime[navigationWindowMain.NavigationService.Source.ToString()];
                            // 一回目用の処理が終わったので、フラグを更新
                            navigationWindowMain.envSettingsMgr.dicPageLoadedFirstTime[navigationWindowMain.NavigationService.Source.ToString()] = false;
                        }
                    }
                }

                // Click-driven checking is turned off so that only the PreviewMouseDown handlers
                // decide which tile is checked.
                btnDesktop.CanCheckedChangeByClick = false;
                btnCustomBrowser.CanCheckedChangeByClick = false;
                btnApplication.CanCheckedChangeByClick = false;
                toggleButtonRectangles[0] = btnDesktop;
                toggleButtonRectangles[1] = btnCustomBrowser;
                toggleButtonRectangles[2] = btnApplication;

                // Runs after the tiles are registered, since it sets their checked state and
                // redraws them.
                SetActiveKind();

                // MainMenu2 is fetched from the page template and marked selected; if the template
                // has no such part, nothing is selected.
                CustomControlMenu MainMenu = this.GetTemplateChild("MainMenu2") as CustomControlMenu;
                if (MainMenu != null)
                {
                    MainMenu.IsSelected = true;
                }
            }
            catch(Exception ex) { }
        }

        /// <summary>
        /// Brings the stored Kind to a usable value and mirrors it on the tiles. Kind is kept as
        /// the decimal string of a StartupAppKind value. An Application kind whose expanded path
        /// names no file, or a CustomBrowser kind while initializeResults.CustomBrowser is false,
        /// is rewritten to Desktop, and that rewrite stays in the settings.
        /// </summary>
        private void SetActiveKind()
        {
            try
            {
                if (ViewModel.CurrentNavigationWindow is NavigationWindowMain navigationWindowMain)
                {
                    navigationWindowMain.envSettingsMgr.PageNameSubCategory = "";

                    // appが選ばれていて無ければ、Desktopをアクティブにする。
                    if (navigationWindowMain.applicationSettingsData.startupSettings.application.Kind == ((int)StartupAppKind.Application).ToString()
                        && !System.IO.File.Exists(Utils.ExpandFilePath(navigationWindowMain.applicationSettingsData.startupSettings.application.Path)))
                    {
                        navigationWindowMain.applicationSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.Desktop).ToString();
                    }
                    // customBrowserが選ばれていて無ければ、Desktopをアクティブにする。

                    if (navigationWindowMain.applicationSettingsData.startupSettings.application.Kind == ((int)StartupAppKind.CustomBrowser).ToString()
                        && !navigationWindowMain.initializeResults.CustomBrowser)
                    {
                        navigationWindowMain.applicationSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.Desktop).ToString();
                    }

                    int kind = 0;
                    // A Kind that doesn't parse as an integer is treated as Desktop.
                    if (!int.TryParse(navigationWindowMain.applicationSettingsData.startupSettings.application.Kind, out kind))
                    {
                        kind = (int)StartupAppKind.Desktop;// デスクトップ
                    }
                    switch (kind)
                    {
                        case (int)StartupAppKind.CustomBrowser:
                            {
                                this.btnDesktop.IsChecked = false;
                                this.btnCustomBrowser.IsChecked = true;
                                this.btnApplication.IsChecked = false;
                            }
                            break;
                        case (int)StartupAppKind.Application:
                            {
                                this.btnDesktop.IsChecked = false;
                                this.btnCustomBrowser.IsChecked = false;
                                this.btnApplication.IsChecked = true;
                            }
                            break;
                        // Any number other than CustomBrowser or Application lands here, and Kind
                        // is rewritten to the Desktop value, so an unknown number is normalized in
                        // the stored settings too.
                        default:// original_desktop
                            {
                                navigationWindowMain.applicationSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.Desktop).ToString();
                                this.btnDesktop.IsChecked = true;
                                this.btnCustomBrowser.IsChecked = false;
                                this.btnApplication.IsChecked = false;
                            }
                            break;
                    }
                    // The custom browser tile is disabled whenever initializeResults.CustomBrowser
                    // is false, in line with the fallback to Desktop above.
                    if (!navigationWindowMain.initializeResults.CustomBrowser)
                    {
                        this.btnCustomBrowser.IsEnabled = false;
                    }
                    // All three tiles are redrawn so their look matches the IsChecked values just
                    // set.
                    this.btnDesktop.UpdateState();
                    this.btnCustomBrowser.UpdateState();
                    this.btnApplication.UpdateState();
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Pressing Desktop checks it, unchecks the others and stores the Desktop kind at once; no
        /// wizard opens and this handler does not save to file.
        /// </summary>
        private void btnDesktop_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ToggleButtonRectangle target = sender as ToggleButtonRectangle;
                if (target == null)
                    return;

                if (target.IsChecked != true)
                {
                    target.IsChecked = true;
                    ButtonStatusUpdate(target);
                }

                NavigationWindowMain navigationWindowMain = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if(navigationWindowMain != null)
                {
                    navigationWindowMain.applicationSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.Desktop).ToString();
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Checks the custom browser tile, then opens the wizard on its ContentsToCustomBrowser
        /// page after a 100 ms delay, which lets the checked look draw before the modal dialog
        /// blocks.
        /// </summary>
        private void btnCustomBrowser_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ToggleButtonRectangle target = sender as ToggleButtonRectangle;
                if (target == null)
                    return;

                // overriding by radio button.
                if (target.IsChecked != true)
                {
                    target.IsChecked = true;
                    ButtonStatusUpdate(target);
                }

                if (target.IsChecked == true)
                {
                    target.IsChecked = true;
                    ButtonStatusUpdate(target);

                    target.BlockClick = true;
                    // The timer is stopped on its first tick, so the wizard opens once per press.
                    System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    timer.Start();
                    timer.Tick += (s, cea) =>
                    {
                        timer.Stop();
                        var parent = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                        if (parent != null)
                        {
                            // The wizard is handed all three tiles through dicTBRCallers, keyed by
                            // PageManagerClass.CustomWizardCallers, and is placed at fixed margins
                            // from the main window's top-left corner.
                            NavigationWindowCustomWizard dlg = new NavigationWindowCustomWizard(PageManagerClass.CustomSettings.ContentsToCustomBrowser, parent)
                            {
                                dicTBRCallers =
                            {
                                [PageManagerClass.CustomWizardCallers.Desktop] = this.btnDesktop,
                                [PageManagerClass.CustomWizardCallers.CustomBrowser] = this.btnCustomBrowser,
                                [PageManagerClass.CustomWizardCallers.Application] = this.btnApplication,
                            },
                                Top = parent.Top + PageManagerClass.PageMain.CustomWizardMarginTop,
                                Left = parent.Left + PageManagerClass.PageMain.CustomWizardMarginLeft,
                            };
                            dlg.ShowDialog();

                            // After the modal wizard closes, SetActiveKind re-reads Kind and falls
                            // back to Desktop if the choice can't be used; only then are the
                            // settings written to datFilePath.
                            SetActiveKind();
                            parent.SaveAppSettings(parent.datFilePath);
                        }
                        // BlockClick is cleared even when the main window is missing, so the tile
                        // accepts presses again.
                        target.BlockClick = false;
                        return;
                    };
                }
            }
            catch(Exception ex) { }
        }
        /// <summary>
        /// Follows the same flow as the custom browser handler, but the wizard opens on its
        /// SelectApplication page.
        /// </summary>
        private void btnApplication_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ToggleButtonRectangle target = sender as ToggleButtonRectangle;
                if (target == null)
                    return;

                if (target.IsChecked != true)
                {
                    target.IsChecked = true;
                    ButtonStatusUpdate(target);
                }

                if (target.IsChecked == true)
                {
                    target.BlockClick = true;
                    System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                    timer.Interval = TimeSpan.FromMilliseconds(100);
                    timer.Start();
                    timer.Tick += (s, cea) =>
                    {
                        timer.Stop();
                        var parent = this.ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                        if (parent != null)
                        {
                            NavigationWindowCustomWizard dlg = new NavigationWindowCustomWizard(PageManagerClass.CustomSettings.SelectApplication, parent)
                            {
                                dicTBRCallers =
                            {
                                [PageManagerClass.CustomWizardCallers.Desktop] = this.btnDesktop,
                                [PageManagerClass.CustomWizardCallers.CustomBrowser] = this.btnCustomBrowser,
                                [PageManagerClass.CustomWizardCallers.Application] = this.btnApplication,
                            },
                                Top = parent.Top + PageManagerClass.PageMain.CustomWizardMarginTop,
                                Left = parent.Left + PageManagerClass.PageMain.CustomWizardMarginLeft,
                            };
                            dlg.ShowDialog();
                            // Re-reading Kind after the wizard resets it to Desktop when the
                            // chosen application path names no file, before the settings are
                            // saved.
                            SetActiveKind();
                            parent.SaveAppSettings(parent.datFilePath);
                        }
                        target.BlockClick = false;
                        return;
                    };
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Clicks need no handling, because selection happens entirely in the PreviewMouseDown
        /// handlers.
        /// </summary>
        private void btnDesktop_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnCustomBrowser_Click(object sender, RoutedEventArgs e)
        {
        }

        private void btnApplication_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the tiles exclusive: when target is checked, every other entry in
        /// toggleButtonRectangles is unchecked and redrawn. A null or unchecked target changes
        /// nothing, and the target itself is not redrawn here.
        /// </summary>
        private void ButtonStatusUpdate(ToggleButtonRectangle target)
        {
            try
            {
                if (target == null)
                    return;

                if (toggleButtonRectangles == null)
                    return;

                if (target.IsChecked == true)
                {
                    foreach(var item in toggleButtonRectangles)
                    {
                        if (item != target)
                        {
                            item.IsChecked = false;
                            item.UpdateState();
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }
    }
}
