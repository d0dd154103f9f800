/*
 * Application class that loads the shared resource dictionary and opens the main navigation window
 * at startup, and brings that window back to the front on request. SingleInstanceManager calls
 * Activate when a second launch is attempted. OnStartup runs once, when Run starts the
 * application.
 */
namespace LockdownSetting {
    
    /// <summary>
    /// App
    /// </summary>
    public partial class App : System.Windows.Application {
        
        /// <summary>
        /// Activate関数
        /// </summary>
        public void Activate() {
            // Restoring a minimized window first makes it visible before Activate brings it to the
            // front.
            if (this.MainWindow.WindowState == System.Windows.WindowState.Minimized) {
                this.MainWindow.WindowState = System.Windows.WindowState.Normal;
            }
            this.MainWindow.Activate();
        }
        
        /// <summary>
        /// Application_Startupイベントハンドラ
        /// </summary>
        /// <param name="sender">イベントを呼び出す</param>
        /// <param name="e">イベント引数</param>
        private void Application_Startup(object sender, System.Windows.StartupEventArgs e) {
        }
        
        /// <summary>
        /// OnStartup関数
        /// </summary>
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            base.OnStartup(e);

            //リソース ディクショナリを作成
            System.Windows.ResourceDictionary resourceDictionary = new System.Windows.ResourceDictionary()
            {
                Source = new System.Uri("ResourceDictionary.xaml", System.UriKind.RelativeOrAbsolute)
            };
            // Assigning Resources replaces the whole application dictionary with the one loaded
            // from ResourceDictionary.xaml.
            this.Resources = resourceDictionary;

            NavigationWindowMain main = new NavigationWindowMain();
            main.Show();
        }
    }
}
