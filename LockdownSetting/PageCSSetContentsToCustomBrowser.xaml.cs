/*
 * Wizard page that edits the custom browser's list: ordered URLs or Windows file paths, each with
 * a display time in seconds, up to CustomWEBBrowserSettings.MAX_URLS entries, plus the IE or Edge
 * browser mode. Page_Loaded normalises customWEBBrowserSetting.Data through ReMakeUrlList and
 * binds it to gridCustomBrowser. The add, update, delete and move handlers then edit Data
 * directly, using a listContents row index as the Data index. The edit boxes feed CheckTextValue,
 * which gates the add and update buttons, and list selection refills those boxes.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;

namespace LockdownSetting
{
    /// <summary>
    /// PageCSSetContentsToCustomBrowser.xaml の相互作用ロジック
    /// </summary>
    public partial class PageCSSetContentsToCustomBrowser : BasePageCustomWizardCS
    {
        public PageCSSetContentsToCustomBrowser()
        {
            InitializeComponent();
        }

        public override void Page_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                base.Page_Loaded(sender, e);
                if (ViewModel != null)
                {
                    ViewModel.vmBtnCommonMenu1.CommandParam = PageManagerClass.CustomSettings.UserSettings;
                    ViewModel.vmBtnCommonMenu1.Enabled = false;                          //左のボタンを無効にする
                    ViewModel.vmBtnCommonMenu1.VisibilityBool = true;             //左のボタンを表示にする

                    ViewModel.vmBtnCommonMenu2.Enabled = false;                          //右のメニューボタンを消す
                    ViewModel.vmBtnCommonMenu2.VisibilityBool = false;            //右のボタンを非表示にする
                    ViewModel.vmBtnCommonMenu2.extraCommand = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandRet = null;
                    ViewModel.vmBtnCommonMenu2.extraCommandArgs = null;

                    ViewModel.vmBtnCommonCancel.Enabled = true;             //キャンセルボタンを有効にする
                    ViewModel.vmBtnCommonCancel.VisibilityBool = true;           //キャンセルボタンを表示する

                    ViewModel.CurrentNavigationWindowCustomWizard.RootNavigationWindow.envSettingsMgr.PageNameSubCategory = NavigationService.Source.ToString();

                    // The edit buttons start in a browse-only state and are turned on further down
                    // only when the bound list has rows.
                    this.btnContentsReference.IsEnabled = true;
                    this.btnContentsAdd.IsEnabled = false;
                    this.btnContentsUpdate.IsEnabled = false;
                    this.btnContentsDelete.IsEnabled = false;
                    this.btnUp.IsEnabled = false;
                    this.btnDown.IsEnabled = false;

                    //値設定
                    if (AppSettingsData != null)
                    {
                        //起動対象の種類
                        AppSettingsData.startupSettings.application.Kind = ((int)StartupAppKind.CustomBrowser).ToString();

                        int intDefaultDisplayTime = ApplicationSettingsData.INT_DEF_DISPLAY_TIME;
                        // int.TryParse sets its out value to 0 on failure, so the default is
                        // assigned again afterwards. For example, an empty or "abc"
                        // DefaultDisplayTime yields INT_DEF_DISPLAY_TIME rather than 0.
                        if (!int.TryParse(AppSettingsData.customWEBBrowserSetting.DefaultDisplayTime, out intDefaultDisplayTime))
                        {
                            intDefaultDisplayTime = ApplicationSettingsData.INT_DEF_DISPLAY_TIME;
                        }

                        // Data is replaced by the ReMakeUrlList result, built with the parsed
                        // default time, before it is bound. The grid's DataContext is that new
                        // list, and later handlers edit the same object.
                        AppSettingsData.customWEBBrowserSetting.Data = CustomWEBBrowserSettings.ReMakeUrlList(AppSettingsData.customWEBBrowserSetting.Data, intDefaultDisplayTime);

                        this.gridCustomBrowser.DataContext = AppSettingsData.customWEBBrowserSetting.Data;

                        // With at least one row, the first row is selected; that selection change
                        // raises SelectionChanged, which fills the edit boxes. The finish, update,
                        // delete and move buttons are enabled as well.
                        if (this.listContents.Items.Count > 0)
                        {
                            this.listContents.SelectedIndex = 0;
                            this.listContents.Focus();

                            ViewModel.vmBtnCommonMenu1.Enabled = true;                          //ウィザード 完了 ボタンを有効にする
                            this.btnContentsAdd.IsEnabled = true;

                            this.btnContentsUpdate.IsEnabled = true;
                            this.btnContentsDelete.IsEnabled = true;
                            this.btnUp.IsEnabled = true;
                            this.btnDown.IsEnabled = true;

                            // A full list (Items.Count >= MAX_URLS) keeps add disabled while the
                            // other buttons stay on.
                            if (this.listContents.Items.Count >= CustomWEBBrowserSettings.MAX_URLS)
                            {
                                this.btnContentsAdd.IsEnabled = false;
                            }
                        }

                        //ブラウザモード
                        if (AppSettingsData.customWEBBrowserSetting.BrowserEmulation == ApplicationSettingsData.INT_DEF_BROWSEREMULATION_EDGE.ToString())
                        {
                            // BrowserEmulation is stored as text, so it is matched against the
                            // Edge constant's ToString() form. Any other value, including an empty
                            // one, shows IE mode.
                            this.radioBrowserModeIE.IsChecked = false;
                            this.radioBrowserModeEdge.IsChecked = true;
                        }
                        else
                        {
                            this.radioBrowserModeIE.IsChecked = true;
                            this.radioBrowserModeEdge.IsChecked = false;
                        }

                    }

                    ViewModel.CurrentNavigationWindowCustomWizard.dicTBRCallers[PageManagerClass.CustomWizardCallers.CustomBrowser].IsChecked = false;
                    ViewModel.CurrentNavigationWindowCustomWizard.dicTBRCallers[PageManagerClass.CustomWizardCallers.CustomBrowser].UpdateState();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Closes the current navigation window. Ret is always null and Args is not used.
        /// </summary>
        public void ClosePage(out object Ret, params string[] Args)
        {
            Ret = null;
            try
            {
                if (ViewModel != null)
                {
                    ViewModel.CurrentNavigationWindow.Close();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the application page's browse button, this sets no initial directory. The chosen
        /// file only goes into textEditURI and is stored through the add or update button.
        /// </summary>
        private void btnContentsReference_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Title = "ファイルを選択してください";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.Filter = "全てのファイル(*.*)|*.*";

            if (openFileDialog.ShowDialog() == true)
            {
                this.textEditURI.Text = openFileDialog.FileName;
            }
        }

        private void btnContentsAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(textEditURI.Text))
                {
                    return;
                }

                // Input must pass IsValidWindowsPath or IsValidURL. Anything else shows
                // MSG_INPUT_VALUE_ERROR and nothing is added, while empty input above is ignored
                // silently.
                if (!(CustomWEBBrowserSettings.IsValidWindowsPath(textEditURI.Text) || CustomWEBBrowserSettings.IsValidURL(textEditURI.Text)))
                {
                    MessageBox.Show(ViewModel.CurrentNavigationWindowCustomWizard, Properties.Resources.MSG_INPUT_VALUE_ERROR, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                string url = textEditURI.Text;
                // int.Parse throws on a non-numeric or overflowing time. The catch below absorbs
                // that exception and nothing is added.
                int displaySec = int.Parse(textBrowserDisplaySec.Text);

                //項目Max確認
                if (this.listContents.Items.Count >= CustomWEBBrowserSettings.MAX_URLS)
                {
                    // The cap is enforced here as well, because CheckTextValue, reached from
                    // textBrowserDisplaySec_TextChanged, enables the add button without looking at
                    // the count.
                    return;
                }

                //連続した表示を行なう場合は、末尾への追加を行なう代わりに、選択行の次の位置に挿入する
                int iPrevIndex = listContents.SelectedIndex;
                // With a selection, the new entry goes right after it: with row 2 selected, it is
                // inserted at 3 and row 3 becomes selected, so repeated adds build a run in order.
                // With no selection, it is appended and the last row is selected.
                if (iPrevIndex > -1)
                {
                    //連続入力なので挿入
                    AppSettingsData.customWEBBrowserSetting.Data.Insert(iPrevIndex + 1, new CustomWEBBrowserSettingViewModel() { URIData = url, DisplaySec = displaySec });
                    // Items[iPrevIndex + 1] is read straight after Insert, which relies on
                    // listContents already showing the inserted entry.
                    this.listContents.ScrollIntoView(this.listContents.Items[iPrevIndex + 1]);
                    this.listContents.SelectedIndex = iPrevIndex + 1;
                }
                else
                {
                    //常時入力なので末尾に追加
                    AppSettingsData.customWEBBrowserSetting.Data.Add(new CustomWEBBrowserSettingViewModel() { URIData = url, DisplaySec = displaySec });
                    this.listContents.ScrollIntoView(this.listContents.Items[this.listContents.Items.Count - 1]);
                    this.listContents.SelectedIndex = this.listContents.Items.Count - 1;
                }
                this.listContents.Focus();

                int iItemCount = this.listContents.Items.Count;
                if (iItemCount > 0)
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = true;                          //ウィザード　完了 ボタンを有効にする

                    this.btnContentsUpdate.IsEnabled = true;
                    this.btnContentsDelete.IsEnabled = true;
                    this.btnUp.IsEnabled = true;
                    this.btnDown.IsEnabled = true;
                }
                else
                {
                    ViewModel.vmBtnCommonMenu1.Enabled = false;                      //ウィザード　完了 ボタンを無効にする

                    this.btnContentsUpdate.IsEnabled = false;
                    this.btnContentsDelete.IsEnabled = false;
                    this.btnUp.IsEnabled = false;
                    this.btnDown.IsEnabled = false;
                }

                //項目の最大設定
                if (iItemCount >= CustomWEBBrowserSettings.MAX_URLS)
                {
                    // The count is taken after the add, so the add that reaches MAX_URLS turns the
                    // add button off; a later delete turns it back on.
                    this.btnContentsAdd.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void btnContentsUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int iIndex = listContents.SelectedIndex;

                if (string.IsNullOrEmpty(textEditURI.Text))
                {
                    return;
                }

                if (!(CustomWEBBrowserSettings.IsValidWindowsPath(textEditURI.Text) || CustomWEBBrowserSettings.IsValidURL(textEditURI.Text)))
                {
                    MessageBox.Show(ViewModel.CurrentNavigationWindowCustomWizard, Properties.Resources.MSG_INPUT_VALUE_ERROR, Properties.Resources.MSG_TITLE, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Edits the selected entry's URIData and DisplaySec in place rather than replacing
                // the object. With no valid selection, the validated text is not stored anywhere.
                if (iIndex > -1 && iIndex < this.listContents.Items.Count)
                {
                    string url = textEditURI.Text;
                    int displaySec = int.Parse(textBrowserDisplaySec.Text);

                    //更新
                    AppSettingsData.customWEBBrowserSetting.Data[iIndex].URIData = url;
                    AppSettingsData.customWEBBrowserSetting.Data[iIndex].DisplaySec = displaySec;

                    this.listContents.Focus();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void btnContentsDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int iIndex = listContents.SelectedIndex;

                if (iIndex > -1 && iIndex < this.listContents.Items.Count)
                {
                    AppSettingsData.customWEBBrowserSetting.Data.RemoveAt(iIndex);

                    int iItemCount = this.listContents.Items.Count;
                    if (iItemCount > 0)
                    {
                        // After RemoveAt, the same index points at the following row. When the
                        // last row was removed, the new last row is selected instead; for example,
                        // deleting row 2 of 3 leaves 2 rows and selects row 1.
                        if (iIndex < iItemCount)
                        {
                            this.listContents.SelectedIndex = iIndex;
                        }
                        else
                        {
                            this.listContents.SelectedIndex = iItemCount - 1;
                        }
                        listContents.Focus();

                        // Re-enables add after the removal. The edit boxes are refilled through
                        // SelectionChanged when the new selection takes effect.
                        this.btnContentsAdd.IsEnabled = true;
                    }
                    else if (iItemCount == 0)
                    {
                        // An empty list disables the finish button and the update, delete and move
                        // buttons; add and browse keep their current state.
                        ViewModel.vmBtnCommonMenu1.Enabled = false;                      //ウィザード　完了 ボタンを無効にする

                        this.btnContentsUpdate.IsEnabled = false;
                        this.btnContentsDelete.IsEnabled = false;
                        this.btnUp.IsEnabled = false;
                        this.btnDown.IsEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void btnUp_Click(object sender, RoutedEventArgs e)
        {
            ItemUpDown(true);
        }

        private void btnDown_Click(object sender, RoutedEventArgs e)
        {
            ItemUpDown(false);
        }

        private void listContents_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                int iIndex = listContents.SelectedIndex;
                if (iIndex > -1 && iIndex < listContents.Items.Count)
                {
                    this.textEditURI.Text = AppSettingsData.customWEBBrowserSetting.Data[iIndex].URIData;
                    this.textBrowserDisplaySec.Text = System.Convert.ToString(AppSettingsData.customWEBBrowserSetting.Data[iIndex].DisplaySec);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Moves the selected entry one row by removing it and inserting a new
        /// CustomWEBBrowserSettingViewModel that carries over only URIData and DisplaySec. Moving
        /// the first row up or the last row down just refocuses the list.
        /// </summary>
        private void ItemUpDown(bool bUp)
        {
            try
            {
                int iIndex = listContents.SelectedIndex;
                int iItemCount = listContents.Items.Count;
                if (iIndex > -1 && iIndex < iItemCount)
                {
                    string url = AppSettingsData.customWEBBrowserSetting.Data[iIndex].URIData;
                    int displaySec = AppSettingsData.customWEBBrowserSetting.Data[iIndex].DisplaySec;

                    int iSelectedIndex = 0;
                    if (bUp)
                    {
                        if (iIndex == 0)
                        {
                            this.listContents.Focus();
                            return;
                        }
                        else
                        {
                            // For a move up, the original is removed first, so the copy goes in at
                            // iIndex - 1. For example, moving B at 1 in [A,B,C] gives [B,A,C] with
                            // row 0 selected.
                            AppSettingsData.customWEBBrowserSetting.Data.RemoveAt(iIndex);
                            AppSettingsData.customWEBBrowserSetting.Data.Insert(iIndex - 1, new CustomWEBBrowserSettingViewModel() { URIData = url, DisplaySec = displaySec });

                            iSelectedIndex = iIndex - 1;
                        }
                    }
                    else
                    {
                        if (iIndex == iItemCount - 1)
                        {
                            this.listContents.Focus();
                            return;
                        }
                        else
                        {
                            // For a move down, the copy is inserted before the original is
                            // removed, so the insert index is iIndex + 2. For example, moving B in
                            // [A,B,C] inserts at 3, giving [A,B,C,B], and removing index 1 then
                            // gives [A,C,B] with the moved entry at 2.
                            AppSettingsData.customWEBBrowserSetting.Data.Insert(iIndex + 2, new CustomWEBBrowserSettingViewModel() { URIData = url, DisplaySec = displaySec });
                            AppSettingsData.customWEBBrowserSetting.Data.RemoveAt(iIndex);

                            iSelectedIndex = iIndex + 1;
                        }
                    }

                    // The edit boxes are filled from the entry at its new index before the
                    // selection is set, and the list scrolls so that row is visible.
                    this.textEditURI.Text = AppSettingsData.customWEBBrowserSetting.Data[iSelectedIndex].URIData;
                    this.textBrowserDisplaySec.Text = System.Convert.ToString(AppSettingsData.customWEBBrowserSetting.Data[iSelectedIndex].DisplaySec);
                    this.listContents.ScrollIntoView(this.listContents.Items[iSelectedIndex]);
                    this.listContents.SelectedIndex = iSelectedIndex;
                    listContents.Focus();
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void textBrowserDisplaySec_TextChanged(object sender, TextChangedEventArgs e)
        {
            CheckTextValue();
        }

        private void textEditURI_TextChanged(object sender, TextChangedEventArgs e)
        {
            //項目の最大設定
            if (this.listContents.Items.Count >= CustomWEBBrowserSettings.MAX_URLS)
            {
                // With the list full, add is forced off and CheckTextValue is skipped, so the
                // update button keeps whatever state it had.
                this.btnContentsAdd.IsEnabled = false;
                return;
            }

            CheckTextValue();
        }

        /// <summary>
        /// Turns add and update off, then back on only when the URI box is non-empty and the time
        /// parses to a value from MIN_DISPLAY_TIME to MAX_DISPLAY_TIME inclusive. Update also needs
        /// a selected row. A non-numeric or overflowing time makes int.Parse throw; the catch
        /// absorbs it and both buttons stay off.
        /// </summary>
        private void CheckTextValue()
        {
            try
            {
                this.btnContentsAdd.IsEnabled = false;
                this.btnContentsUpdate.IsEnabled = false;

                if (string.IsNullOrEmpty(textEditURI.Text))
                {
                    return;
                }

                if (string.IsNullOrEmpty(textBrowserDisplaySec.Text))
                {
                    return;
                }

                int displaySec = int.Parse(textBrowserDisplaySec.Text);
                if (displaySec < CustomWEBBrowserSettings.MIN_DISPLAY_TIME)
                {
                    return;
                }
                if (displaySec > CustomWEBBrowserSettings.MAX_DISPLAY_TIME)
                {
                    return;
                }

                this.btnContentsAdd.IsEnabled = true;
                if (this.listContents.SelectedIndex > -1)
                {
                    this.btnContentsUpdate.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Prepares the list for storage and makes the startup path the custom browser's
                // FilePath. This is why PageCSSelectApplication blanks that path when it loads.
                var contentsinfo = AppSettingsData.customWEBBrowserSetting.Data;
                foreach (var item in contentsinfo)
                {
                    // Windows paths get STR_FILE_SCHEME prepended; valid URLs and any other text
                    // are left unchanged. Each entry's URIData is changed in place on Data.
                    if (CustomWEBBrowserSettings.IsValidWindowsPath(item.URIData))
                    {
                        item.URIData = CustomWEBBrowserSettings.STR_FILE_SCHEME + item.URIData;
                    }
                    else if (CustomWEBBrowserSettings.IsValidURL(item.URIData))
                    {
                    }
                }
                AppSettingsData.customWEBBrowserSetting.Data = contentsinfo;

                //起動対象ファイルへのパス
                AppSettingsData.startupSettings.application.Path = AppSettingsData.customWEBBrowserSetting.FilePath;
                //ブラウザモード
                AppSettingsData.customWEBBrowserSetting.BrowserEmulation = AppSettingsData.customWEBBrowserSetting.BrowserEmulation;

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Stores the mode as soon as a radio button is clicked. IE checked, or neither checked,
        /// stores INT_DEF_BROWSEREMULATION; Edge checked stores INT_DEF_BROWSEREMULATION_EDGE. Both
        /// are stored as the ToString() text that Page_Loaded compares against.
        /// </summary>
        private void SetBrowserMode()
        {
            bool? IE = radioBrowserModeIE.IsChecked;
            bool? Edge = radioBrowserModeEdge.IsChecked;
            if (IE == true)
            {
                AppSettingsData.customWEBBrowserSetting.BrowserEmulation = ApplicationSettingsData.INT_DEF_BROWSEREMULATION.ToString();
                return;
            }
            else if (Edge == true)
            {
                AppSettingsData.customWEBBrowserSetting.BrowserEmulation = ApplicationSettingsData.INT_DEF_BROWSEREMULATION_EDGE.ToString();
                return;
            }

            AppSettingsData.customWEBBrowserSetting.BrowserEmulation = ApplicationSettingsData.INT_DEF_BROWSEREMULATION.ToString();
        }

        private void radioBrowserModeIE_Click(object sender, RoutedEventArgs e)
        {
            SetBrowserMode();
        }

        private void radioBrowserModeEdge_Click(object sender, RoutedEventArgs e)
        {
            SetBrowserMode();
        }
    }
}
