/*
 * View model shared by the settings pages. It owns the Apply and Cancel buttons, seven menu
 * buttons and three title lines, each exposed as a vmControlData for binding. The constructor
 * wires every button to its own handler through a DelegateCommand and starts all controls disabled
 * and hidden, so each page must switch on what it shows. Apply and Cancel forward to
 * NavigationWindowMain through CurrentNavigationWindow, so that property must hold the main window
 * for them to act. Each menu handler navigates to the page named by its command parameter through
 * NavigateByPageName.
 */
using System;
using System.Windows;

namespace LockdownSetting
{
    public class CommonPageViewModel : BaseViewModelClass
    {
        public vmControlData vmBtnCommonApply { get; set; }
        public vmControlData vmBtnCommonCancel { get; set; }
        /// <summary>
        /// Menu buttons 1 to 7 are created in the constructor with targets DiskProtection,
        /// StartupSettings, KeybordLimitation, OtherSettings, SettingsList, Option and Verifi, in
        /// that order.
        /// </summary>
        public vmControlData vmBtnCommonMenu1 { get; set; }
        public vmControlData vmBtnCommonMenu2 { get; set; }
        public vmControlData vmBtnCommonMenu3 { get; set; }
        public vmControlData vmBtnCommonMenu4 { get; set; }
        public vmControlData vmBtnCommonMenu5 { get; set; }
        public vmControlData vmBtnCommonMenu6 { get; set; }
        public vmControlData vmBtnCommonMenu7 { get; set; }


        /// <summary>
        /// 各ボタンが押されたときの処理
        /// </summary>
        private DelegateCommand _btnCommonApply;
        private DelegateCommand _btnCommonCancel;
        private DelegateCommand _btnCommonMenu1;
        private DelegateCommand _btnCommonMenu2;
        private DelegateCommand _btnCommonMenu3;
        private DelegateCommand _btnCommonMenu4;
        private DelegateCommand _btnCommonMenu5;
        private DelegateCommand _btnCommonMenu6;
        private DelegateCommand _btnCommonMenu7;
        /// <summary>
        /// The command properties are private, so the view reaches each command only through
        /// delegateCommand on the matching vmControlData.
        /// </summary>
        private DelegateCommand btnCommonApply
        {
            get
            {
                return this._btnCommonApply;
            }
            set
            {
                this._btnCommonApply = value;
                // Raises PropertyChanged on every assignment, even with the same command, unlike
                // the guarded setters in vmControlData.
                RaisePropertyChanged("btnCommonApply");
            }
        }
        private DelegateCommand btnCommonCancel
        {
            get
            {
                return this._btnCommonCancel;
            }
            set
            {
                this._btnCommonCancel = value;
                RaisePropertyChanged("btnCommonCancel");
            }
        }
        private DelegateCommand btnCommonMenu1
        {
            get
            {
                return this._btnCommonMenu1;
            }
            set
            {
                this._btnCommonMenu1 = value;
                RaisePropertyChanged("btnCommonMenu1");
            }
        }
        private DelegateCommand btnCommonMenu2
        {
            get
            {
                return this._btnCommonMenu2;
            }
            set
            {
                this._btnCommonMenu2 = value;
                RaisePropertyChanged("btnCommonMenu2");
            }
        }
        private DelegateCommand btnCommonMenu3
        {
            get
            {
                return this._btnCommonMenu3;
            }
            set
            {
                this._btnCommonMenu3 = value;
                RaisePropertyChanged("btnCommonMenu3");
            }
        }
        private DelegateCommand btnCommonMenu4
        {
            get
            {
                return this._btnCommonMenu4;
            }
            set
            {
                this._btnCommonMenu4 = value;
                RaisePropertyChanged("btnCommonMenu4");
            }
        }
        private DelegateCommand btnCommonMenu5
        {
            get
            {
                return this._btnCommonMenu5;
            }
            set
            {
                this._btnCommonMenu5 = value;
                RaisePropertyChanged("btnCommonMenu5");
            }
        }

