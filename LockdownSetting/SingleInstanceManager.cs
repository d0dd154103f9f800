/*
 * Makes the WPF application single-instance by hosting it in the Visual Basic application
 * framework. Main creates the manager and calls Run. In the first process, OnStartup constructs
 * App and blocks in its message loop. A later launch is routed to the running process instead,
 * where OnStartupNextInstance restores and activates the existing main window.
 */
using System;

namespace LockdownSetting
{
    /// <summary>
    /// シングルトンアプリケーションのインスタンスを生成・起動するクラス
    /// </summary>
    public class SingleInstanceManager : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        /// <summary>
        /// Kept so that OnStartupNextInstance can reach the running App; it is set only in
        /// OnStartup.
        /// </summary>
        private App application;

        public SingleInstanceManager()
        {
            this.IsSingleInstance = true;
        }
        /// <summary>
        /// 起動時に行う処理
        /// </summary>
        /// <param name="eventArgs">
        /// 起動直前までのステータスが格納された
        /// Microsoft.VisualBasic.ApplicationServices.StartupEventArgs型の値
        /// </param>
        /// <returns>
        /// Falseを返す：起動処理
        /// Trueを返す：起動処理キャンセル処理
        /// </returns>
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
        {
            application = new App();
            application.Run();
            // Run returns only after App has shut down. Returning false then keeps the framework
            // from going on to its own OnRun loop.
            return false;
        }
        /// <summary>
        /// 多重起動時に行う処理
        /// (今回は最小化状態の場合は元に戻して最前面に表示する)
        /// </summary>
        /// <param name="eventArgs">
        /// コマンドライン引数や多重起動を試みた起動時のステータスが格納された
        /// Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs型の値
        /// </param>
        protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            application.Activate();
        }
    }
    /// <summary>
    /// MainEntryPoint
    /// </summary>
    public class EntryPoint
    {
        /// <summary>
        /// MainEntryPointのMain関数
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceManager manager = new SingleInstanceManager();
            manager.Run(args);
        }
    }
}
