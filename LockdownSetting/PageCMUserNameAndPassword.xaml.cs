/*
 * A WPF wizard page that collects a user name, a password and an admin flag, and wires the view
 * model's shared menu buttons to handlers on this page. On load it sets up the second menu button
 * and the cancel button and records the previously shown page. It then sets the title, subtitle
 * and field locks according to the wizard's Mode, which is either creating a new user or entering
 * an auto-logon password. The second button runs createUser or setAutoLogonPassword, and
 * CancelPage undoes the page. Each handler stores a result flag on the wizard and closes its
 * window, or, outside those two modes, returns to the remembered page.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LockdownSetting
{
    /// <summary>
    /// PageCMUserNameAndPassword.xaml の相互作用ロジック
    /// </summary>
    public partial class PageCMUserNameAndPassword : BasePageCustomWizardCM
    {
        /// <summary>
        /// Filled in Page_Loaded. createUser and CancelPage navigate back to it outside the two
        /// special modes, and do nothing while it is empty.
        /// </summary>
        private string      lastPageName = "";

        public PageCMUserNameAndPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the base load first, then reassigns text, state and handlers on the view model's
        /// buttons, because they are not owned by this page. Any exception is swallowed, so a
        /// failure partway leaves the buttons only partly configured.
        /// </summary>
        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);

                if (ViewModel != null)
                {
                    ViewModel.vmBtnCommonMenu1.Enabled          = false;
                    ViewModel.vmBtnCommonMenu1.VisibilityBool   = false;

                    ViewModel.vmBtnCommonMenu2.Text             = "作成";
                    // Starts disabled. Assigning NewUserName to the name box below raises
                    // TextChanged, and textboxUserName_TextChanged then enables this button when
                    // the name is non-empty.
                    ViewModel.vmBtnCommonMenu2.Enabled          = false;
                    ViewModel.vmBtnCommonMenu2.VisibilityBool   = true;
                    ViewModel.vmBtnCommonMenu2.extraCommand     = new LockdownSetting.vmControlData.ExtraCommandFunc(createUser);
                    ViewModel.vmBtnCommonMenu2.extraCommandRet  = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandArgs = null;

                    ViewModel.vmBtnCommonCancel.Enabled         = true;
                    ViewModel.vmBtnCommonCancel.VisibilityBool  = true;
                    ViewModel.vmBtnCommonCancel.extraCommand    = new LockdownSetting.vmControlData.ExtraCommandFunc(CancelPage);
                    ViewModel.vmBtnCommonCancel.extraCommandRet = null;
                    ViewModel.vmBtnCommonCancel.extraCommandArgs = null;

                    // Must be read before the mode checks, because createUser and CancelPage
                    // navigate to this page name later.
                    lastPageName = ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameLast;
                    // Arriving from the user settings page shows the custom settings title and
                    // focuses the name box. A matching mode below replaces that title and moves
                    // focus to the password.
                    if (lastPageName == PageManagerClass.CustomSettings.UserSettings)
                    {
                        ViewModel.TitleString           = LockdownSetting.PageManagerClass.CustomSettings.Title;
                        textboxUserName.Focus();
                    }

                    // 新規ユーザー
                    if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.CreateUser)
                    {
                        ViewModel.TitleString = LockdownSetting.PageManagerClass.SettingsImport.Title;
                        // Reset so that closing the window any way other than a successful
                        // createUser reports no user created.
                        ViewModel.CurrentNavigationWindowCustomWizard.ResultsCreateNewUser = false;
                        ViewModel.vmBtnCommonMenu2.extraCommand                 = new LockdownSetting.vmControlData.ExtraCommandFunc(createUser); 
                        textSubTitle.Text                                       = LockdownSetting.PageManagerClass.SettingsImport.SubTitle;
                        textboxUserName.Text                                    = ViewModel.CurrentNavigationWindowCustomWizard.NewUserName;
                        // The name comes fixed from NewUserName, so only the password and the
                        // admin flag are entered in this mode.
                        textboxUserName.IsEnabled                               = false;
                        textboxUserName.IsReadOnly                              = true;

                        textboxPassword.Focus();
                    }
                    // 自動ログオンのパスワード
                    else if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.SetAutoLogonPassword)
                    {
                        ViewModel.TitleString = LockdownSetting.PageManagerClass.SettingsAutoLogon.Title;
                        ViewModel.CurrentNavigationWindowCustomWizard.ResultsSetAutoLogonPassword = false;
                        ViewModel.vmBtnCommonMenu2.Text                         = "完了";
                        ViewModel.vmBtnCommonMenu2.extraCommand                 = new LockdownSetting.vmControlData.ExtraCommandFunc(setAutoLogonPassword);
                        textSubTitle.Text                                       = LockdownSetting.PageManagerClass.SettingsAutoLogon.SubTitle;
                        textboxUserName.Text                                    = ViewModel.CurrentNavigationWindowCustomWizard.NewUserName;
                        textboxUserName.IsEnabled                               = false;
                        textboxUserName.IsReadOnly                              = true;

                        // Hidden and disabled because this mode collects only a password for the
                        // given user.
                        checkBoxAdmin.IsEnabled                                 = false;
                        checkBoxAdmin.Visibility                                = System.Windows.Visibility.Collapsed;

                        textboxPassword.Focus();
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Hands the name, password and admin flag to Utils.CreateUser, whose result becomes Ret
        /// and is read as a bool. In CreateUser mode the window closes either way, and
        /// ResultsCreateNewUser is true only on success. In other modes, success returns to
        /// lastPageName and failure stays on this page. Ret stays null if ViewModel is null or
        /// anything throws.
        /// </summary>
        public void createUser(out object Ret, params string[] Args)
        {
            Ret = null;

            try
            {
                if (ViewModel == null)
                {
                    return;
                }

                string  pName       = textboxUserName.Text;
                string  pPassword   = textboxPassword.Text;
                // When IsChecked is null, Value throws. The catch below absorbs that, and Ret
                // stays null.
                bool    pAdmin      = checkBoxAdmin.IsChecked.Value;

                Ret = LockdownSetting.Utils.CreateUser(ViewModel.CurrentNavigationWindowCustomWizard, pName, pPassword, pAdmin);

                if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.CreateUser)
                {
                    if ((bool)Ret)
                    {
                        ViewModel.CurrentNavigationWindowCustomWizard.ResultsCreateNewUser = true;
                    }
                    ViewModel.CurrentNavigationWindow.Close();
                }

                // 最後のページへ
                else
                {
                    if ((bool)Ret)
                    {
                        if (!string.IsNullOrEmpty(lastPageName))
                        {
                            ViewModel.NavigateByPageName(lastPageName);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Acts only in SetAutoLogonPassword mode. It stores the password text as entered,
        /// including an empty one, sets the result flag, returns true in Ret and closes the window.
        /// In any other mode it leaves Ret null and changes nothing.
        /// </summary>
        public void setAutoLogonPassword(out object Ret, params string[] Args)
        {
            Ret = null;

            try
            {
                if (ViewModel == null)
                {
                    return;
                }

                string  pass   = textboxPassword.Text;

                if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.SetAutoLogonPassword)
                {
                    ViewModel.CurrentNavigationWindowCustomWizard.AutoLogonPassword = pass;
                    ViewModel.CurrentNavigationWindowCustomWizard.ResultsSetAutoLogonPassword = true;
                    Ret = true;
                    ViewModel.CurrentNavigationWindow.Close();
                }


            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// In the two special modes it clears that mode's result flag and closes the window.
        /// Otherwise it returns to lastPageName when one was recorded. It does not check ViewModel
        /// for null, so a null view model throws into the empty catch.
        /// </summary>
        public void CancelPage(out object Ret, params string[] Args)
        {
            Ret = null;
            try
            {
                // 新規ユーザー
                if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.CreateUser)
                {
                    ViewModel.CurrentNavigationWindowCustomWizard.ResultsCreateNewUser = false;
                    ViewModel.CurrentNavigationWindow.Close();
                }
                // 自動ログオンのパスワード
                else if (ViewModel.CurrentNavigationWindowCustomWizard.Mode == NavigationWindowCustomWizard.UserPassPageMode.SetAutoLogonPassword)
                {
                    ViewModel.CurrentNavigationWindowCustomWizard.ResultsSetAutoLogonPassword = false;
                    ViewModel.CurrentNavigationWindow.Close();
                }
                // 前のページへ
                else
                {
                    if (!string.IsNullOrEmpty(lastPageName))
                    {
                        ViewModel.NavigateByPageName(lastPageName);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Keeps the second button enabled only while the name box is non-empty. Whitespace alone
        /// counts as text.
        /// </summary>
        private void textboxUserName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(textboxUserName.Text))
                {
                    ViewModel.vmBtnCommonMenu2.Enabled = true;
                }
                else
                {
                    ViewModel.vmBtnCommonMenu2.Enabled = false;
                }

            }
            catch (Exception ex)
            {
            }
        }
    }
}
