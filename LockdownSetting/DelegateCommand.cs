/*
 * ICommand implementation that forwards WPF command calls to delegates supplied at construction.
 * Execute runs the action. CanExecute asks the optional predicate and treats a missing one as
 * always allowed. Re-query notification is tied to CommandManager.RequerySuggested, so WPF
 * rechecks CanExecute on its own input events rather than on explicit signals.
 */
using System;
using System.Windows.Input;

namespace LockdownSetting
{
    public class DelegateCommand : ICommand
    {
        #region ICommand Member

        private readonly Action<object> _executeAction;
        private readonly Func<object, Boolean> _canExecuteAction;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="executeAction">デリゲートのAction</param>
        /// <param name="canExecuteAction">実行する条件を判定する関数の参照</param>
        public DelegateCommand(Action<object> executeAction, Func<object, bool> canExecuteAction = null)
        {
            // The action is required, because Execute has nothing else to call.
            if (executeAction == null)
                throw new ArgumentNullException();

            this._executeAction = executeAction;
            this._canExecuteAction = canExecuteAction;
        }

        /// <summary>
        /// 実行関数
        /// </summary>
        /// <param name="parameter">パラメータ、固定値でnull</param>
        void ICommand.Execute(object parameter)
        {
            try
            {
                _executeAction(parameter);
            }
            catch(Exception err)
            {
            }
        }

        /// <summary>
        /// 実行条件判定
        /// </summary>
        /// <param name="parameter">パラメータ、固定値でnull</param>
        /// <returns>true=実行可能、false=NG</returns>
        bool ICommand.CanExecute(object parameter)
        {
            // Starts false so that a predicate which throws leaves the command disabled.
            Boolean ret = false;
            try
            {
                if (this._canExecuteAction != null)
                {
                    ret = _canExecuteAction(parameter);
                }
                else
                {
                    //判定関数が無い場合はtrue
                    ret = true;
                }
            }
            catch(Exception err)
            {
            }
            return ret;
        }
        /// <summary>
        /// コマンドの再判定をする条件設定
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged
        {
            // Handlers are passed straight to CommandManager.RequerySuggested, so this command
            // never raises the event itself.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
        #endregion
    }
}
