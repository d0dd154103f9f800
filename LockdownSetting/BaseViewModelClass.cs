/*
 * Base for page view models that combines property-change notification, per-property validation
 * messages and page navigation. Derived classes report changes through RaisePropertyChanged. They
 * register and clear validation messages with SetError and ClearError, which WPF reads back
 * through IDataErrorInfo. They move between pages with the navigation helpers. Navigation works
 * only after NavigationServiceData has been assigned; until then every helper returns without
 * doing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Navigation;

namespace LockdownSetting
{
    /// <summary>
    /// ViewModel用基底クラス
    /// </summary>
    public abstract class BaseViewModelClass : INotifyPropertyChanged, IDataErrorInfo
    {
        #region ナビゲート用
        /// <summary>
        /// Window hosting the page. CommonPageViewModel casts it to NavigationWindowMain to apply
        /// or cancel settings.
        /// </summary>
        public NavigationWindow CurrentNavigationWindow
        {
            get;
            set;
        }
        /// <summary>
        /// Navigation service that all helpers below use; while it is null, every navigation call
        /// does nothing.
        /// </summary>
        public NavigationService NavigationServiceData
        {
            get;
            set;
        }

        #endregion
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising the event when no view has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion


        /// <summary>
        /// コマンドを生成して取得
        /// </summary>
        /// <param name="executeAction">デリゲートのAction</param>
        /// <param name="canExecuteAction">実行する条件を判定する関数の参照</param>
        /// <returns>生成したコマンド</returns>
        protected ICommand CreateDelegateCommand(Action<object> executeAction, Func<object, bool> canExecuteAction = null)
        {
            return new DelegateCommand(executeAction, canExecuteAction);
        }

        #region IDataErrorInfo
        /// <summary>
        /// エラー管理用リスト。プロパティ名、エラーメッセージ
        /// </summary>
        private Dictionary<string, string> errorMsgs = new Dictionary<string, string>();
        /// <summary>
        /// 全体的なエラー
        /// Viewで未参照
        /// </summary>
        string IDataErrorInfo.Error
        {
            get 
            {
                string ret = null;
                // Any registered message makes the object-level error non-null; the text is the
                // same whichever property failed.
                if(errorMsgs.Count > 0)
                {
                    ret = "error exists.";
                }
                return ret; 
            }
        }
        /// <summary>
        /// プロパティ値が変更されたときに取得
        /// プロパティ値が正常かどうかをチェック。結果をVew返す値に反映
        /// </summary>
        /// <param name="propertyName">チェックしたいプロパティ</param>
        /// <returns>エラー時の戻り値。NULL=エラー無し</returns>
        string IDataErrorInfo.this[string columnName]
        {
            get 
            {
                // Returns the message stored for the bound property, or null, which WPF treats as
                // valid.
                return errorMsgs.ContainsKey(columnName) ? errorMsgs[columnName] : null;
            }
        }
        /// <summary>
        /// エラー登録
        /// </summary>
        /// <param name="propertyName">エラーを反映するプロパティ名</param>
        /// <param name="errorMsg">表示するエラーメッセージ</param>
        protected void SetError(string propertyName, string errorMsg)
        {
            try
            {
                // The indexer overwrites an existing entry, so each property keeps only its latest
                // message.
                errorMsgs[propertyName] = errorMsg;
            }
            catch(Exception err)
            {

            }
        }
        /// <summary>
        /// エラー解除
        /// </summary>
        /// <param name="propertyName">解除するエラーメッセージが反映されているプロパティ名</param>
        protected void ClearError(string propertyName)
        {
            try
            {
                if (errorMsgs.ContainsKey(propertyName))
                {
                    // After removal, the indexer returns null for this property again.
                    errorMsgs.Remove(propertyName);
                }
            }
            catch (Exception err)
            {

            }
        }
        #endregion
        
        #region 画面遷移関数
        public void NavigateByPageName(string XAMLName)
        {
            try
            {
                if (string.IsNullOrEmpty(XAMLName))
                {
                    return;
                }
                if (this.NavigationServiceData == null)
                {
                    return;
                }
                // XAMLName is wrapped as a relative URI, so it is resolved by the navigation
                // service rather than treated as an absolute address.
                this.NavigationServiceData.Navigate(new Uri(XAMLName, UriKind.Relative));
            }
            catch (Exception err)
            {
            }
        }
        //1つ前のページへ戻る
        protected void NavigateWindowGoBack()
        {
            try
            {
                if (this.NavigationServiceData == null)
                {
                    return;
                }
                // Checking CanGoBack first means a call with an empty back stack, as on the first
                // page, does nothing instead of throwing.
                if (NavigationServiceData.CanGoBack)
                {
                    NavigationServiceData.GoBack();
                }
            }
            catch (Exception err)
            {
            }
        }

        //「戻る」履歴を削除する
        protected void NavigateWindowRemoveBackEntry()
        {
            try
            {
                if (this.NavigationServiceData == null)
                {
                    return;
                }
                // Drops the most recent back-stack entry; with an empty stack the call returns
                // null and nothing changes.
                NavigationServiceData.RemoveBackEntry();
            }
            catch (Exception err)
            {
            }
        }
        #endregion
    }
}
