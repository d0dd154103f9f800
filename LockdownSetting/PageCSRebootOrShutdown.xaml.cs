/*
 * Lets the user choose whether the device restarts or shuts down when the shell exits, shown as
 * two toggle rectangles of which only one is checked. Page_Loaded sets up the shared menu buttons,
 * points the first one at ApplySequence and checks one toggle from the stored action. Each
 * toggle's PreviewMouseDown handler checks that toggle, unchecks the other through
 * ButtonStatusUpdate, and writes the matching action number into AppSettingsData. ApplySequence
 * then adjusts the web browser URIs, hands a copy of the settings to the root navigation window
 * and closes the current window.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

namespace LockdownSetting
{
    /// <summary>
    /// PageCSRebootOrShutdown.xaml の相互作用ロジック
    /// </summary>
    public partial class PageCSRebootOrShutdown : BasePageCustomWizardCS
    {
        /// <summary>
        /// Holds both toggles so ButtonStatusUpdate can reach the one that was not clicked; the
        /// slots stay null until Page_Loaded fills them.
        /// </summary>
        ToggleButtonRectangle[] toggleButtonRectangles = new ToggleButtonRectangle[2];

        public PageCSRebootOrShutdown()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                // With click toggling off, the PreviewMouseDown handlers are what set IsChecked,
                // and they only ever set it to true, so a second click on the checked button
                // leaves it checked.
                btnReboot.CanCheckedChangeByClick = false;
                btnShutdown.CanCheckedChangeByClick = false;

                toggleButtonRectangles[0] = this.btnReboot;
                toggleButtonRectangles[1] = this.btnShutdown;

                if (ViewModel != null)
                {
                    ViewModel.vmBtnCommonMenu1.Text = "設定";
                    ViewModel.vmBtnCommonMenu1.Enabled = true;
                    ViewModel.vmBtnCommonMenu1.VisibilityBool = true;
                    // The first menu button calls ApplySequence; its return slot and arguments are
                    // cleared, so ApplySequence receives no arguments.
                    ViewModel.vmBtnCommonMenu1.extraCommand = ApplySequence;
                    ViewModel.vmBtnCommonMenu1.extraCommandRet = null;
                    ViewModel.vmBtnCommonMenu1.extraCommandArgs = null;

                    ViewModel.vmBtnCommonMenu2.CommandParam = PageManagerClass.CustomSettings.UserSettings;
                    ViewModel.vmBtnCommonMenu2.Enabled = true;
                    ViewModel.vmBtnCommonMenu2.VisibilityBool = true;
                    ViewModel.vmBtnCommonCancel.Enabled = true;
                    ViewModel.vmBtnCommonCancel.VisibilityBool = true;

                    if (AppSettingsData != null)
                    {
                        int iValue = 0;
                        // The action is stored as a string, so text that does not parse falls back
                        // to RestartDevice; for example "abc" selects reboot.
                        if (!int.TryParse(AppSettingsData.startupSettings.whenTheShellExits.Action, out iValue))
                                iValue = (int)ShellExitsAction.RestartDevice;

                        // Only the RestartDevice number checks reboot; every other parsed number
                        // checks shutdown.
                        if (iValue == (int)ShellExitsAction.RestartDevice)
                        {
                            btnReboot.IsChecked = true;
                            btnShutdown.IsChecked = false;

                        }
                        else
                        {
                            btnReboot.IsChecked = false;
                            btnShutdown.IsChecked = true;
                        }
                        // Both buttons are refreshed after IsChecked is set so their appearance
                        // matches the loaded value.
                        btnReboot.UpdateState();
                        btnShutdown.UpdateState();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Apply シーケンス
        /// </summary>
        /// <param name="Args"></param>
        public void ApplySequence(out object Ret, params string[] Args)
        {
            // Ret is assigned first because it is an out parameter; it stays null on every path.
            Ret = null;
            try
            {
                if (ViewModel != null)
                {
                    NavigationWindowMain xTopWindow = ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow;
                    if (xTopWindow != null)
                    {
                        // Each entry that is a valid Windows path gets the file scheme prefix put
                        // in front of its URIData; for other entries IsValidURL is called and its
                        // result is not used.
                        var xTargetList = AppSettingsData.customWEBBrowserSetting.Data;
                        foreach (var item in xTargetList)
                        {
                            if (CustomWEBBrowserSettings.IsValidWindowsPath(item.URIData))
                            {
                                item.URIData = CustomWEBBrowserSettings.STR_FILE_SCHEME + item.URIData;
                            }
                            else
                            {
                                CustomWEBBrowserSettings.IsValidURL(item.URIData);
                            }
                        }
                        AppSettingsData.customWEBBrowserSetting.Data = xTargetList;

                        // The root window receives the DeepCopy result rather than this page's
                        // AppSettingsData object.
                        xTopWindow.applicationSettingsData = AppSettingsData.DeepCopy();
                    }

                    // The window is closed even when no root window was found, in which case
                    // nothing is handed over.
                    ViewModel.CurrentNavigationWindow.Close();
                }
            }
            catch (Exception)
            {
            }
            finally
            {
            }
        }

        private void btnReboot_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A sender that is not a ToggleButtonRectangle is ignored.
                ToggleButtonRectangle xTarget = sender as ToggleButtonRectangle;
                if (xTarget == null) return;

                // Only an unchecked button changes state; clicking the checked one still rewrites
                // the action below.
                if (xTarget.IsChecked != true)
                {
                    xTarget.IsChecked = true;
                    ButtonStatusUpdate(xTarget);
                }

                // The action is written as the enum's decimal number in text, the same form
                // Page_Loaded parses.
                AppSettingsData.startupSettings.whenTheShellExits.Action = ((int)ShellExitsAction.RestartDevice).ToString();


            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        private void btnShutdown_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ToggleButtonRectangle xTarget = sender as ToggleButtonRectangle;
                if (xTarget == null) return;

                if (xTarget.IsChecked != true)
                {
                    xTarget.IsChecked = true;
                    ButtonStatusUpdate(xTarget);
                }

                // Writes the ShutdownDevice number, which Page_Loaded later reads as "not
                // RestartDevice" and so checks shutdown.
                AppSettingsData.startupSettings.whenTheShellExits.Action = ((int)ShellExitsAction.ShutdownDevice).ToString();
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Selection is handled in the PreviewMouseDown handlers; the Click handlers do nothing.
        /// </summary>
        private void btnReboot_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnShutdown_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// When the target is checked, every other toggle is unchecked and redrawn. The first menu
        /// button is then enabled only if exactly one toggle is checked; for example, after reboot
        /// is checked and shutdown unchecked the count is 1, so the button is enabled.
        /// </summary>
        private void ButtonStatusUpdate(ToggleButtonRectangle target)
        {
            try
            {
                if (target == null) return;
                if (toggleButtonRectangles == null) return;

                if (target.IsChecked == true)
                {
                    foreach (var item in toggleButtonRectangles)
                    {
                        if (item != target)
                        {
                            item.IsChecked = false;
                            item.UpdateState();
                        }
                    }
                }

                //  1 つ以上選択されていれば "OK" を有効にする
                if (toggleButtonRectangles.Where(x => x.IsChecked == true).Count() == 1)
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = true;
                }
                else
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = false;
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

    }
}
