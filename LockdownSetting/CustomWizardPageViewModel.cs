/*
 * View model for wizard pages with Next, Back and Cancel buttons, built like CommonPageViewModel
 * but with a hook. Each handler first checks the button's vmControlData.extraCommand. When one is
 * set, the handler calls it with extraCommandArgs, stores its out value in extraCommandRet and
 * stops there. Without a hook, Next and Back navigate to the page named by the command parameter.
 * Cancel does the same, or closes the hosting window when it is given no page name. Buttons start
 * disabled and hidden, so each wizard page enables what it needs.
 */
using System;
using System.Windows;

namespace LockdownSetting
{
    public class CustomWizardPageViewModel : BaseViewModelClass
    {
        /// <summary>
        /// Typed reference to the wizard window. Cancel closes the base CurrentNavigationWindow,
        /// not this one.
        /// </summary>
        public NavigationWindowCustomWizard CurrentNavigationWindowCustomWizard
        {
            get;
            set;
        }
        #region ボタン定義
        public vmControlData vmBtnCommonMenu1 { get; set; }
        public vmControlData vmBtnCommonMenu2 { get; set; }
        public vmControlData vmBtnCommonCancel { get; set; }
        /// <summary>
        /// 各ボタンが押されたときの処理
        /// </summary>
        private DelegateCommand _btnCommonMenu1;
        private DelegateCommand _btnCommonMenu2;
        private DelegateCommand _btnCommonCancel;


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
        #endregion


        private string _TitleString = "";
        public string TitleString
        {
            get
            {
                return _TitleString;
            }
            set
            {
                // Raises PropertyChanged on every assignment, even when the title is unchanged.
                _TitleString = value;
                RaisePropertyChanged("TitleString");
            }
        }

        /// <summary>
        /// ビューモデルのコンストラクタ
        /// </summary>
        public CustomWizardPageViewModel()
        {
            //コマンド紐づけ
            this.btnCommonMenu1 = new DelegateCommand(OnCommonButtonMenu1);
            // Commands are created first so that the initializers below can copy them into
            // delegateCommand.
            this.btnCommonMenu2 = new DelegateCommand(OnCommonButtonMenu2);
            this.btnCommonCancel = new DelegateCommand(OnCommonButtonCancel);
            // Menu1 is the Next button and Menu2 the Back button. Both start with an empty
            // CommandParam, and the handlers navigate only on a non-empty string parameter, so a
            // page must supply a target or an extraCommand before they do anything.
            this.vmBtnCommonMenu1 = new vmControlData()
            {
                delegateCommand = btnCommonMenu1,
                CommandParam = "",
                Text = "次へ",
                Enabled = false,
                VisibilityBool = false,
                extraCommand = null,
                extraCommandArgs = null,
                extraCommandRet = null
            };

            this.vmBtnCommonMenu2 = new vmControlData()
            {
                delegateCommand = btnCommonMenu2,
                CommandParam = "",
                Text = "戻る",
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
        }




        /// <summary>
        /// メニューボタン１の押下時処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommonButtonMenu1(object parameter)
        {
            try
            {
                if(vmBtnCommonMenu1.extraCommand != null)
                {
                    // The out argument writes the hook's result straight into the public field
                    // extraCommandRet. Returning here skips navigation even when a parameter is
                    // set.
                    vmBtnCommonMenu1.extraCommand(out vmBtnCommonMenu1.extraCommandRet, vmBtnCommonMenu1.extraCommandArgs);
                    return;
                }

                string path;
                path = parameter as String;
                // An empty or non-string parameter leaves Next doing nothing.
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
        /// メニューボタン２の押下時処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommonButtonMenu2(object parameter)
        {
            try
            {
                if (vmBtnCommonMenu2.extraCommand != null)
                {
                    // Back takes the same route as Next: a hook wins over navigation, and without
                    // one it goes to a named page rather than calling NavigateWindowGoBack.
                    vmBtnCommonMenu2.extraCommand(out vmBtnCommonMenu2.extraCommandRet, vmBtnCommonMenu2.extraCommandArgs);
                    return;
                }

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
        /// キャンセルボタン押下時処理
        /// </summary>
        /// <param name="parameter"></param>
        private void OnCommonButtonCancel(object parameter)
        {
            try
            {
                if (vmBtnCommonCancel.extraCommand != null)
                {
                    // A hook replaces the default close-or-navigate behaviour entirely.
                    vmBtnCommonCancel.extraCommand(out vmBtnCommonCancel.extraCommandRet, vmBtnCommonCancel.extraCommandArgs);
                    return;
                }

                string path;
                path = parameter as String;
                // With no target page, Cancel closes the window held in CurrentNavigationWindow;
                // if that is null, the exception is caught and nothing happens.
                if (string.IsNullOrEmpty(path))
                {
                    this.CurrentNavigationWindow.Close();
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
