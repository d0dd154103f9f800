/*
 * Wizard page where the user chooses the application file to start. Page_Loaded sets up the shared
 * wizard buttons, marks the startup kind as an application and fills textboxAppReference from
 * AppSettingsData. The browse button writes a chosen file into that same text box, and
 * Page_UnLoaded copies the text back into startupSettings.application.Path.
 * textboxAppReference_TextChanged enables the left button, whose command parameter is the user
 * settings page, only while the text is non-empty.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace LockdownSetting
{
    /// <summary>
    /// PageCSSelectApplication.xaml の相互作用ロジック
    /// </summary>
    public partial class PageCSSelectApplication : BasePageCustomWizardCS
    {
        public PageCSSelectApplication()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);
                if (ViewModel != null)
                {
                    ViewModel.vmBtnCommonMenu1.CommandParam = PageManagerClass.CustomSettings.UserSettings;
                    // Starts disabled. Setting the text box below raises TextChanged when the
                    // value actually changes, and that handler enables the button for a non-empty
                    // path.
                    ViewModel.vmBtnCommonMenu1.Enabled = false;                          //左のボタンを無効にする
                    ViewModel.vmBtnCommonMenu1.VisibilityBool = true;             //左のボタンを表示にする

                    ViewModel.vmBtnCommonMenu2.Enabled = false;                          //右のメニューボタンを消す
                    ViewModel.vmBtnCommonMenu2.VisibilityBool = false;            //右のボタンを非表示にする
                    // Clears any extra command left on the right button, so it carries none while
                    // this page is shown.
                    ViewModel.vmBtnCommonMenu2.extraCommand = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandRet = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandArgs = null;

                    ViewModel.vmBtnCommonCancel.Enabled = true;             //キャンセルボタンを有効にする
                    ViewModel.vmBtnCommonCancel.VisibilityBool = true;           //キャンセルボタンを表示する

                    // Records this page's URI as the root window's current sub-category.
                    // PageCSUserSettings later reads it as its right button's command parameter.
                    ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameSubCategory = NavigationService.Source.ToString();

                    //値設定
                    if (AppSettingsData != null)
                    {
                        //起動対象の種類
                        AppSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.Application).ToString();
                        //起動対象ファイルへのパス
                        if (Utils.ExpandFilePath(AppSettingsData.startupSettings.application.Path) == Utils.ExpandFilePath(AppSettingsData.customWEBBrowserSetting.FilePath))
                        {
                            // A path equal to customWEBBrowserSetting.FilePath, with both sides
                            // compared after Utils.ExpandFilePath, counts as no application
                            // chosen. PageCSSetContentsToCustomBrowser's unload stores that
                            // FilePath in application.Path, so this keeps the browser path from
                            // appearing as a user-chosen application.
                            this.textboxAppReference.Text = "";
                        }
                        else
                        {
                            this.textboxAppReference.Text = AppSettingsData.startupSettings.application.Path;
                        }
                        this.textboxAppReference.Focus();
                    }

                    ViewModel.CurrentNavigationWindowCustomWizard.dicTBRCallers[PageManagerClass.CustomWizardCallers.Application].IsChecked = false;
                    ViewModel.CurrentNavigationWindowCustomWizard.dicTBRCallers[PageManagerClass.CustomWizardCallers.Application].UpdateState();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Writes the text back as it is, including an empty string, so clearing the box also
        /// clears the stored path.
        /// </summary>
        private void Page_UnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (AppSettingsData != null)
                {
                    //起動対象ファイルへのパス
                    AppSettingsData.startupSettings.application.Path = this.textboxAppReference.Text;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Closes the current navigation window. Ret is always null and Args is not used.
        /// </summary>
        public void ClosePage(out object Ret, params string[] Args)
        {
            Ret = null;
            try
            {
                if (ViewModel != null)
                {
                    ViewModel.CurrentNavigationWindow.Close();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void btnAppReference_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "ファイルを選択してください";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "全てのファイル(*.*)|*.*";
            // The starting folder is the folder of the stored path if it still exists, otherwise
            // C:\. For example, a stored C:\Tools\app.exe opens in C:\Tools, or in C:\ when
            // C:\Tools no longer exists.
            string strInitialDirectory = "C:\\";
            if (!string.IsNullOrEmpty(AppSettingsData.startupSettings.application.Path))
            {
                strInitialDirectory = Path.GetDirectoryName(AppSettingsData.startupSettings.application.Path);
                if (!Directory.Exists(strInitialDirectory))
                {
                    strInitialDirectory = "C:\\";
                }
            }
            openFileDialog.InitialDirectory = strInitialDirectory;

            // ShowDialog returns a nullable bool, so only an explicit true changes the text. That
            // change in turn raises TextChanged.
            if (openFileDialog.ShowDialog() == true)
            {
                this.textboxAppReference.Text = openFileDialog.FileName;
            }
        }

        private void textboxAppReference_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Whitespace counts as a path here; only null or empty text disables the left
                // button.
                if (!string.IsNullOrEmpty(textboxAppReference.Text))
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
                Debug.WriteLine(ex.Message);
            }
        }
    }
}
