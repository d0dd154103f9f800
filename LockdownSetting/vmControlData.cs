/*
 * Bindable state for one on-screen control: its caption, enabled and visible flags, font, a
 * command and command parameter, and an optional extra command with arguments and a result slot.
 * Each setter compares with the stored value and raises PropertyChanged only on a real change, so
 * reassigning the same value causes no view refresh. Page view models create one instance per
 * button or title line. The wizard handlers call extraCommand in place of navigation when it is
 * set.
 */
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Media;

namespace LockdownSetting
{
    /// <summary>
    /// 共通ビューモデルクラス
    /// </summary>
    public class vmControlData : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged
        /// <summary>
        /// The command for the control. View models set it at creation, and it raises no change
        /// notification, so replacing it later is not seen by the view.
        /// </summary>
        public DelegateCommand delegateCommand { get; set; } = null;
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region コマンドボタン対応
        //拡張コマンド呼び出し用デリゲード
        public delegate void ExtraCommandFunc(out object ret, params string[] param);
        //拡張コマンド関数。
        public ExtraCommandFunc extraCommand { get; set; } = null;
        //拡張コマンド用引数
        public string[] extraCommandArgs { get; set; } = null;
        //拡張コマンド戻り値
        public object extraCommandRet = null;

        private string _CommandParam = "";
        public string CommandParam
        {
            get
            {
                return _CommandParam;
            }
            set
            {
                if (_CommandParam == value)
                {
                    return;
                }
                _CommandParam = value;
                RaisePropertyChanged("CommandParam");
            }
        }
        #endregion

        #region 文字列
        /// <summary>
        /// 表示する文字列のバインド先
        /// </summary>
        private string _Text = "";
        public string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                if (_Text == value)
                {
                    return;
                }
                _Text = value;
                RaisePropertyChanged("Text");
            }
        }
        #endregion


        #region 活性/非活性
        /// <summary>
        /// ボタンの活性/非活性用
        /// </summary>
        private bool _Enabled = false;
        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                if (_Enabled == value)
                {
                    return;
                }
                _Enabled = value;
                RaisePropertyChanged("Enabled");
            }
        }
        #endregion
        #region 表示
        private bool _VisibilityBool = false;
        public bool VisibilityBool
        {
            get
            {
                return _VisibilityBool;
            }
            set
            {
                if (_VisibilityBool == value)
                {
                    return;
                }
                _VisibilityBool = value;
                RaisePropertyChanged("VisibilityBool");
            }
        }
        #endregion


        #region フォント
        private string _FontFamily = "";
        public FontFamily FontFamilyData
        {
            get
            {
                // A new FontFamily is built from the stored name on every read.
                return new FontFamily(_FontFamily);
            }
            set
            {
                // Only the family name is stored, so two FontFamily objects with the same Source
                // count as equal. A null value throws here, because Source is read from it.
                if (_FontFamily == value.Source)
                {
                    return;
                }
                _FontFamily = value.Source;
                RaisePropertyChanged("FontFamilyData");
            }
        }


        private int _FontSize = 12;
        public int FontSize
        {
            get
            {
                return _FontSize;
            }
            set
            {
                if (_FontSize == value)
                {
                    return;
                }
                _FontSize = value;
                RaisePropertyChanged("FontSize");
            }
        }
        #endregion
    }
}
