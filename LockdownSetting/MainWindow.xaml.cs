/*
 * Settings window that reads the current lockdown configuration through one Lockdown object and
 * lets the user change drive protection, the key filter, and the program Shell Launcher starts; it
 * then writes the changes and reboots. Loading runs LoadScripts, SetupExecPolicy and GetSettings
 * on a worker thread, copies the key and disk dictionaries, and lets the Setup methods fill the
 * controls. Most controls are gated by fDriveCProtected and by whether a feature's status is null.
 * Apply blocks closing through fCloseDisable while it writes, and closing restores the execution
 * policy.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Management.Automation;
using System.Windows.Input;
using System.Collections.Generic;
using System.ComponentModel;
using LockdownSetting.Properties;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace LockdownSetting
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Reads every setting at load and performs every write made from this window, including
		/// the user-name save and the execution-policy restore on close.
		/// </summary>
		Lockdown _lockdown = new Lockdown();
		//キーボードフィルター設定リスト
		Dictionary<string, bool> _keySettingList = new Dictionary<string, bool>();
		//書き込みフィルター設定リスト
		Dictionary<string, bool?> _uwfSettingList = new Dictionary<string, bool?>();
		/// <summary>
		/// Filled once in SetupAppSettingButton from ShellLauncherUserName. Saving a new name in
		/// selectedUserEditBtn_Click updates the label text and _lockdown, but not this property.
		/// </summary>
		public string TextSelectedUser { get; set; }
		/// <summary>
		/// ドラッグドロップされたファイルパス
		/// </summary>
		public string strShellLauncherFilePath = String.Empty;
		/// <summary>
		/// 終了禁止
		/// </summary>
		public bool fCloseDisable = false;

		/// <summary>
		/// 'C:'の該当するかどうか
		/// </summary>
		bool fDriveCProtected;

		/// <summary>
		/// Subtracted from an option button's width and height to size its caption area. A 100 by
		/// 60 button, for example, gets a 90 by 50 text area.
		/// </summary>
		const int TEXTBOX_MARGIN = 10;
		/// <summary>
		/// アプリケーションタイプ
		/// </summary>
		enum AppType
		{
			/// <summary>
			/// The numeric values are used only by SelectCustomApp, which stores the previous
			/// choice as an int and uses -1 for none; GetShellLauncherSetting takes the enum
			/// itself.
			/// </summary>
			NoAuto = 0, //NoAuto
			CustomWebBrowser = 1,   //Custom Web Browser
			Custom = 2, //Custom Application
		}
		public const char STR_USER_NAME_LEFT = '[';
		public const char STR_USER_NAME_RIGHT = ']';

		/// <summary>
		/// Only wires events here; the controls keep their XAML state until MainWindow_Loaded has
		/// read the settings.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();
			this.Loaded += MainWindow_Loaded;
			this.Closing += MainWindow_Closing;			
		}

		/// <summary>
		/// MainWindow_Loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			this.Cursor = Cursors.Wait;
			// GetLockdownSetting runs on a thread-pool thread so the window keeps painting while
			// the settings are read; the wait cursor covers that time.
			bool ret = await Task.Run(() =>
			{
				if (!GetLockdownSetting())
				{
					return false;
				}				
				return true;
			});

			this.Cursor = Cursors.Arrow;
			// A failed load closes the window before any control is filled. The matching error
			// message has already been shown inside GetLockdownSetting.
			if (!ret)
			{
				Close();
				return;
			}

            // Entries are copied into local dictionaries. The key dialog and the drive buttons
            // then change these copies, and _lockdown keeps the values read at load until Apply
            // writes them.
            foreach (var kv in _lockdown.PredefinedKeyProtected)
            {
                _keySettingList.Add(kv.Key, kv.Value);
            }

            foreach (var kv in _lockdown.DiskProtected)
            {
                _uwfSettingList.Add(kv.Key, kv.Value);
            }

            // The background image is loaded only when the key-filter status is known; otherwise
            // the XAML default stays.
            if (_lockdown.KeyboardFilterStatus != null)
            {
				backgroundImage.Source = new BitmapImage(new Uri("Images/background.png", UriKind.Relative));
			}
			
			// Each Setup method reads state set during the load, including fDriveCProtected. Each
			// one catches its own exceptions, so a failure leaves that group half set up while the
			// later calls still run.
			SetupDiskButton();
            SetupRestrictSettingButton();
            SetupOptionButton();
			SetupAppSettingButton();
			SetupApplyButton();
			SetupCancelButton();

			// Raises at most one warning, which lists every missing part together.
			ShowLockDownStatusMessage();
		}
		/// <summary>
		/// MainWindow_Closing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainWindow_Closing(object sender, CancelEventArgs e)
		{
			// fCloseDisable is true only while ButtonApply_Click is writing, so the window cannot
			// be closed mid-apply. Every close that is not cancelled, including one after a failed
			// load, restores the execution policy.
			if (fCloseDisable)
			{
				e.Cancel = true; 
				return;
			}
			//実行ポリシーを戻す
			_lockdown.RestoreExecPolicy();
		}

		/// <summary>
		/// OnSourceInitialized
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The window handle exists only from this point on, so the system menu is removed here
			// rather than in the constructor.
			base.OnSourceInitialized(e);
			// ハンドル取得
			IntPtr hWnd = new WindowInteropHelper(this).Handle;

			// システムコマンド非表示
			Utils.HideSystemMenu(hWnd);	
			
		}

		/// <summary>
		/// Window_MouseLeftButtonDown
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// Lets the window be moved by dragging any part of it; DragMove needs the left button
			// held, which this event guarantees.
			this.DragMove();
		}

		/// <summary>
		/// ButtonApply_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonApply_Click(object sender, RoutedEventArgs e)
		{
			// Set by any failed write, any exception, or a failed reboot, and read once at the end
			// to decide whether to warn.
			bool fError = false;

			// Every control is disabled before the question so nothing can change between the
			// answer and the writes. Both exits, the declined question and the end of the writes,
			// re-enable them through SetCursorAndButtons(false).
			SetCursorAndButtons(true);

			//PC keyBoardFilter
			//Set Key Filter
			//Set Write Filter
			//Set Shell Launcher
			//変更しますか
			MessageBoxResult result = MessageBox.Show(
			Properties.Resources.MSG_REBOOT_CONFIRM,
			Properties.Resources.MSG_TITLE,
			MessageBoxButton.YesNo,
			MessageBoxImage.Question);

			//"いいえ"が選択された時
			if (result != MessageBoxResult.Yes)
			{
				// Declining undoes only the UI lock; nothing has been written at this point.
				SetCursorAndButtons(false);
				return;
			}

			//終了を禁止する
			fCloseDisable = true;
			
			try
			{
				//-Set Key Filter
				bool retKey = true;
				// The key filter is written only when its status is known and C: is unprotected;
				// otherwise retKey stays true with no write. A checked box sends the edited key
				// list, and an unchecked box allows every predefined key.
				if ((_lockdown.KeyboardFilterStatus != null) && !fDriveCProtected)
				{
					if (keyFilter.IsChecked == true)
					{
						retKey = _lockdown.SetPredefinedKeyProtected(_keySettingList);
					}
					else if (keyFilter.IsChecked == false)
					{
						retKey = _lockdown.AllowPredefinedKeyAll();
					}
				}

				//-Set Write Filter
								
				bool retUWF = true;
				// UnifiedWriteFilterStatus is always true here, because loading stops otherwise.
				// SetUWFSetting first copies the drive buttons into _uwfSettingList. The overlay
				// size is multiplied by 1024, so an OverlaySizeGB of 4 is sent as 4096 and a null
				// size as 0.
				if (_lockdown.UnifiedWriteFilterStatus == true)
				{
					SetUWFSetting();
					if (_uwfSettingList.Count > 0)
					{
						retUWF = _lockdown.SetDiskProtected(_uwfSettingList, _lockdown.OverlayKind, (_lockdown.OverlaySizeGB ?? 0) * 1024, _lockdown.OverlayPassthrough == true);
					}
				}

				//Set Shell Launcher
				bool retSetSL = true;
				// The checked app button chooses the write. NoAuto clears Shell Launcher, while
				// the custom browser or the chosen executable is set with the shutdown flag from
				// GetRadioButtonStatus. Custom with no chosen path writes nothing and keeps
				// retSetSL true.
				if ((_lockdown.ShellLauncherStatus != null) && !fDriveCProtected)
				{
					if (appNoAuto.IsChecked == true)
					{
						retSetSL = _lockdown.ClearShellLauncher();
					}
					else if (appCustomBrowser.IsChecked == true)
					{
						retSetSL = _lockdown.SetShellLauncher(_lockdown.CustomBrowserPath, this.GetRadioButtonStatus());
					}
					else if (appCustom.IsChecked == true)
					{
						if (!String.IsNullOrEmpty(strShellLauncherFilePath))
						{
							retSetSL = _lockdown.SetShellLauncher(strShellLauncherFilePath, this.GetRadioButtonStatus());
						}
					}
				}                
                // One false result is enough to skip the reboot and show the error. Writes that
                // already succeeded stay in place.
                if (!retKey || !retUWF || !retSetSL)
				{
					fError = true;
				}
			}
			catch
			{
				// An exception from any write is handled like a false return; the remaining writes
				// in the block are skipped.
				fError = true;
			}

			SetCursorAndButtons(false);

			//終了を許可する
			fCloseDisable = false;

			// The reboot is tried only when every write succeeded. If it throws, the same error
			// warning is shown.
			if (!fError)
			{
				try
				{
					Utils.RebootSystem();
				}
				catch (Exception)
				{
					fError = true;
				}
			}

			if (fError)
			{
				MessageBox.Show(
				Properties.Resources.MSG_LOCKDOWN_SETTING_ERROR,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Warning);
			}
			
			// The window closes whether or not the apply succeeded, so retrying after an error
			// needs a new launch.
			Close();
		}
		/// <summary>
		/// ButtonCancel_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// KeyFilterButton_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KeyFilterButton_Click(object sender, RoutedEventArgs e)
		{
			// The key-list button follows the filter checkbox, so the list can be edited only
			// while filtering is checked.
			if (keyFilter.IsChecked == true)
			{
				keyFilterSetting.IsEnabled = true;  //Enable
			}
			else
			{
				keyFilterSetting.IsEnabled = false; //Disable
			}
		}

		/// <summary>
		/// KeyFilterSetting_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void KeyFilterSetting_Click(object sender, RoutedEventArgs e)
		{
			// The dialog gets the current list. Its KeyList replaces the list only when it returns
			// true, so cancelling keeps the earlier edits.
			FilterKeySettingDlg dlg = new FilterKeySettingDlg(_keySettingList);
			bool? ret = dlg.ShowDialog();
			if (ret == true)
			{
				_keySettingList = dlg.KeyList;
			}
		}

		/// <summary>
		/// CheckBoxBtn_Auto_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBoxBtn_Auto_Click(object sender, RoutedEventArgs e)
		{
			// The three app buttons act as a single choice. Clicking an already checked NoAuto
			// leaves none checked, so it is checked again. Checking it clears the other two and
			// disables the contents button.
			if (appNoAuto.IsChecked == false && appCustom.IsChecked == false
							 && appCustomBrowser.IsChecked == false)
			{
				appNoAuto.IsChecked = true;
			}
			else
			{
				appCustomBrowser.IsChecked = false;
				appCustom.IsChecked = false;
				appSelectContents.IsEnabled = false;
			}

			//WinShutDownの切り替え
			EnableWinSettingRadioButton(true);
			
		}

		/// <summary>
		/// CheckBoxBtn_CB_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBoxBtn_CB_Click(object sender, RoutedEventArgs e)
		{
			// Re-clicking a checked custom browser checks it again, and checking it clears the
			// other two. Either way, the contents button ends up enabled.
			if (appCustomBrowser.IsChecked == false && appNoAuto.IsChecked == false
							 && appCustom.IsChecked == false)
			{
				appCustomBrowser.IsChecked = true;
				appSelectContents.IsEnabled = true;
			}
			else
			{
				appSelectContents.IsEnabled = true;
				appNoAuto.IsChecked = false;
				appCustom.IsChecked = false;
			}

			//WinShutDownの切り替え
			EnableWinSettingRadioButton(true);			
		}

		/// <summary>
		/// CheckBoxBtn_Custom_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBoxBtn_Custom_Click(object sender, RoutedEventArgs e)
		{
			// All three unchecked means Custom was just unchecked by re-clicking. The picker opens
			// without resetting on cancel, and Custom is re-checked either way. Otherwise Custom
			// was just checked, and a cancel restores the previous choice.
			if (appCustom.IsChecked == false && appNoAuto.IsChecked == false
							 && appCustomBrowser.IsChecked == false)
			{
				SelectCustomApp(false);
				appCustom.IsChecked = true;
			}
			else
			{
				//Select Application
				this.SelectCustomApp(true);
			}

			//WinShutDownの切り替え
			EnableWinSettingRadioButton(true);
		}

		/// <summary>
		/// SelectCustomApp
		/// </summary>
		/// <param name="resetWithCancel"></param>
		private void SelectCustomApp(bool resetWithCancel)
		{
			// previousSelected records which other app button was on before both are cleared, so a
			// cancelled dialog can restore it; -1 means neither was on.
			var ofDialog = new Microsoft.Win32.OpenFileDialog();
			int previousSelected = -1;
			if (appNoAuto.IsChecked == true) previousSelected = (int)AppType.NoAuto;
			else if (appCustomBrowser.IsChecked == true) previousSelected = (int)AppType.CustomWebBrowser;

			appNoAuto.IsChecked = false;
			appCustomBrowser.IsChecked = false;

			// The picker opens in the folder of the last chosen executable. It falls back to the
			// C: root when there is no path or that folder no longer exists.
			string initialDirectory = @"C:\";
			if (!String.IsNullOrEmpty(strShellLauncherFilePath))
			{
				initialDirectory = Path.GetDirectoryName(strShellLauncherFilePath);
				if (!Directory.Exists(initialDirectory))
				{
					initialDirectory = @"C:\";
				}				
			}
		
			ofDialog.InitialDirectory = initialDirectory;
			ofDialog.Filter = "アプリケーション(*.exe)|*.exe|すべてのファイル(*.*)|*.*";
			ofDialog.FilterIndex = 1;
			ofDialog.Title = "開く";

			// Only a confirmed choice replaces strShellLauncherFilePath; cancelling keeps any
			// earlier path for Apply.
			if (ofDialog.ShowDialog() == true)
			{
				strShellLauncherFilePath = ofDialog.FileName;				
				appCustom.IsChecked = true;
				appNoAuto.IsChecked = false;
				appCustomBrowser.IsChecked = false;
            }
			else
			{
				// With resetWithCancel, a cancel unchecks Custom and re-checks the button that was
				// on before. For example, if the custom browser was checked, it is checked again
				// and keeps the contents button usable.
				if (resetWithCancel)
				{
					appCustom.IsChecked = false;
				}
				if (previousSelected == (int)AppType.NoAuto)
				{					
					appNoAuto.IsChecked = true;
					appCustomBrowser.IsChecked = false;
				}
				else if (previousSelected == (int)AppType.CustomWebBrowser)
				{					
					appNoAuto.IsChecked = false;
					appCustomBrowser.IsChecked = true;
				}
			}

			// The contents button stays usable only while the custom browser is the current
			// choice.
			if (appCustomBrowser.IsChecked == false)
			{
				appSelectContents.IsEnabled = false;
			}
		}

		/// <summary>
		/// OptionButton_Click
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OptionButton_Click(object sender, RoutedEventArgs e)
		{
			// AppPath comes from SetupOptionButton. The program is started only when that path is
			// set and the file exists, and AppParam is passed along.
			var ib = sender as ImageButton;
            string optionAppPath = ib.AppPath;
            string optionAppParam = ib.AppParam;
            if (!String.IsNullOrEmpty(optionAppPath) && File.Exists(optionAppPath))
            {
                Utils.ExecProcess(optionAppPath, optionAppParam);
			}
		}

		/// <summary>
		/// GetLockdownSetting処理
		/// </summary>
		/// <returns></returns>
		private bool GetLockdownSetting()
		{
			//ロックダウンスクリプトをロードする
			if (!_lockdown.LoadScripts())
			{
				// Runs on the worker thread started in MainWindow_Loaded. The three steps go in
				// order (load scripts, change the execution policy, read settings), and the first
				// failure shows the initialize error and stops the load.
				MessageBox.Show(
				Properties.Resources.MSG_INITIALIZE_ERROR,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Error);
				return false;
			}
			//実行ポリシーの変更
			if (!_lockdown.SetupExecPolicy())
			{
				MessageBox.Show(
				Properties.Resources.MSG_INITIALIZE_ERROR,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Error);
				return false;
			}

			//ロックダウン情報を取得する
			if (!_lockdown.GetSettings())
			{
				MessageBox.Show(
				Properties.Resources.MSG_INITIALIZE_ERROR,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Error);
				return false;
			}

			//書き込みフィルター無効
			if (_lockdown.UnifiedWriteFilterStatus == false)
			{
				
				// A disabled write filter and a missing one each stop the load with their own
				// message. Every later method can therefore rely on UnifiedWriteFilterStatus being
				// true.
				MessageBox.Show(
				Properties.Resources.MSG_UWF_INVALID,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Error);

				return false;
			}
			//書き込みフィルター未インストール
			if (_lockdown.UnifiedWriteFilterStatus == null)
			{

				MessageBox.Show(
				Properties.Resources.MSG_UWF_ERROR,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Error);

				return false;
			}

            //Cドライブが保護されているか判定
            fDriveCProtected = IsDriveCProtected();
			// A protected C: does not stop the load. The flag is kept so the key-filter and Shell
			// Launcher controls stay locked, while the drive buttons remain editable.
			if (fDriveCProtected)
			{
				MessageBox.Show(
				Properties.Resources.MSG_UWF_C_PROTECTED,
				Properties.Resources.MSG_TITLE,
				MessageBoxButton.OK,
				MessageBoxImage.Information);
				return true;
			}
            return true;
		}

		/// <summary>
		/// ロックダウン機能状態表示
		/// </summary>
		private void ShowLockDownStatusMessage()
		{
			// Messages are appended in a fixed order so that several missing parts appear in one
			// warning. The write-filter part cannot be added in practice, since a null status
			// already ended the load.
			string strMessage = string.Empty;
			if (_lockdown.UnifiedWriteFilterStatus == null)
			{
				strMessage += Properties.Resources.MSG_LOCKDOWN_UWF;
			}
			if (_lockdown.ShellLauncherStatus == null)
			{
				strMessage += Properties.Resources.MSG_LOCKDOWN_SL;
			}
			// File.Exists also returns false for a null or empty path, so an unset
			// CustomBrowserPath adds the browser message too.
			if (!File.Exists(_lockdown.CustomBrowserPath))
			{
				strMessage += Properties.Resources.MSG_LOCKDOWN_CWB;
			}

			if (!string.IsNullOrEmpty(strMessage))
			{
				MessageBox.Show(
					Properties.Resources.MSG_LOCKDOWN_ERROR + strMessage,
					Properties.Resources.MSG_TITLE,
					MessageBoxButton.OK,
					MessageBoxImage.Warning);
			}			
		}
		/// <summary>
		/// Only an explicit true for the "C:" key counts as protected. A missing key or a null
		/// value returns false.
		/// </summary>
		private bool IsDriveCProtected()
		{
			//'C'ドライブが保護対象か 保護対象になっていなければ処理を許可しない
			if (_lockdown.DiskProtected.ContainsKey("C:"))
			{
				if (_lockdown.DiskProtected["C:"] == true)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// SetupDiskButton
		/// </summary>
		private void SetupDiskButton()
		{
			// All three drive buttons start hidden, disabled and indeterminate. Only drives
			// present as keys in DiskProtected are shown, and keys other than C:, D: and E: are
			// ignored.
			driveC.IsChecked = null;  //Undefined
			driveC.IsEnabled = false; //Disable
			driveC.Visibility = Visibility.Hidden;
			driveD.IsChecked = null;  //Undefined
			driveD.IsEnabled = false; //Disable
			driveD.Visibility = Visibility.Hidden;
			driveE.IsChecked = null;  //Undefined
			driveE.IsEnabled = false; //Disable
			driveE.Visibility = Visibility.Hidden;

			try
			{
                //Disk
                foreach (var key in _lockdown.DiskProtected.Keys)
				{
					if (key == "C:")
					{
						driveC.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_c.png", UriKind.Absolute));
						driveC.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_c.png", UriKind.Absolute));
						driveC.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_c.png", UriKind.Absolute));
						driveC.IsEnabled = true;
						driveC.Visibility = Visibility.Visible;
						// A true or false value sets the check. A null value shows the drive but
						// leaves it disabled and indeterminate, and the same rule applies to D:
						// and E: below.
						if (_lockdown.DiskProtected[key] == true)
						{
							driveC.IsChecked = true;

						}
						else if (_lockdown.DiskProtected[key] == false)
						{
							driveC.IsChecked = false;
						}
						else
						{
							driveC.IsEnabled = false;
						}
					}
					else if (key == "D:")
					{
						driveD.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_d.png", UriKind.Absolute));
						driveD.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_d.png", UriKind.Absolute));
						driveD.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_d.png", UriKind.Absolute));
						driveD.IsEnabled = true;
						driveD.Visibility = Visibility.Visible;
						if (_lockdown.DiskProtected[key] == true)
						{
							driveD.IsChecked = true;
						}
						else if (_lockdown.DiskProtected[key] == false)
						{
							driveD.IsChecked = false;
						}
						else
						{
							driveD.IsEnabled = false;
						}
					}
					else if (key == "E:")
					{
						driveE.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_e.png", UriKind.Absolute));
						driveE.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_e.png", UriKind.Absolute));
						driveE.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_e.png", UriKind.Absolute));
						driveE.IsEnabled = true;
						driveE.Visibility = Visibility.Visible;
						if (_lockdown.DiskProtected[key] == true)
						{
							driveE.IsChecked = true;
						}
						else if (_lockdown.DiskProtected[key] == false)
						{
							driveE.IsChecked = false;
						}
						else
						{
							driveE.IsEnabled = false;
						}
					}
				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// SetupRestrictSettingButton
		/// </summary>
		private void SetupRestrictSettingButton()
		{
			try
			{
				//KeyFilter
				if (_lockdown.KeyboardFilterStatus == null)
				{
					// With no key-filter status both controls are hidden, but the images and state
					// below are still assigned.
					keyFilter.Visibility = Visibility.Hidden;
					keyFilterSetting.Visibility = Visibility.Hidden;
				}
				keyFilter.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_kb.png", UriKind.Absolute));
				keyFilter.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_kb.png", UriKind.Absolute));
				keyFilter.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_kb.png", UriKind.Absolute));

				// The checkbox is indeterminate when the status is unknown or C: is protected;
				// otherwise it copies KeyboardFilterStatus.
				if ((_lockdown.KeyboardFilterStatus == null) || (fDriveCProtected))//キーボードフィルターの情報が無い場合
				{
					keyFilter.IsChecked = null; //Undefined
				}
				else if (_lockdown.KeyboardFilterStatus == true && !fDriveCProtected)//キーボードフィルター有効
				{
					keyFilter.IsChecked = true;
				}
				else //キーボードフィルター無効
				{
					keyFilter.IsChecked = false;

				}

				//KeyFilterSetting
				keyFilterSetting.EnableImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_kbsetting.png", UriKind.Absolute));
				keyFilterSetting.DisableImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_kbsetting.png", UriKind.Absolute));
				keyFilterSetting.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_kbsetting.png", UriKind.Absolute));
				keyFilterSetting.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_kbsetting.png", UriKind.Absolute));
				// The key-list button starts disabled. EnableKeyFilterButton(true) then enables it
				// only when the filter is usable and checked.
				keyFilterSetting.IsEnabled = false; //Disable
				//KeyFilter初期設定
				this.EnableKeyFilterButton(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// SetupAppSettingButton
		/// </summary>
		private void SetupAppSettingButton()
		{
			try
			{
				TextSelectedUser = _lockdown.ShellLauncherUserName;
				selectedUserText.Text = TextSelectedUser;

				//AppSelectAppButton (disable)
				appSelectUser.EnableImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_select_user.png", UriKind.Absolute));
				appSelectUser.DisableImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_select_user.png", UriKind.Absolute));
				appSelectUser.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_select_user.png", UriKind.Absolute));
				appSelectUser.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_select_user.png", UriKind.Absolute));
				appSelectUser.IsEnabled = true;
				// The user panel starts disabled. EnableWinSettingButton(true) further down
				// enables it only when C: is unprotected and the Shell Launcher status is known.
				selectedUserStackPanel.IsEnabled = false;
				//AppWindows_NoAuto (enable)
				appNoAuto.IsChecked = null; //Undefined
				appNoAuto.IsEnabled = false; //Disable
				appNoAuto.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_win.png", UriKind.Absolute));
				appNoAuto.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_win.png", UriKind.Absolute));
				appNoAuto.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_win.png", UriKind.Absolute));
				// Each app button stays indeterminate unless C: is unprotected and the Shell
				// Launcher status is known. GetShellLauncherSetting then decides it from the
				// configured app path.
				if (!fDriveCProtected)
				{
					if (_lockdown.ShellLauncherStatus != null)
					{
						appNoAuto.IsChecked = this.GetShellLauncherSetting(AppType.NoAuto);
					}
				}
				//AppCustomBrowser 
				appCustomBrowser.IsChecked = null; //Undefined
				appCustomBrowser.IsEnabled = false; //Disable
				appCustomBrowser.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_browser.png", UriKind.Absolute));
				appCustomBrowser.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_browser.png", UriKind.Absolute));
				appCustomBrowser.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_browser.png", UriKind.Absolute));

				//appSelectContents CB_URL			
				appSelectContents.EnableImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_select_contents.png", UriKind.Absolute));
				appSelectContents.DisableImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_select_contents.png", UriKind.Absolute));
				appSelectContents.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/enable_select_contents.png", UriKind.Absolute));
				appSelectContents.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_select_contents.png", UriKind.Absolute));
				appSelectContents.IsEnabled = false; //Disable
				//App_CB			
				if (!fDriveCProtected)
				{
					if (_lockdown.ShellLauncherStatus != null)
					{
						appCustomBrowser.IsChecked = this.GetShellLauncherSetting(AppType.CustomWebBrowser);
						// The contents button takes the same result as the custom browser, so it
						// is usable only when that is the configured program.
						appSelectContents.IsEnabled = this.GetShellLauncherSetting(AppType.CustomWebBrowser);

					}
				}


				//AppCustomApp Choose Application
				appCustom.IsChecked = null; //Undefined
				appCustom.IsEnabled = false; //Disable
				appCustom.CheckedBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checked_custom.png", UriKind.Absolute));
				appCustom.CheckOffBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/checkoff_custom.png", UriKind.Absolute));
				appCustom.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_custom.png", UriKind.Absolute));
				if (!fDriveCProtected)
				{
					if (_lockdown.ShellLauncherStatus != null)
					{
						appCustom.IsChecked = this.GetShellLauncherSetting(AppType.Custom);
					}
				}
				//AppWindow初期設定			
				EnableWinSettingButton(true);

				//WinShutDown (enable)
				if (_lockdown.IsShellLauncherActionShutDown == true)
				{
					// One of the pair is always selected here. Any value other than true,
					// including null, selects reboot.
					winShutDown.IsChecked = true;
					appReboot.IsChecked = false;
				}
				else
				{
					winShutDown.IsChecked = false;
					appReboot.IsChecked = true;
				}
				//WinShutDown初期設定			
				EnableWinSettingRadioButton(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// SetupOptionButton
		/// </summary>
		private void SetupOptionButton()
		{
            // All seven option buttons start hidden and disabled. Button n is shown only when
            // OptionList has a non-null entry at index n-1, so a three-entry list shows opt1 to
            // opt3, and entries past the seventh are ignored.
            opt1.IsEnabled = false; //Disable
            opt1.Visibility = Visibility.Hidden;
            opt2.IsEnabled = false; //Disable
            opt2.Visibility = Visibility.Hidden;
            opt3.IsEnabled = false; //Disable
            opt3.Visibility = Visibility.Hidden;
            opt4.IsEnabled = false; //Disable
            opt4.Visibility = Visibility.Hidden;
            opt5.IsEnabled = false; //Disable
            opt5.Visibility = Visibility.Hidden;
            opt6.IsEnabled = false; //Disable
            opt6.Visibility = Visibility.Hidden;
            opt7.IsEnabled = false; //Disable
            opt7.Visibility = Visibility.Hidden;

			try
			{
				if (_lockdown.OptionList.Count > 0)
				{
					if (_lockdown.OptionList[0] != null)
					{
						opt1.IsEnabled = true;   //Enable
						opt1.Visibility = Visibility.Visible;
						opt1.AppPath = _lockdown.OptionList[0].ExePath;
						// An entry's own image is used only when its file exists. Otherwise the
						// bundled image is shown with the entry's text, if any, laid over it; this
						// rule is the same for all seven buttons.
						if (IsValidFilePath(_lockdown.OptionList[0].ImagePath))
						{
							opt1.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[0].ImagePath, UriKind.RelativeOrAbsolute));
							opt1.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[0].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt1.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op1.png", UriKind.Absolute));
							opt1.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op1.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[0].Text))
							{
								opt1.TextContent = _lockdown.OptionList[0].Text;
								opt1.TextWidth = opt1.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt1.TextHeight = opt1.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 1)
				{
					if (_lockdown.OptionList[1] != null)
					{
						opt2.IsEnabled = true;   //Enable
						opt2.Visibility = Visibility.Visible;
						opt2.AppPath = _lockdown.OptionList[1].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[1].ImagePath))
						{
							opt2.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[1].ImagePath, UriKind.RelativeOrAbsolute));
							opt2.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[1].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt2.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op2.png", UriKind.Absolute));
							opt2.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op2.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[1].Text))
							{
								opt2.TextContent = _lockdown.OptionList[1].Text;
								opt2.TextWidth = opt2.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt2.TextHeight = opt2.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 2)
				{
					if (_lockdown.OptionList[2] != null)
					{
						opt3.IsEnabled = true;   //Enable
						opt3.Visibility = Visibility.Visible;
						opt3.AppPath = _lockdown.OptionList[2].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[2].ImagePath))
						{
							opt3.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[2].ImagePath, UriKind.RelativeOrAbsolute));
							opt3.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[2].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt3.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op3.png", UriKind.Absolute));
							opt3.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op3.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[2].Text))
							{
								opt3.TextContent = _lockdown.OptionList[2].Text;
								opt3.TextWidth = opt3.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt3.TextHeight = opt3.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 3)
				{
					if (_lockdown.OptionList[3] != null)
					{
						opt4.IsEnabled = true;   //Enable
						opt4.Visibility = Visibility.Visible;
						opt4.AppPath = _lockdown.OptionList[3].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[3].ImagePath))
						{
							opt4.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[3].ImagePath, UriKind.RelativeOrAbsolute));
							opt4.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[3].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt4.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op4.png", UriKind.Absolute));
							opt4.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op4.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[3].Text))
							{
								opt4.TextContent = _lockdown.OptionList[3].Text;
								opt4.TextWidth = opt4.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt4.TextHeight = opt4.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 4)
				{
					if (_lockdown.OptionList[4] != null)
					{
						opt5.IsEnabled = true;   //Enable
						opt5.Visibility = Visibility.Visible;
						opt5.AppPath = _lockdown.OptionList[4].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[4].ImagePath))
						{
							opt5.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[4].ImagePath, UriKind.RelativeOrAbsolute));
							opt5.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[4].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt5.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op5.png", UriKind.Absolute));
							opt5.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op5.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[4].Text))
							{
								opt5.TextContent = _lockdown.OptionList[4].Text;
								opt5.TextWidth = opt5.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt5.TextHeight = opt5.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 5)
				{
					if (_lockdown.OptionList[5] != null)
					{
						opt6.IsEnabled = true;   //Enable
						opt6.Visibility = Visibility.Visible;
						opt6.AppPath = _lockdown.OptionList[5].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[5].ImagePath))
						{
							opt6.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[5].ImagePath, UriKind.RelativeOrAbsolute));
							opt6.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[5].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt6.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op6.png", UriKind.Absolute));
							opt6.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op6.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[5].Text))
							{
								opt6.TextContent = _lockdown.OptionList[5].Text;
								opt6.TextWidth = opt6.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt6.TextHeight = opt6.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}
				if (_lockdown.OptionList.Count > 6)
				{
					if (_lockdown.OptionList[6] != null)
					{
						opt7.IsEnabled = true;   //Enable
						opt7.Visibility = Visibility.Visible;
						opt7.AppPath = _lockdown.OptionList[6].ExePath;
						if (IsValidFilePath(_lockdown.OptionList[6].ImagePath))
						{
							opt7.EnableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[6].ImagePath, UriKind.RelativeOrAbsolute));
							opt7.DisableBackgroundImage = new BitmapImage(new Uri(_lockdown.OptionList[6].ImagePath, UriKind.RelativeOrAbsolute));
						}
						else
						{
							opt7.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op7.png", UriKind.Absolute));
							opt7.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/op7.png", UriKind.Absolute));
							if (!String.IsNullOrEmpty(_lockdown.OptionList[6].Text))
							{
								opt7.TextContent = _lockdown.OptionList[6].Text;
								opt7.TextWidth = opt7.Width - TEXTBOX_MARGIN; //マージンを設ける
								opt7.TextHeight = opt7.Height - TEXTBOX_MARGIN; //マージンを設ける
							}
						}
					}
				}


			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Switches the window between locked and usable. With true, the three helper methods
		/// re-apply their own conditions, while the drive, apply and cancel buttons and the user
		/// panel are set directly, after the helpers.
		/// </summary>
		private void EnableAllButtons(bool fEnable)
		{
            driveC.IsEnabled = fEnable;
            driveD.IsEnabled = fEnable;
            driveE.IsEnabled = fEnable;
            this.EnableKeyFilterButton(fEnable);
            this.EnableWinSettingButton(fEnable);
            this.EnableWinSettingRadioButton(fEnable);
            buttonApply.IsEnabled = fEnable;
            buttonCancel.IsEnabled = fEnable;
            selectedUserStackPanel.IsEnabled = fEnable;
        }
		/// <summary>
		/// True only for a non-empty path to an existing file; directories and null return false.
		/// </summary>
		private bool IsValidFilePath(string targetFile)
		{
			if (!string.IsNullOrEmpty(targetFile) && File.Exists(targetFile))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// EnableWinSettingRadioButton
		/// </summary>
		/// <param name="fEnable"></param>
		private void EnableWinSettingRadioButton(bool fEnable)
		{
			// The shutdown and reboot choices are enabled only when the custom browser or a custom
			// app is selected, C: is unprotected, and the Shell Launcher status is known.
			// Otherwise they are disabled even when fEnable is true.
			if (fEnable)
			{
				bool fRadioButton = false;
				if (!fDriveCProtected)
				{
					if (_lockdown.ShellLauncherStatus != null)
					{
						if (appCustomBrowser.IsChecked == true || appCustom.IsChecked == true)
						{
							fRadioButton = true;
						}
					}
				}

				appTextBlock.IsEnabled = fRadioButton;
				appReboot.IsEnabled = fRadioButton;
				winShutDown.IsEnabled = fRadioButton;
			}
			else
			{
				appTextBlock.IsEnabled = false;
				appReboot.IsEnabled = false;
				winShutDown.IsEnabled = false;
			}

		}

		/// <summary>
		/// EnableWinSettingButton
		/// </summary>
		/// <param name="fEnable"></param>
		private void EnableWinSettingButton(bool fEnable)
		{
			// Enabling needs both an unprotected C: and a known Shell Launcher status. The
			// custom-browser button also needs its executable to exist on disk.
			if (fEnable)
			{
				if (!fDriveCProtected)
				{
					if (_lockdown.ShellLauncherStatus != null)
					{
						appNoAuto.IsEnabled = true;
						appCustomBrowser.IsEnabled = File.Exists(_lockdown.CustomBrowserPath);
						appCustom.IsEnabled = true;
						selectedUserStackPanel.IsEnabled = true;
					}
					else
					{
						appNoAuto.IsEnabled = false;
						appCustomBrowser.IsEnabled = false;
						appCustom.IsEnabled = false;
						selectedUserStackPanel.IsEnabled = false;
					}
				}
				else
				{
					appNoAuto.IsEnabled = false;
					appCustomBrowser.IsEnabled = false;
					appCustom.IsEnabled = false;
					selectedUserStackPanel.IsEnabled = false;
				}
			}
			else
			{
				appNoAuto.IsEnabled = false;
				appCustomBrowser.IsEnabled = false;
				appCustom.IsEnabled = false;
				selectedUserStackPanel.IsEnabled = false;
			}
			// While the browser button is enabled, the contents button copies its checked state;
			// otherwise it is disabled.
			if (appCustomBrowser.IsEnabled)
			{
				appSelectContents.IsEnabled = (bool)appCustomBrowser.IsChecked;
			}
			else
			{
				appSelectContents.IsEnabled = false;
			}

		}

		/// <summary>
		/// EnableKeyFilterButton
		/// </summary>
		/// <param name="fEnable"></param>
		private void EnableKeyFilterButton(bool fEnable)
		{
			// The key-list button is enabled only when the filter button itself is usable and
			// checked.
			if (fEnable)
			{
				if (_lockdown.KeyboardFilterStatus != null && !fDriveCProtected)
				{
					keyFilter.IsEnabled = true;

					if (keyFilter.IsChecked == true)
					{
						keyFilterSetting.IsEnabled = true;  //Enable
					}
					else
					{
						keyFilterSetting.IsEnabled = false; //Disable
					}
				}
				else
				{
					keyFilter.IsEnabled = false;        //Disable
					keyFilterSetting.IsEnabled = false; //Disable
				}
			}
			else
			{
				keyFilter.IsEnabled = false;        //Disable
				keyFilterSetting.IsEnabled = false; //Disable
			}
		}
		/// <summary>
		/// SetCursorAndButtons
		/// </summary>
		/// <param name="fStart"></param>
		private void SetCursorAndButtons(bool fStart)
		{
			// The wait cursor and the disabled controls are switched together, so a locked window
			// always shows the wait cursor.
			if (fStart)
			{
				this.Cursor = Cursors.Wait;
				//ボタンすべてを無効にする
				this.EnableAllButtons(false);
			}
			else
			{
				this.Cursor = Cursors.Arrow;
				//ボタンすべてを有効にする
				this.EnableAllButtons(true);
			}
		}

		/// <summary>
		/// GetRadioButtonStatus
		/// </summary>
		/// <returns></returns>
		private bool GetRadioButtonStatus()
		{
			// Returns true only when winShutDown is checked. An unset pair gives false, which
			// ButtonApply_Click passes to SetShellLauncher.
			if (winShutDown.IsChecked == true)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// SetUWFSetting
		/// </summary>
		private void SetUWFSetting()
		{
            // Only drives read at load are written back, each taking its button's state. An
            // indeterminate button writes null.
            if (_uwfSettingList.ContainsKey("C:"))
            {
                _uwfSettingList["C:"] = driveC.IsChecked;
            }
            if (_uwfSettingList.ContainsKey("D:"))
            {
                _uwfSettingList["D:"] = driveD.IsChecked;
            }
            if (_uwfSettingList.ContainsKey("E:"))
            {
                _uwfSettingList["E:"] = driveE.IsChecked;
            }
        }

		/// <summary>
		/// GetShellLauncherSetting
		/// </summary>
		/// <param name="appType">
		/// 0:NoAuto
		/// 1:CB
		/// 2:Custom</param>
		/// <returns></returns>
		private bool GetShellLauncherSetting(AppType appType)
		{
			//ShellLauncher：未設定の場合
			if (String.IsNullOrEmpty(_lockdown.ShellLauncherAppPath))
			{
				// With no configured app path, only NoAuto is reported as chosen. As a side
				// effect, the shutdown and reboot buttons are disabled.
				if (appType == AppType.NoAuto)
				{
					appReboot.IsEnabled = false;
					winShutDown.IsEnabled = false;
					return true;
				}
				return false;
			}

			//ShellLauncher：設定されている場合
			if (appType == AppType.NoAuto)
			{
				return false;
			}

			// With a configured path, the shutdown and reboot buttons are enabled. The path is
			// then compared with CustomBrowserPath ignoring letter case: a match selects the
			// custom browser, and anything else selects Custom.
			appReboot.IsEnabled = true;
			winShutDown.IsEnabled = true;

			if (String.Compare(_lockdown.ShellLauncherAppPath, _lockdown.CustomBrowserPath, true) == 0)
			{
				if (appType == AppType.CustomWebBrowser)
				{
					return true;
				}

			}
			else if (appType == AppType.Custom)
			{
				// The configured path is stored so that the file picker starts in its folder and
				// Apply reuses it when Custom stays selected.
				strShellLauncherFilePath = _lockdown.ShellLauncherAppPath;
				return true;
			}

			return false;
		}

		private void SetupApplyButton()
		{
			try
			{
				// Enabled at setup; EnableAllButtons later disables and re-enables it around
				// Apply.
				buttonApply.IsEnabled = true;
				buttonApply.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/apply.png", UriKind.Absolute));
				buttonApply.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_apply.png", UriKind.Absolute));
			}
			catch (Exception)
			{
			}
		}

		private void SetupCancelButton()
		{
			try
			{
				buttonCancel.IsEnabled = true;
				buttonCancel.EnableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/cancel.png", UriKind.Absolute));
				buttonCancel.DisableBackgroundImage = new BitmapImage(new Uri("pack://application:,,,/Images/disable_cancel.png", UriKind.Absolute));
			}
			catch (Exception)
			{
			}
		}

		private void SelectContents_Click(object sender, RoutedEventArgs e)
		{
		}

		private void RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			// Clicking the user-name link swaps the bracketed label for an edit box prefilled with
			// the current name. e.Handled stays false, so the navigation event keeps routing.
			selectedUserEdit.Text = selectedUserText.Text;
			selectedUserLabelL.Visibility = Visibility.Hidden;
			selectedUserLabel.Visibility = Visibility.Hidden;
			selectedUserLabelR.Visibility = Visibility.Hidden;
			selectedUserEditBtn.Visibility = Visibility.Visible;
			selectedUserEdit.Visibility = Visibility.Visible;
			selectedUserEdit.Focus();
			e.Handled = false;
		}

		private void selectedUserEdit_GotFocus(object sender, RoutedEventArgs e)
		{
			// Selecting all on focus lets a typed name replace the old one at once.
			selectedUserEdit.SelectAll();
		}

		private void selectedUserEditBtn_Click(object sender, RoutedEventArgs e)
		{
			// An empty entry falls back to Lockdown's default name. The name is saved through
			// _lockdown at once, separately from Apply, and the view switches back to the label.
			if (string.IsNullOrEmpty(selectedUserEdit.Text))
				selectedUserEdit.Text = Lockdown.STR_DEFAULT_SHELL_LAUNCHER_USER_NAME;
			_lockdown.SaveShellLauncherUserName(selectedUserEdit.Text);
			_lockdown.ShellLauncherUserName = selectedUserEdit.Text;
			selectedUserText.Text = selectedUserEdit.Text;
			selectedUserEditBtn.Visibility = Visibility.Hidden;
			selectedUserEdit.Visibility = Visibility.Hidden;
			selectedUserLabelL.Visibility = Visibility.Visible;
			selectedUserLabel.Visibility = Visibility.Visible;
			selectedUserLabelR.Visibility = Visibility.Visible;
		}
	}
}
