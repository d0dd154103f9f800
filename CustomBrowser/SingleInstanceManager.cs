/*
 * Makes CustomBrowser single-instance through the Visual Basic application framework, as
 * LockdownSetting does: the first launch runs App; a later launch brings its window to the front.
 */
namespace CustomBrowser
{
    /// <summary>
    /// シングルトンアプリケーションのインスタンスを生成・起動するクラス
    /// </summary>
    public class SingleInstanceManager : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
    {
        private App application;

        public SingleInstanceManager()
        {
            this.IsSingleInstance = true;
        }

        /// <summary>
        /// 起動時に行う処理
        /// </summary>
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs eventArgs)
        {
            application = new App();
            application.Run();
            return false;
        }

        /// <summary>
        /// 多重起動時に行う処理（最小化状態の場合は元に戻して最前面に表示する）
        /// </summary>
        protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            application.Activate();
        }
    }
}