        private DelegateCommand btnCommonMenu6
        {
            get
            {
                return this._btnCommonMenu6;
            }
            set
            {
                this._btnCommonMenu6 = value;
                RaisePropertyChanged("btnCommonMenu6");
            }
        }
        private DelegateCommand btnCommonMenu7
        {
            get
            {
                return this._btnCommonMenu7;
            }
            set
            {
                this._btnCommonMenu7 = value;
                RaisePropertyChanged("btnCommonMenu7");
            }
        }
        #region タイトル表示文字
        public vmControlData vmToolTitle1Line { get; set; }
        public vmControlData vmToolTitle2Line1 { get; set; }
        public vmControlData vmToolTitle2Line2 { get; set; }
        #endregion

        /// <summary>
        /// ビューモデルのコンストラクタ
        /// </summary>
        public CommonPageViewModel()
        {
            // Commands are created before the vmControlData objects below, because each
            // initializer copies the current command property into delegateCommand.
            this.btnCommonApply = new DelegateCommand(OnCommonButtonApply);
            this.btnCommonCancel = new DelegateCommand(OnCommonButtonCancel);
            this.btnCommonMenu1 = new DelegateCommand(OnCommonButtonMenu1);
            this.btnCommonMenu2 = new DelegateCommand(OnCommonButtonMenu2);
            this.btnCommonMenu3 = new DelegateCommand(OnCommonButtonMenu3);
            this.btnCommonMenu4 = new DelegateCommand(OnCommonButtonMenu4);
            this.btnCommonMenu5 = new DelegateCommand(OnCommonButtonMenu5);
            this.btnCommonMenu6 = new DelegateCommand(OnCommonButtonMenu6);
            this.btnCommonMenu7 = new DelegateCommand(OnCommonButtonMenu7);

            // Apply starts disabled and hidden; a page that offers Apply must set Enabled and
            // VisibilityBool itself.
            this.vmBtnCommonApply = new vmControlData()
            {
                delegateCommand = btnCommonApply,
                CommandParam = "",
                Text = "適用",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            this.vmBtnCommonCancel = new vmControlData()
            {
                delegateCommand = btnCommonCancel,
                CommandParam = "",
                Text = "キャンセル",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Each menu button stores its target page from PageManagerClass.PageMain in
            // CommandParam and its caption from PageManagerClass.PageMain.Menu. The handler
            // navigates only when it receives a non-empty string as its parameter.
            this.vmBtnCommonMenu1 = new vmControlData()
            {
                delegateCommand = btnCommonMenu1,
                CommandParam = PageManagerClass.PageMain.DiskProtection,
                Text = PageManagerClass.PageMain.Menu.Text1,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null

            };

            // Menu 2 pairs PageMain.StartupSettings with caption Menu.Text2, and starts disabled
            // and hidden like every menu button.
            this.vmBtnCommonMenu2 = new vmControlData()
            {
                delegateCommand = btnCommonMenu2,
                CommandParam = PageManagerClass.PageMain.StartupSettings,
                Text = PageManagerClass.PageMain.Menu.Text2,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Menu 3 pairs PageMain.KeybordLimitation with caption Menu.Text3.
            this.vmBtnCommonMenu3 = new vmControlData()
            {
                delegateCommand = btnCommonMenu3,
                CommandParam = PageManagerClass.PageMain.KeybordLimitation,
                Text = PageManagerClass.PageMain.Menu.Text3,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Menu 4 pairs PageMain.OtherSettings with caption Menu.Text4.
            this.vmBtnCommonMenu4 = new vmControlData()
            {
                delegateCommand = btnCommonMenu4,
                CommandParam = PageManagerClass.PageMain.OtherSettings,
                Text = PageManagerClass.PageMain.Menu.Text4,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Menu 5 pairs PageMain.SettingsList with caption Menu.Text5.
            this.vmBtnCommonMenu5 = new vmControlData()
            {
                delegateCommand = btnCommonMenu5,
                CommandParam = PageManagerClass.PageMain.SettingsList,
                Text = PageManagerClass.PageMain.Menu.Text5,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Menu 6 pairs PageMain.Option with caption Menu.Text6.
            this.vmBtnCommonMenu6 = new vmControlData()
            {
                delegateCommand = btnCommonMenu6,
                CommandParam = PageManagerClass.PageMain.Option,
                Text = PageManagerClass.PageMain.Menu.Text6,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            // Menu 7 pairs PageMain.Verifi with caption Menu.Text7.
            this.vmBtnCommonMenu7 = new vmControlData()
            {
                delegateCommand = btnCommonMenu7,
                CommandParam = PageManagerClass.PageMain.Verifi,
                Text = PageManagerClass.PageMain.Menu.Text7,
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };
            
            // The three title lines carry no command and start with empty text and hidden until a
            // page fills them.
            this.vmToolTitle1Line = new vmControlData()
            {
                delegateCommand = null,
                CommandParam = "",
                Text = "",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            this.vmToolTitle2Line1 = new vmControlData()
            {
                delegateCommand = null,
                CommandParam = "",
                Text = "",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            this.vmToolTitle2Line2 = new vmControlData()
            {
                delegateCommand = null,
                CommandParam = "",
                Text = "",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };
        }

        
        /// <summary>
        /// 適用ボタン処理
        /// </summary>
        /// <param name="parameter">ボタン押下時パラメータ</param>
        private void OnCommonButtonApply(object parameter)
        {
            // The as cast yields null when the host is unset or is not a NavigationWindowMain; in
            // that case Apply does nothing.
            NavigationWindowMain main = CurrentNavigationWindow as NavigationWindowMain;
            if (main != null)
            {
                main.ApplySettings();
            }
        }

        /// <summary>
        /// キャンセルボタン処理
        /// </summary>
        /// <param name="parameter">ボタン押下時パラメータ</param>
        private void OnCommonButtonCancel(object parameter)
        {
            // CancelSettings runs only when the host is a NavigationWindowMain, but the
            // application is shut down in either case, so Cancel always ends the program.
            NavigationWindowMain main = CurrentNavigationWindow as NavigationWindowMain;
            if (main != null)
            {
                main.CancelSettings();
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// メニューボタン１の押下時処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommonButtonMenu1(object parameter)
        {
            // A non-string parameter becomes null through the as cast and is treated like an empty
            // one: the click is ignored.
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    // NavigateByPageName does nothing while NavigationServiceData is null, so a
                    // menu click before the page has set it has no effect.
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// メニューボタン２の押下時処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommonButtonMenu2(object parameter)
        {
            // Same path as menu 1: a non-empty string parameter goes to NavigateByPageName, and
            // anything else is ignored.
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Menu 3 handler; it follows the same path as menu 1, navigating only on a non-empty
        /// string parameter.
        /// </summary>
        private void OnCommonButtonMenu3(object parameter)
        {
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Menu 4 handler, identical in flow to menu 1: an empty or non-string parameter leaves the
        /// page where it is.
        /// </summary>
        private void OnCommonButtonMenu4(object parameter)
        {
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Menu 5 handler; a non-empty string parameter is the only case that navigates.
        /// </summary>
        private void OnCommonButtonMenu5(object parameter)
        {
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Menu 6 handler, following the same parameter check and navigation as menu 1.
        /// </summary>
        private void OnCommonButtonMenu6(object parameter)
        {
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }

        /// <summary>
        /// Menu 7 handler; like the others, it ignores an empty or non-string parameter and
        /// otherwise calls NavigateByPageName.
        /// </summary>
        private void OnCommonButtonMenu7(object parameter)
        {
            try
            {
                string path;
                path = parameter as String;
                if (string.IsNullOrEmpty(path))
                {
                }
                else
                {
                    NavigateByPageName(path);
                }
            }
            catch (Exception err)
            {
            }
        }
    }
}
