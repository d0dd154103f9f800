/*
 * Wizard page that picks the local Windows account the startup settings run under and whether it
 * logs on automatically. Page_Loaded sets the wizard buttons and starts GetUserList, which queries
 * WMI for this machine's enabled accounts, fills CSUserListView and reselects the stored
 * execUser.Name. List selection then governs the finish and delete buttons. Adding an account
 * navigates to the user name and password page, and deleting one goes through Utils.DeleteUser and
 * reloads the list. Page_UnLoaded writes the selected name and the auto-logon check back.
 */
using System;
using System.Diagnostics;
using System.Management;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace LockdownSetting
{
    /// <summary>
    /// PageCSUserSettings.xaml の相互作用ロジック
    /// </summary>
    public partial class PageCSUserSettings : BasePageCustomWizardCS
    {
        public PageCSUserSettings()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The wait cursor is cleared at the end of GetUserList's UI callback or in its
                // catch. The return below skips the reset at the end of this method, which runs
                // only when ViewModel is null or an exception was caught.
                Mouse.OverrideCursor = Cursors.Wait;

                base.Page_Loaded(sender, e);
                if (ViewModel != null)
                {
                    ViewModel.vmBtnCommonMenu1.CommandParam = PageManagerClass.CustomSettings.RebootOrShutdown;
                    ViewModel.vmBtnCommonMenu1.Enabled = false;                          //左のボタンを無効にする
                    ViewModel.vmBtnCommonMenu1.VisibilityBool = true;             //左のボタンを表示にする

                    // Points the right button at whichever page last stored its URI in
                    // PageNameSubCategory, such as PageCSSelectApplication or
                    // PageCSSetContentsToCustomBrowser.
                    ViewModel.vmBtnCommonMenu2.CommandParam = ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameSubCategory;
                    ViewModel.vmBtnCommonMenu2.Enabled = true;                          //右のボタンを有効にする
                    ViewModel.vmBtnCommonMenu2.VisibilityBool = true;            //右のボタンを表示にする

                    ViewModel.vmBtnCommonCancel.Enabled = true;             //キャンセルボタンを有効にする
                    ViewModel.vmBtnCommonCancel.VisibilityBool = true;           //キャンセルボタンを表示する

                    this.btnCSDeleteUser.IsEnabled = false;

                    // GetUserList returns at its first await, so the checkbox below is set before
                    // the account list is filled.
                    GetUserList();

                    if (AppSettingsData != null)
                    {
                        this.checkBoxAutoLogon.IsChecked = AppSettingsData.startupSettings.execUser.AutoLogon;
                    }
                    return;
                }
            }
            catch (Exception ex) { Debug.WriteLine(ex.Message); }

            Mouse.OverrideCursor = null;
        }

        private void Page_UnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //選択したユーザアカウントおよび自動ログオン情報を設定する
                if (AppSettingsData != null)
                {
                    if (CSUserListView.SelectedIndex > -1)       //ユーザ一覧で選択項目がある時だけ（自動的に何か項目を選択しているはずなので基本的にはなにかあるはず…）
                    {
                        AppSettingsData.startupSettings.execUser.Name = CSUserListView.SelectedValue.ToString();
                    }
                    // IsChecked.Value throws for an indeterminate checkbox. The catch then leaves
                    // AutoLogon unchanged, although Name has already been written.
                    AppSettingsData.startupSettings.execUser.AutoLogon = this.checkBoxAutoLogon.IsChecked.Value;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Task.Run only hands the work back to the UI thread through Dispatcher.Invoke, so the WMI
        /// query and list updates run on the UI thread after the caller has returned. Exceptions
        /// from the callback come back through Invoke and the await into the catch below.
        /// </summary>
        private async void GetUserList()
        {
            try
            {
                await Task.Run(() =>
                {
                    Dispatcher.Invoke(() =>
                    {
                        //ユーザ一覧取得
                        CSUserListView.Items.Clear();

                        //ユーザアカウントを全て取得
                        using (ManagementObjectSearcher searcher =
                          new ManagementObjectSearcher(new SelectQuery("Win32_UserAccount", "Domain='" + System.Environment.MachineName + "'")))
                        {
                            // The query is limited to Win32_UserAccount rows whose Domain equals
                            // this machine's name. The collection and each account object are
                            // disposed as they are used.
                            using (ManagementObjectCollection users = searcher.Get())
                            foreach (ManagementObject userAccount in users)
                            using (userAccount)
                            {
                                bool? isDisabled = userAccount["Disabled"] as bool?;//無効であるか
                                // Only accounts whose Disabled property reads as false are listed;
                                // a missing or non-bool value leaves the account out.
                                if (isDisabled != null && isDisabled == false)
                                {
                                    CSUserListView.Items.Add(userAccount["Name"].ToString());
                                }
                            }
                        }

                        // With no stored name, nothing is selected and the button states set
                        // during load are left as they are.
                        if (string.IsNullOrEmpty(AppSettingsData.startupSettings.execUser.Name))
                        {
                        }
                        else
                        {
                            for (int i = 0; i < CSUserListView.Items.Count; i++)
                            {
                                if (CSUserListView.Items[i].ToString() == AppSettingsData.startupSettings.execUser.Name)
                                {
                                    // Setting SelectedIndex raises
                                    // CSUserListView_SelectionChanged, which applies the same
                                    // button rules as the block below.
                                    CSUserListView.SelectedIndex = i;
                                    break;
                                }
                            }

                            // The finish button needs more than one listed account. With a single
                            // enabled account, it stays disabled even when that account is
                            // selected.
                            if (CSUserListView.Items.Count > 1)
                            {
                                ViewModel.vmBtnCommonMenu1.Enabled = true;                          //ウィザード 完了 ボタンを有効にする
                                this.btnCSDeleteUser.IsEnabled = true;
                            }

                            if (CSUserListView.SelectedIndex > -1)
                            {
                                // The account matching Environment.UserName, the user running this
                                // program, cannot be deleted from this page.
                                if (CSUserListView.SelectedItem.ToString() == System.Environment.UserName)
                                {
                                    this.btnCSDeleteUser.IsEnabled = false;
                                }
                                else
                                {
                                    this.btnCSDeleteUser.IsEnabled = true;
                                }
                            }
                            else
                            {
                                ViewModel.vmBtnCommonMenu1.Enabled = false;                          //ウィザード 完了 ボタンを無効にする
                                this.btnCSDeleteUser.IsEnabled = false;
                            }

                            this.CSUserListView.Focus();
                        }

                        Mouse.OverrideCursor = null;
                    });

                });

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
                Mouse.OverrideCursor = null;
            }

        }

        private void btnCSAddUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ViewModel.NavigateByPageName(PageManagerClass.Common.UserNameAndPassword);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        private void btnCSDeleteUser_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (CSUserListView.Items.Count <= 0)
                {
                    return;
                }

                if (CSUserListView.SelectedIndex <= -1)
                {
                    return;
                }

                // Utils.DeleteUser gets the wizard window as owner. Only a true result reloads the
                // list, which then reselects the stored execUser.Name rather than a row next to
                // the deleted one.
                if (Utils.DeleteUser(ViewModel.CurrentNavigationWindowCustomWizard, CSUserListView.SelectedItem.ToString()))
                {
                    GetUserList();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same rules as the end of GetUserList: finish needs more than one account and a
        /// selection, and delete needs a selected account other than the current Windows user.
        /// </summary>
        private void CSUserListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (CSUserListView.Items.Count > 1)
            {
                ViewModel.vmBtnCommonMenu1.Enabled = true;                          //ウィザード 完了 ボタンを有効にする
            }
            else
            {
                ViewModel.vmBtnCommonMenu1.Enabled = false;                          //ウィザード 完了 ボタンを無効にする
            }

            if (CSUserListView.SelectedIndex > -1)
            {
                if (CSUserListView.SelectedItem.ToString() == System.Environment.UserName)
                {
                    this.btnCSDeleteUser.IsEnabled = false;
                }
                else
                {
                    this.btnCSDeleteUser.IsEnabled = true;
                }
            }
            else
            {
                ViewModel.vmBtnCommonMenu1.Enabled = false;                          //ウィザード 完了 ボタンを無効にする
                this.btnCSDeleteUser.IsEnabled = false;
            }
        }
    }
}
