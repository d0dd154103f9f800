/*
 * Application class that opens MainWindow at startup and brings it back to the front when
 * SingleInstanceManager reports a second launch.
 */
namespace CustomBrowser
{
    /// <summary>
    /// App
    /// </summary>
    public class App : System.Windows.Application
    {
        /// <summary>
        /// Activate関数
        /// </summary>
        public void Activate()
        {
            if (this.MainWindow.WindowState == System.Windows.WindowState.Minimized)
            {
                this.MainWindow.WindowState = System.Windows.WindowState.Normal;
            }
            this.MainWindow.Activate();
        }

        /// <summary>
        /// OnStartup関数
        /// </summary>
        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            base.OnStartup(e);

            MainWindow main = new MainWindow();
            main.Show();
        }
    }
}
