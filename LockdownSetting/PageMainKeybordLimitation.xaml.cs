/*
 * Runs the keyboard-limitation page. On load it sets the single toggle button from
 * win.applicationSettingsData and highlights this page's menu entry. Clicking a checked button
 * turns the setting off and saves at once. Clicking an unchecked button shows it checked, then a
 * short timer opens the custom wizard modally; afterwards the button is set again from the
 * settings and the settings are saved to win.datFilePath.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;

namespace LockdownSetting
{
    /// <summary>
    /// PageMainKeybordLimitation.xaml の相互作用ロジック
    /// </summary>
    public partial class PageMainKeybordLimitation : BasePageMain
    {
        /// <summary>
        /// The group of toggle buttons that ButtonStatusUpdate walks. Page_Loaded puts
        /// btnKeyboardLimitation in its only slot, so the group holds just that button.
        /// </summary>
        private ToggleButtonRectangle[] toggleButtonRectangles = new ToggleButtonRectangle[1];

        public PageMainKeybordLimitation()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                // Click-driven changes are turned off here, so
                // btnKeyboardLimitation_PreviewMouseDown is what sets IsChecked.
                btnKeyboardLimitation.CanCheckedChangeByClick = false;

                toggleButtonRectangles[0] = btnKeyboardLimitation;

                var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                if (win != null)
                {
                    win.envSettingsMgr.PageNameSubCategory = "";
                    SetMenuStatusEnabled();

                    // Marks this page as no longer loaded for the first time, using its navigation
                    // source URI text as the key.
                    if (win.envSettingsMgr.dicPageLoadedFirstTime.ContainsKey(win.NavigationService.Source.ToString()))
                    {
                        var bPageLoadedFirstTime = win.envSettingsMgr.dicPageLoadedFirstTime[win.NavigationService.Source.ToString()];
                        win.envSettingsMgr.dicPageLoadedFirstTime[win.NavigationService.Source.ToString()] = false;
                    }
                }

                // The button state always comes from the stored setting, so reloading the page
                // shows the saved value.
                btnKeyboardLimitation.IsChecked = win.applicationSettingsData.keybordLimitation.Enabled;
                btnKeyboardLimitation.UpdateState();

                CustomControlMenu ucmenu = this.GetTemplateChild("MainMenu3") as CustomControlMenu;
                if (ucmenu != null)
                {
                    ucmenu.IsSelected = true;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// ボタンのクリック時の動作を行います
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void btnKeyboardLimitation_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var target = sender as ToggleButtonRectangle;
                if (target == null)
                {
                    return;
                }

                // Checked means the limitation is on: a click turns it off directly, with no
                // wizard, and saves to the data file.
                if (target.IsChecked == true)
                {
                    var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (win != null)
                    {
                        win.applicationSettingsData.keybordLimitation.Enabled = false;
                        target.IsChecked = false;
                        ButtonStatusUpdate(target);
                        win.SaveAppSettings(win.datFilePath);
                    }
                    return;
                }

                target.IsChecked = true;
                ButtonStatusUpdate(target);
                // BlockClick stays set until the timer callback ends, which covers the whole time
                // the wizard is open.
                target.BlockClick = true;

                // A 100 ms timer lets this handler return and the checked look be drawn before the
                // modal wizard blocks. Tick stops the timer first, so it runs once.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(100);
                timer.Start();
                timer.Tick += (s, cea) =>
                {
                    timer.Stop();

                    var win = ViewModel.CurrentNavigationWindow as NavigationWindowMain;
                    if (win != null)
                    {
                        var dlgCustom = new NavigationWindowCustomWizard(PageManagerClass.KeyboardLimitation.KeySelect, win);
                        dlgCustom.dicTBRCallers[PageManagerClass.CustomWizardCallers.KeyboardLimitation] = btnKeyboardLimitation;
                        dlgCustom.Top = win.Top + PageManagerClass.PageMain.CustomWizardMarginTop;
                        dlgCustom.Left = win.Left + PageManagerClass.PageMain.CustomWizardMarginLeft;
                        dlgCustom.ShowDialog();

                        // The wizard may leave Enabled unchanged, so the button is set again from
                        // it. If Enabled is still false, the check set before the wizard is
                        // undone.
                        btnKeyboardLimitation.IsChecked = win.applicationSettingsData.keybordLimitation.Enabled;
                        btnKeyboardLimitation.UpdateState();
                        win.SaveAppSettings(win.datFilePath);
                    }
                    target.BlockClick = false;
                };
            }
            catch (Exception ex)
            {
            }
        }

        private void ButtonStatusUpdate(ToggleButtonRectangle target)
        {
            try
            {
                if (target == null)
                {
                    return;
                }
                if (toggleButtonRectangles == null)
                {
                    return;
                }
                // Only a checked target affects the others: every other entry is unchecked. With
                // btnKeyboardLimitation as the only member, checking it changes nothing else.
                if (target.IsChecked == true)
                {
                    foreach (var tbr in toggleButtonRectangles)
                    {
                        if (tbr != target)
                        {
                            tbr.IsChecked = false;
                            tbr.UpdateState();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
